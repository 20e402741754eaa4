/*
 * Reads and writes Windows INI files through the kernel32 private-profile functions. INIFile wraps
 * one file path and offers typed reads and writes built on ReadString and Write(string), with
 * missing or unusable values falling back to defaults. CMSFile and the static ReadValue and
 * WriteValue helpers create a fresh instance on each call, and CMSFile limits access to one fixed
 * section of cms.ini.
 */
using System;
using System.IO;
using System.Text;
using System.Management;
using System.Runtime.InteropServices;

namespace JalleRio
{
	public class CMSFile
	{
		/// <summary>
		/// A relative file name, made absolute against the process's current directory.
		/// </summary>
		private INIFile iniFile = new INIFile(Path.GetFullPath("cms.ini"));

		public CMSFile() { }

		public string Read(string key)
		{
			return iniFile.ReadString("qa/s var", key);
		}

		public void Write(string key, string value)
		{
			iniFile.Write("qa/s var", key, value);
		}

		public static string ReadValue(string key)
		{
			CMSFile cms = new CMSFile();
			return cms.Read(key) ?? string.Empty;
		}

		public static void WriteValue(string key, string value)
		{
			CMSFile cms = new CMSFile();
			cms.Write(key, value);
		}
	}

	public class INIFile
	{
		public readonly string path;
		/// <summary>
		/// Shared logger that records each write together with its result.
		/// </summary>
		protected static readonly NLog.Logger log = NLog.LogManager.GetLogger("misc");

        [DllImport("kernel32")]
		private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
		private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]
        private static extern uint GetPrivateProfileSection(string lpAppName, IntPtr lpReturnedString, uint nSize, string lpFileName);

		public INIFile(string INIPath)
		{
			path = INIPath;
		}

		/// <summary>
		/// Matches, ignoring case, any bracketed line that contains the name, so "BAR" also matches
		/// "[FOO_BAR]"; read errors count as not found.
		/// </summary>
		public bool HasSection(string Section)
		{
			if (String.IsNullOrEmpty(Section)) return false;
			Section = Section.ToUpper();

			if (File.Exists(path))
			{
				try
				{ // File could get deleted before the open, or current user might not have permissions to open the file
					using (StreamReader sr = new StreamReader(path))
					{
						string line = sr.ReadLine(); //Read 1st line
						while (line != null)
						{
							line = line.ToUpper();
							if (line.StartsWith("[") && line.EndsWith("]") && line.Contains(Section))
							{
								return true; //Found the section
							}
							line = sr.ReadLine(); //Read next line
						}
					}
				}
				catch { }
			}
			// If we get here it means the section is not found
			return false;
		}

		/// <summary>
		/// Returns all keys and values in a file section
		/// </summary>
		/// <returns>true if successful, false otherwise</returns>
		public bool GetSection(string sectionName, out string[] section)
		{
            // section stays null on every false return.
            section = null;

			if (!File.Exists(path)) return false;

			uint bufferSize = 32767;
			// Allocates two bytes per character for the 32767-character buffer and frees it on
			// both return paths.
			IntPtr resultBuffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem((int)bufferSize * 2);
			uint exitCode = GetPrivateProfileSection(sectionName, resultBuffer, bufferSize, path);
			// A return of the buffer size minus two means the section was truncated, and zero
			// means it is empty or absent; both count as failure.
			if (exitCode == bufferSize - 2 || exitCode == 0)
			{
				System.Runtime.InteropServices.Marshal.FreeCoTaskMem(resultBuffer);
				return false;
			}

			string combinedPairs = Marshal.PtrToStringAnsi(resultBuffer, (int)exitCode - 1);
            // Entries come back as key=value strings separated by NUL characters.
            section = combinedPairs.Split('\0');

			System.Runtime.InteropServices.Marshal.FreeCoTaskMem(resultBuffer);

			return true;
		}

		public string ReadString(string Section, string Key)
		{
			// Values longer than the 255-character buffer are cut, and a missing key yields the
			// empty default rather than null.
			StringBuilder RetVal = new StringBuilder(255);
			int result = GetPrivateProfileString(Section, Key, "", RetVal, 255, path);
			return RetVal.ToString();
		}

		public bool ReadBool(string Section, string Key)
		{
			string str = ReadString(Section, Key);
			// Only an empty value or the exact text "false" reads as false; "False" or "0" read as
			// true.
			if (str == null || str == "" || str == "false")
				return false;
			return true;
		}

		/// <summary>
		/// Missing or non-numeric values return defaultval.
		/// </summary>
		public int ReadInt(string Section, string Key, int defaultval = 0)
		{
			string str = ReadString(Section, Key);
			if (!String.IsNullOrEmpty(str))
			{
				int parse;
				if (Int32.TryParse(str, out parse))
				{
					return parse;
				}
			}
			return defaultval;
		}

		public T ReadEnum<T>(string Section, string Key)
		{
			string str = ReadString(Section, Key);
			if (!String.IsNullOrEmpty(str))
			{
				// Enum.Parse throws when the text names no member of T; a missing value gives
				// default(T).
				return (T)Enum.Parse(typeof(T), str);
			}
			return default(T);
		}

		public bool Write(string Section, string Key, string Value)
		{
			// An empty value becomes null, which makes WritePrivateProfileString delete the key;
			// the method returns true when the call reports success.
			if (String.IsNullOrEmpty(Value)) Value = null;
			int result = WritePrivateProfileString(Section, Key, Value, path);
			log.Debug(string.Format("Wrote to ini file {0} with value {1}::{2}={3} and got result {4}", path, Section, Key, Value, result));
			return result != 0;
		}
		public bool Write(string Section, string Key, int Value)
		{
			return Write(Section, Key, Value.ToString());
		}
		public bool Write(string Section, string Key, bool Value)
		{
			// Writes "true" or "false", the forms ReadBool expects.
			if (Value)
			{
				return Write(Section, Key, "true");
			}
			else
			{
				return Write(Section, Key, "false");
			}
		}
		public bool Write<T>(string Section, string Key, T Value)
		{
			// Enums are stored by member name so that ReadEnum can parse them back.
			if (typeof(T).IsEnum)
			{
				return Write(Section, Key, Enum.GetName(typeof(T), Value));
			}
			else
			{
				return Write(Section, Key, Value.ToString());
			}
		}

		public static string ReadValue(string section, string key, string file)
		{
			INIFile ini = new INIFile(file);
			return ini.ReadString(section, key) ?? string.Empty;
		}

		public static bool WriteValue(string section, string key, string value, string file)
		{
			INIFile ini = new INIFile(file);
			return ini.Write(section, key, value);
		}
	}
}
