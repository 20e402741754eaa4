using System;
using System.Collections.Generic;
using JalleRio.Scripting.Base;
using Xunit;

namespace Tests.Stats
{
    /// <summary>Running Python (IronPython 3.4) with the engines, the compiler, the error manager and the debugger hooks.</summary>
    public class PythonEngineTests
    {
        static PyEngine Engine()
        {
            var engine = new PyEngine();
            engine.SetConsole(new PyConsole(true));
            return engine;
        }

        [Fact]
        public void EnginesRunScriptsInTheirScope()
        {
            PyEngine engine = Engine();
            engine.SetVariable("x", 2);
            // Execute returns a task; Wait makes the variables readable below.
            engine.Execute("import math\ny = x * 3\nz = math.sqrt(16)").Wait();
            // Python ints come back as int, and math.sqrt as double.
            Assert.Equal(6, engine.GetVariable("y"));
            Assert.Equal(4.0, engine.GetVariable("z"));

            // Evaluation works on a copy: locals come back, the shared scope is left alone.
            var locals = new Dictionary<object, object> { { "k", 5 } };
            string error;
            Assert.True(engine.ContextEval("m = k * y", true, locals, out error));
            Assert.Equal(30, locals["m"]);
            // A name never assigned in the scope reads as null.
            Assert.Null(engine.GetVariable("m"));

            var async = new PyEngineAsync();
            async.SetConsole(new PyConsole(true));
            // Wait gives up after 10 s and returns false, which fails the assertion.
            Assert.True(async.Execute("r = sum(range(1000))").Wait(10000));
            Assert.Equal(499500, async.GetVariable("r"));
            var endless = async.Execute("while True:\n    pass\n");
            // The endless script runs on its own, so the status reads Running straight after
            // Execute.
            Assert.Equal(PyEngineAsync.EngineStatus.Running, async.Status);
            async.ForceStop();
            // The stop surfaces as a faulted task whose inner exception carries the abort message.
            Assert.Equal("Python engine was aborted.", Assert.Throws<AggregateException>(() => endless.Wait(5000)).InnerException.Message);
            Assert.Equal(PyEngineAsync.EngineStatus.Stopped, async.Status);
        }

        [Fact]
        public void CompilerReportsSyntaxErrorsWithTheirLine()
        {
            List<CompileError> errors;
            Assert.True(PyCompiler.ValidCode("a = 1\nif a:\n    b = 2\n", out errors));
            Assert.False(PyCompiler.ValidCode("a = 1\nif a\n    b = 2\n", out errors));
            Assert.Equal(2, errors[0].Line);
            // Scripts are Python 3: the Python 2 print statement is a syntax error.
            Assert.False(PyCompiler.ValidCode("print 'x'\n", out errors));
        }

        [Fact]
        public void ErrorManagerReportsRetriesAndStops()
        {
            PyEngine engine = Engine();
            var manager = new PyErrorManager();
            string syntax = null, runtime = null;
            bool aborted = false;
            manager.SyntaxError += (code, line, column, message) => syntax = line + ": " + message;
            manager.RuntimeError += (line, func, message, detail) => runtime = line + " " + func + ": " + message;
            manager.SelfAbort += () => aborted = true;
            engine.SetExceptionHandler(manager);

            engine.Execute("a = 1\nb = (\n").Wait();
            Assert.Equal("3: unexpected EOF while parsing", syntax);
            engine.Execute("a = 1\nb = a / 0\n").Wait();
            // The line comes first, then the function (here the module level), then the .NET
            // division message.
            Assert.Equal("2 <module>: Attempted to divide by zero.", runtime);

            // A restart runs the whole script again; a stop ends it where it is.
            int tries = 0;
            // The first two calls throw and the third passes, so the script runs three times in
            // all.
            engine.SetVariable("restart", new Action(() => { if (tries++ < 2) throw new UserRestartException(); }));
            engine.Execute("restart()\ndone = 1").Wait();
            Assert.Equal(3, tries);
            engine.SetVariable("stop", new Action(() => { throw new UserStopException(); }));
            engine.Execute("stop()\nafter = 1").Wait();
            Assert.True(aborted);
            Assert.Null(engine.GetVariable("after"));
        }

        [Fact]
        public void DebuggerSeesLinesAndTheFinalVariables()
        {
            PyEngine engine = Engine();
            var debugger = new PyDebugger(new PyErrorManager());
            var lines = new List<int>();
            IDictionary<object, object> final = null;
            debugger.Line += (line, locals, globals, top) => { lines.Add(line); debugger.ResetEvent.Set(); };
            debugger.Termination += (locals, globals) => final = locals;
            engine.SetDebugger(debugger);
            engine.Execute("a = 1\nb = a + 1\nc = b * 3\n").Wait();
            // IronPython 3.4 reports no line event for the first line of a module.
            Assert.Equal(new[] { 2, 3 }, lines);
            // b is 2, so c is 6.
            Assert.Equal(6, final["c"]);
        }
    }
}
