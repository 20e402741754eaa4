using System;
using System.Linq;
using JalleRio;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Several enums give other spellings the value of a stored name (TableName, UserItem, CfgItem,
    /// PathType, CmdLineArg). The stored name must be what ToString() returns, because the code writes
    /// ToString() into config keys, SQL and command lines.
    /// </summary>
    public class EnumNamesTests
    {
        /// <summary>
        /// Each name must parse and print back unchanged.
        /// </summary>
        private static readonly string[] TableHelperTables =
        {
            "Action", "Audittrl", "Cause", "Dashdt", "Dashret", "Dashsw", "Ddat_aux", "Ddata", "Ddt", "Desktop",
            "Dfilter", "Dmdl", "Dnote", "Dpri", "Dpri_dt", "Dproc", "Dprocdl", "Dstats", "Dstds", "ERPFT_HACCP_CONTROL",
            "ERPFT_INPROCESS", "ERPFT_JOB", "ERPFT_MACH", "ERPFT_MACH_VAR", "ERPFT_OPERATOR", "Event", "Eventca",
            "Filter", "Hsict", "Hsirpt", "Hsiscripts", "Inspectionuid", "Mfilter", "Plan_aux", "Plan_val", "Report",
            "Schfile", "Session", "Sfilter", "Statlist", "Template", "Tracemst", "Traceprimst", "Udl1", "Udl2",
            "Udl3", "Udl4", "Udl5", "Udl6", "Vdat_aux", "Vdata", "Vmon", "Vmon_aux", "Vnote", "Vpri", "Vpri_dt",
            "Vstds", "WORKHOURS"
        };

        [Fact]
        public void TableHelperTablesKeepTheirNames()
        {
            // Enum.Parse without ignoreCase needs the exact spelling, so each name here must match
            // a member's case.
            foreach (string name in TableHelperTables)
            {
                var value = (TableName)Enum.Parse(typeof(TableName), name);
                Assert.Equal(name, value.ToString());
            }
        }

        [Fact]
        public void OtherTableSpellingsGiveTheTableHelperName()
        {
            // When members share a value, .NET does not specify which name ToString returns. These
            // checks pin the name the code writes, so a new or reordered member can change them.
            Assert.Equal("Vstds", TableName.TradeWork.ToString());
            Assert.Equal("Ddata", TableName.DevPi.ToString());
            Assert.Equal("Dnote", TableName.EvDef.ToString());
            Assert.Equal("Audittrl", TableName.Audit.ToString());
            Assert.Equal("Hsiscripts", TableName.Script.ToString());
            Assert.Equal("Vdata", TableName.Data.ToString());
            Assert.Equal("Ddata", TableName.Dmsdata.ToString());
            Assert.Equal("Action", TableName.T_ACAction.ToString());
            Assert.Equal("Hsirpt", TableName.Reports.ToString());
        }

        [Fact]
        public void EveryTableIsCopiedOnce()
        {
            // Distinct on values drops the other spellings. Two values printing the same name
            // would leave fewer names than values, and that table would be copied twice.
            var values = Enum.GetValues(typeof(TableName)).Cast<TableName>().Distinct().ToList();
            Assert.Equal(values.Count, values.Select(x => x.ToString()).Distinct().Count());
        }

        [Fact]
        public void UserKeysAreTheStoredNames()
        {
            Assert.Equal("password", UserItem.Password.ToString());
            // The role key is stored as "hil".
            Assert.Equal("hil", UserItem.Role.ToString());
            Assert.Equal("cfg", UserItem.Config.ToString());
            Assert.Equal("name", UserItem.UserName.ToString());
            // UserName and name share one value, and both must print "name".
            Assert.Equal("name", UserItem.name.ToString());
            // The numbers are pinned as well as the names: cfg is 0 and name is 5.
            Assert.Equal(0, (int)UserItem.cfg);
            Assert.Equal(5, (int)UserItem.name);
        }

        // Every key of the first commit's CfgItem: other spellings of a key must not take its name.
        private static readonly string[] StoredConfigKeys =
        {
            "auditreason", "auditdata", "auditstd", "auditlastused", "lasthr", "periodoffset", "perioddms",
            "perioddespc", "periodspc", "showtime", "calendarmode", "defaultlowdate", "lowdatemode", "subtrdateval",
            "fiscalfirstweek", "fiscalstartdate", "firstdayofweek", "singleviewdms", "singlemultviewdms",
            "multviewdms", "atrlimits", "scaledmsctrldata", "psaccontroldms", "chtskindefaultdms", "dmscost",
            "dpulimits", "defaultgroupby", "dpubar", "dpucostbar", "dpudispvals", "psacdpu", "dpudata", "logdpuaxis",
            "tenx", "ylab", "psacoee", "oeedispbars", "oeedispvals", "oeescaleupper", "oeescalelower",
            "oeecolorabove", "oeecolorbetween", "oeecolorbelow", "oeegoal", "oeegoala", "oeegoalp", "oeegoalq",
            "oeeaccept", "oeeaccepta", "oeeacceptp", "oeeacceptq", "oeecoloroptions", "oeedefaultgroupby",
            "oeechartlimits", "oeelabelgoal", "oeelabelaccept", "oeeshiftseq", "markertypeoee", "markercoloroee",
            "markerwidthoee", "markertypeoeea", "markercoloroeea", "markerwidthoeea", "markertypeoeep",
            "markercoloroeep", "markerwidthoeep", "markertypeoeeq", "markercoloroeeq", "markerwidthoeeq",
            "linetypeoeegoal", "linecoloroeegoal", "linewidthoeegoal", "linetypeoeeaccept", "linecoloroeeaccept",
            "linewidthoeeaccept", "oeequalmethod", "oeetopn", "paretoviewavailable", "defaultsortby",
            "showemptybars", "psacpareto", "displayparetovalues", "paretobarorientation", "paretohideother",
            "psacdatadms", "reportstatisticslistdms", "reportstatisticstabledms", "reportdatatabledms",
            "reportparetodetail", "reportdpudetail", "reportcontroldetail", "reportctldatagridstaticdms",
            "reportctldatagriddynamicdms", "reportoeedetail", "paretocumulativelineon", "groupspc", "singleviewspc",
            "multviewspc", "chtskindefaultspc", "sigmastripesbasedon", "ctrllimx", "ctrllimr", "ctrllimstripes",
            "controldrawbarchart", "controldrawinddata", "controldrawrangechart", "histolim", "histoouts",
            "trendlim", "cusum_h", "cusum_k", "cusum_l", "cusumc1c2", "cusumlimr", "cusumlimstripes", "cusumlimx",
            "ewmalim", "ewmaweight", "ewmastripes", "malimr", "malimstripes", "malimx", "maspan", "perfchtshowdata",
            "perfchtgraph", "perfchtvalue", "perfchtboxvalues", "perfchtdispspecvalues", "perfchtshowall",
            "perfchtlim", "psacperformance", "pickmultcol", "showmultcapdata", "multcapgraph", "multcapvalue",
            "multcapboxvalues", "multcapshowall", "multchart", "psacboxwhisker", "combinedchart", "combinedmean",
            "combinedr", "combinedx", "mdtmatch", "mdtcolumns", "mdtdatespan", "mdtrow", "psaccontrolspc",
            "psacdataspc", "reportstatisticslistspc", "reportstatisticstablespc", "reportdatatablespc",
            "reportctldatagridstaticspc", "reportctldatagriddynamicspc", "reportmonitortable", "colordatawithrtf",
            "pairedsamplelim", "pairedsampletrace", "monitortablemode", "rtfbordermode", "monitormaxcountstd",
            "rtfborderrecordcount", "rtfborderwidth", "anchorline", "partline", "skipnodata", "skipnodatamultcharts",
            "bar3d", "chtbackgroundpic", "maxcats", "showstats", "tickstyle", "allowdashimport",
            "chartfontnametitle1", "chartfontnametitle2", "chartfontnametitle3", "chartfontnamegrplabels",
            "chartfontnamecontrollabels", "chartfontnamegatelabels", "chartfontnamespeclabels",
            "chartfontnameindlimlabels", "chartfontnamexaxislabels", "chartfontnameyaxislabels",
            "chartfontnameaxistitle", "chartfontnameaddtext", "chartfontnamedatalabels", "chartfontnamedatagrid",
            "chartfontcolortitle1", "chartfontcolortitle2", "chartfontcolortitle3", "chartfontcolorgrplabels",
            "chartfontcolorcontrollabels", "chartfontcolorgatelabels", "chartfontcolorspeclabels",
            "chartfontcolorindlimlabels", "chartfontcolorxaxislabels", "chartfontcoloryaxislabels",
            "chartfontcoloraxistitle", "chartfontcoloraddtext", "chartfontcolordatalabels", "chartfontcolordatagrid",
            "tablefontdata", "tableforecolordata", "tablebackcolordata", "tablecoloraltdata", "tablefontstatlist",
            "tableforecolorstatlist", "tablebackcolorstatlist", "tablecoloraltstatlist", "tablefontstattable",
            "tableforecolorstattable", "tablebackcolorstattable", "tablecoloraltstattable", "linetypetenx",
            "linetypedata", "linetypecontrol", "linetypegate", "linetypespec", "linetypeindlim", "linetypepart",
            "linetypeanchor", "linetypehistocurve", "linetypeaxis", "linetypegrid", "linewidthtenx", "linewidthdata",
            "linewidthcontrol", "linewidthgate", "linewidthspec", "linewidthindlim", "linewidthpart",
            "linewidthanchor", "linewidthhistocurve", "linewidthaxis", "linewidthgrid", "linecolortenx",
            "linecolordata", "linecolorcontrol", "linecolorgate", "linecolorspec", "linecolorindlim",
            "linecolorpart", "linecoloranchor", "linecolorhistocurve", "linecoloraxis", "linecolorgrid", "xgrid",
            "ygrid", "markertypedata", "markertypeinddata", "markertypeout", "markertypepopup", "markertypefailure",
            "markertypeevent", "markertypebypass", "markerwidthdata", "markerwidthinddata", "markerwidthout",
            "markerwidthpopup", "markerwidthfailure", "markerwidthevent", "markerwidthbypass", "markercolordata",
            "markercolorinddata", "markercolorout", "markercolorpopup", "markercolorfailure", "markercolorevent",
            "markercolorbypass", "showmarkers", "markerpri", "chartcolorbackground", "chartcolorplot",
            "chartcolordata", "chartcolorcusumbar", "chartcolorc1c2zone", "chartcolorzone1", "chartcolorzone2",
            "chartcolorzone3", "chartcolordatagrideven", "chartcolordatagridodd", "cyclecolors", "datapattern",
            "dateformat", "labelangle", "labelfrequency", "tracelabel", "tracelen", "tracestyle", "xlab",
            "smartlimits", "controlscrolldata", "controlshowdatatable", "scrollquantity", "cleartrace", "deanchors",
            "dmsinittrace", "sumncu", "uaf", "deretrievalcount", "inspectclearinterval", "inspchartsrightclick",
            "appendnote", "name", "usernumber", "fillstddms", "showstddms", "hideotherlistdms", "showevent",
            "fillstdspc", "showstdspc", "hideotherlistspc", "maxcount", "nnmethod", "nnlimitslices", "nn95",
            "nnctrl", "nnmedian", "password1", "password2", "dgatert", "onefbalert", "onertalert", "runsumlen",
            "runvalue", "storenote", "rtcolors", "defaultouts", "sdmethod", "ctrlmethod", "vss", "ctrldatatype",
            "dcostnumdec", "dmsouts", "dnumdec", "dpmacrossprocess", "dpmmethod", "dpmconservative", "dpmnozero",
            "opportunities", "tenxgoal", "firstoeetrace", "calcoeeifcan", "costtrace", "tblhsiaudit", "tblhsiddata",
            "tblhsivdata", "tblhsirpt", "tblhsiplan", "tblhsipri", "tblhsidstd", "tblhsidmdl", "tblhsivstd",
            "tblhsitrace", "expanded_db_psd", "expanded_db_pd", "expanded_db_u", "webcheckeditems",
            "webrestrictlist", "webrequireentry", "anchorlabel", "ctrllabel", "gatelabel", "lclabel", "lglabel",
            "mclabel", "mglabel", "partlabel", "partlabel_p", "proclabel", "proclabel_p", "printtitle", "uclabel",
            "uglabel", "indlimlabel", "lslabel", "lilabel", "milabel", "mslabel", "speclabel", "uilabel", "uslabel",
            "title2spc", "title3spc", "dfctlabel", "dfctlabel_p", "nculabel", "nculabel_abv", "numgoodlabel",
            "ssizelabel", "unitlabel", "unitlabel_p", "title2dms", "title3dms", "stddefsubsize", "stddefndec",
            "stddefrchart", "stddefunit", "stdadditionalunits", "stddefmon", "rtchk", "stddefsamplesize",
            "stddefopp", "denter", "drestricts", "drequires", "olduaf", "partchars", "partlens", "path0", "path1",
            "path2", "path3", "path4", "path5", "pathnumbers", "tracekey", "traceonoff", "tracelabels", "tbldashdt",
            "tbldashret", "tbldashsw", "tblddt", "tbldesktop", "tbldfilter", "tbldstats", "tblfilter", "tblmfilter",
            "tblreport", "tblsession", "tblsfilter", "tblstatlist", "tbltemplate", "tblddata", "tblddat_aux",
            "tbldnote", "tbldmdl", "tbldpri", "tbldpri_dt", "tbltraceprimst", "tblvpri", "tblvpri_dt", "tbldproc",
            "tbldprocdl", "tbldstds", "tblplan_val", "tblplan_aux", "tblschfile", "tbltracemst", "tbludl1",
            "tbludl2", "tbludl3", "tbludl4", "tbludl5", "tbludl6", "tblaction", "tblcause", "tblevent", "tbleventca",
            "tblvdata", "tblvdat_aux", "tblvmon", "tblvmon_aux", "tblvnote", "tblhsict", "tblinspectionuid",
            "tblvstds", "controlview", "dpuview", "paretoview", "paretosubview"
        };

        [Fact]
        public void ConfigurationKeysAreTheStoredNames()
        {
            // Each stored key must parse and print back as itself. A spelling added with the same
            // value must not print in its place.
            foreach (string name in StoredConfigKeys)
                Assert.Equal(name, Enum.Parse(typeof(CfgItem), name).ToString());
            Assert.Equal(1, (int)CfgItem.auditdata);
            // Value 416 must print tracekey, so members cannot be renumbered.
            Assert.Equal("tracekey", ((CfgItem)416).ToString());
        }

        [Fact]
        public void OtherSpellingsOfArgumentsAndFolders()
        {
            // Other spellings print the name written into command lines, folders and settings
            // sections.
            Assert.Equal("ConfigID", CmdLineArg.Config.ToString());
            Assert.Equal("Trace", PathType.Traceability.ToString());
            Assert.Equal("UserDoc1", PathType.UserDocs1.ToString());
            Assert.Equal("DataBase", SettingsSections.Database.ToString());
        }
    }
}
