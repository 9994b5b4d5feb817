// Stand-in for the declarations of Windows' shell and taskbar COM interfaces (shobjidl.h) and the
// Windows API Code Pack's small helpers that the Code-Pack fragments in src/ name: ITaskbarList4 /
// CTaskbarList, IShellItem, IShellLinkW, HResult, ShellNativeMethods and CoreErrorHelper.
// Only declarations: no COM or shell32 is here; the taskbar itself is stood in for by TaskbarManager.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace c7
{
	/// <summary>HRESULT values that the fragments and the stand-in compare with.</summary>
	internal enum HResult
	{
		Ok = 0x0000,
		False = 0x0001,
		AccessDenied = unchecked((int)0x80070005),
		InvalidArguments = unchecked((int)0x80070057),
	}

	internal static class CoreErrorHelper
	{
		/// <summary>SUCCEEDED(): the severity bit is clear.</summary>
		internal static bool Succeeded(int result) { return result >= 0; }
	}

	internal static class ShellNativeMethods
	{
		/// <summary>SIGDN: the form of name IShellItem.GetDisplayName gives.</summary>
		internal enum ShellItemDesignNameOptions : uint
		{
			DesktopAbsoluteParsing = 0x80028000,
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int SHGetIDListFromObject(IntPtr iUnknown, out IntPtr ppidl);
	}

	[ComImport, Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellItem
	{
		[PreserveSig]
		HResult BindToHandler(IntPtr pbc, [In] ref Guid bhid, [In] ref Guid riid, out IntPtr ppv);
		void GetParent([MarshalAs(UnmanagedType.Interface)] out IShellItem ppsi);
		[PreserveSig]
		HResult GetDisplayName([In] ShellNativeMethods.ShellItemDesignNameOptions sigdnName, out IntPtr ppszName);
		void GetAttributes([In] uint sfgaoMask, out uint psfgaoAttribs);
		[PreserveSig]
		HResult Compare([In, MarshalAs(UnmanagedType.Interface)] IShellItem psi, [In] uint hint, out int piOrder);
	}

	[ComImport, Guid("000214F9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellLinkW
	{
		void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, IntPtr pfd, uint fFlags);
		void GetIDList(out IntPtr ppidl);
		void SetIDList(IntPtr pidl);
		void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxName);
		void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
		void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);
		void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
		void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);
		void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
		void GetHotKey(out short wHotKey);
		void SetHotKey(short wHotKey);
		void GetShowCmd(out uint iShowCmd);
		void SetShowCmd(uint iShowCmd);
		void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchIconPath, out int iIcon);
		void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
		void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
		void Resolve(IntPtr hwnd, uint fFlags);
		void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
	}

	[ComImport, Guid("c43dc798-95d1-4bea-9030-bb99e2983a1a"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskbarList4
	{
		// ITaskbarList
		[PreserveSig] void HrInit();
		[PreserveSig] void AddTab(IntPtr hwnd);
		[PreserveSig] void DeleteTab(IntPtr hwnd);
		[PreserveSig] void ActivateTab(IntPtr hwnd);
		[PreserveSig] void SetActiveAlt(IntPtr hwnd);
		// ITaskbarList2
		[PreserveSig] void MarkFullscreenWindow(IntPtr hwnd, [MarshalAs(UnmanagedType.Bool)] bool fFullscreen);
		// ITaskbarList3
		[PreserveSig] void SetProgressValue(IntPtr hwnd, ulong ullCompleted, ulong ullTotal);
		[PreserveSig] void SetProgressState(IntPtr hwnd, TaskbarProgressBarStatus tbpFlags);
		[PreserveSig] void RegisterTab(IntPtr hwndTab, IntPtr hwndMDI);
		[PreserveSig] void UnregisterTab(IntPtr hwndTab);
		[PreserveSig] void SetTabOrder(IntPtr hwndTab, IntPtr hwndInsertBefore);
		[PreserveSig] void SetTabActive(IntPtr hwndTab, IntPtr hwndInsertBefore, uint dwReserved);
		[PreserveSig] HResult ThumbBarAddButtons(IntPtr hwnd, uint cButtons, IntPtr pButtons);
		[PreserveSig] HResult ThumbBarUpdateButtons(IntPtr hwnd, uint cButtons, IntPtr pButtons);
		[PreserveSig] void ThumbBarSetImageList(IntPtr hwnd, IntPtr himl);
		[PreserveSig] void SetOverlayIcon(IntPtr hwnd, IntPtr hIcon, [MarshalAs(UnmanagedType.LPWStr)] string pszDescription);
		[PreserveSig] void SetThumbnailTooltip(IntPtr hwnd, [MarshalAs(UnmanagedType.LPWStr)] string pszTip);
		[PreserveSig] void SetThumbnailClip(IntPtr hwnd, IntPtr prcClip);
		// ITaskbarList4
		void SetTabProperties(IntPtr hwndTab, int stpFlags);
	}

	[ComImport, Guid("56FDF344-FD6D-11d0-958A-006097C9A090"), ClassInterface(ClassInterfaceType.None)]
	internal class CTaskbarList { }
}
