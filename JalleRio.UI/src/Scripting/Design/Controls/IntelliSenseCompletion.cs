/*
 * Bridges a member-suggestion source to AvalonEdit's completion UI for one line of script text.
 * The constructor builds an AutoFillManager from the root objects and turns three resource images
 * into WPF bitmaps. GetCompletion then branches on the last typed character. A '.' produces a list
 * of Completion items, one per member name, with an icon chosen by member kind. A '(' or ','
 * produces a method overload provider, and a ')' asks the caller to close it. When a Completion is
 * picked, Complete writes its name into the document, also replacing one extra leading character
 * for root items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.CodeCompletion;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;

namespace JalleRio.Scripting.Design.Controls
{
    public class CodeCompletionWpf
    {
        AutoFillManager codecompletion;

        /// <summary>
        /// The three icons are built once per instance and are shared by every Completion item that
        /// instance creates, one icon per member kind.
        /// </summary>
        BitmapImage MethodImage;
        BitmapImage PropertyImage;
        BitmapImage IndexerImage;

        public CodeCompletionWpf( List<Tuple<string, Type>> rootObjs)
        {
            codecompletion = new AutoFillManager(rootObjs );

            // Save leaves the stream positioned at its end, so Position is reset to 0 before the
            // BitmapImage reads it. BitmapCacheOption.Default decodes on demand, so the stream
            // stays referenced by the image and is not closed here.
            MemoryStream mImageMethod = new MemoryStream();
            JalleRio.Properties.Resources.Method.Save(mImageMethod, System.Drawing.Imaging.ImageFormat.Png);
            mImageMethod.Position = 0;
            MethodImage = new BitmapImage();
            MethodImage.BeginInit();
            MethodImage.StreamSource = mImageMethod;
            MethodImage.CacheOption = BitmapCacheOption.Default;
            MethodImage.EndInit();

            MemoryStream mImageProperty = new MemoryStream();
            JalleRio.Properties.Resources.Property.Save(mImageProperty, System.Drawing.Imaging.ImageFormat.Png);
            mImageProperty.Position = 0;
            PropertyImage = new BitmapImage();
            PropertyImage.BeginInit();
            PropertyImage.StreamSource = mImageProperty;
            PropertyImage.CacheOption = BitmapCacheOption.Default;
            PropertyImage.EndInit();

            MemoryStream mImageIndexer = new MemoryStream();
            JalleRio.Properties.Resources.Indexer.Save(mImageIndexer, System.Drawing.Imaging.ImageFormat.Png);
            mImageIndexer.Position = 0;
            IndexerImage = new BitmapImage();
            IndexerImage.BeginInit();
            IndexerImage.StreamSource = mImageIndexer;
            IndexerImage.CacheOption = BitmapCacheOption.Default;
            IndexerImage.EndInit();
        }

        /// <summary>
        /// Builds the completion list, overload provider or close request for the text typed so far on a line.
        /// </summary>
        public CodeCompletionResult GetCompletion( string lineText )
        {
            // An empty line yields null, and so does a '.' with no suggestions; every other path
            // returns a non-null result.
            if (lineText.Length == 0)
                return null;
                
            char lastChar = lineText.Last();

            // For any last character other than '.', '(', ',' or ')', this result is returned with
            // only its defaults, which include an empty CompletionData list.
            CodeCompletionResult retval = new CodeCompletionResult();
            if (lastChar == '.')
            {
                IEnumerable<CommandDocumentation> cis = codecompletion.GetSuggestions(lineText);
                if (cis == null)
                    return null;

                // use the first record and set the total overload count
                cis = cis.GroupBy(x => x.Name).Select(g =>
                {
                    // Overloads share a Name, so each group keeps its first record and stores how
                    // many records it hides: three "Add" entries become one with OverloadCount 2.
                    // The Select is lazy, so OverloadCount is actually written while the foreach
                    // below enumerates it.
                    if (g.Count() > 1)
                        g.First().OverloadCount = g.Count() - 1;
                    return g.First();
                });

                var retlist = new List<ICSharpCode.AvalonEdit.CodeCompletion.ICompletionData>();
                foreach (var ci in cis)
                {
                    ImageSourceConverter c = new ImageSourceConverter();

                    ImageSource commandImage;

                    // Member kinds other than Method, Property and Indexer get no icon.
                    switch (ci.CmdType)
                    {
                        case CommandDocumentation.CommandType.Method:
                            commandImage = MethodImage;
                            break;
                        case CommandDocumentation.CommandType.Property:
                            commandImage = PropertyImage;
                            break;
                        case CommandDocumentation.CommandType.Indexer:
                            commandImage = IndexerImage;
                            break;
                        default:
                            commandImage = null;
                            break;
                    }

                    // The signature and description become the item's tooltip content, and IsRoot
                    // decides how much text Complete replaces.
                    retlist.Add(new Completion(ci.Name, ci.SignatureString(), ci.Description, ci.IsRoot, commandImage));
                }

                retval.CompletionData = retlist;
            }
            else if (lastChar == '(' || lastChar == ',')
            {
                // The suggestions are indexed here, so the result supports Count and [0]. A null
                // or empty result, or a first entry that is not a method, leaves OverloadProvider
                // null.
                var commands = codecompletion.GetSuggestions(lineText);

                //overloading not supported for explicit casts
                if (commands != null && commands.Count > 0 && commands[0].CmdType == CommandDocumentation.CommandType.Method)
                    retval.OverloadProvider = new MethodOverloadProvider(commands);
            }
            else if( lastChar == ')' )
            {
                // A closing parenthesis only requests that any open overload popup be closed; no
                // list is built.
                retval.RequestCloseOverloadProvider = true;
            }

            return retval;
        }
    }

    /// <summary>
    /// Carries the outcome of one GetCompletion call; the caller acts on whichever fields were set.
    /// </summary>
    public class CodeCompletionResult
    {
        public List<ICompletionData> CompletionData = new List<ICompletionData>();
        public ICompletionData SuggestedCompletionDataItem = null;
        public IOverloadProvider OverloadProvider = null;
        public bool RequestCloseOverloadProvider = false;
        public int TriggerWordLength = 0;
        public string TriggerWord;
    }

    /// <summary>
    /// Main Completion class
    /// </summary>
    public class Completion : ICompletionData
    {
        /// <summary>
        /// When true, Complete widens the replaced span by one character to the left.
        /// </summary>
        bool _isRoot;

        public Completion( string commandName, string methodSignature, string description, bool isRoot, ImageSource image)
        {
            _isRoot = isRoot;

            Text = commandName;

            // The description shown beside the list is a TextBlock holding the signature in bold,
            // a line break, then the description text, with long lines wrapping.
            TextBlock st = new TextBlock();

            st.Inlines.Add(new Bold(new Run(methodSignature)));
            st.Inlines.Add(new Run("\r\n"));
            st.Inlines.Add(new Run(description));
            st.TextWrapping = TextWrapping.WrapWithOverflow;

            Description = st;
            _image = image;
        }

        ImageSource _image;

        public ImageSource Image
        {
            get
            {
                return _image;
            }
        }

        /// <summary>
        /// The text that gets put into the document
        /// </summary>
        public string Text
        {
            get;
            private set;
        }

        public object Content
        {
            get { return this.Text; }
        }

        public object Description
        {
            get;
            private set;
        }

        /// <summary>
        /// Every item reports the same priority, so none is ranked above another when AvalonEdit
        /// picks among matches.
        /// </summary>
        public double Priority
        {
            get { return 1.0; }
        }


        /// <summary>
        /// AvalonEdit calls this when the user picks the item; the segment's text is swapped for
        /// Text.
        /// </summary>
        public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            int offset = completionSegment.Offset;
            int length = completionSegment.Length;

            // Root items also consume the character just before the segment, so offset 10, length
            // 3 becomes offset 9, length 4. When the list opened right after a typed '.', that
            // character is the dot.
            if (_isRoot)
            {
                offset--;
                length++;
            }

            textArea.Document.Replace(offset, length, this.Text);
        }
    }
}
