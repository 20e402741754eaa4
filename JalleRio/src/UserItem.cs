namespace JalleRio
{
    /// <summary>
    /// Keys of a user's rows in the configuration table (HSITYPE 1). HSIUser stores and reads key.ToString(),
    /// so the member NAMES are the contract: login reads "password", "hil" and "cfg". cfg is 0 and name is 5
    /// (JalleRio.UI ShortRunIndexes reads the user's configuration as (UserItem)0 and the user name as (UserItem)5).
    /// The other spellings the programs use (Password, Role, Config, UserName, ...) have the value of the
    /// stored key. The members are declared in ascending value order and each group is ordered so that
    /// ToString() returns the stored (lower-case) key: neither runtime sorts an ascending list, and
    /// Enum.ToString finds a duplicated value by binary search. Keep the values ascending and check
    /// ToString of every stored key again when adding members.
    /// </summary>
    public enum UserItem
    {
        Config = cfg,
        UD_Login = cfg,
        Code = cfg,
        cfg = 0,
        UserNo = cfg,
        hil = 1,
        Role = hil,
        hsiid = 2,
        UserID = hsiid,
        OperNum = hsiid,
        language = 3,
        password = 4,
        Password = password,
        OperName = name,
        UserName = name,
        Username = name,
        name = 5,
        Curr_Login_Name = name,
        UD_Name = name,
        Login = name,
        Id = name,
        ID = name,
        Acronym = name,
        PriBoard = name,
        ReportChartFooter = name,
        email = 6,
        email_last = 7,
        email_login = 8,
        SMTPName = email_login,
        email_pw = 9,
        SMTPPw = email_pw,
        lastlogin = 10,
        pwd_change = 11,
        ChangePasswordOnLogin = pwd_change,
        pwd_date = 12,
        pwd_period = 13,
        pwd_previous1 = 14,
        PreviousPassword1 = pwd_previous1,
        pwd_previous2 = 15,
        PreviousPassword2 = pwd_previous2,
        pwd_previous3 = 16,
        PreviousPassword3 = pwd_previous3,
        reserved = 17,
        activedirlink = 18,
        AuditAltUI = at_altgrid,
        at_altgrid = 19,
        AuditColsUI = at_dispcoll,
        at_dispcoll = 20,
        web_dash_cht = 21,
        web_dash_dt = 22,
        web_dms_cht = 23,
        web_dms_dt = 24,
        web_spc_cht = 25,
        web_spc_de = 26,
        web_spc_dt = 27,
        /// <summary>
        /// Further user keys of the dialogs (JalleRio.UI), stored under their own names.
        /// </summary>
        TITLE = 100,
        uID = 101,
        AppName = 102,
        Initials = 103,
        Init = 104,
        AuditFilter1 = 105,
        AuditFilter2 = 106,
        AuditFilter3 = 107,
        AuditFilter4 = 108,
        AuditFilter5 = 109,
        AuditFilter6 = 110,
        AuditFilter7 = 111,
        AuditFilter8 = 112,
        AuditFilter9 = 113,
        AUTHUSERINFO = 114
    }
}
