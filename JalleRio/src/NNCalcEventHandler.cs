namespace JalleRio
{
    /// <summary>
    /// Handler for the progress event raised by NonNormal.
    /// </summary>
    public delegate void NNCalcEventHandler(object sender, NNCalcEventArgs e);
}
