using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    /// <summary>
    /// Drives modal forms as a user would: a WinForms timer takes one step a tick, each step waiting
    /// until what it needs is open.
    /// </summary>
    internal static class Ui
    {
        internal static void Run(Action show, params Func<bool>[] steps)
        {
            Queue<Func<bool>> queue = new Queue<Func<bool>>(steps);
            DateTime deadline = DateTime.Now.AddSeconds(30);
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += (sender, e) =>
                {
                    if (DateTime.Now > deadline)
                        Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.DialogResult = DialogResult.Abort);
                    else if (queue.Count > 0 && queue.Peek()())
                        queue.Dequeue();
                };
                timer.Start();
                show();
            }
            Assert.Empty(queue);
        }

        internal static Control Find(string name)
        {
            return Application.OpenForms.Cast<Form>().SelectMany(form => form.Controls.Find(name, true)).LastOrDefault();
        }

        /// <summary>
        /// Clicks the named button; posted, so that a dialog it opens doesn't stop the timer. What the
        /// click throws goes to Application.ThreadException, as from a click with the mouse.
        /// </summary>
        internal static Func<bool> Click(string name)
        {
            return () =>
            {
                Button button = Find(name) as Button;
                if (button == null)
                    return false;
                button.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        button.PerformClick();
                    }
                    catch (Exception ex)
                    {
                        Application.OnThreadException(ex);
                    }
                }));
                return true;
            };
        }

        /// <summary>Answers the message box with the given caption.</summary>
        internal static Func<bool> Answer(string caption, DialogResult answer)
        {
            return () =>
            {
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Text == caption);
                if (box == null)
                    return false;
                box.DialogResult = answer;
                return true;
            };
        }
    }
}
