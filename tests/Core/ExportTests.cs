using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using JalleRio;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Export names and addresses, HTML and XML text, retrieval choices as XML and
    /// statistics lists kept in .st files.
    /// </summary>
    public class ExportTests
    {
        [Fact]
        public void ExportTakesTypeTempFileAndAddressesFromNames()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lc_export") + "/";
            Directory.CreateDirectory(dir);
            foreach (string old in Directory.GetFiles(dir)) File.Delete(old);
            File.WriteAllText(dir + "to.txt", "b@y.com\nnot an address\n\nc@z.com\n");

            Assert.Equal(ExportType.HTML, Export.Type("Report." + FileExtensions.WebPageDefault, true));
            Assert.Equal(ExportType.Email, Export.Type("qa@example.com", true));
            Assert.Equal(ExportType.None, Export.Type("Report", false));
            Assert.Equal(dir + "exp0000.pdf", Export.TempFile(ExportType.PDF, dir));
            File.WriteAllText(dir + "exp0000.pdf", "");
            Assert.Equal(dir + "exp0001.pdf", Export.TempFile(ExportType.PDF, dir));
            Assert.Equal("", Export.TempFile(ExportType.Printer, dir));
            Assert.Equal(new[] { "a@x.com", "b@y.com" }, Export.ParseAddresses(" a@x.com ; ;b@y.com;"));
            Assert.Equal(new[] { "a@x.com", "b@y.com", "c@z.com" }, Export.GetAddressList("a@x.com", dir + "to.txt"));
        }

        [Fact]
        public void PageWrittenByTheExportIsRenamedToTheExportName()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lc_export_pages") + "/";
            Directory.CreateDirectory(dir);
            foreach (string old in Directory.GetFiles(dir)) File.Delete(old);

            System.DateTime started = System.DateTime.Now;
            File.WriteAllText(dir + "rep.xls1.xls", "page");
            Export.RenameFiles(new FileInfo(dir + "rep.xls"), started);

            Assert.Equal(new[] { dir + "rep.xls" }, Directory.GetFiles(dir));
        }

        [Fact]
        public void StatisticsListIsKeptInAnStFileNamedInTheTable()
        {
            var db = new TestDb("lc_export");
            var cfg = CfgTables.Create(db, TableName.Statlist);
            var list = new StatsList(cfg, db.Ado, true);

            Assert.True(list.SetStatistics("Line 1 stats", new List<int> { 10, 25, 204, 16 }, true));
            Assert.False(list.SetStatistics("Line 1 stats", new List<int> { 1 }, true));
            string file = db.Ado.ExecuteScalarString("SELECT FILENAME FROM STATLIST WHERE NAME = 'Line 1 stats'");
            Assert.Equal(new[] { "\"4\"", "\"10\"", "\"25\"", "\"204\"", "\"16\"" },
                File.ReadAllLines(Path.Combine(db.Folder, file + "." + FileExtensions.StatsListDefault)));

            // Old statistic numbers are read as their current ones, and 204 is dropped.
            bool found = false;
            Assert.Equal(new[] { 10, 24, 16 }, list.Statistics("Line 1 stats", ref found));
            Assert.True(found);
            Assert.True(list.SetStatistics("Line 1 stats", new List<int> { 1, 2 }, false));
            Assert.Equal(new[] { 1, 2 }, list.Statistics("Line 1 stats", ref found));
        }

        [Fact]
        public void StatisticsListWhoseRowIsRefusedLeavesNoFile()
        {
            var db = new TestDb("lc_export");
            var cfg = CfgTables.Create(db, TableName.Statlist);
            var list = new StatsList(cfg, db.Ado, true);
            int files = Directory.GetFiles(db.Folder, "*.st").Length;

            // NAME holds 40 characters, so the row is refused and the file just written goes.
            Assert.False(list.SetStatistics(new string('n', 41), new List<int> { 1 }, true));
            Assert.Equal(files, Directory.GetFiles(db.Folder, "*.st").Length);
            bool found = true;
            Assert.Empty(list.Statistics("no such list", ref found));
            Assert.False(found);
        }

        [Fact]
        public void RetrievalChoicesComeBackFromTheirXml()
        {
            var db = new TestDb("lc_export");
            var cfg = CfgTables.Create(db);
            var choices = new RetrChoices(true)
            {
                Name = "Line 1", Period = "4096|0|0|0", Count = 25, Filter = "f1", Locked = true, Priority = true, ProcID = 3,
                StaticKeys = new List<string> { "A", "B" }, Charts = new List<ChartType> { ChartType.SpcControlChart }
            };
            choices.RetrievalOverrides["Count"] = 7;
            choices.StandardOverrides["INDUS"] = 1.5;
            string xml = choices.XML(false);

            var back = new RetrChoices(xml, cfg, db.Ado, null);
            Assert.Equal(xml, back.XML(false));
            Assert.Equal(new[] { "A", "B" }, back.StaticKeys);
            Assert.Equal(7, back.RetrievalOverrides["Count"]);
            Assert.Equal(ChartType.SpcControlChart, back.Charts.Single());
            Assert.DoesNotContain("<single>", back.XML(true));
        }

        [Fact]
        public void HtmlTagsMergeAttributesAndEveryEmptyCellGetsASpace()
        {
            Assert.Equal("<table border=1 cellpadding=2 cellspacing=0>", HTML.TableTag("<table border=0>", HTML.DefaultTableAttr()));
            Assert.Equal("<table border=1 cellpadding=5 cellspacing=0 bgcolor=\"#FFF\">",
                HTML.TableTag("<table border=1 cellpadding=2 cellspacing=0>", " cellpadding=5 bgcolor=\"#FFF\""));
            Assert.Equal("<body BGCOLOR=\"#000000\" text=black>", HTML.BodyTag("<body BGCOLOR=\"#FFFFFF\">", 0, "text=black BGCOLOR=\"#000000\""));
            Assert.Equal("&nbsp;\ta\t&nbsp;\t&nbsp;\tb\t&nbsp;", HTML.CheckBlankTabs("\ta\t\t\tb\t"));
        }

        [Fact]
        public void XmlTagsAreValidNamesAndADeletedRowBecomesAWellFormedRecord()
        {
            Assert.Equal("_1_a", XML.ValidTag("1 a"));
            Assert.Equal("_xmlName_x", XML.ValidTag("xmlName:x"));
            Assert.Equal("Xp_Pct", XML.ValidStatsTag("X+/(%)"));
            Assert.Equal("Trace_3", XML.ValidDataTag("UDL3"));
            Assert.Equal("X-Bar", XML.ValidDataTag("XBar"));

            var table = new DataTable();
            foreach (string column in new[] { "PARTNO", "DATETIME", "UDL1", "EVENT", "RTF", "SUBSIZE", "DATA1", "DATA2" })
                table.Columns.Add(column);
            table.Rows.Add("P\"1 <a&b>", "20240102030405000", "lot 7", "E", "0", "2", "1.5", "");
            var doc = new XmlDocument();
            doc.LoadXml(XML.VDataDeleteStr(table.Rows[0], 1, 3));
            XmlNode record = doc.DocumentElement.FirstChild;
            Assert.Equal("P\"1 <a&b>", record.Attributes["Part_Number"].Value);
            Assert.Equal("lot 7", record["Trace_1"].InnerText);
            Assert.Null(record["Failure"]);
            Assert.Equal(new[] { "1.5", "" }, record.SelectNodes("Data_Value").Cast<XmlNode>().Select(x => x.InnerText));
        }

        [Fact]
        public void TableNamesSwapWithPlaceholdersOutsideLiteralsAndColumnNames()
        {
            var db = new TestDb("lc_export");
            db.Run("INSERT INTO HSICFG VALUES (1, 3, 'tblvnote', 'SPC_NOTES')", db.Name);
            var cfg = CfgTables.Create(db);
            string sql = "SELECT VDATA.DATA1, n.S1 FROM VDATA, SPC_NOTES AS n WHERE PARTNO = 'VDATA'";

            string encoded = XML.EncodeTableNames(sql, cfg, true);
            Assert.Equal("SELECT _Vdata_.DATA1, n.S1 FROM _Vdata_, _Vnote_ AS n WHERE PARTNO = 'VDATA'", encoded);
            Assert.Equal(sql, XML.DecodeTableNames(encoded, cfg, true));
        }

        [Fact]
        public void FileNamesEncodeAndDecodeBackWhenDigitsFollowACode()
        {
            foreach (string name in new[] { "Caliper/1", "50%/2", "%47/" })
            {
                string encoded = FileNameUtility.Encode(name);
                Assert.DoesNotContain("/", encoded);
                Assert.Equal(name, FileNameUtility.Decode(encoded));
            }
            Assert.Equal("Caliper1", FileNameUtility.Clean("Caliper/1"));
        }
    }
}
