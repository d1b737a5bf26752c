using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using VirtualDisplay;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VFD_Setup.Tests
{
    /// <summary>
    /// Runs the tests' form work on one UI thread, answers the program's message boxes and file
    /// dialogs as a user would, and reaches Form1's controls by name.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static readonly Queue<string> answers = new Queue<string>();
        /// <summary>The texts of the message boxes shown, in order.</summary>
        public static readonly List<string> Shown = new List<string>();
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        static Ui()
        {
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                foreach (var action in work.GetConsumingEnumerable()) action();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            if (!done.Wait(TimeSpan.FromMinutes(5))) throw new TimeoutException();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Runs action on a shown Form1 against a display stand-in of the given family.</summary>
        public static void WithForm(Action<Form1, Display> action, int firmware = 0, string model = null)
        {
            var display = new Display("COM7", firmware, model);
            display.Start();
            try
            {
                Run(() =>
                {
                    Shown.Clear();
                    answers.Clear();
                    var form = new Form1();
                    form.Show();
                    Application.DoEvents();
                    try { action(form, display); }
                    finally { form.Close(); form.Dispose(); }
                });
            }
            finally { display.Stop(); }
        }

        /// <summary>Replies to the next dialogs: a button's text, or a file path for a file dialog.</summary>
        public static void Answer(params string[] replies)
        {
            foreach (var r in replies) answers.Enqueue(r);
        }

        static void AnswerDialogs()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (f is Form1 || !f.Visible) continue;
                var text = f.GetType().GetField("msgbox_text", Any);
                if (text != null)
                {
                    Shown.Add((string)text.GetValue(f));
                    var buttons = ((Button[])f.GetType().GetField("buttons", Any).GetValue(f)).Where(b => b != null).ToArray();
                    string reply = answers.Count > 0 ? answers.Dequeue() : buttons[0].Text;
                    buttons.First(b => b.Text.Replace("&", "") == reply).PerformClick();
                }
                else if (answers.Count > 0)
                {
                    // A file dialog: the file name goes into its name box, then Open or Save.
                    var controls = All(f).ToArray();
                    controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).First().Text = answers.Dequeue();
                    controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick();
                }
            }
        }

        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (var d in All(c)) yield return d;
            }
        }

        public static T Get<T>(this object target, string name)
        {
            var type = target as Type ?? target.GetType();
            return (T)type.GetField(name, Any).GetValue(target is Type ? null : target);
        }

        public static object Call(this object target, string name, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            return type.GetMethod(name, Any).Invoke(target is Type ? null : target, args);
        }

        /// <summary>Pumps the form until cond holds or ms pass; returns cond.</summary>
        public static bool Until(Func<bool> cond, int ms = 3000)
        {
            DateTime until = DateTime.Now.AddMilliseconds(ms);
            while (!cond() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return cond();
        }

        /// <summary>Whether the display has received these bytes (hex, "1B-40"), waiting for them.</summary>
        public static bool Received(this Display display, string hex)
        {
            return Until(() => { lock (display.Input) return BitConverter.ToString(display.Input.ToArray()).Contains(hex); });
        }

        /// <summary>Clicks a button as a user does.</summary>
        public static void Press(this Form1 form, string button)
        {
            form.Get<Button>(button).PerformClick();
            Application.DoEvents();
        }
    }
}
