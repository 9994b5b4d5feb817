namespace c7
{
	using System;

	/// <summary>
	/// Provide data for the window being closed.
	/// </summary>
	public class TabbedThumbnailClosedEventArgs : TabbedThumbnailEventArgs
	{
		public TabbedThumbnailClosedEventArgs(IntPtr windowHandle)
			: base(windowHandle)
		{
		}

		/// <summary>
		/// Handlers may set this; it starts as false.
		/// </summary>
		public bool Cancel { get; set; }
	}
}
