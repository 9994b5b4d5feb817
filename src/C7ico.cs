/*
 * Renders the current time into bitmaps that become clock icons, in one of four styles. Two styles
 * draw clock hands or HH and :mm text over a copy of a theme image. The other two draw the same on
 * a fresh square canvas with its own background colour. Chnge or ChngeT stores the colours, flags
 * and image, and points a delegate at one style's wrapper. The DateTime indexer calls that
 * delegate to turn the drawn bitmap into an Icon. One of those two methods must run before the
 * indexer is read, because the delegate starts unset.
 */
using System;
using System.Drawing;
using dsg = System.Drawing.Drawing2D;
using txt = System.Drawing.Text;

using dblr = System.Drawing.Bitmap;
using Font = System.Drawing.Font;
using FontStyle =System.Drawing.FontStyle;
 
namespace c7 {
	class C7ico {//Icon series
        /// <summary>
        /// Signature shared by the four icon wrappers, so the active style can be swapped by
        /// reassigning one field.
        /// </summary>
        delegate Icon DTC(DateTime n); //for Conversion type delegate (アイコン化する際何かと使いやすい

        /// <summary>
        /// Theme image used as the backdrop by TickIcn and DigIcn; only Chnge sets it.
        /// </summary>
        dblr bmp;
        /// <summary>
        /// fc is the drawing colour for the theme styles; Tfc and Tbc are the foreground and
        /// background for the taskbar styles, set by ChngeT.
        /// </summary>
        Color fc,		Tfc;
        Color Tbc;
        /// <summary>
        /// Copied from the config flags Ntfywaku, Ntfymaru and Ntfyp4 and passed on to the taskbar
        /// routines as their frame, round-shape and four-mark options.
        /// </summary>
        bool w,m,pt4;

        /// <summary>
        /// The currently selected wrapper; whichever of Chnge or ChngeT ran last decides it.
        /// </summary>
        DTC DA;
        internal Icon this[DateTime n] { get { return DA(n); } }


        internal C7ico() {; }
        /// <summary>
        /// A true d picks the digital style and the theme's Dig image; false picks the hands style
        /// and its Alg image.
        /// </summary>
        internal void Chnge(Theme t,bool d){
            if (d) DA = new DTC(DigIcn); else DA = new DTC(TickIcn);
            bmp = d ? t.Dig : t.Alg;
            fc = t.ForeColor;
        }
        /// <summary>
        /// Only the taskbar colours and flags change here; bmp and fc keep whatever Chnge last
        /// stored.
        /// </summary>
        internal void ChngeT(Theme t, cnf c) {
            Tbc = t.TskBColor;
            Tfc = t.TskFColor;
            w = c.Ntfywaku; m = c.Ntfymaru;pt4=c.Ntfyp4;
            if (c.Digi) DA = new DTC(TskDigIcn); else DA = new DTC(TskAnaIcn);
        }
        /// <summary>
        /// GetHicon makes a fresh native icon handle each call; Icon.FromHandle does not take
        /// ownership of it, so the caller destroys it once the icon is replaced (MainFrm.IconSet).
        /// The bitmaps drawn for it are disposed here.
        /// </summary>
        Icon TickIcn(DateTime n) { using (dblr b = TickBmp(bmp, fc, n)) return Icon.FromHandle(b.GetHicon()); }
        /// <summary>
        /// Draws onto a copy, so the caller's image stays as it is. It returns a clone of that
        /// copy, because the copy itself is disposed when the using block ends.
        /// </summary>
        internal static dblr TickBmp(dblr b, Color c, DateTime n) {//19-8-20	fine
            float _dpi = MainFrm.dpi;

            using (dblr bb = new dblr(b)) {
                using (Graphics g = Graphics.FromImage(bb)) {
                    g.SmoothingMode = dsg.SmoothingMode.HighQuality; g.PixelOffsetMode = dsg.PixelOffsetMode.HighQuality;
                    // Moves the origin to the image centre, so both hands can be drawn out from
                    // (0,0).
                    g.TranslateTransform((float)(bb.Width / 2), (float)(bb.Height / 2), dsg.MatrixOrder.Append);
                    PointF center = new PointF(0f, 0f);
                    float l1 = 12f * _dpi;
                    // Minute angle in radians, clockwise from twelve; sin gives x and -cos gives y
                    // because screen y grows downward. At 3:30, th1 is pi and the 12-unit hand
                    // points straight down.
                    double th1 = 6.2831853071795862 * n.Minute / 60;
                    PointF p1 = new PointF(Convert.ToSingle(l1 * Math.Sin(th1)), Convert.ToSingle(-l1 * Math.Cos(th1)));
                    using (Pen pen = new Pen(c, 1.5f * _dpi)) { g.DrawLine(pen, center, p1); }
                    float l2 = 9f * _dpi;
                    // The hour hand also moves with the minutes: at 3:30 it is (3 + 0.5) / 12 of a
                    // turn, 105 degrees, just past three.
                    double th2 = 6.2831853071795862 * (n.Hour + n.Minute / 60d) / 12;

                    PointF p2 = new PointF(Convert.ToSingle(l2 * Math.Sin(th2)), Convert.ToSingle(-l2 * Math.Cos(th2)));
                    using (Pen pen = new Pen(c, 1.7f * _dpi)) { g.DrawLine(pen, center, p2); }
                    // A filled disc 3 units across covers the point where the hands meet.
                    using (SolidBrush brush = new SolidBrush(c)) { g.FillEllipse(brush, -1.5f * _dpi, -1.5f * _dpi, 3f * _dpi, 3f * _dpi); }
                }
                return (dblr)bb.Clone();
            }
        }

        /// <summary>
        /// The theme image is cloned before DigBmp copies it again; both temporaries are disposed
        /// once the handle exists.
        /// </summary>
        Icon DigIcn(DateTime n) { using (dblr c = (dblr)bmp.Clone()) using (dblr b = DigBmp(c, fc, n)) return Icon.FromHandle(b.GetHicon()); }
        internal static dblr DigBmp(dblr b, Color c, DateTime n) {//20-11-06	fine
            float _dpi = MainFrm.dpi;
            using (dblr bb = new dblr(b)) {
                using (Graphics g = Graphics.FromImage(bb)) {
                    g.TextRenderingHint = txt.TextRenderingHint.AntiAlias;
                    g.SmoothingMode = dsg.SmoothingMode.AntiAlias; g.PixelOffsetMode = dsg.PixelOffsetMode.HighQuality;
                    using (Font font = new Font("Meiryo UI", (float)(9f), FontStyle.Bold))
                    {
                        // Height of one text line in this font, used to place the minutes line
                        // below the hours line.
                        var h = g.MeasureString("9", font).Height;
                        using (SolidBrush brush = new SolidBrush(c))
                        {
                            g.DrawString(n.ToString("HH"), font, brush, 2f, 1f);
                            // The second line starts further right and sits 3 pixels higher than
                            // one full line down, so both lines fit in the small image.
                            g.DrawString(n.ToString(":mm"), font, brush, 5, h-3f);
                        }
                    }
                }
                return (dblr)bb.Clone();
            }
        }

        Icon TskAnaIcn(DateTime n) { using (dblr b = TskAnaBmp(Tbc, Tfc, n,m,w ,pt4)) return Icon.FromHandle(b.GetHicon()); }
        /// <summary>
        /// maru gives a round background and frame instead of a square one, waku adds an outline in
        /// the foreground colour, and p4 adds short marks at twelve, three, six and nine.
        /// </summary>
        internal static dblr TskAnaBmp(Color bc, Color fc, DateTime n,bool maru,bool waku, bool p4) {
            float _dpi = MainFrm.dpi;

            // The canvas is 32 units scaled by MainFrm.dpi; a factor of 1.5 gives 48 pixels.
            int sz = (int)(32f * _dpi);
            using (dblr bb = new dblr(sz, sz)){
                using (Graphics g = Graphics.FromImage(bb)) {
                    g.SmoothingMode = dsg.SmoothingMode.HighQuality; g.PixelOffsetMode = dsg.PixelOffsetMode.HighQuality;
                    g.TranslateTransform((float)(sz / 2), (float)(sz / 2), dsg.MatrixOrder.Append);
                    PointF center = new PointF(0f, 0f);
                    // The background leaves a 2-unit margin. With sz 48 and factor 1.5, w is 45
                    // and drawing starts at -22.5, so the shape is centred on the moved origin.
                    float w = (float)(sz - 2 * _dpi);
                    if (maru) { using (SolidBrush brush = new SolidBrush(bc)) { g.FillEllipse(brush, -w/2, -w / 2, (int)w, (int)w); } }
                    else { using (SolidBrush brush = new SolidBrush(bc)) { g.FillRectangle(brush, -w/2, -w / 2, (int)w, (int)w); } }//BGColor
                    using (Pen pen = new Pen(fc, (float)(1.8 * _dpi))) {

                        float l1 = 12f * _dpi;
                        double th1 = 6.2831853071795862 * n.Minute / 60;
                        PointF p1 = new PointF(Convert.ToSingle(l1 * Math.Sin(th1)), Convert.ToSingle(-l1 * Math.Cos(th1)));
                        g.DrawLine(pen, center, p1);

                        float l2 = 9f * _dpi;
                        double th2 = 6.2831853071795862 * (n.Hour + n.Minute / 60d) / 12;
                        PointF p2 = new PointF(Convert.ToSingle(l2 * Math.Sin(th2)), Convert.ToSingle(-l2 * Math.Cos(th2)));
                        g.DrawLine(pen, center, p2);

                        using (SolidBrush brush = new SolidBrush(fc)) { g.FillEllipse(brush, (float)(-1.5 * _dpi), (float)(-1.5 * _dpi), 3f * _dpi, 3f * _dpi);  }
                        // The outline is drawn after the hands with the same pen and follows the
                        // background's shape.
                        if (waku ){ if (maru) g.DrawEllipse(pen, -w/2, -w / 2, (int)w, (int)w); else g.DrawRectangle(pen, -w / 2, -w / 2, (int)w, (int)w); }

                        if (p4) {//pnt4
                            // Each mark runs from 12 to 14 units out, just past the tip of the
                            // 12-unit minute hand.
                            g.DrawLine(pen, 0, -14 * _dpi, 0, -12*_dpi);g.DrawLine(pen, 0, 14 * _dpi, 0, 12 * _dpi);
                            g.DrawLine(pen, -14 * _dpi, 0, -12 * _dpi, 0);g.DrawLine(pen, 14 * _dpi, 0, 12 * _dpi, 0);
                        }
                    }
                }
                return (dblr)bb.Clone();
            }
        }

        Icon TskDigIcn(DateTime n) { using (dblr b = TskDigBmp(Tbc, Tfc, n, w )) return Icon.FromHandle(b.GetHicon()); }
        /// <summary>
        /// The origin is not moved here, so the background square starts at the top-left corner and
        /// the 2-unit margin falls only on the right and bottom.
        /// </summary>
        internal static dblr TskDigBmp(Color bc, Color fc, DateTime n, bool waku) {
            float _dpi = MainFrm.dpi;
            int sz = (int)(32f * _dpi);
            using (dblr bb = new dblr(sz, sz)) {
                using (Graphics g = Graphics.FromImage(bb)) {
                    g.TextRenderingHint = txt.TextRenderingHint.AntiAlias;
                    g.SmoothingMode = dsg.SmoothingMode.AntiAlias; g.PixelOffsetMode = dsg.PixelOffsetMode.HighQuality;

                    float w = (float)(sz - 2 * _dpi);
                    using (SolidBrush sb= new SolidBrush(bc)) { g.FillRectangle(sb, 0, 0, (int)w, (int)w ); }
                    using (SolidBrush brush = new SolidBrush(fc))
                    {
                        using (Font font = new Font("Meiryo UI", (float)(10f), FontStyle.Bold))
                        {
                            var h = g.MeasureString("9", font).Height;
                            g.DrawString(n.ToString("HH"), font, brush, 2f, 0f);
                            // The minutes line is indented 4 pixels and starts 4 pixels less than
                            // one line height down.
                            g.DrawString(n.ToString(":mm"), font, brush, 4f, h - 4);
                        }
                        // The frame pen is a fixed 2 pixels wide and is not scaled by the dpi
                        // factor.
                        if (waku) { using (Pen pen = new Pen(fc, 2f)) { g.DrawRectangle(pen, 0, 0, (int)w, (int)w); } }
                    }
                }
                return (dblr)bb.Clone();
            }
        }
    }
}
