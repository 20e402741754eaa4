/*
 * Drives an Excel application through COM to open a workbook and export it to PDF. The constructor
 * starts the application. OpenDoc closes any previous workbook and opens the new one, and
 * SaveAdPDF can force the orientation of every sheet before exporting the workbook or the active
 * sheet. CloseDoc closes the workbook without saving and quits the application. These three
 * methods catch exceptions and keep the message for ErrorMessage.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace JalleRio
{
	public class OfficeExcel
	{
		private string err = string.Empty;
		private bool isOpen = false;
		private Workbook xlDoc = null;
		private string fName = string.Empty;
		private Microsoft.Office.Interop.Excel.Application xl = null;
		public OfficeExcel()
		{
			xl = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
		}
		public void OpenDoc(string fileName)
		{
			err = string.Empty;
			try
			{
				// Failures while closing the previous workbook are ignored, so the new one is
				// still opened.
				if (isOpen && xlDoc != null)
				{
					xlDoc.Close(Type.Missing, Type.Missing, Type.Missing);
					Marshal.ReleaseComObject(xlDoc);
					xlDoc = null;
				}
			}
			catch (Exception)
			{
				//ignore
			}
			try
			{
				if (File.Exists(fileName))
				{
					// After CloseDoc, xl is null, so a fresh instance is created here and OpenDoc
					// can run again.
					if (xl == null)
						xl = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
					xlDoc = xl.Workbooks.Open(fileName, Type.Missing, Type.Missing, Type.Missing,
						Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
						Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
				}
				
				fName = fileName;
				isOpen = true;
			}
			catch (Exception exc)
			{
				err = exc.Message;
			}
		}
		public void CloseDoc()
		{
			err = string.Empty;
			try
			{
				if (isOpen && xlDoc != null && fName != string.Empty)
				{
					// Passing false discards changes, so orientations forced by SaveAdPDF are not
					// written to the file.
					xlDoc.Close(false, Type.Missing, Type.Missing);
					Marshal.ReleaseComObject(xlDoc);
					xlDoc = null;
					err = string.Empty;
				}
				if (xl != null)
				{
					// Quit ends the application and ReleaseComObject drops the COM reference.
					// Nulling the field lets OpenDoc recreate it.
					xl.Quit();
					Marshal.ReleaseComObject(xl);
					xl = null;
				}
			}
			catch (Exception exc)
			{
				err = exc.Message;
			}
		}
		public void SaveAdPDF(string pdfPath, bool forceP, bool forceL, bool allSheets)
		{
			try
			{
				if (isOpen && xlDoc != null && fName != string.Empty)
				{
					if (forceL)
						foreach (Worksheet worksheet in xlDoc.Sheets)
						{
							worksheet.PageSetup.Orientation = XlPageOrientation.xlLandscape;
						}
					// If forceL and forceP are both set, portrait is applied second and wins.
					if (forceP)
						foreach (Worksheet worksheet in xlDoc.Sheets)
						{
							worksheet.PageSetup.Orientation = XlPageOrientation.xlPortrait;
						}
					// With allSheets the whole workbook goes into one PDF; otherwise only the
					// active sheet is exported.
					if ( allSheets)
						xlDoc.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, pdfPath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
					else
						xlDoc.ActiveSheet.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, pdfPath);

					err = string.Empty;
				}
			}
			catch (Exception exc)
			{
				// When no workbook is open nothing runs, and err keeps its previous value.
				err = exc.Message;
			}
		}
		public string ErrorMessage()
		{
			return err;
		}
	}
}
