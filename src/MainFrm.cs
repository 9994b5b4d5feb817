/*
 * Runs the clock window. It shows the time, a countdown and notices, runs timer and alarm actions,
 * and mirrors them into taskbar buttons or a tray icon menu. The constructor loads settings and
 * builds the theme. A one-shot timer finishes start-up 1.2 s later and hands over to a minute
 * timer that repaints and checks alarms at each minute boundary. Countdown callbacks, sound-end
 * messages and power events can arrive off the UI thread and are marshalled with Invoke. Finished
 * timers and alarms become entries in ils, and stopBase releases the icons, menus and sounds for a
 * title.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using c7.Properties;

using ElapsedEventHandler=System.Timers.ElapsedEventHandler;
using Timer=System.Timers.Timer;
using Microsoft.Win32;


namespace c7
{
    /// <summary>
    /// One form holds all runtime state; the fields below are shared by the clock tick path, the
    /// notice list and the menu builders, so most methods read or change several of them.
    /// </summary>
    internal class MainFrm : Form
    {
        /// <summary>
        /// dpi
        /// </summary>
        internal static float dpi = 1.0f;

        #region フィールド
        #region public系
        #endregion
        #region private系
        #region 定数
        /// <summary>
        /// MCI completion message; DefWndProc watches for it to learn that a sound played with the
        /// notify flag has ended.
        /// </summary>
        private const int MM_MCINOTIFY = 0x03B9;
        #endregion
        //アラーム-終了タイマー
        private ElapsedEventHandler alr_ehhndlr = null;
        /// <summary>
        /// One-shot timer that ends an hourly alarm after C.dspan seconds; Alr_ehJob stops a
        /// pending one before making another.
        /// </summary>
        private Timer alr_ehtmr = null;
        /// <summary>
        /// Title the pending alr_ehtmr will stop; stopA empties it when that alarm is stopped
        /// another way, so the timer then finds nothing to do.
        /// </summary>
        private string alr_ehtitle = null;

        //分岐フラグ
        private bool ori;//ステータス変更（オーバーレイアイコン）扱い

        /// <summary>
        /// Reset at the start of each CMD run, filled line by line from stderr, and shown when the
        /// stream ends.
        /// </summary>
        private string cErr;//コマンドエラー発生記録変数

        /// <summary>
        /// Created once in SplyEnd and attached to each short-lived poll timer, so SplyElps can
        /// detach the same delegate.
        /// </summary>
        private ElapsedEventHandler SplyHndlr;
        #endregion
        #region メニュー関連
        private IContainer components;
        private ContextMenuStrip Cntx;
        private ToolStripMenuItem VwMenu;
        private ToolStripSeparator sptr0;
        private ToolStripMenuItem nAlrMenu;
        private ToolStripMenuItem CnfMenu;
        private ToolStripSeparator sptr1;
        private ToolStripMenuItem PlceSvMenu;
        private ToolStripMenuItem TopMstMenu;
        private ToolStripSeparator sptr2;
        private ToolStripMenuItem CloseMenu;
        private ToolStripMenuItem nTimtMenu;
        private ToolStripMenuItem BCMenu;
        private ToolStripMenuItem thmChngeMenu;
        private ToolStripMenuItem AVMenu;

        /// <summary>
        /// Tray icon, shown only in tray mode (C.Ntfy); its menu ntfystrp is rebuilt by MenuReMake.
        /// </summary>
        private NotifyIcon ntfy;
        private ContextMenuStrip ntfystrp;
        /// <summary>
        /// The drop-downs of mu_tmr, mu_alr, mu_tsk and mu_rhr are emptied and refilled on every
        /// MenuReMake; the parents hide when they have nothing to list.
        /// </summary>
        private ToolStripMenuItem mu_tmr;
        private ToolStripMenuItem mu_alr;
        private ToolStripMenuItem mu_tsk;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem mu_cnf;
        private ToolStripMenuItem mu_Adtmr;
        private ToolStripMenuItem mu_Adalr;
        private ToolStripMenuItem mu_main;
        private ToolStripMenuItem mu_tbr;
        private ToolStripMenuItem mu_hlp;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem mu_cls;
        private ToolStripMenuItem mu_rhr;
        private ToolStripMenuItem StwMenu;
        private ToolStripMenuItem dpiMenu;
        
        /// <summary>
        /// Shown only while the first notice came from a command, web, program or wake-on-LAN
        /// action, so that action can be run again.
        /// </summary>
        private ToolStripMenuItem REActnMENU;

        /// <summary>
        /// Visible only while a notice is pending; clears the first notice and stops its sound.
        /// </summary>
        private ToolStripMenuItem ClrMenu;
        private ToolStripMenuItem mu_clr;
        #endregion
        /// <summary>
        /// True while the tray icon shows an overlay from SetOverlay; IconSet then leaves the tray
        /// icon alone, and ClearOverlay or the next overlay destroys that icon.
        /// </summary>
        private bool ovrlay;
        /// <summary>
        /// Five-second timer that keeps a launcher action's overlay visible; while it runs,
        /// clock_TickProgrss does not replace the overlay.
        /// </summary>
        private System.Windows.Forms.Timer otimer;
        /// <summary>
        /// Title and end text of the balloon last shown by NtfyView; a tray click reshows it, a
        /// balloon click stops that title, and NtfyClear empties both.
        /// </summary>
        private string nbtitle;
        private string nbes;
        /// <summary>
        /// Click handlers kept in fields so each Clearmu method detaches exactly the delegate its
        /// Syncmu method attached.
        /// </summary>
        private EventHandler mu_tmrhndlr;
        private EventHandler mu_alrhndlr;
        private EventHandler mu_tskhndlr;
        private EventHandler mu_rhrhndlr;

        /// <summary>
        /// Theme background made for the current layout; TmSet replaces it and disposes the old
        /// bitmap afterwards.
        /// </summary>
        private Bitmap bgi;
        /// <summary>
        /// Text brush in the form's ForeColor; ClockSet disposes and recreates it.
        /// </summary>
        private Brush fb;

        /// <summary>
        /// Lifelimit info for the current minute from Lf.GetLLI, or null; when set it adds an icon
        /// and message to the clock face, the window title and the overlay.
        /// </summary>
        private Linfo linf;
        /// <summary>
        /// Time last handed to clock_TickJob; OnPaint draws the date parts from this value, not
        /// from DateTime.Now.
        /// </summary>
        private DateTime Pd;

        /// <summary>
        /// Icons of running timers and alarms keyed by title; PvSet adds, stopBaseDelgate removes,
        /// IcnSync rebuilds.
        /// </summary>
        private ImageList ims;

        /// <summary>
        /// Replaced by ClockSet whenever theme or view mode changes; each ILbl renders with the
        /// layout current at its creation.
        /// </summary>
        private MainEdit me;//見た目配置管理

        private Theme tm;//テーマ管理クラス

        /// <summary>
        /// Pending notices in arrival order; only ils[0] is painted and stopped by clicks, and a
        /// non-empty list hides most items of the clock menu.
        /// </summary>
        private IList<ILbl> ils = new List<ILbl>();
        /// <summary>
        /// Titles of hidden, non-looping sounds played with notify; SplyElps stops each whose MCI
        /// status reads stopped and removes it.
        /// </summary>
        private List<String> plysnds= new List<string>();

        /// <summary>
        /// Mask drawn over the whole clock once the lifelimit end date has passed while Lf.msk is
        /// on; null otherwise.
        /// </summary>
        private Bitmap msk;
        //タスクバー管理
        private TskBar Tb;
        //設定データ管理クラス
        private cnf C;
        //現在地プロパティ管理
        private LifeLimit Lf;
        //表示実行管理
        private Timer clock = null;
        /// <summary>
        /// Boot timer: fires once, 1200 ms after construction, runs BootTsk and is then disposed.
        /// </summary>
        private Timer sc = null;
        //時間計測の高精度化
        private CDT.CDTHndlr prgh = null;
        /// <summary>
        /// prgh routes countdown progress to CDT_Prgr and such routes completion to CDT_Suc; both
        /// are handed to CDTs.SetUp in Boot.
        /// </summary>
        private CDT.CDTHndlr such = null;
        //クリックジャンプ管理クラス
        private C7ico c7i;
        /// <summary>
        /// Rebuilt with ReMake in taskbar mode after each start, stop, edit and on the hour.
        /// </summary>
        private JmpLst jmp;

        /// <summary>
        /// Splash picture over the client area from construction until BootTsk hides and disposes
        /// it; stays null when C.nsplsh is set.
        /// </summary>
        private PictureBox FPnl = null;
        /// <summary>
        /// True when C.load reports failure; Boot then sets up default thumbnails.
        /// </summary>
        private bool firstboot = false;
        /// <summary>
        /// Command-line arguments stored until BootTsk passes them to ArgJob.
        /// </summary>
        private string[] Brg;
        /// <summary>
        /// Kept so BootTsk can detach itself from sc before disposing it.
        /// </summary>
        private ElapsedEventHandler bthndlr = null;
        /// <summary>
        /// Kept so Dispose can detach from the static SystemEvents.PowerModeChanged, which would
        /// otherwise keep a reference to the form.
        /// </summary>
        private Microsoft.Win32.PowerModeChangedEventHandler PMDHndlr = null;
        /// <summary>
        /// Countdown shown by OnPaint; TimeSpan.MinValue means none and is set whenever a timer is
        /// stopped.
        /// </summary>
        private TimeSpan Ti;

        /// <summary>
        /// Each dialog field is non-null only while that dialog runs, which is exactly what
        /// EditMode tests.
        /// </summary>
        private AlrmFrm af = null;
        private TimrFrm tf = null;
        private CnfFrm cf = null;

        //ポイント
        private Point spt;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// The DPI scale must be known before Boot lays out the clock; Brg is stored after Boot
        /// because only the boot timer, 1.2 s later, reads it.
        /// </summary>
        internal MainFrm(string[] arg)
        {
            InitializeComponent();
            GetDPI();
            RSetDPI();
            
            Boot();
            Brg = arg;

        }

        /// <summary>
        /// Divides horizontal DPI by 96: 144 DPI gives 1.5.
        /// </summary>
        private void GetDPI()
        {
            using(Graphics graphic = CreateGraphics())
            {
                dpi = ( float )graphic.DpiX / 96;
            }
        }


        /// <summary>
        /// Only the exact scales 1.25 and 1.5 resize the client area, to 250x125 and 300x150, which
        /// is the 200x100 default of TmbRct times the scale; other scales keep the designer size.
        /// </summary>
        private void RSetDPI()
        {
            if( dpi == 1.25 )
            {
                SetClientSizeCore( 250, 125 );
            }
            else if( dpi == 1.5 )
            {
                SetClientSizeCore( 300, 150 );
            }
        }

        //起動関連-----------------------
        private void Boot()
        {
            // 32-bit depth keeps the alpha channel of the action icons drawn on the clock face.
            ims = new ImageList() { ColorDepth = ColorDepth.Depth32Bit };

            C = new cnf();

            // A false load result marks a first start; default thumbnails are set later, once
            // resources for the scale are ready.
            firstboot = !C.load();
            // A saved version that differs from the running one lets Vup update the settings
            // before the theme and resources read them.
            if( C.Ver != Application.ProductVersion )     // バージョンチェック 追加
                Vup.Start( ref C );
            ThemePark.SetUp( ref C );

            // Resources are chosen for the current scale before any menu image or icon is fetched
            // below.
            RscCtrlr.SetUp( dpi, ref C );

            if( firstboot )
                C.DefSetThmb3();
            
            // Built from C.Lps and initialised before the clock runs, since the tick path reads
            // Lf.Actv.
            Lf = new LifeLimit( C.Lps );
            Lf.init();


            // CDTs receives both callbacks and the settings here; BootTsk later calls CDTs.Resume.
            prgh = new CDT.CDTHndlr( CDT_Prgr );
            such = new CDT.CDTHndlr( CDT_Suc );
            CDTs.SetUp( ref prgh, ref such, ref C );
            CDAs.cn = C;

            Tb = new TskBar( ref C );

            c7i = new C7ico();
            jmp = new JmpLst( ref C, Application.ExecutablePath, ref Tb );

            // ThemeMK needs c7i and Tb, which TmSet uses, and it sets me and bgi, which the splash
            // panel and the title format below rely on.
            ThemeMK();

            BaseMenuSet();      // メニューアイコン
            FulScrMenuChg();    // 全画面表示メニュー 修正
            BCMenuChg();        // 表示切替メニュー 修正
            TskTryChange();     // タスクトレイ表示
            TopMstChg();        // 最前面/最前面固定メニュー

            // Power events arrive through a static event; Dispose detaches this handler.
            PMDHndlr = new Microsoft.Win32.PowerModeChangedEventHandler( PMDChanged );
            Microsoft.Win32.SystemEvents.PowerModeChanged += PMDHndlr;

            // Splash panel: the theme background stretched under the splash image, with the
            // running version in the bottom-right corner.
            if( !C.nsplsh ) {
                FPnl = new PictureBox() {
                    AutoSize = false,
                    Size = ClientSize,
                    BackgroundImage = bgi,
                    BackgroundImageLayout = ImageLayout.Stretch,
                    Image = Resources.spl,
                    SizeMode = PictureBoxSizeMode.StretchImage
                    
                   
                };
                
                Label L = new Label() {
                    Dock = DockStyle.Fill,
                    TextAlign = ContentAlignment.BottomRight,
                    BackColor = Color.Transparent,
                    Padding = new Padding( ( int )(5 * dpi) ),
                    ForeColor = ForeColor,
                    Font = new Font( "Meiryo UI", 11, FontStyle.Bold ),
                    Text = "c7 Ver " + Application.ProductVersion,
                };
                FPnl.Controls.Add( L );
                SuspendLayout();
                Controls.Add(FPnl);
                ResumeLayout();
            }
            // clock is one-shot and re-armed by clock_Start each time so every tick is aimed at
            // the next minute boundary; SynchronizingObject raises Elapsed on the UI thread.
            clock = new Timer() { SynchronizingObject = this };
            clock.AutoReset = false;
            
            clock.Elapsed += clock_tick;
            
            // sc fires once, 1200 ms after construction, and runs the rest of start-up on the UI
            // thread.
            sc = new Timer() { SynchronizingObject = this };
            sc.AutoReset = false;
            sc.Interval = 1200;
            bthndlr = BootTsk;
            sc.Elapsed += bthndlr;
            sc.Start();
            // The title shows the start time in the layout's format until the first tick replaces
            // it.
            Pd = DateTime.Now;
            Text = Pd.ToString( me.Main.frmt );
        }

        /// <summary>
        /// Finishes start-up, then switches from the boot timer to the minute clock: the first tick
        /// runs at once with the signal time so the display is current, then clock_Start aims at
        /// the next minute.
        /// </summary>
        private void BootTsk(object s, ElapsedEventArgs e)
        {
            BootTsk( e.SignalTime );
            // A move to the registered place has closed and disposed the form, its timers with it.
            if( IsDisposed )
                return;
            sc.Elapsed -= bthndlr;
            sc.Stop();
            clock_TickJob( e.SignalTime );
            clock_Start();
            sc.Dispose();
        }

        /// <summary>
        /// Runs the start-up steps on the UI thread: autostart check, splash removal, resuming
        /// countdowns, building taskbar or tray menus, choosing the window state and running the
        /// command line. After a move by ChkBootPas nothing else runs.
        /// </summary>
        private void BootTsk(DateTime n)
        {
            Invoke( new Action( () =>
            {
                if( ChkBootPas() )
                    return;

                if( FPnl != null )
                {
                    FPnl.Hide();
                    FPnl.Dispose();
                }
                CDTs.Resume();
                Tb.CmdClick += Tb_CmdClick;
                if( !C.Ntfy )
                {
                    Tb.Reset( this, EditMode );
                    jmp.ReMake( EditMode );
                }
                else
                    MenuReMake( EditMode );

                // Pending notices flash the clock first; otherwise C.bactv chooses hidden or
                // shown, and C.EvryView then forces it shown.
                if( ATCheck( n ) )
                    AFlush();
                else if( !C.bactv )
                    DeActive();
                else
                    Active();

                if( C.EvryView )
                    Active();

                ArgJob( Brg );
            } ) );
        }

        /// <summary>
        /// Compares the Run value under the product name with the running path. No value registers
        /// the running path if C.Auto is set. An equal path marks C.Auto and saves. A value while
        /// C.Auto is off is deleted. A different path asks to move the program there, re-register
        /// here, or do nothing. Returns true only after a move.
        /// </summary>
        private bool ChkBootPas()
        {
            // Opened writable because several branches set or delete the value.
            using( RegistryKey RK = Registry.CurrentUser.OpenSubKey( @"Software\Microsoft\Windows\CurrentVersion\Run", true ) )
            {
                string V = ( string )RK.GetValue( Application.ProductName );
                if( string.IsNullOrEmpty( V ) )  // 自動起動設定されていない
                {
                    if( C.Auto == true )     // 自動起動設定 =True  つまり、初回起動
                        RK.SetValue( Application.ProductName, Application.ExecutablePath ); // 設定
                    return false;
                }
                if(V.Equals(Application.ExecutablePath))
                {
                    C.Auto = true;
                    C.save();
                    return false;
                }
                if(!C.Auto)
                {
                    RK.DeleteValue(Application.ProductName, false);
                    return false;
                }

                if( !V.Equals( Application.ExecutablePath ) )// 違うのなら
                {
                    // Whether a file sits at the registered path decides if it is renamed out of
                    // the way and which hint the messages add.
                    bool E = File.Exists( V );

                    DialogResult DR = msgbx.yncshow( "c7を自動で起動するよう登録されていますが、登録された場所と起動した場所が一致しません。"
                                                        + "\r\n起動したファイルを登録された場所へ移動しますか？"
                                                        + "\r\n\r\n登録された場所：" + V
                                                        + "\r\n起動した場所：" + Application.ExecutablePath
                                                        + "\r\n\r\n[はい] 登録された場所に起動したファイルを移動します。 "
                                                        + "\r\n[いいえ] 起動した場所で登録し直します。"
                                                        + "\r\n[キャンセル] 何もしません。（次回起動時に再度表示されます。）\r\n" , "登録パスが一致しません" );
                    switch( DR )
                    {
                        case DialogResult.Yes:
                            string np = V + "_old";
                            // Picks a backup name that is not taken yet: V_old, then V_old(1),
                            // V_old(2), and so on. The file at the registered path, if there is
                            // one, is then renamed to it.
                            for( int n = 1; File.Exists ( np ); ++n )
                            {
                                np = V + "_old(" + n.ToString() + ")";
                            }
                            if( E )
                                File.Move( V, np );
                            File.Move( Application.ExecutablePath, V );
                            msgbx.ishow( "ファイル：" + Application.ExecutablePath + " を " + V 
                                            + " へ移動しました。"
                                            + ( E ? "\r\n(元あったファイルは名前を変えて同じ場所に置いてあります。\r\n名前：" + np : "" )
                                            + "\r\n\r\nこれよりc7を元の場所から再起動します。" , "移動完了" );

                            // Close disposes the form, which the outer BootTsk detects through
                            // IsDisposed; the program then exits and the moved file is started
                            // from its registered path.
                            Close();
                            Application.Exit();
                            Process.Start( V );
                            return true;
                        case DialogResult.No:
                            // Overwriting the value with the running path makes the next start
                            // take the equal-path branch.
                            RK.SetValue( Application.ProductName, Application.ExecutablePath );
                            msgbx.ishow( "起動したファイルで登録し直しました。\r\n" 
                                            + (E ? "(ファイル：" + V + " は必要がありません。\r\n削除することをお勧めします。)\r\n" : "")
                                            , "更新完了" );
                            break;
                        case DialogResult.Cancel:
                            break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a notice, colour 0, for each alarm CDAs.Arived returns for n and each countdown
        /// marked InfoOnly. The result also counts notices already pending, so a leftover notice
        /// triggers AFlush too.
        /// </summary>
        private bool ATCheck(DateTime n)
        {
            foreach( Alrm A in CDAs.Arived( n ) )
            {
                MKInfo( A.title, A.EndStr(), 0, A.actn.Actn );
            }
            foreach( CDT c in CDTs.List )
            {
                if( c.InfoOnly == true )
                {
                    MKInfo( c.title, c.EndStr, 0, c.actn.Actn );
                }
            }
            return ils.Count > 0;
        }

        //Paint関連------------------------

        internal Rectangle TmbRct
        {
            // Until a layout with a thumbnail exists, falls back to 200x100 scaled by dpi; at 1.25
            // that is 250x125.
            get
            {
                return null != me && null != me.Tmb ? me.Tmb.Rct : new Rectangle( 0, 0, ( int )(200 * dpi), ( int )(100 * dpi) );
            }
        }

        /// <summary>
        /// Applies a theme from ThemePark.GetR, then sets the window icon for the current time.
        /// </summary>
        private void ThemeMK() {
            TmSet( ThemePark.GetR() );
            IconSet( DateTime.Now );
        }

        /// <summary>
        /// A null t reapplies the current theme after layout changes; with no theme yet set it
        /// returns. ClockSet runs before the background is rebuilt because MkBgi is called on the
        /// me that ClockSet just chose.
        /// </summary>
        private void TmSet(Theme t)
        {
            if (t == null && tm == null)
                return;

            if (t != null)
                tm = t;
            ForeColor = tm.ForeColor;
            if (C.Ntfy) 
                c7i.ChngeT(tm,C);
            else
                c7i.Chnge(tm, C.Digi);
            ClockSet();
            // The old background is disposed only after the new one is assigned, so bgi is not a
            // disposed bitmap while OnPaint may still draw it.
            var obgi =  bgi;
            bgi = me.MkBgi( tm.bgi );
            if( obgi != null )
            {
                obgi.Dispose();
                obgi = null;
            }
            if( !C.Ntfy )
                Tb.TChnge(this );
        }
        #endregion Paint

        #region 各種MeniuEvent関連
        /// <summary>
        /// Suspend stops the clock and pauses countdowns; Resume restarts them from the wake time.
        /// Status changes are ignored.
        /// </summary>
        private void PMDChanged(object s,Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            switch(e.Mode)
            {
                case Microsoft.Win32.PowerModes.Suspend:
                    SleepStop();
                    break;
                case Microsoft.Win32.PowerModes.Resume:
                    SleepResume(DateTime.Now);
                    break;
                case Microsoft.Win32.PowerModes.StatusChange:
                default:
                    break;
            }
        }
        /// <summary>
        /// Stops the minute clock and pauses countdowns before sleep; SleepResume restarts both.
        /// </summary>
        private void SleepStop()
        {
            clock.Stop();
            CDTs.Pause();
        }
        /// <summary>
        /// Resumes countdowns, checks for notices, chooses the window state, repaints at the wake
        /// time and re-aims the clock; menus are rebuilt since running items may have ended during
        /// sleep.
        /// </summary>
        private void SleepResume(DateTime n)
        {
            CDTs.Resume();
            if (ATCheck( n ))
                AFlush();
            else if(!C.bactv) 
                DeActive();
            else
                Active();

            clock_TickJob(n);
            clock_Start();

            if(C.Ntfy)
                MenuReMake(EditMode);
            else
                jmp.ReMake(EditMode);

        }

        /// <summary>
        /// Countdown progress callback, possibly off the UI thread. It copies the remaining time
        /// into Ti for OnPaint and, in taskbar mode, mirrors it on the taskbar progress bar;
        /// MinValue means there is nothing to show.
        /// </summary>
        private void CDT_Prgr( CDT s )
        {
            // Progress can arrive while the form closes, and Invoke on a disposed form throws.
            if( Disposing || IsDisposed )
                return;

            Action D = new Action( () =>
            {
                TimeSpan T = s.VWcd;
                Ti = T;
                Refresh();
                if( !C.Ntfy && !T.Equals( System.TimeSpan.MinValue ) )
                    Tb.SetProg( T, s.mx, TaskbarProgressBarStatus.Normal );
            } );
            if( IsDisposed )
                return;
            if( InvokeRequired == true )
            {
                Invoke( D );
            }
            else
            {
                D();
            }
        }

        /// <summary>
        /// While a notice is pending, the menu shrinks to clear, re-run (when the first notice
        /// allows), hide and close; otherwise clear and re-run are hidden and the rest shown.
        /// </summary>
        private void Cntx_Opening(object sender, CancelEventArgs e)
        {
            bool alrm = ils.Count > 0;
            ClrMenu.Visible = alrm;
            REActnMENU.Visible = alrm && ils[0].REA;
            thmChngeMenu.Visible = !alrm;
            nAlrMenu.Visible = !alrm;
            nTimtMenu.Visible = !alrm;
            CnfMenu.Visible = !alrm;
            sptr1.Visible = !alrm;
            // The scale item appears only when the saved scale differs from the screen's or
            // RscCtrlr reports no resource set checked for this scale.
            dpiMenu.Visible = !alrm && ( C.dpi != dpi || !RscCtrlr.ChkdpiRsc( dpi ) );
            PlceSvMenu.Visible = !alrm;
            TopMstMenu.Visible = !alrm;
            AVMenu.Visible = !alrm;
            BCMenu.Visible = !alrm;
            StwMenu.Visible = !alrm;
            sptr2.Visible = !alrm;

        }


        /// <summary>
        /// One argument is a command with an empty parameter, two are command and parameter; null
        /// or any other count does nothing.
        /// </summary>
        internal void ArgJob(string[] arg)
        {
            if(arg != null)
            {
                if(arg.Length == 1)
                    Cmdjob(arg[0], "");
                else if(arg.Length == 2)
                    Cmdjob(arg[0], arg[1]);
            }
        }

        /// <summary>
        /// Dispatches command-line verbs: for example the arguments startT and a title start the
        /// saved timer with that title. Stop verbs ask first when C.TskQ is set; unknown verbs are
        /// ignored.
        /// </summary>
        private void Cmdjob(string cmd , string arg)
        {
            switch (cmd)
            {
                case "CnfSet":
                    CnfSet();
                    break;
                case "nAlrm":
                    nAlrm();
                    break;
                case "nTimr":
                    nTimr();
                    break;
                case "startT":
                    startT(arg);
                    break;
                case "chngA":
                    ChangeA(arg);
                    break;
                case "stopT":
                    if(!C.TskQ || msgbx.okshow(arg + "を停止します。","タイマー停止確認"))
                    stopT(arg);
                    break;
                case "stopA":
                    if(!C.TskQ || msgbx.okshow(arg + "を停止します。\r\n＊繰り返しの停止は設定画面で行います。","アラーム停止確認"))
                    stopA(arg);
                    break;
                case "Lnch":
                    ThmbRun(arg);
                    break;
                case "vActv":
                    // The saved always-visible flag follows the new state: a hidden clock is shown
                    // and marked always visible, a shown one is hidden and unmarked.
                    CnfEVCng(Opacity == 0);
                    if (Opacity == 0 )
                        Active();
                    else
                        DeActive();
                    break;
                case "tTray":
                    // Switches to the tray; nothing happens if tray mode is already set.
                    TskTryChange(true);

                    break;
            }
        }

        #region 各種イベント
        /// <summary>
        /// Taskbar thumbnail button clicks carry their Thmb; buttons without one are ignored.
        /// </summary>
        private void Tb_CmdClick(object s , EventArgs e)
        {
            Thmb t = ( ( ThumbnailToolBarButton )s ).Thmb;
            if (t == null)
                return;
            ThmbRun( t );
        }

        #endregion

        /// <summary>
        /// Runs a launcher entry by ID: 0 its own action, 1 settings, 2 new timer, 3 new alarm, 4
        /// stop the first notice, any other ID toggles the alarm or timer with that ID.
        /// </summary>
        private void ThmbRun(Thmb tb)
        {
            
            switch (tb.ID)
            {
                case 0://アクション
                    if( tb.actn == null)
                        return;
                    // Non-sound actions run at once with colour 3 and show the action icon as an
                    // overlay for five seconds.
                    if( tb.actn.Actn != AAction.sound )
                    {
                        TAction( tb.title , tb.actn , "(ランチャ起動)", 3 );
                        SetOverlay(tb);
                        break;
                    }
                    // Sound entries toggle: plyng records whether this entry's sound is playing,
                    // and the launcher icon is switched to match.
                    if(tb.actn.plyng)
                    {
                        tb.actn.plyng = false;
                        stopBase( tb.title );
                        break;
                    }
                    else
                    {
                        SundPly( tb.title , tb.actn , false );
                        tb.actn.plyng = true;
                        if(C.Ntfy)
                            TmbSync(tb.title,true);
                        else
                            Tb.TmbSync(tb.title, true);
                    }
                    break;
                case 1://設定
                    CnfSet();
                    break;
                case 2://タイマー
                    nTimr();
                    break;
                case 3://アラーム
                    nAlrm();
                    break;
                case 4://アラーム
                    if( ils.Count > 0 )
                        stop( ils[0].Title );
                    break;
                default://タスク
                    // Alarms are searched first; a timer is looked up only when no alarm has this
                    // ID, and an unknown ID does nothing.
                    Alrm al = CDAs.Get( tb.ID );
                    if( al != null )
                    {
                        if( al.Actv == true )
                        {
                            DisableA( al );
                        }
                        else
                        {
                            EnableA( al );
                        }
                        break;
                    }
                    Timr tm = C.GetTimr(tb.ID);
                    if(tm == null)
                        return;
                    // A true StopDel result is treated as a running timer now removed, which stopT
                    // finishes; false starts the timer.
                    if(CDTs.StopDel(ref tm))
                        stopT(tm);
                    else
                        startT(tm);
                    break;
            }

        }


        /// <summary>
        /// Runs the first launcher entry whose title equals arg; with no match nothing runs.
        /// </summary>
        private void ThmbRun(string arg) {
            foreach(Thmb v in C.Tmbs) {
                if(arg.Equals(v.title)) {

                    ThmbRun(v);

                    break;
                }
            }
        }
        /// <summary>
        /// Runs the first notice's action again, then clears that notice; notices that cannot be
        /// repeated are left as they are.
        /// </summary>
        private void REActnMENU_Click(object s, EventArgs e)
        {
            if(ils.Count == 0)
                return;
            if( ils[0].REA == false)
                return;
            REAction(ils[0].Title);
            stop(ils[0].Title);
        }
        // アラーム開始
        private void nAlrm(object s, EventArgs e)
        {
            nAlrm();
        }

        /// <summary>
        /// Opens the alarm dialog unless another dialog is open. While ori is set the lifelimit
        /// overlay stays, otherwise an overlay marks editing. On OK the alarm's icon is added and
        /// menus updated.
        /// </summary>
        private void nAlrm()
        {
            if( !EditStart() )
                return;
            if(!ori)
                SetOverlay("alr","アラーム登録中");

            // Inside the using block af is still set, so startBase rebuilds menus in edit mode;
            // EditEnd afterwards rebuilds them in normal mode.
            using(af = new AlrmFrm( C ) { Owner = this })
            {
                if( af.ShowDialog() == DialogResult.OK)
                {
                    PvSet( af.Alrm );
                    startBase( af.Alrm.title );
                }
            }
            af = null;
            EditEnd();
        }

        /// <summary>
        /// Toggles the alarm titled t; returns false when no alarm has that title.
        /// </summary>
        private bool ChangeA(string t)
        {
            Alrm a = CDAs.Get(t);
            if( a == null )
                return false;

            if( a.Actv )
            {
                DisableA( a );
            }
            else
            {
                EnableA( a );
            }
            return true;
        }

        /// <summary>
        /// A one-time alarm needs a new time, so its dialog opens for editing and a cancel leaves
        /// it off; repeating alarms are enabled directly. Then its icon and menus follow.
        /// </summary>
        private void EnableA(Alrm a)
        {
            if(a.ArType == Atype.once)
            {
                if( !EditStart() )
                    return;
                if( !ori )
                    SetOverlay( "alr" , "アラーム編集中" );

                try
                {
                    using (af = new AlrmFrm( C ) { Owner = this })
                    {
                        af.ShowDialog( ref a );
                        // EditEnd runs before the result check so a cancelled edit also restores
                        // the overlay and menus.
                        EditEnd();
                        if( af.DialogResult != DialogResult.OK )
                            return;
                    }
                }
                finally
                {
                    af = null;
                }
            }
            else
            {
                CDAs.Enable( a );
            }
            PvSet( a );
            startBase( a.title );
        }

        /// <summary>
        /// Disables the alarm, then releases its sound, notice and menu state.
        /// </summary>
        private void DisableA(Alrm a)
        {
            CDAs.Disable(a);
            stopBase(a.title);
        }

        /// <summary>
        /// Clearing alr_ehtitle first keeps a pending hourly end timer from stopping this alarm a
        /// second time.
        /// </summary>
        private void stopA(string arg)
        {
            if( arg.Equals( alr_ehtitle ) )
                alr_ehtitle = string.Empty;
            CDAs.Stop( arg);
            stopBase(arg);
        }
        private void stopA(Alrm a)
        {
            if (a.title.Equals(alr_ehtitle))
                alr_ehtitle = string.Empty;
            CDAs.Stop(a);
            stopBase(a.title);
        }

        /// <summary>
        /// タイマー作成
        /// </summary>
        /// <param name="s">イベント</param>
        /// <param name="e">引数</param>
        private void nTimr(object s, EventArgs e)
        {
            nTimr();
        }

        /// <summary>
        /// Same flow as nAlrm for timers: one dialog at a time, an editing overlay unless ori is
        /// set, and OK starts the new timer.
        /// </summary>
        private void nTimr()
        {
            if( !EditStart() )
                return;
            if( !ori)
                SetOverlay("tmr","タイマー登録中");

            using (tf = new TimrFrm( C ) { Owner = this })
            {
                if( tf.ShowDialog() == DialogResult.OK )
                {
                    startT(tf.Timr);
                }
            }
            tf = null;
            EditEnd();
        }

        private void startT(string arg)
        {
            Timr tm = C.GetTimr(arg);
            if(tm != null)
                startT(tm);
        }

        /// <summary>
        /// Adds and starts the countdown, saves the settings, adds its clock icon when the timer
        /// asks for one, then updates menus and thumbnails.
        /// </summary>
        private void startT(Timr t)
        {
            CDTs.AddStart(ref t);
            C.save();
            PvSet(t);
            startBase(t.title);
        }

        /// <summary>
        /// Returns false when no running countdown has that title, which lets stop fall through to
        /// alarms. Otherwise it ends the timer in the settings, clears taskbar progress and the
        /// countdown display, and releases its notice and sound.
        /// </summary>
        private bool stopT(string arg)
        {
            if(!CDTs.StopDel(arg))
                return false;
            C.TimrEnd(arg);
            C.save();
            if(!C.Ntfy)
                Tb.SetProg(0, 0, TaskbarProgressBarStatus.NoProgress);
            Ti = System.TimeSpan.MinValue;
            stopBase(arg);
            return true;

        }

        /// <summary>
        /// Like stopT(string) but works on the timer object and does not report whether a countdown
        /// was running.
        /// </summary>
        private void stopT(Timr t)
        {
            CDTs.StopDel(ref t);
            C.TimrEnd(t);
            C.save();
            if( !C.Ntfy )
                Tb.SetProg( 0 , 0 , TaskbarProgressBarStatus.NoProgress );
            Ti = System.TimeSpan.MinValue;
            stopBase( t.title );

        }


        /// <summary>
        /// Marks the title active in whichever UI is in use: tray menu, or taskbar thumbnails plus
        /// jump list.
        /// </summary>
        private void startBase(string t)
        {
            if( C.Ntfy )
            {
                MenuReMake( EditMode );
                TmbSync( t , true );
            }
            else
            {
                Tb.TmbSync(t , true );
                jmp.ReMake( EditMode );
            }

        }
        
        /// <summary>
        /// The sound is stopped on the calling thread; the UI cleanup then runs on the UI thread.
        /// </summary>
        private void stopBase(string t)
        {
            SundStp(t);

            if( InvokeRequired == true )
                Invoke( new Action( () => stopBaseDelgate( t ) ) );
            else
                stopBaseDelgate( t );
        }
        /// <summary>
        /// Removes the title's icon and its first notice, then rebuilds menus. When no notice is
        /// left, the window returns to the saved topmost setting, hides unless always visible, and
        /// click-to-stop is detached.
        /// </summary>
        private void stopBaseDelgate( string t )
        {
            ims.Images.RemoveByKey( t );

            // Only the first notice with this title is removed; another notice with the same title
            // but a different end text stays.
            for( int i = 0; i < ils.Count; i++ )
            {
                if( ils[ i ].Title.Equals( t ) )
                {
                    ils[ i ].Dispose();
                    ils.RemoveAt( i );
                    break;
                }
            }

            if( C.Ntfy )
            {
                MenuReMake( EditMode );
                TmbSync( t , false );
                // With balloon notices on, the next pending notice, if any, is shown.
                if( C.ActnNtfy )
                    NtfyView();
                if( ils.Count == 0 )
                    NtfyClear();
            }
            else
            {
                // With no notice left the thumbnails are rebuilt; otherwise only this title is
                // synced.
                if( ils.Count == 0 )
                    Tb.TmbReMake( EditMode );
                else
                    Tb.TmbSync( t , false );
                jmp.ReMake( EditMode );
            }
            if( ils.Count == 0 )
            {
                TopMost = C.TopMst;
                if( !C.EvryView )
                    Opacity = 0;
                // Pairs with ilsAdd, which attaches this handler when the first notice arrives
                // with C.SClick on.
                Click -= ils_Click;
            }
            Refresh();
        }


        /// <summary>
        /// Stops by title: a running timer if one matches, otherwise an alarm with that title.
        /// </summary>
        public void stop(string t)
        {
            if(!stopT(t))
                stopA(t);
        }


        /// <summary>
        /// Left click on the clock clears the first notice; right clicks are left to the context
        /// menu.
        /// </summary>
        private void ils_Click(object s , EventArgs e)
        {
            if(((MouseEventArgs)e).Button == MouseButtons.Right)
                return;
            if(ils.Count > 0)
                stop( ils[ 0 ].Title);
        }

        // 記録物クリア
        private void Clr_Click(object s, EventArgs e)
        {
            if(ils.Count > 0)
                stop( ils[ 0 ].Title);
        }

        private void CnfSet(object s,EventArgs e)
        {
            CnfSet();
        }

        /// <summary>
        /// After a saved settings dialog, theme, lifelimit, countdowns and icons are brought in
        /// line with the new settings, and the clock repaints and re-aims at once.
        /// </summary>
        private void CnfSet()
        {
            if( !EditStart() )
                return;
            if( !ori)
                SetOverlay("cnf","設定中");
            using( cf = new CnfFrm( ref C , ref Lf ) { Owner = this } )
            {
                cf.ShowDialog();

                if( cf.Saved )
                {
                    ThemeMK();
                    Lf.CnfWrk();
                    CDTSync();
                    IcnSync();
                    // The mask is remade only when one is showing, so it matches the new layout.
                    if( msk != null )
                        msk = me.Mkmsk(Lf.flwr ? Resources.flr : Resources.msk );
                    clock_TickJob( DateTime.Now );
                    clock_Start();
                }
            }
            cf = null;
            EditEnd();
        }


        /// <summary>
        /// Stops countdowns whose timer no longer exists in the settings, then syncs each active
        /// timer. The first loop runs backwards because stopT removes entries from CDTs.List.
        /// </summary>
        private void CDTSync()
        {

            for( int i = CDTs.List.Count - 1; i >= 0; i-- )
            {
                if( !CDTs.List[ i ].Exist( ref C ) )
                    stopT( CDTs.List[ i ].title );
            }
            for( int i = 0 ; i < C.Timrs.Count ; i++ )
            {
                if( C.Timrs[ i ].Actv == true )
                {
                    Timr t = C.Timrs[ i ];
                    CDTs.Sync( ref t );
                }
            }
        }
        /// <summary>
        /// Rebuilds the clock icons from scratch: every running countdown and every active alarm
        /// that asks for an icon.
        /// </summary>
        private void IcnSync()
        {
            ims.Images.Clear();

            foreach( CDT c in CDTs.List )
                PvSet( c.Timr );
            foreach( Alrm a in CDAs.Actvs( true ) )
                PvSet( a );
        }


        /// <summary>
        /// After a new icon set is chosen, menu images, jump list, thumbnails, theme and mask are
        /// rebuilt with the new resources.
        /// </summary>
        private void dpiMenu_Click(object s,EventArgs e)
        {
            using(dpiFrm d = new dpiFrm(ref C ,dpi, RscCtrlr.rscur( dpi )))
            {
                if(d.ShowDialog() == DialogResult.OK)
                {   
                    C.save();
                    BaseMenuSet();
                    if(!C.Ntfy)
                    {
                        jmp.ReMake( EditMode );
                        Tb.TmbReMake( EditMode );
                    }
                    TmSet(null);
                    if(msk != null)
                        msk = me.Mkmsk(Lf.flwr ? Resources.flr : Resources.msk);
                    Refresh();
                }
            }
        }

        private void TopMstMenu_Click(object s,EventArgs e) {
            TopMstChg(!TopMost);
        }

        /// <summary>
        /// Saves only when the value changes, then applies it to the window and menu item.
        /// </summary>
        private void TopMstChg(bool mst)
        {
            if(C.TopMst == mst)
                return;
            C.TopMst = mst;
            C.save();
            TopMstChg();
        }

        /// <summary>
        /// Applies the saved setting; the menu item offers the opposite action.
        /// </summary>
        private void TopMstChg()
        {
            TopMost = C.TopMst;
            TopMstMenu.Image = RscCtrlr.GetBmp( TopMost ? "nmst" : "mst" );
            TopMstMenu.Text = TopMost ? "最前面固定を解除" : "最前面に固定する";
        }

        /// <summary>
        /// Toggles full screen, then rebuilds the layout through TmSet and repaints.
        /// </summary>
        private void AVMenu_Click(object s , EventArgs e)
        {
            FulScrChg(!C.Av);
            TmSet( null );
            if(msk != null)
                msk = me.Mkmsk(Lf.flwr ? Resources.flr : Resources.msk);
            Refresh();
        }

        /// <summary>
        /// Saves only on change; the menu item is updated to offer the opposite.
        /// </summary>
        private void FulScrChg(bool ful)
        {
            if(C.Av == ful)
                return;
            C.Av = ful;
            C.save();
            FulScrMenuChg();
        }
        
        private void FulScrMenuChg() {
            AVMenu.Image = RscCtrlr.GetBmp( C.Av ? "wdw" : "fscr" );
            AVMenu.Text = C.Av ? "全画面表示の終了" : "全画面表示にする";
        }

        private void BCMenu_Click(object sender,EventArgs e)
        {
            BCModeChg(!C.Bc);
            TmSet( null );
            if(msk != null)
                msk = me.Mkmsk(Lf.flwr ? Resources.flr : Resources.msk);
            Refresh();
        }

        /// <summary>
        /// Saves only on change; C.Bc picks view 2 (M2) over view 1 (M1) in ClockSet.
        /// </summary>
        private void BCModeChg(bool bc)
        {
            if(C.Bc == bc)
                return;
            C.Bc = bc;
            C.save();
            BCMenuChg();
        }

        private void BCMenuChg()
        {
            BCMenu.Text = C.Bc ? "表示1へ切替" : "表示2へ切替";
            BCMenu.Image = RscCtrlr.GetBmp( C.Bc ? "vchg2" : "vchg1" );
        }

        // 現在地記録
        private void PlaceSV(object s,EventArgs e)
        {
            // The position is stored in the layout of the current view, M2 for view 2 and M1 for
            // view 1, and saved at once.
            if(C.Bc)
                C.M2.Main.Loc = Location;
            else
                C.M1.Main.Loc = Location;
            C.save();
        }

        /// <summary>
        /// Steps to the theme after the current one and refreshes the icon.
        /// </summary>
        private void thmChngeMenu_Click(object sender , EventArgs e )
        {
            TmSet(ThemePark.GetNx(tm));
            IconSet(DateTime.Now);
        }
        private void StwMenu_Click(object sender,EventArgs e)
        {
            TskTryChange(!C.Ntfy);
        }

        // クリック
        private void Me_MouseDown(object sender , MouseEventArgs e )
        {
            // Remembers where the left button went down, in client coordinates, for dragging.
            if(e.Button == MouseButtons.Left)
                spt = e.Location;
        }

        private void Me_MouseMove(object sender,MouseEventArgs e)
        {
            // Moves the window by the pointer's offset from the press point: pressed at (10,10),
            // now at (15,12), the window moves 5 right and 2 down.
            if(e.Button == MouseButtons.Left)
                Location = new Point( Location.X + e.X - spt.X , Location.Y + e.Y - spt.Y );
        }


        #endregion メニュー
        #region 編集時アウトライン表示
        private bool EditMode
        {
            // True while any of the settings, alarm or timer dialogs is open.
            get
            {
                return cf != null || af != null || tf != null;
            }
        }

        /// <summary>
        /// Refuses when a dialog is already open, so only one runs at a time. A visible clock is
        /// brought forward, and menus are rebuilt in edit mode.
        /// </summary>
        private bool EditStart()
        {
            if( EditMode)
                return false;

            if(Opacity == 1)
                Active();

            if(C.Ntfy)
            {
                MenuReMake(true);
            }
            else
            {
                jmp.ReMake(true);
                Tb.TmbReMake(true);
            }
            return true;
        }

        /// <summary>
        /// FormClosing sets DialogResult to Ignore; when the form closes behind a dialog, the
        /// overlay and menus are left alone.
        /// </summary>
        private void EditEnd()
        {
            // The cursor is reset first so it is restored on the closing path too.
            Cursor = Cursors.Default;
            if(DialogResult == DialogResult.Ignore)
                return;

            if (!ori)
                ClearOverlay();

            if(C.Ntfy)
            {
                MenuReMake(false);
            }
            else
            {
                jmp.ReMake(false);
                Tb.TmbReMake(false);
            }
        }

        /// <summary>
        /// Saves only when the always-visible flag actually changes.
        /// </summary>
        private void CnfEVCng( bool ev )
        {
            if(C.EvryView != ev)
            {
                C.EvryView = ev;
                C.save();
            }
        }

        #endregion


        #region アクティブ表示関連
        /// <summary>
        /// Without single-click mode, a double click with a pending notice stops it; otherwise the
        /// clock hides and is no longer always visible.
        /// </summary>
        private void Frm_DClick(object s , EventArgs e )
        {
            if(!C.SClick && ils.Count > 0)
            {
                stop(ils[0].Title);
                return;
            }
            DeActive();
            CnfEVCng( false );
        }

        /// <summary>
        /// Without single-click mode this acts as a double click; with it, a pending notice is
        /// stopped before hiding is considered.
        /// </summary>
        private void VwMenu_Click(object s,EventArgs e)
        {
            if(!C.SClick)
            {
                Frm_DClick(s,e);
                return;
            }
            if(ils.Count > 0)
            {
                stop( ils[ 0 ].Title);
                return;
            }
            DeActive();
            CnfEVCng( false );
        }

        /// <summary>
        /// Shows the clock by opacity, not Visible, and brings it to the foreground; marshalled
        /// because notices can come from other threads.
        /// </summary>
        private void Active()
        {
            Action D = new Action( () =>
            {
                Opacity = 1;
                WSNativeMethods.SetForGrnd( Handle );
            } );
            if( InvokeRequired == true )
                Invoke( D );
            else
                D();
        }

        /// <summary>
        /// Hides by opacity, re-calling itself on the UI thread when needed.
        /// </summary>
        private void DeActive()
        {
            if( InvokeRequired )
            {
                Invoke( new Action( () => DeActive() ) );
                return;
            }
            Opacity = 0;
        }
        #endregion
        #region defwndproc
        /// <summary>
        /// On WM_ACTIVATE the low word 0 (deactivated) hides and 1 (activated) shows, unless
        /// C.nactv is set; a topmost clock stays on deactivation. Other values, such as activation
        /// by click, change nothing.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if( m.Msg == WSNativeMethods.WM_ACTIVATE )
            {
                IntPtr ht = m.WParam;
                int hh = CoreNativeMethods.GetLoWord( ht.ToInt64() );
                switch( hh )
                {
                    case 0:
                        if(!C.nactv && TopMost == false)
                            DeActive();
                         break;
                    case 1:
                        if(!C.nactv && Opacity == 0)
                            Active();
                        break;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// An MCI notify with wParam 1 (successful completion) starts the check in SplyEnd; the
        /// message still reaches the default procedure.
        /// </summary>
        protected override void DefWndProc( ref Message m )
        {
            if( m.Msg == MM_MCINOTIFY )
            {
                if( 1 == m.WParam.ToInt32() )
                {
                    SplyEnd();
                }
            }
            base.DefWndProc( ref m );
        }

        #endregion
        #region アプリケーション全体が終わるとき
        //閉じる
        private void CloseMC(object s,EventArgs e)
        {
            Close();        
        }
        //コンポーネント廃棄
        private void MainFrm_FormClosing(object s , FormClosingEventArgs e )
        {
            // Ignore marks the closing state that EditEnd tests.
            DialogResult = DialogResult.Ignore;
            // The tray icon goes at once; Mono's finalizer hangs on an icon still shown.
            ntfy.Visible = false;
        }

        /// <summary>
        /// Timers are stopped before the objects they use are disposed, and the static power event
        /// is detached so the form can be collected.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                if(sc != null)
                {
                    sc.Stop();
                    sc.Dispose();
                }
                if(clock != null)
                {
                    clock.Stop();
                    clock.Dispose();
                }
                if(alr_ehtmr != null)
                {
                    alr_ehtmr.Stop();
                    alr_ehtmr.Dispose();
                }
                if(bgi != null)
                    bgi.Dispose();
                if(fb != null)
                    fb.Dispose();
                if(Lf != null)
                    Lf.Dispose();
                if(jmp != null)
                    jmp.Clear();
                if(Tb != null)
                    Tb.Dispose();

                if(C != null)
                    C.Dispose();
                if(otimer != null)
                {
                    otimer.Stop();
                    otimer.Dispose();
                }
                components.Dispose();
                Microsoft.Win32.SystemEvents.PowerModeChanged -= PMDHndlr;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds both context menus: Cntx for the clock window and ntfystrp for the tray icon. The
        /// four tray parent items start empty and are filled by MenuReMake. The form has no control
        /// box, is placed manually and double buffered.
        /// </summary>
        private void InitializeComponent()
        {   
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager( typeof( MainFrm ) );
            this.Cntx = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.REActnMENU = new System.Windows.Forms.ToolStripMenuItem();
            this.ClrMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.VwMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.thmChngeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.sptr0 = new System.Windows.Forms.ToolStripSeparator();
            this.nTimtMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.nAlrMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.CnfMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.sptr1 = new System.Windows.Forms.ToolStripSeparator();
            this.dpiMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.PlceSvMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.TopMstMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.AVMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.BCMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.StwMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.sptr2 = new System.Windows.Forms.ToolStripSeparator();
            this.CloseMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ntfy = new System.Windows.Forms.NotifyIcon( this.components );


            this.ntfystrp = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.mu_tmr = new System.Windows.Forms.ToolStripMenuItem();
            this.mu_alr = new System.Windows.Forms.ToolStripMenuItem();
            this.mu_tsk = new System.Windows.Forms.ToolStripMenuItem();
            this.mu_rhr = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mu_clr = new System.Windows.Forms.ToolStripMenuItem();
            this.mu_cnf = new System.Windows.Forms.ToolStripMenuItem();
            this.mu_Adtmr = new System.Windows.Forms.ToolStripMenuItem();
            this.mu_Adalr = new System.Windows.Forms.ToolStripMenuItem();
            this.mu_main = new System.Windows.Forms.ToolStripMenuItem();
            this.mu_tbr = new System.Windows.Forms.ToolStripMenuItem();
            this.mu_hlp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mu_cls = new System.Windows.Forms.ToolStripMenuItem();
            this.Cntx.SuspendLayout();
            this.ntfystrp.SuspendLayout();
            this.SuspendLayout();
            // 
            // Cntx
            // 
            this.Cntx.BackColor = System.Drawing.Color.White;
            this.Cntx.BackgroundImage = ( ( System.Drawing.Image )( resources.GetObject( "Cntx.BackgroundImage" ) ) );
            this.Cntx.Font = new System.Drawing.Font( "Meiryo UI" , 9.75F , System.Drawing.FontStyle.Regular , System.Drawing.GraphicsUnit.Point , ( ( byte )( 128 ) ) );
            this.Cntx.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.REActnMENU,
            this.ClrMenu,
            this.VwMenu,
            this.thmChngeMenu,
            this.sptr0,
            this.nTimtMenu,
            this.nAlrMenu,
            this.CnfMenu,
            this.sptr1,
            this.dpiMenu,
            this.PlceSvMenu,
            this.TopMstMenu,
            this.AVMenu,
            this.BCMenu,
            this.StwMenu,
            this.sptr2,
            this.CloseMenu} );
            this.Cntx.Name = "Cntx";
            this.Cntx.Size = new System.Drawing.Size( 175, 352 );
            this.Cntx.Opening += this.Cntx_Opening;
            // 
            // REActnMENU 
            //
            this.REActnMENU.Name = "REActnMENU";
            this.REActnMENU.Size = new System.Drawing.Size( 174, 22 );
            this.REActnMENU.Text = "アクションの再処理";
            this.REActnMENU.Visible = false;
            this.REActnMENU.Click += this.REActnMENU_Click;

            // 
            // ClrMenu
            // 
            this.ClrMenu.Name = "ClrMenu";
            this.ClrMenu.Size = new System.Drawing.Size( 174, 22 );
            this.ClrMenu.Text = "クリア";
            this.ClrMenu.ToolTipText = "通知をクリアします（音声は停止します）";
            this.ClrMenu.Click += this.Clr_Click;
            // 
            // VwMenu
            // 
            this.VwMenu.Name = "VwMenu";
            this.VwMenu.Size = new System.Drawing.Size( 174, 22 );
            this.VwMenu.Text = "非表示";
            this.VwMenu.ToolTipText = "この画面を隠します。";
            this.VwMenu.Click += this.VwMenu_Click;
            // 
            // thmChngeMenu
            // 
            this.thmChngeMenu.Name = "thmChngeMenu";
            this.thmChngeMenu.Size = new System.Drawing.Size( 174, 22 );
            this.thmChngeMenu.Text = "テーマを変えてみる";
            this.thmChngeMenu.Click += this.thmChngeMenu_Click;
            // 
            // sptr0
            // 
            this.sptr0.Name = "sptr0";
            this.sptr0.Size = new System.Drawing.Size( 171, 6 );
            // 
            // nTimtMenu
            // 
            this.nTimtMenu.Name = "nTimtMenu";
            this.nTimtMenu.Size = new System.Drawing.Size( 174, 22 );
            this.nTimtMenu.Text = "タイマー";
            this.nTimtMenu.Click += this.nTimr;
            // 
            // nAlrMenu
            // 
            this.nAlrMenu.Name = "nAlrMenu";
            this.nAlrMenu.Size = new System.Drawing.Size( 174, 22 );
            this.nAlrMenu.Text = "アラーム";
            this.nAlrMenu.Click += this.nAlrm;
            // 
            // CnfMenu
            // 
            this.CnfMenu.Name = "CnfMenu";
            this.CnfMenu.Size = new System.Drawing.Size( 174, 22 );
            this.CnfMenu.Text = "設定";
            this.CnfMenu.ToolTipText = "設定";
            this.CnfMenu.Click += this.CnfSet;
            // 
            // sptr1
            // 
            this.sptr1.Name = "sptr1";
            this.sptr1.Size = new System.Drawing.Size( 171, 6 );
            // 
            // dpiMenu
            // 
            this.dpiMenu.Name = "dpiMenu";
            this.dpiMenu.Size = new System.Drawing.Size( 174, 22 );
            this.dpiMenu.Text = "表示サイズの変更";
            this.dpiMenu.ToolTipText = "ディスプレイの表示サイズに最適なアイコンセットを指定します。";
            this.dpiMenu.Click += this.dpiMenu_Click;
            // 
            // PlceSvMenu
            // 
            this.PlceSvMenu.Name = "PlceSvMenu";
            this.PlceSvMenu.Size = new System.Drawing.Size( 174, 22 );
            this.PlceSvMenu.Text = "今の場所を覚えとく";
            this.PlceSvMenu.ToolTipText = "現在の場所をフォームの起動場所として記憶します。";
            this.PlceSvMenu.Click += this.PlaceSV;
            // 
            // TopMstMenu
            // 
            this.TopMstMenu.Name = "TopMstMenu";
            this.TopMstMenu.Size = new System.Drawing.Size( 174, 22 );
            this.TopMstMenu.Text = "最前面に固定する";
            this.TopMstMenu.Click += this.TopMstMenu_Click;
            // 
            // AVMenu
            // 
            this.AVMenu.Name = "AVMenu";
            this.AVMenu.Size = new System.Drawing.Size( 174, 22 );
            this.AVMenu.Text = "全画面表示にする";
            this.AVMenu.Click += this.AVMenu_Click;
            // 
            // BCMenu
            // 
            this.BCMenu.Name = "BCMenu";
            this.BCMenu.Size = new System.Drawing.Size( 174, 22 );
            this.BCMenu.Text = "表示2へ切替";
            this.BCMenu.Click += this.BCMenu_Click;
            // 
            // StwMenu
            // 
            this.StwMenu.Name = "StwMenu";
            this.StwMenu.Size = new System.Drawing.Size( 174, 22 );
            this.StwMenu.Text = "時計をしまう";
            this.StwMenu.Click += this.StwMenu_Click;
            // 
            // sptr2
            // 
            this.sptr2.Name = "sptr2";
            this.sptr2.Size = new System.Drawing.Size( 171, 6 );
            // 
            // CloseMenu
            // 
            this.CloseMenu.Name = "CloseMenu";
            this.CloseMenu.Size = new System.Drawing.Size( 174, 22 );
            this.CloseMenu.Text = "終了";
            this.CloseMenu.Click += this.CloseMC;
            // 
            // ntfy
            // 
            this.ntfy.ContextMenuStrip = this.ntfystrp;
            this.ntfy.Text = "c7";
            this.ntfy.BalloonTipClicked += ntfy_BalloonTipClicked;
            this.ntfy.MouseClick += ntfy_MouseClick;


            this.ntfystrp.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.mu_tmr,
            this.mu_alr,
            this.mu_tsk,
            this.mu_rhr,
            this.toolStripSeparator5,
            this.mu_clr,
            this.mu_cnf,
            this.mu_Adtmr,
            this.mu_Adalr,
            this.mu_main,
            this.mu_tbr,
            this.mu_hlp,
            this.toolStripSeparator4,
            this.mu_cls} );
            this.ntfystrp.Name = "ntfystrp";
            this.ntfystrp.ShowItemToolTips = false;
            this.ntfystrp.Size = new System.Drawing.Size( 173, 302 );
            this.ntfystrp.Opening += this.ntfystrp_Opening;
            // 
            // mu_tmr
            // 
            this.mu_tmr.Name = "mu_tmr";
            this.mu_tmr.Size = new System.Drawing.Size( 172, 22 );
            this.mu_tmr.Text = "タイマー";
            // 
            // mu_alr
            // 
            this.mu_alr.Name = "mu_alr";
            this.mu_alr.Size = new System.Drawing.Size( 172, 22 );
            this.mu_alr.Text = "アラーム";
            // 
            // mu_tsk
            // 
            this.mu_tsk.Name = "mu_tsk";
            this.mu_tsk.Size = new System.Drawing.Size( 172, 22 );
            this.mu_tsk.Text = "タスク(の停止)";
            // 
            // mu_rhr
            // 
            this.mu_rhr.Name = "mu_rhr";
            this.mu_rhr.Size = new System.Drawing.Size( 172, 22 );
            this.mu_rhr.Text = "ランチャー";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size( 169, 6 );
            // 
            // mu_clr
            // 
            this.mu_clr.Name = "mu_clr";
            this.mu_clr.Size = new System.Drawing.Size( 172, 22 );
            this.mu_clr.Text = "クリア";
            this.mu_clr.Click += this.Clr_Click;
            // 
            // mu_cnf
            // 
            this.mu_cnf.Name = "mu_cnf";
            this.mu_cnf.Size = new System.Drawing.Size( 172, 22 );
            this.mu_cnf.Text = "設定";
            this.mu_cnf.Click += this.mu_cnf_Click;
            // 
            // mu_Adtmr
            // 
            this.mu_Adtmr.Name = "mu_Adtmr";
            this.mu_Adtmr.Size = new System.Drawing.Size( 172, 22 );
            this.mu_Adtmr.Text = "タイマー開始";
            this.mu_Adtmr.Click += this.mu_Adtmr_Click;
            // 
            // mu_Adalr
            // 
            this.mu_Adalr.Name = "mu_Adalr";
            this.mu_Adalr.Size = new System.Drawing.Size( 172, 22 );
            this.mu_Adalr.Text = "アラーム開始";
            this.mu_Adalr.Click += this.mu_Adalr_Click;
            // 
            // mu_main
            // 
            this.mu_main.Name = "mu_main";
            this.mu_main.Size = new System.Drawing.Size( 172, 22 );
            this.mu_main.Text = "メイン画面の表示";
            this.mu_main.Click += this.mu_main_Click;
            // 
            // mu_tbr
            // 
            this.mu_tbr.Name = "mu_tbr";
            this.mu_tbr.Size = new System.Drawing.Size( 172, 22 );
            this.mu_tbr.Text = "タスクバーに戻す";
            this.mu_tbr.Click += this.mu_tbr_Click;
            // 
            // mu_hlp
            // 
            this.mu_hlp.Name = "mu_hlp";
            this.mu_hlp.Size = new System.Drawing.Size( 172, 22 );
            this.mu_hlp.Text = "ヘルプ";
            this.mu_hlp.Click += this.mu_hlp_Click;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size( 169, 6 );
            // 
            // mu_cls
            // 
            this.mu_cls.Name = "mu_cls";
            this.mu_cls.Size = new System.Drawing.Size( 172, 22 );
            this.mu_cls.Text = "終了";
            this.mu_cls.Click += this.mu_cls_Click;


            AutoScaleDimensions = new SizeF( 96F , 96F );
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoValidate = AutoValidate.Disable;
            BackColor = Color.White;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size( 138 , 67 );
            ContextMenuStrip = Cntx;
            ControlBox = false;
            DoubleBuffered = true;
            Font = new Font( "Meiryo UI" , 9F , FontStyle.Regular , GraphicsUnit.Point , ( (byte)( 128 ) ) );
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Location = new Point( 200 , 100 );
            Margin = new Padding( 2 , 3 , 2 , 3 );
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MainFrm";
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.Manual;
            Text = "c7";
            FormClosing+=this.MainFrm_FormClosing;
            DoubleClick += this.Frm_DClick;
            MouseDown += Me_MouseDown;
            MouseMove += Me_MouseMove;
            this.Cntx.ResumeLayout( false );
            this.ntfystrp.ResumeLayout( false );
            this.ResumeLayout(false);
        }
        #endregion
        #region トレイ
        /// <summary>
        /// Saves the mode only on change, then starts it.
        /// </summary>
        private void TskTryChange(bool tray)
        {
            if(C.Ntfy == tray) return;
            C.Ntfy = tray;
            C.save();
            TskTryChange();
        }

        /// <summary>
        /// Starts whichever mode C.Ntfy asks for unless it is already running: ShowInTaskbar marks
        /// taskbar mode, a visible tray icon marks tray mode.
        /// </summary>
        private void TskTryChange()
        {
             if (!ShowInTaskbar && !C.Ntfy) {
                StrtTskBar();
            }
            if (!ntfy.Visible && C.Ntfy ){
                StrtTskTry();
            }
       }

        /// <summary>
        /// Hides the tray icon, switches to the taskbar icon set, and rebuilds thumbnails and jump
        /// list; the menu item then offers hiding to the tray.
        /// </summary>
        private void StrtTskBar()
        {
            StwMenu.Image = RscCtrlr.GetBmp( "stw" );
            StwMenu.Text = "時計をしまう";
            ntfy.Visible = false;
            c7i.Chnge(tm, C.Digi);
            Icon = c7i[DateTime.Now];
            ShowInTaskbar = true;
            Tb.StrtTskBar(this,EditMode);
            jmp.ReMake( EditMode );

        }

        /// <summary>
        /// Leaves the taskbar, switches to the tray icon set, copies the title as tip and builds
        /// the tray menu before the icon appears.
        /// </summary>
        private void StrtTskTry()
        {
            StwMenu.Image = RscCtrlr.GetBmp( "tbr" );
            StwMenu.Text = "時計を表示";
            ShowInTaskbar = false;
            c7i.ChngeT(tm,C);
            ntfy.Icon = c7i[DateTime.Now];
            ntfy.Text = Text;

            MenuReMake( EditMode );
            ntfy.Visible = true;
        }

        /// <summary>
        /// オーバーレイアイコン
        /// </summary>
        /// <param name="t">タスクバー用サムネイル</param>
        private void SetOverlay(string ky , string t)
        {
            // GetHicon makes a new icon handle from the resource bitmap; the overload below takes
            // ownership of it.
            SetOverlay(RscCtrlr.GetBmp( ky ).GetHicon(),t);
        }

        /// <summary>
        /// The tray has no overlay, so the tray icon and tip are replaced and ovrlay is set. This
        /// keeps the minute update from overwriting them. i is a fresh handle: the tray keeps it
        /// until the next overlay or ClearOverlay destroys it, the taskbar copies it at once.
        /// </summary>
        private void SetOverlay(IntPtr i , string t)
        {
            if(C.Ntfy)
            {
                Icon old = ovrlay ? ntfy.Icon : null;
                ovrlay = true;
                ntfy.Icon = Icon.FromHandle(i);
                ntfy.Text = t;
                RscCtrlr.DestIcon(old);
            }
            else
            {
                Tb.SetOvrlay(i,t);
                RscCtrlr.DestIcon(Icon.FromHandle(i));
            }
        }
        
        /// <summary>
        /// Tray: the overlay icon is released and the form's icon and title come back. Taskbar: a
        /// zero handle and empty text clear the overlay.
        /// </summary>
        private void ClearOverlay()
        {
            if(C.Ntfy)
            {
                Icon old = ovrlay ? ntfy.Icon : null;
                ovrlay = false;
                ntfy.Icon = Icon;
                ntfy.Text = Text;
                RscCtrlr.DestIcon(old);
            }
            else
                Tb.SetOvrlay(new IntPtr(),"");
        }

        /// <summary>
        /// Only ID 0 entries get an overlay; otimer is created on first use and restarted, so a
        /// second launch within five seconds extends the display.
        /// </summary>
        private void SetOverlay(Thmb t)
        {
            if(t.ID != 0)
                return;
            SetOverlay( RscCtrlr.GetABmp( t.actn.key ).GetHicon(), t.title);
            if(otimer == null)
            {
                otimer = new System.Windows.Forms.Timer();
                otimer.Tick += TickOverlay;
                otimer.Interval = 5000;
            }
            otimer.Start();
        }

        /// <summary>
        /// After five seconds the lifelimit overlay returns if one applies, flashing when linf.vShw
        /// asks; otherwise the overlay is cleared.
        /// </summary>
        private void TickOverlay(object s,EventArgs e)
        {
            otimer.Stop();
            if(linf != null)
            {
                SetOverlay(Lf.GetHIcn(linf.Sid), linf.Msg);
                if(linf.vShw)
                    TActionNativeMethods.FlashWindow(this.Handle, true);
            }
            else
                ClearOverlay();
        }

        /// <summary>
        /// ロングメッセージ処理
        /// </summary>
        private void NtfyView()
        {
            // Stores the first notice's title and end text so a tray click can reshow the balloon
            // and a balloon click can stop it; the balloon timeout is 60000 ms.
            if(ils.Count == 0)
                return;
            nbtitle = ils[0].Title;
            nbes = ils[0].EndSpan;
            ntfy.ShowBalloonTip(60000, "ご指定のお時間です。：c7", nbtitle + "\r\n" + nbes, ToolTipIcon.Info );
        }

        private void NtfyClear()
        {
            nbtitle = null;
            nbes = null;
        }
        #region 通知メニュー
        /// <summary>
        /// Empties the four dynamic lists and shows the fixed items.
        /// </summary>
        private void MenuClear()
        {
            Clearmu_tmr();
            Clearmu_alr();
            Clearmu_tsk();
            Clearmu_rhr();
            mu_cnf.Visible = true;
            mu_Adalr.Visible = true;
            mu_Adtmr.Visible = true;
            mu_main.Visible = true;
            mu_tbr.Visible = true;
        }

        /// <summary>
        /// Rebuilds the tray menu from current state; in edit mode the items that open dialogs,
        /// show the clock or leave the tray are hidden.
        /// </summary>
        private void MenuReMake(bool edt)
        {
            Clearmu_tmr();
            Clearmu_alr();
            Clearmu_tsk();
            Clearmu_rhr();
            Syncmu_tmr();
            Syncmu_alr();
            Syncmu_tsk();
            Syncmu_rhr();
            mu_cnf.Visible = !edt; ;
            mu_Adalr.Visible = !edt;
            mu_Adtmr.Visible = !edt;
            mu_main.Visible = !edt;
            mu_tbr.Visible = !edt;
        }


        /// <summary>
        /// Lists timers flagged JActv that are not running; each item's Tag holds the title that
        /// mu_tmr_Click starts.
        /// </summary>
        private void Syncmu_tmr()
        {
            foreach(Timr t in C.Timrs)
            {
                if(t.JActv && !t.Actv)
                {
                    // Created on first use and shared by all items, so Clearmu_tmr can detach it.
                    if(mu_tmrhndlr == null)
                        mu_tmrhndlr = new EventHandler(mu_tmr_Click);
                    mu_tmr.DropDownItems.Add(new ToolStripMenuItem(
                                t.title + " ( " + t.SpnToString() + " )",
                                RscCtrlr.GetABmp( t.actn.key ),
                                mu_tmrhndlr)  
                                { Tag = t.title});
                    if(!mu_tmr.Visible)
                        mu_tmr.Visible = true;
                }
            }
        }

        private void Clearmu_tmr()
        {
            // Items are removed from the end so the remaining indices stay valid.
            for(int i = mu_tmr.DropDownItems.Count - 1; 0 <= i; i--)
            {
                mu_tmr.DropDownItems[i].Click -= mu_tmrhndlr;
                mu_tmr.DropDownItems.RemoveAt(i);                
            }
            mu_tmr.Visible = false;
        }

        /// <summary>
        /// Lists every alarm flagged JActv; clicking one toggles it through ChangeA by title.
        /// </summary>
        private void Syncmu_alr()
        {
            foreach(Alrm a in C.Alrms)
            {
                if(a.JActv )
                {
                    if(mu_alrhndlr == null)
                        mu_alrhndlr = new EventHandler(mu_alr_Click);
                    mu_alr.DropDownItems.Add(new ToolStripMenuItem(
                                a.AJTitle(),
                                RscCtrlr.GetABmp(a.actn.key),
                                mu_alrhndlr ) 
                                { Tag = a.title } );
                    if( !mu_alr.Visible )
                        mu_alr.Visible = true;
                }
            }
        }

        private void Clearmu_alr()
        {
            for(int i = mu_alr.DropDownItems.Count - 1; 0 <= i; i--)
            {
                mu_alr.DropDownItems[i].Click -= mu_alrhndlr;
                mu_alr.DropDownItems.RemoveAt(i);
            }
            mu_alr.Visible = false;
        }

        /// <summary>
        /// Lists running countdowns (Tag is the Timr) and then the alarms from CDAs.ActvJmp (Tag is
        /// the Alrm); mu_tsk_Click tells them apart by Tag type. One timestamp serves all alarm
        /// titles.
        /// </summary>
        private void Syncmu_tsk()
        {
            int i = 0;
            foreach(CDT t in CDTs.List)
            {
                if(mu_tskhndlr == null)
                    mu_tskhndlr = new EventHandler(mu_tsk_Click);
                mu_tsk.DropDownItems.Add(new ToolStripMenuItem(
                            t.title + " ( " + t.spnTostr + " )" ,
                            RscCtrlr.GetABmp( t.actn.key ) ,
                            mu_tskhndlr) 
                            { Tag = t.Timr } );
                i++;
            }
            DateTime n = DateTime.Now;
            foreach (Alrm a in CDAs.ActvJmp())
            {
                if (mu_tskhndlr == null)
                    mu_tskhndlr = new EventHandler(mu_tsk_Click);
                mu_tsk.DropDownItems.Add( new ToolStripMenuItem(
                                            a.TskTitle( n ),
                                            RscCtrlr.GetABmp( a.actn.key ),
                                            mu_tskhndlr ) 
                                            { Tag = a });
                i++;
            }
            mu_tsk.Visible = i > 0;
        }

        private void Clearmu_tsk()
        {
            for(int i = mu_tsk.DropDownItems.Count - 1; 0 <= i; i--)
            {
                mu_tsk.DropDownItems[i].Click -= mu_tskhndlr;
                mu_tsk.DropDownItems.RemoveAt(i);
            }
            mu_tsk.Visible = false;
        }


        /// <summary>
        /// Every launcher entry with ID 0 or more gets an item from MkMenu, with the whole Thmb as
        /// Tag.
        /// </summary>
        private void Syncmu_rhr()
        {
            foreach(Thmb t in C.Tmbs)
            {
                if(t.ID >= 0 )
                {
                    if(mu_rhrhndlr == null)
                        mu_rhrhndlr = new EventHandler(mu_rhr_Click);
                    mu_rhr.DropDownItems.Add(MkMenu(t));
                    if(!mu_rhr.Visible)
                        mu_rhr.Visible = true;
                }
            }
        }

        private void Clearmu_rhr()
        {
            for(int i = mu_rhr.DropDownItems.Count - 1; 0 <= i; i--)
            {
                mu_rhr.DropDownItems[i].Click -= mu_rhrhndlr;
                mu_rhr.DropDownItems.RemoveAt(i);
            }
            mu_rhr.Visible = false;
        }

        /// <summary>
        /// Picks the icon by ID: -1 a blank, 0 the action icon (with the playing mark while its
        /// sound plays), 1 to 3 settings, timer and alarm icons, any other the alarm or timer icon
        /// marked when that ID is active.
        /// </summary>
        private ToolStripMenuItem MkMenu(Thmb t)
        {
            Bitmap bmp;
            switch(t.ID)
            {
                case -1:
                    bmp = Resources.non;
                    break;
                case 0:
                    if(t.actn.Actn == AAction.sound && IsSndPlayng(t.title))
                    {
                        bmp = RscCtrlr.MkPico(RscCtrlr.GetABmp(t.actn.key));
                    }
                    else
                    {
                        bmp = RscCtrlr.GetABmp(t.actn.key);
                    }
                    break;
                case 1:
                    bmp = RscCtrlr.GetBmp( "cnf" );
                    break;
                case 2:
                    bmp = RscCtrlr.GetBmp( "tmr" );
                    break;
                case 3:
                    bmp = RscCtrlr.GetBmp( "alr" );
                    break;
                default:
                    if(t.isAlrm)
                    {
                        bmp = CDAs.IsActv(t.ID) ? RscCtrlr.MkPico(true, t.actn.key) : RscCtrlr.MkIcon(true ,t.actn.key);
                    }
                    else
                    {
                        bmp = CDTs.IsActv(t.ID) ? RscCtrlr.MkPico(false, t.actn.key) : RscCtrlr.MkIcon(false ,t.actn.key);
                    }
                    break;
            }
            return new ToolStripMenuItem(t.title
                                        , bmp
                                        , mu_rhrhndlr){ Tag = t };
        }


        /// <summary>
        /// Sets menu images by key prefix from the resource dictionary; if several keys share a
        /// prefix, the last one enumerated wins.
        /// </summary>
        private void BaseMenuSet()
        {
            foreach( KeyValuePair<string , Bitmap> kv in RscCtrlr.RscDic() )
            {

                if( kv.Key.StartsWith( "clr" ) )
                {
                    ClrMenu.Image = kv.Value;
                    mu_clr.Image = kv.Value;
                }
                if( kv.Key.StartsWith( "fscr" ) )
                    AVMenu.Image = kv.Value;

                if( kv.Key.StartsWith( "hid" ) )
                    VwMenu.Image = kv.Value;

                if( kv.Key.StartsWith( "mst" ) )
                   TopMstMenu.Image = kv.Value;

                if( kv.Key.StartsWith( "pin" ) )
                    PlceSvMenu.Image = kv.Value;

                if( kv.Key.StartsWith( "tchg" ) )
                    thmChngeMenu.Image = kv.Value;

                if( kv.Key.StartsWith( "vchg1" ) )
                    BCMenu.Image = kv.Value;

                if( kv.Key.StartsWith( "cls" ) )
                {
                    CloseMenu.Image = kv.Value;
                    mu_cls.Image = kv.Value;
                }
                if( kv.Key.StartsWith( "alr" ) )
                {
                    nAlrMenu.Image = kv.Value;
                    mu_Adalr.Image = kv.Value;
                }
                if( kv.Key.StartsWith( "tmr" ) )
                {
                    nTimtMenu.Image = kv.Value;
                    mu_Adtmr.Image = kv.Value;
                }
                if( kv.Key.StartsWith( "cnf" ) )
                {
                    CnfMenu.Image = kv.Value;
                    mu_cnf.Image = kv.Value;
                }
                if( kv.Key.StartsWith( "tbr" ) )
                    mu_tbr.Image = kv.Value;
                if( kv.Key.StartsWith( "stw" ) )
                    StwMenu.Image = kv.Value;
                if( kv.Key.StartsWith( "nactv" ) )
                    mu_main.Image = kv.Value;
                if( kv.Key.StartsWith( "hlp" ) )
                    mu_hlp.Image = kv.Value;
            }

        }

        #endregion
        /// <summary>
        /// In the tray launcher list, switches a sound entry's icon between playing and idle;
        /// entries with other IDs or actions keep theirs.
        /// </summary>
        private void TmbSync(string t , bool actv)
        {
            Thmb tb;
            foreach(ToolStripMenuItem m in mu_rhr.DropDownItems)
            {
                if(m.Text.Equals(t))
                {
                    tb = (Thmb)m.Tag;
                    if(tb.ID != 0 || tb.actn.Actn != AAction.sound)
                        continue;
                    m.Image = actv 
                            ? RscCtrlr.MkPico(RscCtrlr.GetABmp(tb.actn.key))
                            : RscCtrlr.GetABmp(tb.actn.key);
                }
            }
        }

        /// <summary>
        /// Clear is offered only while a notice is pending.
        /// </summary>
        private void ntfystrp_Opening(object s, CancelEventArgs e)
        {
            mu_clr.Visible = ils.Count > 0;
        }

        /// <summary>
        /// Left click reshows the pending balloon if one exists; otherwise it toggles the clock
        /// unless always visible. A shown clock is topmost, a hidden one keeps the saved setting.
        /// </summary>
        private void ntfy_MouseClick(object s,MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Right)
                return;

            if(!string.IsNullOrEmpty(nbtitle))
            {
                ntfy.ShowBalloonTip(60000, "ご指定のお時間です。：c7", nbtitle + "\r\n" + nbes, ToolTipIcon.Info );
                return;
            }
            else 
            {
                if(C.EvryView)
                    return;
                else
                {
                    Opacity = ( Opacity == 0 ) ? 1 : 0;
                    TopMost = Opacity == 1 || C.TopMst;
                }
            }
        }

        /// <summary>
        /// Clicking the balloon stops the title NtfyView stored.
        /// </summary>
        private void ntfy_BalloonTipClicked(object s,EventArgs e)
        {
            stop(nbtitle);
        }

        private void mu_tmr_Click(object s, EventArgs e)
        {
            startT((string)(( ToolStripMenuItem )s).Tag);
        }

        private void mu_alr_Click(object s, EventArgs e)
        {
            ChangeA((string)(( ToolStripMenuItem )s).Tag);    
        }

        /// <summary>
        /// Stops the chosen timer or alarm after confirmation when C.TskQ is set.
        /// </summary>
        private void mu_tsk_Click(object s, EventArgs e)
        {
            var t = ((ToolStripMenuItem)s).Tag;
            if(t is Timr P)
            {
                if(!C.TskQ || msgbx.okshow( P.title + "を停止します。" ,"タイマー停止確認" ))
                    stopT(P);
            }
            else if(t is Alrm r)
            {
                if(!C.TskQ || msgbx.okshow( r.title + "を停止します。\r\n＊繰り返しの停止は設定画面で行います。" ,"アラーム停止確認" ))
                    stopA(r);
            }
        }

        private void mu_rhr_Click(object s, EventArgs e)
        {
            ThmbRun((Thmb)((ToolStripMenuItem)s).Tag);
        }

        private void mu_cnf_Click(object sender, EventArgs e)
        {
            CnfSet();   
        }

        private void mu_Adtmr_Click(object sender, EventArgs e)
        {
            nTimr();   
        }

        private void mu_Adalr_Click(object sender, EventArgs e)
        {
            nAlrm();   
        }

        /// <summary>
        /// Toggles the clock and saves the always-visible flag to match: showing sets it, hiding
        /// clears it. Refresh comes first so the clock is current when it appears.
        /// </summary>
        private void mu_main_Click(object sender, EventArgs e)
        {
            CnfEVCng(Opacity == 0);
            if(Opacity == 0)
            {
                Refresh();
                Active();
            }
            else
            {
                DeActive();
            }
        }

        private void mu_tbr_Click(object sender, EventArgs e)
        {
            TskTryChange(false);
        }

        /// <summary>
        /// Opens the help page with the running version as a query parameter.
        /// </summary>
        private void mu_hlp_Click(object s, EventArgs e)
        {
            using(var p = new Process())
            {
                TActionNativeMethods.SetOpen(p, "http://products.example/C7?v="+Application.ProductVersion);
                p.Start();
            }
        }

        private void mu_cls_Click(object sender, EventArgs e)
        {
             CloseMC(sender, e);
        }

        #endregion

        #region 時間表示部分-----------------------
        /// <summary>
        /// Picks one of four layouts: view 2 (M2) or view 1 (M1), each either full screen (AVSet)
        /// or scaled to dpi (CnvDpi). Position, border and client size follow the layout, and the
        /// text brush is remade in the current ForeColor.
        /// </summary>
        private void ClockSet()
        {            
            me = (C.Bc) ? C.Av ? C.M2.AVSet() : C.M2.CnvDpi(dpi) 
                        : C.Av ? C.M1.AVSet() : C.M1.CnvDpi(dpi);
            Location = me.Main.Rct.Location;

            FormBorderStyle = me.Border ? FormBorderStyle.FixedSingle : FormBorderStyle.None;
            SetClientSizeCore( me.Main.Rct.Width , me.Main.Rct.Height );

            if(fb != null)
                fb.Dispose();
            fb = new SolidBrush( ForeColor );
            
        }


        /// <summary>
        /// Measures text with a temporary label's Graphics, so callers need no form instance.
        /// </summary>
        internal static SizeF GetSize( Font f , string str )
        {
            using(Label l = new Label())
            using(Graphics g = l.CreateGraphics())
                return g.MeasureString( str , f );
        }

        /// <summary>
        /// Draws in layers: a pending notice covers everything and ends the paint; otherwise
        /// background, action icons, the five date parts from Pd, lifelimit icon and message, the
        /// countdown if any, and last the mask on top.
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            if( ils.Count > 0 )
            {
                ils[ 0 ].Paint( g );
                return;
            }
            if( bgi != null )
                g.DrawImage( bgi , 0 , 0 );
            me.Icn.Paint( g , ref ims );
            me.Yvp.Paint( g , Pd , fb );
            me.Mvp.Paint( g , Pd , fb );
            me.Wvp.Paint( g , Pd , fb );
            me.Dvp.Paint( g , Pd , fb );
            me.Tvp.Paint( g , Pd , fb );
            if( linf != null )
            {
                me.LIcn.Paint( g , Lf.GetBmp( linf.Sid ) );
                me.LIvp.Paint( g , linf.Msg , fb );
            }
            if( !Ti.Equals( System.TimeSpan.MinValue ) )
                me.Cvp.Paint( g , Ti , fb );
            if( msk != null )
                g.DrawImage( msk , 0 , 0 );
        }

        /// <summary>
        /// Left empty so the background is not erased before OnPaint draws its own, which with
        /// double buffering avoids flicker.
        /// </summary>
        protected override void OnPaintBackground( PaintEventArgs e )
        {
        }

        /// <summary>
        /// Adds the alarm's icon only when the alarm asks for one.
        /// </summary>
        private void PvSet( Alrm a )
        {
            if( !a.MIcon )
                return;
            PvSet( RscCtrlr.MkIcon( true , a.actn.key ) , a.title );
        }

        private void PvSet( Timr t )
        {
            if( !t.MIcon )
                return;
            PvSet( RscCtrlr.MkIcon( false , t.actn.key ) , t.title );
        }

        /// <summary>
        /// Adds the icon under its title only once, then repaints, on the UI thread whichever
        /// thread calls.
        /// </summary>
        private void PvSet( Bitmap bmp , string ky )
        {
            Action D = new Action( () =>
            {
                if( ims.Images.Keys.IndexOf( ky ) < 0 )
                    ims.Images.Add( ky , bmp );
                Refresh();
            } );
            if( InvokeRequired )
                Invoke( D );
            else
                D();
        }

        /// <summary>
        /// Skips a notice whose title and end text equal a pending one. The first notice attaches
        /// click-to-stop when C.SClick is set, and taskbar mode updates the thumbnail view before
        /// the repaint.
        /// </summary>
        private void ilsAdd( string t , string es , int tmc , bool rea )
        {
            foreach( ILbl l in ils )
            {
                if( t.Equals( l.Title ) && es.Equals( l.EndSpan ) )
                    return;
            }
            if( C.SClick && ils.Count == 0 )
                Click += ils_Click;
            ils.Add( new ILbl( t , es , tmc , me , rea ) );
            if( !C.Ntfy )
                Tb.TmbVwClr();
            Refresh();
        }

        #endregion


        #region clock

        /// <summary>
        /// A tick at 10:14:59.950 is moved up by 50 ms to 10:15:00.000 so it counts as the new
        /// minute. Each alarm due then runs its action with colour 0 and is scheduled for ending
        /// before the display updates and the clock re-arms.
        /// </summary>
        private void clock_tick(object s,ElapsedEventArgs e)
        {
            DateTime cc = e.SignalTime, sc = (cc.Second == 59 && cc.Millisecond > 900) ? e.SignalTime.AddMilliseconds(1000 - e.SignalTime.Millisecond) : e.SignalTime;
                
            foreach(Alrm a in CDAs.JustInTime( sc ) )
            {
                TAction( a.title , a.actn , a.EndStr() , 0 , a.ArType == Atype.ehour );
                
                Alr_ehJob( a );
            }
            clock_TickJob( sc );

            clock_Start();
        }

        /// <summary>
        /// Stores the tick time for painting, then on the UI thread refreshes the taskbar,
        /// lifelimit, hourly menus and theme, and the icon.
        /// </summary>
        private void clock_TickJob(DateTime n)
        {
            Pd = n;

            Invoke( new Action( () =>
            {
            
                if(!C.Ntfy && !EditMode )
                    Tb.Reset(this,EditMode);
                if( Lf.Actv == true )
                          clock_TickProgrss( n );

                // On the hour menus are rebuilt, and with C.Rndm a random theme is applied.
                if(n.Minute == 0)
                {
                    if(C.Ntfy)
                        MenuReMake( EditMode );
                    else
                        jmp.ReMake( EditMode );

                    if (C.Rndm)
                        TmSet(ThemePark.GetR());
                }

                IconSet( n );
                Refresh();
            } ) );
        }

        /// <summary>
        /// Aims at the next minute boundary: at 12:00:45.300 the interval is 60000 - 45000 - 300 =
        /// 14700 ms.
        /// </summary>
        private void clock_Start()
        {

            clock.Stop();
            DateTime c = DateTime.Now;
            int i = 60000 - c.Second * 1000 - c.Millisecond;
            // At 10:14:59.900 the 100 ms left becomes 200 ms, so the tick lands at 10:15:00.100,
            // past the boundary instead of just before it.
            if(i < 200)
                i = 200;
            clock.Interval = i;
            clock.Start();

        }
        /// <summary>
        /// Switches to the icon for n, then destroys the old one. The title shows the lifelimit
        /// message if there is one, else the formatted time; the tray copies both unless an overlay
        /// is showing.
        /// </summary>
        private void IconSet(DateTime n)
        {
                        
            Icon oldicon = Icon;
            Icon = c7i[n];

            Text = ((linf != null && !string.IsNullOrEmpty(linf.Msg)) ? linf.Msg : n.ToString( me.Main.frmt ));

            if(C.Ntfy && !ovrlay)
            {
                ntfy.Icon = Icon;
                ntfy.Text = this.Text;
            }

            if(oldicon != null)
            {
                RscCtrlr.DestIcon(oldicon);
                oldicon = null;
            }
            
        }

        /// <summary>
        /// Ends the pending hourly alarm: stops its title if still set, then detaches and disposes
        /// the timer in every case. Alr_ehJob also calls it with no arguments when a newer hourly
        /// alarm replaces it.
        /// </summary>
        private void Alr_ehStop(object s = null,ElapsedEventArgs e = null)
        {
            if(alr_ehtmr == null)
                return;
            
            Action ests = null;
            try
            {
                if(!string.IsNullOrEmpty(alr_ehtitle))
                {
                    if(InvokeRequired == true)
                    {
                        if(ests == null)
                            ests = new Action( () =>
                            {
                                stopA( alr_ehtitle );
                            } );
                        Invoke( ests );
                    }
                    else
                    {
                        stopA(alr_ehtitle);
                    }
                }
            }
            finally
            {
                alr_ehtitle = null;
                alr_ehtmr.Elapsed -= alr_ehhndlr;
                alr_ehtmr.Dispose();
                alr_ehtmr = null;
            }
            
        }

        /// <summary>
        /// Hourly alarms get an end timer of C.dspan seconds (30 gives 30000 ms), replacing any
        /// pending one after stopping it; other alarms go to Alr_hidJob.
        /// </summary>
        private void Alr_ehJob(Alrm a)
        {
            if( a.ArType != Atype.ehour )
            {
                Alr_hidJob( a );
                return;
            }
            if( alr_ehhndlr == null )
                    alr_ehhndlr = Alr_ehStop;

            if(alr_ehtmr != null)
            {
                alr_ehtmr.Stop();
                Alr_ehStop();
            }
            alr_ehtitle = a.title;
            
            alr_ehtmr = new Timer()
            {
                AutoReset = false,
                Interval = C.dspan * 1000,
                SynchronizingObject = this
            };
            alr_ehtmr.Elapsed += alr_ehhndlr;
            alr_ehtmr.Start();
        }

        /// <summary>
        /// Alarms that are neither sound nor Infostat are stopped right after their action ran;
        /// sound alarms wait for playback end or the user.
        /// </summary>
        private void Alr_hidJob(Alrm a)
        {
            if( a.actn.Actn == AAction.sound || a.Infostat )
                return;
            if( InvokeRequired == true )
            {
                Invoke( new Action( () => stopA( a ) ) );
                return;
            }
            stopA( a );
        }


        /// <summary>
        /// Lifelimit info 処理
        /// </summary>
        /// <param name="n">実行時刻</param>
        private void clock_TickProgrss(DateTime n)
        {
            // A result sets ori, so dialogs do not replace the lifelimit overlay; the overlay
            // itself is shown unless an action overlay is in its five seconds.
            linf = Lf.GetLLI( n );

            // Lets pending window messages run before the overlay and mask work.
            Application.DoEvents();

            if(linf != null)
            {
                ori = true;
                if(otimer == null || !otimer.Enabled)
                {
                    SetOverlay(Lf.GetHIcn(linf.Sid), linf.Msg);
                    
                    if(linf.vShw)
                        TActionNativeMethods.FlashWindow(Handle, true);
                }
            }
            else
            {
                // Clears only when leaving a lifelimit state, and only if no action overlay is
                // showing.
                if(ori)
                {
                    ori = false;
                    if(otimer == null || !otimer.Enabled)
                        ClearOverlay();
                }
            }
            //Lifelimitでmaskを使用するかにあわせて切り替え。
            if(Lf.msk && Lf.Dend < n) 
            {
                // Built once and kept while the condition holds; any other minute drops it.
                if(msk == null)
                    msk = me.Mkmsk(Lf.flwr ? Resources.flr : Resources.msk);
                    
            }
            else
                msk = null;
        }

        #endregion clock


        #region 各メソッド
        /// <summary>
        /// Countdown completion: runs the timer's action with its thumbnail colour. Hidden
        /// non-sound timers are stopped at once; hidden sound timers end through the play-end
        /// notification.
        /// </summary>
        private void CDT_Suc(CDT s)
        {
            TAction( s.title , s.actn , s.EndStr , s.Thmb );
            if( s.actn.Actn == AAction.sound || !s.actn.hide )
                return;
            stopT( s.Timr );
        }

        // ロングメッセージ処理部
        private void TAction(string t , EAction a , string es , int tmc , bool eh = false)
        {

            // Runs on the UI thread. Each kind runs its action and, unless hidden, adds a notice
            // and draws attention. A missing program path warns and always adds a notice;
            // shutdown, logoff, reboot and sleep add none.
            Invoke( new Action( () =>
            {

                switch (a.Actn)
                {
                    default:
                        break;
                    case AAction.sound:
                        if( !a.hide )
                        {
                            MKInfo( t , es , tmc , AAction.sound );
                            AFlush();
                        }
                        // Sound plays even when hidden; SundPly tracks hidden plays for automatic
                        // stop.
                        SundPly( t, a ,eh);
                        break;
                    case AAction.nTsk:
                        // Web addresses are passed on directly; other paths must exist as files.
                        if(a.APas.StartsWith("http") ||File.Exists(a.APas)) {
                            using(var p = new Process())
                            {
                                TActionNativeMethods.SetOpen(p, a.APas);
                                p.Start();
                            }

                            if( !a.hide )
                            {
                                MKInfo( t , es , tmc , a.Actn );
                                AFlush();
                            }
                        }
                        else
                        {
                            msgbx.wshow( "[ " + t + " ]の指定時刻になりましたが、パス [ " + a.APas + " ]は見つかりません。よって起動できませんでした。" , "c7 アプリ起動失敗" );

                            MKInfo( t , es , tmc , AAction.sound );
                            AFlush();
                        }
                        break;
                    case AAction.http:
                        using(var p = new Process())
                        {
                            TActionNativeMethods.SetOpen(p, a.APas);
                            p.Start();
                        }

                        if( !a.hide )
                        {
                            MKInfo( t , es , tmc , a.Actn );
                            AFlush();
                        }

                        break;
                    case AAction.wol:
                        WOL( a );
                        if( !a.hide )
                        {
                            MKInfo( t , es , tmc , a.Actn );
                            AFlush();
                        }
                        break;
                    case AAction.cmd:
                        CMD( a );
                        if( !a.hide )
                        {
                            MKInfo( t , es , tmc , a.Actn);
                            AFlush();
                        }
                        break;
                    case AAction.shDwn:
                        TActionNativeMethods.AdjustToken();
                        TActionNativeMethods.ExitWindowsEx(TActionNativeMethods.ExitWindows.EWX_POWEROFF, 0);
                        break;
                    case AAction.lgoff:
                        TActionNativeMethods.AdjustToken();
                        TActionNativeMethods.ExitWindowsEx(TActionNativeMethods.ExitWindows.EWX_LOGOFF, 0);
                        break;
                    case AAction.rboot:
                        TActionNativeMethods.AdjustToken();
                        TActionNativeMethods.ExitWindowsEx(TActionNativeMethods.ExitWindows.EWX_REBOOT, 0);
                        break;
                    case AAction.sleep:
                        Application.SetSuspendState(System.Windows.Forms.PowerState.Suspend, false, false );
                        break;
                    case AAction.Moff:
                        if( !a.hide )
                        {
                            MKInfo( t , es , tmc , AAction.sound );
                            AFlush();
                        }

                        // SC_MONITORPOWER with 2 turns the display off; the notice is added before
                        // that.
                        TActionNativeMethods.SendMessage(Handle, WSNativeMethods.WM_SYSCOMMAND, ( IntPtr )WSNativeMethods.SC_MONITORPOWER, (IntPtr)2);
                        break;

                }
            } ) );
            
        }

        /// <summary>
        /// Collects stderr lines; an empty or null line then shows the collected text, if any,
        /// once.
        /// </summary>
        private void CMD_Erred(Object s, DataReceivedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Data))
            {
                cErr += (string.IsNullOrEmpty(cErr) ? "" : "\r\n") + e.Data;
            }
            else
            {
                if (string.IsNullOrEmpty(cErr))
                    return;
                var p = s as Process;
                // Arguments start with "/c ", so Substring(3) gives the command as entered.
                msgbx.wshow("コマンド「" + p.StartInfo.Arguments.Substring(3) + "」でエラーが発生しました。\r\n\r\n" + cErr, "c7:コマンド実行でエラーが発生しました。");
            }
        }

        // 指定プログラム起動(コマンドプロンプト経由)
        private bool CMD(EAction a)
        {
            // Runs the text through the interpreter named by ComSpec without a window; only stderr
            // is read, asynchronously, into cErr. Returns true once started, false after showing a
            // start error.
            try
            {
                // Not disposed: Mono's Process.Dispose ends the asynchronous error read, which the
                // .NET Framework keeps going after Close.
                Process p = new Process();
                {
                    cErr = null;
                    p.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;

                    p.StartInfo.RedirectStandardError = true;
                    p.ErrorDataReceived += new DataReceivedEventHandler(CMD_Erred);
                    p.StartInfo.Arguments = "/c " + a.APas;
                    p.Start();
                    p.BeginErrorReadLine();
                    return true;
                }
            }
            catch(Exception ex)
            {
                msgbx.eshow( "コマンド実行時にエラーが発生しました。" , "コマンド失敗" , ex );
                return false;
            }
        }

        // WOL
        private bool WOL(EAction a)
        {
            // Expects exactly one '|'; the part after it goes to SendMagic. Other forms warn and
            // return false.
            string[] r;

            r = a.APas.Split('|');
            if(r.Length == 2)
            {
                TActionNativeMethods.SendMagic(r[1]);
                return true;
            }
            msgbx.wshow("書式「コンピュータ名|macアドレス」で記述されていません。マジックパケットの送信に失敗しました。","リモート起動失敗");
            return false;
        }


        /// <summary>
        /// Finds the first timer, then the first alarm, titled t; null, empty or unknown titles do
        /// nothing.
        /// </summary>
        private void REAction(string t)
        {
            if(string.IsNullOrEmpty(t))
                return;
            foreach(Timr vt in C.Timrs)
            {
                if(vt.title.Equals(t)) {
                    REAction(vt.actn);
                    return;
                }
            }
            foreach(Alrm va in C.Alrms)
            {
                if(va.title.Equals(t)) {
                    REAction(va.actn);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs the action again without adding a notice; sound, power and other kinds are not
        /// repeated.
        /// </summary>
        private void REAction(EAction a)
        {
            switch (a.Actn)
            {
                case AAction.cmd:
                    CMD(a);
                    break;
                case AAction.http:
                    using(Process p = new Process())
                    {
                        TActionNativeMethods.SetOpen(p, a.APas);
                        p.Start();
                    }
                    break;
                case AAction.nTsk:
                    if(a.APas.StartsWith("http") || File.Exists(a.APas)) {
                        using(Process p = new Process())
                        {
                            TActionNativeMethods.SetOpen(p, a.APas);
                            p.Start();
                        }
                    }
                    else
                    {
                        msgbx.wshow( "パス [ " + a.APas + " ]は見つかりません。よって起動できませんでした。" , "c7 アプリ起動失敗" );
                    }
                    break;
                case AAction.wol:
                    WOL(a);
                    break;
            }

        }

        /// <summary>
        /// With balloon notices in tray mode, shows the balloon; otherwise brings the clock forward
        /// as topmost and flashes it.
        /// </summary>
        private void AFlush()
        {
            if(C.Ntfy && C.ActnNtfy)
                NtfyView();
            else
            {
                TopMost = true;
                Active();
                TActionNativeMethods.FlashWindow(Handle, true);
            }
        }

        /// <summary>
        /// REA is true for command, web, program and wake-on-LAN actions, the kinds REAction can
        /// repeat.
        /// </summary>
        private void MKInfo(string t, string es, int tmc, AAction a = AAction.sound)
        {
            ilsAdd(t, es, tmc, a == AAction.cmd || a == AAction.http || a == AAction.nTsk || a == AAction.wol);   
        }

        /// <summary>
        /// Waits 200 ms before polling; this timer has no SynchronizingObject, so SplyElps marshals
        /// its work to the UI thread.
        /// </summary>
        private void SplyEnd()
        {
            if(SplyHndlr == null)
                SplyHndlr = new ElapsedEventHandler( SplyElps );
            Timer T = new Timer(200) { AutoReset = false };
            T.Elapsed += SplyHndlr;
            T.Start();
        }

        private void SplyElps(object s , ElapsedEventArgs e )
        {
            Timer T = ( Timer )s;
            T.Stop();
            T.Elapsed -= SplyHndlr;
            T.Dispose();
            Action a = new Action( () =>
            {
                // Runs backwards because matched titles are removed during the loop.
                for(int i = plysnds.Count - 1; 0 <= i ; --i)
                {
                    if( IsSndStoped( plysnds[ i ] ) )
                    {
                        stop( plysnds[ i ] );
                        plysnds.RemoveAt( i );
                    }
                }
            }
                                );
            if( InvokeRequired )
                Invoke( a );
            else
                a.Invoke();
        }
        /// <summary>
        /// Each title gets its own quoted MCI alias, so a title Tea gives "c7_Tea". The alias is
        /// stopped and closed first so a replay starts fresh; a missing file falls back to
        /// c7Sound.mp3 in C.Lps. Looping sounds repeat; hidden non-hourly ones notify the window
        /// when done.
        /// </summary>
        private void SundPly(string t, EAction a, bool eh)
        {
            String alias = "\"c7_" + t + "\"";
            TActionNativeMethods.mciSndCmd("stop " + alias);
            TActionNativeMethods.mciSndCmd("close " + alias);
            if(File.Exists(a.APas))
                TActionNativeMethods.mciSndCmd("open " + "\"" + a.APas + "\"" + " alias " + alias);
            else
                TActionNativeMethods.mciSndCmd("open " + "\"" + Path.Combine( C.Lps , "c7Sound.mp3" ) + "\"" + " alias " + alias);

            TActionNativeMethods.mciSndCmd("setaudio " + alias + " volume to " + a.volme.ToString());

            if(a.loop)
                TActionNativeMethods.mciSndCmd("play " + alias + " repeat");
            else
            {
                if(a.hide && !eh)
                {
                    plysnds.Add(t);
                    TActionNativeMethods.mciSndCmd("play " + alias + " notify",Handle);
                    
                }
                else
                    TActionNativeMethods.mciSndCmd("play " + alias);
            }
        }

        /// <summary>
        /// True when the alias's MCI status text is exactly "stopped".
        /// </summary>
        private static bool IsSndStoped(string t)
        {
            return TActionNativeMethods.mciGetStat( "\"c7_" + t + "\"" ).Equals( "stopped" );
        }

        private static bool IsSndPlayng(string t)
        {
            return TActionNativeMethods.mciGetStat( "\"c7_" + t + "\"" ).Equals( "playing" );
        }
        
        /// <summary>
        /// Stops and closes the title's alias, releasing the file.
        /// </summary>
        private static void SundStp(string t)
        {
            TActionNativeMethods.mciSndCmd("stop " + "\"c7_" + t + "\"");
            TActionNativeMethods.mciSndCmd("close " + "\"c7_" + t + "\"");
        }

        #endregion

        #region ils
        // 表示情報管理クラス
        private class ILbl : IDisposable
        {
            /// <summary>
            /// Whole-window notice image, rendered once in the constructor and drawn by Paint;
            /// Dispose releases it.
            /// </summary>
            private Bitmap bgi;

            internal string Title // タイトル
            {
                get;
                set;
            }
            internal string EndSpan // 終了通知時刻 
            {
                get;
                set;
            }

            /// <summary>
            /// Whether REActnMENU may re-run this notice's action.
            /// </summary>
            internal bool REA
            {
                get;
                private set;
            }
            internal void Paint(Graphics g)
            {
                g.DrawImage( bgi , 0 , 0 );
            }

            /// <summary>
            /// Renders the notice once: the colour's background is cropped by GetOCRct to fill the
            /// window, and title and end text are drawn on two lines with the matching brush.
            /// </summary>
            internal ILbl( string t , string es , int tmc , MainEdit m , bool rea )
            {
                Title = t;
                EndSpan = es;
                REA = rea;

                bgi = new Bitmap( m.Main.Rct.Width , m.Main.Rct.Height );
                using( Graphics g = Graphics.FromImage( bgi ) )
                using( Bitmap b = Tmset( tmc ) )
                using( Brush tb = Brset( tmc ) )
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    RectangleF r = new RectangleF( 0 , 0 , bgi.Width , bgi.Height );
                    RectangleF s = MainEdit.GetOCRct( r , new RectangleF( 0 , 0 , b.Width , b.Height ) );
                    g.DrawImage( b , r , s , GraphicsUnit.Pixel );

                    m.Ivp.Paint( g , t + "\n" + es , tb );
                }
            }

            /// <summary>
            /// Background per colour index 1, 2 and 3; any other index, such as 0, uses bgi_r.
            /// </summary>
            private static Bitmap Tmset(int tm)
            {
                switch(tm)
                {
                    case 1:
                        return Resources.bgi_b;
                    case 2:
                        return Resources.bgi_g;
                    case 3:
                        return Resources.bgi_y;
                }
                return Resources.bgi_r;
            }

            private static Brush Brset( int tm )
            {
                return new SolidBrush( cset( tm ) );
            }

            /// <summary>
            /// Text colour per index, paired with Tmset; any other index uses MistyRose.
            /// </summary>
            private static Color cset(int tm)
            {
                switch(tm)
                {
                    case 1:
                        return Color.AliceBlue;
                    case 2:
                        return Color.LightYellow;
                    case 3:
                        return Color.LemonChiffon;                    
                }
                return Color.MistyRose;
            }

            public void Dispose()
            {
                bgi.Dispose();
            }
        }
        #endregion
    }
}
