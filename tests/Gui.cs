/*
 * Lets tests drive a real form on their own thread. Reflection reads, writes and calls members by
 * name whatever their access. The pumping helpers run messages with Application.DoEvents, so
 * timers, clicks and dialogs make progress while the test waits.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace Tests
{
    /// <summary>Drives a form on the test's thread: reads its private members and pumps its messages.</summary>
    internal static class Gui
    {
        private const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object owner, string field)
        {
            // A private field declared in a base class is not found here, so GetValue is then
            // called on null.
            return (T)owner.GetType().GetField(field, ANY).GetValue(owner);
        }

        public static void Set(object owner, string field, object value)
        {
            owner.GetType().GetField(field, ANY).SetValue(owner, value);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, ANY).Invoke(owner, args);
        }

        public static void Pump(Func<bool> until, int timeoutMs = 30000)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!until())
            {
                if (clock.ElapsedMilliseconds > timeoutMs)
                    throw new TimeoutException("the window did not reach the expected state");
                // DoEvents runs the form's queued messages and timer ticks; the 10 ms sleep keeps
                // the loop from spinning between checks.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs the click while a timer closes the dialog titled so that it opens; gives the texts
        /// of the dialog's controls, or null when none opened.
        /// </summary>
        public static string CloseDialog(string title, Action click)
        {
            string texts = null;
            Timer closer = new Timer();
            closer.Interval = 100;
            // The click opens the dialog modally, and ShowDialog's loop keeps this Forms timer
            // ticking on the same thread. The texts are read before Close, and closing lets the
            // click return.
            closer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == title);
                if (dialog != null)
                {
                    texts = string.Join(" ", dialog.Controls.Cast<Control>().Select(control => control.Text));
                    dialog.Close();
                }
            };
            closer.Start();
            click();
            closer.Stop();
            return texts;
        }

        public static void Wait(int ms)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // The extra second keeps the deadline past ms, so Wait returns instead of timing out.
            Pump(() => clock.ElapsedMilliseconds >= ms, ms + 1000);
        }
    }
}
