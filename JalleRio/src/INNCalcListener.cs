namespace JalleRio
{
    /// <summary>
    /// Receives the progress of a non-normal curve calculation and is told when it is done.
    /// </summary>
    public interface INNCalcListener
    {
        void NNCalcAnnouncer(object sender, NNCalcEventArgs e);
        void Finish();
    }
}
