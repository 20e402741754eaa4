/*
 * Shows the design items as a WPF collection view with search by name or content, a chosen sort
 * order and a current-item selection. It takes the collection's default view, attaches a filter
 * and sort, and listens to each item's property changes, so any change sorts and filters the view
 * again. Item subscriptions follow the view's collection changes. Item breakpoint notices are
 * raised again from the list, so consumers need not watch each item. Selection works by design
 * name over the filtered view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace JalleRio.Scripting.Design.Models
{
    public class DesignListModel : INotifyPropertyChanged
    {
        ICollectionView _scriptList;
        DesignListSortMode _sortMode;
        string _searchText = "";
        bool _selectionEnabled = true;
        bool _searchContent = false;

        public DesignListModel(ObservableCollection<DesignItemModel> scriptlist)
        {
            // GetDefaultView returns the view shared by every binding to this same collection, so
            // the filter, sort and current item set here apply to those bindings too.
            _scriptList = CollectionViewSource.GetDefaultView(scriptlist);
            // Items present before construction are hooked here; items added later are hooked in
            // _scriptList_CollectionChanged.
            foreach (var item in scriptlist)
                item.PropertyChanged += DesignListModel_PropertyChanged;
            _scriptList.CollectionChanged += _scriptList_CollectionChanged;

            _scriptList.Filter = filterDesign;
    
            SortMode = DesignListSortMode.NameAscending;
        }

        public IEnumerable<string> AllDesignNames
        {
            // Reads the source collection, so the names include items hidden by the search filter
            // and are not sorted.
            get => ((IEnumerable<DesignItemModel>)_scriptList.SourceCollection).Select(x => x.Name);
        }

        private void _scriptList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Unhooks removed items and hooks added ones, so only items in the list can trigger
            // refreshes.
            if(e.OldItems != null)
                foreach (var item in e.OldItems)
                    ((INotifyPropertyChanged)item).PropertyChanged -= DesignListModel_PropertyChanged;
            if(e.NewItems != null)
                foreach (var item in e.NewItems)
                    ((INotifyPropertyChanged)item).PropertyChanged += DesignListModel_PropertyChanged;
        }

        private void DesignListModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any item change refreshes the whole view, because a save updates LastEditor and
            // LastEditDate, and either one can be the sort key.
            _scriptList.Refresh();

            //fire event from this object in case consumers care about it
            //this is done so they don't have to hook up the script items too
            if (e.PropertyName == "Breakpoints")
                OnPropertyChanged("Breakpoints");
        }

        public DesignItemModel CurrentItem
        {
            get
            {
                return (DesignItemModel)_scriptList.CurrentItem;
            }
            set
            {
                _scriptList.MoveCurrentTo(value);
            }
        }
        public void SetCurrentItem(ScriptDesign design)
        {
            SetCurrentItem(design?.Name);
        }
        public void SetCurrentItem(string designName)
        {
            // Null or empty clears the selection; a name that is not found leaves the current
            // selection unchanged.
            if (string.IsNullOrEmpty(designName))
            {
                _scriptList.MoveCurrentTo(null);
                return;
            }
            // Enumerating the view yields only items that pass the filter, so a hidden design
            // cannot be selected. Reading ScriptDesign on each compared item may load its full
            // content, and the search stops at the first match.
            var list = _scriptList.Cast<DesignItemModel>();
            var itemToSelect = list.Where(x => x.ScriptDesign.Name == designName).FirstOrDefault();
            if (itemToSelect != null)
                _scriptList.MoveCurrentTo(itemToSelect);
        }

        public DesignItemModel CalculateCurrentItem(ScriptDesign design)
        {
            return CalculateCurrentItem(design?.Name);
        }
        /// <summary>
        /// Does the same lookup as SetCurrentItem but returns the match, or null, without moving
        /// the selection.
        /// </summary>
        private DesignItemModel CalculateCurrentItem(string designName)
        {
            if (string.IsNullOrEmpty(designName))
            {
                return null;
            }
            var list = _scriptList.Cast<DesignItemModel>();
            var itemToSelect = list.Where(x => x.ScriptDesign.Name == designName).FirstOrDefault();
            return itemToSelect;
        }

        public ICollectionView CollectionView
        {
            get
            {
                return _scriptList;
            }
        }

        public enum DesignListSortMode { NameAscending, NameDescending, LastEditDateAscending, LastEditDateDescending, LastEditorAscending, LastEditorDescending };

        public DesignListSortMode SortMode
        {
            get
            {
                return _sortMode;
            }
            set
            {
                // Exactly one sort description is kept. Its string must match a property name on
                // DesignItemModel, such as Name or LastEditDate, for the view to sort by it.
                _scriptList.SortDescriptions.Clear();
                switch (value)
                {
                    case DesignListSortMode.NameAscending:
                        _scriptList.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                        break;
                    case DesignListSortMode.NameDescending:
                        _scriptList.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Descending));
                        break;
                    case DesignListSortMode.LastEditDateAscending:
                        _scriptList.SortDescriptions.Add(new SortDescription("LastEditDate", ListSortDirection.Ascending));
                        break;
                    case DesignListSortMode.LastEditDateDescending:
                        _scriptList.SortDescriptions.Add(new SortDescription("LastEditDate", ListSortDirection.Descending));
                        break;
                    case DesignListSortMode.LastEditorAscending:
                        _scriptList.SortDescriptions.Add(new SortDescription("LastEditor", ListSortDirection.Ascending));
                        break;
                    case DesignListSortMode.LastEditorDescending:
                        _scriptList.SortDescriptions.Add(new SortDescription("LastEditor", ListSortDirection.Descending));
                        break;
                }
                _scriptList.Refresh();
                _sortMode = value;
            }
        }
        public bool Enabled
        {
            get
            {
                return _selectionEnabled;
            }
            set
            {
                _selectionEnabled = value;
                OnPropertyChanged("Enabled");
            }
        }
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
                _scriptList.Refresh();
            }

        }
        public bool SearchContent
        {
            get
            {
                return _searchContent;
            }
            set
            {
                _searchContent = value;
                _scriptList.Refresh();
            }
        }

        private string searchTextLower
        {
            get {
                // Lowercased and trimmed on every read, so filterDesign computes it again for each
                // item it checks.
                return this.SearchText.ToLower().Trim();
            }
        }

        private bool filterDesign(object item)
        {
            // The search ignores case and surrounding spaces, so a query of only spaces shows
            // every item. For example, "  Pump " becomes "pump" and matches a design named
            // "MainPump".
            if (string.IsNullOrEmpty(searchTextLower))
            {
                return true;
            }
            var design = item as DesignItemModel;
            if(design == null)
            {
                return false;
            }

            // A content search reads ContentCode, which regenerates the code and may load each
            // item's full design from storage on every refresh.
            if(this.SearchContent)
            {
                return design.ContentCode.ToLower().Contains(searchTextLower);
            }
            else
            {
                //default search by name only
                return design.Name.ToLower().Contains(searchTextLower);
            }

        }


        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
    }
}
