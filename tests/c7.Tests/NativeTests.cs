/*
 * Tests MainFrm's action methods and MacDialog's lookup by calling their non-public members
 * through reflection, on a MainFrm built without running its constructor. Each test instance opens
 * a loopback UDP receiver on a free port and points TActionNativeMethods.WolAdr at it, so
 * wake-on-LAN packets can be read back. Dispose restores that setting, closes the socket and
 * deletes the temp dir. Dialogs and Wait let a test drive code that shows modal dialogs or
 * finishes on another thread or process. WithEnv swaps ComSpec or PATH for the length of one call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using c7;
using Xunit;

namespace c7.Tests
{
    /// <summary>
    /// The actions MainFrm runs through the Win32 wrappers: wake-on-LAN (to a loopback UDP port set
    /// through the WolAdr setting, never the broadcast address), commands through ComSpec
    /// (stubs/cmd), MCI sounds, and MacDialog's lookup.
    /// </summary>
    public class NativeTests : IDisposable
    {
        /// <summary>
        /// Per-instance temp directory; the GUID keeps test instances running at the same time from
        /// sharing files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "c7nt_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Binding to port 0 lets the OS pick a free port, which the constructor reads back from
        /// LocalEndPoint.
        /// </summary>
        readonly UdpClient rcv = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        /// <summary>
        /// Captured at construction so Dispose can restore whatever WolAdr held before this test
        /// changed it.
        /// </summary>
        readonly string oldWol = TActionNativeMethods.WolAdr;

        public NativeTests()
        {
            Directory.CreateDirectory(dir);
            // Receive blocks for at most 3 seconds, so a packet that never arrives fails the test
            // with a SocketException instead of hanging it.
            rcv.Client.ReceiveTimeout = 3000;
            TActionNativeMethods.WolAdr = "127.0.0.1:" + ((IPEndPoint)rcv.Client.LocalEndPoint).Port;
        }
        public void Dispose()
        {
            TActionNativeMethods.WolAdr = oldWol;
            rcv.Close();
            // Cleanup failures are swallowed so that a file still held open cannot turn a passing
            // test into a failure.
            try { Directory.Delete(dir, true); } catch { }
        }

        // MainFrm without its constructor: the action branches below use no other state.
        // Its finalizer is kept off, since no constructor ran.
        static MainFrm Frm()
        {
            // GetUninitializedObject allocates the form with every field at its default and runs
            // no constructor, so no window or controls are created.
            var f = (MainFrm)FormatterServices.GetUninitializedObject(typeof(MainFrm));
            GC.SuppressFinalize(f);
            return f;
        }

        static object Call(object o, string m, params object[] a)
        {
            // Passing a Type selects a static method and invokes it with a null target; any other
            // object becomes the instance target.
            Type t = o as Type ?? o.GetType();
            // Only non-public members are searched, by name alone, so the name must not be
            // overloaded; a missing method gives a null MethodInfo and the Invoke call throws.
            return t.GetMethod(m, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(o is Type ? null : o, a);
        }

        /// <summary>
        /// Runs f while a timer closes each dialog it opens on this thread (other test classes may
        /// have forms open at the same time), and gives their titles.
        /// </summary>
        static List<string> Dialogs(Action f)
        {
            var seen = new List<string>();
            // A Windows Forms timer ticks through this thread's message loop, which keeps running
            // inside the modal loop of a dialog that f opens, so the handler sees the dialog while
            // f is blocked in it.
            using (var t = new System.Windows.Forms.Timer { Interval = 300 })
            {
                bool live = true;   // a tick still queued after f ends must not close a later dialog
                t.Tick += (s, e) =>
                {
                    if (!live) return;
                    // Only modal forms owned by this thread are closed. ToList copies the set
                    // first, because closing a form changes Application.OpenForms during the loop.
                    foreach (Form d in Application.OpenForms.Cast<Form>().Where(d => d.Modal && !d.InvokeRequired).ToList())
                    { seen.Add(d.Text); d.Close(); }
                };
                t.Start();
                f();
                live = false;
                t.Stop();
            }
            return seen;
        }

        /// <summary>
        /// CallerFilePath fills src with this source file's compile-time path, so stubs/cmd is
        /// found two folders up from it regardless of the working directory.
        /// </summary>
        internal static string Stub([CallerFilePath] string src = "")
        { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(src), "..", "..", "stubs", "cmd")); }

        /// <summary>Runs a with the environment variable name set to value, then puts the old value back.</summary>
        internal static void WithEnv(string name, string value, Action a)
        {
            // A null old value is restored as null, which removes the variable again.
            string old = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
            try { a(); }
            finally { Environment.SetEnvironmentVariable(name, old); }
        }

        /// <summary>
        /// Polls ok every 50 ms up to 100 times, about 5 seconds, then checks once more so a
        /// condition that became true during the last sleep still passes.
        /// </summary>
        static bool Wait(Func<bool> ok)
        {
            for (int i = 0; i < 100 && !ok(); i++)
                Thread.Sleep(50);
            return ok();
        }

        // ---- wake-on-LAN ----

        [Fact]
        public void Wol_sends_the_magic_packet_for_the_mac_after_the_bar()
        {
            // The text before the bar is the name; the MAC after it is what the packet must carry.
            bool r = (bool)Call(Frm(), "WOL", new EAction { Actn = AAction.wol, APas = "PC1|00-1A-2B-3C-4D-FF" });

            IPEndPoint from = null;
            byte[] p = rcv.Receive(ref from);
            Assert.True(r);
            // A magic packet is 6 bytes of 0xFF followed by the 6-byte MAC repeated 16 times: 6 +
            // 16 × 6 = 102.
            Assert.Equal(102, p.Length);
            Assert.All(p.Take(6), b => Assert.Equal(0xFF, b));
            byte[] mac = { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0xFF };
            // Copy i starts at offset 6 + 6i, so the last copy sits at bytes 96 to 101.
            for (int i = 0; i < 16; i++)
                Assert.Equal(mac, p.Skip(6 + i * 6).Take(6).ToArray());
        }

        [Fact]
        public void Wol_without_name_bar_mac_warns_and_sends_nothing()
        {
            bool r = true;
            // Without a bar there is no name and MAC pair, so WOL returns false and raises a
            // warning dialog, which Dialogs closes and records by its title.
            var d = Dialogs(() => r = (bool)Call(Frm(), "WOL", new EAction { Actn = AAction.wol, APas = "00-1A-2B-3C-4D-FF" }));

            Assert.False(r);
            Assert.Contains("リモート起動失敗", d);
            // Shortened so that waiting for the expected absence of a packet costs 300 ms instead
            // of 3 seconds; the timeout surfaces as a SocketException.
            rcv.Client.ReceiveTimeout = 300;
            IPEndPoint from = null;
            Assert.Throws<SocketException>(() => rcv.Receive(ref from));
        }

        // ---- URL ----

        [Fact]
        public void Url_action_hands_the_url_to_the_desktop_opener()
        {
            // A shell script named xdg-open is placed first on PATH and writes its first argument
            // into the file got.
            string bin = Path.Combine(dir, "bin"), got = Path.Combine(dir, "opened");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + got + "\n");
            // Without the execute bit, the script could not be started from PATH.
            Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            WithEnv("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"), () =>
            {
                // REAction is looked up by its EAction parameter type, so the Call helper's
                // name-only lookup is not used for it.
                typeof(MainFrm).GetMethod("REAction", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EAction) }, null)
                    .Invoke(Frm(), new object[] { new EAction { Actn = AAction.http, APas = "http://example.invalid/c7" } });
                // The opener runs as a separate process, so the test polls until the file exists
                // and has content before reading it.
                Assert.True(Wait(() => File.Exists(got) && File.ReadAllText(got).Length > 0));
                Assert.Equal("http://example.invalid/c7", File.ReadAllText(got).Trim());
            });
        }

        // ---- commands through ComSpec ----

        [Fact]
        public void Cmd_runs_the_command_through_ComSpec()
        {
            // ComSpec points at the stub, so CMD starts the stub with the command text instead of
            // a system shell.
            WithEnv("ComSpec", Stub(), () =>
            {
                string f = Path.Combine(dir, "done");
                // CMD returns once the process has started, so the effect of the command is
                // checked by polling.
                Assert.True((bool)Call(Frm(), "CMD", new EAction { Actn = AAction.cmd, APas = "touch " + f }));
                Assert.True(Wait(() => File.Exists(f)));
            });
        }

        [Fact]
        public void Cmd_that_fails_shows_its_stderr()
        {
            WithEnv("ComSpec", Stub(), () =>
            {
                MainFrm m = Frm();
                string f = Path.Combine(dir, "none");
                // ls on a missing path writes to stderr, but CMD still returns true because the
                // process did start.
                Assert.True((bool)Call(m, "CMD", new EAction { Actn = AAction.cmd, APas = "ls " + f }));

                // The dialog comes from the error reader's thread once the command's stderr ends.
                Form d = null;
                // This form belongs to the reader's thread, so Dialogs could not close it; it is
                // found by polling OpenForms instead.
                Assert.True(Wait(() => (d = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text.StartsWith("c7:コマンド実行"))) != null));
                // Close is marshalled through Invoke because the form is owned by another thread.
                d.Invoke(new Action(d.Close));
                // The private cErr field holds the collected stderr text, which names the missing
                // path.
                Assert.Contains(f, (string)typeof(MainFrm).GetField("cErr", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m));
            });
        }

        [Fact]
        public void Cmd_that_cannot_start_shows_the_error_and_returns_false()
        {
            // ComSpec names a file that does not exist, so starting the process fails.
            WithEnv("ComSpec", Path.Combine(dir, "nocmd"), () =>
            {
                bool r = true;
                var d = Dialogs(() => r = (bool)Call(Frm(), "CMD", new EAction { Actn = AAction.cmd, APas = "true" }));
                Assert.False(r);
                Assert.Contains(d, t => t.StartsWith("コマンド失敗"));
            });
        }

        // ---- sound (MCI alias "c7_<title>") ----

        [Fact]
        public void Sound_plays_under_its_alias_and_stop_closes_it()
        {
            string f = Path.Combine(dir, "a b.mp3");
            // The file holds 16 zero bytes; only the alias status is checked, not any audible
            // output.
            File.WriteAllBytes(f, new byte[16]);
            // A fresh GUID in the title gives a unique alias, so a sound left open by another test
            // cannot answer for this one.
            string t = "音 " + Guid.NewGuid().ToString("N");

            Call(Frm(), "SundPly", t, new EAction { Actn = AAction.sound, APas = f, volme = 500 }, false);
            // The static status helpers take only the title, from which the alias is built.
            Assert.True((bool)Call(typeof(MainFrm), "IsSndPlayng", t));
            Assert.False((bool)Call(typeof(MainFrm), "IsSndStoped", t));

            // Closed, the alias is gone: its status is an MCI error, which reads as neither state.
            Call(typeof(MainFrm), "SundStp", t);
            Assert.False((bool)Call(typeof(MainFrm), "IsSndPlayng", t));
            Assert.False((bool)Call(typeof(MainFrm), "IsSndStoped", t));
        }

        // ---- MacDialog ----

        [Fact]
        public void MacDialog_answers_an_error_for_an_unknown_host_and_keeps_OK_off()
        {
            // The dialog is never shown; its private controls are read through reflection and the
            // start handler is called directly.
            using (var g = new MacDialog())
            {
                var tbx = (TextBox)typeof(MacDialog).GetField("tbx", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g);
                var lbl = (Label)typeof(MacDialog).GetField("lbl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g);
                var ok = (Button)typeof(MacDialog).GetField("btn_ok", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(g);
                // The .invalid top-level domain is reserved and never resolves, so the lookup has
                // to fail.
                tbx.Text = "no-such-host.invalid";
                Call(g, "btn_start_Click", g, EventArgs.Empty);

                Assert.StartsWith("結果：", lbl.Text);
                Assert.Contains("no-such-host.invalid", lbl.Text);
                // On failure, OK stays disabled and mac stays null, so a caller reading mac gets
                // nothing.
                Assert.False(ok.Enabled);
                Assert.Null(g.mac);
            }
        }
    }
}
