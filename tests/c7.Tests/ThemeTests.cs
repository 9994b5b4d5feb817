/*
 * Tests ThemePark's static theme list and its next and random picks, the save and reload through
 * Sync and SetUp, and the ThemeComb, ThemeEditer, ThemeCtrlr and Theme_tsk forms that read and
 * edit the list. ThemePark and RscCtrlr keep static state, so the constructor saves the listed
 * ThemePark fields and RscCtrlr's bitmap cache, points the theme file into a temp dir and installs
 * a small cache. Dispose restores all of it. UseThemes then gives each test its own theme list and
 * selection mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using c7;
using Xunit;

namespace c7.Tests
{
    /// <summary>
    /// DisableParallelization makes xUnit run this collection with no other tests in parallel,
    /// since its members change process-wide statics and an environment variable.
    /// </summary>
    [CollectionDefinition("ThemePark static", DisableParallelization = true)]
    public class ThemeParkCollection { }

    /// <summary>
    /// Themes: ThemePark's next/random rules, Sync's round trip through c7Themes.xml, ThemeComb,
    /// the delete slip in ThemeEditer, and Theme_tsk. ThemePark is static, so its fields are set
    /// per test and put back afterwards; files go to a temp dir (XDG_DATA_HOME and ThemePark.fps).
    /// </summary>
    [Collection("ThemePark static")]
    public class ThemeTests : IDisposable
    {
        const BindingFlags SP = BindingFlags.Static | BindingFlags.NonPublic;
        const BindingFlags IP = BindingFlags.Instance | BindingFlags.NonPublic;
        /// <summary>
        /// The ThemePark static fields a test may overwrite; each one is saved in the constructor
        /// and written back in Dispose.
        /// </summary>
        static readonly string[] parkFields = { "fps", "tms", "deftm", "rm", "rr" };

        readonly string dir = Path.Combine(Path.GetTempPath(), "c7th_" + Guid.NewGuid().ToString("N"));
        readonly Dictionary<string, object> saved = new Dictionary<string, object>();
        readonly string oldXdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        /// <summary>
        /// Read during field initialisation, before the constructor swaps in its small cache, so
        /// Dispose can put the original back.
        /// </summary>
        readonly object oldRscs = typeof(RscCtrlr).GetField("rscs", SP).GetValue(null);

        public ThemeTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            // the same path SetUp builds, now under the temp dir
            string fps = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EvlaRen\\c7\\c7Themes.xml");
            // If LocalApplicationData does not follow XDG_DATA_HOME, the variable is restored and
            // construction fails before any ThemePark field is touched.
            if (!fps.StartsWith(dir))
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldXdg);
                throw new InvalidOperationException("LocalApplicationData does not follow XDG_DATA_HOME: " + fps);
            }
            // Every listed field is saved before fps is overwritten, so Dispose restores all of
            // them, fps included.
            foreach (string f in parkFields) saved[f] = Park(f);
            Park("fps", fps);
            // Built-in face keys are read from RscCtrlr's cache; a small one stands in for the file.
            typeof(RscCtrlr).GetField("rscs", SP).SetValue(null, new Dictionary<string, Bitmap> {
                { "an_g.png", new Bitmap(32, 32) }, { "di_g.png", new Bitmap(32, 32) }, { "snd.png", new Bitmap(32, 32) } });
        }

        public void Dispose()
        {
            foreach (var kv in saved) Park(kv.Key, kv.Value);
            typeof(RscCtrlr).GetField("rscs", SP).SetValue(null, oldRscs);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldXdg);
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>
        /// Park with one argument reads a ThemePark static field; the overload with two writes it.
        /// </summary>
        static object Park(string f) { return typeof(ThemePark).GetField(f, SP).GetValue(null); }
        static void Park(string f, object v) { typeof(ThemePark).GetField(f, SP).SetValue(null, v); }

        /// <summary>
        /// Helper themes share the same background and face keys and differ only in title and,
        /// optionally, fore colour.
        /// </summary>
        static Theme Th(string t, string fc = "White") { return new Theme(t, "bgi_g", "an_g", "di_g", fc, "Black"); }

        static void UseThemes(Random rm, string deftm, params string[] titles)
        {
            var l = new List<Theme>();
            foreach (string t in titles) l.Add(Th(t));
            Park("tms", l);
            // Passing a Random turns on random picking in the tests below; null leaves it off.
            Park("rm", rm);
            // rr is reset to -1 for every test, so no state carries over from a previous pick.
            Park("rr", -1);
            Park("deftm", deftm);
        }

        static string[] Titles(System.Collections.IEnumerable items)
        {
            var l = new List<string>();
            foreach (object o in items) l.Add(((Theme)o).Title);
            return l.ToArray();
        }

        // ---- GetNx / GetR ----

        [Fact]
        public void GetNx_steps_to_the_next_theme_and_wraps_and_unknown_gives_the_first()
        {
            UseThemes(null, "A", "A", "B", "C");
            // Order A, B, C: A steps to B, C wraps round to A, and a title not in the list falls
            // back to the first theme.
            Assert.Equal("B", ThemePark.GetNx(Th("A")).Title);
            Assert.Equal("A", ThemePark.GetNx(Th("C")).Title);
            Assert.Equal("A", ThemePark.GetNx(Th("gone")).Title);
        }

        [Fact]
        public void Random_mode_never_shows_the_same_theme_twice_in_a_row_and_GetNx_follows_it()
        {
            // The fixed seed 7 makes the random sequence the same on every run.
            UseThemes(new Random(7), "A", "A", "B", "C");
            string last = ThemePark.GetNx(Th("A")).Title;
            var seen = new HashSet<string> { last };
            for (int i = 0; i < 60; i++)
            {
                // Even steps call GetR and odd steps GetNx, so both must avoid repeating the last
                // title.
                string now = (i % 2 == 0 ? ThemePark.GetR() : ThemePark.GetNx(Th(last))).Title;
                Assert.NotEqual(last, now);
                seen.Add(now);
                last = now;
            }
            // Over 60 picks from three themes with no repeats, all three have to appear.
            Assert.Equal(3, seen.Count);
        }

        [Fact]
        public void Without_random_GetR_gives_the_chosen_theme_or_the_first_when_its_title_is_gone()
        {
            UseThemes(null, "B", "A", "B", "C");
            Assert.Equal("B", ThemePark.GetR().Title);
            // A deftm naming a title that is no longer in the list makes GetR fall back to the
            // first theme.
            Park("deftm", "deleted");
            Assert.Equal("A", ThemePark.GetR().Title);
        }

        [Fact]
        public void Random_with_a_single_theme_returns_it_every_time()
        {
            UseThemes(new Random(1), "A", "only");
            // With a single theme the no-repeat rule cannot be kept, so random mode returns that
            // theme each time.
            Assert.Equal("only", ThemePark.GetR().Title);
            Assert.Equal("only", ThemePark.GetR().Title);
        }

        // ---- Sync and the file ----

        [Fact]
        public void Sync_saves_the_combo_list_and_a_restart_loads_it_back_with_the_chosen_theme()
        {
            UseThemes(null, "A", "A", "B");
            string bg = Path.Combine(dir, "bg.png");
            // A real 80×60 image file gives the custom theme a background path that exists on
            // disk.
            using (var b = new Bitmap(80, 60)) b.Save(bg);
            var c = new cnf { TmName = "自作", Rndm = false };
            using (var cmb = new ThemeComb())
            {
                cmb.cLoad();
                // Index -1 makes UD append, since the reloaded order ends with this theme; the
                // reload also shows the three colour arguments read back as ForeColor Gold,
                // TskBColor Navy and TskFColor Pink.
                cmb.UD(-1, new Theme("自作", bg, "an_g", "di_g", "Gold", "Navy", "Pink"));
                ThemePark.Sync(cmb, ref c);
            }
            // restart: ThemePark loads again from its file
            Park("tms", null);
            // With TmName 自作 and Rndm false in c, GetR after reloading must return the custom
            // theme.
            ThemePark.SetUp(ref c);
            Assert.StartsWith(dir, (string)Park("fps"));
            Assert.Equal(new[] { "A", "B", "自作" }, Titles(ThemePark.GetATheme()));
            Theme t = ThemePark.GetR();
            Assert.Equal("自作", t.Title);
            Assert.Equal(bg, t.Bgifl);
            Assert.Equal(Color.Gold, t.ForeColor);
            Assert.Equal(Color.Pink, t.TskFColor);
            Assert.Equal(Color.Navy, t.TskBColor);
        }

        // ---- ThemeComb ----

        [Fact]
        public void ThemeComb_loads_copies_without_selecting_and_SetTheme_picks_by_title()
        {
            UseThemes(null, "A", "A", "B", "C");
            using (var cmb = new ThemeComb())
            {
                cmb.cLoad();
                // cLoad fills the items without selecting any of them, so SelectedIndex stays -1.
                Assert.Equal(-1, cmb.SelectedIndex);
                ((Theme)cmb.Items[1]).Title = "edited";
                // Renaming the combo's item leaves ThemePark's own list unchanged, which shows the
                // combo holds copies.
                Assert.Equal(new[] { "A", "B", "C" }, Titles(ThemePark.GetATheme()));
                cmb.SetTheme("C");
                Assert.Equal("C", cmb.GetTheme());
                // PT keeps a preview per item, and each preview's background image is 200 by 100.
                Assert.Equal(new Size(200, 100), cmb.PT[2].bgi.Size);
            }
        }

        // ---- ThemeEditer: deleting, then saving ----

        [Fact]
        public void Saving_after_a_delete_does_not_overwrite_the_theme_that_moved_into_the_slot()
        {
            // B, at index 1, is deleted, so C moves into index 1; saving the editor under the new
            // title B2 must append rather than overwrite C.
            UseThemes(null, "A", "A", "B", "C");
            var c = new cnf();
            using (var cmb = new ThemeComb())
            using (var ed = new ThemeEditer())
            using (var dg = new CheckBox())
            {
                CheckBox d = dg;
                cmb.cLoad();
                // SetTp ties the editor to this combo, the checkbox passed by ref, and the config.
                ed.SetTp(cmb, ref d, c);
                ed.mdfied += (s, e) => { };
                cmb.SelectedIndex = 1;
                ed.CustmSet(1);
                // The delete handler runs while a DialogCloser given DialogResult.Yes is alive;
                // the list afterwards shows B removed.
                using (new DialogCloser(DialogResult.Yes))
                    typeof(ThemeEditer).GetMethod("DelBtn_Click", IP).Invoke(ed, new object[] { null, EventArgs.Empty });
                Assert.Equal(new[] { "A", "C" }, Titles(cmb.Items));
                ((TextBox)typeof(ThemeEditer).GetField("TitleTbx", IP).GetValue(ed)).Text = "B2";
                ed.SV();
                Assert.Equal(new[] { "A", "C", "B2" }, Titles(cmb.Items));
            }
        }

        [Fact]
        public void Editor_preview_paint_leaves_the_Graphics_and_the_colour_name_needs_no_selection()
        {
            UseThemes(null, "A", "A");
            using (var cmb = new ThemeComb())
            using (var ed = new ThemeEditer())
            using (var dg = new CheckBox())
            using (var b = new Bitmap(50, 50))
            using (Graphics g = Graphics.FromImage(b))
            {
                CheckBox d = dg;
                cmb.cLoad();
                ed.SetTp(cmb, ref d, new cnf());
                // The paint handler draws into a Graphics backed by a bitmap; Clear then throws if
                // the handler disposed that Graphics.
                typeof(ThemeEditer).GetMethod("BGi_Paint", IP).Invoke(ed, new object[] { null, new PaintEventArgs(g, new Rectangle(0, 0, 50, 50)) });
                g.Clear(Color.Black);
            }
            using (var cc = new colorCombo())
            {
                cc.ItemMK();
                // sColor is read straight after ItemMK, with no item selected, and must give the
                // first colour's name.
                Assert.Equal(((Color)cc.Items[0]).Name, cc.sColor);
            }
        }

        [Fact]
        public void A_failed_export_is_reported()
        {
            UseThemes(null, "A", "A");
            var seen = new List<string>();
            using (var tc = new ThemeCtrlr())
            using (var rec = new Timer { Interval = 10 })
            {
                // Every 10 ms the timer records the type names of modal forms, which catches the
                // error box while Exp is blocked showing it.
                rec.Tick += (s, e) => { foreach (Form f in Application.OpenForms) if (f.Modal) seen.Add(f.GetType().Name); };
                rec.Start();
                using (new DialogCloser())
                    typeof(ThemeCtrlr).GetMethod("Exp", IP).Invoke(tc, new object[] { Path.Combine(dir, "none", "c7Themes.xml") });
            }
            Assert.Contains("msgbx", seen);
        }

        // ---- Theme_tsk ----

        [Fact]
        public void Theme_tsk_redraws_the_icon_and_reports_the_shape_and_colours()
        {
            // Built with a red background and a white foreground; Img is redrawn whenever the
            // shape or colour controls change.
            using (var f = new Theme_tsk(false, Color.Red, Color.White, false, false, false))
            {
                Assert.Equal(255, f.Img.GetPixel(2, 2).A);          // square background reaches the corner
                ((CheckBox)typeof(Theme_tsk).GetField("MaruCbx", IP).GetValue(f)).Checked = true;
                ((colorCombo)typeof(Theme_tsk).GetField("BCmb", IP).GetValue(f)).Color = Color.Blue;
                Assert.True(f.maru);
                Assert.Equal(0, f.Img.GetPixel(2, 2).A);            // round background leaves it clear
                // The pixel at (25, 25) lies inside the round background, so after the change it
                // shows the new blue.
                Assert.Equal(Color.Blue.ToArgb(), f.Img.GetPixel(25, 25).ToArgb());
                Assert.Equal(Color.Blue, f.BGC);
                Assert.Equal(Color.White, f.FGC);
            }
        }
    }
}
