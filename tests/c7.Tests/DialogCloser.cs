using System;
using System.Linq;
using System.Windows.Forms;

namespace c7.Tests
{
    /// <summary>
    /// Answers every modal dialog that the code under test opens while it lives, as a user's
    /// click would, so that a test on the UI thread is not left waiting.
    /// </summary>
    internal sealed class DialogCloser : IDisposable
    {
        readonly Timer t = new Timer { Interval = 100 };
        bool live = true;   // a tick still queued after Dispose must not answer a later dialog

        internal DialogCloser(DialogResult answer = DialogResult.OK)
        {
            t.Tick += (s, e) =>
            {
                if (!live) return;
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    f.DialogResult = answer;
            };
            t.Start();
        }

        public void Dispose() { live = false; t.Dispose(); }
    }
}
