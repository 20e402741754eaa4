/*
 * Wraps one script design for the editor: it loads the full content on demand, tracks unsaved
 * changes, and puts lock changes and saves behind a permission callback. Callers supply three
 * delegates: one fetches the full design, one stores it, and one decides whether the user may
 * touch locked items. FromScriptDesign builds all three against script storage. The item counts as
 * changed when the current design, serialized, differs from a snapshot taken at load or save.
 * Because of this, reading Dirty, ScriptDesign or ContentCode can first load the full design.
 */
using JalleRio.Scripting.Generation;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace JalleRio.Scripting.Design.Models
{
    public class DesignItemModel : INotifyPropertyChanged
    {
        readonly Func<ScriptDesign> _getContent;
        readonly Action<DesignItemModel> _doSave;
        readonly Func<bool> _tryLock;
        bool _dirty = false;
        ScriptDesign _design;
        /// <summary>
        /// Holds breakpoint line numbers; any add, remove or reset is raised again as a property
        /// change from this model.
        /// </summary>
        ObservableCollection<int> _breakpoints = new ObservableCollection<int>();
        String _origContent;
        public bool Deleted;

        public DesignItemModel(ScriptDesign design, Func<ScriptDesign> getContent, Action<DesignItemModel> doSave, Func<bool> tryLock)
        {
            _design = design;
            _getContent = getContent;
            _doSave = doSave;
            _tryLock = tryLock;

            _breakpoints.CollectionChanged += _breakpoints_CollectionChanged;
        }

        void _breakpoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Breakpoints");
        }

        public bool IsGen1
        {
            get {
                return ScriptDesign.Version == ScriptDesign.DesignVersion.Gen1;
            }

        }

        public bool Locked
        {
            get
            {
                return _design.Metadata.Locked;
            }
            set
            {
                // The lock flag changes only when the callback allows it; after a refusal both the
                // flag and Dirty stay as they were.
                if (_tryLock())
                {
                    this._design.Metadata.Locked = value;
                    this.Dirty = true;
                }
            }
        }

        public string ContentCode
        {
            get
            {
                // Code is regenerated from the design on every read, which first loads the full
                // content if only metadata is held.
                return ScriptGenerator.Generate(this.ScriptDesign);
            }
            set
            {
                if (IsGen1)
                    throw new InvalidOperationException("Code cannot be directly edited for generation 1 designs");

                // The code lives in the first action of the first stage. Dirty is set only when
                // the text actually differs, so binding the same text again does not mark the item
                // as changed.
                if(((CustomCode)this.ScriptDesign.Stages[0].Actions[0]).Code != value)
                {
                    this.Dirty = true;
                }

                ((CustomCode)this.ScriptDesign.Stages[0].Actions[0]).Code = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<int> BreakPoints
        {
            get
            {
                return _breakpoints;
            }

        }

        public bool Dirty
        {
            get {
                // Dirty is sticky: once the serialized design differs from the snapshot, it stays
                // true until Save or LoadScript clears it, even if the edit is undone. Before any
                // load or save the snapshot is null, so only explicit sets count.
                checkIfContentChanged();
                return _dirty;
            }
            set {
                this._dirty = value;
            }
        }

        public DateTime LastEditDate
        {
            get => _design?.Metadata.LastEdit ?? DateTime.MinValue;
        }

        public string LastEditor
        {
            get => _design?.Metadata.LastEditor ?? "";
        }

        public string Name
        {
            get => _design?.Name;
        }

        public ScriptDesign ScriptDesign
        {
            get
            {
                LoadScript();
                return _design;
            }
        }

        public static DesignItemModel FromScriptDesign(HSIMain main, DesignType dType, ScriptDesign design)
        {
            Func<bool> tryLock = () => {
                if (HILWin.Passed(HILType.ScriptsAdmin))
                {
                    return true;
                }
                else
                {
                    HSIMsg.Show("You don't have rights to lock or unlock items, or edit locked items");
                    return false;
                }
            };

            // The fetch delegate reloads the design by name. The save delegate stores it, then
            // stamps the edit time and the current user and announces both, so the list model can
            // sort again.
            return new DesignItemModel(design, () => ScriptStorage.Get(main.ado, main.cfg, dType, design.Name), (model) =>
            {
                logger.Info($"Ready to write script design '{model.Name}' to database");
                logger.Debug("Script content: \r\n" + model.ContentCode);

                ScriptStorage.Store(main.ado, main.cfg, main.user.Name, model.ScriptDesign, dType);

                model.ScriptDesign.Metadata.LastEdit = DateTime.Now;
                model.ScriptDesign.Metadata.LastEditor = main.user.Name;

                model.OnPropertyChanged(nameof(LastEditor));
                model.OnPropertyChanged(nameof(LastEditDate));
                
            }, tryLock);
        }

        protected static NLog.Logger logger = NLog.LogManager.GetLogger("python-editor");
        public void Save()
        {
            // An unlocked item saves without a permission check; a locked one saves only if
            // tryLock passes.
            if (!this.Locked || _tryLock())
            {
                _doSave(this);
                // The snapshot is taken after _doSave, so metadata written by the save callback
                // becomes part of the baseline and does not make the item look changed.
                _origContent = HSIStrings.SerializeObject(_design);
                this.Dirty = false;
            }
            else
            {
                logger.Info("Save did not occur because script is locked.");
            }
        }

        public void LoadScript(bool force = false)
        {
            // Loads when only metadata is held or when forced. A forced reload replaces the design
            // and discards unsaved edits.
            if (_design.MetaDataOnly | force)
            {
                _design = _getContent();
                _origContent = HSIStrings.SerializeObject(_design);
                this.Dirty = false;
            }
        }

        public override string ToString()
        {
            return "Design: " + ScriptDesign?.Name;
        }

        void OnPropertyChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        void checkIfContentChanged()
        {
            if(_origContent != null && _origContent != HSIStrings.SerializeObject(this.ScriptDesign))
            {
                this.Dirty = true;
            }
        }
    }
}
