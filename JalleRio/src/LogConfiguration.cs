/*
 * Builds and installs an NLog configuration from command-line style arguments. Init(string[])
 * normalizes the arguments, reads a logger-name filter and a minimum level from logfilter= and
 * loglevel= tokens, and lets logdbqueries override both. It then calls the second Init. That Init
 * always adds a debugger target and may add console and file targets, each with a rule using the
 * same name pattern and level. Assigning LogManager.Configuration replaces any earlier setup, and
 * Debug records whether the level is Debug.
 */
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;


namespace JalleRio
{
	public static class LogConfiguration
	{
		public static void Init(string[] args, bool consoleMode = false)
		{
			// Each token is lower-cased and trimmed, and every hyphen is removed, so
			// "--LogLevel=Info " becomes "loglevel=info". Null or blank entries are dropped.
			var trimmedArgs = args.Select(x => x?.ToLower().Trim())
				.Where(x => !string.IsNullOrEmpty(x))
				.Select(x => x.Replace("-", ""))
				.ToArray();

			var logFilterPattern = GetLogFilterPattern(trimmedArgs);
			var logLevel = GetLogLevel(trimmedArgs);

			//special case database log
			if (trimmedArgs.Contains("logdbqueries"))
			{
				// The logdbqueries flag wins over any logfilter or loglevel token: only loggers
				// matching "db" are logged, at Debug.
				logFilterPattern = "db";
				logLevel = LogLevel.Debug;
			}

			// The argument-driven path always writes the file log.
			bool doFileLog = true;
			Init(logLevel, logFilterPattern, consoleMode, doFileLog);
		}

		public static void Init(LogLevel logLevel, string namePattern, bool consoleMode, bool doFileLog)
		{
			// Debug is true only for exactly LogLevel.Debug, so Trace gives false.
			Debug = logLevel == LogLevel.Debug;
			var logconfig = new LoggingConfiguration();

			var troubleDebuggerTarget = new DebuggerTarget { Layout = (Layout)"${longdate}|${level}|${logger}|${message} ${exception:format=tostring}", Name = "debug" };
			logconfig.AddTarget(troubleDebuggerTarget);
			// A rule logs at logLevel and above for loggers whose names match namePattern, which
			// may be "*".
			var rule1 = new LoggingRule(namePattern, logLevel, troubleDebuggerTarget);
			logconfig.LoggingRules.Add(rule1);

			if (consoleMode)
			{
				var troubleConsoleTarget = new ConsoleTarget { Layout = (Layout)"${longdate}|${level}|${logger}|${message} ${exception:format=tostring}", Name = "debug" };
				logconfig.AddTarget(troubleConsoleTarget);
				var rule1a = new LoggingRule(namePattern, logLevel, troubleConsoleTarget);
				logconfig.LoggingRules.Add(rule1a);
			}

			if (doFileLog)
			{
				var logFile = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Belsavel_Systems"), "logging"), "diagnostics.log");
				// DeleteOldFileOnStartup makes each run start a fresh diagnostics.log.
				var fileTarget = new FileTarget { Layout = (Layout)"${longdate}|${level}|${logger}|${message} ${exception:format=tostring}", Name = "file", DeleteOldFileOnStartup = true, FileName = logFile };
				logconfig.AddTarget(fileTarget);
				var rule2 = new LoggingRule(namePattern, logLevel, fileTarget);
				logconfig.LoggingRules.Add(rule2);
			}

			LogManager.Configuration = logconfig;
		}

		private static string GetLogFilterPattern(string[] args)
		{
			// Regex.Match searches anywhere inside the token and \w+ stops at the first non-word
			// character. The first matching token is used.
			var found = args.Select(x => Regex.Match(x, @"logfilter=(\w+)"))
				.Where(x => x.Success)
				.FirstOrDefault();

			// With no logfilter token, "*" matches every logger.
			return found != null ? found.Groups[1].Value : "*";
		}

		private static LogLevel GetLogLevel(string[] args)
		{
			var found = args.Select(x => Regex.Match(x, @"loglevel=(\w+)"))
				.Where(x => x.Success)
				.FirstOrDefault();

			// A missing token gives null here, and it falls to the default of Warn, as does any
			// unknown value.
			switch (found?.Groups[1].Value)
			{
				case "debug":  return LogLevel.Debug;
				case "info":   return LogLevel.Info;
				case "warn":   return LogLevel.Warn;
				case "error":  return LogLevel.Error;
				default:       return LogLevel.Warn;
			}
		}


		public static bool Debug { get; private set; }
	}
}
