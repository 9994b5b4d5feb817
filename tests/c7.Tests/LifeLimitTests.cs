/*
 * Tests LifeLimit's day start (SetDstrt), day end (SetDend) and reminder schedule (SetLms) by
 * calling these non-public methods through reflection. The results are then checked on the
 * object's fields, through GetLLI, and on what a fresh LifeLimit reads back from the same folder.
 * NewLf gives each test an active object with a 10-hour day counted by hours, a clock end of 20:00
 * and an empty reminder list. The folder is made for each test instance and removed in Dispose.
 * Later tests save and reload c7_LLimt.xml, hand-edit it into an older form, and drive
 * LLimtEditer, LLimtCtrlr and a drawing LLimtListBox.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using c7;
using Xunit;

namespace c7.Tests
{
    /// <summary>
    /// LifeLimit (活動限界): day start and end, reminders, their file, and the reminder editor.
    /// Files go to a temp dir through LifeLimit's own path argument.
    /// </summary>
    public class LifeLimitTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder through
        /// LifeLimit's path argument.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "c7ll_" + Guid.NewGuid().ToString("N"));

        public LifeLimitTests() { Directory.CreateDirectory(dir); }
        /// <summary>
        /// Cleanup errors are swallowed so they cannot fail a test whose assertions passed.
        /// </summary>
        public void Dispose() { try { Directory.Delete(dir, true); } catch { } }

        /// <summary>
        /// Invokes a parameterless non-public instance method by name; a wrong name makes GetMethod
        /// return null and the call throw, and exceptions from the method arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        static void Call(object o, string m)
        {
            o.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[0]);
        }
        static T Field<T>(object o, string f)
        {
            return (T)o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }
        /// <summary>
        /// The date in LTime is arbitrary: only its time of day is used, as
        /// End_by_clock_time_is_on_the_start_date shows.
        /// </summary>
        LifeLimit NewLf(RmtMode md, DateTime rstrt, int aj = 2)
        {
            return new LifeLimit(dir) { Actv = true, RmtMD = md, RStrt = rstrt, RmtAj = aj, LMode = true, LHour = 10,
                LTime = new DateTime(2010, 1, 1, 20, 0, 0), Ls = new Collection<LLIcn>() };
        }
        LifeLimit Reload()
        {
            // A new object on the same folder proves that the values reached the file, not just
            // memory.
            LifeLimit l = new LifeLimit(dir);
            Assert.True(l.vload());
            return l;
        }
        /// <summary>
        /// Allows 5 seconds because the test and the code each read DateTime.Now at different
        /// moments.
        /// </summary>
        static void Near(DateTime want, DateTime got)
        {
            Assert.True(Math.Abs((want - got).TotalSeconds) < 5, "want " + want + " got " + got);
        }

        // ---- day start by mode (SetDstrt), each result also saved with its end ----

        [Fact]
        public void Lock_starts_today_at_RStrt_and_saves_the_end()
        {
            // RStrt is 9:30, so the day starts today at 9:30 and its saved end is 10 hours later,
            // at 19:30.
            LifeLimit l = NewLf(RmtMode.Lock, new DateTime(2010, 1, 1, 9, 30, 0));
            Call(l, "SetDstrt");
            Assert.Equal(DateTime.Today.AddHours(9.5), l.Dstrt);
            Assert.Equal(DateTime.Today.AddHours(19.5), Reload().Dend);
        }

        [Fact]
        public void Boot_starts_now_on_every_launch()
        {
            LifeLimit l = NewLf(RmtMode.boot, new DateTime(2010, 1, 1, 9, 0, 0));
            // A start three hours old must be replaced by the current time.
            l.Dstrt = DateTime.Now.AddHours(-3);
            Call(l, "SetDstrt");
            Near(DateTime.Now, l.Dstrt);
            Near(DateTime.Now.AddHours(10), l.Dend);
        }

        [Fact]
        public void Tday_keeps_todays_start_and_renews_an_old_one()
        {
            LifeLimit l = NewLf(RmtMode.Tday, new DateTime(2010, 1, 1, 9, 0, 0));
            // One second past midnight still counts as today and is kept; yesterday's start is
            // renewed to now.
            DateTime early = DateTime.Today.AddSeconds(1);
            l.Dstrt = early;
            Call(l, "SetDstrt");
            Assert.Equal(early, l.Dstrt);
            l.Dstrt = DateTime.Today.AddDays(-1);
            Call(l, "SetDstrt");
            Near(DateTime.Now, l.Dstrt);
            Near(DateTime.Now.AddHours(10), Reload().Dend);
        }

        [Fact]
        public void Eday_inside_the_tolerance_starts_now()
        {
            // RStrt is now and RmtAj is 1, so the launch falls inside the tolerance.
            LifeLimit l = NewLf(RmtMode.Eday, DateTime.Now, 1);
            Call(l, "SetDstrt");
            Near(DateTime.Now, l.Dstrt);
        }

        [Fact]
        public void Eday_after_the_tolerance_is_clamped_and_the_saved_end_follows()
        {
            // start 0:00 with no tolerance: any launch is after it
            LifeLimit l = NewLf(RmtMode.Eday, new DateTime(2010, 1, 1, 0, 0, 0), 0);
            // With tolerance 0, a launch after 0:00 is clamped to today's 0:00, and the end
            // becomes 10:00.
            Call(l, "SetDstrt");
            Assert.Equal(DateTime.Today, l.Dstrt);
            LifeLimit r = Reload();
            Assert.Equal(DateTime.Today, r.Dstrt);
            Assert.Equal(DateTime.Today.AddHours(10), r.Dend);
        }

        [Fact]
        public void Eday_before_the_tolerance_is_clamped_and_the_saved_end_follows()
        {
            LifeLimit l = NewLf(RmtMode.Eday, new DateTime(2010, 1, 1, 23, 59, 59), 0);
            // The end now comes from LTime, 20:00 on the start date, even though that is earlier
            // than the 23:59:59 start.
            l.LMode = false;
            Call(l, "SetDstrt");
            DateTime s = DateTime.Today.Add(new TimeSpan(23, 59, 59));
            Assert.Equal(s, l.Dstrt);
            Assert.Equal(DateTime.Today.AddHours(20), Reload().Dend);
        }

        [Fact]
        public void Inactive_starts_now_and_leaves_the_end()
        {
            LifeLimit l = NewLf(RmtMode.Lock, new DateTime(2010, 1, 1, 9, 0, 0));
            // Inactive means no mode rule applies; the day end set here must come through
            // unchanged.
            l.Actv = false;
            DateTime end = new DateTime(2020, 5, 5, 18, 0, 0);
            l.Dend = end;
            Call(l, "SetDstrt");
            Near(DateTime.Now, l.Dstrt);
            Assert.Equal(end, l.Dend);
        }

        // ---- day end (SetDend) ----

        [Fact]
        public void End_by_hours_counts_from_the_start()
        {
            LifeLimit l = NewLf(RmtMode.Lock, DateTime.Now);
            // 22:00 plus 5 hours crosses midnight: the end is 3:00 the next day.
            l.Dstrt = new DateTime(2024, 3, 1, 22, 0, 0);
            l.LHour = 5;
            Call(l, "SetDend");
            Assert.Equal(new DateTime(2024, 3, 2, 3, 0, 0), l.Dend);
        }

        [Fact]
        public void End_by_clock_time_is_on_the_start_date()
        {
            LifeLimit l = NewLf(RmtMode.Lock, DateTime.Now);
            // With LMode off, the end is LTime's clock time on the start date, here before the
            // start.
            l.LMode = false;
            l.LTime = new DateTime(2010, 1, 1, 18, 45, 0);
            l.Dstrt = new DateTime(2024, 3, 1, 22, 0, 0);
            Call(l, "SetDend");
            Assert.Equal(new DateTime(2024, 3, 1, 18, 45, 0), l.Dend);
        }

        // ---- reminders due (SetLms + GetLLI) ----

        LifeLimit WithReminders(params LLIcn[] ls)
        {
            LifeLimit l = NewLf(RmtMode.Lock, DateTime.Now);
            // Tomorrow keeps every reminder in the future when SetLms runs, and the 10-hour day
            // ends at 19:00.
            l.Dstrt = DateTime.Today.AddDays(1).AddHours(9);   // tomorrow 9:00, 10 h day
            foreach (LLIcn i in ls) l.Ls.Add(i);
            Call(l, "SetLms");
            return l;
        }

        [Fact]
        public void Reminder_due_after_a_passed_one_is_still_found()
        {
            DateTime d = DateTime.Today.AddDays(1);
            // The argument type picks the kind: int is a percent of the day (50 % of 10 h from
            // 9:00 is 14:00), TimeSpan is time after the start, DateTime is a clock time.
            LifeLimit l = WithReminders(
                new LLIcn(1, "half", 50),                                  // 14:00, ahead at 12:00
                new LLIcn(2, "span", new TimeSpan(1, 0, 0)),               // 10:00, passed at 12:00
                new LLIcn(3, "noon", new DateTime(2010, 1, 1, 12, 0, 0))); // 12:00
            // At 9:00 nothing is due yet.
            Assert.Null(l.GetLLI(d.AddHours(9)));
            // At 12:00:30 the lookup goes past the 10:00 entry and still returns the noon one.
            Assert.Equal("noon", l.GetLLI(d.AddHours(12).AddSeconds(30)).Msg);
            Assert.Equal("half", l.GetLLI(d.AddHours(14)).Msg);
            // Once half has been returned at 14:00, nothing is left at 14:01.
            Assert.Null(l.GetLLI(d.AddHours(14).AddMinutes(1)));
            // passed entries are gone: going back finds nothing
            Assert.Null(l.GetLLI(d.AddHours(12)));
        }

        [Fact]
        public void Two_reminders_at_one_moment_are_a_minute_apart()
        {
            DateTime d = DateTime.Today.AddDays(1);
            LifeLimit l = WithReminders(
                new LLIcn(2, "span", new TimeSpan(1, 0, 0)),   // 10:00
                new LLIcn(1, "pr", 10));                       // 10 % of 10 h: 10:00, moves the earlier one
            // 10 % of 10 hours is 1 hour, so both reminders land at 10:00.
            Assert.Equal("pr", l.GetLLI(d.AddHours(10)).Msg);
            // The second reminder is due one minute after the first.
            Assert.Equal("span", l.GetLLI(d.AddHours(10).AddMinutes(1)).Msg);
        }

        [Fact]
        public void Reminder_after_midnight_waits_through_the_evening()
        {
            DateTime d = DateTime.Today.AddDays(1);
            LifeLimit l = NewLf(RmtMode.Lock, DateTime.Now);
            // Nine hours after 16:00 is 1:00 the next day, so the reminder is not due at 20:00 but
            // is at 25 hours.
            l.Dstrt = d.AddHours(16);                               // 16:00 start: 9 h later is 1:00
            l.Ls.Add(new LLIcn(1, "late", new TimeSpan(9, 0, 0)));
            Call(l, "SetLms");
            Assert.Null(l.GetLLI(d.AddHours(20)));
            Assert.Equal("late", l.GetLLI(d.AddHours(25)).Msg);
        }

        // ---- file (c7_LLimt.xml and the export list) ----

        [Fact]
        public void Span_reminder_survives_save_and_load()
        {
            LifeLimit l = NewLf(RmtMode.Lock, DateTime.Now);
            l.Ls.Add(new LLIcn(4, "span", new TimeSpan(1, 30, 0)));
            // vsave writes c7_LLimt.xml into dir, where Reload reads it.
            l.vsave();
            LLIcn r = Reload().Ls[0];
            Assert.Equal(LLht.spn, r.llht);
            Assert.Equal(new TimeSpan(1, 30, 0), r.spn);
        }

        [Fact]
        public void Older_file_with_an_empty_span_still_loads()
        {
            LifeLimit l = NewLf(RmtMode.boot, DateTime.Now);
            l.Ls.Add(new LLIcn(4, "span", new TimeSpan(2, 0, 0)));
            l.vsave();
            string p = Path.Combine(dir, "c7_LLimt.xml");
            // The span is written as ISO 8601 duration text (PT2H is two hours); an empty element
            // imitates an older file, which must still load with a zero span and the other
            // settings intact.
            File.WriteAllText(p, File.ReadAllText(p).Replace("<経過時間>PT2H</経過時間>", "<経過時間 />"));
            LifeLimit r = Reload();
            Assert.Equal(RmtMode.boot, r.RmtMD);
            Assert.Equal(TimeSpan.Zero, r.Ls[0].spn);
        }

        // ---- editor and list ----

        [Fact]
        public void Copied_reminder_keeps_its_flash_flag()
        {
            // init needs an icon list; one blank 32x32 bitmap is enough.
            List<Bitmap> ics = new List<Bitmap> { new Bitmap(32, 32) };
            using (LLimtEditer e = new LLimtEditer())
            {
                e.init(ref ics);
                // LCopy must take a copy: GetLLIcn returns a different object that still carries
                // pr and vShw.
                LLIcn src = new LLIcn(0, "msg", 25) { vShw = true };
                e.LCopy(ref src);
                LLIcn c = e.GetLLIcn();
                Assert.NotSame(src, c);
                Assert.Equal(25, c.pr);
                Assert.True(c.vShw);
            }
        }

        [Fact]
        public void Editor_loads_a_long_span_and_a_missing_image_file()
        {
            List<Bitmap> ics = new List<Bitmap> { new Bitmap(32, 32) };
            using (LLimtEditer e = new LLimtEditer())
            {
                e.init(ref ics);
                LLIcn li = new LLIcn(Path.Combine(dir, "gone.png"), "msg", new TimeSpan(30, 0, 0));
                e.LLoad(ref li);                                    // the file is gone: Chek reports it
                // A span of 30 hours, longer than a day, must come back from the editor unchanged.
                li = new LLIcn(0, "msg", new TimeSpan(30, 0, 0));
                e.LCopy(ref li);
                Assert.Equal(new TimeSpan(30, 0, 0), e.GetLLIcn().spn);
            }
        }

        [Fact]
        public void Saving_a_new_reminder_twice_adds_it_once()
        {
            // A real PNG gives the new reminder an existing image file.
            string png = Path.Combine(dir, "i.png");
            using (Bitmap b = new Bitmap(16, 16)) b.Save(png, ImageFormat.Png);
            using (LLimtCtrlr c = new LLimtCtrlr())
            {
                // LE and LLLbx are private fields of the controller, read by reflection.
                LLimtEditer le = Field<LLimtEditer>(c, "LE");
                LLIcn n = new LLIcn(png, "new", new TimeSpan(0, 1, 0));
                le.LCopy(ref n);
                Call(c, "SV");
                // Marks the editor as changed again, so the second SV really saves; the list must
                // still hold one item.
                le.Mdf = true;   // a further edit
                Call(c, "SV");
                Assert.Single(Field<LLimtListBox>(c, "LLLbx").Items);
            }
        }

        /// <summary>
        /// Exposes the protected OnDrawItem so the test can draw an item directly.
        /// </summary>
        class DrawLbx : LLimtListBox
        {
            internal void Draw(DrawItemEventArgs e) { OnDrawItem(e); }
        }

        [Fact]
        public void Drawing_an_item_leaves_the_event_graphics_usable()
        {
            using (Bitmap bmp = new Bitmap(200, 40))
            using (Graphics g = Graphics.FromImage(bmp))
            using (DrawLbx lb = new DrawLbx())
            {
                // An image path that does not exist, so the drawing handler runs without a
                // picture.
                lb.Items.Add(new LLIcn(Path.Combine(dir, "none.png"), "msg", 50));
                // Draws item 0 into 200x34 bounds on the bitmap's Graphics; the Clear below fails
                // if that Graphics was disposed.
                lb.Draw(new DrawItemEventArgs(g, lb.Font, new Rectangle(0, 0, 200, 34), 0, DrawItemState.None));
                g.Clear(Color.White);   // throws if the handler disposed it
            }
        }
    }
}
