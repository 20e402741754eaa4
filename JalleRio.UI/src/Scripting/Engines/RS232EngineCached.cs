using System;
using System.Collections.Generic;
using System.Linq;

using JalleRio.Retrieval;

using System.Threading;
using System.Threading.Tasks;
using JalleRio.Scripting.Generation;
using JalleRio.Scripting.Design;

namespace JalleRio.Scripting.Engines
{
    /// <summary>
    /// Keeps one engine alive across readings; each profile is registered once, and port setup runs
    /// once per port so later readings only wait for it.
    /// </summary>
    public class RS232EngineCached : RS232Engine
    {
        Dictionary<string, Registration> profileDict;

        /// <summary>
        /// The registration whose port setup runs on this thread, a pool thread: a message box
        /// opened there kills the process, so its errors are kept for Execute to show.
        /// </summary>
        [ThreadStatic]
        static Registration settingUp;

        public RS232EngineCached(DRANERELMain main, Dictionary<string, object> persistDict) : base(main, persistDict)
        {
            // AutoCleanup is turned off so script state, including the configured port, survives
            // between Execute calls.
            Engine.AutoCleanup = false;

            profileDict = new Dictionary<string, Registration>();

            Reset();
        }

        public void TryRegister(RS232DeviceProfile profile)
        {
            // Duplicate registrations by profile name are ignored.
            if (profileDict.ContainsKey(profile.ProfileName))
                return;

            profileDict.Add(profile.ProfileName, new Registration(profile));
            // Only the first profile on a port starts setup; later profiles on the same port wait
            // on that setup's handle, as the port is already being configured.
            if (profileDict.Where(x => x.Value.profile.PortNumber == profile.PortNumber).Count() <= 1)
            {
                Task.Factory.StartNew(() =>
                    {
                        string code = ActionGenerator.GenSerialSetupCode(profile, includeOpenCheck: true);
                        settingUp = profileDict[profile.ProfileName];
                        try
                        {
                            Engine.Execute(code);
                        }
                        finally
                        {
                            settingUp = null;
                        }

                        profileDict[profile.ProfileName].mre.Set();
                    }
                );
            }
            else
            {
                profileDict[profile.ProfileName].mre = profileDict.Values.First(x => x.profile.PortNumber == profile.PortNumber).mre;
            }
        }

        /// <summary>
        /// Unknown names are silently skipped. WaitOne blocks until this profile's port setup has
        /// finished.
        /// </summary>
        public void Execute(string name, string partno, string descript, int subgroup, string celllabel, Dictionary<string, object> persistDict)
        {
            if (profileDict.ContainsKey(name))
            {
                try
                {
                    Registration reg = profileDict[name];

                    reg.mre.WaitOne();

                    // A failed port setup is shown here, on the caller's thread, and ends the
                    // reading as it ends the debug engine's run.
                    if (reg.setupError != null)
                    {
                        ShowError(reg.setupError);
                        return;
                    }

                    Execute(reg.profile, partno, descript, subgroup, celllabel, false, false, persistDict);
                }
                catch (Exception e)
                {
                    // Rethrown with a message prefix; the original stack and exception type are
                    // not kept.
                    throw new Exception("Failed to execute device profile: " + e.Message);
                }
            }
        }

        protected override void ShowError(string msg)
        {
            if (settingUp != null)
                settingUp.setupError = msg;
            else
                base.ShowError(msg);
        }

        /// <summary>
        /// Reset comes before clearing the dictionary; registrations, with their wait handles, are
        /// dropped and must be registered again.
        /// </summary>
        public void Cleanup()
        {
            Reset();
            profileDict.Clear();
        }

        private class Registration
        {
            public readonly RS232DeviceProfile profile;
            /// <summary>
            /// Starts unsignalled; it is set once the port is ready and never reset. Later profiles
            /// on the port share the first profile's handle.
            /// </summary>
            public ManualResetEvent mre = new ManualResetEvent(false);
            /// <summary>
            /// The error of a failed port setup, shown by each Execute of this profile.
            /// </summary>
            public string setupError;
            public Registration(RS232DeviceProfile profile)
            {
                this.profile = profile;
            }
        }
    }
}
