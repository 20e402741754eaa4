using System;

using JalleRio.Scripting.Interfaces;
namespace JalleRio.Scripting.Display
{
    public enum DEFieldType
    {
        TextBox,
        TextBoxDropDown,
        DropDown,
        ListSelector,
        Numeric,
        DateTime,
        CheckBox,
        RadioBtn,
        Display
    }
}
