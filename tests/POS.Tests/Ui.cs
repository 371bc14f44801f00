using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace POS.Tests
{
    /// <summary>
    /// Runs the program's forms on one UI thread, as the program does, and reads and answers the
    /// message boxes that they show: each box's text is kept in Messages and the box is closed with
    /// the next queued answer, or with its first button.
    /// </summary>
    public static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        private static readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                Application.ThreadException += (s, e) => Messages.Add("Unhandled: " + e.Exception);
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => AnswerBoxes();
                timer.Start();
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Runs the test body on the UI thread and rethrows what it throws.</summary>
        public static void Run(Action body)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { body(); }
                    catch (Exception ex) { error = ex; }
                    finally
                    {
                        // The program's own Application.Exit leaves a quit message that would end the
                        // next test's first message box.
                        Pump(50);
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        {
                            f.Dispose();
                        }
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
        }

        /// <summary>Queues the answers for the next message boxes, in order.</summary>
        public static void Answer(params DialogResult[] results)
        {
            foreach (DialogResult r in results)
            {
                answers.Enqueue(r);
            }
        }

        /// <summary>Lets the form's events run for a while.</summary>
        public static void Pump(int milliseconds = 200)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>The control of that name inside the form (designer names).</summary>
        public static T Find<T>(Control root, string name) where T : Control
        {
            Control[] found = root.Controls.Find(name, true);
            if (found.Length == 0)
            {
                throw new InvalidOperationException("No control " + name + " on " + root.Name);
            }
            return (T)found[0];
        }

        /// <summary>A private field of a form, for the state that the program keeps in fields.</summary>
        public static T Field<T>(object form, string name)
        {
            for (Type t = form.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (fi != null)
                {
                    return (T)fi.GetValue(form);
                }
            }
            throw new InvalidOperationException("No field " + name);
        }

        /// <summary>Calls a private method of a form, such as a button's click handler.</summary>
        public static object Call(object form, string name, params object[] args)
        {
            MethodInfo mi = form.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return mi.Invoke(form, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        private static void AnswerBoxes()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm" && form.Visible)
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Messages.Add(form.Text + ": " + text.GetValue(form));
                    Button[] buttons = (Button[])form.GetType().GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                    form.DialogResult = answers.Count > 0 ? answers.Dequeue() : buttons.First(b => b != null).DialogResult;
                    form.Close();
                }
            }
        }
    }
}
