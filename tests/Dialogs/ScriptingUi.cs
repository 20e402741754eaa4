using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests.Dialogs
{
    /// <summary>
    /// Reaches a dialog's own controls by their field names and answers the modal windows the
    /// code opens itself, so the scripting dialogs can be driven the way a user's clicks reach them.
    /// </summary>
    public static class ScriptingUi
    {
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

        /// <summary>Raises the handler the designer wired to a control's event.</summary>
        public static void Raise(object owner, string handler, params object[] args)
        {
            owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        /// <summary>
        /// Runs act; every window that opens meanwhile is handed to answer (which clicks its
        /// buttons or closes it). Returns the texts of the windows seen. Windows still open after
        /// the bound are closed and the test fails.
        /// </summary>
        public static List<string> Answering(Action act, Action<Form> answer, int seconds = 30)
        {
            var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var seen = new List<string>();
            var handled = new HashSet<Form>();
            DateTime end = DateTime.Now.AddSeconds(seconds);
            bool overdue = false;
            Exception failure = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f) && f.Visible).ToList())
                {
                    if (handled.Add(f))
                    {
                        seen.Add(f.Text + ": " + string.Join(" ", AllText(f)));
                        // Answered from the message loop, not inside the tick, so that the
                        // windows the answer opens are answered too.
                        f.BeginInvoke((Action)(() =>
                        {
                            try
                            {
                                answer(f);
                            }
                            catch (Exception ex)
                            {
                                failure = failure ?? ex;
                                f.Close();
                            }
                        }));
                    }
                    else if (DateTime.Now > end)
                    {
                        overdue = true;
                        f.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (failure != null)
                throw new Exception("answering " + string.Join(" | ", seen), failure);
            Assert.False(overdue, "a window stayed open: " + string.Join(" | ", seen));
            return seen;
        }

        /// <summary>Clicks the button of the window with the given text, or closes the window.</summary>
        public static void Click(Form f, string text)
        {
            Button b = All(f).OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == text);
            if (b != null)
                b.PerformClick();
            else
                f.Close();
        }

        public static IEnumerable<Control> All(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control x in All(child))
                    yield return x;
            }
        }

        static IEnumerable<string> AllText(Form f)
        {
            // Mono's message box paints its text itself.
            FieldInfo msg = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (msg != null)
                return new[] { (string)msg.GetValue(f) };
            return All(f).Where(c => !(c is Button) && !string.IsNullOrEmpty(c.Text)).Select(c => c.Text);
        }

        /// <summary>Pumps the message loop until done holds or the bound passes.</summary>
        public static bool PumpUntil(Func<bool> done, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }
    }
}
