/*
 * Four outcomes of consuming a seat; Success is 0, the default value.
 */
namespace JalleRio
{
    public enum ConsumeSeatResult
    {
        Success,
        LicenseAlreadyConsumed,
        AllLicensesInUse,
        LicenseError
    }
}
