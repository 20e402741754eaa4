namespace JalleRio
{
    /// <summary>
    /// Values are not in listed order, and LoginPassword 4 is higher than FullAccess 3. The numbers
    /// therefore do not rank access, so compare against a specific member. NotSet (-1) is separate
    /// from DenyAccess (0).
    /// </summary>
    public enum HILLevel
    {
        FullAccess = 3,
        LoginPassword = 4,
        Level1Password = 1,
        Level2Password = 2,
        DenyAccess = 0,
        NotSet = -1,
        /// <summary>
        /// The level that may lock and unlock script designs, the dialogs' (JalleRio.UI) name for FullAccess.
        /// </summary>
        HILDESIGN = FullAccess
    }
}
