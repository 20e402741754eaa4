/*
 * Runs the base engine's Execute on a new STA thread and returns a task that completes when that
 * run ends. Status is Running or Stopped, guarded by a lock and announced by an event. ForceStop
 * fails the current task and aborts the thread; Reset and Dispose both call it first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JalleRio.Scripting.Base
{
    public class PyEngineAsync : PyEngine, IDisposable
    {
        public enum EngineStatus { Stopped, Running };

        private Thread EngineThread;
        private Object lockObj = new Object();
        private TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

        private EngineStatus status = EngineStatus.Stopped;

        public PyEngineAsync() : base() { }

        public sealed override Task Execute(string code)
        {
            if (Status == EngineStatus.Running)
            {
                // While a run is active, the code is not run and an already-completed task is
                // returned.
                return Task.FromResult(0);
            }

            tcs = new TaskCompletionSource<bool>();
            // runTcs pins this run's task, so an old thread never completes or marks Stopped a
            // newer run after tcs is replaced.
            var runTcs = tcs;

            EngineThread = new Thread(() =>
            {
                try
                {
                    base.Execute(code).Wait();
                }
                finally
                {
                    if (ReferenceEquals(tcs, runTcs))
                        Status = EngineStatus.Stopped;
                    runTcs.TrySetResult(true);
                }
            });

            ThreadStart(EngineThread);
            return tcs.Task;
        }

        public override void Reset()
        {
            ForceStop();
            base.Reset();
        }

        public EngineStatus Status
        {
            get { lock(lockObj){ return status; } }
            // The event fires outside the lock, with a null sender, on every set, even when the
            // value is unchanged.
            private set { lock (lockObj) { status = value; }  StatusChanged?.Invoke(null, new EventArgs()); }
        }

        public event EventHandler StatusChanged;

        public void ForceStop()
        {
            if (Status != EngineStatus.Running)
                return;

            // The task is failed before the abort, so the thread's finally block cannot complete
            // it first.
            tcs.TrySetException(new Exception("Python engine was aborted."));
            // The base Execute catches the abort and calls ResetAbort, so the thread's finally
            // block still runs and sets Stopped again unless a newer run has started.
            EngineThread.Abort();
            Status = EngineStatus.Stopped;
        }

        private void ThreadStart(Thread thread)
        {
            thread.SetApartmentState(ApartmentState.STA);
            // Running is set before Start, so the thread's own Stopped in its finally always comes
            // after it.
            Status = EngineStatus.Running;
            thread.Start();
        }

        public void Dispose()
        {
            ForceStop();
        }
    }
}
