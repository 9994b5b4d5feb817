using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace c7.Tests
{
    /// <summary>
    /// The clock window's own jobs through MainFrm itself: the commands a later launch (or the
    /// jump list) hands to ArgJob, and the right-click menu's toggles that save their flags.
    /// </summary>
    public class MainWindowTests
    {
        static T Fld<T>(object o, string n)
        {
            return (T)o.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        // A clock window on its own config folder (cnf reads LocalApplicationData, which Mono takes
        // from XDG_DATA_HOME) with timer t1 and daily alarm a1. The boot timer is stopped, so the
        // splash's BootTsk never runs: it would check the real user's Run key. The taskbar buttons
        // are first made there, so a test that starts tasks runs in tray mode.
        static MainFrm NewFrm(bool tray = false)
        {
            string d = Path.Combine(Path.GetTempPath(), "c7mw" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", d);
            var c = new cnf();
            c.load();
            c.DefSetThmb3();
            DateTime n = DateTime.Now.Date.AddDays(1).AddHours(7);
            c.Timrs.Add(new Timr { title = "t1", Tspn = TimeSpan.FromHours(1), actn = new EAction { Actn = AAction.sound, APas = c.dsps } });
            c.Alrms.Add(new Alrm { title = "a1", Actv = true, ArType = Atype.eday, Atime = n, Nday = n, actn = new EAction { Actn = AAction.sound, APas = c.dsps } });
            c.SetID();
            c.Ntfy = tray;
            c.TskQ = false;                    // stopT/stopA without their confirmation
            c.save();
            var m = new MainFrm(new string[0]);
            Fld<System.Timers.Timer>(m, "sc").Stop();
            return m;
        }

        static cnf Saved()
        {
            var c = new cnf();
            Assert.True(c.load());
            return c;
        }

        [Fact]
        public void ArgJobRunsEachCommandOnItsTitle()
        {
            using (MainFrm m = NewFrm(true))
            {
                var tsk = Fld<ToolStripMenuItem>(m, "mu_tsk");
                m.ArgJob(new[] { "startT", "t1" });
                Assert.True(Saved().GetTimr("t1").Actv);
                Assert.Single(CDTs.List);
                Assert.Equal(2, tsk.DropDownItems.Count);  // the tray's タスク menu: t1 and a1
                m.ArgJob(new[] { "stopT", "t1" });
                Assert.False(Saved().GetTimr("t1").Actv);
                Assert.Empty(CDTs.List);

                m.ArgJob(new[] { "startT", "t1", "x" }); // three parts: ignored
                m.ArgJob(new[] { "nosuch" });
                Assert.Empty(CDTs.List);

                DateTime nd = Saved().Alrms[0].Nday;
                m.ArgJob(new[] { "stopA", "a1" });     // stops the coming run: the next day's
                Assert.Equal(nd.AddDays(1), Saved().Alrms[0].Nday);
                m.ArgJob(new[] { "chngA", "a1" });
                Assert.False(Saved().Alrms[0].Actv);
                m.ArgJob(new[] { "chngA", "a1" });     // a repeating alarm comes back on
                Assert.True(Saved().Alrms[0].Actv);

                Assert.Equal(0, m.Opacity);            // hidden again once a1's stop is through
                m.ArgJob(new[] { "vActv" });           // show, and "always show" on
                Assert.Equal(1, m.Opacity);
                Assert.True(Saved().EvryView);
                m.ArgJob(new[] { "vActv" });
                Assert.Equal(0, m.Opacity);
                Assert.False(Saved().EvryView);

                Fld<ToolStripMenuItem>(m, "mu_tbr").PerformClick();
                m.ArgJob(new[] { "tTray" });
                Assert.True(Saved().Ntfy);

                // The dialogs: settings (also through the launcher slot 設定), timer, alarm.
                // A quicker timer, made first, sees each dialog before DialogCloser cancels it.
                var seen = new List<string>();
                using (var rec = new Timer { Interval = 10 })
                {
                    rec.Tick += (s, e) => seen.AddRange(Application.OpenForms.Cast<Form>().Where(f => f.Modal).Select(f => f.GetType().Name));
                    rec.Start();
                    using (new DialogCloser(DialogResult.Cancel))
                        foreach (string a in new[] { "CnfSet", "nTimr", "nAlrm", "Lnch 設定" })
                            m.ArgJob(a.Split(' '));
                }
                Assert.Equal(new[] { "CnfFrm", "TimrFrm", "AlrmFrm", "CnfFrm" }, Order(seen));
            }
        }

        // The dialogs in the order they came up; the timer sees each one several times while it is open.
        static string[] Order(List<string> seen)
        {
            var r = new List<string>();
            foreach (string s in seen)
                if (r.Count == 0 || r[r.Count - 1] != s)
                    r.Add(s);
            return r.ToArray();
        }

        // A settings dialog on the clock window's config, which prep changes first.
        static void WithSettings(Action<cnf> prep, Action<CnfFrm> a)
        {
            using (MainFrm m = NewFrm())
            {
                cnf c = Fld<cnf>(m, "C");
                LifeLimit lf = Fld<LifeLimit>(m, "Lf");
                prep(c);
                using (var f = new CnfFrm(ref c, ref lf))
                    a(f);
            }
        }

        [Fact]
        public void SettingsOkRefusesHourlyStopOutsideOneHour()
        {
            WithSettings(c => { }, f =>
            {
                f.Show();
                var t = Fld<TextBox>(f, "dspnTbx");
                foreach (string v in new[] { "0", "4000" })
                {
                    t.Text = v;
                    using (new DialogCloser())      // the range warning
                        Fld<Button>(f, "OKBtn").PerformClick();
                    Assert.True(f.Visible);
                    Assert.Equal(60, Saved().dspan);
                }
                t.Text = "3599";
                Fld<Button>(f, "OKBtn").PerformClick();
                Assert.True(f.Saved);
                Assert.Equal(3599, Saved().dspan);
            });
        }

        [Fact]
        public void SettingsShowTheStoredSinglePlayback()
        {
            WithSettings(c => c.dloop = false, f =>
                Assert.StartsWith("1回のみ再生します。", Fld<ToolTip>(f, "tips").GetToolTip(Fld<CheckBox>(f, "dloopCbx"))));
        }

        [Fact]
        public void SettingsLauncherSlotClickedTwiceStillTakesItsEdit()
        {
            WithSettings(c => { }, f =>
            {
                f.Show();
                var tb = Fld<TmbsCtrlr>(f, "Tmbs");
                var t4 = Fld<cCbx>(tb, "t4Cbx");
                TimerAlarmTests.Call(tb, "Cbx_ActvChanged", t4, EventArgs.Empty);
                TimerAlarmTests.Call(tb, "Cbx_ActvChanged", t4, EventArgs.Empty);   // the selected slot again
                Fld<ComboBox>(tb, "Tcmb").SelectedIndex = 2;                       // タイマー
                Fld<Button>(f, "OKBtn").PerformClick();
                Assert.Equal("タイマー", Saved().Tmbs[3].title);
            });
        }

        [Fact]
        public void MenuTogglesSaveTheirFlagsAndTexts()
        {
            using (MainFrm m = NewFrm())
            {
                Func<string, ToolStripMenuItem> mi = n => Fld<ToolStripMenuItem>(m, n);
                mi("TopMstMenu").PerformClick();
                mi("AVMenu").PerformClick();
                mi("BCMenu").PerformClick();
                cnf c = Saved();
                Assert.True(c.TopMst && c.Av && c.Bc);
                Assert.True(m.TopMost);
                Assert.Equal(new[] { "最前面固定を解除", "全画面表示の終了", "表示1へ切替" }, new[] { mi("TopMstMenu").Text, mi("AVMenu").Text, mi("BCMenu").Text });

                mi("AVMenu").PerformClick();           // back to the window: layout 2 at its place
                m.Location = new Point(321, 234);
                mi("PlceSvMenu").PerformClick();
                c = Saved();
                Assert.False(c.Av);
                Assert.Equal(new Point(321, 234), c.M2.Main.Rct.Location);
                Assert.NotEqual(new Point(321, 234), c.M1.Main.Rct.Location);

                mi("StwMenu").PerformClick();          // 時計をしまう: tray mode
                Assert.True(Saved().Ntfy);
                Assert.Equal("時計を表示", mi("StwMenu").Text);
                Assert.False(m.ShowInTaskbar);
                mi("mu_tbr").PerformClick();           // tray menu: タスクバーに戻す
                Assert.False(Saved().Ntfy);
                Assert.True(m.ShowInTaskbar);
            }
        }

        [Fact]
        public void A_finished_command_runs_again_from_the_clock_menu()
        {
            string f = Path.Combine(Path.GetTempPath(), "c7re" + Guid.NewGuid().ToString("N"));
            Func<int, bool> lines = n =>
            {
                for (int i = 0; i < 100 && !(File.Exists(f) && File.ReadAllLines(f).Length == n); i++) System.Threading.Thread.Sleep(50);
                return File.ReadAllLines(f).Length == n;
            };
            NativeTests.WithEnv("ComSpec", NativeTests.Stub(), () =>
            {
                using (MainFrm m = NewFrm(true))
                {
                    var a = new EAction { Actn = AAction.cmd, APas = "echo one >> " + f };
                    Fld<cnf>(m, "C").Timrs[0].actn = a;
                    TimerAlarmTests.Call(m, "TAction", "t1", a, "1時間経過", 0, false);
                    Assert.True(lines(1));
                    TimerAlarmTests.Call(m, "REActnMENU_Click", null, EventArgs.Empty);
                    Assert.True(lines(2));
                }
            });
        }

        [Fact]
        public void Settings_sync_keeps_a_running_timer_where_it_was()
        {
            using (MainFrm m = NewFrm(true))
            {
                m.ArgJob(new[] { "startT", "t1" });
                Timr t = Fld<cnf>(m, "C").GetTimr("t1");
                DateTime st = DateTime.Now.AddMinutes(-30);
                t.StartDT = st;
                TimerAlarmTests.Call(m, "CDTSync");
                Assert.Equal(st, t.StartDT);
                Assert.InRange(CDTs.List.Single().cd.TotalMinutes, 29, 30.1);
                m.ArgJob(new[] { "stopT", "t1" });
            }
        }

        [Fact]
        public void Closing_takes_the_tray_icon_down()
        {
            using (MainFrm m = NewFrm(true))
            {
                m.Show();
                NotifyIcon n = Fld<NotifyIcon>(m, "ntfy");
                Assert.True(n.Visible);
                m.Close();
                Assert.False(n.Visible);
            }
        }
    }
}
