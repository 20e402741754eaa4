namespace JalleRio 
{
    /// <summary>
    /// Class that is for the Open, Close, New, and Save file dialogs, and is the definitive list of all filetypes
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    public class FileExtensions
    {
        // To add a filter: 
        // Add in the extra string to this Resx file:
        // * Note: the Name for the Resx entry may not contain any spaces.
        // 
        // 1) Add in a string that is the name for the filter: like "All files"
        // ...You can use this for looking up the file type in the menu code in fileop.fs
        // 2) Follow convention format of Name + "Default" for the filter and name + "Filter" for the extension.
        // * Note: Vertical bars return unexpected results.

        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal FileExtensions()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    System.Resources.ResourceManager manager = new System.Resources.ResourceManager("JalleRio.FileExtensions", typeof(FileExtensions).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }


        public static string All { get { return ResourceManager.GetString("All", resourceCulture); } }


        public static string BtrieveData { get { return ResourceManager.GetString("BtrieveData", resourceCulture); } }


        public static string ChartImage { get { return ResourceManager.GetString("ChartImage", resourceCulture); } }
        public static string ChartImageDefault { get { return ResourceManager.GetString("ChartImageDefault", resourceCulture); } }


        public static string ChartText { get { return ResourceManager.GetString("ChartText", resourceCulture); } }


        public static string ChartTextPlusXml { get { return ResourceManager.GetString("ChartTextPlusXml", resourceCulture); } }


        public static string ChartTextPlusXmlAndMinitab { get { return ResourceManager.GetString("ChartTextPlusXmlAndMinitab", resourceCulture); } }


        public static string ChartTextPlusXmlAndMinitab17 { get { return ResourceManager.GetString("ChartTextPlusXmlAndMinitab17", resourceCulture); } }


        public static string CollectionDefault { get { return ResourceManager.GetString("CollectionDefault", resourceCulture); } }
        

        public static string CollectionExport { get { return ResourceManager.GetString("CollectionExport", resourceCulture); } }


        public static string CollectionImport { get { return ResourceManager.GetString("CollectionImport", resourceCulture); } }


        public static string DashboardDefault { get { return ResourceManager.GetString("DashboardDefault", resourceCulture); } }


        public static string DashboardExport { get { return ResourceManager.GetString("DashboardExport", resourceCulture); } }


        public static string DashboardImport { get { return ResourceManager.GetString("DashboardImport", resourceCulture); } }


        public static string DashboardSave { get { return ResourceManager.GetString("DashboardSave", resourceCulture); } }
        public static string DashboardSaveDefault { get { return ResourceManager.GetString("DashboardSaveDefault", resourceCulture); } }


        public static string DashboardSaveImage { get { return ResourceManager.GetString("DashboardSaveImage", resourceCulture); } }
        public static string DashboardSaveImageDefault { get { return ResourceManager.GetString("DashboardSaveImageDefault", resourceCulture); } }


        public static string DashboardSaveText { get { return ResourceManager.GetString("DashboardSaveText", resourceCulture); } }
        public static string DashboardSaveTextDefault { get { return ResourceManager.GetString("DashboardSaveTextDefault", resourceCulture); } }


        public static string DashRetrieval { get { return ResourceManager.GetString("DashRetrieval", resourceCulture); } }
        public static string DashRetrievalDefault { get { return ResourceManager.GetString("DashRetrievalDefault", resourceCulture); } }


        public static string Desktop { get { return ResourceManager.GetString("Desktop", resourceCulture); } }
        public static string DesktopDefault { get { return ResourceManager.GetString("DesktopDefault", resourceCulture); } }


        public static string DMSFilter { get { return ResourceManager.GetString("DMSFilter", resourceCulture); } }
        public static string DMSFilterDefault { get { return ResourceManager.GetString("DMSFilterDefault", resourceCulture); } }


        public static string DMSStandards { get { return ResourceManager.GetString("DMSStandards", resourceCulture); } }

        public static string DMSStandardsDefault2 { get { return ResourceManager.GetString("DMSStandardsDefault2", resourceCulture); } }


        public static string DMSStatsFilter { get { return ResourceManager.GetString("DMSStatsFilter", resourceCulture); } }
        public static string DMSStatsFilterDefault { get { return ResourceManager.GetString("DMSStatsFilterDefault", resourceCulture); } }


        public static string DotLaunch { get { return ResourceManager.GetString("DotLaunch", resourceCulture); } }


        public static string DotLaunchBrowse { get { return ResourceManager.GetString("DotLaunchBrowse", resourceCulture); } }
        public static string DotLaunchBrowseOutput { get { return ResourceManager.GetString("DotLaunchBrowseOutput", resourceCulture); } }


        public static string DotLaunchDefault { get { return ResourceManager.GetString("DotLaunchDefault", resourceCulture); } }
       

        public static string DynamicReport { get { return ResourceManager.GetString("DynamicReport", resourceCulture); } }
        public static string DynamicReportDefault { get { return ResourceManager.GetString("DynamicReportDefault", resourceCulture); } }



        public static string DynamicReportExport { get { return ResourceManager.GetString("DynamicReportExport", resourceCulture); } }


        public static string DynamicReportImage { get { return ResourceManager.GetString("DynamicReportImage", resourceCulture); } }


        //The 'Excel' file extensions is being used by all issues at all places that don't have 'Excel Worksheet';
        //It will have to be changed in all of the places that use it to 'Excel Worksheet' for proper usage now.
        //It cannot be removed, because we can't duplicate it; we can't have it incorrectly go to multiple locations.
        public static string Excel { get { return ResourceManager.GetString("Excel", resourceCulture); } }


        public static string Image { get { return ResourceManager.GetString("Image", resourceCulture); } }
        public static string ImageDefault { get { return ResourceManager.GetString("ImageDefault", resourceCulture); } }


        public static string InspectionAndAllRelatedFiles { get { return ResourceManager.GetString("InspectionAndAllRelatedFiles", resourceCulture); } }


        public static string InspectionStandalone { get { return ResourceManager.GetString("InspectionStandalone", resourceCulture); } }


        public static string PDF { get { return ResourceManager.GetString("PDF", resourceCulture); } }
        

        public static string ProcSpec { get { return ResourceManager.GetString("ProcSpec", resourceCulture); } }
        public static string ProcSpecDetfault2 { get { return ResourceManager.GetString("ProcSpecDetfault2", resourceCulture); } }


        public static string PythonRetrievalDMS { get { return ResourceManager.GetString("PythonRetrievalDMS", resourceCulture); } }


        public static string PythonRetrievalSPC { get { return ResourceManager.GetString("PythonRetrievalSPC", resourceCulture); } }


        public static string PythonScript { get { return ResourceManager.GetString("PythonScript", resourceCulture); } }


        public static string RichOrPlainText { get { return ResourceManager.GetString("RichOrPlainText", resourceCulture); } }


        public static string RichText { get { return ResourceManager.GetString("RichText", resourceCulture); } }
        public static string RichTextDefault { get { return ResourceManager.GetString("RichTextDefault", resourceCulture); } }


        public static string SelectApp { get { return ResourceManager.GetString("SelectApp", resourceCulture); } }


        public static string SelectAppAll { get { return ResourceManager.GetString("SelectAppAll", resourceCulture); } }


        public static string SelectAppDefault { get { return ResourceManager.GetString("SelectAppDefault", resourceCulture); } }


       public static string SPCFilter { get { return ResourceManager.GetString("SPCFilter", resourceCulture); } }
        public static string SPCFilterDefault { get { return ResourceManager.GetString("SPCFilterDefault", resourceCulture); } }

        public static string SPCStatsFilter { get { return ResourceManager.GetString("SPCStatsFilter", resourceCulture); } }
        public static string SPCStatsFilterDefault { get { return ResourceManager.GetString("SPCStatsFilterDefault", resourceCulture); } }


        public static string SQL { get { return ResourceManager.GetString("SQL", resourceCulture); } }


        public static string Standards { get { return ResourceManager.GetString("Standards", resourceCulture); } }
        public static string StandardsDefault { get { return ResourceManager.GetString("StandardsDefault", resourceCulture); } }
        public static string StandardsDefault2 { get { return ResourceManager.GetString("StandardsDefault2", resourceCulture); } }


        public static string StatsList { get { return ResourceManager.GetString("StatsList", resourceCulture); } }
        public static string StatsListDefault { get { return ResourceManager.GetString("StatsListDefault", resourceCulture); } }


        public static string StoredSession { get { return ResourceManager.GetString("StoredSession", resourceCulture); } }
        public static string StoredSessionDefault { get { return ResourceManager.GetString("StoredSessionDefault", resourceCulture); } }


        public static string Template { get { return ResourceManager.GetString("Template", resourceCulture); } }
        public static string TemplateDefault { get { return ResourceManager.GetString("TemplateDefault", resourceCulture); } }


        public static string Text { get { return ResourceManager.GetString("Text", resourceCulture); } }
        public static string TextDefault { get { return ResourceManager.GetString("TextDefault", resourceCulture); } }


        public static string Video { get { return ResourceManager.GetString("Video", resourceCulture); } }


        public static string WebPage { get { return ResourceManager.GetString("WebPage", resourceCulture); } }
        public static string WebPageDefault { get { return ResourceManager.GetString("WebPageDefault", resourceCulture); } }


        public static string WordDocument { get { return ResourceManager.GetString("WordDocument", resourceCulture); } }


        public static string XML { get { return ResourceManager.GetString("XML", resourceCulture); } }


        public static string XMLTab { get { return ResourceManager.GetString("XMLTab", resourceCulture); } }


    }
}
