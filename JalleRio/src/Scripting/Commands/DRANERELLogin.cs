/*
 * Exposes read-only script properties for the current user (name, ID, role, email address and
 * login settings), the active configuration's ID and name, the system email server and port, and
 * the operating-system account name, each re-read from the shared DEState on every access.
 */
using System;

using JalleRio.Scripting.Design;

namespace JalleRio.Scripting.Commands
{
    public class DRANERELLogin : CommandBase
    {
        public DRANERELLogin(DEState state) : base(state)
        {
        }

        public String username => State.User.Name;
        public int userid => State.User.ID;
        public int configid => State.Cfg.ID;
        public String configname => State.Cfg.Name;
        /// <summary>
        /// This is the Windows/OS account running the process, which can differ from the
        /// application user returned by username.
        /// </summary>
        public String computeruser => Environment.UserName;

        public int roleid => State.User.RoleID;
        public String emailaddress => State.User.UserValue(UserItem.email);
        public String emailusername => State.User.UserValue(UserItem.email_login);
        public String emailpassword => State.User.UserValue(UserItem.email_pw);
        public String emailserver => State.Sys.GetStr(SysItem.emailserver);
        public int emailport => State.Sys.GetInt(SysItem.emailport);
    }
}
