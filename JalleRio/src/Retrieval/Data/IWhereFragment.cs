namespace JalleRio.Retrieval.Data
{
    /// <summary>
    /// A condition of a SQL where clause; Emit gives its text.
    /// </summary>
    public interface IWhereFragment : ISqlFragment
    {
    }
}
