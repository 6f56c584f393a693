using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace FenroNo.Tests
{
    /// <summary>
    /// Answers the modal dialogs (message boxes and forms shown with ShowDialog) that code under test
    /// opens while it is in scope, so a test never waits for a user.
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly Func<Form, DialogResult> answer;

        /// <summary>Captions and texts of the dialogs answered, in order.</summary>
        public List<string> Seen { get; } = new List<string>();

        /// <summary>Gives each dialog the next answer; the last one repeats.</summary>
        public DialogAnswerer(params DialogResult[] answers)
        {
            var queue = new Queue<DialogResult>(answers.Length == 0 ? new[] { DialogResult.OK } : answers);
            answer = form => queue.Count > 1 ? queue.Dequeue() : queue.Peek();
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>Lets the handler work on each dialog (fill fields, pick rows) and return its answer.</summary>
        public DialogAnswerer(Func<Form, DialogResult> handler)
        {
            answer = handler;
            timer.Tick += Tick;
            timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Modal || !form.Visible || form.IsDisposed)
                    continue;
                Seen.Add(form.Text + ": " + MessageText(form));
                form.DialogResult = answer(form);
            }
        }

        /// <summary>The text of a message box, or the texts of a form's labels.</summary>
        public static string MessageText(Form form)
        {
            var field = form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .FirstOrDefault(f => f.FieldType == typeof(string) && f.Name.IndexOf("text", StringComparison.OrdinalIgnoreCase) >= 0);
            if (field != null)
                return (string)field.GetValue(form);
            return string.Join(" ", AllControls(form).OfType<Label>().Select(l => l.Text));
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (var child in AllControls(c))
                    yield return child;
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
