using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.Dialogs
{
    /// <summary>
    /// Drives the retrieval and picking dialogs the way a user's clicks reach them: reads their
    /// controls by field name, answers the modal windows the code opens (Next), and shows a dialog
    /// modally with a bound (Show), so that no test can hang on a window left open.
    /// </summary>
    public static class RetrievalUi
    {
        private static Exception failure;
        private static readonly List<Form> answered = new List<Form>();

        /// <summary>The control (or other member) the dialog keeps in the named field.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null)
                    return (T)f.GetValue(owner);
            }
            throw new ArgumentException(owner.GetType().Name + " has no field " + name);
        }

        /// <summary>Raises a control's own event through its protected On... method.</summary>
        public static void Raise(Control control, string onEvent, EventArgs e)
        {
            for (Type t = control.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { e.GetType() }, null);
                if (m != null)
                {
                    m.Invoke(control, new object[] { e });
                    return;
                }
            }
            throw new ArgumentException(control.GetType().Name + " has no " + onEvent);
        }

        /// <summary>Clicks a HighLightButton: its inner button takes no focus, so PerformClick would not reach it.</summary>
        public static void ClickHighLight(Control button)
        {
            Raise(Field<Button>(button, "flatButton"), "OnClick", EventArgs.Empty);
        }

        /// <summary>When the next window of type T opens, act is run on it from the message loop.</summary>
        public static void Next<T>(Action<T> act, int seconds = 20) where T : Form
        {
            Next(f => f is T, f => act((T)f), typeof(T).Name, seconds);
        }

        /// <summary>Clicks the button with the given text on the next message box; seen gets its text.</summary>
        public static void NextMessage(string button, Action<string> seen = null)
        {
            Next(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                seen?.Invoke((string)Field<string>(f, "msgbox_text"));
                f.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            }, "message box", 20);
        }

        private static void Next(Func<Form, bool> match, Action<Form> act, string what, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && match(x));
                if (f == null && DateTime.Now < end)
                    return;
                timer.Stop();
                timer.Dispose();
                if (f == null)
                {
                    failure = failure ?? new TimeoutException(what + " did not open");
                    return;
                }
                answered.Add(f);
                try
                {
                    act(f);
                }
                catch (Exception ex)
                {
                    failure = failure ?? ex;
                    f.Close();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Shows dlg modally; answers scheduled with Next run meanwhile. Windows still open after the
        /// bound are closed and the test fails; so does a failure inside an answer.
        /// </summary>
        public static DialogResult Show(Form dlg, int seconds = 60)
        {
            failure = null;
            DateTime end = DateTime.Now.AddSeconds(seconds);
            var watchdog = new Timer { Interval = 200 };
            watchdog.Tick += (s, e) =>
            {
                if (DateTime.Now < end)
                    return;
                failure = failure ?? new TimeoutException(dlg.GetType().Name + " was left open");
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    f.Close();
            };
            watchdog.Start();
            DialogResult result;
            try
            {
                result = dlg.ShowDialog();
            }
            finally
            {
                watchdog.Stop();
                watchdog.Dispose();
                // The windows the code opened and left to the collector are let go of here, while
                // their owner can still lay itself out.
                foreach (Form f in answered.Where(f => f != dlg))
                    f.Dispose();
                answered.Clear();
            }
            Exception ex = failure;
            failure = null;
            if (ex != null)
                throw new Exception("while " + dlg.GetType().Name + " was open: " + ex.Message, ex);
            return result;
        }
    }
}
