/*
 * Wraps FtpWebRequest for a remote file store: listing a directory, downloading a file as text,
 * deleting and uploading, all signed in with the same fixed credentials. Listing and download go
 * through FTPRequest, which reads the whole response as a string and reports failure by returning
 * false rather than throwing. FTPDelete and FTPUpload call the server directly, let any exception
 * reach the caller, and return the server's status description.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace JalleRio.RemoteLib
{
    public static class FTPHandler
    {
        private static readonly string Username = "test";
        private static readonly string Password = "<FTP_PASSWORD>";

        /// <summary>
        /// Splits the listing reply on CRLF, dropping empty lines; a failed request yields an empty
        /// list. Unless keepDir is set, entries containing a slash keep only the part after the
        /// first slash, so "dir/a.remote" becomes "a.remote".
        /// </summary>
        public static List<string> GetDirListing(string address, bool keepDir = false)
        {
            string data;
            List<string> files = new List<string>();

            if (FTPRequest(address, WebRequestMethods.Ftp.ListDirectory, out data))
                files.AddRange(data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));

            if (!keepDir)
            {
                for (int i = 0; i < files.Count; i++)
                    if (files[i].Contains("/"))
                        files[i] = files[i].Split('/')[1];
            }

            return files;
        }

        public static bool TryDownloadText(string address, out string output)
        {
            return FTPRequest(address, WebRequestMethods.Ftp.DownloadFile, out output);
        }

        /// <summary>
        /// On any error, including connection, login or missing-file failures, output stays null
        /// and the result is false; output is set only after the whole body has been read.
        /// </summary>
        private static bool FTPRequest(string address, string requestMethod, out string output)
        {
            bool result = false;
            output = null;

            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(address);
                request.Method = requestMethod;
                request.Credentials = new NetworkCredential(Username, Password);
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                using (Stream responseStream = response.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(responseStream))
                    {
                        output = reader.ReadToEnd();
                        result = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        public static string FTPDelete(string address)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(address);
            request.Method = WebRequestMethods.Ftp.DeleteFile;
            request.Credentials = new NetworkCredential(Username, Password);

            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
                return response.StatusDescription;
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 and sets ContentLength to the byte count before writing the
        /// body; the request stream is disposed before GetResponse completes the upload.
        /// </summary>
        public static string FTPUpload(string address, string fileStr)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(address);
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new NetworkCredential(Username, Password);

            Byte[] fileBytes = Encoding.UTF8.GetBytes(fileStr);
            request.ContentLength = fileBytes.Length;

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(fileBytes, 0, fileBytes.Length);
            }

            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
                return response.StatusDescription;
            }
        }
    }
}
