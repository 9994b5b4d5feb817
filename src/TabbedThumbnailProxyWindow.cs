/*
 * A 1x1 form stands in as the window the taskbar is told about for one TabbedThumbnail preview.
 * Each message first goes to TaskbarWindowManager.DispatchMessage, which can suppress default
 * handling, but destroy and close messages reach the base form regardless. Explicit disposal also
 * disposes the preview and drops the reference.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing;

namespace c7
{
    internal sealed class TabbedThumbnailProxyWindow : Form, IDisposable
    {
        private const int WM_DESTROY = 0x0002;
        private const int WM_NCDESTROY = 0x0082;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_CLOSE = 0xF060;

        internal TabbedThumbnailProxyWindow(TabbedThumbnail preview)
        {
            TabbedThumbnail = preview;
            Size = new Size(1, 1);

            // If we have any title, copy that over
            if (!string.IsNullOrEmpty(preview.Title))
            {
                this.Text = preview.Title;
            }
        }

        internal TabbedThumbnail TabbedThumbnail { get; private set; }

        internal IntPtr WindowToTellTaskbarAbout { get { return this.Handle; } }

        protected override void WndProc(ref Message m)
        {
            bool preventForwarding = false;

            // A true result marks the message as handled, so base processing is skipped further
            // down.
            if (TabbedThumbnail != null)
                preventForwarding = TaskbarWindowManager.DispatchMessage(ref m, TabbedThumbnail.TaskbarWindow);

            // Receiving these here complicates Dispose logic. Destroy them immediately.
            if (m.Msg == WM_DESTROY ||
                m.Msg == WM_NCDESTROY ||
                (m.Msg == WM_SYSCOMMAND && (int)m.WParam == SC_CLOSE))
            {
                base.WndProc(ref m);
                return;
            }

            if (!preventForwarding)
                base.WndProc(ref m);
        }

        #region IDisposable Members

        ~TabbedThumbnailProxyWindow()
        {
            // The finalizer passes false, so the preview is not disposed from the finalizer
            // thread.
            this.Dispose(false);
        }

        void IDisposable.Dispose()
        {
            // Must not be allowed to throw, in case we're being disposed from finalizer
            this.Dispose(true); // true because Dispose() was explicitly called by the user
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (TabbedThumbnail != null)
                    TabbedThumbnail.Dispose();
                // Clearing the reference stops WndProc from dispatching later messages for a
                // disposed preview.
                TabbedThumbnail = null;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
