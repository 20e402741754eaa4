/*
 * Loads the designs of one DesignType from storage into a list model and lets the user pick one,
 * with no editor or debugger involved. The only outcome is the close event: true once a design is
 * chosen, or false after the selection has been cleared on cancel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace JalleRio.Scripting.Design.Models
{
    public class DesignSelectorModel
    {
        private DesignListModel _designList;

        private ICommand _onSelect;
        private ICommand _onCancel;

        private HSIMain _main;
        private DesignType _dtype;

        public DesignSelectorModel( DesignType dtype, HSIMain main )
        {
            _main = main;
            _dtype = dtype;

            var ol = new ObservableCollection<DesignItemModel>( LoadDesignList());
            this._designList = new DesignListModel(ol);

            // These commands have no CanExecute, so they stay enabled; Select does nothing without
            // a current design, and Cancel clears the selection before raising false.
            _onCancel = new RelayCommand(() => { CurrentDesign = null; OnCloseRequested?.Invoke(false); });
            _onSelect = new RelayCommand(() => { if (CurrentDesign == null) return; OnCloseRequested?.Invoke(true); });
        }

        private IEnumerable<DesignItemModel> LoadDesignList()
        {
            // The false and null arguments match the ones the design manager model uses, so both
            // views list the same designs.
            return ScriptStorage.GetList(_main.ado, _main.cfg, _dtype, false, null).Select(x => DesignItemModel.FromScriptDesign(_main, _dtype, x));
        }

        public DesignListModel DesignList
        {
            get { return _designList; }
        }

        public ICommand OnSelect
        {
            get { return _onSelect; }
        }

        public ICommand OnCancel
        {
            get { return _onCancel; }
        }

        public DesignItemModel CurrentDesign
        {
            get { return DesignList.CurrentItem; }
            set { DesignList.CurrentItem = value; }
        }

        public delegate void OnCloseRequestedHandler( bool itemSelected );

        public event OnCloseRequestedHandler OnCloseRequested;
    }
}
