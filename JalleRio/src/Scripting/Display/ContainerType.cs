/*
 * Four container kinds; PyConsole is another name for Console's value.
 */
using System;

namespace JalleRio.Scripting.Display
{
    public enum ContainerType
    {
        Field,
        Browser,
        Chart,
        Console,
        PyConsole = Console,
    }
}
