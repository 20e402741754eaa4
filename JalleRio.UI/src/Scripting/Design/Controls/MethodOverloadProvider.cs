using System.Collections.Generic;
using System.ComponentModel;

using ICSharpCode.AvalonEdit.CodeCompletion;

namespace JalleRio.Scripting.Design.Controls
{
    /// <summary>
    /// The overloads of the method being called, shown one at a time: the signature as header and
    /// the description as content.
    /// </summary>
    public class MethodOverloadProvider : IOverloadProvider
    {
        private readonly List<CommandDocumentation> overloads;
        private int selectedIndex;

        /// <summary>
        /// The list is kept as passed in, so later changes the caller makes to it show up here.
        /// </summary>
        public MethodOverloadProvider(List<CommandDocumentation> overloads)
        {
            this.overloads = overloads;
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // The value is stored as given; the header and content index the list with it, so
                // it must stay within 0 to Count - 1. Each derived property is announced because
                // each depends on the index.
                selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
                OnPropertyChanged("CurrentIndexText");
                OnPropertyChanged("CurrentHeader");
                OnPropertyChanged("CurrentContent");
            }
        }

        public int Count
        {
            get { return overloads.Count; }
        }

        public string CurrentIndexText
        {
            // Shown 1-based: index 0 of 3 overloads reads "1 of 3".
            get { return (selectedIndex + 1) + " of " + overloads.Count; }
        }

        public object CurrentHeader
        {
            get { return overloads[selectedIndex].Name + "(" + overloads[selectedIndex].MethodArgumentsSignature() + ")"; }
        }

        public object CurrentContent
        {
            get { return overloads[selectedIndex].Description; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
