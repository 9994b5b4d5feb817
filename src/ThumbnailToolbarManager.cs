using System;

namespace c7
{
    /// <summary>
    /// Helper class for managing thumbnail toolbars.
    /// </summary>
    public class ThumbnailToolBarManager
    {
        internal ThumbnailToolBarManager() { }


        /// <summary>
        /// Add thumbnail toolbar buttons.
        /// </summary>
        /// <param name="windowHandle">Window handle.</param>
        /// <param name="buttons">Array of buttons to add.</param>
        public void AddButtons(IntPtr windowHandle, params ThumbnailToolBarButton[] buttons)
        {
            // A zero handle is rejected before the buttons are checked.
            if (windowHandle == IntPtr.Zero)
                throw new ArgumentException(Properties.Resources.ThumbnailManagerInvalidHandle, "windowHandle");

            // check the buttons if they are valid
            VerifyButtons(buttons);

            // Buttons are added only after the handle and button-count checks pass.
            TaskbarWindowManager.AddThumbnailButtons(windowHandle, buttons);
        }

        /// <summary>
        /// Verify that the array of buttons contains between 1 and 7 buttons.
        /// Throw ArgumentException if the buttons are not valid.
        /// </summary>
        /// <param name="buttons">Array of buttons to verify.</param>
        static private void VerifyButtons(params ThumbnailToolBarButton[] buttons)
        {

            // From 1 to 7 buttons are accepted; a null, empty or longer array throws
            // ArgumentException naming "buttons".
            if (buttons == null || buttons.Length == 0)
                throw new ArgumentException(Properties.Resources.ThumbnailToolbarManagerNullEmptyArray, "buttons");

            if (buttons.Length > 7)
                throw new ArgumentException(Properties.Resources.ThumbnailToolbarManagerMaxButtons,
                "buttons");
        }
    }
}
