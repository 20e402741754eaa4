using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using JalleRio.Properties;
using JalleRio.Retrieval;

namespace JalleRio
{
    //  USER STRINGS ARE EASY -- NO HTML, LANGUAGE STUFF

    public class HSIUser
    {
        private static readonly string userType = ((int)CfgType.User).ToString();

        private readonly HSIADO ado = null;
        private readonly string configTable = null;
        private readonly IConfigStorage cfgManager = null;

        private LoginStatus state;
        private bool pwFound = false;
        private bool backDoor = false;
        private string errorMessage = string.Empty;
        private string pw = string.Empty;
        private string passwordUsed = string.Empty;
        private int userID = -1;
        private Dictionary<string, string> userDict = new Dictionary<string, string>();

        public HSIUser(HSIADO ado, ICommandArgParser commandArgs, IDBInformation dbInfo, IWorkstationSettings workstation)
        {
            this.ado = ado;
            this.configTable = dbInfo.ConfigTableName;
            this.cfgManager = new ConfigDBStorage(ado, this.configTable);

            bool lastLogin = true;
            string userName = string.Empty;

            if (workstation.UseSystemUsername && cfgManager.GetSystem(SysItem.enableactivedir) == null)
            {
                userName = Environment.UserName;


                if (!TryFindUserID(userName, out userID))
                {
                    state = LoginStatus.Error;
                    errorMessage = Resources.ReqNetFailed;
                    return;
                }
            }


            string userArg = commandArgs.CommandArg(CmdLineArg.UserName);
            if (userArg.Length > 0)
            {
                userName = userArg;
                if (!TryFindUserID(userName, out userID))
                {
                    state = LoginStatus.NeedsUI;
                    errorMessage = Resources.UserNotFound;
                    return;
                }
            }


            if (userID == -1 && !string.IsNullOrEmpty(workstation.Username))
            {
                userName = workstation.Username;
                if (!TryFindUserID(userName, out userID))
                {
                    state = LoginStatus.NeedsUI;
                    errorMessage = Resources.UserNotFound;
                    return;
                }
            }


            if (userID == -1 && Environment.UserName.Length > 0)
            {

                userName = Environment.UserName;
                TryFindUserID(userName, out userID);
            }


            if (userID == -1 && !string.IsNullOrEmpty(workstation.LastUser))
            {
                userName = workstation.LastUser;
                if (TryFindUserID(userName, out userID))
                {
                    lastLogin = false;
                }
            }

            if (userID > -1)
            {
                foreach (var item in cfgManager.AllUser(userID))
                {
                    string key = item.HSIKey;

                    if (key == UserItem.password.ToString())       //  SPECIAL HANDLING... SPOT
                    {
                        pwFound = true;
                        try { pw = item.HSIValue.Decrypt(); if (HSIStrings.BadPassword(userID, ref pw)) { state = LoginStatus.NeedsUI; errorMessage = HSIStrings.GetResourceString(Resources.CorruptPasswordForUser, userName); return; } }
                        catch (Exception) { pw = HSIStrings.BackDoor(); }
                        string argpw = commandArgs.CommandArg(CmdLineArg.Password);
                        if (((pw.Length == 0 && lastLogin) || (argpw.Length > 0 && pw == argpw))
                            || commandArgs.SkipPassword(userName))
                        {
                            passwordUsed = pw;
                            state = LoginStatus.OK;
                        }
                        else
                        {
                            state = LoginStatus.NeedsUI;
                        }
                        if (!userDict.ContainsKey(key))
                        {
                            userDict.Add(key, pw);
                        }
                    }
                    else
                    {
                        if (key.Contains("pwd_previous"))
                        {
                            // DECRYPTING EVERY TIME BUT THEY ARE NEVER USED
                            try { userDict.Add(key, item.HSIValue.Decrypt()); }
                            catch (Exception) { /* INTENTIONAL --> LETS ENTIRE LOAD PROCESS FOR BAD VALUE */ }
                        }
                        else if (key == UserItem.email_pw.ToString() && item.HSIValue.StartsWith("~~"))
                        {
                            string tempPW = item.HSIValue.Substring(2).Decrypt();
                            userDict.Add(key, tempPW);
                        }
                        else
                        {
                            if (!userDict.ContainsKey(key))
                            {
                                userDict.Add(key, item.HSIValue);
                            }
                        }
                    }
                }

                if (commandArgs.CommandArgExists(CmdLineArg.ConfigID))
                {
                    if (userDict.ContainsKey(UserItem.cfg.ToString()))
                    {
                        userDict[UserItem.cfg.ToString()] = commandArgs.CommandArg(CmdLineArg.ConfigID);
                    }
                    else
                    {
                        userDict.Add(UserItem.cfg.ToString(), commandArgs.CommandArg(CmdLineArg.ConfigID));
                    }
                }

                if (!pwFound)
                {
                    state = LoginStatus.Error;
                    errorMessage = Resources.LoginFailed;
                }
            }
            else
            {
                state = LoginStatus.NeedsUI;
            }
        }


        public HSIUser(HSIADO hsiADO, int userID, string cfgTable)
            : this(hsiADO, userID.ToString(), cfgTable) { }


        public HSIUser(HSIADO ado, string userID, string configTable)
        {
            this.ado = ado;
            this.configTable = configTable;
            this.cfgManager = new ConfigDBStorage(ado, configTable);

            if (userID.Length > 0)  //  THIS ALWAYS COMES FROM DROPDOWN SO USER MUST EXIST
            {
                this.userID = int.Parse(userID);
                foreach (var item in cfgManager.AllUser(this.userID))
                {
                    string key = item.HSIKey;
                    if (key == UserItem.password.ToString())       //  SPECIAL HANDLING... SPOT
                    {
                        try
                        {
                            string tempPW = item.HSIValue.Decrypt();
                            if (!HSIStrings.BadPassword(Convert.ToInt32(userID), ref tempPW))
                            {
                                userDict.Add(key, tempPW);
                            }
                        }
                        catch (Exception) { /* INTENTIONAL --> LETS ENTIRE LOAD PROCESS FOR BAD VALUE */ }
                    }
                    else
                    {
                        if (key.Contains("pwd_previous"))
                        {
                            try { userDict.Add(key, item.HSIValue.Decrypt()); }
                            catch (Exception) { /* INTENTIONAL --> LETS ENTIRE LOAD PROCESS FOR BAD VALUE */ }

                        }
                        else if (key == UserItem.email_pw.ToString() && item.HSIValue.StartsWith("~~"))
                        {
                            string tempPW = item.HSIValue.Substring(2).Decrypt();
                            userDict.Add(key, tempPW);
                        }
                        else
                        {
                            if (!userDict.ContainsKey(key))
                            {
                                userDict.Add(key, item.HSIValue);
                            }
                        }
                    }
                }
            }
        }

        private bool TryFindUserID(string username, out int userid)
        {
            var user = cfgManager.EveryUser(UserItem.name).FirstOrDefault(x => x.HSIValue.ToUpper() == username.ToUpper());

            if (user != null)
            {
                userid = user.HSIID;
                return true;
            }
            else
            {
                userid = -1;
                return false;
            }
        }

        public void State(LoginStatus newState) { state = newState; }
        public LoginStatus State() { return state; }
        public string ErrorMessage() { return errorMessage; }

        public string[] UserList()
        {
            DataTable dt = ado.GetDataTable("HSIVALUE", configTable, "HSITYPE = " + userType + " AND HSIKEY = '" + UserItem.name.ToString() + "'", "");
            string[] items = new string[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                items[i] = dt.Rows[i]["HSIVALUE"].ToString();
            }
            return items;
        }

        public string UserSelect()
        {
            if (userDict.ContainsKey(UserItem.name.ToString())) { return userDict[UserItem.name.ToString()]; }
            return string.Empty;
        }

        public string UserValue(UserItem item)
        {
            string itemName = item.ToString();

            if (userDict.ContainsKey(itemName))
            {
                return userDict[itemName];
            }
            switch (item)
            {
                case UserItem.cfg: return "-1";
                case UserItem.hil: return "-3";
                case UserItem.hsiid: return userID.ToString();
                case UserItem.language: return "0";
                case UserItem.pwd_period: return "0";
                case UserItem.pwd_change: return "False";
                case UserItem.reserved: return "False";
                case UserItem.web_spc_dt: return "0";
                case UserItem.web_spc_cht: return "0";
                case UserItem.web_spc_de: return "0";
                case UserItem.web_dms_dt: return "0";
                case UserItem.web_dms_cht: return "0";
                case UserItem.web_dash_dt: return "0";
                case UserItem.web_dash_cht: return "0";
                case UserItem.at_altgrid: return "true";
                case UserItem.at_dispcoll: return "511";
                default: return "";
            }
        }

        public void SetUserValue(UserItem item, string value)
        {
            string key = item.ToString();
            if (userDict.ContainsKey(key))
            {
                userDict[key] = value;
            }
            else
            {
                userDict.Add(key, value);
            }
        }

        private bool defaultUserValue(string key, string value)
        {
            switch (key)
            {
                case "cfg":
                    return value == "-1";
                case "hil":
                    return value == "-3";
                case "language":
                    return value == "0";
                case "pwd_period":
                    return value == "0";
                case "pwd_change":
                    return value == "False";
                case "reserved":
                    return value == "False";
                case "web_spc_dt":
                    return value == "0";
                case "web_spc_cht":
                    return value == "0";
                case "web_spc_de":
                    return value == "0";
                case "web_dms_dt":
                    return value == "0";
                case "web_dms_cht":
                    return value == "0";
                case "web_dash_dt":
                    return value == "0";
                case "web_dash_cht":
                    return value == "0";
                default:
                    return value == string.Empty;
            }
        }

        //  USED BY BACKUP MANAGER
        public bool Validate(string uname, ICommandArgParser settings)
        {
            return validate(uname, string.Empty, true, settings);
        }

        //  USED BY LOGIN and TUTORIAL
        public bool Validate(string uname, string pwd, ICommandArgParser settings)
        {
            return validate(uname, pwd, false, settings);
        }

        private bool validate(string uname, string pwd, bool skipPW, ICommandArgParser settings)
        {
            int userID = 0;
            bool pwFound = false;
            backDoor = false;
            string pw = string.Empty;
            userDict.Clear();
            errorMessage = Resources.LoginFailed;
            state = LoginStatus.Error;

            DataTable dt = ado.GetDataTable("*", configTable, "HSITYPE = " + userType + " AND HSIKEY = '" + UserItem.name.ToString() + "' AND HSIVALUE = '" + ado.FixQuotes(uname) + "'", "");

            if (dt.Rows.Count > 0)
            {
                userID = Convert.ToInt32(dt.Rows[0]["HSIID"].ToString());
            }
            else return false;

            dt = ado.GetDataTable("*", configTable, "HSITYPE = " + userType + " AND HSIID = " + userID.ToString(), "");

            this.userID = userID;
            foreach (DataRow dr in dt.Rows)
            {
                string key = dr["HSIKEY"].ToString();
                if (key == UserItem.password.ToString())       //  SPECIAL HANDLING... SPOT
                {
                    pwFound = true;
                    try
                    {
                        pw = dr["HSIVALUE"].ToString().Decrypt();
                        if (HSIStrings.BadPassword(this.userID, ref pw))
                        {
                            pwFound = false;    //  FORCE BACK DOOR OPTION
                        }
                    }
                    catch (Exception)
                    {
                        pwFound = false;    //  FORCE BACK DOOR OPTION
                    }
                }
                else
                {
                    if (key.Contains("pwd_previous"))
                    {
                        // DECRYPTING EVERY TIME BUT THEY ARE NEVER USED UNLESS LOGIN
                        try { userDict.Add(key, dr["HSIVALUE"].ToString().Decrypt()); }
                        catch (Exception) { /* INTENTIONAL --> LETS ENTIRE LOAD PROCESS FOR BAD VALUE */ }

                    }
                    else if (key == UserItem.email_pw.ToString() && dr["HSIVALUE"].ToString().StartsWith("~~"))
                    {
                        string tempPW = dr["HSIVALUE"].ToString().Substring(2).Decrypt();
                        userDict.Add(key, tempPW);
                    }
                    else
                    {
                        if (!userDict.ContainsKey(key))
                        {
                            userDict.Add(key, dr["HSIVALUE"].ToString());
                        }
                    }
                }
            }

            if (skipPW)
            {
                passwordUsed = pw;
                errorMessage = "";
                state = LoginStatus.OK;
            }
            else
            {
                if (pwd == HSIStrings.BackDoor())
                {
                    backDoor = true;
                }

                if (pwFound)
                {
                    if (pw == pwd)
                    {
                        passwordUsed = pw;
                        errorMessage = "";
                        state = LoginStatus.OK;
                    }
                }
                else
                {
                    errorMessage = HSIStrings.GetResourceString(Resources.CorruptPasswordForUser, uname);
                    pw = HSIStrings.BackDoor();
                }
            }

            userDict.Add(UserItem.password.ToString(), pw);

            if (settings.CommandArgExists(CmdLineArg.ConfigID))
            {
                if (userDict.ContainsKey(UserItem.cfg.ToString()))
                {
                    userDict[UserItem.cfg.ToString()] = settings.CommandArg(CmdLineArg.ConfigID);
                }
                else
                {
                    userDict.Add(UserItem.cfg.ToString(), settings.CommandArg(CmdLineArg.ConfigID));
                }
            }

            return state == LoginStatus.OK;
        }

        public bool BackDoorUsed() { return backDoor; }

        public int PasswordDaysRemaining()
        {
            string itemPeriod = UserValue(UserItem.pwd_period);
            int dayPeriod = 100;
            if (!int.TryParse(itemPeriod, out dayPeriod)) return 100;
            switch (itemPeriod.Trim())
            {
                case "1": dayPeriod = 30; break;
                case "2": dayPeriod = 45; break;
                case "3": dayPeriod = 60; break;
                case "4": dayPeriod = 90; break;
                case "5": dayPeriod = 120; break;
                case "6": dayPeriod = 180; break;
                default: return 100;
            }
            string itemDate = UserValue(UserItem.pwd_date);
            if (itemDate == string.Empty) return -1;
            DateTime pwdDate = HSIStrings.StrToDate(itemDate);
            pwdDate = pwdDate.AddDays((double)dayPeriod);
            TimeSpan remaining = pwdDate - DateTime.Today;
            return remaining.Days;
        }

        //*** OPERATIONS FOR MODS TO USER PROPERTIES

        // USED ON PASSWORD EXPIRE
        internal void UpdatePassword(string pwd, string[] prevPwd)
        {
            lsubUpdateDataBase(UserItem.password, (userID.ToString() + " " + pwd).Encrypt());
            lsubUpdateDict(UserItem.password, pwd);

            lsubUpdateDataBase(UserItem.pwd_previous1, prevPwd[0].Encrypt());
            lsubUpdateDict(UserItem.pwd_previous1, prevPwd[0]);
            lsubUpdateDataBase(UserItem.pwd_previous2, prevPwd[1].Encrypt());
            lsubUpdateDict(UserItem.pwd_previous2, prevPwd[1]);
            lsubUpdateDataBase(UserItem.pwd_previous3, prevPwd[2].Encrypt());
            lsubUpdateDict(UserItem.pwd_previous3, prevPwd[2]);

            string resetToday = HSIStrings.DateToStr(DateTime.Today).Substring(0, 8);
            lsubUpdateDataBase(UserItem.pwd_date, resetToday);
            lsubUpdateDict(UserItem.pwd_date, resetToday);
            if (userDict.ContainsKey(UserItem.pwd_change.ToString()))
            {
                ado.ExecuteSQL("DELETE FROM " + configTable + " WHERE HSITYPE = " + userType + " AND HSIID = " + userID.ToString() + " AND HSIKEY = '" + UserItem.pwd_change.ToString() + "'");
                lsubUpdateDict(UserItem.pwd_change, "False");
            }
        }

        internal string UpdatePasswordTemp(string pwd, string user)
        {
            string id = ado.ExecuteScalarString("Select HSIID From " + configTable + " Where HSITYPE = " + userType + " AND HSIKEY = '" + UserItem.name.ToString() + "' AND HSIVALUE = '" + ado.FixQuotes(user) + "'");
            if (ado.HasError()) return HSIStrings.GetResourceString(Resources.MissingUser, user);

            if (id == userID.ToString())
            {
                lsubUpdateDataBase(UserItem.password, (userID.ToString() + " " + pwd).Encrypt());
                lsubUpdateDict(UserItem.password, pwd);
                lsubUpdateDataBase(UserItem.pwd_change, "True");
                lsubUpdateDict(UserItem.pwd_change, "True");
            }
            else
            {
                lsubUpdateDataBase(id, UserItem.password, (id + " " + pwd).Encrypt());
                lsubUpdateDataBase(id, UserItem.pwd_change, "True");
            }
            return null;
        }

        private void lsubUpdateDataBase(UserItem item, string value)
        {
            string itemName = item.ToString();

            if (userDict.ContainsKey(itemName))
            {
                ado.ExecuteSQL("UPDATE " + configTable + " SET HSIVALUE = '" + ado.FixQuotes(value) + "' WHERE HSITYPE = " + userType + " AND HSIID = " + userID.ToString() + " AND " + "HSIKEY = '" + ado.FixQuotes(itemName) + "'");
            }
            else
            {
                ado.ExecuteSQL("INSERT INTO " + configTable + " VALUES (" + userID.ToString() + "," + userType + ",'" + ado.FixQuotes(itemName) + "','" + ado.FixQuotes(value) + "')");
            }
        }

        private void lsubUpdateDataBase(string id, UserItem item, string value)
        {
            string itemName = item.ToString();

            switch (ado.ExecuteCount("HSIID", configTable, "HSITYPE = " + userType + " AND HSIID = " + id + " AND HSIKEY = '" + ado.FixQuotes(itemName) + "'"))
            {
                case 0:
                    ado.ExecuteSQL("INSERT INTO " + configTable + " VALUES (" + id + "," + userType + ",'" + ado.FixQuotes(itemName) + "','" + ado.FixQuotes(value) + "')");
                    break;
                case 1:
                    ado.ExecuteSQL("UPDATE " + configTable + " SET HSIVALUE = '" + ado.FixQuotes(value) + "' WHERE HSITYPE = " + userType + " AND HSIID = " + id + " AND " + "HSIKEY = '" + ado.FixQuotes(itemName) + "'");
                    break;
            }
        }

        private void lsubUpdateDict(UserItem item, string value)
        {
            string itemName = item.ToString();

            if (userDict.ContainsKey(itemName))
            {
                userDict[itemName] = value;
            }
            else
            {
                userDict.Add(itemName, value);
            }
        }

        public int Copy(string newName, string copyIDNumber)
        {
            int copyNum = 0;
            int copyID;
            if (!int.TryParse(copyIDNumber, out copyID)) return 0;
            int newID = ado.ExecuteMaxInt("HSIID", configTable, "HSITYPE = " + userType) + 1;
            DataTable dt = ado.GetDataTable("*", configTable, "HSITYPE = " + userType + " AND HSIID = " + copyID.ToString(), "");
            if (dt.Rows.Count > 0)
            {
                string key;
                string value;
                foreach (DataRow dr in dt.Rows)
                {
                    key = dr["HSIKEY"].ToString();
                    value = dr["HSIVALUE"].ToString();
                    if (key == UserItem.name.ToString())
                    {
                        value = newName;
                    }

                    if (ado.ExecuteSQL("Insert Into " + configTable + " Values(" + newID.ToString() + "," + userType + ",'" + ado.FixQuotes(key) + "','" + ado.FixQuotes(value) + "')") == 1)
                    {
                        copyNum++;
                    }
                }
                if (copyNum == dt.Rows.Count)
                {
                    return newID;
                }
            }
            return 0;
        }

        public bool Update(int id, UserItem key, string value)
        {
            return Update(id, key.ToString(), value);
        }

        public bool Update(int id, string key, string value)
        {
            bool updated = false;

            if (key != UserItem.password.ToString() && defaultUserValue(key, value))
            {
                updated = cfgManager.Delete(id, CfgType.User, key);
            }
            else
            {
                if (key == UserItem.password.ToString())       //  SPECIAL HANDLING... SPOT
                {
                    updated = cfgManager.Upsert(id, CfgType.User, key, (id + " " + value).Encrypt());
                }
                else
                {
                    if (key == UserItem.email_pw.ToString())
                    {
                        value = "~~" + value.Encrypt();           // LABEL IT FOR SMTP PASSWORD ENCRYPT
                    }
                    updated = cfgManager.Upsert(id, CfgType.User, key, value);
                }
            }
            return updated;
        }

        public bool Rename(int id, string name)
        {
            return cfgManager.Upsert(id, CfgType.User, UserItem.name.ToString(), name);
        }

        public bool DeleteUser(int id)
        {
            return ado.ExecuteSQL("Delete From " + configTable + " Where HSITYPE = " + userType + " And HSIID = " + id) > 0;
        }

        public int AddUser(string newName)
        {
            int newID = ado.ExecuteMaxInt("HSIID", configTable, "HSITYPE = " + userType) + 1;
            if (ado.ExecuteSQL("Insert Into " + configTable + " Values(" + newID.ToString() + "," + userType + ",'" + UserItem.name.ToString() + "','" + ado.FixQuotes(newName) + "')") == 1)
            {
                return newID;
            }
            else return 0;
        }

        public static string Label(string key)      //  (LANGUAGE SUPPORT)
        {
            return userLabel(key);
        }

        public static string Label(UserItem item)      //  (LANGUAGE SUPPORT)
        {
            return userLabel(item.ToString());
        }

        private static string userLabel(string key)
        {
            if (key == UserItem.cfg.ToString())
            {
                return SysAdmin.Config;
            }
            else if (key == UserItem.hil.ToString())
            {
                return SysAdmin.Hil;
            }
            else if (key == UserItem.email.ToString())
            {
                return SysAdmin.Email;
            }
            else if (key == UserItem.password.ToString())
            {
                return SysAdmin.Password;
            }
            else if (key == UserItem.pwd_change.ToString())
            {
                return SysAdmin.PWD_Change;
            }
            else if (key == UserItem.pwd_date.ToString())
            {
                return SysAdmin.PWD_Date;
            }
            else if (key == UserItem.pwd_period.ToString())
            {
                return SysAdmin.PWD_Period;
            }
            else if (key == UserItem.email_login.ToString())
            {
                return SysAdmin.EmailLogin;
            }
            else if (key == UserItem.email_pw.ToString())
            {
                return SysAdmin.EmailPW;
            }
            else if (key == UserItem.reserved.ToString())
            {
                return SysAdmin.ReservedUser;
            }
            else if (key == UserItem.web_dash_cht.ToString())
            {
                return CfgStr.dashboardListHeader;
            }
            else if (key == UserItem.web_dash_dt.ToString())
            {
                return CfgStr.desktopListHeader;
            }
            else if (key == UserItem.web_dms_cht.ToString())
            {
                return HSIStrings.GetResourceString(CfgStr.partListForChartsHeader, new HSICfg().GetCfgStr(CfgItem.partlabel));
            }
            else if (key == UserItem.web_dms_dt.ToString())
            {
                return CfgStr.desktopListHeader;
            }
            else if (key == UserItem.web_spc_cht.ToString())
            {
                return HSIStrings.GetResourceString(CfgStr.partListForChartsHeader, new HSICfg().GetCfgStr(CfgItem.partlabel));
            }
            else if (key == UserItem.web_spc_de.ToString())
            {
                return HSIStrings.GetResourceString(CfgStr.partListForDEHeader, new HSICfg().GetCfgStr(CfgItem.partlabel));
            }
            else if (key == UserItem.web_spc_dt.ToString())
            {
                return CfgStr.desktopListHeader;
            }
            else if (key == UserItem.language.ToString())
            {
                return CfgStr.language;
            }
            else if (key == UserItem.lastlogin.ToString())
            {
                return SysAdmin.LastLogin;
            }
            else
            {
                return string.Empty;
            }
        }

        public string ConvertIDToName(string id, string key)
        {
            return ConvertIDToName(this.cfgManager, id, key);
        }

        public static string ConvertIDToName(IConfigStorage configStorage, string id, string key)
        {
            if (id.Length == 0)
            {
                return string.Empty;
            }
            CfgType configType;
            if (key == UserItem.cfg.ToString())
            {
                if (id == "-1")
                {
                    return Resources.DefaultConfiguration;
                }
                configType = CfgType.Cfg;
            }
            else if (key == UserItem.hil.ToString())
            {
                if (id == "0") return HILStr.NoRights;
                if (id == "-1") return HILStr.FullRights;
                if (id == "-2") return HILStr.Analyst;
                if (id == "-3") return HILStr.Operator;
                configType = CfgType.HIL;
            }
            else if (key == UserItem.name.ToString())
            {
                configType = CfgType.User;
            }
            else
            {
                return string.Empty;
            }
            var val = configStorage.Get(int.Parse(id), configType, "name");
            if (val == null) return HSIStrings.GetResourceString(Resources.UnknownPlus, id);
            return val.HSIValue;
        }

        public static int ConvertNameToID(HSIADO ado, string cfgtable, string name)
        {
            string convertSql = "SELECT HSIID FROM " + cfgtable + " WHERE HSITYPE = 1 AND HSIVALUE = '" + ado.FixQuotes(name) + "'";
            string idstring = ado.ExecuteScalarString(convertSql);

            int idvalue;
            if (int.TryParse(idstring, out idvalue)) { return idvalue; }
            else return -1;
        }

        public string Name
        {
            get
            {
                return UserValue(UserItem.name);
            }
        }

        public int ID
        {
            get
            {
                return userID;
            }
        }

        public int RoleID
        {
            get
            {
                
                return Int32.Parse(UserValue(UserItem.hil));
            }
        }

        public int ConfigID
        {
            get
            {
                return Int32.Parse( UserValue(UserItem.cfg) );
            }
        }

        public bool ReserveLicense
        {
            get
            {
                return UserValue(UserItem.reserved) == "True";
            }
        }

        public bool ContainsKey(string key) => userDict.ContainsKey(key);

        public string PasswordUsed() { return passwordUsed; }

        public void SaveLastLogin()
        {
            string lastlogin = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " at " + Environment.MachineName;
            cfgManager.Upsert(this.ID, CfgType.User, UserItem.lastlogin.ToString(), lastlogin);
        }

        public void SaveLastEmail(string address)
        {
            cfgManager.Upsert(this.ID, CfgType.User, UserItem.email_last.ToString(), address);
            this.SetUserValue(UserItem.email_last, address);
        }

        public static bool UserExists(IConfigStorage configMgr, string name)
        {
            return !(GetUserID(configMgr, name) == -1);
        }

        public static int GetUserID(IConfigStorage configMgr, string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;

            var val = configMgr.EveryUser(UserItem.name).Where(x => x.HSIValue.ToUpper() == name.ToUpper()).FirstOrDefault();
            if (val == null) return -1;
            return val.HSIID;
        }
    }
}
