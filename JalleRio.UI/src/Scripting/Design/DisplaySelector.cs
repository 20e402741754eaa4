/*
 * A selector dialog typed on ContainerType that offers two empty container kinds, field and
 * browser. Each kind has a 64 by 64 icon, a short label and a long description. AddItems ties
 * together each item's image index, text and tag, and GetLongDesc maps a tag back to its
 * description.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Scripting.Design;
using System.Drawing.Imaging;
using JalleRio.Scripting.Display;

namespace JalleRio.Scripting.Design {
    /// <summary>
    /// The dialog that lets the user choose which type of empty control they want.
    /// </summary>
    public class DisplaySelector : SelectorForm<ContainerType> {
        public DisplaySelector() {
            this.Text = DlgStr.ControlSelector;
            this.instructLbl.Text = DlgStr.SelectFormControl;
            AddItems();
        }

        protected override string GetLongDesc(ContainerType tag) {
            switch (tag) {
                case ContainerType.Field:
                    return ScriptStr.FieldContainerLongDesc;
                case ContainerType.Browser:
                    return ScriptStr.BrowserContainerLongDesc;
                default:
                    // Any ContainerType without a case throws, so each item added in AddItems
                    // needs a matching case here.
                    throw new NotImplementedException("There is not long description for this container");
            }
        }

        protected void AddItems() {
            ImageList list = new ImageList();
            // Every icon is scaled into a 64 by 64 large image.
            list.ImageSize = new Size(64, 64);
            list.Images.Add(ScriptStr.entry);
            list.Images.Add(ScriptStr.INet);

            actionView.LargeImageList = list;

            // Image index 0 is the first image added (entry) and index 1 the second (INet), so add
            // order and these indexes must agree.
            ListViewItem newItem = new ListViewItem(ScriptStr.FieldContainerShortDesc, 0);
            // The Tag holds the ContainerType this item stands for.
            newItem.Tag = ContainerType.Field;
            actionView.Items.Add(newItem);

            newItem = new ListViewItem(ScriptStr.BrowserContainerShortDesc, 1);
            newItem.Tag = ContainerType.Browser;
            actionView.Items.Add(newItem);
        }


    }
}
