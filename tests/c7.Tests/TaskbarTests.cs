/*
 * Tests TskBar's thumbnail buttons, the jump list JmpLst commits, RscCtrlr's icon-library file
 * name and Program's hand-off of a second launch's arguments, all against one cnf built in the
 * constructor. The constructor redirects the data folder, fills C with one timer and one alarm,
 * and registers C with RscCtrlr, CDAs and CDTs. It also writes seven disabled buttons and the
 * TaskbarManager into TskBar's private fields. Tests then set C.Tmbs through Slots and read back
 * the buttons or the committed jump list. Membership in the "RscCtrlr static" collection keeps
 * xUnit from running this class alongside others in that collection.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using c7;
using Xunit;

namespace c7.Tests
{
    /// <summary>
    /// The taskbar: TskBar's thumbnail button rules, the jump list JmpLst builds, the icon-library
    /// name after a jump-list reset, and the hand-off of a second launch's arguments. The config goes
    /// to a temp dir through XDG_DATA_HOME, which Mono reads for LocalApplicationData.
    /// </summary>
    [Collection("RscCtrlr static")]
    public class TaskbarTests : IDisposable
    {
        /// <summary>
        /// Binding used for every private TskBar field the constructor writes.
        /// </summary>
        const BindingFlags NP = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly string dir = Path.Combine(Path.GetTempPath(), "c7tb_" + Guid.NewGuid().ToString("N"));
        cnf C;
        readonly TskBar tb;
        readonly ThumbnailToolBarButton[] btns;
        Timr T1;
        Alrm A1;

        public TaskbarTests()
        {
            Directory.CreateDirectory(dir);
            // Set before anything reads LocalApplicationData, so files the code saves land under
            // the temp dir.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            C = new cnf { Alrms = new Collection<Alrm>(), Timrs = new Collection<Timr>() };
            C.DefSetThmb3();
            RscCtrlr.SetUp(1f, ref C);
            // These titles and IDs are what the slot, jump-list and hand-off tests look for; for
            // example, the jump-list argument startT "茶 3分" is built from T1's title.
            T1 = new Timr { title = "茶 3分", ID = 1001, Tspn = TimeSpan.FromMinutes(3), Cnta = -1, actn = new EAction(), JActv = true };
            A1 = new Alrm { title = "会議", ID = 2002, ArType = Atype.eday, Atime = DateTime.Now.AddHours(1), Nday = DateTime.Now.AddHours(1), actn = new EAction(), JActv = true };
            C.Timrs.Add(T1);
            C.Alrms.Add(A1);
            // CDAs and CDTs share this same cnf, so a timer started through CDTs is seen by JmpLst
            // when it rebuilds.
            CDAs.cn = C;
            // A do-nothing handler passed as both CDTs handlers, so countdown events have nowhere
            // to go.
            CDT.CDTHndlr h = s => { };
            CDTs.SetUp(ref h, ref h, ref C);

            // What FirstCnct sets up for MainFrm: seven buttons, hidden until the slots are made.
            tb = new TskBar(ref C);
            btns = Enumerable.Range(0, 7).Select(i => new ThumbnailToolBarButton(Properties.Resources.non, "設定なし") { Enabled = false }).ToArray();
            // Replacing the private tbs array means each test reads the very buttons TskBar writes
            // to.
            typeof(TskBar).GetField("tbs", NP).SetValue(tb, btns);
            TaskbarManager.Instance.ApplicationId = "EvlaRen_c7";
            typeof(TskBar).GetField("Tbar", NP).SetValue(tb, TaskbarManager.Instance);
        }

        public void Dispose() { try { Directory.Delete(dir, true); } catch { } }

        void Slots(params Thmb[] t)
        {
            // Pads to seven entries, one per button; for example, Slots(x) gives x followed by six
            // empty Thmb.
            C.Tmbs = new Collection<Thmb>(t.ToList());
            while (C.Tmbs.Count < 7) C.Tmbs.Add(new Thmb());
        }

        // ---- TskBar: slots by ID ----

        [Fact]
        public void Slot_IDs_give_each_button_its_job_and_editing_hides_the_three_dialog_buttons()
        {
            Slots(new Thmb(1, "設定"), new Thmb(2, "タイマー"), new Thmb(3, "アラーム"), new Thmb(),
                  new Thmb(0, "コマンド", new EAction { Actn = AAction.cmd }), new Thmb(T1.ID, T1.title, T1.actn), new Thmb(A1.ID, A1.title, A1.actn, true));
            tb.TmbReMake(false);
            // IDs 1 to 3 give the first three buttons their jobs; the empty Thmb in slot 3 leaves
            // its button disabled with the default tooltip and no Thmb.
            Assert.Equal(new[] { true, true, true, false, true, true, true }, btns.Select(b => b.Enabled));
            Assert.Equal(new[] { "設定", "タイマー", "アラーム", "設定なし", "コマンド", T1.title, A1.title }, btns.Select(b => b.Tooltip));
            Assert.Null(btns[3].Thmb);
            Assert.Equal(new[] { 1, 2, 3 }, btns.Take(3).Select(b => b.Thmb.ID));
            // Assert.Same checks that slot ID 1 uses the exact bitmap object from RscCtrlr's
            // cache, not a copy.
            Assert.Same(RscCtrlr.GetBmp("cnf"), btns[0].Image);

            // With editing on, the first three buttons lose their Thmb and are disabled, while the
            // other slots keep theirs.
            tb.TmbReMake(true);
            Assert.Equal(new[] { false, false, false, false, true, true, true }, btns.Select(b => b.Enabled));
            Assert.True(btns.Take(3).All(b => b.Thmb == null));
        }

        [Fact]
        public void A_running_timer_slot_shows_the_running_image_and_a_stopped_one_the_base()
        {
            Slots(new Thmb(T1.ID, T1.title, T1.actn));
            tb.TmbReMake(false);
            // The idle image is kept by reference, so the checks that follow compare objects
            // rather than pixels.
            var idle = btns[0].Image;
            // TmbSync finds the slot by title: true switches it to the running image, false
            // switches it back.
            tb.TmbSync(T1.title, true);
            Assert.NotSame(idle, btns[0].Image);
            tb.TmbSync(T1.title, false);
            Assert.Same(idle, btns[0].Image);
        }

        [Fact]
        public void TmbSync_is_not_caught_by_a_slot_that_was_emptied()
        {
            // The timer moves from slot 0 to slot 5; the emptied slot 0 must not keep its tooltip.
            Slots(new Thmb(T1.ID, T1.title, T1.actn));
            tb.TmbReMake(false);
            // The second layout moves the timer to slot 5; rebuilding must clear slot 0, or
            // TmbSync, matching by title, could update the wrong button.
            Slots(new Thmb(), new Thmb(), new Thmb(), new Thmb(), new Thmb(), new Thmb(T1.ID, T1.title, T1.actn));
            tb.TmbReMake(false);
            var idle = btns[5].Image;
            tb.TmbSync(T1.title, true);
            Assert.NotSame(idle, btns[5].Image);
        }

        [Fact]
        public void TmbVwClr_puts_the_clear_button_on_slot_0_only_when_TmClr_is_set()
        {
            // The slots stay as DefSetThmb3 left them, so button 0 carries ID 1 until TmClr is set
            // and TmbVwClr puts the clear button, ID 4, in its place.
            tb.TmbReMake(false);
            C.TmClr = false;
            tb.TmbVwClr();
            Assert.Equal(1, btns[0].Thmb.ID);
            C.TmClr = true;
            tb.TmbVwClr();
            Assert.Equal(4, btns[0].Thmb.ID);
            Assert.Equal("クリア", btns[0].Tooltip);
            Assert.True(btns[0].Enabled);
        }

        // ---- JmpLst ----

        [Fact]
        public void Jump_list_mirrors_the_tray_menu_with_arguments_for_the_running_c7()
        {
            TskBar t = tb;
            // Every entry launches the given exe path with an argument string naming its item,
            // such as startT plus the quoted timer title.
            var j = new JmpLst(ref C, "/opt/c7/c7.exe", ref t);
            j.ReMake(false);
            // Committed reads back what ReMake committed for the application ID set in the
            // constructor.
            var l = JumpList.Committed("EvlaRen_c7");
            var timer = l.Single(e => e.Category == "タイマー");
            Assert.Equal("startT \"茶 3分\"", timer.Arguments);
            Assert.Equal("/opt/c7/c7.exe", timer.Path);
            Assert.Equal(RscCtrlr.icnps, timer.IconPath);
            Assert.Equal("chngA \"会議\"", l.Single(e => e.Category == "アラーム").Arguments);
            Assert.Contains(l, e => e.Category == "ランチャー" && e.Arguments == "Lnch \"タイマー\"");
            // Entries without a category are the three dialog tasks, in this order.
            Assert.Equal(new[] { "CnfSet", "nTimr", "nAlrm" }, l.Where(e => e.Category == null).Select(e => e.Arguments));

            // While editing the three dialog tasks go; a running timer moves to the stop category.
            CDTs.AddStart(ref T1);
            j.ReMake(true);
            l = JumpList.Committed("EvlaRen_c7");
            Assert.DoesNotContain(l, e => e.Category == null);
            Assert.DoesNotContain(l, e => e.Category == "タイマー");
            Assert.Contains(l, e => e.Category == "タスク(の停止)" && e.Arguments == "stopT \"茶 3分\"");
            CDTs.StopDel(ref T1);
        }

        // ---- RscCtrlr.cs:64: a jump-list reset renames the icon library ----

        [Fact]
        public void Jump_list_reset_gives_the_icon_library_a_new_name()
        {
            // JmpIcn is part of the icon library's file name, so setting it to 1 and then 2 yields
            // two names that differ only in their last digit.
            C.JmpIcn = 1;
            RscCtrlr.SetUp(1f, ref C);
            Assert.Equal("c71130rsc961.icl", Path.GetFileName(RscCtrlr.icnps));
            C.JmpIcn = 2;
            RscCtrlr.SetUp(1f, ref C);
            Assert.Equal("c71130rsc962.icl", Path.GetFileName(RscCtrlr.icnps));
            // The file for the second name must actually exist on disk.
            Assert.True(File.Exists(RscCtrlr.icnps));
        }

        // ---- hand-off of a second launch's arguments ----

        static string[] Receive(string pipe, Action send, out int thread)
        {
            // got and tid are set by the callback and read by the pump loop below.
            string[] got = null;
            int tid = -1;
            using (var f = new Form())
            {
                // Reading Handle forces the window handle to exist before ListenArgs is given the
                // form.
                var h = f.Handle;
                Program.ListenArgs(pipe, f, a => { got = a; tid = Thread.CurrentThread.ManagedThreadId; });
                send();
                // Pumps messages up to 200 times at 25 ms, about 5 seconds, so a callback sent to
                // this thread can run; the loop stops as soon as got is set.
                for (int i = 0; i < 200 && got == null; i++) { Application.DoEvents(); Thread.Sleep(25); }
            }
            // With the form gone, one more caller lets the listener end and remove its pipe.
            using (var c = new NamedPipeClientStream(".", pipe, PipeDirection.Out)) c.Connect(2000);
            thread = tid;
            return got;
        }

        [Fact]
        public void A_sender_that_breaks_off_does_not_stop_the_listener()
        {
            string pipe = "c7t_" + Guid.NewGuid().ToString("N");
            int tid;
            var got = Receive(pipe, () =>
            {
                // A raw client connects, writes a single byte and disconnects without a full
                // message; the SendArgs call right after it must still get through.
                using (var c = new NamedPipeClientStream(".", pipe, PipeDirection.Out)) { c.Connect(2000); c.WriteByte(1); }
                Assert.True(Program.SendArgs(pipe, new[] { "nTimr" }));
            }, out tid);
            Assert.Equal(new[] { "nTimr" }, got);
        }

        [Fact]
        public void With_no_running_c7_the_launch_keeps_its_arguments()
        {
            // No listener exists on a fresh pipe name, so SendArgs returns false and the launching
            // process keeps its arguments.
            Assert.False(Program.SendArgs("c7t_" + Guid.NewGuid().ToString("N"), new[] { "nTimr" }));
        }

        [Fact]
        public void A_second_launch_hands_its_arguments_to_the_UI_thread_of_the_running_one()
        {
            int tid;
            // The listener holds the pipe name the program itself uses, so invoking Main with
            // startT arguments sends them through the second-launch path.
            var got = Receive(Program.PipeName(), () =>
                typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new[] { "startT", "茶 3分" } }), out tid);
            Assert.Equal(new[] { "startT", "茶 3分" }, got);
            // The callback must run on the test thread, which owns the form, not on the pipe's
            // thread.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, tid);
        }
    }
}
