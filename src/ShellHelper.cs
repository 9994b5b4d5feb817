/*
 * Wraps shell calls that turn an IShellItem into its desktop-absolute parsing name or into a
 * native item ID list pointer. It also resolves local paths to full paths and passes absolute URIs
 * through unchanged.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace c7 {
  static class ShellHelper {
    internal static string GetParsingName(IShellItem shellItem) {
      if (shellItem == null) return null;
      string nameto = null;
      IntPtr ptr = IntPtr.Zero;
      // An InvalidArguments result is tolerated and yields null if no string came back. Any other
      // failure throws.
      HResult hr = shellItem.GetDisplayName(ShellNativeMethods.ShellItemDesignNameOptions.DesktopAbsoluteParsing, out ptr);
      if (hr != HResult.Ok && hr != HResult.InvalidArguments) {
        throw new ShellException(Properties.Resources.ShellHelperGetParsingNameFailed, hr);
      }
      if (ptr != IntPtr.Zero) {
        // The shell allocates the name with the COM task allocator, so it is freed here after
        // being copied into a managed string.
        nameto = Marshal.PtrToStringAuto(ptr);
        Marshal.FreeCoTaskMem(ptr);
        ptr = IntPtr.Zero;
      }
      return nameto;
    }

    internal static string GetAbsolutePath(string path) {
      if (Uri.IsWellFormedUriString(path, UriKind.Absolute))
        return path;
      return System.IO.Path.GetFullPath(path);
    }
    internal static IntPtr PidlFromShellItem(IShellItem nativeShellItem) {
      // Takes a reference on the IUnknown, released once the ID list is made.
      IntPtr unknownPtr = Marshal.GetIUnknownForObject(nativeShellItem);
      try { return PidlFromUnknown(unknownPtr); }
      finally { Marshal.Release(unknownPtr); }
    }
    /// <summary>
    /// Returns IntPtr.Zero when the shell call fails. A returned list is not freed here.
    /// </summary>
    internal static IntPtr PidlFromUnknown(IntPtr unknown) {
      IntPtr itemIdList;
      int result = ShellNativeMethods.SHGetIDListFromObject(unknown, out itemIdList);
      if (!CoreErrorHelper.Succeeded(result))
        return IntPtr.Zero;
      return (itemIdList);
    }
  }
}
