using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// Runtime web page of a script form: opens the container's url, or shows its html when there
    /// is no url. On the way back the page, with what the user entered into its form elements, is
    /// handed to the container so the script can read it (getbrowserresult).
    /// </summary>
    public class BrowserDisplay : UserControl, IContainerDisplay, IContainerEditor
    {
        private BrowserContainer bc;

        public BrowserDisplay()
        {
            InitializeComponent();
        }

        public BrowserDisplay(BrowserContainer bc)
            : this()
        {
            this.bc = bc;

            if (!String.IsNullOrEmpty(bc.url))
                webBrowser.Navigate(bc.url);
            else
                webBrowser.DocumentText = bc.html ?? "";
        }

        #region IContainerDisplay Members

        /// <summary>
        /// Parses the page as it is now. The user's entries live in the page's elements, not in its
        /// markup, so they are copied into the parsed document as the attributes the script reads:
        /// value for inputs, checked for check boxes and radio buttons, selected for options, and
        /// the text of text areas. Without a loaded page the container's own html is parsed.
        /// </summary>
        public void UpdateContainer()
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            HtmlDocument live = webBrowser.Document;
            if (live == null || live.Body == null || live.Body.Parent == null)
            {
                doc.LoadHtml(bc.html ?? "");
            }
            else
            {
                doc.LoadHtml(live.Body.Parent.OuterHtml);

                // Both lists come from the same markup in document order, so the n-th field of one
                // is the n-th field of the other.
                List<HtmlElement> liveFields = live.All.Cast<HtmlElement>().Where(x => IsField(x.TagName)).ToList();
                List<HtmlAgilityPack.HtmlNode> docFields = doc.DocumentNode.Descendants().Where(x => IsField(x.Name)).ToList();
                if (liveFields.Count == docFields.Count)
                {
                    for (int i = 0; i < liveFields.Count; i++)
                        CopyState(liveFields[i], docFields[i], doc);
                }
            }
            BrowserContainer.SetDoc(bc, doc);
        }

        private static bool IsField(string tag)
        {
            tag = tag.ToLowerInvariant();
            return tag == "input" || tag == "select" || tag == "textarea";
        }

        private static void CopyState(HtmlElement element, HtmlAgilityPack.HtmlNode node, HtmlAgilityPack.HtmlDocument doc)
        {
            switch (element.TagName.ToLowerInvariant())
            {
                case "input":
                    string type = (element.GetAttribute("type") ?? "").ToLowerInvariant();
                    if (type == "checkbox" || type == "radio")
                        SetFlag(node, "checked", IsOn(element.GetAttribute("checked")));
                    else
                        node.SetAttributeValue("value", element.GetAttribute("value") ?? "");
                    break;

                case "select":
                    List<HtmlElement> options = element.GetElementsByTagName("option").Cast<HtmlElement>().ToList();
                    List<HtmlAgilityPack.HtmlNode> optionNodes = node.Descendants("option").ToList();
                    if (options.Count == optionNodes.Count)
                    {
                        for (int i = 0; i < options.Count; i++)
                            SetFlag(optionNodes[i], "selected", IsOn(options[i].GetAttribute("selected")));
                    }
                    break;

                case "textarea":
                    node.RemoveAllChildren();
                    node.AppendChild(doc.CreateTextNode(element.InnerText ?? ""));
                    break;
            }
        }

        /// <summary>
        /// The browser reports a boolean state as "True"/"False", or as the attribute's own name.
        /// </summary>
        private static bool IsOn(string state)
        {
            return !String.IsNullOrEmpty(state) && !state.Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        private static void SetFlag(HtmlAgilityPack.HtmlNode node, string name, bool on)
        {
            if (on)
                node.SetAttributeValue(name, name);
            else
                node.Attributes.Remove(name);
        }

        public string GetError()
        {
            return null;
        }

        public BaseContainer DispContainer
        {
            get { return bc; }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private WebBrowser webBrowser;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.Size = new System.Drawing.Size(309, 204);
            this.webBrowser.TabIndex = 0;
            // 
            // BrowserDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.webBrowser);
            this.Name = "BrowserDisplay";
            this.Size = new System.Drawing.Size(309, 204);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
