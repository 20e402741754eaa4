/*
 * Hosts a Python engine together with its console, error routing, debugger and state. Subclasses
 * differ only in which PyEngine they build and which variables they expose. The constructor asks
 * the subclass for the engine, wires the error manager's events to the virtual hooks, and ties the
 * console to both the engine and the state. Reset clears the console and engine and reinstalls
 * GetVariables, so each run starts from fresh objects. Variables added with tracking can later be
 * removed as a group.
 */
using JalleRio.Scripting.Base;
using JalleRio.Scripting.Commands;
using IronPython.Runtime;
using NLog;
using System;
using System.Collections.Generic;

namespace JalleRio.Scripting.Engines {
    public abstract class ScriptEngine<T> where T:PyEngine {
        protected static Logger log = LogManager.GetLogger("python");
        
        protected readonly T Engine;
        public readonly DEState State;
        public PyConsole Console { get; private set; }
        public PyDebugger Debugger { get; private set; }

        protected abstract T GetEngine();
        protected abstract List<Tuple<String, Object>> GetVariables();

        private Dictionary<string, object> trackedVariables = new Dictionary<string, object>();

        /// <summary>
        /// GetEngine and HeadlessConsole are virtual members read here, before the subclass
        /// constructor body has run. Overrides must not depend on fields that the subclass sets in
        /// its own constructor.
        /// </summary>
        protected ScriptEngine(DRANERELMain main) {
            // Set up objects, PyEngine object needs a reference for initializing scope.
            Engine = GetEngine();
            Console = new PyConsole(HeadlessConsole);
            Error = new PyErrorManager();
            Error.RuntimeError += RuntimeError;
			Error.SyntaxError += SyntaxError;
            Error.SelfAbort += SelfAbort;
            Engine.SetExceptionHandler(Error);

            Debugger = new PyDebugger(Error);
            State = new DEState(main);

            // Tie console io to python
            Engine.SetConsole(Console);
            State.SetConsole(Console);
		}

        protected virtual void SelfAbort() {
        }

        protected virtual void SyntaxError(string code, int line, int column, string message) {
        }

        protected virtual void RuntimeError(int line, string func, string exceptionmsg, string exceptiondetail) {
        }

        public bool ContextEval(string code, bool isTopFrame, IDictionary<object, object> locals, out string error) {
            return Engine.ContextEval(code, isTopFrame, locals, out error);
        }

        /// <summary>
        /// GetVariables is called again on every reset, so each run gets newly built command
        /// objects.
        /// </summary>
        public virtual void Reset() {
            Console.Clear();
            Engine.Reset();
            Engine.SetVariables(GetVariables());
        }

        protected virtual Boolean HeadlessConsole {
            get {
                return false;
            }
        }

        public void EnableTracing() {
            Engine.SetDebugger(Debugger);
        }

        private PyErrorManager Error { get; set; }

        #region variable tracking
        /// <summary>
        /// Tracked names go into a dictionary through Add, so tracking the same name twice throws
        /// ArgumentException before the engine variable is set.
        /// </summary>
        public void SetVariable(string name, object value, bool track) {
            if (track) {
                trackedVariables.Add(name, value);
            }
            Engine.SetVariable(Tuple.Create(name, value));
        }

        public object GetVariable(string name) {
            object result;
            if (Engine.TryGetVariable(name, out result)) {
                return result;
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Removes only the tracked names from the engine. Untracked variables stay in place.
        /// </summary>
        public void ClearTrackedVariables() {
            foreach (var variable in trackedVariables) {
                Engine.RemoveVariable(variable.Key);
            }
            trackedVariables.Clear();
        }
        #endregion variable tracking
    }

    public abstract class ScriptEngineSync : ScriptEngine<PyEngine> {

        public ScriptEngineSync(DRANERELMain main)
            : base(main) {
        }

        protected sealed override PyEngine GetEngine() {
            return new PyEngine();
        }
    }

    public abstract class ScriptEngineAsync : ScriptEngine<PyEngineAsync> {

        public ScriptEngineAsync(DRANERELMain main)
            : base(main) {
        }

        protected sealed override PyEngineAsync GetEngine() {
            var engine = new PyEngineAsync();
            // The handler reads the Engine field when it fires, and by then the field holds this
            // same instance. It raises EngineFinished only when the status is Stopped at that
            // moment.
            engine.StatusChanged += (sender, e) => {
                if (Engine.Status == PyEngineAsync.EngineStatus.Stopped && EngineFinished != null) {
                    EngineFinished(this, new EventArgs());
                }
            };
            return engine;
        }

        public event EventHandler EngineFinished;

        public void Abort() {
            Engine.ForceStop();
        }
    }
}
