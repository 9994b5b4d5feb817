using System;

namespace c7
{
	/// <summary>
	/// EventArgs for thumbnail button click event.
	/// </summary>
	public class ThumbnailButtonClickedEventArgs : EventArgs
	{
		public ThumbnailButtonClickedEventArgs(IntPtr windowHandle, ThumbnailToolBarButton button)
		{
			// Both values are fixed at construction. The private setters keep handlers from
			// replacing them.
			ThumbnailButton = button;
			WindowHandle = windowHandle;
		}

		/// <summary>
		/// Gets the <see cref="System.IntPtr"/> for the associated form.
		/// </summary>
		public IntPtr WindowHandle { get; private set; }

		/// <summary>
		/// Gets the <see cref="ThumbnailToolBarButton"/> that was clicked.
		/// </summary>
		public ThumbnailToolBarButton ThumbnailButton { get; private set; }
	}
}
