using System.Drawing;

namespace Tanagra.Utility
{
    /// <summary>
    /// The icon a file shows in lists. This host has no shell icons by file type, so every file
    /// gets the system's default program icon in the size asked for.
    /// </summary>
    public static class ExtractIcon
    {
        public enum IconSize
        {
            /// <summary>16 x 16</summary>
            Small,
            /// <summary>32 x 32</summary>
            Large
        }

        private static readonly Icon mSmall = Sized(16);
        private static readonly Icon mLarge = Sized(32);

        /// <param name="name">The file (only its type matters).</param>
        /// <param name="linkOverlay">Whether to mark the icon as a shortcut; no marks here.</param>
        public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
        {
            return size == IconSize.Small ? mSmall : mLarge;
        }

        private static Icon Sized(int pixels)
        {
            using (Bitmap bitmap = new Bitmap(SystemIcons.Application.ToBitmap(), pixels, pixels))
            {
                return Icon.FromHandle(bitmap.GetHicon());
            }
        }
    }
}
