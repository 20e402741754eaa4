namespace JalleRio.Scripting.Display.Charts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Heavy guts of the code to generate the right click menu for the charts.
    /// </summary>
    public class ChartRightClickGenerator
    {
        /// <summary>
        /// Factory to create the context menu for the given chart.
        /// </summary>
        public static ContextMenu CreateRightClickMenu(SelroVo.ChartView host, ChartDescriptor descriptor)
        {
            var menu = new ChartContextMenu(host, descriptor);

            menu.AddSendTo();

            menu.AddItemDivider();

            menu.AddPrint();
            menu.AddPrintSetup();
            menu.AddPrintPreview();

            return menu;
        }
    }

    /// <summary>
    /// Context menu for the chart collection.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.ContextMenu" />
    public class ChartContextMenu : ContextMenu
    {
        private readonly SelroVo.ChartView host;
        private readonly ChartExport export;

        public ChartContextMenu(SelroVo.ChartView host, ChartDescriptor descriptor)
        {
            this.host = host;
            this.export = new ChartExport(host, descriptor);
        }

        /// <summary>
        /// Adds a divider to the items.
        /// </summary>
        public void AddItemDivider()
        {
            MenuItems.Add("-");
        }

        /// <summary>
        /// Adds the send to family of buttons.
        /// </summary>
        public void AddSendTo()
        {
            // The Send To parent takes no right and no click action, so it always shows, even when
            // all three of its subitems are hidden.
            AddItem("Send To", null, null,
                new[]
                {
                    CreateItem("Word", () => { export.SendToWord(); }, HILType.spc_chart_tools),
                    CreateItem("PowerPoint", () => { export.SendToPowerPoint(); }, HILType.spc_chart_tools),
                    CreateItem("Clipboard", () => { export.SendToClipboard(); }, HILType.spc_retrieval)
                });
        }

        /// <summary>
        /// Adds the print setup button to the list.
        /// </summary>
        public void AddPrintSetup()
        {
            AddItem("Print Setup...", () => { export.PrintSetup(); }, HILType.spc_chart_tools);
        }

        /// <summary>
        /// Adds the print button to the list.
        /// </summary>
        public void AddPrint()
        {
            AddItem("Print...", () => { export.Print(); }, HILType.spc_chart_tools);
        }

        /// <summary>
        /// Adds the print preview button to the list.
        /// </summary>
        public void AddPrintPreview()
        {
            AddItem("Print Preview...", () => { export.PrintPreview(); }, HILType.spc_chart_tools);
        }

        /// <summary>
        /// Passing a null checkhil leaves the item visible and clickable for everyone.
        /// </summary>
        private void AddItem(string text, Action onclick, HILType? checkhil = null, IEnumerable<MenuItem> subitems = null)
        {
            MenuItems.Add(CreateItem(text, onclick, checkhil, subitems));
        }

        public void AddItem(MenuItem item)
        {
            MenuItems.Add(item);
        }

        private MenuItem CreateItem(string text, Action onclick, HILType? checkhil = null, IEnumerable<MenuItem> subitems = null)
        {
            MenuItem item = new MenuItem(text);
            // Rights are checked again on every click, not only when the item is built. A hidden
            // item's action still runs only after HILWin.Passed succeeds.
            item.Click += new EventHandler((sender, e) =>
            {
                if (checkhil != null && HILWin.Passed((HILType)checkhil) == false)
                {
                    return;
                }
                onclick?.Invoke();
            });
            // Visibility is set once, when the menu is built. A later change to the user's rights
            // does not change it until the menu is built again.
            item.Visible = (checkhil == null || Main.HIL().Visible((HILType)checkhil));
            if (subitems != null)
            {
                // A subitem must not already belong to another menu before it is added here.
                item.MenuItems.AddRange(subitems.ToArray());
            }

            return item;
        }
    }
}
