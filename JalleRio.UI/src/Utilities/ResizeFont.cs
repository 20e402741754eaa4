/*
 * Fits a label's text into an area by choosing a bold Microsoft Sans Serif size between a minimum
 * and a maximum. SetupLabel and SetupStaticLabel hook events that call DoResize, which asks
 * NewFontSize for the largest size that fits. NewFontSize can optionally use tryGetBrokenWord to
 * also reject sizes at which a single word wraps.
 */
using NLog;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio.Utilities {
	public class ResizeFont {
		private static readonly Logger log = LogManager.GetCurrentClassLogger();

		public static void SetupLabel(Label label, float minFontSize, float maxFontSize) {
			SetupLabel(label, label, minFontSize, maxFontSize);
		}

		/// <summary>
		/// Resizes once immediately, then again on every text change and on owner size changes. The
		/// doResize flag makes the owner's SizeChanged skip its resize while a text-triggered
		/// resize is running.
		/// </summary>
		public static void SetupLabel(Label label, Control owner, float minFontSize, float maxFontSize, bool tryPreventWordBreak = false) {
			DoResize(label, owner.ClientSize, minFontSize, maxFontSize, tryPreventWordBreak);
			bool doResize = true;
			// never do the resize, if the label changes its text via the resize itself
			label.TextChanged += (s, e) => {
				doResize = false;
				DoResize(label, owner.ClientSize, minFontSize, maxFontSize, tryPreventWordBreak);
				doResize = true;
			};
			owner.SizeChanged += (s, e) => {
				if (doResize) {
					DoResize(label, owner.ClientSize, minFontSize, maxFontSize, tryPreventWordBreak);
				}
			};
		}

		/// <summary>
		/// Uses a fixed size and resizes only on text changes, not at setup.
		/// </summary>
		public static void SetupStaticLabel(Label label, Size availableSize, float minFontSize, float maxFontSize) {
			label.TextChanged += (s, e) => DoResize(label, availableSize, minFontSize, maxFontSize, false);
		}

		public static void DoResize(Label label, Size availableSize, float minFontSize, float maxFontSize, bool tryPreventWordBreak) {
			Font font = new Font("Microsoft Sans Serif", maxFontSize, FontStyle.Bold);
			float newFontSize = NewFontSize(availableSize, font, label.Text, minFontSize, tryPreventWordBreak);
			font = new Font("Microsoft Sans Serif", newFontSize, FontStyle.Bold);
			log.Debug("H: " + availableSize.Height + "W: " + availableSize.Width + "F: " + newFontSize + "T: " + label.Text);
			label.Font = font;
		}

		/// <summary>
		/// Starts at the given font's size and steps down by 0.25 pt until the wrapped text height
		/// fits and, when requested, no word breaks, or until the size is at or below minFontSize.
		/// With a maximum of 20 and a minimum of 12.1, the loop stops at 12, so the result can fall
		/// up to 0.25 below the minimum.
		/// </summary>
		public static float NewFontSize(Size size, Font font, string str, float minFontSize, bool tryPreventWordBreak) {
			var proposedSize = TextRenderer.MeasureText(str, font, size, TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
			string[] words = str.Split(new string[] { " ", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

			while ( true ) {
				int brokenWordIdx = 0;

				if ( font.SizeInPoints <= minFontSize ) {
					break;
				}

				brokenWordIdx = tryPreventWordBreak ? tryGetBrokenWord(words, font, size, brokenWordIdx) : -1;

				if ( brokenWordIdx != -1 || proposedSize.Height > size.Height ) {
					// font is too big. Decrease it and try again.
					float newSize = font.SizeInPoints - 0.25f;
					font = new Font(font.Name, newSize, FontStyle.Bold);
					proposedSize = TextRenderer.MeasureText(str, font, size, TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
				} else {
					// Font is good. Stop looping and return it.
					break;
				}
			}

			return font.SizeInPoints;
		}

		private static int tryGetBrokenWord(string[] words, Font font, Size size, int brokenWordIdx) {
			// One-line height for this font. A word that measures taller than this was wrapped
			// within itself.
			int height = TextRenderer.MeasureText("W", font, size, TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl).Height;

			for ( int i = brokenWordIdx; i < words.Length; ++i ) {
				string word = words[i];
				if ( TextRenderer.MeasureText(word, font, size, TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl).Height > height )
					return i;
			}
			return -1;
		}
	}
}
