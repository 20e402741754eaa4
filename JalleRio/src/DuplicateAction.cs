/*
 * Four ways to handle a duplicate, numbered 1 to 4; 0 names none.
 */
namespace JalleRio
{
    public enum DuplicateAction
    {
        Skip = 1,
        Increment = 2,
        Replace = 3,
        Return = 4
    }
}
