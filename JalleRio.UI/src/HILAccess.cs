namespace JalleRio
{
    /// <summary>
    /// Access levels compared with the int that HSIHIL.HILLevel returns, so they carry the
    /// HILLevel numbers: LEVEL1 and LEVEL2 ask for the level 1 or level 2 password, BLOCK asks for
    /// the login password (Main.Password(4)) and ADMIN is full access. PLC is a level of its own,
    /// outside the HILLevel numbers, that only eodSensorCal accepts.
    /// </summary>
    public static class HILAccess
    {
        public const int LEVEL1 = (int)HILLevel.Level1Password;
        public const int LEVEL2 = (int)HILLevel.Level2Password;
        public const int ADMIN = (int)HILLevel.FullAccess;
        public const int BLOCK = (int)HILLevel.LoginPassword;
        public const int PLC = 6;
    }
}
