// Stand-in for the Windows API Code Pack's TaskbarWindowManager, TaskbarWindow and TabbedThumbnail:
// the windows the taskbar knows, their thumbnail toolbar buttons (ITaskbarList3.ThumbBarAddButtons),
// and the WM_COMMAND/THBN_CLICKED message by which Windows reports a button click. TaskbarView
// sends that message when one of its buttons is clicked.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace c7
{
	/// <summary>A window the taskbar knows about, with its thumbnail toolbar buttons.</summary>
	internal sealed class TaskbarWindow
	{
		internal TaskbarWindow(IntPtr windowHandle) { WindowHandle = windowHandle; }

		internal IntPtr WindowHandle { get; private set; }

		/// <summary>The buttons in toolbar order; a button's ID is its index.</summary>
		internal ThumbnailToolBarButton[] ThumbnailButtons { get; set; }
	}

	/// <summary>
	/// A window's tab in the taskbar's thumbnails, with its title. c7 makes no tabs, so none is
	/// created and there is nothing to release.
	/// </summary>
	public sealed class TabbedThumbnail : IDisposable
	{
		public string Title { get; }

		internal TaskbarWindow TaskbarWindow { get; }

		public void Dispose() { }
	}

	internal static class TaskbarWindowManager
	{
		internal const int WM_COMMAND = 0x0111;
		internal const int THBN_CLICKED = 0x1800;

		private static readonly List<TaskbarWindow> windows = new List<TaskbarWindow>();

		/// <summary>The entry for a window handle, made on first use.</summary>
		internal static TaskbarWindow GetWindow(IntPtr windowHandle)
		{
			TaskbarWindow w = Find(windowHandle);
			if (w == null)
			{
				w = new TaskbarWindow(windowHandle);
				windows.Add(w);
			}
			return w;
		}

		internal static TaskbarWindow Find(IntPtr windowHandle)
		{
			return windows.Find(x => x.WindowHandle == windowHandle);
		}

		/// <summary>Windows drops a destroyed window's entry and its buttons.</summary>
		internal static void Remove(IntPtr windowHandle)
		{
			TaskbarWindow w = Find(windowHandle);
			if (w == null)
				return;
			if (w.ThumbnailButtons != null)
				foreach (ThumbnailToolBarButton b in w.ThumbnailButtons)
					b.Changed -= ButtonChanged;
			windows.Remove(w);
		}

		/// <summary>
		/// As ThumbBarAddButtons, this can be done once for a window; the buttons are changed in place
		/// afterwards.
		/// </summary>
		internal static void AddThumbnailButtons(IntPtr windowHandle, params ThumbnailToolBarButton[] buttons)
		{
			if (buttons == null || buttons.Length == 0)
				throw new ArgumentException(Properties.Resources.TaskbarWindowEmptyButtonArray, "buttons");
			TaskbarManager.Instance.Register(windowHandle);
			TaskbarWindow w = GetWindow(windowHandle);
			if (w.ThumbnailButtons != null)
				throw new InvalidOperationException(Properties.Resources.TaskbarWindowManagerButtonsAlreadyAdded);
			w.ThumbnailButtons = (ThumbnailToolBarButton[])buttons.Clone();
			foreach (ThumbnailToolBarButton b in w.ThumbnailButtons)
				b.Changed += ButtonChanged;
			TaskbarManager.Instance.Changed();
		}

		private static void ButtonChanged(object s, EventArgs e)
		{
			TaskbarManager.Instance.Changed();
		}

		/// <summary>
		/// Handles the taskbar's messages for a window: a THBN_CLICKED command raises the Click of the
		/// button with that ID when the button is shown. True when the message was handled.
		/// </summary>
		internal static bool DispatchMessage(ref Message m, TaskbarWindow taskbarWindow)
		{
			if (taskbarWindow == null || m.Msg != WM_COMMAND)
				return false;
			int wParam = m.WParam.ToInt32();
			if (((wParam >> 16) & 0xFFFF) != THBN_CLICKED || taskbarWindow.ThumbnailButtons == null)
				return false;
			int id = wParam & 0xFFFF;
			if (id >= taskbarWindow.ThumbnailButtons.Length)
				return false;
			ThumbnailToolBarButton b = taskbarWindow.ThumbnailButtons[id];
			if (b.Enabled)
				b.FireClick(taskbarWindow.WindowHandle);
			return true;
		}
	}
}
