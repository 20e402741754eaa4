/*
 * A drop-down suggestion box in WPF. SuggestionBox handles keys and mouse clicks, opens and closes
 * the popup, and writes the chosen entry into its SuggestionBoxModel, while the model keeps the
 * items and builds the shown Collection from them. Opening the popup explicitly sets DoFilter to
 * false so every item is listed. Setting Value turns filtering back on, narrowing the list to
 * items containing the text. Changes to Items or Value also make the control shrink its font so
 * the longest entry fits.
 */
using JalleRio.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace JalleRio.Utilities {
    /// <summary>
    /// Interaction logic for SuggestionBox.xaml
    /// </summary>
    public partial class SuggestionBox : UserControl {
        /// <summary>
        /// Taken from the DataContext. It is null when the context is not a SuggestionBoxModel, and
        /// only UpdateFontSize checks for that.
        /// </summary>
        SuggestionBoxModel model;
        const double maxFontSize = 22, minFontSize = 12;

        public SuggestionBox() {
            InitializeComponent();
        }

        /// <summary>
        /// Opening from the button shows the full unfiltered list. When the popup is already open,
        /// the click is left unhandled.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e) {
            if ( !popUp.IsOpen ) {
                popUp.IsOpen = true;
                model.DoFilter = false;
                e.Handled = true;
            }
        }

        private void Button_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (popUp.IsOpen && e.Key == Key.Escape) {
                popUp.IsOpen = false;
                e.Handled = true;
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            model = e.NewValue as SuggestionBoxModel;
            if ( model != null ) {
                model.PropertyChanged += Model_PropertyChanged;
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if ( e.PropertyName == "Items" || e.PropertyName == "Value" ) {
                UpdateFontSize();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            UpdateFontSize();
            textBox.SelectionStart = textBox.Text.Length;
        }
        
        /// <summary>
        /// Measures the longest of the items and the current value at maxFontSize, then scales the
        /// size by the width ratio, clamped to 12–22. For a text 300 wide in a box 200 wide, the
        /// ratio is 1.5, giving 22 / 1.5 ≈ 14.7. A zero width, as before layout, keeps the maximum.
        /// </summary>
        void UpdateFontSize() {
            if ( model == null ) {
                return;
            }

            string longestText = (model.Items ?? new string[] { }).Concat(new string[] { model.Value })
                .Where(x => !string.IsNullOrEmpty(x))
                .OrderByDescending(x => x.Length)
                .FirstOrDefault();
            if (string.IsNullOrEmpty(longestText)) {
                textBox.FontSize = maxFontSize;
            } else {
                FormattedText formattedText = new FormattedText(
                    longestText,
                    CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    new Typeface(textBox.FontFamily, textBox.FontStyle, textBox.FontWeight, textBox.FontStretch),
                    maxFontSize,
                    Brushes.Black
                );
                double textWidth = formattedText.Width;
                double controlWidth = textBox.ActualWidth;
                if (controlWidth == 0) {
                    textBox.FontSize = maxFontSize;
                } else {
                    double finalSize = maxFontSize;
                    if (controlWidth < textWidth) {
                        double ratio = textWidth / controlWidth;
                        finalSize = Math.Max(minFontSize, Math.Min(finalSize, maxFontSize / ratio));
                    }
                    textBox.FontSize = finalSize;
                }
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e) {
            if ( popUp.IsOpen ) {
                if ( e.Key == Key.Escape ) {
                    popUp.IsOpen = false;
                    e.Handled = true;
                } else if ( e.Key == Key.Down ) {
                    // Down at the last entry is left unhandled, so the key reaches the text box.
                    if ( listBox.Items.Count - 1 > listBox.SelectedIndex ) {
                        listBox.SelectedIndex++;
                        e.Handled = true;
                    }
                } else if ( e.Key == Key.Up ) {
                    if ( listBox.SelectedIndex > 0 ) {
                        listBox.SelectedIndex--;
                        e.Handled = true;
                    }
                } else if ( e.Key == Key.Return || e.Key == Key.Tab ) {
                    // Return or Tab commits the highlighted entry if there is one, and in every
                    // case closes the popup and swallows the key.
                    if ( listBox.SelectedItem != null ) {
                        model.Value = listBox.SelectedItem as string;
                        model.TriggerItemSelected();
                    }
                    popUp.IsOpen = false;
                    e.Handled = true;
                }
            } else {
                // With the popup closed, any key outside the list below reopens it unfiltered, as
                // long as there are entries.
                if ( listBox.Items.Count > 0 ) {
                    Key[] invalidKeys = new[] {
                            Key.Tab, Key.LeftShift, Key.RightShift, Key.LeftCtrl, Key.RightCtrl, Key.CapsLock,
                            Key.Escape, Key.Return, Key.End, Key.Home
                        };
                    if ( !invalidKeys.Contains(e.Key) ) {
                        popUp.IsOpen = true;
                        model.DoFilter = false;
                    }
                }
                // Shift+Tab also raises the previous-control event. The key is not handled, so
                // normal focus movement still runs.
                if ( e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift ) {
                    model.TriggerPreviousControl();
                }
            }
        }
        private void listBox_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            // Finds the ListBoxItem holding the clicked element, and clicks outside an item yield
            // null and are ignored. Picking the limit marker ends up as an empty Value through the
            // Value setter.
            var item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if ( item != null ) {
                model.Value = item.Content as string;
                popUp.IsOpen = false;
                model.TriggerItemSelected();
                textBox.CaretIndex = model.Value.Length;
            }
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e) {
            // Closes the popup once no entries remain to show.
            if ( listBox.Items.Count == 0 ) popUp.IsOpen = false;
        }
    }

    public class SuggestionBoxModel : INotifyPropertyChanged {
		public bool Enabled {
			get => _enabled;
			set {
				_enabled = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Enabled)));
			}
		}

		/// <summary>
		/// Collection holds at most this many items, followed by the limit marker when more match,
		/// so it has up to 101 entries.
		/// </summary>
		private int MaximumItemCount = 100;
        private bool _enabled = true;
		private bool _doFilter;
		public bool DoFilter {
			get => _doFilter;
			set {
				_doFilter = value;
				UpdateCollection();
			}
		}

		/// <summary>
		/// Visible only while Items holds at least one entry.
		/// </summary>
		public Visibility ButtonVisibility {
			get {
				return Items.Cast<string>().Count() > 0
						? Visibility.Visible
						: Visibility.Collapsed;
			}

		}

        private string _value;
		public string Value {
			get => _value;
			set {
				if ( _value != value ) {
					// The limit marker is never stored: choosing it clears the text, and null is
					// kept as an empty string.
					if ( value == DlgStr.SuggestionBoxLimitReached ) {
						_value = "";
					} else {
						_value = value ?? "";
					}
					// Sets the field instead of DoFilter so the collection is rebuilt only once,
					// now filtered by the new value. Unchanged values skip all of this.
					_doFilter = true;
					UpdateCollection();
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
				}
			}
		}

		private List<string> _collection;
		public List<string> Collection {
			get => _collection;
		}

		readonly List<string> _items = new List<string>();
		public IEnumerable<string> Items {
			get => _items;
			set {
				// Copies the given sequence, so later changes to it are not seen, and null just
				// clears the list.
				_items.Clear();
				if ( value != null ) {
					_items.AddRange(value);
				}
				UpdateCollection();
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Items"));
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ButtonVisibility"));
			}
		}

		void UpdateCollection() {
			IEnumerable<string> temp;
			// Filtering is a case-sensitive substring match and is skipped for a blank value. For
			// example, with 250 matches Collection gets the first 100 and the marker.
			if (DoFilter && String.IsNullOrWhiteSpace(Value) == false) {
				temp = Items.Where(x => x.Contains(Value));
			} else {
				temp = Items;
			}
			// A new list is built on each call instead of being edited in place, then announced
			// through Collection.
			_collection = new List<string>();
			foreach ( var item in temp ) {
				if ( _collection.Count == MaximumItemCount ) {
					_collection.Add(DlgStr.SuggestionBoxLimitReached);
					break;
				}
				_collection.Add(item);
			}
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Collection"));
		}

		public event EventHandler OnPreviousControl;
		public event EventHandler OnItemSelected;

		int _maxLength = 500;
		public int MaxLength {
			get => _maxLength;
			set {
				_maxLength = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MaxLength)));
			}
		}

		/// <summary>
		/// Called by the view after an entry is chosen by key or mouse.
		/// </summary>
		public void TriggerItemSelected() {
			OnItemSelected?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Called by the view on Shift+Tab while the popup is closed.
		/// </summary>
		public void TriggerPreviousControl() {
			OnPreviousControl?.Invoke(this, new EventArgs());
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}
}
