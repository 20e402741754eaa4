/*
 * Pairs a retrieval description with chart settings and derives layout sizes from the first
 * requested chart type. ChartSize holds three integer sizes, for small, medium and large.
 */
using JalleRio.Retrieval.Data.Models;

namespace JalleRio.Charting.Models {
  public class ChartRequest {
    public RetrievalInfo retrieval;
    public ChartInfo chartinfo;
    public string guid;

    /// <summary>
    /// Requires chartinfo to be set and its type list to be non-empty; any types after the first
    /// are ignored.
    /// </summary>
    public ChartSize chartsize {
      get {
        return ChartSize.ChartSizeFromChartType(chartinfo.type[0]);
      }
    }

    public ChartRequest(RetrievalInfo retr, ChartInfo chartInfo) {
      retrieval = retr;
      chartinfo = chartInfo;
    }
  }

  public class ChartSize {
    public int small;
    public int medium;
    public int large;

    /// <summary>
    /// Tables and detail charts get 12 at every size, and dial gauges drop from 12 to 6 to 3 as the
    /// size grows. Any other type gets 12 for small and 6 for medium and large. For example,
    /// DialGaugeMult gives small 12, medium 6, large 3.
    /// </summary>
    public static ChartSize ChartSizeFromChartType(ChartType type) {
      ChartSize size = new ChartSize();
      switch (type) {
        case ChartType.SpcDataTable:
        case ChartType.SpcCombinationChart:
        case ChartType.SpcMultStatisticsTable:
        case ChartType.SpcMultDataTable:
        case ChartType.DmsControlDetail:
        case ChartType.DmsDataTable:
        case ChartType.DmsParetoDetail:
        case ChartType.DmsDPUDetail:
        case ChartType.DmsOEEDetail:
        case ChartType.DmsMultParetoDetail:
        case ChartType.DmsMultDPUDetail:
        case ChartType.DmsMultDataTable:
        case ChartType.DmsMultOEEDetail:
        case ChartType.DmsMultStatisticsTable:
          size.small = size.medium = size.large = 12;
          break;
        case ChartType.DialGauge:
        case ChartType.DialGaugeMult:
          size.large = 3;
          size.medium = 6;
          size.small = 12;
          break;
        default:
          size.small = 12;
          size.large = size.medium = 6;
          break;
      }
      return size;
    }
  }
}
