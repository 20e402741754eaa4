/*
 * Provides date helpers for reporting and the login sequence that builds the application's shared
 * session object. DRANERELDate converts .NET date format strings to strftime patterns and maps
 * template date codes to period strings. It also computes the configured previous-day window,
 * shifted by the periodoffset minutes, both to rewrite stored SQL and to find the window that
 * holds a given timestamp. DRANERELMain.Login checks the settings, database connection, required
 * tables, user and configuration in that order. It stops at the first failure with an error
 * message, and on success returns a DRANERELMain holding the connection, configuration, user,
 * system, HSIHIL and StatLabels objects for the rest of the program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Security.Principal;
using NLog;
using Newtonsoft.Json;

namespace JalleRio
{
	public static class DRANERELDate
	{
		/// <summary>
		/// Converts the .NET format string to the format string that the php strftime() function uses.
		/// </summary>
		public static string ConvertDateFormatStringToPHPStrftimeFormat(string format)
		{
			// Null or whitespace input is returned as is.
			if (format.IsNullOrWhiteSpace()) return format;

			string converted = "";

			// These characters start escapes or literal text instead of format codes; every other
			// character is grouped into runs of one repeated character.
			List<string> literal_characters = new List<string>(new string[] { "%", "'", "\\" });

			//Work through the passed-in format string from the start, stripping off what we've processed as we go.
			while (format.Length > 0)
			{
				string character = format[0].ToString();

				if (!literal_characters.Contains(character))
				{
					string sequenceTest = format[0].ToString();

					// Collects a run of identical characters so that, for example, "yyyy" is
					// converted as one code. For "dd/MM/yyyy" the runs are "dd", "/", "MM", "/",
					// "yyyy", giving "%d/%m/%Y"; characters with no mapping, such as "/", pass
					// through unchanged.
					for (int i = 1; i < format.Length; i++)
					{
						if (format[i].ToString() == sequenceTest)
						{
							character += format[i].ToString();
							continue;
						}

						break;
					}

					format = format.Substring(character.Length);
					converted += ConvertDateFormatStringToPHPStrftimeFormatSingle(character);
				}
				else
				{
					if (character == "%")
					{
						// A % prefix marks a single-character code, so "%d" becomes "%e"; a
						// trailing % or a doubled %% emits an escaped strftime percent followed by
						// a space.
						if (format.Length == 1)
						{
							format = format.Substring(1);
							converted += @"%% ";
							continue;
						}
						else if (format[1].ToString() == "%")
						{
							format = format.Substring(2);
							converted += @"%% ";
							continue;
						}

						converted += ConvertDateFormatStringToPHPStrftimeFormatSingle(format[1].ToString());
						format = format.Substring(2);
						continue;
					}
					else if (character == "\'")
					{
						// Text between single quotes is copied literally with any % escaped; an
						// unclosed quote takes the rest of the string.
						character = "";

						bool closingQuote = false;

						//Move ahead until the next ' or the end.
						for (int i = 1; i < format.Length; i++)
						{
							if (format[i].ToString() == "\'")
							{
								closingQuote = true;
								break;
							}

							character += format[i].ToString();
						}

						// Skips the opening quote, the copied text and the closing quote when one
						// was found; for "'at'" that is 2 + 1 + 1 = 4 characters.
						format = format.Substring(character.Length + 1 + (closingQuote ? 1 : 0));
						converted += character.Replace("%", "%% ");
						continue;
					}
					else if (character == @"\")
					{
						// A backslash copies the next character unchanged; a trailing backslash is
						// kept as is.
						if (format.Length == 1)
						{
							format = format.Substring(1);
							converted += @"\";
							continue;
						}

						converted += format[1].ToString();
						format = format.Substring(2);
						continue;
					}
				}
			}

			//Return the converted date format string.
			return converted;
		}


		/// <summary>
		/// Rewrites, in place, the date bounds inside the SQL of each previous-day period (Period
		/// starting "4174|"); other entries are left untouched.
		/// </summary>
		public static void UpdateDates(List<MultDate> dates, DRANERELCfg cfg)
		{
			foreach (MultDate md in dates)
			{
				//Is this the previous day period?
				if (md.Period.StartsWith("4174|") && md.Sql.Length > 0)
				{
					// With periodoffset 360, the window runs from yesterday 06:00:00.000 to today
					// 05:59:59.999.
					DateTime prevday = DateTime.Now.AddDays(-1);
					DateTime lo = new DateTime(prevday.Year, prevday.Month, prevday.Day, 0, 0, 0, 0, DateTimeKind.Unspecified);
					DateTime hi = new DateTime(prevday.Year, prevday.Month, prevday.Day, 23, 59, 59, 999);
					int minutes_from_12am = cfg.GetInt(CfgItem.periodoffset);
					lo = lo.AddMinutes(minutes_from_12am);
					hi = hi.AddMinutes(minutes_from_12am);
					//If period offset is more than 12 hours, then the period falls within two days
					//E.g. Period Offset = 23:30 || Start: 4/2/2015 23:30:00.000 && Stop: 4/3/2015 23:29:59.999
					if (minutes_from_12am >= 720)
					{
						lo = lo.AddDays(-1);
						hi = hi.AddDays(-1);
					}

					//Stop will be in second part of query after "<=".
					string stop = md.Sql.Substring(md.Sql.IndexOf("<=") + 3);
					//Start will be between ">=" at beginning and "DATETIME <=" for, but the beginning ">=" or the stop time.
					string start = md.Sql.Substring((md.Sql.IndexOf(">=") + 3), (md.Sql.IndexOf("DATETIME <=") - md.Sql.IndexOf(">=") - 4));

					// The bounds are found by position: the stop text begins three characters past
					// the first "<=", and the start text lies between the first ">=" and "DATETIME
					// <=", so the SQL must keep that shape. Surrounding single quotes are trimmed
					// so only the date text is replaced.
					if (stop.StartsWith("'"))
					{
						stop = stop.Substring(1);
					}
					if (stop.EndsWith("'"))
					{
						stop = stop.Substring(0, stop.Length - 1);
					}

					if (start.StartsWith("'"))
					{
						start = start.Substring(1);
					}

					// Cuts the start text at its closing quote, if there is one.
					int spaceAfterDateTime = start.IndexOf("'");
					if (spaceAfterDateTime > 0)
					{
						start = start.Substring(0, spaceAfterDateTime);
					}
										
					// Replace changes every occurrence of the old text. The start written is nine
					// days before the window start and the stop is the window end, each cut to the
					// first 16 characters of DateToStr's output.
					md.Sql = md.Sql.Replace(start, DRANERELStrings.DateToStr(lo.AddDays(-9)).Substring(0, 16));
					md.Sql = md.Sql.Replace(stop, DRANERELStrings.DateToStr(hi).Substring(0, 16));
				}
			}
		}

		/// <summary>
		/// Converts individual or short groupings of .NET date format codes to strftime equivalents.
		/// </summary>
		private static string ConvertDateFormatStringToPHPStrftimeFormatSingle(string format)
		{
			if (format.IsNullOrWhiteSpace()) return format;

			if (format == "d") return "%e";
			if (format == "dd") return "%d";
			if (format == "ddd") return "%a";
			if (format == "dddd") return "%A";

			if (format == "f") return "0";
			if (format == "ff") return "00";
			if (format == "fff") return "000";
			if (format == "ffff") return "0000";
			if (format == "fffff") return "00000";
			if (format == "ffffff") return "000000";
			if (format == "fffffff") return "0000000";
			if (format == "F") return "";
			if (format == "FF") return "";
			if (format == "FFF") return "";
			if (format == "FFFF") return "";
			if (format == "FFFFF") return "";
			if (format == "FFFFFF") return "";
			if (format == "FFFFFFF") return "";

			if (format == "g") return "A.D.";
			if (format == "gg") return "A.D.";

			if (format == "h") return "%l";
			if (format == "hh") return "%I";
			if (format == "H") return "%k";
			if (format == "HH") return "%H";

			if (format == "K") return "";

			if (format == "m") return "%M";
			if (format == "mm") return "%M";

			if (format == "M") return "%m";
			if (format == "MM") return "%m";
			if (format == "MMM") return "%b";
			if (format == "MMMM") return "%B";

			if (format == "s") return "%S";
			if (format == "ss") return "%S";

			if (format == "t") return "%p";
			if (format == "tt") return "%p";

			if (format == "y") return "%y";
			if (format == "yy") return "%y";
			if (format == "yyy") return "%Y";
			if (format == "yyyy") return "%Y";
			if (format == "yyyyy") return "0%Y"; //6-digit Year. The 5 works like 4.

			if (format == "z") return "%z";
			if (format == "zz") return "%z";
			if (format == "zzz") return "%z";

			return format;
		}

		/// <summary>
		/// Extension on int that maps a template date code to its period string; any code not
		/// listed throws.
		/// </summary>
		public static string ConvertTemplateDateCode(this int datecode)
		{
			switch (datecode)
			{
				case 1:	{ return "4096|0|0|0"; }		//Today
				case 35: { return "4288|0|0|0"; }		//Today 24 Hours
				case 36: { return "4289|0|0|0"; }		//Current 24 Hours
				case 16: { return "4224|0|0|0"; }		//Yesterday			
				case 17: { return "4225|0|0|0"; }		//Week to Date
				case 18: { return "4226|0|0|0"; }		//Previous Calendar Week
				case 19: { return "4227|0|0|0"; }		//This Calendar Week
				case 32: { return "0|0|0|0"; }			//Custom
				case 4: { return "4097|0|0|0"; }		//Month to Date
				case 5: { return "4098|0|0|0"; }		//Previous Permanent Week
				case 6: { return "4099|0|0|0"; }		//This Permanent Week
				case 7: { return "4100|0|0|0"; }		//Last 13 Permanent Weeks
				case 3: { return "8192|0|0|0"; }			//Qtr to Date	
				default: { throw new Exception("Invalid date period code: '" + datecode + "'"); }
			}
		}

		/// <summary>
		/// Gets the minimum record gap for dynamic record queries based on the configuration's ShowTime
		/// </summary>
		public static TimeSpan MinimumRecordGap(DRANERELCfg cfg)
		{
			// Any value other than 0 or 1 falls through to the ten-millisecond gap.
			switch (cfg.GetInt(CfgItem.showtime))
			{
				case 0: { return new TimeSpan(0, 1, 0); }           //One minute
				case 1: { return new TimeSpan(0, 0, 1); }           //One second
				case 2:
				default: { return new TimeSpan(0, 0, 0, 0, 10); }   //Ten milliseconds
			}
		}

		/// <summary>
		/// Returns in lo and hi the previous-day window that contains dtime, searching back from
		/// yesterday.
		/// </summary>
		internal static void CalcPreviousDayFromData(DRANERELCfg cfg, out string lo, out string hi, string dtime)
		{
			DateTime data_value = DRANERELStrings.StrToDate(dtime);

			DateTime prevday = DateTime.Now.AddDays(-1);
			DateTime first = new DateTime(prevday.Year, prevday.Month, prevday.Day, 0, 0, 0, 0, DateTimeKind.Unspecified);
			DateTime last = new DateTime(prevday.Year, prevday.Month, prevday.Day, 23, 59, 59, 999);
			int minutes_from_12am = cfg.GetInt(CfgItem.periodoffset);
			first = first.AddMinutes(minutes_from_12am);
			last = last.AddMinutes(minutes_from_12am);
			//If period offset is more than 12 hours, then the period falls within two days
			//E.g. Period Offset = 23:30 || Start: 4/2/2015 23:30:00.000 && Stop: 4/3/2015 23:29:59.999
			if (minutes_from_12am >= 720)
			{
				first = first.AddDays(-1);
				last = last.AddDays(-1);
			}

			// Yesterday's window is the result when dtime falls in none of the searched windows,
			// including when it lies after yesterday's window.
			lo = DRANERELStrings.DateToStr(first).Substring(0, 16);
			hi = DRANERELStrings.DateToStr(last).Substring(0, 16);

			// Checks yesterday's window and the nine before it, the same span UpdateDates writes;
			// a dtime in the window three days earlier matches at day = 3.
			for (int day = 0; day < 10; day++)
			{
				if (first <= data_value && data_value <= last)
				{
					lo = DRANERELStrings.DateToStr(first).Substring(0, 16);
					hi = DRANERELStrings.DateToStr(last).Substring(0, 16);
					return;
				}

				first = first.AddDays(-1);
				last = last.AddDays(-1);
			}
		}
	}

	/// <summary>
	/// Holds the objects a logged-in session needs; Login builds it only after all checks pass.
	/// </summary>
	public class DRANERELMain
	{
		public readonly ICommandArgParser	commandargs;
		public readonly IDBInformation		dbinfo;
		public readonly IPathInformation	pathinfo;
		public readonly IWorkstationSettings workstation;

		/// <summary>
		/// Each read creates a new LegacyFilterManager over the current ado and cfg.
		/// </summary>
		public JalleRio.Retrieval.IFilterManager filter
		{
			get { return new JalleRio.Retrieval.LegacyFilterManager(ado, cfg); }
		}

		public readonly DRANERELCfg				cfg = null;
        public readonly DRANERELSystem			sys = null;
        public readonly HSIADO				ado = null;
        public readonly DRANERELUser				user = null;
        public readonly HSIHIL				hil = null;
		public readonly StatLabels			statlabels = null;

        /// <summary>
        /// Uses one settings object for all four settings interfaces; the casts throw if it lacks
        /// any of them.
        /// </summary>
        public DRANERELMain(HSIADO ado, DRANERELCfg cfg, DRANERELUser user, DRANERELSystem sys, HSIHIL hil, ISettingsProvider settings, StatLabels statlabels)
            : this(ado, cfg, user, sys, hil, (ICommandArgParser)settings, (IDBInformation)settings, (IPathInformation)settings, (IWorkstationSettings)settings, statlabels) { }

        public DRANERELMain(HSIADO ado, DRANERELCfg cfg, DRANERELUser user, DRANERELSystem sys, HSIHIL hil, ICommandArgParser commandargs, IDBInformation dbinfo, IPathInformation pathinfo, IWorkstationSettings workstation, StatLabels statlabels)
        {
			this.cfg			= cfg;
			this.sys			= sys;
			this.ado			= ado;
			this.user			= user;
			this.hil			= hil;
			this.statlabels		= statlabels;
			this.commandargs	= commandargs;
			this.dbinfo			= dbinfo;
			this.pathinfo		= pathinfo;
			this.workstation	= workstation;
        }

		/// <summary>
		/// Levels 1 and 2 come from the configuration, level 4 from the user record and level -1
		/// from Portal; any other level gives an empty string.
		/// </summary>
		public string Password(int level)
		{
			if (level == 1) return cfg.GetStr(CfgItem.password1).Trim();
			if (level == 2) return cfg.GetStr(CfgItem.password2).Trim();
			if (level == 4) return user.UserValue(UserItem.password).Trim();
			if (level == -1) return (string) Portal.PortalMethod(PortalType.STR_BD1, "46526", new object[1]);

			return string.Empty;
		}

        /// <summary>
        /// Strips every leading dash, so "--Silent" becomes "Silent", and drops null or empty
        /// entries. A lone "-" is stripped only after the emptiness check, so it is kept as an
        /// empty string.
        /// </summary>
        public static string[] RemoveDashes(string[] args)
        {
            List<string> retargs = new List<string>();

            foreach (string arg in args)
            {
                if (string.IsNullOrEmpty(arg)) continue;

                string s = arg;
                while (s.IndexOf("-") == 0)
                {
                    s = s.Substring(1);
                }

                retargs.Add(s);
            }

            return retargs.ToArray();
        }

        /// <summary>
        /// When configID is null, its slot in the array is null and RemoveDashes drops it.
        /// </summary>
        public static DRANERELMain Login(string dbconn, string username, string password, int? configID, out string error)
        {
            return Login(new string[]
                {
                    "UserName=" + username,
                    "pwd=" + password,
                    "ConnectString=" + dbconn,
                    "Silent",
                    configID == null ? null : ("ConfigID=" + configID.Value)
                }, out error);
        }

        /// <summary>
        /// Normalizes the arguments by removing any beginning dashes.
        /// logOn, when given, is asked for the user when the arguments and settings do not log in
        /// by themselves; it returns false when the user cancels, and Login then returns null with
        /// an empty error.
        /// </summary>
        public static DRANERELMain Login(string[] args, out string error, Func<DRANERELUser, DRANERELSettings, bool> logOn = null)
        {
            // The caller's arguments come first, followed by the process's own command-line
            // arguments without the executable name.
            args = RemoveDashes(args.Concat(Environment.GetCommandLineArgs().Skip(1)).ToArray<string>()); // Normalize the arguments

            DRANERELSettings settings = new DRANERELSettings(args);

            if (settings.HasError())
            {
                error = settings.ErrorMessage();
                return null;
            }

            // The connection is created from the same settings object before any table check, so
            // connection errors are reported ahead of missing tables.
            HSIADO ado = new HSIADO(settings as IDBInformation);

            if (ado.HasError())
            {
                error = ado.ErrorMessage(false);
                return null;
            }

            string config_table = settings.ConfigTableName;
            string user_table   = settings.UCTableName;
            
            // Both tables are checked so that one message can list every missing table.
            List<string> missing = new List<string>();
            
			if (!ado.TableExists(config_table))
				missing.Add(config_table);

			if (!ado.TableExists(user_table))
				missing.Add(user_table);

            if (missing.Count > 0)
            {
                error = DRANERELStrings.MissingTablesMessage(missing);
                return null;
            }

			DRANERELUser usr = new DRANERELUser(ado, settings as ICommandArgParser, settings as IDBInformation, settings as IWorkstationSettings);

			if (usr.State() == LoginStatus.Error)
			{
				error = usr.ErrorMessage();
				return null;
			}

			// When the user needs an interactive login and no logOn is given, the state stays
			// NeedsUI and the next check fails with LoginFailed.
			if (usr.State() == LoginStatus.NeedsUI && logOn != null && !logOn(usr, settings))
			{
				error = string.Empty;
				return null;
			}

			if (usr.State() != LoginStatus.OK)
			{
				error = Properties.Resources.LoginFailed;
				return null;
			}
			
			// The user must be logged in by this point, since the configuration is chosen by the
			// user's cfg value and the HSIHIL by the user's role.
			DRANERELSystem  sys = new DRANERELSystem(ado, config_table);
			HSIHIL	   hil = new HSIHIL(new JalleRio.Retrieval.ConfigDBStorage(ado, settings as IDBInformation), usr.RoleID);
			DRANERELCfg     cfg = new DRANERELCfg(ado, usr.UserValue(UserItem.cfg), settings as IDBInformation, settings as IPathInformation);

			if (cfg.BadPassword())
			{
				error = DRANERELStrings.GetResourceString(Properties.Resources.CorruptPasswordForCfg, cfg.GetStr(CfgItem.name));
				return null;
			}

			// SetCFG runs before StatLabels is created, which takes both ado and cfg.
			ado.SetCFG(cfg);
			
            StatLabels statlabels = new StatLabels(ado, cfg, new JalleRio.Retrieval.ConfigDBStorage(ado, settings as IDBInformation));

			// The last login is saved only after every check has passed.
			usr.SaveLastLogin();

			// A null error means success; each failure path returns null together with a message.
			error = null;
			return new DRANERELMain(ado, cfg, usr, sys, hil, settings as ISettingsProvider, statlabels);
        }
	}
}
