/*
 * Pairs a date-restricting SQL fragment with its period string. An empty Sql means no date
 * restriction.
 */
namespace JalleRio
{
  public class MultDate
  {
    public string Sql = string.Empty;
    public string Period = string.Empty;

    public MultDate(string sql, string period)
    {
      Sql = sql;
      Period = period;
    }
  }
}
