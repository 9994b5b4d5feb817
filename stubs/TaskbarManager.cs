// Stand-in for the Windows API Code Pack's TaskbarManager, TaskbarProgressBarStatus and
// TabbedThumbnailManager over the Windows 7 taskbar (ITaskbarList3/4). The taskbar is not here:
// the state Windows would keep for c7's taskbar button is kept in this class and shown in
// TaskbarView, a small window of its own.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace c7
{
	/// <summary>TBPFLAG: the state of the progress bar on the taskbar button.</summary>
	internal enum TaskbarProgressBarStatus
	{
		NoProgress = 0,
		Indeterminate = 0x1,
		Normal = 0x2,
		Error = 0x4
	}

	internal sealed class TaskbarManager
	{
		private static TaskbarManager instance;
		private static readonly object syncLock = new object();

		private string appId;
		private Form owner;
		private IntPtr ownerHandle;
		private ThumbnailToolBarManager thumbnailToolBarManager;
		private TabbedThumbnailManager tabbedThumbnail;
		private TaskbarView view;

		private TaskbarManager() { }

		internal static TaskbarManager Instance
		{
			get
			{
				if (instance == null)
				{
					lock (syncLock)
					{
						if (instance == null)
							instance = new TaskbarManager();
					}
				}
				return instance;
			}
		}

		/// <summary>The AppUserModelID that groups c7's windows and its jump list on the taskbar.</summary>
		internal string ApplicationId
		{
			get { return appId; }
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException("value");
				appId = value;
				Changed();
			}
		}

		/// <summary>
		/// The window that owns c7's taskbar button: the first one registered with the taskbar, or
		/// else the application's first open form, as Windows takes the process's main window.
		/// </summary>
		internal IntPtr OwnerHandle
		{
			get
			{
				if (ownerHandle == IntPtr.Zero)
				{
					if (Application.OpenForms.Count == 0)
						throw new InvalidOperationException(Properties.Resources.TaskbarManagerValidWindowRequired);
					Register(Application.OpenForms[0].Handle);
				}
				return ownerHandle;
			}
		}

		/// <summary>
		/// True when the owner window's handle is no longer the one registered with the taskbar, for
		/// example after ShowInTaskbar recreated it. Windows forgets the old window's buttons, so they
		/// are dropped here too; the new handle becomes the owner.
		/// </summary>
		internal bool ResetHandle()
		{
			if (owner == null || owner.IsDisposed || !owner.IsHandleCreated)
				return false;
			IntPtr h = owner.Handle;
			if (h == ownerHandle)
				return false;
			TaskbarWindowManager.Remove(ownerHandle);
			ownerHandle = h;
			Changed();
			return true;
		}

		internal ThumbnailToolBarManager ThumbnailToolBars
		{
			get
			{
				if (thumbnailToolBarManager == null)
					thumbnailToolBarManager = new ThumbnailToolBarManager();
				return thumbnailToolBarManager;
			}
		}

		internal TabbedThumbnailManager TabbedThumbnail
		{
			get
			{
				if (tabbedThumbnail == null)
					tabbedThumbnail = new TabbedThumbnailManager();
				return tabbedThumbnail;
			}
		}

		#region the button's state, as the taskbar keeps it
		internal TaskbarProgressBarStatus ProgressState { get; private set; }
		internal int ProgressValue { get; private set; }
		internal int ProgressMaximum { get; private set; }
		internal Bitmap OverlayImage { get; private set; }
		internal string OverlayText { get; private set; }
		internal Form Owner { get { return owner; } }

		internal void SetProgressState(TaskbarProgressBarStatus state)
		{
			ProgressState = state;
			Changed();
		}

		/// <summary>As ITaskbarList3 does, a value given while there is no progress makes it Normal.</summary>
		internal void SetProgressValue(int currentValue, int maximumValue)
		{
			ProgressValue = currentValue;
			ProgressMaximum = maximumValue;
			if (ProgressState == TaskbarProgressBarStatus.NoProgress)
				ProgressState = TaskbarProgressBarStatus.Normal;
			Changed();
		}

		/// <summary>
		/// A zero handle removes the overlay. The icon is copied at once, since the caller keeps
		/// (or drops) its handle.
		/// </summary>
		internal void SetOverlayIcon(IntPtr hIcon, string accessibilityText)
		{
			Bitmap old = OverlayImage;
			if (hIcon == IntPtr.Zero)
			{
				OverlayImage = null;
				OverlayText = null;
			}
			else
			{
				using (Icon icn = Icon.FromHandle(hIcon))
					OverlayImage = icn.ToBitmap();
				OverlayText = accessibilityText;
			}
			if (old != null)
				old.Dispose();
			Changed();
		}
		#endregion

		/// <summary>
		/// Remembers the form behind a handle the taskbar was told about; the first one owns the
		/// button. The stand-in's window appears with it.
		/// </summary>
		internal void Register(IntPtr windowHandle)
		{
			if (ownerHandle != IntPtr.Zero)
				return;
			owner = Control.FromHandle(windowHandle) as Form;
			ownerHandle = windowHandle;
			if (owner != null && view == null)
				view = new TaskbarView(this);
			Changed();
		}

		/// <summary>Tells the stand-in's window that something it shows has changed.</summary>
		internal void Changed()
		{
			if (view != null)
				view.Sync();
		}
	}

	/// <summary>Stand-in for the Code Pack's TabbedThumbnailManager: the clip of a window's thumbnail.</summary>
	internal sealed class TabbedThumbnailManager
	{
		internal Rectangle? Clip { get; private set; }

		internal TabbedThumbnailManager() { }

		internal void SetThumbnailClip(IntPtr windowHandle, Rectangle clippingRectangle)
		{
			TaskbarManager.Instance.Register(windowHandle);
			if (windowHandle != TaskbarManager.Instance.OwnerHandle)
				return;
			Clip = clippingRectangle;
			TaskbarManager.Instance.Changed();
		}

		internal void ClearThumbnailClip(IntPtr windowHandle)
		{
			if (windowHandle != TaskbarManager.Instance.OwnerHandle)
				return;
			Clip = null;
			TaskbarManager.Instance.Changed();
		}
	}
}
