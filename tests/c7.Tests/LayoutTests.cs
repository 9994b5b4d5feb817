/*
 * Tests the layout editor through a throwaway config. WithEditor points HOME and XDG_DATA_HOME at
 * a new temp folder, builds a cnf with two default layouts and loads it into a MainEdtr. It then
 * hands the test the editor's private f1 frame and p1 panel, read by reflection, and afterwards
 * restores both variables and deletes the folder. Other tests build a factor-1 MainEdit with Lay
 * and check CnvDpi and AVSet against the screen's working area or bounds. The VPart tests check
 * font ownership after Copy and how TxtCA maps to the StringFormat.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using c7;
using c7.MainEditer;
using Xunit;

namespace c7.Tests
{
    /// <summary>Layout editor (MainEdtr, MdiPrp), MainEdit's conversions and VPart's text placement.</summary>
    public class LayoutTests
    {
        /// <summary>
        /// Only the main window is moved, so every other value is the factor-1 default; the main
        /// window is 200x100 there, as the 300x150 at 1.5 and the 400x200 at 2 below show.
        /// </summary>
        static MainEdit Lay(Point loc)
        {
            var m = new MainEdit();
            m.DefSet(1f);
            m.Main.Loc = loc;
            return m;
        }

        /// <summary>
        /// Read afresh on each use; the CnvDpi tests place and compare windows against these edges.
        /// </summary>
        static Rectangle Wa { get { return Screen.PrimaryScreen.WorkingArea; } }

        /// <summary>Runs a with an editor loaded from a fresh config whose folder lies under a temp HOME.</summary>
        static void WithEditor(Action<cnf, MainEdtr, MdiFrm, MdiPrp> a)
        {
            // A new GUID gives each run its own config folder.
            string home = Path.Combine(Path.GetTempPath(), "c7lay_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            // Both old values are kept, even when null, so the finally block can put them back.
            string oh = Environment.GetEnvironmentVariable("HOME"), ox = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, "share"));
            try
            {
                var c = new cnf();
                c.M1 = new MainEdit(); c.M1.DefSet(MainFrm.dpi);
                // M1 and M2 get different defaults (DefSet and DefSet2), both at MainFrm.dpi.
                c.M2 = new MainEdit(); c.M2.DefSet2(MainFrm.dpi);
                using (var ed = new MainEdtr())
                {
                    ed.cLoad(ref c);
                    var fl = BindingFlags.NonPublic | BindingFlags.Instance;
                    // f1 and p1 are private fields; if either name changes, GetField returns null
                    // and GetValue throws before the test runs.
                    a(c, ed, (MdiFrm)typeof(MainEdtr).GetField("f1", fl).GetValue(ed), (MdiPrp)typeof(MainEdtr).GetField("p1", fl).GetValue(ed));
                }
            }
            finally
            {
                // Restoring in finally keeps a failed assertion from leaving HOME pointing at a
                // deleted folder.
                Environment.SetEnvironmentVariable("HOME", oh);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", ox);
                Directory.Delete(home, true);
            }
        }

        /// <summary>
        /// First throws when no part has this title, so a renamed part fails here.
        /// </summary>
        static VPCntrl Part(MdiFrm f, string t) { return f.Controls.OfType<VPCntrl>().First(v => v.Title == t); }

        [Fact]
        public void Editor_WritesBackOnlyEditedLayout_AndReloadDropsEdits()
        {
            WithEditor((c, ed, f1, p1) =>
            {
                // Held to show that cSave leaves the unedited layout as the same object.
                MainEdit o2 = c.M2;
                Rectangle r0 = c.M1.Tvp.Rct;
                var tv = Part(f1, "時刻");
                // Rectangle is a struct: Offset changes only the local copy, and the assignment
                // below is what moves the part.
                Rectangle r = tv.Rctngle; r.Offset(5, 7);
                tv.Rctngle = r;
                // The panel follows the changed part, and the edit stays in the editor's copy.
                Assert.Equal("時刻", p1.cb.SelectedItem.ToString());
                // Before cSave, the config's layout still has its old rectangle.
                Assert.Equal(r0, c.M1.Tvp.Rct);

                ed.cSave(ref c);
                Assert.Equal(r, c.M1.Tvp.Rct);
                Assert.Same(o2, c.M2);

                // A reload drops new edits: nothing is written back afterwards.
                MainEdit s1 = c.M1;
                // This edit is made after the save; the cLoad that follows discards it, so the
                // next cSave writes nothing and c.M1 stays s1 with the first saved rectangle.
                r.Offset(3, 3); Part(f1, "時刻").Rctngle = r;
                ed.cLoad(ref c);
                ed.cSave(ref c);
                Assert.Same(s1, c.M1);
                Assert.NotEqual(r, c.M1.Tvp.Rct);
            });
        }

        [Fact]
        public void Editor_SizeFromGrid_ReachesTheLayout()
        {
            WithEditor((c, ed, f1, p1) =>
            {
                // Single requires exactly one EMain entry in the panel's list; setting its Size
                // stands in for an edit in the grid.
                var em = p1.cb.Items.OfType<EMain>().Single();
                em.Size = new Size(240, 130);
                ed.cSave(ref c);
                Assert.Equal(new Size(240, 130), c.M1.Main.Rct.Size);
            });
        }

        [Fact]
        public void CnvDpi_ScalesSizesAndKeepsPlace()
        {
            var m = Lay(new Point(Wa.X + 10, Wa.Y + 10));
            // At 1.5 the 200x100 window becomes 300x150 and keeps its place, because it still fits
            // in the working area.
            MainEdit c = m.CnvDpi(1.5f);
            Assert.Equal(1.5f, c.dpi);
            Assert.Equal(new Rectangle(Wa.X + 10, Wa.Y + 10, 300, 150), c.Main.Rct);
            // Yvp is (9, 77, 60, 23) at factor 1: the place is truncated, the size never below the scaled one.
            Assert.Equal(new Point(13, 115), c.Yvp.Rct.Location);
            Assert.True(c.Yvp.Rct.Width >= 90 && c.Yvp.Rct.Height >= 35);
            Assert.Equal(m.Tvp.FontPt, c.Tvp.FontPt);
        }

        [Fact]
        public void CnvDpi_WindowAtScreenEdge_MovesBackByItsGrowth()
        {
            // The window touches the right and bottom edges; doubled, it would overflow by 200 and
            // 100 and is moved back by exactly that.
            var m = Lay(new Point(Wa.Right - 200, Wa.Bottom - 100));
            MainEdit c = m.CnvDpi(2f);
            Assert.Equal(new Rectangle(Wa.Right - 400, Wa.Bottom - 200, 400, 200), c.Main.Rct);
        }

        [Fact]
        public void CnvDpi_BoxTooSmallForText_GrowsToTheText()
        {
            var m = Lay(new Point(Wa.X + 10, Wa.Y + 10));
            // At 1.25 this 4x4 box would be only 5x5.
            m.Tvp.Rct = new Rectangle(0, 0, 4, 4);
            MainEdit c = m.CnvDpi(1.25f);
            // Measured with the factor-1 font on a sample time in the part's own format; only a
            // lower bound is checked.
            SizeF ts = MainFrm.GetSize(m.Tvp.Font, new DateTime(2012, 3, 30, 23, 45, 0).ToString(m.Tvp.frmt));
            Assert.True(c.Tvp.Rct.Width >= ts.Width && c.Tvp.Rct.Height >= ts.Height);
            // Guards the premise that the text is wider than the 5-pixel scaled box, so growth
            // really happens.
            Assert.True(ts.Width > 5);
        }

        [Fact]
        public void AVSet_FillsTheScreen_ScalingEachAxis()
        {
            Rectangle sb = Screen.PrimaryScreen.Bounds;
            var m = Lay(new Point(sb.X + 10, sb.Y + 10));
            MainEdit a = m.AVSet();
            // Each axis has its own factor: screen width over 200 and height over 100.
            float xz = sb.Width / 200f, yz = sb.Height / 100f;
            Assert.Equal(sb, a.Main.Rct);
            Assert.False(a.Border);
            // Tvp is (2, 29, 123, 46) and 26 pt at factor 1.
            Assert.Equal(new Point((int)(2 * xz), (int)(29 * yz)), a.Tvp.Rct.Location);
            Assert.True(a.Tvp.Rct.Width >= (int)(123 * xz) && a.Tvp.Rct.Height >= (int)(46 * yz));
            Assert.Equal(26f * xz, a.Tvp.FontPt, 2);
        }

        [Fact]
        public void AVSet_WindowOnNoScreen_GivesNull()
        {
            // A point far from every screen makes AVSet find none.
            var m = Lay(new Point(-100000, -100000));
            Assert.Null(m.AVSet());
        }

        [Fact]
        public void Editor_ShowingShownParts_AddsNoSecondEntry_AndPaintLeavesTheGraphics()
        {
            WithEditor((c, ed, f1, p1) =>
            {
                // The part names are captured before re-showing parts that are already shown.
                string[] n0 = p1.cb.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                f1.InfoView(false, false);
                f1.LiView(true); f1.LiView(true); f1.LiView(false);
                Assert.Equal(n0, p1.cb.Items.Cast<object>().Select(o => o.ToString()).ToArray());
                // A part's paint handler must not dispose the Graphics it is lent.
                using (var b = new Bitmap(50, 50))
                using (Graphics g = Graphics.FromImage(b))
                {
                    // OnPaint is protected, so it is invoked by reflection; the g.Clear after it
                    // throws if the handler disposed the Graphics.
                    typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Part(f1, "時刻"), new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 50, 50)) });
                    g.Clear(Color.Black);
                }
            });
        }

        [Fact]
        public void VPart_Copy_KeepsItsFontWhenTheOriginalIsDisposed()
        {
            // The original is disposed before the copy paints; a Font shared between the two would
            // fail here.
            var v = new VPart("Meiryo UI", 11f, FontStyle.Bold, new Rectangle(0, 0, 40, 20), ContentAlignment.TopLeft, "");
            VPart c = v.Copy();
            v.Dispose();
            using (var b = new Bitmap(40, 20))
            using (Graphics g = Graphics.FromImage(b))
                c.Paint(g, "12", Brushes.Black);
        }

        [Fact]
        public void VPart_TextPlacement_FollowsTxtCA()
        {
            // Expected alignments come from each value's name, e.g. MiddleRight gives Far
            // horizontally and Center vertically.
            foreach (ContentAlignment ca in Enum.GetValues(typeof(ContentAlignment)))
            {
                var v = new VPart { TxtCA = ca };
                string n = ca.ToString();
                StringAlignment h = n.EndsWith("Left") ? StringAlignment.Near : n.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Center;
                StringAlignment l = n.StartsWith("Top") ? StringAlignment.Near : n.StartsWith("Bottom") ? StringAlignment.Far : StringAlignment.Center;
                Assert.Equal(h, v.sf.Alignment);
                Assert.Equal(l, v.sf.LineAlignment);
            }
        }
    }
}
