/*
 * Names eleven configuration kinds numbered 1 to 11 without gaps; the default value 0 matches no
 * member.
 */
namespace JalleRio
{
    public enum CfgType
    {
        User = 1,
        HIL = 2,
        Cfg = 3,
        System = 4,
        ShortStatSPC = 5,
        ShortStatDMS = 6,
        StatLabelSPC = 7,
        StatLabelDMS = 8,
        SensitivityTest = 9,
        MtbCmdsSPC = 10,
        MtbCmdsDMS = 11
    }
}
