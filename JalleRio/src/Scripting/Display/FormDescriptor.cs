/*
 * Models a form as plain data. A FormDescriptor holds panes, buttons and window placement, and
 * each pane holds containers placed on a row and column grid. Containers are fields, browsers,
 * consoles or charts, and each one fixes its ContainerType in the constructor, so a consumer can
 * tell them apart before casting. Newtonsoft attributes shape the JSON: Tabs is written as
 * "Panes", and ButtonClicked and the browser's parsed document are left out.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalleRio.Scripting.Display {
    public class FormDescriptor {
        /// <summary>
        /// Both lists start empty, so callers can add panes and buttons without null checks.
        /// </summary>
        public FormDescriptor() {
            this.Tabs = new List<FormPane>();
            Buttons = new List<DEButton>();
        }

        public bool IsPopout { get; set; }

        public string Caption { get; set; }

        public bool WaitForInput { get; set; }

        public int XPos { get; set; }

        public int YPos { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }

        /// <summary>
        /// Serialized under the name Panes, so JSON readers see that key rather than Tabs.
        /// </summary>
        [JsonProperty(PropertyName = "Panes")]
        public List<FormPane> Tabs { get; internal set; }

        /// <summary>
        /// Left out of JSON, so the serializer neither writes nor reads it.
        /// </summary>
        [JsonIgnore]
        public int ButtonClicked { get; set; }

        public List<DEButton> Buttons { get;private set; }
    }

    public class FormPane {
        public FormPane() {
            Containers = new List<BaseContainer>();
        }

        public List<BaseContainer> Containers { get; private set; }

        public string Text { get; set; }
    }

    public abstract class BaseContainer {
        /// <summary>
        /// Every container starts at row 0, column 0 with a 1 by 1 span. Callers set the position
        /// and size afterwards.
        /// </summary>
        protected BaseContainer(ContainerType type) {
            Type = type;
            column = 0;
            row = 0;
            height = 1;
            width = 1;
        }

        public ContainerType Type { get; private set; }

        public int column { get; set; }

        public int row { get; set; }

        public int width { get; set; }

        public int height { get; set; }
    }

    public class ConsoleContainer : BaseContainer {

        public ConsoleContainer()
            : base(ContainerType.Console) {
        }
    }

    public class BrowserContainer : BaseContainer {

        /// <summary>
        /// url defaults to an empty string and html always starts empty. SetDoc fills html later.
        /// </summary>
        public BrowserContainer(string url = "")
            : base(ContainerType.Browser) {
            this.url = url;
            this.html = "";
        }

        public string url { get; set; }

        public string html { get; set; }

        [JsonIgnore]
        private HtmlAgilityPack.HtmlDocument docResult { get; set; }

        /// <summary>
        /// Stores the parsed document and copies its inner HTML into html. If doc or its root node
        /// is null, docResult is still replaced, but html keeps its earlier value.
        /// </summary>
        public static void SetDoc(BrowserContainer bc,HtmlAgilityPack.HtmlDocument doc) {
            bc.docResult = doc;
            if(doc!=null && doc.DocumentNode!=null) {
                bc.html = doc.DocumentNode.InnerHtml;
            }
        }

        /// <summary>
        /// These static accessors are the only way to reach docResult, which is private and kept
        /// out of JSON.
        /// </summary>
        public static HtmlAgilityPack.HtmlDocument GetDoc(BrowserContainer bc) {
            return bc.docResult;
        }
    }

    public class FieldContainer : BaseContainer {

        public FieldContainer(DEFieldType type)
            : base(ContainerType.Field) {
            Fieldtype = type;
            text = "";
            value = "";
        }

        public string name { get; set; }

        public DEFieldType Fieldtype { get; protected set; }

        public object value { get; set; }

        public object text { get; set; }
    }

    public class TextBoxField : FieldContainer {
        public bool multiline;

        public TextBoxField(bool multiline) : base(DEFieldType.TextBox) {
            this.multiline = multiline;
        }
    }

    public class DropDownField : FieldContainer {

        /// <summary>
        /// restrict chooses between the restricted and the plain drop-down field type.
        /// </summary>
        public DropDownField(IList<object> items, bool restrict)
            : base(restrict ? DEFieldType.DropDownRestricted : DEFieldType.DropDown) {
            this.items = items;
        }

        public IList<object> items { get; set; }
    }

    public class DateTimeField : FieldContainer {

        public DateTimeField()
            : base(DEFieldType.DateTime) {
        }

        public string format { get; set; }

        public string mindate { get; set; }

        public string maxdate { get; set; }
    }
    
    public class ListSelectorField : DropDownField {
        /// <summary>
        /// Passes restrict as true, then overwrites the field type with ListSelector, so the
        /// restricted type does not last on Fieldtype.
        /// </summary>
        public ListSelectorField(IList<object> items, bool multiselect) : base(items,true) {
            Fieldtype = DEFieldType.ListSelector;
            this.multiselect = multiselect;
        }

        public bool multiselect { get; set; }
    }
}
