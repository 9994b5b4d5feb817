/*
 * Abstract base for jump-list tasks; each subclass supplies the native IShellLinkW representing
 * it.
 */
namespace c7
{
   public abstract class JumpListTask
   {

      internal abstract IShellLinkW NativeShellLink
      {
         get;
      }
   }
}
