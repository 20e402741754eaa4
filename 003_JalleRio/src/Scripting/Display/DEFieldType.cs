using System;

namespace JalleRio.Scripting.Display
{
    public enum DEFieldType
    {
        TextBox,
        TextBoxDropDown,
        // Same number as DropDown; listed first so that ToString() gives "DropDown".
        Dropdown,
        DropDown = Dropdown,
        ListSelector,
        Numeric,
        DateTime,
        CheckBox,
        RadioBtn,
        Display,
        /// <summary>
        /// Restricted drop-down (003 FormDescriptor) and the field types of the dialogs (004).
        /// </summary>
        DropDownRestricted,
        String,
        dropdown_field,
        Text,
        LocalDropdown,
        DateTimePicker,
        HyperLink,
        Text_Block
    }
}
