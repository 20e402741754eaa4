/*
 * Names four login outcomes; Success is zero, the enum's default value.
 */
namespace JalleRio.ActiveDirectory
{
    public enum LoginResult
    {
        Success,
        Failure,
        NoDomain,
        UserLocked
    }
}
