/*
 * Builds and shows script-defined forms and dialogs. DisplayCmd collects tabs, buttons and field
 * containers into a FormDescriptor through script calls, then its subclass sends it to a display
 * backend and reads user input back from the reply. The two subclasses differ in how a
 * Display.Request reaches the backend: DisplayCmdAsync sends it and polls for an answer, while
 * DisplayCmdSync calls the backend directly and throws NotSupportedException for forms, popups and
 * message boxes. BrowserParseWrapper reads field values out of a browser container's HTML by name
 * or id, and BuiltInDialogs sends part-number dialog requests through the owning DisplayCmd's
 * SendRequest. Build the form before show or popup and read results afterward, because showing
 * replaces Form with the backend's copy.
 */
namespace JalleRio.Scripting.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using Display;
    using IronPython.Runtime;
    using System.Diagnostics;

    #region DisplayCmd

    public abstract class DisplayCmd : CommandBase
    {
        public BuiltInDialogs dialogs { get; private set; }
        /// <summary>
        /// The form under construction. Every add call changes it, and the async ShowForm replaces
        /// it with the descriptor the display returns, so anything holding the old instance is
        /// stale after showing.
        /// </summary>
        protected FormDescriptor Form { get; set; }

        public DisplayCmd(DEState state)
            : base(state)
        {
            // reset(true) runs first, so the form already has one default tab at index 0, which
            // addcntrl uses when no tab is given.
            reset(true);
            // The dialog helper gets this instance so that its requests go through this command's
            // SendRequest.
            dialogs = new BuiltInDialogs(state, this);
        }

        /// <summary>
        /// Discards the whole form by replacing the descriptor: tabs, buttons, containers, popup
        /// settings and any ButtonClicked from an earlier showing. With addtab true, it adds one
        /// unlabeled tab so that tab index 0 is valid.
        /// </summary>
        public void reset(bool addtab = true)
        {
            Form = new FormDescriptor();
            if (addtab)
            {
                Form.Tabs.Add(new FormPane());
            }
        }
        /// <summary>
        /// The new tab's index is the tab count before the call. For example, after reset(true) the
        /// first addtab creates index 1.
        /// </summary>
        public void addtab(string tablabel)
        {
            FormPane pane = new FormPane();
            pane.Text = tablabel;
            Form.Tabs.Add(pane);
        }
        public void settablabel(int tabindex, string tablabel)
        {
            if (tablabel == null)
            {
                tablabel = "";
            }

            // Indices are zero-based and must name an existing tab. An out-of-range index reports
            // an error instead of throwing, and a null label has already become an empty string.
            if (tabindex < 0 || tabindex >= Form.Tabs.Count)
            {
                WriteError("The tab at the specified index has not been created. Please use addtab().");
            }
            else
            {
                Form.Tabs[tabindex].Text = tablabel;
            }
        }
        public void addbtn(int index, string text)
        {
            // The caller-chosen index is stored with the button, separate from its position in the
            // Buttons list.
            Form.Buttons.Add(new DEButton(index, text));
        }
        public void addcntrl(object control, int tabindex = 0)
        {
            // Takes an untyped object because scripts pass whatever they built. Anything that is
            // not a BaseContainer, null included, is reported and not added.
            BaseContainer control_c = control as BaseContainer;
            if (control_c == null)
            {
                WriteError("You attempted to add an invalid control to the display form.");
                return;
            }
            else if (tabindex < 0 || tabindex >= Form.Tabs.Count)
            {
                WriteError("The tab at the specified index has not been created. Please use addtab().");
                return;
            }

            Form.Tabs[tabindex].Containers.Add(control_c);
        }
        public void showconsole()
        {
            // Discards any form being built and replaces it with a single tab holding a new
            // console, so earlier add calls are lost. It is then shown inline with WaitForInput
            // false.
            reset(true);
            addcntrl(newconsole(), 0);
            Form.IsPopout = false;
            Form.WaitForInput = false;
            ShowForm();
        }

        public void bringtofront()
        {
            WindowHelper.BringProcessToFront(System.Diagnostics.Process.GetCurrentProcess());
        }
        public void bringtofront(string processname)
        {
            if (string.IsNullOrEmpty(processname))
            {
                return;
            }

            // When several processes share the name, only the first one returned by
            // GetProcessesByName is brought forward.
            Process[] procs = Process.GetProcessesByName(processname);
            if (procs.Length > 0)
            {
                WindowHelper.BringProcessToFront(procs[0]);
            }
            else
            {
                WriteError("The process with the name '" + processname + "' is not currently running");
            }
        }
        public void bringtofront(int processid)
        {
            Process proc_bringtofront = null;
            try
            {
                // GetProcessById throws ArgumentException when no process has that id. The error
                // is reported, and the reference stays null, so the window call below is skipped.
                proc_bringtofront = Process.GetProcessById(processid);
            }
            catch (System.ArgumentException)
            {
                WriteError("The specified processid is not currently running");
            }

            if (proc_bringtofront != null)
            {
                WindowHelper.BringProcessToFront(proc_bringtofront);
            }
        }

        public BrowserContainer newbrowser()
        {
            return new BrowserContainer("");
        }
        public FieldContainer newtextbox(bool multiline = false)
        {
            return new TextBoxField(multiline);
        }
        public ConsoleContainer newconsole()
        {
            return new ConsoleContainer();
        }
        public DropDownField newdropdown(List items, bool restrictentry)
        {
            if (items == null || items.Count == 0)
            {
                WriteError("Items must be a non-empty list");
            }
            return new DropDownField(items, restrictentry);
        }
        public ListSelectorField newlistselect(List items, bool allowmultiple)
        {
            if (items == null || items.Count == 0)
            {
                WriteError("Items must be a non-empty list");
                // A null or empty list is reported and replaced with an empty selector, so the
                // script still gets a field. Otherwise the IronPython list is copied into a
                // List<object> with ToList.
                return new ListSelectorField(new List<object>(), allowmultiple);
            }
            return new ListSelectorField(items.ToList(), allowmultiple);
        }
        public NumericFieldContainer newnumeric(double maxvalue = 100.0, double minvalue = 0.0, int numdecimals = 0)
        {
            // The constructor takes maxvalue before minvalue, the same order as this method's
            // parameters. The decimal count is set after construction.
            NumericFieldContainer nfc = new NumericFieldContainer(maxvalue, minvalue);
            nfc.numdecimals = numdecimals;
            return nfc;
        }
        public FieldContainer newdisplaytext(string message)
        {
            FieldContainer fc = new FieldContainer(DEFieldType.Display);
            fc.text = message;
            return fc;
        }
        public DateTimeField newdatepicker(string format = null, string mindate = null, string maxdate = null)
        {
            // The format and both date bounds are stored as the strings given, or null when
            // omitted. Nothing is parsed or checked here.
            DateTimeField datepicker = new DateTimeField();
            datepicker.format = format;
            datepicker.mindate = mindate;
            datepicker.maxdate = maxdate;
            return datepicker;
        }
        public FieldContainer newcheckbox()
        {
            return new FieldContainer(DEFieldType.CheckBox);
        }

        public int getresult()
        {
            // Reads ButtonClicked from the current Form. It reflects the user's choice only after
            // show or popup has swapped in the display's descriptor, and a later reset discards
            // it.
            return Form.ButtonClicked;
        }
        public void show()
        {
            Form.IsPopout = false;
            // WaitForInput true tells the display to block for input. With the async subclass, the
            // call returns only after the display answers, and Form then holds the user's values.
            Form.WaitForInput = true;
            ShowForm();
        }
        public void popup(bool waitforinput, string caption, int x, int y, int width, int height)
        {
            // Caption, position and size go onto the form unchanged before ShowForm sends it. The
            // popup stays open until closepopup is called.
            Form.IsPopout = true;
            Form.Caption = caption;
            Form.WaitForInput = waitforinput;
            Form.XPos = x;
            Form.YPos = y;
            Form.Width = width;
            Form.Height = height;
            ShowForm();
        }
        public void message(object msg, string title = "")
        {
            // message and twobutton both end in the abstract threebutton, with each unused button
            // text passed as null, so the subclass decides how missing buttons appear. message
            // discards the result.
            this.twobutton(msg, null, null, title);
        }
        public int twobutton(object msg, string btn1text, string btn2text, string title = "")
        {
            return this.threebutton(msg, btn1text, btn2text, null, title);
        }
        public object getfieldvalue(string name)
        {
            // Walks the tabs and their containers in order and returns the value of the first
            // FieldContainer with a matching name, or null if none matches. Containers that are
            // not FieldContainer are skipped.
            foreach (FormPane pane in Form.Tabs)
            {
                foreach (BaseContainer c in pane.Containers)
                {
                    if (c is FieldContainer && ((FieldContainer)c).name == name)
                        return ((FieldContainer)c).value;
                }
            }

            return null;
        }

        public string pickfile(string filepath, List extensions = null)
        {
            // The as-cast gives null when the response's Files is null or is not a List<string>,
            // and null is returned. Otherwise the first path is returned.
            List<string> files = GenericFileDialog(filepath, extensions, false, false) as List<string>;
            if (files == null)
            {
                return null;
            }
            return files[0];
        }
        public List pickmultfile(string filepath, List extensions = null)
        {
            List<string> files = GenericFileDialog(filepath, extensions, false, true) as List<string>;
            if (files == null)
            {
                return null;
            }
            // The paths are copied into an IronPython List so that the script receives a Python
            // list.
            List listResult = new List();
            listResult.extend(files);
            return listResult;
        }
        public string picksavelocation(string filepath, List extensions = null)
        {
            List<string> files = GenericFileDialog(filepath, extensions, true, false) as List<string>;
            if (files == null)
            {
                return null;
            }
            return files[0];
        }

        private object GenericFileDialog(string filepath, List extensions, bool savemode, bool allowmultiple)
        {
            // One request builder serves all three pickers. The two flags choose the save dialog
            // and multi-select, and extension entries that are not strings are dropped.
            FileDlgRequest fileDlgRequest = new FileDlgRequest();
            if (extensions != null)
            {
                fileDlgRequest.FileExtensions.AddRange(extensions.Select(x => x as string).Where(x => x != null));
            }
            fileDlgRequest.Multiselect = allowmultiple;
            fileDlgRequest.StartDirectory = filepath;
            fileDlgRequest.SaveFile = savemode;
            // The cast expects the backend to answer a file request with a FileDialogResponse. Any
            // other reply type throws InvalidCastException here.
            FileDialogResponse response = (FileDialogResponse)SendRequest(fileDlgRequest);

            return response.Files;
        }
        public BrowserParseWrapper getbrowserresult(Display.BrowserContainer bc)
        {
            // The wrapper fetches the container's document once, when it is built. Create it after
            // the form has been shown so that it reads the submitted page.
            return new BrowserParseWrapper(bc);
        }

        // Abstract members
        protected abstract void ShowForm();
        public abstract void closepopup();
        public abstract void alert(object msg, string colorname = "red", string title = "");
        public abstract int threebutton(object msg, string btn1text, string btn2text, string btn3text, string title = "");
        /// <summary>
        /// Internal so that BuiltInDialogs and EmailCommand can send their own request types
        /// through the same channel.
        /// </summary>
        internal abstract Display.Response SendRequest(Display.Request request);
    }

    /// <summary>
    /// Supports only the request/response channel. File pickers and the built-in dialogs work, but
    /// show, popup, closepopup, alert, message, twobutton and threebutton all throw
    /// NotSupportedException.
    /// </summary>
    public class DisplayCmdSync : DisplayCmd
    {
        IDisplaySync Display;
        public DisplayCmdSync(DEState state, IDisplaySync display)
            : base(state)
        {
            this.Display = display;
        }

        protected override void ShowForm()
        {
            throw new System.NotSupportedException();
        }

        public override void closepopup()
        {
            throw new System.NotSupportedException();
        }

        public override int threebutton(object msg, string btn1text, string btn2text, string btn3text, string title = "")
        {
            throw new System.NotSupportedException();
        }

        internal override Display.Response SendRequest(Display.Request request)
        {
            // Passes the request straight to the synchronous display and returns its answer, with
            // no polling.
            return Display.RespondToRequest(request);
        }

        public override void alert(object msg, string color = "red", string title = "")
        {
            throw new System.NotSupportedException();
        }
    }

    public class DisplayCmdAsync : DisplayCmd
    {
        IDisplayAsync Display;
        public DisplayCmdAsync(DEState state, IDisplayAsync display)
            : base(state)
        {
            this.Display = display;
        }

        protected override void ShowForm()
        {
            // Show the display form, receive the button clicked
            Display.Response response = SendRequest(new FormRequest(Form));
            // Only a FormResponse replaces the form, bringing back field values and ButtonClicked.
            // Any other reply leaves Form as it was built.
            if (response is FormResponse)
            {
                // Get any and all user input
                Form = ((FormResponse)response).Descriptor;
            }
        }

        public override void closepopup()
        {
            SendRequest(new CloseFormRequest());
        }

        public override int threebutton(object msg, string btn1text, string btn2text, string btn3text, string title = "")
        {
            // A null message is shown as the text "None", the way a Python script prints null. Any
            // other object is shown through its ToString.
            msg = msg == null ? "None" : msg.ToString();
            MessageRequest request = new MessageRequest((string)msg, btn1text, btn2text, btn3text, title);
            Display.Response response = SendRequest(request);
            return (response as MessageResponse).Result;
        }

        public override void alert(object msg, string colorname = "red", string title = "")
        {
            // Raises this process's window first so that the alert is seen. The alert does not use
            // the display's reply.
            bringtofront();

            msg = msg == null ? "None" : msg.ToString();
            MessageRequest request = new MessageRequest((string)msg, null, null, null, title);
            request.Alert = true;
            // Color.FromName does not throw for an unknown name. It returns a named color with
            // zero components.
            request.AlertColor = System.Drawing.Color.FromName(colorname);
            SendRequest(request);
        }

        /// <summary>
        /// Sends the request, then polls TryReceive every 10 ms until a reply arrives, with no
        /// timeout. The sleep also runs once after the reply has arrived. A TerminateResponse is
        /// turned into an exception carrying its message, which unwinds the running script.
        /// </summary>
        internal override Display.Response SendRequest(Display.Request request)
        {
            Display.Send(request);
            Display.Response response = null;
            while (response == null)
            {
                response = Display.TryReceive();
                System.Threading.Thread.Sleep(10);
            }
            if (response is Display.TerminateResponse)
            {
                throw new System.Exception(((Display.TerminateResponse)response).Message);
            }

            return response;
        }
    }

    #endregion

    #region Browser Parser

    /// <summary>
    /// Reads form values from an HTML document by element name or id. The getters return null when
    /// there is no document or no matching element. Those that read an attribute return an empty
    /// string when the element exists but lacks it.
    /// </summary>
    public class BrowserParseWrapper
    {
        /// <summary>
        /// Can be null when the container has no document. The lookup helpers check for that before
        /// searching.
        /// </summary>
        HtmlAgilityPack.HtmlDocument docResult;
        public BrowserParseWrapper(BrowserContainer bc)
        {
            docResult = BrowserContainer.GetDoc(bc);
        }

        public string gettext(string nameorid)
        {
            HtmlAgilityPack.HtmlNode node_get = findNode(nameorid);
            if (node_get != null)
            {
                // Reads the value attribute, which suits input elements. A match without one gives
                // an empty string.
                return node_get.GetAttributeValue("value", "");
            }
            return null;
        }
        public string getradio(string nameorid)
        {
            // Radio buttons share a name, so every match is scanned and the first that has a
            // checked attribute wins, whatever that attribute's value. If none is checked, the
            // result is null.
            List<HtmlAgilityPack.HtmlNode> radioList = findElemList(nameorid);
            if (radioList == null)
            {
                return null;
            }
            foreach (HtmlAgilityPack.HtmlNode radioElem in radioList)
            {
                if (radioElem.GetAttributeValue("checked", null) != null)
                {
                    return radioElem.GetAttributeValue("value", "");
                }
            }
            return null;
        }
        public string getcheckbox(string nameorid)
        {
            HtmlAgilityPack.HtmlNode node_get = findNode(nameorid);
            if (node_get != null)
            {
                // A checked box returns its value attribute and an unchecked one returns an empty
                // string. A checked box with no value attribute therefore reads the same as an
                // unchecked one.
                if (node_get.GetAttributeValue("checked", null) != null)
                {
                    return node_get.GetAttributeValue("value", "");
                }
                else
                {
                    return "";
                }
            }
            return null;
        }
        public string getselect(string nameorid)
        {
            // Returns the first selected option's value from getmultselect, or null when nothing
            // is selected or no element matches.
            List ret = getmultselect(nameorid);
            if (ret != null && ret.Count > 0)
            {
                return ret[0].ToString();
            }
            return null;
        }
        public List getmultselect(string nameorid)
        {
            HtmlAgilityPack.HtmlNode node_get = findNode(nameorid);
            if (node_get != null)
            {
                List listResult = new List();
                // Only direct children named option are examined. Options nested deeper, for
                // example inside an optgroup, are not seen.
                foreach (HtmlAgilityPack.HtmlNode click in node_get.ChildNodes)
                {
                    if (click.Name == "option" && click.GetAttributeValue("selected", null) != null)
                    {
                        if (click.GetAttributeValue("value", null) != null)
                        {
                            listResult.Add(click.GetAttributeValue("value", ""));
                        }
                        else if (click.NextSibling != null && click.NextSibling.Name == "#text")
                        {
                            // Without a value attribute, the option's label is taken from the HTML
                            // of the immediately following text node. An empty string is added
                            // when neither exists, so every selected option still counts.
                            listResult.Add(click.NextSibling.InnerHtml);
                        }
                        else
                        {
                            listResult.Add("");
                        }
                    }
                }
                return listResult;
            }
            return null;
        }
        public string gettextarea(string nameorid)
        {
            HtmlAgilityPack.HtmlNode node_get = findNode(nameorid);
            if (node_get != null)
            {
                // Uses the element's inner text rather than a value attribute, because textarea
                // content sits between its tags.
                return node_get.InnerText;
            }
            return null;
        }
        public string getattrib(string nameorid, string attrib)
        {
            HtmlAgilityPack.HtmlNode node_get = findNode(nameorid);
            if (node_get != null)
            {
                // Any attribute of the first match. A missing attribute gives an empty string,
                // while a missing element gives null.
                return node_get.GetAttributeValue(attrib, "");
            }
            return null;
        }

        private HtmlAgilityPack.HtmlNode findNode(string nameorid)
        {
            if (docResult != null)
            {
                // Returns the first match in document order, because the recursive search lists a
                // node before its descendants.
                List<HtmlAgilityPack.HtmlNode> results = findElemList(nameorid);
                if (results.Count > 0)
                {
                    return results[0];
                }
            }
            return null;
        }
        private List<HtmlAgilityPack.HtmlNode> findElemList(string nameorid)
        {
            // No documents yet
            if (docResult != null)
            {
                // Returns null rather than an empty list when there is no document. getradio
                // checks for that, and findNode avoids it by testing docResult itself.
                return findNodesRecursive(docResult.DocumentNode, nameorid);
            }
            return null;
        }

        private List<HtmlAgilityPack.HtmlNode> findNodesRecursive(HtmlAgilityPack.HtmlNode node, string nameorid)
        {
            List<HtmlAgilityPack.HtmlNode> nodeList = new List<HtmlAgilityPack.HtmlNode>();
            // Pre-order walk: the node is tested before its children, which keeps results in
            // document order. The comparison with == is ordinal and case-sensitive, on either the
            // name or the id attribute.
            if (node.GetAttributeValue("name", "") == nameorid || node.GetAttributeValue("id", "") == nameorid)
            {
                nodeList.Add(node);
            }
            foreach (HtmlAgilityPack.HtmlNode child in node.ChildNodes)
            {
                List<HtmlAgilityPack.HtmlNode> childNodes = findNodesRecursive(child, nameorid);
                childNodes.ForEach(
                x =>
                {
                    // Each subtree is walked only once. The Contains check keeps each node once in
                    // the list, and it scans the growing list for every node merged from a child.
                    if (!nodeList.Contains(x))
                    {
                        nodeList.Add(x);
                    }
                }
                );
            }
            return nodeList;
        }
    }

    #endregion

    // A class containing functions that will create common popup forms used by
    // several test plans in our environment (SPC module commands for creating
    // standards).
    public class BuiltInDialogs : CommandBase
    {
        /// <summary>
        /// Every dialog request goes through this command's SendRequest, so the dialogs share its
        /// transport and blocking behavior.
        /// </summary>
        private DisplayCmd disp;
        public BuiltInDialogs(DEState state, DisplayCmd disp)
            : base(state)
        {
            this.disp = disp;
        }

        /// <summary>
        /// Display a dialog with the ability to create or edit an SPC standard
        /// </summary>
        /// <param name="isnew">If true, will create a new standard. If false, will edit an existing standard.</param>
        /// <param name="partno">Default part number</param>
        /// <returns>The name of the part number entered, if the form ran successfully.</returns>
        public string editpartnospc(bool isnew, string partno)
        {
            // Editing a standard that does not exist is reported and returns null before any
            // dialog is shown. Creating a new one skips the check.
            if (!isnew && !SPCStandard.Exists(this.State.Ado, this.State.Cfg, partno, 0))
            {
                WriteError("The specified part number does not exist. Did you mean to create a new one?");
                return null;
            }
            Display.PartnoDlgRequest pdlgrequest = new Display.PartnoDlgRequest();
            pdlgrequest.isNew = isnew;
            pdlgrequest.PNName = partno;
            pdlgrequest.SPC = true;
            pdlgrequest.EditMode = true;
            Display.PartnoResponse presponse = (Display.PartnoResponse)disp.SendRequest(pdlgrequest);
            // The casts expect a PartnoResponse whose Result is a string or null.
            return (string)presponse.Result;
        }
        /// <summary>
        /// Display a dialog with the ability to create or edit an DMS standard
        /// </summary>
        /// <param name="isnew">If true, will create a new standard. If false, will edit an existing standard.</param>
        /// <param name="partno">Default part number</param>
        /// <param name="process">Default process number</param>
        /// <returns>The name of the partnumber, followed by the process number, if the form ran successfully.</returns>
        public string editpartnodms(bool isnew, string partno, string process)
        {
            if (!isnew && !DMSStandard.Exists(this.State.Ado, this.State.Cfg, partno, process))
            {
                WriteError("The specified part number does not exist. Did you mean to create a new one?");
                return null;
            }
            Display.PartnoDlgRequest pdlgrequest = new Display.PartnoDlgRequest();
            pdlgrequest.isNew = isnew;
            pdlgrequest.PNName = partno;
            pdlgrequest.ProcessName = process;
            pdlgrequest.SPC = false;
            pdlgrequest.EditMode = true;
            Display.PartnoResponse presponse = (Display.PartnoResponse)disp.SendRequest(pdlgrequest);
            return (string)presponse.Result;
        }
        /// <summary>
        /// Display a dialog prompting the user to select a SPC standard
        /// </summary>
        /// <param name="multiselect">if true, will allow the user to select multiple standards, and return a list object.</param>
        /// <param name="searchstr">An optional partial part number with which to populate the grid</param>
        /// <returns>A string of the selected part number, or a list of the selected part numbers. Null if no standard was selected.</returns>
        public object selectpartnospc(bool multiselect, string searchstr = null)
        {
            Display.PartnoDlgRequest pdlgrequest = new Display.PartnoDlgRequest();
            pdlgrequest.SPC = true;
            pdlgrequest.MultiSelect = multiselect;
            pdlgrequest.PNName = searchstr;
            Display.PartnoResponse presponse = (Display.PartnoResponse)disp.SendRequest(pdlgrequest);
            // Null, an empty string and an empty collection all map to null, so a script has only
            // one value to test. A non-empty string is also IEnumerable, but it passes the count
            // check and is returned as a string.
            if (presponse.Result == null)
            {
                return null;
            }
            else if (presponse.Result is string && string.IsNullOrEmpty(presponse.Result as string))
            {
                return null;
            }
            else if (presponse.Result is System.Collections.IEnumerable && ((System.Collections.IEnumerable)presponse.Result).Cast<object>().Count() == 0)
            {
                return null;
            }
            else if (multiselect)
            {
                // With multi-select, Result arrives as a List<string> and is copied into an
                // IronPython List.
                List result = new List();
                result.extend((List<string>)presponse.Result);
                return result;
            }
            else
            {
                return (string)presponse.Result;
            }
        }
        /// <summary>
        /// Display a dialog prompting the user to select a DMS standard
        /// </summary>
        /// <param name="multiselect">if true, will allow the user to select multiple standards, and return a list of string list objects in name-process sets.</param>
        /// <param name="searchstr">An optional partial part number with which to populate the grid</param>
        /// <returns>A string list of the selected part number and process number. If allowing multiple selection, a list of lists where each inner list is the name-process combo. Null if no standard was selected.</returns>
        public object selectpartnodms(bool multiselect, string searchstr = null)
        {
            Display.PartnoDlgRequest pdlgrequest = new Display.PartnoDlgRequest();
            pdlgrequest.SPC = false;
            pdlgrequest.MultiSelect = multiselect;
            pdlgrequest.PNName = searchstr;
            Display.PartnoResponse presponse = (Display.PartnoResponse)disp.SendRequest(pdlgrequest);
            if (presponse.Result == null)
            {
                return null;
            }
            else if (presponse.Result is string && string.IsNullOrEmpty(presponse.Result as string))
            {
                return null;
            }
            else if (presponse.Result is System.Collections.IEnumerable && ((System.Collections.IEnumerable)presponse.Result).Cast<object>().Count() == 0)
            {
                return null;
            }
            else if (multiselect)
            {
                List result = new List();
                // Each entry is a string array of part number then process, and each becomes an
                // inner Python list. For example, two picks give [['P1','10'],['P2','20']].
                foreach (string[] block in (List<string[]>)presponse.Result)
                {
                    List inner = new List();
                    inner.extend(block);
                    result.Add(inner);
                }
                return result;
            }
            else
            {
                // A single selection is still returned as a list, holding the part number followed
                // by the process.
                List result = new List();
                result.extend((string[])presponse.Result);
                return result;
            }
        }
    }
}
