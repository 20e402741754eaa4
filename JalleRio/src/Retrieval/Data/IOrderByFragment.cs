namespace JalleRio.Retrieval.Data
{
    /// <summary>
    /// A SQL order by clause; Emit gives its text.
    /// </summary>
    public interface IOrderByFragment : ISqlFragment
    {
    }
}
