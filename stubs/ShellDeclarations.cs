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
		HResult GetDisplayName([In] ShellNativeMethods.ShellItemDesignNameOptions sigdnName, out IntPtr ppszName);
	}

	[ComImport, Guid("000214F9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellLinkW
	{
		void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, IntPtr pfd, uint fFlags);
		void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxName);
		void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
		void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);
		void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
		void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchIconPath, out int iIcon);
		void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
		void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
	}

	[ComImport, Guid("c43dc798-95d1-4bea-9030-bb99e2983a1a"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITaskbarList4
	{
		[PreserveSig] void HrInit();
	}

	[ComImport, Guid("56FDF344-FD6D-11d0-958A-006097C9A090"), ClassInterface(ClassInterfaceType.None)]
	internal class CTaskbarList { }
}
