/*
 * Exposes a sub-inspection and its tests to IronPython scripts, using Python lists and lower-case
 * members for what a script reads and calls. SubInspectionRepresentation holds a dictionary of
 * tests keyed by the string form of their id, hands out typed tests through gettest, and keeps a
 * sub-inspection-wide force-note flag and ecat code. At construction, rating, pass/fail,
 * defect-list and numeric tests get delegates that read that shared state when called;
 * setforcenote later pushes changes to those tests whose GetUseSubiSettings is true. submit and
 * cancel only set flags, which C# code reads back through TrySubmit and Canceled, while side panel
 * calls are forwarded to the side panel object. The test classes build up through inheritance:
 * trace values, then a validated DMS event or validated SPC event, cause and action taken, then
 * both together.
 */
using IronPython.Runtime;
using IronPython.Runtime.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Retrieval;
using IronPython.Modules;

namespace JalleRio.Scripting.Commands.Inspection
{
    /// <summary>
    /// Script-facing object for one sub-inspection. It keeps the tests dictionary it is given
    /// rather than a copy, and GetTests hands back that same instance.
    /// </summary>
    public class SubInspectionRepresentation : CommandBase
    {
        /// <summary>
        /// Every side panel member of this class forwards to this object: clearsidepanel,
        /// selectsidepanelitem, addfile and addwebpage.
        /// </summary>
        private SidePanelRepresentation sidePanelRepresentation;
        /// <summary>
        /// forceNote pairs with forceEcat as the sub-inspection's force-note rule. trysubmit and
        /// canceled start false and change only through submit and cancel.
        /// </summary>
        private bool forceNote, trysubmit, canceled;
        /// <summary>
        /// setforcenote limits this to 0 through 8, but the constructor stores whatever value it is
        /// passed.
        /// </summary>
        private int forceEcat;
        /// <summary>
        /// Keyed by the test id as a string. The constructor loop, setforcenote and gettesttype
        /// skip entries whose value is null.
        /// </summary>
        private Dictionary<String, TestRepresentation> testDict;
        //------------ public members ------------//

        public SubInspectionRepresentation(string name, Dictionary<String, TestRepresentation> testDict, SidePanelRepresentation sidePanelRepresentation,
                                           String note, DEState state, bool forceNote, int forceEcat)
            : base(state)
        {
            // The caller's dictionary is stored by reference, so later changes to it show up in
            // testidlist and in lookups.
            this.testDict                 = testDict;
            this.note                     = note;
            this.name                     = name;
            this.sidePanelRepresentation  = sidePanelRepresentation;
            this.forceNote                = forceNote;
            this.forceEcat                = forceEcat;

            // Set up the callbacks for the tests
            foreach (TestRepresentation t in testDict.Values)
            {
                // A null entry gets no handlers and is skipped again later by setforcenote.
                if (t == null)
                    continue;

                // The delegates read the fields at call time, so a later setforcenote on the
                // sub-inspection is seen by tests that ask afterwards.
                Func<bool> getForceNote = delegate { return this.forceNote; };
                // Each test gets its own pair of delegates, but they all read this instance. +=
                // appends to any handler the test already has, and calling a multicast Func
                // returns the result of the last handler.
                Func<int>    getForceEcat = delegate { return this.forceEcat; };

                // Only rating, pass/fail, defect-list and numeric tests carry the force-note
                // handlers; other test types are left without them.
                if (t.Type == TestType.Rating)
                {
                    ((RatingRepresentation)t).GetSubiForceNote += getForceNote;
                    ((RatingRepresentation)t).GetSubiForceEcat += getForceEcat;
                }
                // These are separate if statements rather than else-if. Type holds a single value,
                // so at most one branch runs for each test.
                if (t.Type == TestType.PassFail)
                {
                    ((PassFailRepresentation)t).GetSubiForceNote += getForceNote;
                    ((PassFailRepresentation)t).GetSubiForceEcat += getForceEcat;
                }
                if (t.Type == TestType.DefectList)
                {
                    ((DefListRepresentation)t).GetSubiForceNote += getForceNote;
                    ((DefListRepresentation)t).GetSubiForceEcat += getForceEcat;
                }
                if (t.Type == TestType.NumericInput)
                {
                    ((NIRepresentation)t).GetSubiForceNote += getForceNote;
                    ((NIRepresentation)t).GetSubiForceEcat += getForceEcat;
                }
            }
        }

        /// <summary>
        /// Set only by the constructor; scripts can read it but not change it.
        /// </summary>
        public String name { get; private set; }

        /// <summary>
        /// Builds a new Python list on every read, so a script editing the returned list does not
        /// change the tests dictionary.
        /// </summary>
        public List testidlist
        {
            get
            {
                List ret = new List();
                // Keys that parse as integers are returned as Python ints, others as strings, so
                // scripts can pass either form back to the lookup methods.
                foreach (String key in testDict.Keys)
                {
                    int intResult;
                    // For example, keys "5" and "A1" give [5, "A1"]. A signed key such as "-3"
                    // also parses and gives the int -3.
                    if (int.TryParse(key, out intResult))
                        ret.Add(intResult);
                    else
                        ret.Add(key);
                }
                return ret;
            }
        }

        /// <summary>
        /// Maps a test's TestType to the name scripts compare against. It returns None for a null
        /// id, an unknown id or a null entry, and raises only for a type that has no case below.
        /// </summary>
        public String gettesttype(Object testid)
        {
            if (testid == null)
                return null;

            // Lookup is by the string form of the id, so a script can pass 5 or "5" for the same
            // test.
            String testId = testid.ToString();
            // The null check on the entry keeps the switch from reading Type on a null test.
            if (testDict.ContainsKey(testId) && (testDict[testId] != null))
            {
                switch (testDict[testId].Type)
                {
                    case TestType.Traceability:
                        return "TRACEABILITY";
                    case TestType.NumericInput:
                        return "NUMERICINPUT";
                    case TestType.PassFail:
                        return "PASSFAIL";
                    case TestType.Checkbox:
                        return "CHECKBOX";
                    case TestType.DefectList:
                        return "DEFECTLIST";
                    case TestType.Text:
                        return "TEXT";
                    case TestType.DateTime:
                        return "DATETIME";
                    // Here the script name differs from the enum name: DMSPartNumber is reported
                    // as "DMSSTANDARD".
                    case TestType.DMSPartNumber:
                        return "DMSSTANDARD";
                    case TestType.Timer:
                        return "TIMER";
                    case TestType.Rating:
                        return "RATING";
                    default:
                        // A test type with no script name here raises instead of returning null,
                        // so adding a TestType needs a case added.
                        throw new Exception("Invalid test type " + testDict[testId].Type.ToString());
                }
            }
            return null;
        }

        /// <summary>
        /// Records the request only. Nothing is validated or sent from here; C# code reads the flag
        /// through TrySubmit.
        /// </summary>
        public void submit()
        {
            // submit and cancel exclude each other; the last call made by the script decides which
            // flag the host sees.
            trysubmit = true;
            canceled  = false;
        }

        public void cancel()
        {
            canceled  = true;
            trysubmit = false;
        }

        /// <summary>
        /// Has no state of its own; it reads and writes clearexistingitems on the side panel
        /// object.
        /// </summary>
        public bool clearsidepanel
        {
            get { return sidePanelRepresentation.clearexistingitems; }
            set { sidePanelRepresentation.clearexistingitems = value; }
        }

        /// <summary>
        /// Free-form note text. It starts from the constructor argument, and scripts can replace
        /// it.
        /// </summary>
        public String note { get; set; }

        /// <summary>
        /// Returns true only when the last of submit and cancel that the script called was submit.
        /// </summary>
        [MethodHiddenAttribute]
        public bool TrySubmit()
        {
            return trysubmit;
        }

        [MethodHiddenAttribute]
        public bool Canceled()
        {
            return canceled;
        }

        [MethodHiddenAttribute]
        public Dictionary<String, TestRepresentation> GetTests()
        {
            // This is the live dictionary, not a copy, so the caller sees any test objects scripts
            // have changed.
            return testDict;
        }

        /// <summary>
        /// There are two overloads, one selecting by position and one by label (below); the
        /// argument's type decides which one runs.
        /// </summary>
        public void selectsidepanelitem(Int32 index)
        {
            sidePanelRepresentation.selectitem(index);
        }

        public void selectsidepanelitem(String label)
        {
            sidePanelRepresentation.selectitem(label);
        }

        /// <summary>
        /// Both add methods pass the label and target straight to the side panel without checking
        /// them.
        /// </summary>
        public void addfile(String label, String path)
        {
            sidePanelRepresentation.addfile(label, path);
        }

        public void addwebpage(String label, String url)
        {
            sidePanelRepresentation.addwebpage(label, url);
        }

        /// <summary>
        /// Each typed accessor asks gettest for one TestType and casts the result. If WriteError
        /// returns, an unknown id or a wrong type gives None.
        /// </summary>
        public TraceRepresentation trace(Object testid)
        {
            // For example, trace(5) where test "5" is a numeric test finds the key, fails the type
            // match and reports TestDoesNotExist rather than a mismatch.
            return (TraceRepresentation)gettest(TestType.Traceability, testid);
        }

        public NIRepresentation ni(Object testid)
        {
            return (NIRepresentation)gettest(TestType.NumericInput, testid);
        }

        public PassFailRepresentation passfail(Object testid)
        {
            return (PassFailRepresentation)gettest(TestType.PassFail, testid);
        }

        public CBRepresentation checkbox(Object testid)
        {
            return (CBRepresentation)gettest(TestType.Checkbox, testid);
        }

        public DefListRepresentation defectlist(Object testid)
        {
            return (DefListRepresentation)gettest(TestType.DefectList, testid);
        }

        public DTRepresentation datetime(Object testid)
        {
            return (DTRepresentation)gettest(TestType.DateTime, testid);
        }

        public DMSPartRepresentation dmspart(Object testid)
        {
            return (DMSPartRepresentation)gettest(TestType.DMSPartNumber, testid);
        }

        public TextRepresentation text(Object testid)
        {
            return (TextRepresentation)gettest(TestType.Text, testid);
        }

        public TimerRepresentation timer(Object testid)
        {
            return (TimerRepresentation)gettest(TestType.Timer, testid);
        }

        public RatingRepresentation rating(Object testid)
        {
            return (RatingRepresentation)gettest(TestType.Rating, testid);
        }

        //------------ private members ------------//

        private TestRepresentation gettest(TestType testType, Object testid)
        {

            // WriteError is expected to stop the script; if it returns, a null id fails at the
            // ToString call below.
            if (testid == null || String.IsNullOrWhiteSpace(testid.ToString()))
            {
                // A null id is shown as "None" in the message, matching Python's spelling.
                WriteError(HSIStrings.GetResourceString(ScriptStr.TestDoesNotExist, testid == null ? "None" : testid.ToString()));
            }

            // The key is the id's string form, so the int 5 and the string "5" find the same
            // entry.
            var index = testid.ToString();

            // If the item exists and on it...
            if (testDict.ContainsKey(index) && testDict[index].Type == testType)
            {
                // 100% re-check the type match
                if (testDict[index].Type == testType)
                {
                    // Only this path returns a test. Every other path reports through WriteError
                    // and returns null.
                    return testDict[index];
                }
                // Can never get here
                else
                {
                    WriteError(ScriptStr.IndexTestMismatch);
                    return null;
                }
            }
            // Error the item doesn't exist
            else
            {
                // This branch also covers an id that exists but holds a test of another type,
                // since the condition above tests both.
                WriteError(HSIStrings.GetResourceString(ScriptStr.TestDoesNotExist, testid.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Sub-inspection anchor flag. It is not set by the constructor, so it starts false, and it
        /// is separate from each test's own anchorpoint.
        /// </summary>
        public bool anchorpoint { get; set; }

        /// <summary>
        /// Sets the sub-inspection rule and copies only the changed parts to tests that inherit it.
        /// For example, with the rule at (3, False), setforcenote(3, True) leaves ecatChanged false
        /// and noteChanged true, so only UpdateForceNote(True) is sent.
        /// </summary>
        public void setforcenote(int ecat, bool note)
        {
            // The sub-inspection range is 0 to 8; unlike the per-test setters, -1 is rejected
            // because there is no higher level to inherit from.
            if (ecat < 0 || ecat > 8)
            {
                // When the ecat is rejected the method returns before anything is stored, so both
                // the ecat and the note keep their old values.
                WriteError(HSIStrings.GetResourceString(ScriptStr.EcatIsNotValidSubi, ecat.ToString()));
                return;
            }

            // Change flags are taken before the fields are overwritten so only the parts that
            // actually changed are pushed to tests.
            bool ecatChanged = forceEcat != ecat;
            bool noteChanged = forceNote != note;
            // Nothing changed
            if (!ecatChanged && !noteChanged)
                return;

            // The fields are written before the loop, so the delegates attached in the constructor
            // already return the new values during and after the push.
            forceNote = note;
            forceEcat = ecat;

            // Only tests currently inheriting (GetUseSubiSettings true) receive the new values;
            // tests with their own setforcenote keep theirs.
            foreach (TestRepresentation t in testDict.Values)
            {
                if (t == null)
                    continue;

                // Tests with their own setting are skipped here. If they later call their
                // setforcenote with -1, they pull the current values through the delegates
                // instead.
                if (t.Type == TestType.Rating && ((RatingRepresentation)t).GetUseSubiSettings())
                {
                    if (noteChanged)
                        ((RatingRepresentation)t).UpdateForceNote(forceNote);

                    if (ecatChanged)
                        ((RatingRepresentation)t).UpdateForceEvent(forceEcat);

                }
                else if (t.Type == TestType.PassFail && ((PassFailRepresentation)t).GetUseSubiSettings())
                {
                    if (noteChanged)
                        ((PassFailRepresentation)t).UpdateForceNote(forceNote);

                    if (ecatChanged)
                        ((PassFailRepresentation)t).UpdateForceEvent(forceEcat);

                }
                else if (t.Type == TestType.DefectList && ((DefListRepresentation)t).GetUseSubiSettings())
                {
                    if (noteChanged)
                        ((DefListRepresentation)t).UpdateForceNote(forceNote);

                    if (ecatChanged)
                        ((DefListRepresentation)t).UpdateForceEvent(forceEcat);

                }
                else if (t.Type == TestType.NumericInput && ((NIRepresentation)t).GetUseSubiSettings())
                {
                    if (noteChanged)
                        ((NIRepresentation)t).UpdateForceNote(forceNote);

                    if (ecatChanged)
                        ((NIRepresentation)t).UpdateForceEcat(forceEcat);
                }
            }
        }

        /// <summary>
        /// Returns a new two-item list [ecat, note], for example [3, True]. Unlike the per-test
        /// versions, it never reports -1.
        /// </summary>
        public List getforcenote()
        {
            List ret = new List();

            ret.Add(forceEcat);
            ret.Add(forceNote);
            return ret;
        }

        [MethodHiddenAttribute]
        public bool GetForceNoteValue()
        {
            // Raw flag values for C# code. Tests read the same fields through the delegates
            // instead.
            return forceNote;
        }

        [MethodHiddenAttribute]
        public int GetForceEcatValue()
        {
            return forceEcat;
        }
    }

    /// <summary>
    /// Common base for all tests. Type is fixed at construction, and the casts in
    /// SubInspectionRepresentation rely on it matching the concrete class; a class whose Type says
    /// PassFail but which is not a PassFailRepresentation would fail those casts.
    /// </summary>
    public abstract class TestRepresentation : CommandBase
    {
        public readonly TestType Type;

        public TestRepresentation(TestType t, DEState state) : base(state)
        {
            this.Type = t;
        }
    }

    /// <summary>
    /// Generic base class for a test that carries trace values
    /// </summary>
    public abstract class IndividualTraceTest : TestRepresentation
    {
        /// <summary>
        /// The dictionary passed in is kept by reference. readonly fixes the reference, but
        /// settrace still writes into the caller's dictionary.
        /// </summary>
        public readonly Dictionary<int, String> _trace;

        public IndividualTraceTest(TestType t, DEState state, Dictionary<int, String> trace)
            : base(t, state)
        {
            _trace = trace;
        }


        // de const can be null if no DE wants/needs the de constant
        public void settrace(int index, Object value)
        {
            // None is stored as null, other values as their trimmed string form; any index is
            // accepted and overwrites an earlier entry.
            String newdec = null;
            if (value != null)
                newdec = value.ToString().Trim();

            // For example, settrace(2, " ABC ") stores "ABC", and settrace(2, None) stores a null
            // under key 2 rather than removing it, so gettrace(2) gives None in both the null case
            // and the never-set case.
            _trace[index] = newdec;
        }

        public String gettrace(int index)
        {
            // An index never set returns None instead of raising.
            if (_trace.ContainsKey(index))
                return _trace[index];

            return null;
        }
    }

    /// <summary>
    /// Adds a single DMS event name, checked against DMSEventManager when a script assigns it.
    /// </summary>
    public abstract class IndividualDMSEventTest : IndividualTraceTest
    {
        private DMSEventManager eventManager;
        private String          eventStr;

        public IndividualDMSEventTest(TestType t, DEState state, Dictionary<int, String> trace, String eventStr)
            : base(t, state, trace)
        {
            // Each test builds its own manager from the state's Ado and Cfg. Nothing here shares a
            // manager between tests.
            eventManager    = new DMSEventManager(state.Ado, state.Cfg);
            // The constructor stores the event string as given, without the Exists check the
            // setter applies.
            this.eventStr   = eventStr;
        }

        public String eventdms
        {
            get { return eventStr; }
            // None or an empty string clears the event to an empty string, not null. An unknown
            // name is reported and leaves the previous event in place.
            set
            {
                // Clear it
                if (value.IsNullOrEmpty())
                    eventStr = String.Empty;
                // Invalid value
                else if (!eventManager.Exists(value))
                    WriteError(HSIStrings.GetResourceString(ScriptStr.CorrectiveActionDoesNotExist, Properties.Resources.Event, value));
                else
                    eventStr = value;
            }
        }
    }

    /// <summary>
    /// Adds SPC event, cause and action-taken names, each checked against its own manager when set,
    /// plus an anchor flag.
    /// </summary>
    public abstract class IndividualECATTest : IndividualTraceTest
    {
        private SPCEventManager   eventManager;
        private SPCCauseManager   causeManager;
        private SPCActionManager  actionManager;
        private String            eventStr;
        private String            causeStr;
        private String            actionStr;

        public IndividualECATTest(TestType t, DEState state, Dictionary<int, String> trace, String eventStr, String cause,
                                  String actionTaken, bool anchorPoint) : base(t, state, trace)
        {
            // Three managers are created for every test instance, each from the same Ado and Cfg.
            eventManager    = new SPCEventManager(state.Ado, state.Cfg);
            causeManager    = new SPCCauseManager(state.Ado, state.Cfg);
            actionManager   = new SPCActionManager(state.Ado, state.Cfg);
            // The constructor arguments are stored directly and bypass the Exists checks in the
            // setters below.
            this.eventStr   = eventStr;
            this.causeStr   = cause;
            this.actionStr  = actionTaken;
            this.anchorpoint = anchorPoint;
        }

        public Boolean anchorpoint { get; set; }

        public String eventspc
        {
            get { return eventStr; }
            // Same pattern as the other validated setters: empty clears to an empty string,
            // unknown is reported and ignored, and a known name is stored.
            set
            {
                // Clear it
                if (value.IsNullOrEmpty())
                    eventStr = String.Empty;
                // Invalid value
                else if (!eventManager.Exists(value, false))
                    WriteError(HSIStrings.GetResourceString(ScriptStr.CorrectiveActionDoesNotExist, Properties.Resources.Event, value));
                else
                    eventStr = value;
            }
        }

        public String cause
        {
            get { return causeStr; }
            // The cause is validated independently of the event; nothing here checks that the
            // cause and the event belong together.
            set
            {
                // Clear it
                if (value.IsNullOrEmpty())
                    causeStr = String.Empty;
                // Invalid value
                else if (!causeManager.Exists(value, false))
                    WriteError(HSIStrings.GetResourceString(ScriptStr.CorrectiveActionDoesNotExist, Properties.Resources.Cause, value));
                else
                    causeStr = value;
            }
        }

        public String actiontaken
        {
            get { return actionStr; }
            // The action taken is checked only against the action manager, with the same clear,
            // reject and store rules as the event.
            set
            {
                // Clear it
                if (value.IsNullOrEmpty())
                    actionStr = String.Empty;
                // Invalid value
                else if (!actionManager.Exists(value, false))
                    WriteError(HSIStrings.GetResourceString(ScriptStr.CorrectiveActionDoesNotExist, Properties.Resources.ActionTaken, value));
                else
                    actionStr = value;
            }
        }
    }


    /// <summary>
    /// Combines the SPC fields inherited from IndividualECATTest with a DMS event. It declares its
    /// own eventManager and eventStr because the base fields are private.
    /// </summary>
    public abstract class IndividualECATandEventDMSTest : IndividualECATTest
    {
        /// <summary>
        /// This field is separate from the private SPC event manager and event string in
        /// IndividualECATTest.
        /// </summary>
        private DMSEventManager eventManager;
        private String eventStr;

        public IndividualECATandEventDMSTest(TestType t, DEState state, Dictionary<int, String> trace, String eventSPC, String eventDMS,
                                            String cause, String actionTaken, bool anchorPoint)
            : base(t, state, trace, eventSPC, cause, actionTaken, anchorPoint)
        {
            // The manager must exist before eventdms is assigned on the next line, because the
            // setter calls Exists on it.
            eventManager = new DMSEventManager(state.Ado, state.Cfg);
            // Goes through the validating setter, so an unknown event given at construction is
            // reported, while the base eventStr fields are assigned directly.
            this.eventdms = eventDMS;
        }

        /// <summary>
        /// Has the same rules as IndividualDMSEventTest.eventdms, but the code is a separate copy,
        /// so a change to one does not reach the other.
        /// </summary>
        public String eventdms
        {
            get { return eventStr; }
            set
            {
                // Clear it
                if (value.IsNullOrEmpty())
                    eventStr = String.Empty;
                // Invalid value
                else if (!eventManager.Exists(value))
                    WriteError(HSIStrings.GetResourceString(ScriptStr.CorrectiveActionDoesNotExist, Properties.Resources.Event, value));
                else
                    eventStr = value;
            }
        }
    }

    /// <summary>
    /// Timer test with SPC event fields. Its measured value can only be set by the constructor.
    /// </summary>
    public class TimerRepresentation : IndividualECATTest
    {
        /// <summary>
        /// Starts at 0, and stays 0 if the constructor's verticalsize is rejected.
        /// </summary>
        private int vertSize;
        public TimerRepresentation(DEState state, double value, Dictionary<int, String> trace, bool visible, int verticalsize,
                                   String eventStr, String cause, String actionTaken, bool anchorPoint)
            : base(TestType.Timer, state, trace, eventStr, cause, actionTaken, anchorPoint)
        {
            this.value          = value;
            this.visible        = visible;
            // Goes through the validating setter. For example, passing 2 writes a console message
            // and leaves the size at 0.
            this.verticalsize   = verticalsize;
        }

        /// <summary>
        /// The private setter means scripts can read the timer value but cannot change it.
        /// </summary>
        public Double value { get; private set; }

        public Boolean visible { get; set; }

        public int verticalsize
        {
            get { return vertSize; }
            set
            {
                // Only 0 and 1 are accepted; other values are reported to the console and the
                // previous size stays.
                if (value == 0 || value == 1)
                    vertSize = value;
                else
                    WriteConsole(HSIStrings.GetResourceString(ScriptStr.VerticalSizeNotValid, value.ToString()));
            }
        }
    }

    /// <summary>
    /// Traceability selection test, with a current value and a list of choices. It derives straight
    /// from TestRepresentation, so it has no trace dictionary or event fields.
    /// </summary>
    public class TraceRepresentation : TestRepresentation
    {
        int vertSize;
        public TraceRepresentation(String curVal, List<String> allVals, Boolean isRequired, DEState state,
                                   Boolean isEnabled, String label, bool visible, int verticalsize)
            : base(TestType.Traceability, state)
        {
            // The current value is not checked against the list of choices, here or in the value
            // setter.
            value = curVal;
            list  = new List();
            // The incoming list is copied into a Python list so scripts can change it without
            // touching allVals.
            allVals.ForEach(x => list.Add(x));
            required = isRequired;
            enabled  = isEnabled;
            this.label = label;
            this.visible = visible;
            this.verticalsize = verticalsize;
        }

        public String value { get; set; }

        /// <summary>
        /// Scripts can replace the whole list or edit it; either way only this copy changes.
        /// </summary>
        public List list { get; set; }

        public Boolean required { get; set; }

        public Boolean enabled { get; set; }

        public String label { get; set; }

        public bool visible { get; set; }

        public int verticalsize
        {
            get { return vertSize; }
            set
            {
                // Only 0 and 1 are kept; any other value is reported to the console and the old
                // size stays.
                if (value == 0 || value == 1)
                    vertSize = value;
                else
                    WriteConsole(HSIStrings.GetResourceString(ScriptStr.VerticalSizeNotValid, value.ToString()));
            }
        }
    }
    /// <summary>
    /// Numeric input test. It holds an optional SPC standard, a Python list of values sized to the
    /// subgroup, and its own force-note rule, which can inherit from the sub-inspection.
    /// </summary>
    public class NIRepresentation : IndividualECATTest
    {
        /// <summary>
        /// Backing list for values. It may be null after partno is cleared or values is set to
        /// None, and subgroupcomplete then returns false.
        /// </summary>
        public List    valuesInternal;
        /// <summary>
        /// When this is null, subgroupsize falls back to internalSubgroupSize; when it is set, the
        /// standard's own size is used.
        /// </summary>
        public SPCStandard spcstd;
        public int internalSubgroupSize;
        private int NoValueMode, vertSize;
        private bool forceNote, useSubiSettings;
        private int forceEcat;
        /// <summary>
        /// These delegates are attached by SubInspectionRepresentation and stay null on a test
        /// built outside one.
        /// </summary>
        [MethodHiddenAttribute] public Func<bool> GetSubiForceNote; 
        [MethodHiddenAttribute] public Func<int>  GetSubiForceEcat;
        public NIRepresentation(SPCStandard spcstd, int curSubgroupSize, IEnumerable<Nullable<double>> vals, String searchString,
                                String note, DEState state, Boolean isEnabled, String deviceprofile, bool visible, int rtfvalue, string label,
                                int novaluemode, Dictionary<int, String> trace, IEnumerable<String> prompts, bool labelabovecell,
                                int verticalsize, string eventStr, string cause, string actionTaken, bool forceNote, 
                                int forceEcat, bool useSubiSettings, bool anchorPoint)
            : base(TestType.NumericInput, state, trace, eventStr, cause, actionTaken, anchorPoint)
        {
            this.spcstd        = spcstd;
            this.internalSubgroupSize = curSubgroupSize;
            // The constructor copies the values as given, without the trimming or padding to
            // subgroup size that the values setter applies.
            valuesInternal        = new List();
            // Values are copied into a Python list so scripts see a native list; None entries mark
            // empty cells.
            vals.ForEach(x => valuesInternal.Add(x));
            search             = searchString;
            this.note          = note;
            enabled            = isEnabled;
            this.deviceprofile = deviceprofile;
            this.visible       = visible;
            this.rtfvalue      = rtfvalue;
            this.label         = label;
            this.NoValueMode   = novaluemode;
            celllabels         = new List();
            // Prompts are copied into a new Python list, so editing celllabels does not touch the
            // caller's sequence.
            prompts.ForEach(x => celllabels.Add(x));
            this.labelabovecell = labelabovecell;
            this.verticalsize  = verticalsize;
            this.forceNote     = forceNote;
            this.forceEcat     = forceEcat;
            // Even when useSubiSettings is true, the constructor keeps the forceNote and forceEcat
            // it was given; the sub-inspection's values arrive only through later UpdateForce
            // calls or setforcenote(-1).
            this.useSubiSettings = useSubiSettings;
        }

        public int novaluemode
        {
            get { return NoValueMode; }
            set
            {
                // Only 0, 1 and 2 are accepted; anything else leaves the mode unchanged.
                if (value >= 0 && value < 3)
                    NoValueMode = value;
                else
                {
                    WriteError("Invalid value for novaluemode. Valid values are 0, 1, or 2");
                }
            }
        }

        /// <summary>
        /// True only when every entry is filled. For example, [1.2, None] gives false, and an empty
        /// list, such as for subgroup size 0, gives true.
        /// </summary>
        public Boolean subgroupcomplete
        {
            get
            {
                if (this.values == null)
                    return false;

                foreach (Object o in this.values)
                {
                    if (o == null)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Set by the constructor and read-only to scripts.
        /// </summary>
        public int rtfvalue { get; private set; }

        public bool visible { get; set; }

        public String label { get; set; }

        public String partno
        {
            get
            {
                // Without a standard there is no part number, so scripts read None.
                if (spcstd != null) 
                    return spcstd.PartNo;
                else
                    return null;
            }

            set
            {
                // A blank part number detaches the SPC standard and drops all entered values.
                if (String.IsNullOrWhiteSpace(value))
                {
                    spcstd         = null;
                    valuesInternal = null;
                }
                else
                {
                    Boolean newPart = false;
                    // Compares against the current getter. When no standard is loaded, partno is
                    // None, so any non-blank value counts as a new part.
                    if (partno != value)
                        newPart = true;

                    // An unknown part also clears the standard and values after reporting the
                    // error.
                    if (!SPCStandard.Exists(State.Ado, State.Cfg, value, 0))
                    {
                        WriteError(HSIStrings.GetResourceString(ScriptStr.SPCStdNotExists, value));
                        spcstd         = null;
                        valuesInternal = null;
                    }
                    else
                    {
                        spcstd = new SPCStandard(State.Ado, State.Cfg, value, "0");
                        // A known part always reloads the standard and takes its subgroup size,
                        // even when the part number is unchanged.
                        internalSubgroupSize = spcstd.SubGroupSize;
                    }

                    // Values are reset only when the part number really changed, so reassigning
                    // the same part keeps what was entered.
                    if (newPart && spcstd != null)
                    {
                        // Skipped when the part was unknown, because spcstd is then null and
                        // values stay None.
                        valuesInternal = new List();
                        for (int i = 0; i < spcstd.SubGroupSize; i++)
                        {
                            // Each new cell starts empty, or with the standard's DEConstant when
                            // one is set; for a subgroup size of 3 and no constant the values are
                            // [None, None, None].
                            if (String.IsNullOrEmpty(spcstd.DEConstant))
                                valuesInternal.Add(null);
                            else
                                valuesInternal.Add(spcstd.DEConstant);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With no standard loaded, a script can set the size first and then assign values to be
        /// trimmed or padded to it.
        /// </summary>
        public int subgroupsize
        {
            get
            {
                // Without a standard the script-set size is used; with one the standard's size
                // wins and the setter refuses changes.
                if (spcstd == null) // Allow user to set
                    return this.internalSubgroupSize;

                return spcstd.SubGroupSize;
            }
            set
            {
                if (spcstd != null)
                    WriteError("The subgroupsize property can only be set when the partno property is None.");
                else
                {
                    // Zero is accepted and leads to an empty values list on the next values
                    // assignment.
                    if (value < 0)
                        WriteError("The subgroupsize cannot be less than zero.");
                    else
                    {
                        this.internalSubgroupSize = value;
                    }
                }
            }
        }

        public String note { get; set; }
        
        /// <summary>
        /// The setter works on the script's own list object and keeps it, so later edits to that
        /// list through the script also change this test's values.
        /// </summary>
        public List values
        {
            get { return valuesInternal; }
            set
            {
                if (value == null)
                    valuesInternal = null;
                else
                {
                    // The assigned list is trimmed or padded with None in place to the subgroup
                    // size; for size 3, [1, 2, 3, 4] becomes [1, 2, 3] and [7] becomes [7, None,
                    // None].
                    while (value.Count > subgroupsize)
                        value.RemoveAt(value.Count - 1);

                    while (value.Count < subgroupsize)
                        value.Add(null);
                    valuesInternal = value;
                }
            }
        }

        public String search { get; set; }

        public Boolean enabled { get; set; }

        public String deviceprofile { get; set; }

        public List celllabels { get; set; }

        public Boolean labelabovecell { get; set; }

        public int verticalsize
        {
            get { return vertSize; }
            set
            {
                if (value == 0 || value == 1)
                    vertSize = value;
                else
                    WriteConsole(HSIStrings.GetResourceString(ScriptStr.VerticalSizeNotValid, value.ToString()));
            }
        }

        /// <summary>
        /// The note parameter defaults to False, so setforcenote(3) also clears the note flag.
        /// </summary>
        public void setforcenote(int ecat, bool note = false)
        {
            // Numeric tests accept -1 through 8; -1 means inherit the sub-inspection's ecat and
            // note rule instead of storing its own.
            if (ecat < -1 || ecat > 8)
            {
                WriteError(HSIStrings.GetResourceString(ScriptStr.EcatIsNotValidSPCTest, ecat.ToString()));
            }
            else if (ecat == -1)
            {
                useSubiSettings = true;
                // The handler is attached by SubInspectionRepresentation; a standalone test has
                // none, so the call yields null and nothing more is copied.
                int? val = GetSubiForceEcat?.Invoke();
                if (val == null)
                    return;

                // For example, with the sub-inspection at (5, True), setforcenote(-1) stores 5 and
                // True, and getforcenote then returns [-1, True].
                forceEcat = val.Value;

                Nullable<bool> boolVal = GetSubiForceNote?.Invoke();
                if (boolVal == null)
                    return;

                forceNote = boolVal.Value;
            }
            else
            {
                // Setting an explicit ecat stops inheritance, so later setforcenote calls on the
                // sub-inspection skip this test.
                useSubiSettings = false;
                this.forceEcat = ecat;
                this.forceNote = note;
            }
        }

        public List getforcenote()
        {
            List ret = new List();
            // Reports -1 while inheriting so a script can tell inherited rules from ones set on
            // the test itself.
            ret.Add(useSubiSettings ? -1 : forceEcat);
            ret.Add(forceNote);
            return ret;
        }

        /// <summary>
        /// Called by the sub-inspection only while this test inherits. It does not change
        /// useSubiSettings.
        /// </summary>
        [MethodHiddenAttribute]
        public void UpdateForceNote(bool forceNote)
        {
            this.forceNote = forceNote;
        }

        [MethodHiddenAttribute]
        public void UpdateForceEcat(int forceEcat)
        {
            this.forceEcat = forceEcat;
        }

        /// <summary>
        /// Returns the raw code from -1 to 8, while the pass/fail and defect-list tests reduce
        /// theirs to a bool in GetForceEventValue.
        /// </summary>
        [MethodHiddenAttribute]
        public int GetForceEcatValue()
        {
            return forceEcat;
        }

        [MethodHiddenAttribute]
        public bool GetForceNoteValue()
        {
            return forceNote;
        }

        /// <summary>
        /// True after setforcenote(-1), or when the constructor passed true, and false after any
        /// explicit ecat.
        /// </summary>
        [MethodHiddenAttribute]
        public bool GetUseSubiSettings()
        {
            return useSubiSettings;
        }
    }

    /// <summary>
    /// Pass/fail test with a DMS event. Its value is a small integer code, and it has its own
    /// force-note rule that can inherit from the sub-inspection.
    /// </summary>
    public class PassFailRepresentation : IndividualDMSEventTest
    {
        /// <summary>
        /// Decides whether 2 is an accepted value; it is set only by the constructor.
        /// </summary>
        bool na;
        /// <summary>
        /// Holds the raw code. It can lie outside -1 to 2, because the value setter stores after
        /// reporting and the constructor stores without checking.
        /// </summary>
        int val;
        int vertSize;
        private bool forceNote;
        private int forceEvent;
        private bool useSubiSettings;

        [MethodHiddenAttribute]
        public Func<bool> GetSubiForceNote;
        [MethodHiddenAttribute]
        public Func<int>  GetSubiForceEcat;

        public PassFailRepresentation(int curValue, Boolean hasNA, String note, DEState state, Boolean isEnabled,
                                          Dictionary<int, String> trace, bool visible, int verticalsize, 
                                          String eventStr, bool forceNote, int forceEvent, bool useSubiSettings) : base(TestType.PassFail, state, trace, eventStr)
        {
            this.na        = hasNA;
            // The constructor writes val directly and skips the checks in the value setter.
            this.val     = curValue;
            this.note    = note;
            this.enabled = isEnabled;
            this.visible = visible;
            // Goes through the validating setter, so an invalid size is reported to the console
            // and leaves vertSize at 0.
            this.verticalsize = verticalsize;
            this.forceNote = forceNote;
            this.forceEvent = forceEvent;
            this.useSubiSettings = useSubiSettings;
        }

        public int value
        {

            get { return val; }
            set
            {
                // Values outside -1 to 2 are reported, and 2 is reported unless the test has an
                // N/A option; the value is stored after the check either way.
                if (value < -1 || value > 2 || (value == 2 && !na))
                    WriteError(ScriptStr.BadPassFail);
                // For example, setting 2 on a test without N/A reports BadPassFail and, if
                // WriteError returns, still stores 2.
                val = value;
            }
        }

        public String note { get; set; }

        public Boolean enabled { get; set; }

        public bool visible { get; set; }

        public int verticalsize
        {
            get { return vertSize; }
            set
            {
                if (value == 0 || value == 1)
                    vertSize = value;
                else
                    WriteConsole(HSIStrings.GetResourceString(ScriptStr.VerticalSizeNotValid, value.ToString()));
            }
        }

        public void setforcenote(int ecat, bool note = false)
        {
            // Pass/fail tests accept only -1, 0 or 1 here, while the sub-inspection can push any
            // value from 0 to 8 through UpdateForceEvent.
            if (ecat < -1 || ecat > 1)
            {
                WriteError(HSIStrings.GetResourceString(ScriptStr.EcatIsNotValidDMSTest, ecat.ToString()));
            }
            else if (ecat == -1)
            {
                // Inheriting pulls the sub-inspection's current code through the delegate, so
                // forceEvent can end up anywhere from 0 to 8 even though a direct call here is
                // limited to 1.
                useSubiSettings = true;
                int? val = GetSubiForceEcat?.Invoke();
                if (val == null)
                    return;

                forceEvent = val.Value;

                Nullable<bool> boolVal = GetSubiForceNote?.Invoke();
                if (boolVal == null)
                    return;

                forceNote = boolVal.Value;
            }
            else
            {
                // An explicit value stops inheritance, so later sub-inspection pushes skip this
                // test.
                useSubiSettings = false;
                this.forceEvent = ecat;
                this.forceNote = note;
            }
        }

        public List getforcenote()
        {
            List ret = new List();
            // Reports -1 while inheriting, so a script cannot read the inherited code back from
            // this test.
            ret.Add(useSubiSettings ? -1 : forceEvent);
            ret.Add(forceNote);
            return ret;
        }

        [MethodHiddenAttribute]
        public void UpdateForceNote(bool forceNote)
        {
            // Pushed by the sub-inspection only while this test inherits; it leaves
            // useSubiSettings unchanged.
            this.forceNote = forceNote;
        }

        [MethodHiddenAttribute]
        public void UpdateForceEvent(int forceEvent)
        {
            this.forceEvent = forceEvent;
        }

        [MethodHiddenAttribute]
        public bool GetForceEventValue()
        {
            // The event is forced when bit 0 of the code is set or the code is exactly 8; for
            // example 1, 5 and 8 give true, 4 gives false.
            return ((forceEvent & 1) == 1) || (forceEvent == 8);
        }

        [MethodHiddenAttribute]
        public bool GetForceNoteValue()
        {
            return forceNote;
        }

        [MethodHiddenAttribute]
        public bool GetUseSubiSettings()
        {
            return useSubiSettings;
        }
    }

    /// <summary>
    /// Checkbox test holding a checked flag, a required flag and a validated DMS event. It takes no
    /// part in the force-note rules.
    /// </summary>
    public class CBRepresentation : IndividualDMSEventTest
    {
        private int vertSize;
        public CBRepresentation(Boolean isChecked, Boolean isRequired, String note, DEState state, 
            Boolean isEnabled, Dictionary<int, String> trace, bool visible, int verticalsize,
                                String eventStr) 
            : base(TestType.Checkbox, state, trace, eventStr)
        {
            // value, note, enabled and required have plain setters with no checks. Only
            // verticalsize and the event are validated.
            this.value     = isChecked;
            this.note      = note;
            this.enabled    = isEnabled;
            this.required   = isRequired;
            this.visible    = visible;
            this.verticalsize = verticalsize;
        }

        public Boolean value { get; set; }

        public String note { get; set; }

        public Boolean enabled { get; set; }

        public Boolean required { get; set; }

        public bool visible { get; set; }

        public int verticalsize
        {
            get { return vertSize; }
            set
            {
                // Only 0 and 1 are kept; any other value is reported to the console and the old
                // size stays.
                if (value == 0 || value == 1)
                    vertSize = value;
                else
                    WriteConsole(HSIStrings.GetResourceString(ScriptStr.VerticalSizeNotValid, value.ToString()));
            }
        }
    }

    /// <summary>
    /// Defect-list test. It keeps a Python list of defect names and a parallel list of counts, plus
    /// sample size, ncu and a force-note rule that can inherit from the sub-inspection.
    /// </summary>
    public class DefListRepresentation : IndividualDMSEventTest
    {
        /// <summary>
        /// Holds one count per defect, at the same index as the defect name. The defects setter
        /// rebuilds both lists together to keep them aligned.
        /// </summary>
        public List<int> defectCounts;
        /// <summary>
        /// Set true by any assignment to defects, None included. Nothing in this class sets it back
        /// to false.
        /// </summary>
        public bool defectsmodified;

        /// <summary>
        /// ss and nc back samplesize and ncu; their setters report a negative value through
        /// WriteError but still store it.
        /// </summary>
        private int ss, nc;
        private IronPython.Runtime.PythonList Defects;
        /// <summary>
        /// Keeps the list passed to the constructor by reference. The defects setter builds a new
        /// list and never changes this one.
        /// </summary>
        private List<String> origDefects;
        private bool forceNote, useSubiSettings;
        private int forceEvent;
        [MethodHiddenAttribute] public Func<bool> GetSubiForceNote; 
        [MethodHiddenAttribute] public Func<int>  GetSubiForceEcat; 

        public DefListRepresentation(List<string> defList, List<int> curValues, int sampleSize, String note, int NCU, DEState state, Boolean isEnabled,
                                      Dictionary<int, String> trace, String eventStr, bool forceNote, int forceEvent, bool useSubiSettings)
            : base(TestType.DefectList, state, trace, eventStr)
        {
            // The names are copied into a Python list so scripts see a native list, separate from
            // origDefects.
            Defects = new IronPython.Runtime.PythonList();
            foreach (String tmp in defList)
                Defects.Add(tmp);

            this.origDefects = defList;

            defectCounts = new List<int>();
            // Counts are aligned with the defect list: missing current values start at 0 and extra
            // ones beyond the defect count are dropped.
            for (int i = 0; i < defectcount; i++)
            {
                // For example, three defects with curValues [2] give counts [2, 0, 0].
                if (curValues.Count > i)
                    defectCounts.Add(curValues[i]);
                else
                    defectCounts.Add(0);
            }

            // Goes through the validating setter, so a negative sample size from the caller is
            // reported here.
            this.samplesize = sampleSize;
            this.ncu        = NCU;
            this.note    = note;
            enabled   = isEnabled;
            this.forceEvent = forceEvent;
            this.forceNote = forceNote;
            this.useSubiSettings = useSubiSettings;
        }

        public String note { get; set; }

        public String overrideprocess { get; set; }

        /// <summary>
        /// Returns -1 when the index is past the end. For example, with three defects, getvalue(3)
        /// passes the first check, fails the bounds check and returns -1, while getvalue(5) reports
        /// both errors.
        /// </summary>
        public int getvalue(int index)
        {
            // Index equal to the defect count passes this check but is caught by the bounds check
            // below; -1 is returned when the index is out of range.
            if (index > defectcount)
                WriteError(HSIStrings.GetResourceString(ScriptStr.BadIndex, defectcount.ToString()));

            if (defectCounts.Count <= index)
                WriteError(ScriptStr.BadIndexNotExist);
            else
                return defectCounts[index];

            return -1;
        }

        public void setvalue(int index, int value)
        {
            if (index > defectcount)
                WriteError(HSIStrings.GetResourceString(ScriptStr.BadIndex, defectcount.ToString()));

            // A negative count is reported but, if WriteError returns, is still written at a valid
            // index.
            if (value < 0)
                WriteError(ScriptStr.BadIndexNegative);

            // Only indexes inside the current counts list are written.
            if (defectCounts.Count <= index)
                WriteError(ScriptStr.BadIndexNotExist);
            else
                defectCounts[index] = value;
        }

        public IronPython.Runtime.PythonList defects
        {
            get { return this.Defects; }
            set
            {
                // Assigning the list replaces every defect and resets all counts to 0, and marks
                // the list as modified even for None.
                this.Defects = new IronPython.Runtime.PythonList();
                defectsmodified = true;
                defectCounts.Clear();

                if (value != null)
                {
                    // A new manager and defect cache are fetched on every assignment to defects.
                    DefectCache cache = new DMDLManager(State.Ado, State.Cfg).GetCache();
                    foreach (Object o in value)
                    {
                        String curDef = o as String;
                        // Non-string items are skipped silently; strings not found in the defect
                        // cache are only reported to the console and left out.
                        if (curDef != null)
                        {
                            if (cache.ContainsDescription(curDef))
                            {
                                // For example, with only "Scratch" in the cache, assigning
                                // ["Scratch", 5, "Unknown"] leaves defects ["Scratch"] and counts
                                // [0].
                                this.Defects.Add(curDef);
                                defectCounts.Add(0);
                            }
                            else
                                WriteConsole("The defect '" + curDef + "' does not exist.");
                        }
                    }
                }
            }
        }

        public int samplesize
        {
            get { return ss; }
            set
            {
                if (value < 0)
                    WriteError(ScriptStr.BadValueNegative);

                // The value is stored after the check, so a negative sample size still replaces
                // the old one.
                ss = value;
            }
        }

        public int ncu
        {
            get { return nc; }
            set
            {
                if (value < 0)
                    WriteError(ScriptStr.BadValueNegative);

                // As with samplesize, a negative ncu is reported and then stored.
                nc = value;
            }
        }

        private int defectcount
        {
            get
            {
                // The constructor always creates Defects and the setter always replaces it, so in
                // this class the null guard only covers a missing list.
                if (Defects == null)
                    return 0;

                return Defects.Count;
            }
        }

        public Boolean enabled { get; set; }

        public void setforcenote(int ecat, bool note = false)
        {
            // Defect-list tests share the pass/fail range of -1 to 1, while the sub-inspection can
            // push any code from 0 to 8 through UpdateForceEvent.
            if (ecat < -1 || ecat > 1)
            {
                WriteError(HSIStrings.GetResourceString(ScriptStr.EcatIsNotValidDMSTest, ecat.ToString()));
            }
            else if (ecat == -1)
            {
                useSubiSettings = true;
                int? val = GetSubiForceEcat?.Invoke();
                if (val == null)
                    return;

                forceEvent = val.Value;

                // The note flag is read only after the ecat was taken, so a missing note handler
                // leaves forceEvent updated and forceNote unchanged.
                Nullable<bool> boolVal = GetSubiForceNote?.Invoke();
                if (boolVal == null)
                    return;

                forceNote = boolVal.Value;
            }
            else
            {
                // An explicit value stops inheritance, so later sub-inspection pushes skip this
                // test.
                useSubiSettings = false;
                this.forceEvent = ecat;
                this.forceNote = note;
            }
        }

        public List getforcenote()
        {
            List ret = new List();
            // Reports -1 while inheriting, like the pass/fail and numeric tests.
            ret.Add(useSubiSettings ? -1 : forceEvent);
            ret.Add(forceNote);
            return ret;
        }

        [MethodHiddenAttribute]
        public void UpdateForceNote(bool forceNote)
        {
            this.forceNote = forceNote;
        }

        [MethodHiddenAttribute]
        public void UpdateForceEvent(int forceEvent)
        {
            // Stores the pushed code as it is; GetForceEventValue turns it into a bool when read.
            this.forceEvent = forceEvent;
        }

        [MethodHiddenAttribute]
        public bool GetForceEventValue()
        {
            // The event is forced when bit 0 of the code is set or the code is exactly 8; for
            // example 3 and 8 give true, 2 and 0 give false.
            return ((forceEvent & 1) == 1) || (forceEvent == 8);
        }

        [MethodHiddenAttribute]
        public bool GetForceNoteValue()
        {
            return forceNote;
        }

        [MethodHiddenAttribute]
        public bool GetUseSubiSettings()
        {
            return useSubiSettings;
        }
    }

    /// <summary>
    /// Text test holding a string, with visibility and size settings and no event or trace data.
    /// </summary>
    public class TextRepresentation : TestRepresentation
    {
        private int vertSize;
        public TextRepresentation(String txt, DEState state, bool visible, int verticalsize) : base(TestType.Text, state)
        {
            // The text is stored as given, and scripts can replace it freely.
            this.text    = txt;
            this.visible = visible;
            this.verticalsize = verticalsize;
        }

        public String text { get; set; }

        public bool visible { get; set; }

        public int verticalsize
        {
            get { return vertSize; }
            set
            {
                // Only 0 and 1 are kept; any other value is reported to the console and the old
                // size stays.
                if (value == 0 || value == 1)
                    vertSize = value;
                else
                    WriteConsole(HSIStrings.GetResourceString(ScriptStr.VerticalSizeNotValid, value.ToString()));
            }
        }
    }
}
