/*
 * Builds provider-specific SQL for creating the application's tables and indexes, checks that
 * existing columns have the configured part, process and UDL widths, and writes a script that
 * copies data between two configurations. insertTable wraps the column list from lfnFields, which
 * starts from a template using xxxchar and %psd%, %pd% and %udl% tokens and rewrites types and
 * widths for Oracle, SQL Server, MySQL or Pervasive. insertIndex joins an index name and keywords
 * from lsubGetIndex with a column list from lsubGetIndexFields, and NumIndexes tells the caller
 * how many index numbers, counting from 1, to request per table. CheckValidExpandedAll and
 * ExpLengthsOK both read live column widths through HSIADO and compare them with expected widths;
 * the first returns a flag and message text, the second a list of messages per table.
 * CreateCopyScripts writes INSERT ... SELECT statements for the tables whose names differ between
 * the two configurations.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace JalleRio
{
    /// <summary>
    /// Holds no fields, so its methods can be called in any order. What ties them together is that
    /// lfnFields, lsubGetIndexFields, lsubGetIndex and NumIndexes switch over the same TableName
    /// values. A new table therefore needs matching cases in each of them, and in the width checks
    /// if its columns use the configured widths.
    /// </summary>
    public static class TableHelper
    {
        // Set the number of indexes, based on the table name.  This lets the caller know how many indexes to create.
        public static int NumIndexes(TableName tbl)
        {
            // Callers are expected to call insertIndex with indexNum from 1 up to this count. The
            // index helpers test indexNum == 1, == 2 and else, so Schfile's 3 maps to S4 on
            // (NAME), S4A on (DATEDUE) and S4B on (DATEENTERED).
            switch (tbl)
            {
                // For each table in this group, both index helpers have an indexNum == 1 branch
                // and an else branch, so index 2 gets its own name and columns. For example,
                // Audittrl gets ATRL on (IDX) and ATRL2 on (AUDIT_TYPE).
                case TableName.Audittrl:
                case TableName.Ddata:
                case TableName.Dprocdl:
                case TableName.Tracemst:
                case TableName.Vmon:
                case TableName.Vstds:
                    // Index 2 of these tables is never unique.
                    return 2;
                // Traceprimst's three indexes are TPM on UDL, TPM1 on UDLPOS and TPM2 on NAME.
                // Schfile follows the same 1, 2, else pattern.
                case TableName.Traceprimst:
                case TableName.Schfile:
                    // indexNum 3 selects the third, else-branch index for these two tables.
                    return 3;
                // Every other table gets one index. Asking for a higher indexNum on these tables
                // would give back the index 1 name and columns again, because their cases do not
                // look at indexNum.
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Insert the SQL to create tbl using dbType and settings.
        /// </summary>
        public static string insertTable(TableName tbl, string tblName, DatabaseProviders dbtype, HSISettings settings, HSICfg cfg)
        {
            // Each clause starts empty and only one provider fills each one. MySQL and any other
            // provider get none of them, which gives plain CREATE TABLE name(...).
            string schema = string.Empty;
            string pervasiveLoc = string.Empty;
            // Only Oracle sets this. It is placed last, after the storage clause that lfnFields
            // appends on Oracle.
            string tableSpace = string.Empty;
            string fields = string.Empty;

            //add tablespace info for Oracle
            if (dbtype == DatabaseProviders.Oracle)
            {
                // The table data goes in the data tablespace; indexes use the index tablespace in
                // insertIndex.
                tableSpace = " tablespace " + settings.DataTablespace();
            }
            //for SQL Server, we know if we are here, this came from ADO (we did a check when saving settings).  Assume we are
            //just using windows authentication.  Put it in the "schema".
            else if (dbtype == DatabaseProviders.SQLServer)
            {
                // insertIndex adds the same dbo. prefix, so the index names the table created
                // here.
                schema = "dbo.";
            }
            //For Pervasive, add in the sql for the .dat file location.
            else if (dbtype == DatabaseProviders.Pervasive)
            {
                // The Pervasive data file is named after the table, e.g. table DDATA_2 gives
                // 'DDATA_2.dat'.
                pervasiveLoc = " using '" + tblName + ".dat'";
            }

            //Insert LFN fields
            fields = lfnFields(tbl, dbtype, cfg);
            //Make the create SQL and return it.
            string createTableSQL = "CREATE TABLE " + schema + tblName + pervasiveLoc + fields + tableSpace;
            // Example with psd 30 and tblName DDATA_2: on Pervasive this gives CREATE TABLE
            // DDATA_2 using 'DDATA_2.dat'(PARTNO char (30) NULL, ...). On Oracle it gives CREATE
            // TABLE DDATA_2(PARTNO char (30) NULL, ...) storage (initial 20m next 4m) tablespace,
            // followed by the data tablespace name.
            return createTableSQL;
        }

        //return the fields portion of the create table statement
        private static string lfnFields(TableName tbl, DatabaseProviders dbtype, HSICfg cfg)
        {
            // At most one of the three flags is true. SQL Server and any other provider leave all
            // three false, so they take each template's last branch, keep int, float and tinyint
            // as written, and have xxxchar turned into varchar.
            bool pervasive = (dbtype == DatabaseProviders.Pervasive);
            bool oracle = (dbtype == DatabaseProviders.Oracle);
            bool mySql = (dbtype == DatabaseProviders.MySQL);
            string lfs = string.Empty;
            // A table with no case leaves lfs empty. The rewrites below then change nothing, and
            // on Oracle the result is only the default storage clause.
            switch (tbl)
            {
                //HSI.MDB table's SQL.
                case TableName.Inspectionuid:
                    // This template has only explicit varchar, with no placeholder and no spaced
                    // int, float or tinyint. Every provider therefore gets it unchanged apart from
                    // the Oracle storage clause.
                    lfs = "(UNIQUEID varchar (40) NOT NULL, INSPECTNAME  varchar (40) NOT NULL, DATETIME varchar (17) NOT NULL, LASTUSER varchar (40) NOT NULL, STATEINFO  varchar (100) NOT NULL, TRACEREC varchar (2000) NULL)";
                    break;
                case TableName.Audittrl:
                    // xxxchar and the %psd%, %pd% and %udl% tokens are placeholders. They are
                    // resolved at the end of this method once the provider is known.
                    lfs = "(IDX xxxchar (10) NULL, USER_NAME xxxchar (20) NULL, DATE_TIME xxxchar (12) NULL, AUDIT_TYPE xxxchar (14) NULL, CONFIG_NO smallint NULL, TABLE_NAME xxxchar (76) NULL, AUDIT_KEY xxxchar (72) NULL, EVENT xxxchar (8) NULL, CHANGES ";
                    if (oracle)
                    {
                        // The text column on each provider has a different size and type: 2000 on
                        // Oracle, longvarchar on Pervasive, 7800 elsewhere.
                        lfs += "varchar (2000) NULL)";
                    }
                    else if (pervasive)
                    {
                        lfs += "longvarchar NULL)";
                    }
                    else
                    {
                        lfs += "varchar (7800) NULL)";
                    }
                    break;
                // Hsirpt's prefix is completed by one of four provider tails, and each tail must
                // close the list with ')'. The prefix's spaced int columns still go through the
                // integer rewrite on Oracle and Pervasive.
                case TableName.Hsirpt:
                    lfs = "(HSITYPE int NOT NULL, HSIPOS int NOT NULL, HSINAME varchar (40) null, ";

                    if (oracle)
                    {
                        // On Oracle the two wide integer columns use Number(19) and the file
                        // column is a CLOB. These are written out directly because the later
                        // rewrites only touch int, float, tinyint and xxxchar.
                        lfs += "LASTUSED Number(19), LASTEDIT Number(19), LASTEDITBY varchar (255), BONUS varchar (40) null, HSIFILE CLOB)";
                    }
                    else if (pervasive)
                    {
                        // The Pervasive tail makes LASTEDITBY 254 wide, where the other three
                        // tails use 255, and stores the file in LONGVARCHAR.
                        lfs += "LASTUSED bigint, LASTEDIT bigint, LASTEDITBY varchar (254), BONUS varchar (40) null, HSIFILE LONGVARCHAR)";
                    }
                    else if (mySql)
                    {
                        // MySQL gets LONGTEXT for the file column. No int rewrite runs for MySQL,
                        // so bigint and int stay as written.
                        lfs += "LASTUSED bigint, LASTEDIT bigint, LASTEDITBY varchar (255), BONUS varchar (40) null, HSIFILE LONGTEXT)";
                    }
                    else
                    {
                        // Last branch, used for SQL Server and any provider not matched above.
                        lfs += "LASTUSED bigint, LASTEDIT bigint, LASTEDITBY varchar (255), BONUS varchar (40) null, HSIFILE TEXT)";
                    }

                    break;
                case TableName.Hsict:
                    // All seven columns are explicit varchar (100), and only LEVEL_1 is NOT NULL.
                    // Its index covers the first three levels, or two on Pervasive.
                    lfs = "(LEVEL_1 varchar (100) NOT NULL, LEVEL_2 varchar (100) NULL, LEVEL_3 varchar (100) NULL, LEVEL_4 varchar (100) NULL, LEVEL_5 varchar (100) NULL, LEVEL_6 varchar (100) NULL, GP_VALUE varchar (100) NULL)";
                    break;
                case TableName.Hsiscripts:
                    // HSISCRIPT is NOT NULL in all four tails, so no row can be stored without a
                    // script body. HSITYPE, HSIVER and HSIID together form the unique
                    // IDX_HSISCRIPTS_A index, so one script id can exist once per type and
                    // version.
                    lfs = "(HSITYPE int NOT NULL, HSIVER int NOT NULL, HSIID varchar (40) NOT NULL, HSILABEL varchar (40) NOT NULL, HSIFORMAT varchar (40) NULL, HSIRETURNTYPE int NOT NULL, ";

                    if (oracle)
                    {
                        lfs += "LASTEDIT Number(19) NULL, LASTEDITBY varchar (255) NULL, BONUS varchar (40) NULL, HSISCRIPT CLOB NOT NULL)";
                    }
                    else if (pervasive)
                    {
                        lfs += "LASTEDIT bigint NULL, LASTEDITBY varchar (255) NULL, BONUS varchar (40) NULL, HSISCRIPT LONGVARCHAR NOT NULL)";
                    }
                    else if (mySql)
                    {
                        lfs += "LASTEDIT bigint NULL, LASTEDITBY varchar (255) NULL, BONUS varchar (40) NULL, HSISCRIPT LONGTEXT NOT NULL)";
                    }
                    else
                    {
                        lfs += "LASTEDIT bigint NULL, LASTEDITBY varchar (255) NULL, BONUS varchar (40) NULL, HSISCRIPT TEXT NOT NULL)";
                    }

                    break;
                case TableName.Dashret:
                case TableName.Dashsw:
                    // TYPE is tinyint. The Oracle block turns it into smallint, and every other
                    // provider keeps tinyint. (NAME, TYPE) is the unique key of these two tables.
                    lfs = "(NAME xxxchar (40) NULL, FILENAME xxxchar (8) NULL, TYPE tinyint NULL)";
                    break;
                case TableName.Dashdt:
                case TableName.Ddt:
                case TableName.Desktop:
                case TableName.Dfilter:
                case TableName.Dstats:
                case TableName.Filter:
                case TableName.Mfilter:
                case TableName.Report:
                case TableName.Sfilter:
                case TableName.Statlist:
                    // These ten tables share one template. FILENAME is NOT NULL here, while the
                    // Dashret, Dashsw, Session and Template templates leave it nullable.
                    lfs = "(NAME xxxchar (40) NULL, FILENAME xxxchar (8) NOT NULL)";
                    break;
                case TableName.Session:
                    // Session adds USERNAME and RESERVED1 to the NAME and FILENAME pair. On Oracle
                    // it gets the 100k/20k storage clause instead of the default.
                    lfs = "(NAME xxxchar (40) NULL, FILENAME xxxchar (8) NULL, USERNAME xxxchar (20) NULL, RESERVED1 xxxchar (4) NULL)";
                    break;
                case TableName.Template:
                    // Template adds ROWSNUMBER, whose int becomes integer on Oracle and Pervasive.
                    lfs = "(NAME xxxchar (40) NULL, FILENAME xxxchar (8) NULL, ROWSNUMBER int NULL)";
                    break;
                case TableName.Ddata:
                    // Part, process and most UDL widths come from the configuration tokens. UDL2
                    // and EVENT are written as plain char (1), which the xxxchar rewrite does not
                    // touch, so they stay fixed at one character on every provider.
                    lfs = "(PARTNO xxxchar (%psd%) NULL, PROCESS xxxchar (%pd%) NULL, DATETIME xxxchar (16) NULL, UDL1 xxxchar (%udl%) NULL, UDL2 char (1) NULL, EVENT char (1) NULL, UDL3 xxxchar (%udl%) NULL, UDL4 xxxchar (%udl%) NULL, UDL5 xxxchar (%udl%) NULL, UDL6 xxxchar (%udl%) NULL, SSIZE float NULL, NCU float NULL, SUMDEFECTS float NULL, DEFECTID1 int NULL, DEFECTID2 int NULL, DEFECTID3 int NULL, DEFECTID4 int NULL, DEFECTID5 int NULL, DEFECTID6 int NULL, DEFECTID7 int NULL, DEFECTID8 int NULL, DEFECTID9 int NULL, DEFECTID10 int NULL, DEFECTID11 int NULL, DEFECTID12 int NULL, DEFECTID13 int NULL, DEFECTID14 int NULL, DEFECTID15 int NULL, DEFECTID16 int NULL, DEFECTID17 int NULL, DEFECTID18 int NULL, DEFECTID19 int NULL, DEFECTID20 int NULL, ";
                    // Twenty DEFECTID int columns are followed by twenty DEFECTCNT float columns
                    // and NOTE. After the rewrites, Pervasive gets integer and double, Oracle
                    // integer and float, and MySQL int and double.
                    lfs += "DEFECTCNT1 float NULL, DEFECTCNT2 float NULL, DEFECTCNT3 float NULL, DEFECTCNT4 float NULL, DEFECTCNT5 float NULL, DEFECTCNT6 float NULL, DEFECTCNT7 float NULL, DEFECTCNT8 float NULL, DEFECTCNT9 float NULL, DEFECTCNT10 float NULL, DEFECTCNT11 float NULL, DEFECTCNT12 float NULL, DEFECTCNT13 float NULL, DEFECTCNT14 float NULL, DEFECTCNT15 float NULL, DEFECTCNT16 float NULL, DEFECTCNT17 float NULL, DEFECTCNT18 float NULL, DEFECTCNT19 float NULL, DEFECTCNT20 float NULL, NOTE int NULL)";
                    break;
                case TableName.Ddat_aux:
                    // Carries UDL7 through UDL48 at the configured UDL width, plus the part,
                    // process and date key columns with an AUX suffix. The second string continues
                    // the same column list.
                    lfs = "(PARTNOAUX xxxchar (%psd%) NULL, PROCESSAUX xxxchar (%pd%) NULL, DATETIMEAUX xxxchar (16) NULL, UDL7 xxxchar (%udl%) NULL, UDL8 xxxchar (%udl%) NULL, UDL9 xxxchar (%udl%) NULL, UDL10 xxxchar (%udl%) NULL, UDL11 xxxchar (%udl%) NULL, UDL12 xxxchar (%udl%) NULL, UDL13 xxxchar (%udl%) NULL, UDL14 xxxchar (%udl%) NULL, UDL15 xxxchar (%udl%) NULL, UDL16 xxxchar (%udl%) NULL, UDL17 xxxchar (%udl%) NULL, UDL18 xxxchar (%udl%) NULL, UDL19 xxxchar (%udl%) NULL, UDL20 xxxchar (%udl%) NULL, UDL21 xxxchar (%udl%) NULL, UDL22 xxxchar (%udl%) NULL, UDL23 xxxchar (%udl%) NULL, UDL24 xxxchar (%udl%) NULL, UDL25 xxxchar (%udl%) NULL, UDL26 xxxchar (%udl%) NULL, UDL27 xxxchar (%udl%) NULL, UDL28 xxxchar (%udl%) NULL, UDL29 xxxchar (%udl%) NULL, UDL30 xxxchar (%udl%) NULL, UDL31 xxxchar (%udl%) NULL, UDL32 xxxchar (%udl%) NULL, UDL33 xxxchar (%udl%) NULL, UDL34 xxxchar (%udl%) NULL, ";
                    lfs += "UDL35 xxxchar (%udl%) NULL, UDL36 xxxchar (%udl%) NULL, UDL37 xxxchar (%udl%) NULL, UDL38 xxxchar (%udl%) NULL, UDL39 xxxchar (%udl%) NULL, UDL40 xxxchar (%udl%) NULL, UDL41 xxxchar (%udl%) NULL, UDL42 xxxchar (%udl%) NULL, UDL43 xxxchar (%udl%) NULL, UDL44 xxxchar (%udl%) NULL, UDL45 xxxchar (%udl%) NULL, UDL46 xxxchar (%udl%) NULL, UDL47 xxxchar (%udl%) NULL, UDL48 xxxchar (%udl%) NULL, DBL1 float NULL, LNG1 int NULL, STR1 xxxchar (28) NULL)";
                    break;
                case TableName.Dnote:
                    // Two 240-character note columns, keyed by the same part, process and date
                    // columns as Ddata.
                    lfs = "(PARTNO xxxchar (%psd%) NULL, PROCESS xxxchar (%pd%) NULL, DATETIME xxxchar (16) NULL, S1 xxxchar (240) NULL, S2 xxxchar (240) NULL)";
                    break;
                case TableName.Dmdl:
                    // DESCRIPT takes the part width %psd%, not a process width. That is why both
                    // width checks compare Dmdl's DESCRIPT against psd.
                    lfs = "(DEFECTID int NULL, DESCRIPT xxxchar (%psd%) NULL, COST float NULL)";
                    break;
                case TableName.Traceprimst:
                    // UDLVALUE and STRING30 both take the UDL width, but only UDLVALUE is compared
                    // by the width checks.
                    lfs = "(UDL int NULL, UDLPOS int NULL, UDLVALUE xxxchar (%udl%) NULL, NAME xxxchar (20) NULL, LONGINT int NULL, STRING30 xxxchar (%udl%) NULL, STRING150 xxxchar (150) NULL)";
                    break;
                case TableName.Dpri:
                case TableName.Vpri:
                    // Dpri and Vpri use 220-character S1 and S2 columns, while the _dt variants
                    // below use 200. All four tables are NOT NULL throughout and share a
                    // non-unique USERNAME index.
                    lfs = "(USERNAME xxxchar (20) NOT NULL, S1 xxxchar (220) NOT NULL, S2 xxxchar (220) NOT NULL)";
                    break;
                case TableName.Dpri_dt:
                case TableName.Vpri_dt:
                    lfs = "(USERNAME xxxchar (20) NOT NULL, S1 xxxchar (200) NOT NULL, S2 xxxchar (200) NOT NULL)";
                    break;
                case TableName.Dproc:
                    // PROCESS takes the configured process width. Dproc's unique DP2 index is on
                    // PROCESS alone.
                    lfs = "(PROCESS xxxchar (%pd%) NULL, PROCMEMO xxxchar (80) NULL, DPUVAL float NULL, DPUDATE xxxchar (8) NULL)";
                    break;
                case TableName.Dprocdl:
                    // Twenty DEFECT int columns plus DLPOS. Index 2 of this table is on (PROCESS,
                    // DLPOS).
                    lfs = "(PROCESS xxxchar (%pd%) NULL, DEFECT1 int NULL, DEFECT2 int NULL, DEFECT3 int NULL, DEFECT4 int NULL, DEFECT5 int NULL, DEFECT6 int NULL, DEFECT7 int NULL, DEFECT8 int NULL, DEFECT9 int NULL, DEFECT10 int NULL, DEFECT11 int NULL, DEFECT12 int NULL, DEFECT13 int NULL, DEFECT14 int NULL, DEFECT15 int NULL, DEFECT16 int NULL, DEFECT17 int NULL, DEFECT18 int NULL, DEFECT19 int NULL, DEFECT20 int NULL, DLPOS int NULL)";
                    break;
                case TableName.Dstds:
                    // PARTNO and PROCESS take the configured widths and together form the unique
                    // DS2 index.
                    lfs = "(PARTNO xxxchar (%psd%) NULL, PROCESS xxxchar (%pd%) NULL, NCUCOST float NULL, NUMOPP int NULL, SSIZE float NULL, LGATE float NULL, UGATE float NULL)";
                    break;
                case TableName.Plan_val:
                    // As in Ddata, UDL2 and F1 are fixed char (1). There is no PROCESS column, so
                    // the width checks look only at PARTNO and UDL1 here.
                    lfs = "(NAME xxxchar (40) NULL, ROWNUMBER int NULL, PARTNO xxxchar (%psd%) NULL, UDL1 xxxchar (%udl%) NULL, UDL2 char (1) NULL, F1 char (1) NULL, UDL3 xxxchar (%udl%) NULL, UDL4 xxxchar (%udl%) NULL, UDL5 xxxchar (%udl%) NULL, UDL6 xxxchar (%udl%) NULL)";
                    break;
                case TableName.Plan_aux:
                    // Has UDL7 through UDL48 but no part column, so the width checks compare only
                    // UDL7 for Plan_aux.
                    lfs = "(NAMEAUX xxxchar (40) NULL, ROWNUMBERAUX int NULL, UDL7 xxxchar (%udl%) NULL, UDL8 xxxchar (%udl%) NULL, UDL9 xxxchar (%udl%) NULL, UDL10 xxxchar (%udl%) NULL, UDL11 xxxchar (%udl%) NULL, UDL12 xxxchar (%udl%) NULL, UDL13 xxxchar (%udl%) NULL, UDL14 xxxchar (%udl%) NULL, UDL15 xxxchar (%udl%) NULL, UDL16 xxxchar (%udl%) NULL, UDL17 xxxchar (%udl%) NULL, UDL18 xxxchar (%udl%) NULL, UDL19 xxxchar (%udl%) NULL, UDL20 xxxchar (%udl%) NULL, UDL21 xxxchar (%udl%) NULL, UDL22 xxxchar (%udl%) NULL, UDL23 xxxchar (%udl%) NULL, UDL24 xxxchar (%udl%) NULL, UDL25 xxxchar (%udl%) NULL, UDL26 xxxchar (%udl%) NULL, UDL27 xxxchar (%udl%) NULL, UDL28 xxxchar (%udl%) NULL, UDL29 xxxchar (%udl%) NULL, UDL30 xxxchar (%udl%) NULL, UDL31 xxxchar (%udl%) NULL, UDL32 xxxchar (%udl%) NULL, UDL33 xxxchar (%udl%) NULL, UDL34 xxxchar (%udl%) NULL, UDL35 xxxchar (%udl%) NULL, UDL36 xxxchar (%udl%) NULL, ";
                    lfs += "UDL37 xxxchar (%udl%) NULL, UDL38 xxxchar (%udl%) NULL, UDL39 xxxchar (%udl%) NULL, UDL40 xxxchar (%udl%) NULL, UDL41 xxxchar (%udl%) NULL, UDL42 xxxchar (%udl%) NULL, UDL43 xxxchar (%udl%) NULL, UDL44 xxxchar (%udl%) NULL, UDL45 xxxchar (%udl%) NULL, UDL46 xxxchar (%udl%) NULL, UDL47 xxxchar (%udl%) NULL, UDL48 xxxchar (%udl%) NULL)";
                    break;
                case TableName.Schfile:
                    // No configured widths appear here, and dates are fixed at 16 characters. The
                    // three index numbers cover NAME, DATEDUE and DATEENTERED.
                    lfs = "(NAME xxxchar (40) NULL, DATEDUE xxxchar (16) NULL, DATEENTERED xxxchar (16) NULL, VIEWNAME xxxchar (40) NULL, TRACEKEY char (1) NULL, DELUSER char (1) NULL, DELENTRY char (1) NULL, F1 char (1) NULL, SCRIPT xxxchar (20) NULL, NOTE xxxchar (250) NULL, FILTER xxxchar (20) NULL, U1 int NULL, U2 int NULL, U3 int NULL, U4 int NULL, U5 int NULL, U6 int NULL, U7 int NULL, U8 int NULL, U9 int NULL, U10 int NULL, F2 xxxchar (44) NULL)";
                    break;
                case TableName.Tracemst:
                    // UDLVALUE is the column that both width checks read for Tracemst.
                    lfs = "(UDL int NULL, UDLPOS int NULL, UDLVALUE xxxchar (%udl%) NULL)";
                    break;
                case TableName.Udl1:
                case TableName.Udl2:
                case TableName.Udl3:
                case TableName.Udl4:
                case TableName.Udl5:
                case TableName.Udl6:
                    // Six single-column tables share this template. TRACEFIELD takes the UDL width
                    // and carries the T1 to T6 index, which is unique and, on Pervasive, NOT
                    // MODIFIABLE.
                    lfs = "(TRACEFIELD xxxchar (%udl%) NULL)";
                    break;
                case TableName.Event:
                    // CreateCopyScripts writes a DELETE for the destination Event table before its
                    // INSERT. Its unique F1A index is on SORTFIELD.
                    lfs = "(EVENTCHAR char (1) NULL, SORTFIELD char (1) NULL, EVENTDESCRIPTION xxxchar (60) NULL)";
                    break;
                case TableName.Action:
                case TableName.Cause:
                case TableName.Eventca:
                    // Action, Cause and Eventca share one layout. SHOWINDE and NOT_USED become
                    // smallint on Oracle, and CODENUM carries the unique index.
                    lfs = "(CODENUM smallint NULL, SHORTDESC xxxchar (4) NOT NULL, LONGDESC xxxchar (60) NOT NULL, SHOWINDE tinyint NULL, NOT_USED tinyint NULL)";
                    break;
                case TableName.Vdata:
                    // Unlike the D tables, most key and UDL columns here are NOT NULL. Vdata has
                    // one unique index, on (PARTNO, DATETIME).
                    lfs = "(PARTNO xxxchar (%psd%) NOT NULL, DATETIME xxxchar (16) NOT NULL, UDL1 xxxchar (%udl%) NOT NULL, UDL2 char (1) NOT NULL, BYPASS tinyint NULL, UDL3 xxxchar (%udl%) NOT NULL, UDL4 xxxchar (%udl%) NOT NULL, UDL5 xxxchar (%udl%) NOT NULL, UDL6 xxxchar (%udl%) NOT NULL, EVENT smallint NULL, CAUSE smallint NULL, ACTIONTAKEN smallint NULL, RTF int NULL, VFLAGS int NULL, DATA1 float NULL, DATA2 float NULL, DATA3 float NULL, DATA4 float NULL, DATA5 float NULL, DATA6 float NULL, DATA7 float NULL, DATA8 float NULL, SUBSIZE smallint NULL)";
                    break;
                case TableName.Vdat_aux:
                case TableName.Vmon_aux:
                    // Vdat_aux and Vmon_aux share this template of UDL7 to UDL48, DATA9 to DATA72
                    // and DBL1 to DBL9. The four strings are one column list concatenated in
                    // order.
                    lfs = "(PARTNOAUX xxxchar (%psd%) NOT NULL, DATETIMEAUX xxxchar (16) NOT NULL, XTRAINT1 smallint NULL, UDL7 xxxchar (%udl%) NOT NULL, UDL8 xxxchar (%udl%) NOT NULL, UDL9 xxxchar (%udl%) NOT NULL, UDL10 xxxchar (%udl%) NOT NULL, UDL11 xxxchar (%udl%) NOT NULL, UDL12 xxxchar (%udl%) NOT NULL, UDL13 xxxchar (%udl%) NOT NULL, UDL14 xxxchar (%udl%) NOT NULL, UDL15 xxxchar (%udl%) NOT NULL, UDL16 xxxchar (%udl%) NOT NULL, UDL17 xxxchar (%udl%) NOT NULL, UDL18 xxxchar (%udl%) NOT NULL, UDL19 xxxchar (%udl%) NOT NULL, UDL20 xxxchar (%udl%) NOT NULL, UDL21 xxxchar (%udl%) NOT NULL, UDL22 xxxchar (%udl%) NOT NULL, UDL23 xxxchar (%udl%) NOT NULL, UDL24 xxxchar (%udl%) NOT NULL, UDL25 xxxchar (%udl%) NOT NULL, UDL26 xxxchar (%udl%) NOT NULL, UDL27 xxxchar (%udl%) NOT NULL, UDL28 xxxchar (%udl%) NOT NULL, UDL29 xxxchar (%udl%) NOT NULL, UDL30 xxxchar (%udl%) NOT NULL, ";
                    lfs += "UDL31 xxxchar (%udl%) NOT NULL, UDL32 xxxchar (%udl%) NOT NULL, UDL33 xxxchar (%udl%) NOT NULL, UDL34 xxxchar (%udl%) NOT NULL, UDL35 xxxchar (%udl%) NOT NULL, UDL36 xxxchar (%udl%) NOT NULL, UDL37 xxxchar (%udl%) NOT NULL, UDL38 xxxchar (%udl%) NOT NULL, UDL39 xxxchar (%udl%) NOT NULL, UDL40 xxxchar (%udl%) NOT NULL, UDL41 xxxchar (%udl%) NOT NULL, UDL42 xxxchar (%udl%) NOT NULL, UDL43 xxxchar (%udl%) NOT NULL, UDL44 xxxchar (%udl%) NOT NULL, UDL45 xxxchar (%udl%) NOT NULL, UDL46 xxxchar (%udl%) NOT NULL, UDL47 xxxchar (%udl%) NOT NULL, UDL48 xxxchar (%udl%) NOT NULL, DATA9 float NULL, DATA10 float NULL, DATA11 float NULL, DATA12 float NULL, DATA13 float NULL, DATA14 float NULL, DATA15 float NULL, DATA16 float NULL, DATA17 float NULL, DATA18 float NULL, DATA19 float NULL, DATA20 float NULL, DATA21 float NULL, DATA22 float NULL, ";
                    lfs += "DATA23 float NULL, DATA24 float NULL, DATA25 float NULL, DATA26 float NULL, DATA27 float NULL, DATA28 float NULL, DATA29 float NULL, DATA30 float NULL, DATA31 float NULL, DATA32 float NULL, DATA33 float NULL, DATA34 float NULL, DATA35 float NULL, DATA36 float NULL, DATA37 float NULL, DATA38 float NULL, DATA39 float NULL, DATA40 float NULL, DATA41 float NULL, DATA42 float NULL, DATA43 float NULL, DATA44 float NULL, DATA45 float NULL, DATA46 float NULL, DATA47 float NULL, DATA48 float NULL, DATA49 float NULL, DATA50 float NULL, DATA51 float NULL, DATA52 float NULL, DATA53 float NULL, DATA54 float NULL, DATA55 float NULL, DATA56 float NULL, DATA57 float NULL, DATA58 float NULL, DATA59 float NULL, DATA60 float NULL, DATA61 float NULL, DATA62 float NULL, DATA63 float NULL, DATA64 float NULL, ";
                    lfs += "DATA65 float NULL, DATA66 float NULL, DATA67 float NULL, DATA68 float NULL, DATA69 float NULL, DATA70 float NULL, DATA71 float NULL, DATA72 float NULL, DBL1 float NULL, DBL2 float NULL, DBL3 float NULL, DBL4 float NULL, DBL5 float NULL, DBL6 float NULL, DBL7 float NULL, DBL8 float NULL, DBL9 float NULL, LNG1 int NULL, LNG2 int NULL, STR1 xxxchar (30) NOT NULL, STR2 xxxchar (30) NOT NULL, XTRAINT2 smallint NULL)";
                    break;
                case TableName.Vmon:
                    // Vmon repeats Vdata's leading columns and adds STATUS, LASTREC, NUMDEC and
                    // EXPO. Its second index is on LASTREC alone.
                    lfs = "(PARTNO xxxchar (%psd%) NOT NULL, DATETIME xxxchar (16) NOT NULL, UDL1 xxxchar (%udl%) NOT NULL, UDL2 char (1) NOT NULL, BYPASS tinyint NULL, UDL3 xxxchar (%udl%) NOT NULL, UDL4 xxxchar (%udl%) NOT NULL, UDL5 xxxchar (%udl%) NOT NULL, UDL6 xxxchar (%udl%) NOT NULL, EVENT smallint NULL, CAUSE smallint NULL, ACTIONTAKEN smallint NULL, RTF int NULL, VFLAGS int NULL, DATA1 float NULL, DATA2 float NULL, DATA3 float NULL, DATA4 float NULL, DATA5 float NULL, DATA6 float NULL, DATA7 float NULL, DATA8 float NULL, STATUS xxxchar (24) NOT NULL, LASTREC char (1) NOT NULL, NUMDEC tinyint NULL, SUBSIZE smallint NULL, EXPO smallint NULL)";
                    break;
                case TableName.Vnote:
                    // Eight 238-character note columns keyed by PARTNO and DATETIME, which also
                    // form the unique VN1 index.
                    lfs = "(PARTNO xxxchar (%psd%) NOT NULL, DATETIME xxxchar (16) NOT NULL, S1 xxxchar (238) NOT NULL, S2 xxxchar (238) NOT NULL, S3 xxxchar (238) NOT NULL, S4 xxxchar (238) NOT NULL, S5 xxxchar (238) NOT NULL, S6 xxxchar (238) NOT NULL, S7 xxxchar (238) NOT NULL, S8 xxxchar (238) NOT NULL, LASTFIELD smallint NULL, RTF int NULL)";
                    break;
                case TableName.Vstds:
                    // Besides PARTNO, DMSPN and STDVAR1 to STDVAR4 take the part width, and
                    // DMSPROC takes the process width like DESCRIPT. CheckValidExpandedAll reports
                    // a Vstds table whose DMSPN, STDVAR1 or DMSPROC width differs from these.
                    lfs = "(PARTNO xxxchar (%psd%) NOT NULL, DESCRIPT xxxchar (%pd%) NOT NULL, NUMDEC tinyint NULL, RCHART tinyint NULL, SUBSIZE smallint NULL, MEASUNIT xxxchar (10) NOT NULL, DECONST xxxchar (10) NOT NULL, RTCHK int NULL, INDLS float NULL, INDUS float NULL, SUBLG float NULL, SUBUG float NULL, RNGLG float NULL, RNGUG float NULL, INDLG float NULL, INDUG float NULL, REASLO float NULL, REASHI float NULL, SCALELO float NULL, SCALEHI float NULL, SCALER float NULL, TARGETX float NULL, TARGETR float NULL, VFLAGS int NULL, INDEXUDL char (1) NOT NULL, CODEM tinyint NULL, METRIC tinyint NULL, USEEXP tinyint NULL, EXPO smallint NULL, DMSPN xxxchar (%psd%) NOT NULL, DMSPROC xxxchar (%pd%) NOT NULL, STDVAR1 xxxchar (%psd%) NOT NULL, STDVAR2 xxxchar (%psd%) NOT NULL, STDVAR3 xxxchar (%psd%) NOT NULL, STDVAR4 xxxchar (%psd%) NOT NULL)";
                    break;

                //HSIHACCP.MDB table's SQL.

                case TableName.ERPFT_HACCP_CONTROL:
                    // These remaining tables use plain char with explicit sizes and no width
                    // tokens. Only the spaced int and float rewrites and the Oracle default
                    // storage clause change them, and their text columns stay fixed-width char on
                    // every provider.
                    lfs = "(TOPKEY char (30) NULL, PROCESS char (30) NULL, STEP   int   NULL, TYPE char (10) NULL, VALUE char (30) NULL, QUESTION char (254) NULL, YorN_PASS char (30) NULL, NOTES char (50) NULL)";
                    break;

                //HSISHOP.MDB table's SQL.

                case TableName.ERPFT_INPROCESS:
                    lfs = "(JOB   int   NULL, MACH char (30) NULL, AVAILABLE   int   NULL, PART char (30) NULL, VAR1 float  NULL, VAR2 float  NULL)";
                    break;
                case TableName.ERPFT_OPERATOR:
                    lfs = "(MACH char (30) NULL, WEEK   int   NULL, SHIFT   int   NULL, OPERATOR char (30) NULL, SPREAD_VAR float  NULL, TARGET_VAR float  NULL, FUNNEL   int   NULL)";
                    break;
                case TableName.ERPFT_JOB:
                    lfs = "(JOB   int   NULL, PART char (30) NULL, QUANTITY   int   NULL, STARTED   int   NULL)";
                    break;
                case TableName.ERPFT_MACH_VAR:
                    lfs = "(MACH char (30) NULL, WEEK   int   NULL, SPREAD_VAR float  NULL)";
                    break;
                case TableName.ERPFT_MACH:
                    lfs = "(MACH char (30) NULL, LINE char (30) NULL, DEPT char (30) NULL, STEP   int   NULL)";
                    break;
                case TableName.WORKHOURS:
                    // None of the tables from the HSIHACCP section down to WORKHOURS has a case in
                    // lsubGetIndexFields, lsubGetIndex or the CreateCopyScripts switch.
                    lfs = "(DEPT char (30) NOT NULL, SHIFT char (1) NOT NULL, SEQ   int   NULL, HOURDISP char (30) NOT NULL, NUMMINS   int   NULL)";
                    break;

            }

            //add storage
            if (oracle)
            {
                // Storage sizes are chosen per table, with a default for the rest. The clause goes
                // after the closing parenthesis of the column list and ahead of the tablespace
                // that insertTable adds.
                switch (tbl)
                {
                    case TableName.Ddata:
                    case TableName.Vdata:
                        // Ddata and Vdata get the largest initial extent, 20m, growing by 4m.
                        lfs += " storage (initial 20m next 4m)";
                        break;
                    case TableName.Ddat_aux:
                    case TableName.Vdat_aux:
                    case TableName.Vmon_aux:
                        lfs += " storage (initial 4m next 8m)";
                        break;
                    case TableName.Hsiscripts:
                    case TableName.Dnote:
                        lfs += " storage (initial 1m next 100k)";
                        break;
                    case TableName.Vnote:
                        lfs += " storage (initial 4m next 4m)";
                        break;
                    case TableName.Vmon:
                        lfs += " storage (initial 1m next 2m)";
                        break;
                    case TableName.Vstds:
                        lfs += " storage (initial 500k next 100k)";
                        break;
                    case TableName.Dstds:
                        lfs += " storage (initial 500k next 50k)";
                        break;
                    case TableName.Dmdl:
                    case TableName.Dpri:
                        lfs += " storage (initial 100k next 50k)";
                        break;
                    case TableName.Session:
                    case TableName.Schfile:
                        lfs += " storage (initial 100k next 20k)";
                        break;
                    default:
                        // Every table not listed, including one whose column list is empty, gets
                        // the 50k/10k default.
                        lfs += " storage (initial 50k next 10k)";
                        break;
                }

                // The spaces on both sides keep smallint from matching, so only the standalone
                // tinyint type is rewritten.
                lfs = lfs.Replace(" tinyint ", " smallint ");
            }

            //some datatype expansions over what SPC had to use to support mdb files.
            if ((oracle) || (pervasive))
            {
                // The leading and trailing spaces keep bigint, smallint and integer from matching.
                // For example, "DEFECTID1 int NULL" becomes "DEFECTID1 integer NULL", while
                // "LASTUSED bigint," is left alone.
                lfs = lfs.Replace(" int ", " integer ");
            }

            if ((mySql) || (pervasive))
            {
                // Widens float to double on MySQL and Pervasive. Type names are matched only when
                // surrounded by spaces, so each column is rewritten at most once.
                lfs = lfs.Replace(" float ", " double ");
            }

            // for expanded db
            lfs = lfs.Replace("%psd%", cfg.GetInt(CfgItem.expanded_db_psd).ToString());
            // Example: with expanded_db_pd 14, 'PROCESS xxxchar (%pd%)' becomes 'PROCESS xxxchar
            // (14)'. %psd% is replaced first, but the two tokens do not overlap, so their order
            // does not matter.
            lfs = lfs.Replace("%pd%", cfg.GetInt(CfgItem.expanded_db_pd).ToString());
            // %udl% takes expanded_db_u, the same configuration item that CheckTable compares UDL
            // columns against.
            lfs = lfs.Replace("%udl%", cfg.GetInt(CfgItem.expanded_db_u).ToString());

            // This must run after the width substitution, and every placeholder type is preceded
            // by a space. Oracle and Pervasive get fixed char and the others varchar, e.g. "PARTNO
            // char (30)" on Oracle and "PARTNO varchar (30)" on SQL Server.
            if ((oracle) || (pervasive))
            {
                lfs = lfs.Replace(" xxxchar", " char");
            }
            else
            {
                lfs = lfs.Replace(" xxxchar", " varchar");
            }

            // Example for MySQL and Dmdl with psd 30: '(DEFECTID int NULL, DESCRIPT varchar (30)
            // NULL, COST double NULL)'. On Oracle the same table gives '(DEFECTID integer NULL,
            // DESCRIPT char (30) NULL, COST float NULL) storage (initial 100k next 50k)'.
            return lfs;
        }

        //insert the Index create script.  Can be used for adding modifying later.
        public static string insertIndex(TableName tbl, string tblName, DatabaseProviders dbtype, HSISettings settings, int indexNum, int cfgNum, HSIADO ado)
        {
            // schema and tableSpace follow the same provider split as insertTable. For indexes,
            // though, the Oracle storage clause is chosen in this method and the index tablespace
            // setting is used.
            string schema = string.Empty;
            string tableSpace = string.Empty;
            // Holds text such as 'UNIQUE CLUSTERED INDEX DD2_3' from lsubGetIndex.
            string indexSQL;

            //Oracle only.  Set table space and storage requirements.
            if (dbtype == DatabaseProviders.Oracle)
            {
                // Most tables.
                tableSpace = " storage (initial 50k next 10k)"; // set defaults

                // The specific tables that need other than the default.
                switch (tbl)
                {
                    // The D data and note tables get 1m/100k index storage. Any table not listed
                    // keeps the 50k/10k default set above.
                    case TableName.Ddata:
                    case TableName.Ddat_aux:
                    case TableName.Dnote:
                        tableSpace = " storage (initial 1m next 100k)";
                        break;
                    case TableName.Action:
                    case TableName.Cause:
                    case TableName.Event:
                    case TableName.Eventca:
                        // The small code tables get the smallest index extents, 10k/1k.
                        tableSpace = " storage (initial 10k next 1k)";
                        break;
                    case TableName.Vnote:
                        tableSpace = " storage (initial 100k next 50k)";
                        break;
                    case TableName.Vdata:
                    case TableName.Vdat_aux:
                    case TableName.Vmon_aux:
                        tableSpace = " storage (initial 500k next 100k)";
                        break;
                    case TableName.Vstds:
                        tableSpace = " storage (initial 100k next 20k)";
                        break;
                    case TableName.Inspectionuid:
                    case TableName.Hsict:
                        tableSpace = " storage (initial 10k next 5k)";
                        break;
                }

                // The tablespace must follow the storage clause, and the index tablespace setting
                // is used here rather than the data one.
                tableSpace = tableSpace + " tablespace " + settings.IndexTablespace();
            }

            //Sql Server likes to put dbo. prepended to the tables.
            else if (dbtype == DatabaseProviders.SQLServer)
            {
                schema = "dbo.";
            }


            //Insert LFN fields
            indexSQL = lsubGetIndex(tbl, dbtype, indexNum, cfgNum, ado);
            // Column lists are chosen per table and per index number. Tables not listed give an
            // empty string.
            string indexFields = lsubGetIndexFields(tbl, dbtype, indexNum);
            // Example: SQL Server, Ddata, indexNum 1, cfgNum 3 and no existing DD2_3 give 'CREATE
            // UNIQUE CLUSTERED INDEX DD2_3 ON dbo.' followed by the table name and '(PARTNO,
            // PROCESS, DATETIME)'. lsubGetIndex checks for name clashes in the database when this
            // text is built, not when the statement runs.
            string createIndexSQL = "CREATE " + indexSQL + " ON " + schema + tblName + indexFields + tableSpace;
            return createIndexSQL;
        }

        // Get the special string needed for the index to be made.
        private static string lsubGetIndexFields(TableName tbl, DatabaseProviders dbtype, int indexNum)
        {
            string output = string.Empty;

            // Each column list must agree with the name and UNIQUE flag that lsubGetIndex picks
            // for the same table and indexNum.
            switch (tbl)
            {
                    //HSI.MDB table's SQL.
                case TableName.Inspectionuid:
                    // (UNIQUEID, INSPECTNAME) is the unique IDX_INSPECTIONUID index.
                    output = "(UNIQUEID, INSPECTNAME)";
                    break;
                case TableName.Audittrl:
                    // Index 1 is the unique ATRL on IDX. Any other number gives the non-unique
                    // ATRL2 on AUDIT_TYPE.
                    if (indexNum == 1)
                    {
                        output = "(IDX)";
                    }
                    else
                    {
                        output = "(AUDIT_TYPE)";
                    }

                    break;
                case TableName.Hsirpt:
                    // This is Hsirpt's unique key. CreateCopyScripts uses the same HSITYPE and
                    // HSINAME pair to skip rows the destination already has.
                    output = "(HSITYPE, HSINAME)";
                    break;
                case TableName.Hsict:
                    if (dbtype == DatabaseProviders.Pervasive)
                    {
                        output = "(LEVEL_1, LEVEL_2)"; //pervasive has a max of 8 columns per index.
                    }
                    else
                    {
                        output = "(LEVEL_1, LEVEL_2, LEVEL_3)";
                    }

                    break;
                case TableName.Hsiscripts:
                    // The three columns form a unique key, so a script id can appear once per type
                    // and version.
                    output = "(HSITYPE, HSIVER, HSIID)";
                    break;
                case TableName.Dashret:
                case TableName.Dashsw:
                    // Marked unique in lsubGetIndex, so a NAME can appear once per TYPE.
                    output = "(NAME, TYPE)";
                    break;
                case TableName.Dashdt:
                case TableName.Ddt:
                case TableName.Desktop:
                case TableName.Dfilter:
                case TableName.Dstats:
                case TableName.Filter:
                case TableName.Mfilter:
                case TableName.Report:
                case TableName.Session:
                case TableName.Sfilter:
                case TableName.Statlist:
                case TableName.Template:
                    // Each of these tables gets a unique index on NAME alone, so names must be
                    // distinct within a table.
                    output = "(NAME)";
                    break;
                case TableName.Ddata:
                    if (indexNum == 1)
                    {
                        output = "(PARTNO, PROCESS, DATETIME)"; //unique
                    }
                    else
                    {
                        // Index 2 leads with PROCESS and is not unique, so rows sharing a process
                        // and date are allowed.
                        output = "(PROCESS, DATETIME)";
                    }

                    break;
                case TableName.Ddat_aux:
                    // One unique index on the same three key columns as Ddata's first index, under
                    // their AUX names.
                    output = "(PARTNOAUX, PROCESSAUX, DATETIMEAUX)";
                    break;
                case TableName.Dnote:
                    output = "(PARTNO, PROCESS, DATETIME)";
                    break;
                case TableName.Dmdl:
                    output = "(DEFECTID)";
                    break;
                case TableName.Dpri:
                case TableName.Dpri_dt:
                case TableName.Vpri:
                case TableName.Vpri_dt:
                    // Non-unique USERNAME index. On Pervasive these four tables get NOT
                    // MODIFIABLE.
                    output = "(USERNAME)";
                    break;
                case TableName.Traceprimst:
                    if (indexNum == 1)
                    {
                        output = "(UDL)";
                    }
                    else if (indexNum == 2)
                    {
                        // UDLPOS for index 2, and NAME for index 3 or any higher number.
                        output = "(UDLPOS)";
                    }
                    else
                    {
                        output = "(NAME)";
                    }

                    break;
                case TableName.Dproc:
                    output = "(PROCESS)";
                    break;
                case TableName.Dprocdl:
                    if (indexNum == 1)
                    {
                        output = "(PROCESS)";
                    }
                    else
                    {
                        // Index 1 on PROCESS and index 2 on (PROCESS, DLPOS) are both non-unique.
                        output = "(PROCESS, DLPOS)";
                    }

                    break;
                case TableName.Dstds:
                    output = "(PARTNO, PROCESS)";
                    break;
                case TableName.Plan_val:
                    // (NAME, ROWNUMBER) is unique, as is the AUX counterpart for Plan_aux.
                    output = "(NAME, ROWNUMBER)";
                    break;
                case TableName.Plan_aux:
                    output = "(NAMEAUX, ROWNUMBERAUX)";
                    break;
                case TableName.Schfile:
                    // NAME is unique on index 1. The date columns on indexes 2 and 3 are not
                    // unique.
                    if (indexNum == 1)
                    {
                        output = "(NAME)";
                    }
                    else if (indexNum == 2)
                    {
                        output = "(DATEDUE)";
                    }
                    else
                    {
                        output = "(DATEENTERED)";
                    }

                    break;
                case TableName.Tracemst:
                    // Neither Tracemst index is unique. Index 1 is NOT MODIFIABLE on Pervasive.
                    if (indexNum == 1)
                    {
                        output = "(UDL)";
                    }
                    else
                    {
                        output = "(UDLPOS)";
                    }

                    break;
                case TableName.Udl1:
                case TableName.Udl2:
                case TableName.Udl3:
                case TableName.Udl4:
                case TableName.Udl5:
                case TableName.Udl6:
                    output = "(TRACEFIELD)";
                    break;
                case TableName.Event:
                    // SORTFIELD is unique, so each sort character can appear once in the event
                    // table.
                    output = "(SORTFIELD)";
                    break;
                case TableName.Action:
                case TableName.Cause:
                case TableName.Eventca:
                    // CODENUM is unique in each of these three tables.
                    output = "(CODENUM)";
                    break;
                case TableName.Vdata:
                case TableName.Vnote:
                    output = "(PARTNO, DATETIME)"; //unique
                    break;
                case TableName.Vmon:
                    if (indexNum == 1)
                    {
                        output = "(PARTNO, DATETIME)"; //unique
                    }
                    else
                    {
                        // Any indexNum other than 1 gives the non-unique LASTREC index.
                        output = "(LASTREC)";
                    }

                    break;
                case TableName.Vdat_aux:
                case TableName.Vmon_aux:
                    output = "(PARTNOAUX, DATETIMEAUX)"; //unique
                    break;
                case TableName.Vstds:
                    if (indexNum == 1)
                    {
                        output = "(PARTNO, INDEXUDL)";
                    }
                    else
                    {
                        // Index 2 is on INDEXUDL alone and is not unique.
                        output = "(INDEXUDL)";
                    }

                    break;
            }

            //Some reorganizations for Oracle
            if (dbtype == DatabaseProviders.Oracle)
            {
                // The Oracle lists repeat the columns above with an explicit asc on each. Tables
                // not listed keep the list built above, so a rewritten list must name the same
                // columns.
                switch (tbl)
                {
                    case TableName.Hsirpt:
                        output = "(HSITYPE asc, HSINAME asc)";
                        break;
                    case TableName.Dashret:
                    case TableName.Dashsw:
                        output = "(NAME asc, TYPE asc)";
                        break;
                    case TableName.Ddata:
                        if (indexNum == 1)
                        {
                            output = "(PARTNO asc, PROCESS asc, DATETIME asc)"; //unique
                        }
                        else
                        {
                            output = "(PROCESS asc, DATETIME asc)";
                        }

                        break;
                    case TableName.Ddat_aux:
                        output = "(PARTNOAUX asc, PROCESSAUX asc, DATETIMEAUX asc)";
                        break;
                    case TableName.Dnote:
                        output = "(PARTNO asc, PROCESS asc, DATETIME asc)";
                        break;
                    case TableName.Dprocdl:
                        // Index 1 of Dprocdl is a single column, so only index 2 is rewritten.
                        if (indexNum == 2)
                        {
                            output = "(PROCESS asc, DLPOS asc)";
                        }

                        break;
                    case TableName.Dstds:
                        output = "(PARTNO asc, PROCESS asc)";
                        break;
                    case TableName.Plan_val:
                        output = "(NAME asc, ROWNUMBER asc)";
                        break;
                    case TableName.Plan_aux:
                        output = "(NAMEAUX asc, ROWNUMBERAUX asc)";
                        break;
                    case TableName.Vdata:
                    case TableName.Vmon:
                    case TableName.Vnote:
                        // Vdata and Vnote have only index 1. Vmon index 2 is left as set above.
                        if (indexNum == 1)
                        {
                            output = "(PARTNO asc, DATETIME asc)";
                        }
                        break;
                    case TableName.Vdat_aux:
                    case TableName.Vmon_aux:
                        output = "(PARTNOAUX asc, DATETIMEAUX asc)";
                        break;
                    case TableName.Vstds:
                        if (indexNum == 1)
                        {
                            // Vstds index 2 keeps the plain '(INDEXUDL)' built above.
                            output = "(PARTNO asc, INDEXUDL asc)";
                        }

                        break;
                }
            }
            // Example: Oracle, Vmon, indexNum 2 returns '(LASTREC)', while indexNum 1 returns
            // '(PARTNO asc, DATETIME asc)'.
            return output;
        }

        //Get the create index information
        private static string lsubGetIndex(TableName tbl, DatabaseProviders dbtype, int indexNum, int cfgNum, HSIADO ado)
        {
            //declare and initialize the local variables
            bool notModifiable = false; // Pervasive specific.  Set for the tables whose index is created non-modifiable.
            // Only index 1 of each table is clustered, so a SQL Server table gets at most one
            // clustered index.
            bool clustered = true; // SQL Server specific.  The first index of a table is clustered.
            if (indexNum > 1)
            {
                clustered = false;
            }
            // Only cases that set this add the UNIQUE keyword. The rest produce a plain index.
            bool unique = false;
            // Index base name. The cfg number and, on a clash, a digit suffix are appended below.
            string output = string.Empty;

            //Set parameters for each table
            switch (tbl)
            {
                    //HSI.MDB table's SQL.
                case TableName.Inspectionuid:
                    unique = true;
                    output = "IDX_INSPECTIONUID";
                    break;
                case TableName.Audittrl:
                    if (indexNum == 1)
                    {
                        unique = true;
                        output = "ATRL";
                    }
                    else
                    {
                        output = "ATRL2";
                    }

                    break;
                case TableName.Hsirpt:
                    unique = true;
                    // Hsict below is not marked unique, unlike Hsirpt and Hsiscripts.
                    output = "IDX_HSIRPT_A";
                    break;
                case TableName.Hsict:
                    output = "IDX_HSICT_A";
                    break;
                case TableName.Hsiscripts:
                    unique = true;
                    output = "IDX_HSISCRIPTS_A";
                    break;
                case TableName.Dashdt:
                    unique = true;
                    output = "ED1";
                    break;
                case TableName.Dashret:
                    unique = true;
                    output = "ED3";
                    break;
                case TableName.Dashsw:
                    unique = true;
                    output = "ED2";
                    break;
                case TableName.Ddt:
                    unique = true;
                    notModifiable = true;
                    // Ddt and most of the NAME-keyed tables are both unique and, on Pervasive, NOT
                    // MODIFIABLE.
                    output = "DD1";
                    break;
                case TableName.Desktop:
                    unique = true;
                    notModifiable = true;
                    output = "D3";
                    break;
                case TableName.Dfilter:
                    unique = true;
                    notModifiable = true;
                    output = "DF1";
                    break;
                case TableName.Dstats:
                    unique = true;
                    notModifiable = true;
                    output = "DS1";
                    break;
                case TableName.Filter:
                    unique = true;
                    notModifiable = true;
                    output = "F1";
                    break;
                case TableName.Mfilter:
                    unique = true;
                    notModifiable = true;
                    output = "M2";
                    break;
                case TableName.Report:
                    unique = true;
                    notModifiable = true;
                    output = "R1";
                    break;
                case TableName.Session:
                    unique = true;
                    // Session, Template and the three Dash tables are unique but not NOT
                    // MODIFIABLE, unlike the other NAME-keyed tables.
                    output = "D2";
                    break;
                case TableName.Sfilter:
                    unique = true;
                    notModifiable = true;
                    output = "S2";
                    break;
                case TableName.Statlist:
                    unique = true;
                    notModifiable = true;
                    output = "S1";
                    break;
                case TableName.Template:
                    unique = true;
                    output = "T7";
                    break;
                case TableName.Ddata:
                    if (indexNum == 1)
                    {
                        unique = true;
                        // DD2 is Ddata's unique key. DD4, used for index 2, is not unique.
                        output = "DD2";
                    }
                    else
                    {
                        output = "DD4";
                    }

                    break;
                case TableName.Ddat_aux:
                    unique = true;
                    output = "DDA2";
                    break;
                case TableName.Dnote:
                    unique = true;
                    output = "DN1";
                    break;
                case TableName.Dmdl:
                    unique = true;
                    notModifiable = true;
                    // No base name repeats across the cases of this switch; for example, the DD
                    // names are split between Ddt (DD1), Ddata (DD2, DD4) and Dmdl (DD3). So for
                    // one cfgNum the names already differ before the clash check.
                    output = "DD3";
                    break;
                case TableName.Dpri:
                    notModifiable = true;
                    output = "DP1";
                    break;
                case TableName.Dpri_dt:
                    notModifiable = true;
                    output = "DP4";
                    break;
                case TableName.Traceprimst:
                    if (indexNum == 1)
                    {
                        // None of Traceprimst's three indexes is unique or NOT MODIFIABLE.
                        output = "TPM";
                    }
                    else if (indexNum == 2)
                    {
                        output = "TPM1";
                    }
                    else
                    {
                        output = "TPM2";
                    }

                    break;
                case TableName.Vpri:
                    notModifiable = true;
                    output = "VP1";
                    break;
                case TableName.Vpri_dt:
                    notModifiable = true;
                    output = "VP2";
                    break;
                case TableName.Dproc:
                    unique = true;
                    output = "DP2";
                    break;
                case TableName.Dprocdl:
                    if (indexNum == 1)
                    {
                        output = "DP3";
                    }
                    else
                    {
                        output = "DPDL2";
                    }

                    break;
                case TableName.Dstds:
                    unique = true;
                    output = "DS2";
                    break;
                case TableName.Plan_val:
                    unique = true;
                    output = "PV5";
                    break;
                case TableName.Plan_aux:
                    unique = true;
                    output = "PVA5";
                    break;
                case TableName.Schfile:
                    if (indexNum == 1)
                    {
                        unique = true;
                        output = "S4";
                    }
                    else if (indexNum == 2)
                    {
                        output = "S4A";
                    }
                    else
                    {
                        output = "S4B";
                    }

                    break;
                case TableName.Tracemst:
                    if (indexNum == 1)
                    {
                        // Only index 1 of Tracemst is NOT MODIFIABLE. Index 2 is a plain index.
                        notModifiable = true;
                        output = "TM";
                    }
                    else
                    {
                        output = "TM1";
                    }

                    break;
                case TableName.Udl1:
                    unique = true;
                    notModifiable = true;
                    output = "T1";
                    break;
                case TableName.Udl2:
                    unique = true;
                    notModifiable = true;
                    output = "T2";
                    break;
                case TableName.Udl3:
                    unique = true;
                    notModifiable = true;
                    output = "T3";
                    break;
                case TableName.Udl4:
                    unique = true;
                    notModifiable = true;
                    output = "T4";
                    break;
                case TableName.Udl5:
                    unique = true;
                    notModifiable = true;
                    output = "T5";
                    break;
                case TableName.Udl6:
                    unique = true;
                    notModifiable = true;
                    output = "T6";
                    break;
                case TableName.Action:
                    unique = true;
                    notModifiable = true;
                    output = "AC1";
                    break;
                case TableName.Cause:
                    unique = true;
                    notModifiable = true;
                    output = "CA1";
                    break;
                case TableName.Event:
                    unique = true;
                    // Event uses F1A, which keeps it distinct from Filter's F1.
                    output = "F1A";
                    break;
                case TableName.Eventca:
                    unique = true;
                    notModifiable = true;
                    output = "EV1";
                    break;
                case TableName.Vdata:
                    unique = true;
                    output = "VD1";
                    break;
                case TableName.Vdat_aux:
                    unique = true;
                    output = "VDA1";
                    break;
                case TableName.Vmon:
                    if (indexNum == 1)
                    {
                        unique = true;
                        // VM1 has the same (PARTNO, DATETIME) key as Vdata's VD1. VM2, used for
                        // any other number, is not unique.
                        output = "VM1";
                    }
                    else
                    {
                        output = "VM2";
                    }

                    break;
                case TableName.Vmon_aux:
                    unique = true;
                    output = "VMA1";
                    break;
                case TableName.Vnote:
                    unique = true;
                    output = "VN1";
                    break;
                case TableName.Vstds:
                    if (indexNum == 1)
                    {
                        unique = true;
                        output = "VS1";
                    }
                    else
                    {
                        output = "VS2";
                    }

                    break;
            }


            //now add the cfg number to the end of the output name
            output = output + "_" + cfgNum.ToString();

            //check for existing index name.  If so, add "_0", "_1"...up to "_9" to get a unique name.
            if (ado.IndexExists(output))
            {
                // Example: if DD2_3 exists, DD2_3_0, then DD2_3_1 and so on up to DD2_3_9 are
                // tried, and the first free one is used. This can run up to eleven IndexExists
                // queries for one name.
                for (int i = 0; i < 10; i++)
                {
                    string attempt = output + "_" + i.ToString();
                    if (!ado.IndexExists(attempt))
                    {
                        output = attempt;
                        break;
                    }
                }
            }

            //handle the max index name length.
            if (output.Length > MaxTableNameLength(dbtype))
            {
                // The limit comes from MaxTableNameLength. Example on Pervasive, where the limit
                // is 20: 'IDX_HSISCRIPTS_A_5' has 18 characters and is kept whole, while any
                // longer name keeps only its first 20 characters.
                output = output.Substring(0, MaxTableNameLength(dbtype));
            }

            //certain kinds of indexes don't apply to certain database types, so we turn them off here before we write the SQL.
            if (dbtype != DatabaseProviders.Pervasive) // Pervasive specific
            {
                // NOT MODIFIABLE is emitted only for Pervasive. The per-table flag set above is
                // cleared for every other provider.
                notModifiable = false;
            }

            if (dbtype != DatabaseProviders.SQLServer) // Sql Server specific
            {
                // CLUSTERED is emitted only for SQL Server, so on other providers index 1 is
                // created without it.
                clustered = false;
            }

            //Finally, put the SQL together and return it.
            string outputSQL = "INDEX ";
            // Each keyword is put in front of the text built so far, so the order comes out
            // UNIQUE, CLUSTERED, NOT MODIFIABLE, INDEX. For example, Udl1 on Pervasive with cfgNum
            // 2 gives 'UNIQUE NOT MODIFIABLE INDEX T1_2'.
            if (notModifiable)
            {
                outputSQL = "NOT MODIFIABLE " + outputSQL;
            }

            if (clustered)
            {
                outputSQL = "CLUSTERED " + outputSQL;
            }

            if (unique)
            {
                outputSQL = "UNIQUE " + outputSQL;
            }

            // insertIndex builds the final statement as 'CREATE ', then this text, then ' ON ',
            // the table and the column list.
            return outputSQL + output;
        }

        // Used with the expanded tables.  This function can also be used with non-expanded tables because it will just compare local variables to local variables.  
        // About 60% of the amout of code overall could be removed with a change to non-expanded tables.
        public static bool CheckValidExpandedAll(HSIADO ado, HSICfg cfg, out string retStr,
            Dictionary<TableName, string> tNames, Dictionary<TableName, int[]> lens, int psd, int udl, int pd)
        {
            // Only a real width difference clears this. A table missing from the database marks
            // its entry -1 but leaves the flag untouched.
            bool isValid;

            isValid = true;
            // Messages are appended one per problem, each ending in CRLF. The out parameter is set
            // before any check runs, so it always has a value on return.
            retStr = string.Empty;

            //build the tNames if it wasn't passed in the parameters; need to make sure we're using proper field lengths
            if (tNames == null)
            {
                // With a null tNames, the table names come from cfg. When tNames is supplied, only
                // its keys that have a case below are checked.
                tNames = buildTNamesExpanded(cfg);
            }

            // lens is rebuilt inside the method, and every table visited adds exactly one entry.
            // The tNames keys are unique, so Add never sees a duplicate.
            lens = new Dictionary<TableName, int[]>();

            //NOTE:  This section can be changed to GetColumnLength like in the ExpLengthsOK case to make non expanded tables work.  
            //For the expanded tables we should always just return psd/u/pd except when -1, because that is the expansion configuration in use.
            foreach (KeyValuePair<TableName, string> vkp in tNames)
            {
                // Layout: [0] part width, [1] udl width, [2] process width, [3] state. The state
                // is 1 when the columns match, 0 when a width differs, and -1 when the table does
                // not exist. Slots this table does not check stay 0.
                int[] lenActuals = new int[4]; //0=partnoe, 1=udle, 2=pde, 3=valid flag
                lenActuals[3] = 1;  //Assume valid.
                // A tNames key without a case here adds nothing to lens or retStr.
                switch (vkp.Key)
                {
                    case TableName.Dmdl:
                        // Example: psd 30 and a DESCRIPT width of 25 add '<table>:DESCRIPT column
                        // length is 25 (should be 30).' and a CRLF to retStr, and mark the entry
                        // 0.
                        lenActuals[0] = GetColumnExpanded(ado, cfg, vkp.Value, "DESCRIPT", psd);
                        if (lenActuals[0] != psd)
                        {
                            // A -1 width means the table is missing. It marks the entry -1 but
                            // adds no message and leaves isValid true, so a missing table does not
                            // fail the check.
                            if (lenActuals[0] == -1)
                            {
                                lenActuals[3] = -1;
                            }
                            else
                            {
                                lenActuals[3] = 0;
                                retStr = retStr + vkp.Value + ":DESCRIPT column length is " + lenActuals[0].ToString() + " (should be " + psd.ToString() + ").\r\n";
                                isValid = false;
                            }
                        }

                        lens.Add(vkp.Key, lenActuals);
                        break;
                    case TableName.Dproc:
                    case TableName.Dprocdl:
                        // Dproc and Dprocdl are checked only on PROCESS. It is compared with pd
                        // and stored in slot 2.
                        lenActuals[2] = GetColumnExpanded(ado, cfg, vkp.Value, "PROCESS", pd);
                        if (lenActuals[2] != pd)
                        {
                            if (lenActuals[2] == -1)
                            {
                                lenActuals[3] = -1;
                            }
                            else
                            {
                                lenActuals[3] = 0;
                                retStr = retStr + vkp.Value + ":PROCESS column length is " + lenActuals[2].ToString() + " (should be " + pd.ToString() + ").\r\n";
                                isValid = false;
                            }
                        }

                        lens.Add(vkp.Key, lenActuals);
                        break;
                    case TableName.Traceprimst:
                    case TableName.Tracemst:
                        // Both trace tables are checked only on UDLVALUE. It is compared with udl
                        // and stored in slot 1.
                        lenActuals[1] = GetColumnExpanded(ado, cfg, vkp.Value, "UDLVALUE", udl);
                        if (lenActuals[1] != udl)
                        {
                            if (lenActuals[1] == -1)
                            {
                                lenActuals[3] = -1;
                            }
                            else
                            {
                                lenActuals[3] = 0;
                                retStr = retStr + vkp.Value + ":UDLVALUE column length is " + lenActuals[1].ToString() + " (should be " + udl.ToString() + ").\r\n";
                                isValid = false;
                            }
                        }

                        lens.Add(vkp.Key, lenActuals);
                        break;
                    case TableName.Ddata:
                    case TableName.Dnote:
                    case TableName.Dstds:
                    case TableName.Plan_val:
                    case TableName.Vdata:
                    case TableName.Vmon:
                    case TableName.Vnote:
                        // PARTNO is compared with psd for all seven tables in this group and
                        // stored in slot 0.
                        lenActuals[0] = GetColumnExpanded(ado, cfg, vkp.Value, "PARTNO", psd);
                        if (lenActuals[0] != psd)
                        {
                            if (lenActuals[0] == -1)
                            {
                                lenActuals[3] = -1;
                            }
                            else
                            {
                                lenActuals[3] = 0;
                                retStr = retStr + vkp.Value + ":PARTNO column length is " + lenActuals[0].ToString() + " (should be " + psd.ToString() + ").\r\n";
                                isValid = false;
                            }
                        }

                        // Only these four of the PARTNO tables also carry UDL1. Dnote, Dstds and
                        // Vnote have no UDL columns.
                        if (vkp.Key == TableName.Ddata || vkp.Key == TableName.Plan_val || vkp.Key == TableName.Vdata || vkp.Key == TableName.Vmon)
                        {
                            // Each later check overwrites slot 3 when its column differs. The
                            // state therefore reflects the last column that differed, while
                            // isValid and retStr keep every mismatch.
                            lenActuals[1] = GetColumnExpanded(ado, cfg, vkp.Value, "UDL1", udl);
                            if (lenActuals[1] != udl)
                            {
                                if (lenActuals[1] == -1)
                                {
                                    lenActuals[3] = -1;
                                }
                                else
                                {
                                    lenActuals[3] = 0;
                                    retStr = retStr + vkp.Value + ":UDL1 column length is " + lenActuals[1].ToString() + " (should be " + udl.ToString() + ").\r\n";
                                    isValid = false;
                                }
                            }
                        }

                        // Only these three carry a PROCESS column. The V tables key on part and
                        // date alone.
                        if (vkp.Key == TableName.Ddata || vkp.Key == TableName.Dnote || vkp.Key == TableName.Dstds)
                        {
                            // The PROCESS width goes to slot 2 and is compared with pd.
                            lenActuals[2] = GetColumnExpanded(ado, cfg, vkp.Value, "PROCESS", pd);
                            if (lenActuals[2] != pd)
                            {
                                if (lenActuals[2] == -1)
                                {
                                    lenActuals[3] = -1;
                                }
                                else
                                {
                                    lenActuals[3] = 0;
                                    retStr = retStr + vkp.Value + ":PROCESS column length is " + lenActuals[2].ToString() + " (should be " + pd.ToString() + ").\r\n";
                                    isValid = false;
                                }
                            }
                        }

                        lens.Add(vkp.Key, lenActuals);
                        break;
                    case TableName.Ddat_aux:
                    case TableName.Plan_aux:
                    case TableName.Vdat_aux:
                    case TableName.Vmon_aux:
                        // Plan_aux has no part column, so its slot 0 stays 0 and only UDL7 is
                        // compared.
                        if (vkp.Key == TableName.Ddat_aux || vkp.Key == TableName.Vdat_aux || vkp.Key == TableName.Vmon_aux)
                        {
                            // PARTNOAUX is compared with psd for the three aux tables that have
                            // it.
                            lenActuals[0] = GetColumnExpanded(ado, cfg, vkp.Value, "PARTNOAUX", psd);
                            if (lenActuals[0] != psd)
                            {
                                if (lenActuals[0] == -1)
                                {
                                    lenActuals[3] = -1;
                                }
                                else
                                {
                                    lenActuals[3] = 0;
                                    retStr = retStr + vkp.Value + ":PARTNOAUX column length is " + lenActuals[0].ToString() + " (should be " + psd.ToString() + ").\r\n";
                                    isValid = false;
                                }
                            }
                        }

                        // UDL7 is compared with udl on every aux table, Plan_aux included, and
                        // stored in slot 1.
                        lenActuals[1] = GetColumnExpanded(ado, cfg, vkp.Value, "UDL7", udl);
                        if (lenActuals[1] != udl)
                        {
                            if (lenActuals[1] == -1)
                            {
                                lenActuals[3] = -1;
                            }
                            else
                            {
                                lenActuals[3] = 0;
                                retStr = retStr + vkp.Value + ":UDL7 column length is " + lenActuals[1].ToString() + " (should be " + udl.ToString() + ").\r\n";
                                isValid = false;
                            }
                        }

                        // Ddat_aux is the only aux table with a process column.
                        if (vkp.Key == TableName.Ddat_aux)
                        {
                            // The PROCESSAUX width goes to slot 2 and is compared with pd.
                            lenActuals[2] = GetColumnExpanded(ado, cfg, vkp.Value, "PROCESSAUX", pd);
                            if (lenActuals[2] != pd)
                            {
                                if (lenActuals[2] == -1)
                                {
                                    lenActuals[3] = -1;
                                }
                                else
                                {
                                    lenActuals[3] = 0;
                                    retStr = retStr + vkp.Value + ":PROCESSAUX column length is " + lenActuals[2].ToString() + " (should be " + pd.ToString() + ").\r\n";
                                    isValid = false;
                                }
                            }
                        }

                        lens.Add(vkp.Key, lenActuals);
                        break;
                    case TableName.Udl1:
                    case TableName.Udl2:
                    case TableName.Udl3:
                    case TableName.Udl4:
                    case TableName.Udl5:
                    case TableName.Udl6:
                        // Each Udl table has only TRACEFIELD, which is compared with udl and
                        // stored in slot 1.
                        lenActuals[1] = GetColumnExpanded(ado, cfg, vkp.Value, "TRACEFIELD", udl);
                        if (lenActuals[1] != udl)
                        {
                            if (lenActuals[1] == -1)
                            {
                                lenActuals[3] = -1;
                            }
                            else
                            {
                                lenActuals[3] = 0;
                                retStr = retStr + vkp.Value + ":TRACEFIELD column length is " + lenActuals[1].ToString() + " (should be " + udl.ToString() + ").\r\n";
                                isValid = false;
                            }
                        }

                        lens.Add(vkp.Key, lenActuals);
                        break;
                    case TableName.Vstds:
                        // Vstds is checked on PARTNO against psd, then on DESCRIPT against pd.
                        // Each of these is followed by an equality check with the table's other
                        // part or process columns.
                        lenActuals[0] = GetColumnExpanded(ado, cfg, vkp.Value, "PARTNO", psd);
                        if (lenActuals[0] != psd)
                        {
                            if (lenActuals[0] == -1)
                            {
                                lenActuals[3] = -1;
                            }
                            else
                            {
                                lenActuals[3] = 0;
                                retStr = retStr + vkp.Value + ":PARTNO column length is " + lenActuals[0].ToString() + " (should be " + psd.ToString() + ").\r\n";
                                isValid = false;
                            }
                        }

                        // DMSPN and STDVAR1 must have the same width as PARTNO. This runs unless a
                        // mismatch was already found; a missing table reads -1 for every column,
                        // so it compares equal.
                        if (lenActuals[3] != 0 && (lenActuals[0] != GetColumnExpanded(ado, cfg, vkp.Value, "DMSPN", psd) || lenActuals[0] != GetColumnExpanded(ado, cfg, vkp.Value, "STDVAR1", psd)))
                        {
                            lenActuals[3] = 0;
                            retStr = retStr + vkp.Value + ":PARTNO column length does not match other columns (should be " + psd.ToString() + ").\r\n";
                            isValid = false;
                        }

                        // On Vstds, DESCRIPT carries the process width, unlike Dmdl, where it
                        // carries the part width.
                        lenActuals[2] = GetColumnExpanded(ado, cfg, vkp.Value, "DESCRIPT", pd);
                        if (lenActuals[2] != pd)
                        {
                            if (lenActuals[2] == -1)
                            {
                                lenActuals[3] = -1;
                            }
                            else
                            {
                                lenActuals[3] = 0;
                                retStr = retStr + vkp.Value + ":DESCRIPT column length is " + lenActuals[2].ToString() + " (should be " + pd.ToString() + ").\r\n";
                                isValid = false;
                            }
                        }

                        // DMSPROC must have the same width as DESCRIPT. A later result here can
                        // overwrite a state of -1 or 1 set above with 0.
                        if (lenActuals[2] != 0 && lenActuals[2] != GetColumnExpanded(ado, cfg, vkp.Value, "DMSPROC", pd))
                        {
                            lenActuals[3] = 0;
                            retStr = retStr + vkp.Value + ":DESCRIPT column length does not match other columns (should be " + pd.ToString() + ").\r\n";
                            isValid = false;
                        }

                        // Vstds's entry is added once, after all four of its checks.
                        lens.Add(vkp.Key, lenActuals);
                        break;
                }
            }

            // Returns false if any checked column had a width different from the expected one.
            // Missing tables alone never make it false.
            return isValid;
        }

        // used by the above function to get the column length
        private static int GetColumnExpanded(HSIADO ado, HSICfg cfg, string tableName, string columnName, int udl)
        {
            // -1 is the sentinel for a missing table that the caller tests for. Otherwise this
            // returns whatever FieldWidth reports for the column.
            if (!ado.TableExists(tableName))
            {
                // The table is checked first, so FieldWidth is never asked about a table that
                // TableExists reports as missing.
                return -1;
            }

            // The width from FieldWidth is returned as is, and CheckValidExpandedAll compares it
            // directly with psd, udl or pd.
            return ado.FieldWidth(columnName, tableName, cfg);
        }

        //used to get the maximum number of characters for a table's name
        public static int MaxTableNameLength(DatabaseProviders dbType)
        {
            // This limit is also applied to index names in lsubGetIndex. Providers not listed fall
            // back to 20.
            switch (dbType)
            {
                case DatabaseProviders.Oracle:
                    // Example on Oracle: the longest base name with suffixes,
                    // IDX_INSPECTIONUID_12_0, has 22 characters and fits within 30.
                    return 30;
                case DatabaseProviders.SQLServer:
                    return 128;
                case DatabaseProviders.MySQL:
                    return 64;
                case DatabaseProviders.Pervasive:
                case DatabaseProviders.MSAccess:
                    // Pervasive and MSAccess get the same 20 as any provider not listed.
                    return 20;
                default:
                    return 20;
            }
        }

        //Used by  the above function to create the list needed for the checks.
        public static Dictionary<TableName, string> buildTNamesExpanded(HSICfg cfg)
        {
            // Lists exactly the tables whose column widths depend on the expanded psd, pd and u
            // settings. Add throws if a key is repeated.
            Dictionary<TableName, string> output = new Dictionary<TableName, string>();

            //Add all the currently configured tables to the list
            output.Add(TableName.Udl1, cfg.GetTable(TableName.Udl1));
            output.Add(TableName.Udl2, cfg.GetTable(TableName.Udl2));
            output.Add(TableName.Udl3, cfg.GetTable(TableName.Udl3));
            output.Add(TableName.Udl4, cfg.GetTable(TableName.Udl4));
            output.Add(TableName.Udl5, cfg.GetTable(TableName.Udl5));
            output.Add(TableName.Udl6, cfg.GetTable(TableName.Udl6));
            output.Add(TableName.Tracemst, cfg.GetTable(TableName.Tracemst));
            output.Add(TableName.Traceprimst, cfg.GetTable(TableName.Traceprimst));
            output.Add(TableName.Ddata, cfg.GetTable(TableName.Ddata));
            output.Add(TableName.Ddat_aux, cfg.GetTable(TableName.Ddat_aux));
            output.Add(TableName.Dmdl, cfg.GetTable(TableName.Dmdl));
            output.Add(TableName.Dnote, cfg.GetTable(TableName.Dnote));
            output.Add(TableName.Dproc, cfg.GetTable(TableName.Dproc));
            output.Add(TableName.Dprocdl, cfg.GetTable(TableName.Dprocdl));
            output.Add(TableName.Dstds, cfg.GetTable(TableName.Dstds));
            output.Add(TableName.Plan_aux, cfg.GetTable(TableName.Plan_aux));
            output.Add(TableName.Plan_val, cfg.GetTable(TableName.Plan_val));
            output.Add(TableName.Vdata, cfg.GetTable(TableName.Vdata));
            output.Add(TableName.Vdat_aux, cfg.GetTable(TableName.Vdat_aux));
            output.Add(TableName.Vnote, cfg.GetTable(TableName.Vnote));
            output.Add(TableName.Vmon, cfg.GetTable(TableName.Vmon));
            output.Add(TableName.Vmon_aux, cfg.GetTable(TableName.Vmon_aux));
            output.Add(TableName.Vstds, cfg.GetTable(TableName.Vstds));
            // The 23 entries are exactly the tables that CheckValidExpandedAll has cases for and
            // that ExpLengthsOK checks. Passing this dictionary as tblList therefore supplies
            // every key CheckTable reads.
            return output;
        }

        // Need this function because this function is also used in NotifyTableChanges(HSIADO ado, out bool Removed)
        public static List<string> ExpLengthsOK(Dictionary<TableName, string> tblList, Dictionary<CfgItem, int> expLengths, HSIADO ado, HSICfg cfg)
        {
            string output;
            List<string> removalList;

            // tblList must hold a name for each of the 23 tables checked below, because CheckTable
            // reads it with the indexer and a missing key throws.
            removalList = new List<string>();

            // Each table's result goes into the list only when it is non-empty. The list comes
            // back in this fixed order, and it is empty when every table matches or is missing.
            output = CheckTable(TableName.Udl1, tblList, expLengths, ado, cfg);
            // Each CheckTable call makes one TableExists query and up to three FieldWidth queries.
            if (output.Length > 0)
                removalList.Add(output);

            output = CheckTable(TableName.Udl2, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Udl3, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Udl4, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Udl5, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Udl6, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Tracemst, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Traceprimst, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Ddata, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Ddat_aux, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Dmdl, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Dnote, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Dproc, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Dprocdl, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Dstds, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            // Vnote is checked before Plan_val here, so the list order differs slightly from
            // buildTNamesExpanded.
            output = CheckTable(TableName.Vnote, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Plan_val, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Plan_aux, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Vdata, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Vdat_aux, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Vmon, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Vmon_aux, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);
            output = CheckTable(TableName.Vstds, tblList, expLengths, ado, cfg);
            if (output.Length > 0)
                removalList.Add(output);


            // Each element holds the joined messages for one table. The count is the number of
            // existing tables with at least one differing column.
            return removalList;
        }

        /// <summary>
        /// Returns the error text for one configurable table, or an empty string when every checked
        /// column matches. A table missing from tblList throws KeyNotFoundException from the
        /// indexer. expLengths must hold the psd, pd and u keys for any column that gets checked.
        /// </summary>
        private static string CheckTable(TableName tblEnum, Dictionary<TableName, string> tblList, Dictionary<CfgItem, int> expLengths, HSIADO ado, HSICfg cfg)
        {
            // The configured physical name is used for every database call and in the message
            // text.
            string tblName = tblList[tblEnum];

            // A table that does not exist is not an error here. It gives an empty string, so it is
            // never added to the removal list.
            if (!ado.TableExists(tblName))
            {
                return string.Empty;
            }

            // A null column name means that kind of column is not checked for this table. Tables
            // not listed in the switch leave all three null and return an empty string.
            string psdCol = null;
            string pdCol = null;
            string valCol = null;

            switch (tblEnum)
            {
                // The Udl tables check only TRACEFIELD, against the u width.
                case TableName.Udl1:
                case TableName.Udl2:
                case TableName.Udl3:
                case TableName.Udl4:
                case TableName.Udl5:
                case TableName.Udl6:
                    valCol = "TRACEFIELD";
                    break;
                case TableName.Traceprimst:
                case TableName.Tracemst:
                    valCol = "UDLVALUE";
                    break;
                case TableName.Ddata:
                    psdCol = "PARTNO";
                    pdCol = "PROCESS";
                    valCol = "UDL1";
                    break;
                case TableName.Ddat_aux:
                    psdCol = "PARTNOAUX";
                    pdCol = "PROCESSAUX";
                    valCol = "UDL7";
                    break;
                case TableName.Dmdl:
                    // Dmdl's DESCRIPT is compared with the psd width, matching its %psd% template.
                    psdCol = "DESCRIPT";
                    break;
                case TableName.Dnote:
                    psdCol = "PARTNO";
                    pdCol = "PROCESS";
                    break;
                case TableName.Dproc:
                case TableName.Dprocdl:
                    pdCol = "PROCESS";
                    break;
                case TableName.Dstds:
                    psdCol = "PARTNO";
                    pdCol = "PROCESS";
                    break;
                case TableName.Vnote:
                    // Vnote has a part column but no UDL or process column.
                    psdCol = "PARTNO";
                    break;
                case TableName.Plan_val:
                    psdCol = "PARTNO";
                    valCol = "UDL1";
                    break;
                case TableName.Plan_aux:
                    // Plan_aux has no part column, so only UDL7 is compared.
                    valCol = "UDL7";
                    break;
                case TableName.Vdata:
                case TableName.Vmon:
                    psdCol = "PARTNO";
                    valCol = "UDL1";
                    break;
                case TableName.Vdat_aux:
                case TableName.Vmon_aux:
                    psdCol = "PARTNOAUX";
                    valCol = "UDL7";
                    break;
                case TableName.Vstds:
                    psdCol = "PARTNO";
                    // DESCRIPT is compared with pd. Unlike in CheckValidExpandedAll, DMSPN,
                    // STDVAR1 and DMSPROC are not compared here.
                    pdCol = "DESCRIPT";
                    break;
            }

            // Messages for several columns are joined with no separator, so one table can give one
            // combined string.
            string output = string.Empty;
            if (psdCol != null)
            {
                // The part column width must equal expanded_db_psd exactly. A wider column counts
                // as a mismatch just as a narrower one does.
                int width = ado.FieldWidth(psdCol, tblName, cfg);
                if (width != expLengths[CfgItem.expanded_db_psd])
                {
                    // The message comes from the TableColumnError resource, given the table and
                    // column names.
                    output += HSIStrings.GetResourceString(TableRes.TableColumnError, tblName, psdCol);
                }
            }

            if (pdCol != null)
            {
                // Compared with expanded_db_pd, under the same exact-match rule as the part
                // column.
                int width = ado.FieldWidth(pdCol, tblName, cfg);
                if (width != expLengths[CfgItem.expanded_db_pd])
                {
                    output += HSIStrings.GetResourceString(TableRes.TableColumnError, tblName, pdCol);
                }
            }

            if (valCol != null)
            {
                int width = ado.FieldWidth(valCol, tblName, cfg);
                // A width of -1 is let through for the value column only. The part and process
                // columns are compared with no such exemption, so a -1 width there is reported.
                if (width != -1 && width != expLengths[CfgItem.expanded_db_u])
                {
                    output += HSIStrings.GetResourceString(TableRes.TableColumnError, tblName, valCol);
                }
            }
            // Example: a Ddata table whose PARTNO and UDL1 both differ returns the PARTNO message
            // followed directly by the UDL1 message.
            return output;
        }

        //Create the copy script (SQL INSERT INTO statements) between two configurations
        public static void CreateCopyScripts(string fileName, HSICfg fromCfg, HSICfg toCfg, HSIADO ado)
        {
            // The provider comes from ado, not from either configuration. The INSERT ... SELECT
            // statements name both tables without a database prefix, so they run within whichever
            // database the script is executed against.
            DatabaseProviders dbType = ado.DBType();
            // The file is overwritten, not appended to.
            using (StreamWriter sw = new StreamWriter(fileName, false))
            {
                // Appended to every statement written below, so each provider's script uses one
                // separator throughout.
                string endOfStatement;
                // Only Oracle clears this, so every other provider prints SUBSTRING in the sample
                // statement.
                string substrSSIndicator = "ING"; // ING on the end of SUBSTR for SQL Server
                switch (dbType)
                {
                    case DatabaseProviders.Oracle:
                        // The terminator and batch separator differ by provider, and each
                        // statement is followed by a blank line.
                        endOfStatement = "\r\n\\\r\n\r\n";
                        // Oracle's sample statement uses SUBSTR with no suffix.
                        substrSSIndicator = string.Empty;
                        break;
                    case DatabaseProviders.MySQL:
                        // MySQL statements end with a semicolon and a blank line.
                        endOfStatement = ";\r\n\r\n";
                        break;
                    case DatabaseProviders.Pervasive:
                        // Pervasive statements end with '#' and a blank line.
                        endOfStatement = "#\r\n\r\n";
                        break;
                    default: //Sql Server
                        // SQL Server and any other provider get GO on its own line after each
                        // statement.
                        endOfStatement = "\r\nGO\r\n\r\n";
                        break;
                }

                //flag to check for SPL tables
                bool checkSPL = false;
                // The priority lists are copied only when part and process widths match, or when
                // the source is not at 30/14. Example: copying from 30/14 to 40/20 leaves checkSPL
                // false, so Dpri and Vpri are skipped and the manual-copy note is written.
                if (fromCfg.GetInt(CfgItem.expanded_db_psd) == toCfg.GetInt(CfgItem.expanded_db_psd) && fromCfg.GetInt(CfgItem.expanded_db_pd) == toCfg.GetInt(CfgItem.expanded_db_pd))
                {
                    checkSPL = true;
                }

                // Example: copying from 40/20 to 30/14 sets checkSPL here even though the widths
                // differ, because the source is not at 30/14.
                if (fromCfg.GetInt(CfgItem.expanded_db_psd) != 30 || fromCfg.GetInt(CfgItem.expanded_db_pd) != 14)
                {
                    checkSPL = true; //adjust expanded table lengths warning only if not expanded
                }

                // The stamp uses the local clock and the current culture's short date and time
                // formats.
                string output = "-- Generated: " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                output = output + "\r\n-- Please read the entire script before running.\r\n\r\n";
                output = output + "-- This script is designed to copy data from the tables of one configuration to the tables of another configuration.\r\n";
                output = output + "-- If any of the table names in the two configurations are the same, the section for those tables is skipped.\r\n\r\n";
                output = output + "-- Some tables have supporting files. This script will not copy those supporting files. That copy must be done manually.\r\n";
                if (!checkSPL)
                {
                    output = output + "-- SPC and DMS Standard Priority Lists are not copied with this script.  Those tables must be recreated manually.\r\n\r\n";
                }
                else
                {
                    output = output + "\r\n";
                }

                output = output + "-- It is expected that the destination tables are empty. If duplicate data is encountered, the copy operation for that table will fail.\r\n\r\n";
                // The warning is written when any configurable width in the source is larger than
                // in the destination. Example: source u 30 and destination u 20 give
                // "SUBSTRING(TRACEFIELD, 1, 20)".
                if (!(fromCfg.GetInt(CfgItem.expanded_db_psd) <= toCfg.GetInt(CfgItem.expanded_db_psd) && fromCfg.GetInt(CfgItem.expanded_db_pd) <= toCfg.GetInt(CfgItem.expanded_db_pd))
                || fromCfg.GetInt(CfgItem.expanded_db_u) > toCfg.GetInt(CfgItem.expanded_db_u))
                {
                    output = output + "-- At least one of the configurable columns in the Source tables is larger than the Destination tables.\r\n";
                    output = output + "-- The copy may fail if the source string is larger than the destination allows.\r\n";
                    output = output + "-- Example: INSERT INTO TRACE1_DEST (TRACEFIELD) SELECT SUBSTR" + substrSSIndicator + "(TRACEFIELD, 1, " + toCfg.GetInt(CfgItem.expanded_db_u).ToString() + ") FROM TRACE1_SRC\r\n\r\n";
                }
                output = output + "\r\n";

                //put in the use statement needed for MySql and SQL Server that will need changed based on the environment.
                if (dbType == DatabaseProviders.SQLServer || dbType == DatabaseProviders.MySQL)
                {
                    output = output + " -- modify this to use the correct database name.\r\n";
                    // "USE SPC" is a placeholder database name that the header tells the user to
                    // edit.
                    output = output + "USE SPC" + endOfStatement;
                }
                // The whole header goes out in one write. Statements follow one write at a time.
                sw.Write(output);

                //insert statement to modify existing users of the fromCfg to use the toCfg
                sw.Write("-- Uncomment the following line to update all users currently using the 'from' configuration to now use the 'to' configuration.\r\n");
                // This line is written as a comment, so it has no effect unless the user enables
                // it.
                sw.Write("-- UPDATE HSICFG SET HSIVALUE = '" + toCfg.ID.ToString() + "' WHERE HSITYPE=1 AND hsikey='cfg' AND HSIVALUE='" + fromCfg.ID.ToString() + "'\r\n\r\n");

                //go through every possible table name
                // Distinct: TableName has other spellings with the same value, and each table must
                // be copied once.
                foreach (TableName vtm in System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Cast<TableName>(Enum.GetValues(typeof(TableName)))))
                {
                    // GetTable gives each configuration's physical name for the same logical
                    // table.
                    string fromTbl = fromCfg.GetTable(vtm); // name of table from the "from" config
                    // Enum values with no case in the switch below, such as the ERPFT tables and
                    // WORKHOURS, produce no statement even when the names differ.
                    string toTbl = toCfg.GetTable(vtm); // name of table from the "to" config

                    // Equal names mean both configurations share one physical table, so copying it
                    // onto itself is skipped.
                    if (fromTbl == toTbl) //nothing to do here; tables are identical so skip; we're not inlcuding supporting databases like CAR, NCR, docs, etc.
                    {
                        // The string comparison is ordinal and case-sensitive, so two names that
                        // differ only in letter case are treated as different tables and copied.
                        continue;
                    }

                    //if we've made it here, the names don't match and we can just do the insert.
                    switch (vtm)
                    {
                            //can't delete all of the prioritiy table but still need to do the insert if they match.
                        case TableName.Dpri:
                        // Only Dpri and Vpri depend on checkSPL. Dpri_dt and Vpri_dt are copied
                        // without condition, with the general group below.
                        case TableName.Vpri:
                            if (checkSPL)
                            {
                                // SELECT * depends on the source and destination having the same
                                // column order, and the same holds for every INSERT below.
                                sw.Write("INSERT INTO " + toTbl + " SELECT * FROM " + fromTbl + endOfStatement);
                            }
                            break;
                            //no special handling needed - do the insert.
                        case TableName.Inspectionuid:
                        case TableName.Audittrl:
                        case TableName.Hsict:
                        case TableName.Hsiscripts:
                        case TableName.Dashdt:
                        case TableName.Dashret:
                        case TableName.Dashsw:
                        case TableName.Ddt:
                        case TableName.Desktop:
                        case TableName.Dfilter:
                        case TableName.Dstats:
                        case TableName.Filter:
                        case TableName.Mfilter:
                        case TableName.Report:
                        case TableName.Session:
                        case TableName.Sfilter:
                        case TableName.Statlist:
                        case TableName.Template:
                        case TableName.Ddata:
                        case TableName.Ddat_aux:
                        case TableName.Dnote:
                        case TableName.Dmdl:
                        case TableName.Dpri_dt:
                        case TableName.Traceprimst:
                        case TableName.Vpri_dt:
                        case TableName.Dproc:
                        case TableName.Dprocdl:
                        case TableName.Dstds:
                        case TableName.Plan_val:
                        case TableName.Plan_aux:
                        case TableName.Schfile:
                        case TableName.Tracemst:
                        case TableName.Udl1:
                        case TableName.Udl2:
                        case TableName.Udl3:
                        case TableName.Udl4:
                        case TableName.Udl5:
                        case TableName.Udl6:
                        case TableName.Action:
                        case TableName.Cause:
                        case TableName.Event:
                        case TableName.Eventca:
                        case TableName.Vdata:
                        case TableName.Vdat_aux:
                        case TableName.Vmon:
                        case TableName.Vmon_aux:
                        case TableName.Vnote:
                        case TableName.Vstds:
                            // the event table is filled with defaults, so clear the destination first.
                            if (vtm == TableName.Event)
                            {
                                // The destination's default event rows are removed first, so the
                                // copy does not run into existing data.
                                sw.Write("DELETE FROM " + toTbl + endOfStatement);
                            }
                            // SELECT * copies each value as is, so a source value longer than the
                            // destination column can make this statement fail. This is the case
                            // the header warning describes.
                            sw.Write("INSERT INTO " + toTbl + " SELECT * FROM " + fromTbl + endOfStatement);
                            break;
                            //The HSIRPT table has either shipped default or standard content.
                            //Don't overwrite the content that is there
                        case TableName.Hsirpt:
                            // Rows whose HSINAME and HSITYPE pair already exists in the
                            // destination are left out. That pair is the unique IDX_HSIRPT_A key,
                            // so the rows already in the destination are kept and not duplicated.
                            string statement;
                            //build the statement from C#
                            statement = "INSERT INTO " + toTbl + " SELECT * FROM " + fromTbl + " WHERE NOT EXISTS (";
                            statement = statement + "SELECT NULL FROM " + toTbl + " WHERE ";
                            statement = statement + fromTbl + ".HSINAME = " + toTbl + ".HSINAME AND ";
                            statement = statement + fromTbl + ".HSITYPE = " + toTbl + ".HSITYPE) ";
                            statement = statement + endOfStatement;
                            // Example with source A and destination B: 'INSERT INTO B SELECT *
                            // FROM A WHERE NOT EXISTS (SELECT NULL FROM B WHERE A.HSINAME =
                            // B.HSINAME AND A.HSITYPE = B.HSITYPE) ' followed by the terminator.
                            sw.Write(statement);
                            break;
                    }
                }
            }
        }
    }
}
