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
        /// Restricted drop-down (JalleRio FormDescriptor).
        /// </summary>
        DropDownRestricted,
        HyperLink,
        /// <summary>
        /// The names the JalleRio.UI displays and designer use for the same field types: a new designer
        /// field (String) and the text box of a script form (Text) are TextBox, the list-only
        /// drop-down (LocalDropdown, dropdown_field) is DropDownRestricted, the date picker is
        /// DateTime and the display text (Text_Block) is Display.
        /// </summary>
        String = TextBox,
        Text = TextBox,
        dropdown_field = DropDownRestricted,
        LocalDropdown = DropDownRestricted,
        DateTimePicker = DateTime,
        Text_Block = Display
    }
}
