/*
 * Code-behind that turns user input into changes on the DesignListModel in DataContext.
 * Column-header clicks set its sort mode, the search menu item sets its SearchContent flag, and
 * the F key moves focus to the search box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JalleRio.Scripting.Design.Controls
{
    using JalleRio.Scripting.Design.Models;

    /// <summary>
    /// Interaction logic for DesignList.xaml
    /// </summary>
    public partial class DesignList : UserControl
    {
        private FontAwesome.WPF.ImageAwesome bogus = null;

        public DesignList()
        {
            InitializeComponent();
        }

        private void LabelColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            DesignListModel ctx = this.DataContext as DesignListModel;

            // Clicking Name toggles between ascending and descending; from any other sort mode it
            // starts ascending.
            if (ctx.SortMode == DesignListModel.DesignListSortMode.NameAscending)
            {
                ctx.SortMode = DesignListModel.DesignListSortMode.NameDescending;
            }
            else
            {
                ctx.SortMode = DesignListModel.DesignListSortMode.NameAscending;
            }
        }


        private void LastEditColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            DesignListModel ctx = this.DataContext as DesignListModel;

            // Last-edit sorting starts descending from any other mode and flips to ascending on a
            // second click.
            if (ctx.SortMode == DesignListModel.DesignListSortMode.LastEditDateDescending)
            {
                ctx.SortMode = DesignListModel.DesignListSortMode.LastEditDateAscending;
            }
            else
            {
                ctx.SortMode = DesignListModel.DesignListSortMode.LastEditDateDescending;
            }
        }

        private void LastEditorColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            DesignListModel ctx = this.DataContext as DesignListModel;

            // Last-editor sorting starts ascending and flips to descending on a second click.
            if (ctx.SortMode == DesignListModel.DesignListSortMode.LastEditorAscending)
            {
                ctx.SortMode = DesignListModel.DesignListSortMode.LastEditorDescending;
            }
            else
            {
                ctx.SortMode = DesignListModel.DesignListSortMode.LastEditorAscending;
            }
        }

        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            searchContextMenu.IsOpen = true;
        }

        private void SearchContent_Checked(object sender, RoutedEventArgs e)
        {
            DesignListModel ctx = this.DataContext as DesignListModel;

            // Copies the menu item's check state, so the flag follows whatever state the item is
            // in when this runs.
            ctx.SearchContent = searchContentItem.IsChecked;
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Handled stops the key routing further; once the search box has focus, F is typed as
            // normal text.
            if (e.Key == Key.F && !searchBox.IsFocused)
            {
                searchBox.Focus();
                e.Handled = true;
            }
        }

    }
}
