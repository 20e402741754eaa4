/*
 * A WPF dialog for a DesignSelectorModel, built by CreateWithWinformHost with the same WinForms
 * ownership and keyboard interop as the manager window. Setting DataContext subscribes to the
 * model's close request, whose bool becomes the DialogResult just before the window closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using JalleRio.Scripting.Design.Models;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design {
    public partial class DesignSelectorWindow : Window {
        // Used when attaching to main application
        public static DesignSelectorWindow CreateWithWinformHost(DesignSelectorModel model, System.Windows.Forms.Form owner) {
            DesignSelectorWindow designSelector = new DesignSelectorWindow();
            designSelector.DataContext = model;
            ElementHost.EnableModelessKeyboardInterop(designSelector);

            System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(designSelector);
            // Native WinForms ownership lets CenterOwner place the dialog over the form.
            wih.Owner = owner.Handle;

            designSelector.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return designSelector;
        }

        public DesignSelectorWindow() {
            InitializeComponent();
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            DesignSelectorModel designSelectorModel = DataContext as DesignSelectorModel;

            // Subscribes the new model's close request; this runs on every DataContext change.
            designSelectorModel.OnCloseRequested += DesignSelectorModel_OnCloseRequested;
        }

        private void DesignSelectorModel_OnCloseRequested(bool itemSelected) {
            // The model's flag becomes the ShowDialog result, true when an item was chosen.
            DialogResult = itemSelected;
            Close();
        }
    }
}
