using System;


namespace c7
{
    /// <summary>
    /// Event args used by the event handlers used for the DWM tabbed thumbnail APIs.
    /// </summary>
    public class TabbedThumbnailEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the TabbedThumbnailEventArgs class.
        /// </summary>
        public TabbedThumbnailEventArgs(IntPtr windowHandle)
        {
            // The handle is set once here; the private setter keeps it fixed for the life of the
            // event args.
            this.WindowHandle = windowHandle;
        }

        /// <summary>
        /// Gets the window handle of the window associated with the event.
        /// </summary>
        public IntPtr WindowHandle { get; private set; }
    }

    /// <summary>
    /// Event args used by the DwmSetIconicThumbnail and DwmSetIconicLivePreviewBitmap APIs.
    /// </summary>
    public class TabbedThumbnailBitmapRequestedEventArgs : TabbedThumbnailEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the TabbedThumbnailBitmapRequestedEventArgs class.
        /// </summary>
        /// <param name="windowHandle">The handle of the window that is being represented in a tab.</param>
        public TabbedThumbnailBitmapRequestedEventArgs(IntPtr windowHandle)
            : base(windowHandle)
        {
        }

        /// <summary>
        /// Gets or sets whether the returned bitmap was as a result of handling an event.
        /// </summary>
        public bool Handled { get; set; }
    }
}
