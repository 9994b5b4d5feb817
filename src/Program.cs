/*
 * Keeps one running instance per user: at start it tries to hand its command-line arguments to an
 * instance that is already running, over a named pipe, and quits if that works. Otherwise it opens
 * the main form and starts a background listener on the same pipe name. Both sides compute that
 * name the same way. Arguments travel as an Int32 count followed by BinaryWriter's length-prefixed
 * UTF-8 strings, and are read back in the same order. The received array is queued onto the form's
 * UI thread with BeginInvoke.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace c7
{
    internal static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイント
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // 既に動作中のc7があれば、引数(ジャンプリストのタスクなど)を渡して終わる
            string pipe = PipeName();
            // True means a running instance took the arguments, so this process ends before any UI
            // is created.
            if (SendArgs(pipe, args))
                return;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainFrm m = new MainFrm(args);
            // The server stream exists before Application.Run starts, so a second launch during
            // startup can already connect.
            ListenArgs(pipe, m, m.ArgJob);
            Application.Run(m);
        }

        /// <summary>
        /// 引数受け渡し用のパイプ名。設定の置き場所(ユーザーごと)から作るので、別ユーザーのc7とは混ざらない
        /// </summary>
        internal static string PipeName()
        {
            // The path differs per user and is stable across runs, so the hashed pipe name is too.
            string lps = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            using (SHA256 sha = SHA256.Create())
                return "EvlaRen_c7_" + RscCtrlr.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(lps))).Substring(0, 16);
        }

        /// <summary>動作中のc7へ引数を渡す。受け手がいなければfalse</summary>
        internal static bool SendArgs(string pipe, string[] args)
        {
            using (NamedPipeClientStream c = new NamedPipeClientStream(".", pipe, PipeDirection.Out))
            {
                try
                {
                    // Waits at most 500 ms; with no listener the timeout returns false and the
                    // caller starts its own instance.
                    c.Connect(500);
                }
                catch (TimeoutException)
                {
                    return false;
                }
                BinaryWriter w = new BinaryWriter(c, Encoding.UTF8);
                // An empty args array still sends a count of 0, and the receiver then runs job
                // with an empty array.
                w.Write(args.Length);
                foreach (string a in args)
                    w.Write(a);
                // Pushes any buffered bytes into the pipe before the using block disposes the
                // client.
                w.Flush();
                return true;
            }
        }

        /// <summary>
        /// 後から起動されたc7の引数を受け取り、ui のスレッドで job を実行する。受け取りは裏のスレッドで続ける
        /// </summary>
        internal static Thread ListenArgs(string pipe, Control ui, Action<string[]> job)
        {
            // Allowing many server instances on one name lets the next instance be created while
            // the connected one is still being read.
            NamedPipeServerStream s = new NamedPipeServerStream(pipe, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances);
            // Background, so the blocking WaitForConnection does not keep the process alive after
            // the form closes.
            Thread t = new Thread(() =>
            {
                while (!ui.IsDisposed)
                {
                    s.WaitForConnection();
                    // The connected instance is kept in c for reading, because s is replaced on
                    // the next line.
                    NamedPipeServerStream c = s;
                    // 次の受け口を先に作る(受け口が途切れる間に来た送り手を取りこぼさない)
                    s = new NamedPipeServerStream(pipe, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances);
                    string[] a;
                    try
                    {
                        BinaryReader r = new BinaryReader(c, Encoding.UTF8);
                        // A sender that drops mid-message makes ReadInt32 or ReadString throw
                        // EndOfStreamException, which is an IOException and is caught below.
                        a = new string[r.ReadInt32()];
                        for (int i = 0; i < a.Length; i++)
                            a[i] = r.ReadString();
                    }
                    catch (IOException)
                    {
                        // 途中で切れた送り手は無視して次を待つ
                        continue;
                    }
                    finally
                    {
                        // Runs on both the success path and the continue path, so every connected
                        // instance is released.
                        c.Dispose();
                    }
                    // Checked again because the form may have closed while this thread was blocked
                    // waiting for a sender.
                    if (ui.IsDisposed)
                        break;
                    // The array is wrapped in object[] so it reaches job as its single argument
                    // rather than being spread into separate ones.
                    ui.BeginInvoke(job, new object[] { a });
                }
                s.Dispose();
            }) { IsBackground = true, Name = "c7 args" };
            t.Start();
            return t;
        }
    }
}
