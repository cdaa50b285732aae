using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace QuavaZa.Tests
{
    /// <summary>Drives the windows as a person would: their parts, their handlers, their dialogs.</summary>
    public static class Ui
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, Any).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            try
            {
                return owner.GetType().GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(owner, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>Runs the message loop until the condition holds or the time is up.</summary>
        public static bool Pump(Func<bool> until, double seconds = 30)
        {
            var watch = Stopwatch.StartNew();
            while (!until())
            {
                if (watch.Elapsed.TotalSeconds > seconds) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Answers the next modal window that shows a button with this text or result, and
        /// hands back its caption and text through the callback; stopping the timer it gives back
        /// ends the wait.
        /// </summary>
        public static System.Windows.Forms.Timer Answer(Func<Button, bool> button, Action<Form> seen = null)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            var watch = Stopwatch.StartNew();
            timer.Tick += (s, e) =>
            {
                if (watch.Elapsed.TotalSeconds > 60) timer.Stop();
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    var target = form.Controls.OfType<Button>().FirstOrDefault(button);
                    if (form.Modal && target != null)
                    {
                        timer.Stop();
                        seen?.Invoke(form);
                        target.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        public static System.Windows.Forms.Timer Answer(DialogResult result, Action<Form> seen = null)
        {
            return Answer(b => b.DialogResult == result || b.Text == result.ToString(), seen);
        }
    }
}
