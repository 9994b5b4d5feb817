/*
 * Extension methods that draw text with TextRenderer and NoPrefix, so an ampersand is drawn as
 * itself rather than underlining the next character.
 */
using System.Drawing;
using System.Windows.Forms;

namespace c7
{
    internal static class TxR
    {
        internal static void Draw(this Graphics g, string s, Font f, Color c, int x, int y)
        { TextRenderer.DrawText(g, s, f, new Point(x, y), c, TextFormatFlags.NoPrefix); }

        internal static void Draw(this Graphics g, string s, Font f, Color c, Point p)
        { TextRenderer.DrawText(g, s, f, p, c, TextFormatFlags.NoPrefix); }

        internal static void Draw(this Graphics g, string s, Font f, Color c, Rectangle r)
        { TextRenderer.DrawText(g, s, f, r, c, TextFormatFlags.NoPrefix); }

        /// <summary>
        /// Draws an owner-drawn item's text within its own bounds, font and fore color.
        /// </summary>
        internal static void Draw(this DrawItemEventArgs e, string s)
        { e.Graphics.Draw(s, e.Font, e.ForeColor, e.Bounds); }
    }
}
