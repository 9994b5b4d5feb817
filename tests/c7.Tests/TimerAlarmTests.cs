/*
 * Tests timers and alarms through their static registries, their countdown objects and the
 * settings controls that edit them. The constructor redirects the data folder and gives CDAs a
 * fresh cnf with empty alarm and timer lists and seven empty thumbnail slots; each test adds its
 * own items to C. Date rules are checked through Alrm.TestNday, countdowns by calling CDT's
 * private elapsed handler by hand, and the settings tabs by building them on a Tabs form and
 * invoking their private handlers through Call. Answer watches for message boxes, records their
 * texts and closes them with a chosen result, so handlers that ask questions can run to the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using c7;
using Xunit;

namespace c7.Tests
{
    /// <summary>
    /// Timers and alarms: Alrm's next dates, CDAs, CDT, the settings lists (AlrmCtrlr, TimrCtrlr)
    /// with their title checks, and the dialog/editor slips. The config goes to a temp dir through
    /// XDG_DATA_HOME, which Mono reads for LocalApplicationData.
    /// </summary>
    public class TimerAlarmTests : IDisposable
    {
        const BindingFlags NP = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly string dir = Path.Combine(Path.GetTempPath(), "c7ta_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read at construction so Dispose can restore the variable.
        /// </summary>
        readonly string xdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly cnf C;

        public TimerAlarmTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            C = new cnf { Alrms = new Collection<Alrm>(), Timrs = new Collection<Timr>(),
                Tmbs = new Collection<Thmb>(Enumerable.Range(0, 7).Select(i => new Thmb()).ToList()) };
            // CDAs works on this static cnf, so the alarms each test adds to C.Alrms are the ones
            // CDAs sees.
            CDAs.cn = C;
        }
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", xdg);
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>
        /// Parses test times such as "2024-05-10 12:40" exactly, with the invariant culture, so
        /// results do not depend on the machine's locale.
        /// </summary>
        static DateTime D(string s) { return DateTime.ParseExact(s, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture); }
        internal static object Call(object o, string m, params object[] a)
        {
            // Picks the first non-public instance method with that name and that number of
            // arguments, so overloads are told apart by count only; handlers are called with null
            // sender and event arguments.
            return o.GetType().GetMethods(NP).First(x => x.Name == m && x.GetParameters().Length == a.Length).Invoke(o, a);
        }
        /// <summary>
        /// Reads a private instance field, such as an editor control of a settings tab.
        /// </summary>
        static T Fld<T>(object o, string f) { return (T)o.GetType().GetField(f, NP).GetValue(o); }
        static Alrm A(string t, Atype ty, DateTime nday, bool actv = true, bool hide = false, bool onDel = false)
        {
            // Atime and Nday both start at the given date, and the hide flag is set on the alarm's
            // action.
            return new Alrm { title = t, ArType = ty, Atime = nday, Nday = nday, Actv = actv, onDel = onDel, actn = new EAction { hide = hide } };
        }
        static Timr T(string t, int sec, int id = 0)
        {
            return new Timr { title = t, ID = id, Tspn = TimeSpan.FromSeconds(sec), Cnta = -1, actn = new EAction() };
        }

        /// <summary>Runs act and answers every message box it raises with r; returns their texts.</summary>
        static List<string> Answer(DialogResult r, Action act)
        {
            var seen = new List<string>();
            // This timer ticks through the message loop of the modal box that act opens, which is
            // how the handler runs while act is blocked.
            var tm = new Timer { Interval = 50 };
            bool live = true;   // a tick still queued after act ends must not answer the next test's box
            tm.Tick += (s, e) =>
            {
                if (!live) return;
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        seen.Add((string)f.GetType().GetField("msgbox_text", NP).GetValue(f));
                        // Setting DialogResult on a modal form ends its modal loop with that
                        // result.
                        f.DialogResult = r;
                    }
            };
            // Messages left in the queue by earlier tests would end the first modal loop at once.
            Application.DoEvents();
            tm.Start();
            // The finally block stops and disposes the timer even when act throws, so no stray
            // tick outlives the test.
            try { act(); } finally { live = false; tm.Stop(); tm.Dispose(); }
            return seen;
        }

        // ---- Alrm: next date for each type (TestNday) ----

        [Theory]
        [InlineData(Atype.once, "2024-05-10 12:00", "2024-05-10 13:00", "2024-05-10 13:00")] // still ahead: kept
        [InlineData(Atype.once, "2024-05-10 12:00", "2024-05-01 07:30", "2024-05-11 07:30")] // passed: next day
        [InlineData(Atype.ehour, "2024-05-10 12:40", "2024-05-01 07:30", "2024-05-10 13:30")]
        [InlineData(Atype.eday, "2024-05-10 12:00", "2024-05-01 18:00", "2024-05-10 18:00")] // later today
        [InlineData(Atype.ewek, "2024-05-10 12:00", "2024-04-29 07:30", "2024-05-13 07:30")] // Fri -> Mon wraps
        [InlineData(Atype.ewek, "2024-05-10 12:00", "2024-05-03 07:30", "2024-05-17 07:30")] // same weekday, passed
        [InlineData(Atype.emnth, "2024-04-10 12:00", "2024-01-31 07:30", "2024-04-30 07:30")] // 31st lowered in April
        [InlineData(Atype.emnth, "2024-04-30 07:31", "2024-01-31 07:30", "2024-05-31 07:30")] // May gets the 31st again
        [InlineData(Atype.emnth, "2024-12-31 08:00", "2024-01-31 07:30", "2025-01-31 07:30")] // year wrap
        [InlineData(Atype.eyear, "2023-01-01 00:00", "2020-02-29 07:30", "2023-02-28 07:30")] // Feb 29 lowered
        [InlineData(Atype.eyear, "2023-03-01 00:00", "2020-02-29 07:30", "2024-02-29 07:30")] // leap year gets 29 again
        [InlineData(Atype.Zero, "2024-05-10 12:00", "2024-05-01 07:30", "2024-05-10 12:00")]
        public void Next_date_by_type(Atype t, string now, string anchor, string want)
        {
            // TestNday takes the type, the current time and the anchor. For example, ehour at
            // 12:40 with an anchor at minute 30 gives 13:30, the first :30 after now. For emnth,
            // day 31 becomes 30 in April and returns to 31 in May. For the Zero type, now itself
            // is returned.
            Assert.Equal(D(want), Alrm.TestNday(t, D(now), D(anchor)));
        }

        // ---- CDAs ----

        [Fact]
        public void JustInTime_marks_the_minutes_alarms_and_disables_a_hidden_once()
        {
            // Now is 07:30:40, so the alarms set for 07:30 fall in this minute and the one at
            // 07:31 does not.
            DateTime n = DateTime.Today.AddHours(7).AddMinutes(30).AddSeconds(40);
            Alrm vis = A("見える", Atype.eday, n.Date.AddHours(7.5)), hid = A("隠す", Atype.once, n.Date.AddHours(7.5), hide: true);
            Alrm off = A("無効", Atype.once, n.Date.AddHours(7.5), actv: false), later = A("後", Atype.once, n.Date.AddHours(7.5).AddMinutes(1));
            foreach (Alrm a in new[] { vis, hid, off, later }) C.Alrms.Add(a);

            // Only active alarms due in this minute come back, vis and hid; off is inactive and
            // later is a minute ahead.
            Assert.Equal(new[] { vis, hid }, CDAs.JustInTime(n));
            Assert.True(vis.Actv && vis.Infostat && vis.Actnstat);
            // A marked alarm copies its Nday into Sday.
            Assert.Equal(vis.Nday, vis.Sday);
            // The hidden once alarm is returned but is deactivated and gets no info flag.
            Assert.False(hid.Actv || hid.Infostat);
            Assert.False(off.Actnstat || later.Actnstat);
        }

        [Fact]
        public void Arived_returns_overdue_alarms_and_moves_nRut_on()
        {
            DateTime n = DateTime.Now;
            // Every alarm is five minutes overdue except ahead, which is five minutes away.
            Alrm due = A("過ぎた", Atype.eday, n.AddMinutes(-5)), rut = A("定例", Atype.nRut, n.AddMinutes(-5));
            Alrm off = A("無効", Atype.eday, n.AddMinutes(-5), actv: false), ahead = A("先", Atype.eday, n.AddMinutes(5));
            foreach (Alrm a in new[] { due, rut, off, ahead }) C.Alrms.Add(a);

            // Only the active eday alarm is reported as overdue. The nRut alarm is not returned,
            // but its Nday is moved forward to at least a minute before now, and its Infostat
            // stays clear.
            Assert.Equal(new[] { due }, CDAs.Arived(n));
            Assert.True(due.Infostat && due.Actnstat);
            Assert.True(rut.Nday > n.AddMinutes(-1) && !rut.Infostat);
        }

        [Theory]
        [InlineData(Atype.once, true, false, "del")]   // cancel before the action: no-save once is removed
        [InlineData(Atype.once, false, false, "off")]
        [InlineData(Atype.eday, false, false, "skip")] // a repeat skips this occurrence
        [InlineData(Atype.eday, true, true, "del")]    // stop after the action: no-save removes any type
        [InlineData(Atype.once, false, true, "off")]
        [InlineData(Atype.eday, false, true, "next")]  // a repeat is set for its next time after now
        public void Stop_by_title(Atype t, bool onDel, bool started, string want)
        {
            // started puts Nday a minute in the past with both flags set, as after the action has
            // run; otherwise Nday is two hours ahead.
            DateTime nd = started ? DateTime.Now.AddMinutes(-1) : DateTime.Now.AddHours(2);
            Alrm a = A("止める", t, nd, onDel: onDel);
            a.Actnstat = a.Infostat = started;
            C.Alrms.Add(a);

            // Outcomes: del removes the alarm, off clears Actv, skip keeps it active with Nday one
            // day later, and next keeps it active with a future Nday and both flags cleared.
            Assert.True(CDAs.Stop("止める"));
            // An alarm counts as removed when looking its title up through CDAs.Get returns null.
            Assert.Equal(want == "del", CDAs.Get("止める") == null);
            if (want != "del") Assert.Equal(want != "off", a.Actv);
            if (want == "skip") Assert.Equal(nd.AddDays(1), a.Nday);
            if (want == "next") Assert.True(a.Nday > DateTime.Now && !a.Infostat && !a.Actnstat);
        }

        // ---- CDT ----

        [Fact]
        public void CDT_counts_down_and_ends_stopped()
        {
            Timr t = T("茶", 2);
            t.Actv = true; t.StartDT = DateTime.Now;
            int prog = 0; bool endActv = true;
            // sh records whether the timer was still active or still had a start time when the
            // stop handler ran; both must have been cleared.
            CDT.CDTHndlr ph = x => prog++, sh = x => endActv = x.Timr.Actv || x.Timr.StartDT != DateTime.MinValue;
            using (CDT c = new CDT(ref t, ref ph, ref sh))
            {
                // cd starts at the full two seconds, and each elapsed call counts down one second.
                c.cd = t.Tspn;
                // First tick, from 2 to 1 second: the progress handler runs once. Second tick,
                // reaching zero: the stop handler runs instead, so prog stays 1.
                Call(c, "CDT_Elapsed", null, null);
                Assert.Equal(1, prog);
                Assert.Equal(TimeSpan.FromSeconds(1), c.cd);
                Call(c, "CDT_Elapsed", null, null);
                Assert.Equal(1, prog);
                Assert.False(endActv);
            }
        }

        [Fact]
        public void CDT_resumed_after_its_span_is_InfoOnly()
        {
            Timr over = T("過", 5), run = T("中", 60);
            over.Actv = run.Actv = true;
            // over started 10 s ago on a 5 s span, so it has already ended; run started 2 s ago on
            // 60 s, so about 58 s remain.
            over.StartDT = DateTime.Now.AddSeconds(-10);
            run.StartDT = DateTime.Now.AddSeconds(-2);
            bool ended = false;
            CDT.CDTHndlr ph = x => { }, sh = x => ended = true;
            using (CDT a = new CDT(ref over, ref ph, ref sh))
            using (CDT b = new CDT(ref run, ref ph, ref sh))
            {
                // Resuming an ended timer marks it InfoOnly and inactive without calling the stop
                // handler. b is paused at once so its remaining time can be read: 60 − 2 gives
                // about 58, and the range allows for timing slack.
                a.Resume(); b.Resume(); b.Pause();
                Assert.True(a.InfoOnly && !over.Actv && !ended);
                Assert.False(b.InfoOnly);
                Assert.InRange(b.cd.TotalSeconds, 55, 58.5);
            }
        }

        // ---- settings lists and title checks ----

        class Tabs
        {
            /// <summary>
            /// Puts the timer, alarm and thumbnail tabs on one form and loads all three from the
            /// same cnf; the throwaway controls fill the by-ref parameters the load methods take.
            /// </summary>
            internal Form f = new Form();
            internal TimrCtrlr tc = new TimrCtrlr();
            internal AlrmCtrlr ac = new AlrmCtrlr();
            internal TmbsCtrlr tb = new TmbsCtrlr { tips = new ToolTip() };
            internal Tabs(cnf c)
            {
                TextBox dsps = new TextBox(); CheckBox lp = new CheckBox(), ao = new CheckBox(), to = new CheckBox();
                TrackBar vol = new TrackBar();
                f.Controls.AddRange(new Control[] { tc, ac, tb });
                // Show creates the controls' handles before any list is loaded.
                f.Show();
                // Each list is connected to the other and to the thumbnail tab before any load
                // call runs.
                ac.Tcnect(tc, tb); tc.Acnect(ac, tb);
                tb.load(ref c, ref ac, ref tc);
                ac.aload(ref c, ref dsps, ref lp, ref vol, ref ao);
                tc.tload(ref c, ref dsps, ref lp, ref vol, ref to);
            }
        }

        [Fact]
        public void Alarm_tab_unticks_copies_deletes_saves_and_reimports()
        {
            C.Alrms.Add(A("朝", Atype.eday, DateTime.Now.AddHours(1)));
            C.Alrms.Add(A("昼", Atype.once, DateTime.Now.AddHours(2)));
            C.Alrms.Add(A("夜", Atype.once, DateTime.Now.AddHours(3), onDel: true));
            C.Alrms[0].ID = 11; C.Alrms[1].ID = 12; C.Alrms[2].ID = 13;
            Tabs s = new Tabs(C);
            ListView lv = s.ac.LV;
            Assert.Equal(3, lv.Items.Count);

            lv.Items[1].Checked = false;                          // disable 昼
            lv.Items[2].Checked = false;                          // disabled 夜 is no-save: dropped on save
            Call(s.ac, "cpyBtn_Click", null, null);               // editor shows 朝 (selected on load)
            // Saving the copy raises no message box; the copy is titled 朝(1) and is given an ID
            // other than 11.
            Assert.Empty(Answer(DialogResult.OK, () => Call(s.ac, "SVBtn_Click", null, null)));
            Assert.Equal("朝(1)", lv.Items[3].Text);
            Assert.NotEqual(11, s.ac.Get()[3].ID);
            int copy = s.ac.Get()[3].ID;
            // the editor still shows the saved copy: delete removes it
            Assert.Single(Answer(DialogResult.Yes, () => Call(s.ac, "DLBtn_Click", null, null)));
            // The delete leaves the tab marked as modified.
            Assert.True(s.ac.Mdf);

            cnf c = C;
            // asave writes the list back into c: 夜 is dropped because it is unchecked and no-save,
            // while 昼 is kept but inactive.
            s.ac.asave(ref c);
            Assert.Equal(new[] { "朝", "昼" }, C.Alrms.Select(a => a.title));
            Assert.False(C.Alrms[1].Actv);
            // Looking an alarm up by ID returns the same object as looking it up by index.
            Assert.Same(s.ac.Get()[0], s.ac.Get(11));
            Assert.Null(s.ac.Get(copy));

            string xml = Path.Combine(dir, "x_c7Alrms.xml");
            // The tab is exported, then cleared through the menu (answered Yes), then imported
            // again; 朝 keeps ID 11 across the round trip.
            s.ac.Exp(xml);
            Answer(DialogResult.Yes, () => Call(s.ac, "ACMenu_Click", null, null));
            Assert.Empty(lv.Items);
            Assert.True(s.ac.Imp(xml));
            s.ac.asave(ref c);
            Assert.Equal(new[] { "朝", "昼" }, C.Alrms.Select(a => a.title));
            Assert.Equal(11, C.Alrms[0].ID);
            s.f.Dispose();
        }

        [Fact]
        public void Timer_tab_copy_gets_its_own_ID()
        {
            C.Timrs.Add(T("作業", 60, 21));
            Tabs s = new Tabs(C);
            // The copy handler duplicates the timer in the editor; saving gives the copy the title
            // 作業(1) and a new ID.
            Call(s.tc, "cpyBtn_Click", null, null);
            Assert.Empty(Answer(DialogResult.OK, () => Call(s.tc, "SVBtn_Click", null, null)));
            cnf c = C;
            s.tc.tsave(ref c);
            Assert.Equal(new[] { "作業", "作業(1)" }, C.Timrs.Select(t => t.title));
            Assert.NotEqual(21, C.Timrs[1].ID);
            s.f.Dispose();
        }

        [Fact]
        public void New_items_keep_a_positive_ID_when_saved_twice_before_OK()
        {
            Tabs s = new Tabs(C);
            TimerEditer te = Fld<TimerEditer>(s.tc, "TE");
            AlrmEditer ae = Fld<AlrmEditer>(s.ac, "AE");
            // Each of the eight rounds adds one timer and one alarm and saves each under two
            // titles; the final counts, 9 timers including v and 8 alarms, show that saving the
            // same new item twice renames it rather than adding a second one.
            for (int i = 0; i < 8; i++)
            {
                Call(s.tc, "AddBtn_Click", null, null);
                foreach (string t in new[] { "t", "u" })
                {
                    te.Title = t + i;                            // a 0-second timer: its question is answered Yes
                    Assert.Single(Answer(DialogResult.Yes, () => Call(s.tc, "SVBtn_Click", null, null)));
                }
                Call(s.ac, "AddBtn_Click", null, null);
                // The alarm's date is a day ahead, and its saves raise no message box.
                Fld<DateTimePicker>(ae, "ADPickr").Value = DateTime.Now.AddDays(1);
                foreach (string t in new[] { "a", "b" })
                {
                    ae.Title = t + i;
                    Assert.Empty(Answer(DialogResult.OK, () => Call(s.ac, "SVBtn_Click", null, null)));
                }
            }
            Call(s.tc, "AddBtn_Click", null, null);
            te.Title = "v";                                  // left in the editor: tsave adds it
            cnf c = C;
            s.tc.tsave(ref c);
            s.ac.asave(ref c);
            Assert.Equal(9, C.Timrs.Count);
            Assert.Equal(8, C.Alrms.Count);
            // Every ID in both lists must be positive.
            Assert.All(C.Timrs.Select(t => t.ID).Concat(C.Alrms.Select(a => a.ID)), id => Assert.True(id > 0));
            s.f.Dispose();
        }

        [Fact]
        public void Titles_are_unique_across_timers_and_alarms()
        {
            C.Alrms.Add(A("朝", Atype.eday, DateTime.Now.AddHours(1)));
            C.Alrms.Add(A("昼", Atype.eday, DateTime.Now.AddHours(2)));
            C.Timrs.Add(T("作業", 60, 21));
            Tabs s = new Tabs(C);
            TimerEditer te = Fld<TimerEditer>(s.tc, "TE");
            AlrmEditer ae = Fld<AlrmEditer>(s.ac, "AE");

            te.Title = "朝";                                      // a timer taking an alarm's title
            // tchk returns false and raises exactly one box naming the alarm with the same title.
            List<string> m = Answer(DialogResult.OK, () => Assert.False((bool)Call(s.tc, "tchk", false)));
            Assert.Contains("アラームに同一", m.Single());
            Assert.Equal("朝", ae.Title);                          // the alarm in the editor keeps its own title
            Assert.True((bool)Call(s.ac, "tchk", false));
            ae.Title = "昼";
            Assert.Contains("同一の名前", Answer(DialogResult.OK, () => Assert.False((bool)Call(s.ac, "tchk", false))).Single());
            ae.Title = "作業";
            Assert.Contains("タイマーに同一", Answer(DialogResult.OK, () => Assert.False((bool)Call(s.ac, "tchk", false))).Single());
            // nnm builds a free title by appending a number: 作業 is taken by the timer, so it gives
            // 作業(1).
            Assert.Equal("作業(1)", Call(s.ac, "nnm", "作業"));
            s.f.Dispose();
        }

        [Fact]
        public void Timer_tab_saves_the_edited_timer_after_a_header_sort()
        {
            C.Timrs.Add(T("長", 120, 21));
            C.Timrs.Add(T("短", 60, 22));
            Tabs s = new Tabs(C);                                 // 長 is in the editor
            // Clicking column 1 sorts by time, so 短 (60 s) now comes before 長 (120 s); the save
            // that follows must update 長, which is still in the editor, and not the item now at
            // its old index.
            Call(s.tc, "LV_ColumnClick", null, new ColumnClickEventArgs(1));   // by time: 短, 長
            Fld<TimerEditer>(s.tc, "TE").Title = "長2";
            Assert.Empty(Answer(DialogResult.OK, () => Call(s.tc, "SVBtn_Click", null, null)));
            Assert.Equal(new[] { "短", "長2" }, s.tc.LV.Items.Cast<ListViewItem>().Select(i => i.Text));
            s.f.Dispose();
        }

        // ---- dialog and editor slips ----

        [Fact]
        public void EAction_with_no_path_yet_names_and_keys_itself()
        {
            // An action with no path yet still has a display name from ToString and a key, such as
            // "tsk" for nTsk.
            Assert.Equal("リモート起動", new EAction { Actn = AAction.wol }.ToString());
            Assert.Equal("tsk", new EAction { Actn = AAction.nTsk }.key);
        }

        [Fact]
        public void TimerEditer_offers_the_jump_list_unless_no_save()
        {
            TimerEditer te = new TimerEditer();
            // With the last argument of Clear set to true, the jump-list checkbox is disabled;
            // with false it stays enabled.
            te.Clear("t", "", 50, false, false);
            Assert.True(Fld<CheckBox>(te, "LActvCbx").Enabled);
            te.Clear("t", "", 50, false, true);
            Assert.False(Fld<CheckBox>(te, "LActvCbx").Enabled);
        }

        [Fact]
        public void TimrFrm_edit_refused_by_the_check_does_not_close_with_OK()
        {
            C.Alrms.Add(A("朝", Atype.eday, DateTime.Now.AddHours(1)));
            Timr t = T("作業", 60, 21);
            C.Timrs.Add(t);
            cnf c = C;
            // dpi is set before RscCtrlr.SetUp so the dialog's icon can be built.
            c.dpi = 1f;
            RscCtrlr.SetUp(1f, ref c);                            // the dialog's icon
            using (TimrFrm f = new TimrFrm(C))
            {
                ToolStripComboBox cbx = Fld<ToolStripComboBox>(f, "cbx");
                // Item 0 is the add entry and item 1 is the timer, so index 1 selects t for
                // editing.
                cbx.Items.Add("タイマーの追加"); cbx.Items.Add(t);
                cbx.SelectedIndex = 1;
                Call(f, "dm_edit_Click", null, null);
                Fld<TimerEditer>(f, "TE").Title = "朝";
                // OK with a title already used by an alarm raises one box; the form does not take
                // DialogResult.OK, and t keeps its old title.
                Assert.Contains("アラームに同じタイトル", Answer(DialogResult.OK, () => Call(f, "OKBtn_Click", null, null)).Single());
                Assert.NotEqual(DialogResult.OK, f.DialogResult);
                Assert.Equal("作業", t.title);
            }
        }

        [Fact]
        public void TimerEditer_saves_an_edit_of_the_counter_box_alone()
        {
            TimerEditer te = new TimerEditer();
            Timr t = T("作業", 120);
            t.Cnta = 30;
            te.tLoad(t);
            // Loading leaves mdf false; editing only the counter box sets it, and GetTimr reads
            // the new count of 20.
            Assert.False(te.mdf);
            Fld<TextBox>(te, "CntTbx").Text = "20";
            Assert.True(te.mdf);
            Assert.Equal(20, te.GetTimr().Cnta);
        }

        [Fact]
        public void AlrmEditer_keeps_no_save_while_hidden_for_once_only()
        {
            AlrmEditer ae = new AlrmEditer();
            new Form().Controls.Add(ae);                          // as on a settings tab not shown
            // Loaded into an editor whose form is never shown, onDel survives for a once alarm but
            // is cleared for an eday one.
            ae.Mode_Edit(A("朝", Atype.once, DateTime.Now.AddHours(1), onDel: true), 0);
            Assert.True(ae.GetAlrm().onDel);
            ae.Mode_Edit(A("朝", Atype.eday, DateTime.Now.AddHours(1), onDel: true), 0);
            Assert.False(ae.GetAlrm().onDel);
        }
    }
}
