/*
 * Sends one exception report as JSON to the telemetry service named in the application settings,
 * and only when the system's send-usage-info setting is on. ErrorReport fills a report object from
 * three helpers: GetArea turns the App value into a name, GetDescription takes the innermost
 * exception's message, and GetSummary gathers database, OS, runtime, stack trace and every nested
 * message into text. The report is serialized and POSTed with the assembly version in the query
 * string, and any exception along the way is caught so a failed report is not raised to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace JalleRio.RemoteLib
{
    public static class ErrorReporting
    {
        /// <summary>
        /// Read on each access, so a changed setting takes effect on the next report.
        /// </summary>
        public static string ErrorReportingEndpoint => Properties.Settings.Default.TelemetryUrl;

        /// <summary>
        /// Payload shape that is serialized as the request body.
        /// </summary>
        public class DRANERELErrorReport
        {
            public string area { get; set; }
            public string description { get; set; }
            public string summary { get; set; }
            public string gsversion { get; set; }
        }

        /// <summary>
        /// Identifies the calling application; GetArea maps each member to its own name for the
        /// report's area field.
        /// </summary>
        public enum App
        {
            DynamicReports,
            GSCharts,
            GSUtil,
            InspectionEditor,
            PCCollect,
            SysAdmin,
            LaunchPad
        }

        public static void ErrorReport(HSIADO ado, DRANERELSystem sys, App app, Exception ex)
        {
            try
            {
                // Returns without sending when there is no system object, no exception, or usage
                // info is not allowed to be sent.
                if (sys == null || ex == null || !sys.GetBool(SysItem.sendusageinfo))
                    return;

                var rep = new DRANERELErrorReport();
                rep.area = GetArea(app);
                rep.description = GetDescription(ex);
                rep.summary = GetSummary(ado, sys, ex);
                rep.gsversion = LoggerBase.GetGSVersion();

                var json = DRANERELStrings.SerializeObject(rep, Newtonsoft.Json.Formatting.Indented);

                var uri = ErrorReportingEndpoint;
                // Sessions whose Windows user domain equals the fixed name in the code are posted
                // to a separate internal path.
                if (Environment.UserDomainName == "DRANEREL")
                {
                    uri += "/error/internal";
                }
                else
                {
                    uri += "/error";
                }
                uri += "?version=" + JalleRio.RemoteLib.LoggerBase.GetGSVersion();

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(uri));
                httpWebRequest.Accept = "application/json";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";

                var encoder = new System.Text.UTF8Encoding();

                // The UTF-8 bytes are written to the request stream, and the stream is closed
                // before GetResponse so the body is complete when the response is requested.
                var bytes = encoder.GetBytes(json);
                var newStream = httpWebRequest.GetRequestStream();
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                // The response is only requested, not read; an error status surfaces as a
                // WebException, which the catch below swallows.
                var response = httpWebRequest.GetResponse();
            } catch (Exception)
            {
            }
            
        }

        /// <summary>
        /// Walks InnerException to the deepest exception and returns only its message; for an outer
        /// exception wrapping one inner exception, the inner message is used.
        /// </summary>
        private static string GetDescription(Exception ex)
        {
            var desEx = ex;
            while (desEx.InnerException != null) desEx = desEx.InnerException;
            return desEx.Message;
        }

        /// <summary>
        /// Builds multi-line text with CRLF line ends: database type and latest DB error when an
        /// ado is given, OS and runtime versions, the outer stack trace, then every exception
        /// message from the outermost inward.
        /// </summary>
        private static string GetSummary(HSIADO ado, DRANERELSystem sys, Exception ex)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            //The database we are using, and any sql errors
            if (ado != null)
            {
                sb.Append("Database: " + ado.DBType().ToString() + "\r\n");
                if (ado.HasError())
                {
                    sb.Append("Most recent DB error: " + ado.ErrorMessage(false) + "\r\n");
                }
            } 
            //We would like to know the OS version, in case it's compatibility related
            sb.Append("OS Version: " + System.Environment.OSVersion.ToString() + "\r\n");
            sb.Append("DotNet Version: " + System.Environment.Version.ToString() + "\r\n");

            //The stack trace lets you know where the errors are occuring
            sb.Append("Stack trace: " + ex.StackTrace);

            //Nested exceptions are common, so we want to pass on all levels
            Exception nested = ex;
            int level = 1;
            while (nested != null)
            {
                // Levels are numbered from 1; an exception with one inner exception produces Level
                // 1 and Level 2 blocks, with an extra pair of line breaks between them.
                sb.Append("Level " + level + " Exception\r\nMessage: " + nested.Message + "\r\n\r\n");
                level++;

                nested = nested.InnerException;
                if (nested != null)
                {
                    sb.Append("\r\n\r\n");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns each App member's name as written, and an empty string for any value outside the
        /// enum.
        /// </summary>
        private static string GetArea(App app)
        {
            switch (app)
            {
                case App.DynamicReports:
                    return "DynamicReports";
                case App.GSCharts:
                    return "GSCharts";
                case App.GSUtil:
                    return "GSUtil";
                case App.InspectionEditor:
                    return "InspectionEditor";
                case App.PCCollect:
                    return "PCCollect";
                case App.SysAdmin:
                    return "SysAdmin";
                case App.LaunchPad:
                    return "LaunchPad";
                default:
                    return "";
            }
        }
    }
}
