/*
 * Chart configuration model: ChartInfo gathers the requested chart types and per-chart option
 * objects, and the small classes below hold those options. The parameterless constructor leaves
 * every field null. The HSICfg constructor or SetDefaults fills the sigma, OEE, Pareto, DPU,
 * gauge, drill-down and group-by options; type and all six table options stay null either way.
 */
using System.Collections.Generic;

namespace JalleRio.Charting.Models {
  public class ChartInfo {
    public List<ChartType> type;
    public SPCGroupBy spcgroupby;
    public DrillDownInfo drilldown;
    public GaugeOptions gauge;
    public DPUOptions dpu;
    public ParetoOptions pareto;
    public OEEOptions oee;
    public SigmaOptions sigma;
    public TableOptions tableDMS;
    public TableOptions statlistDMS;
    public TableOptions stattableDMS;
    public TableOptions tableSPC;
    public TableOptions statlistSPC;
    public TableOptions stattableSPC;

    public ChartInfo() {
    }

    public ChartInfo(HSICfg cfg) {
      SetDefaults(cfg);
    }

    public void SetDefaults(HSICfg cfg) {
      sigma = new SigmaOptions(cfg);
      oee = new OEEOptions();
      pareto = new ParetoOptions();
      dpu = new DPUOptions();
      gauge = new GaugeOptions();
      drilldown = new DrillDownInfo();
      spcgroupby = new SPCGroupBy();
    }
  }

  public class GaugeOptions {
    public StatValue value;
    public StatValue min;
    public StatValue max;
    public StatValue target;
    public List<GaugeBand> bands;

    public class StatValue {
      public int statindex;
      public double? uservalue;
    }

    public class GaugeBand {
      public StatValue max;
      public string color;
    }
  }

  public class TableOptions {
    public string name;
    public int? index;
  }

  public class DPUOptions {
    public string index;
  }

  public class ParetoOptions {
    public int? index;
  }

  public class OEEOptions {
    public string index;
  }

  public class SPCGroupBy {
    public string index;
  }

  public class DrillDownInfo {
    /// <summary>
    /// Initialized empty so items can be added without a null check.
    /// </summary>
    public List<DDItem> list = new List<DDItem>();

    public class DDItem {
      public string clickvalue;
      public int sortindex;
    }
  }

  public class SigmaOptions {
    public bool visible = true;

    public SigmaOptions() {
    }

    /// <summary>
    /// The parameterless constructor defaults to visible; this one takes visibility from the
    /// ctrllimstripes setting instead.
    /// </summary>
    public SigmaOptions(HSICfg cfg) {
      visible = cfg.GetBool(CfgItem.ctrllimstripes);
    }
  }
}
