namespace JalleRio
{
    /// <summary>
    /// Placeholder values that RTFStrings puts into real-time failure texts ([M], [B], [R] and so on).
    /// Keys of a dictionary only; the numbers are not stored. Order follows the RTF string file lines 30 to 38.
    /// </summary>
    public enum ReplaceValues
    {
        X_Nominal,
        X_Mean,
        Range,
        MovingRange,
        Sigma,
        M,
        B
    }
}
