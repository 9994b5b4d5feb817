/*
 * Lets the user pick one action (sound, app launch, web page, wake-on-LAN, power actions, screen
 * off or command) and edit its parameter text, loop flag, volume and hide flag. Callers load it
 * with Clear or SetActn, validate it with Check and read it back with Get as an EAction. Changing
 * the combo lays out the controls through Vchg and fills default text through defset, using the
 * values remembered by the last load. The preview button runs the chosen action at once. Sound
 * preview plays through an MCI device under the alias c7Pvw, and the preview button's tooltip text
 * serves as the playing flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace c7 { 
   /// <summary>
   /// アクションのインフォ
   /// </summary>
   class ActnPnl: UserControl { 

      IContainer components;
      TrackBar VTbr;
      CheckBox vHidCbx;
      Button ActnBtn;
      TextBox ActnTbx;
      ToolTip tips;
      CheckBox loopCbx;
      ActionCombo acmb;
      Button btn_pre;
      Label label1;

      /// <summary>
      /// Remembered from the last Clear or SetActn; defset restores defAtxt only when the combo
      /// returns to defActn.
      /// </summary>
      AAction defActn;
      /// <summary>
      /// dv and dlp are set only by Clear and supply the volume and loop flag when defset resets
      /// the sound action.
      /// </summary>
      int dv;
      Boolean dlp;

      /// <summary>
      /// シャットダウンの有無
      /// </summary>
      internal Boolean Lnch { set; get; }

      /// <summary>
      /// Sound path from the last Clear, restored by defset for the sound action.
      /// </summary>
      string defsps = "";
      string defAtxt = "";

      public ActnPnl() { 
         InitializeComponent(); 
      } 

      #region デザイナ
      protected override void Dispose(bool disposing) {
         if (disposing && components != null) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      void InitializeComponent() {
         components = new Container();
         VTbr = new TrackBar();
         vHidCbx = new CheckBox();
         ActnBtn = new Button();
         ActnTbx = new TextBox();
         tips = new ToolTip(components);
         loopCbx = new CheckBox();
         btn_pre = new Button();
         label1 = new Label();
         acmb = new ActionCombo();
         ((ISupportInitialize)(VTbr)).BeginInit();
         SuspendLayout();
         // 
         // VTbr
         // 
         VTbr.AutoSize = false;
         VTbr.BackColor = Color.White;
         VTbr.LargeChange = 20;
         VTbr.Location = new Point(102, 54);
         VTbr.Maximum = 1000;
         VTbr.Name = "VTbr";
         VTbr.Size = new Size(87, 23);
         VTbr.TabIndex = 11;
         VTbr.TickStyle = TickStyle.None;
         tips.SetToolTip(VTbr, "音量");
         VTbr.Value = 100;
         VTbr.Visible = false;
         VTbr.Scroll += new EventHandler(VTbr_Scroll);
         // 
         // vHidCbx
         // 
         vHidCbx.Appearance = Appearance.Button;
         vHidCbx.BackgroundImage = Properties.Resources.info;
         vHidCbx.BackgroundImageLayout = ImageLayout.Stretch;
         vHidCbx.FlatAppearance.BorderSize = 0;
         vHidCbx.FlatAppearance.CheckedBackColor = Color.Transparent;
         vHidCbx.FlatStyle = FlatStyle.Flat;
         vHidCbx.Location = new Point(7, 57);
         vHidCbx.Name = "vHidCbx";
         vHidCbx.Size = new Size(16, 16);
         vHidCbx.TabIndex = 13;
         vHidCbx.TabStop = false;
         tips.SetToolTip(vHidCbx, "通知");
         vHidCbx.UseVisualStyleBackColor = true;
         vHidCbx.Visible = false;
         vHidCbx.CheckedChanged += new EventHandler(vHideCbx_CheckedChanged);
         // 
         // ActnBtn
         // 
         ActnBtn.BackgroundImage = Properties.Resources.br;
         ActnBtn.BackgroundImageLayout = ImageLayout.Stretch;
         ActnBtn.FlatAppearance.BorderSize = 0;
         ActnBtn.FlatStyle = FlatStyle.Flat;
         ActnBtn.Location = new Point(185, 31);
         ActnBtn.Name = "ActnBtn";
         ActnBtn.Size = new Size(20, 20);
         ActnBtn.TabIndex = 9;
         tips.SetToolTip(ActnBtn, "ファイル参照");
         ActnBtn.UseVisualStyleBackColor = true;
         ActnBtn.Visible = false;
         ActnBtn.Click += new EventHandler(ActnBtn_Click);
         // 
         // ActnTbx
         // 
         ActnTbx.ImeMode = ImeMode.On;
         ActnTbx.Location = new Point(3, 30);
         ActnTbx.Name = "ActnTbx";
         ActnTbx.Size = new Size(178, 23);
         ActnTbx.TabIndex = 14;
         ActnTbx.TabStop = false;
         tips.SetToolTip(ActnTbx, "ファイルパス");
         ActnTbx.Visible = false;
         ActnTbx.TextChanged += new EventHandler(ActnTbx_TextChanged);
         // 
         // loopCbx
         // 
         loopCbx.Appearance = Appearance.Button;
         loopCbx.BackgroundImage = Properties.Resources.loop;
         loopCbx.BackgroundImageLayout = ImageLayout.Stretch;
         loopCbx.Checked = true;
         loopCbx.CheckState = CheckState.Checked;
         loopCbx.FlatAppearance.BorderSize = 0;
         loopCbx.FlatAppearance.CheckedBackColor = Color.Transparent;
         loopCbx.FlatStyle = FlatStyle.Flat;
         loopCbx.Location = new Point(75, 57);
         loopCbx.Margin = new Padding(0);
         loopCbx.Name = "loopCbx";
         loopCbx.Size = new Size(16, 16);
         loopCbx.TabIndex = 10;
         tips.SetToolTip(loopCbx, "ループ");
         loopCbx.UseVisualStyleBackColor = true;
         loopCbx.Visible = false;
         loopCbx.CheckedChanged += new EventHandler(loopCbx_CheckedChanged);
         // 
         // btn_pre
         // 
         btn_pre.BackgroundImage = Properties.Resources.ply;
         btn_pre.BackgroundImageLayout = ImageLayout.Stretch;
         btn_pre.FlatAppearance.BorderSize = 0;
         btn_pre.FlatStyle = FlatStyle.Flat;
         btn_pre.Location = new Point(187, 56);
         btn_pre.Name = "btn_pre";
         btn_pre.Size = new Size(16, 16);
         btn_pre.TabIndex = 25;
         tips.SetToolTip(btn_pre, "お試しボタン");
         btn_pre.UseVisualStyleBackColor = true;
         btn_pre.Visible = false;
         btn_pre.Click += new EventHandler(btn_pre_Click);
         // 
         // label1
         // 
         label1.AutoSize = true;
         label1.Location = new Point(1, 6);
         label1.Name = "label1";
         label1.Size = new Size(49, 15);
         label1.TabIndex = 26;
         label1.Text = "アクション";
         // 
         // acmb
         // 
         acmb.Actn = AAction.sound;
         acmb.DrawMode = DrawMode.OwnerDrawFixed;
         acmb.DropDownStyle = ComboBoxStyle.DropDownList;
         acmb.FormattingEnabled = true;
         acmb.ItemHeight = 20;
         acmb.Items.AddRange(new object[] {
            "サウンド再生",
            "アプリ起動",
            "Web表示",
            "リモート起動",
            "シャットダウン",
            "ログオフ",
            "再起動",
            "スリープ",
            "画面オフ",
            "コマンド実行"});
         acmb.Location = new Point(51, 2);
         acmb.Name = "acmb";
         acmb.Size = new Size(156, 26);
         acmb.TabIndex = 24;
         acmb.SelectedIndexChanged += new EventHandler(acmb_SelectedIndexChanged);
         // 
         // ActnPnl
         // 
         AutoScaleDimensions = new SizeF(96F, 96F);
         AutoScaleMode = AutoScaleMode.Dpi;
         BackColor = Color.Transparent;
         Controls.Add(btn_pre);
         Controls.Add(label1);
         Controls.Add(acmb);
         Controls.Add(loopCbx);
         Controls.Add(VTbr);
         Controls.Add(vHidCbx);
         Controls.Add(ActnBtn);
         Controls.Add(ActnTbx);
         Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
         Margin = new Padding(0);
         Name = "ActnPnl";
         Size = new Size(208, 77);
         ((ISupportInitialize)(VTbr)).EndInit();
         ResumeLayout(false);
         PerformLayout();
      }
      #endregion
       
      /// <summary>
      /// (si)音声再生設定
      /// </summary>
	   internal void Clear(Boolean lp, string f, int v) {
         // Sound setup: the hide flag starts cleared and the path stays visible in the text box.
         Clear(lp, f, v, AAction.sound, false); 
      }

      /// <summary>
      /// (si)終了アクション用入力クリア
      /// </summary>
      internal void Clear(Boolean lp, string f ,int v, Boolean lnch) {
         // Lnch is stored before the shared overload runs, so any Vchg call during the combo
         // change leaves the hide checkbox's visibility alone; Get also forces hide to true.
         Lnch = lnch;
         Clear(lp, f, v, AAction.nTsk, true);
      }

      void Clear(Boolean lp, string f, int v, AAction a, Boolean hid) { 

         // Any running preview is stopped first, so a reload does not leave the old sound playing
         // with a stale button state.
         Pstp();
         defAtxt = "";
         defActn = a;
         defsps = f;
         dlp = lp;
         dv = v;
         acmb.Actn = a;
         loopCbx.Checked = lp;
         vHidCbx.Checked = hid;
         VTbr.Value = v;
         // For non-sound actions the box is emptied, while f is still kept in defsps as the sound
         // default.
         ActnTbx.Text = a == AAction.sound ? f : "";
      }

      internal void SetActn(EAction a) {

         // The stored values are assigned after acmb.Actn, so any defaults the action-change
         // handler writes through Vchg and defset are replaced by the EAction's own fields.
         Pstp();
         defActn = a.Actn;
         // Kept as defAtxt so defset can bring this text back when the user switches away and
         // returns to the same action.
         defAtxt = a.APas;
         acmb.Actn = a.Actn;
         loopCbx.Checked = a.loop;
         vHidCbx.Checked = a.hide;
         ActnTbx.Text = a.APas;
         VTbr.Value = a.volme;
      }

       /// <summary>
       /// 入力チェック
       /// </summary>
       internal Boolean Check() {

         // Each case stops at its first failed rule, and a null error at the end means the input
         // passed. Actions without a case, such as shutdown or sleep, pass without checks.
         String error = null;

         switch (acmb.Actn) {

            case AAction.sound:
               // Looping is refused for .wav and .mid paths, compared case-insensitively;
               // ActnTbx_TextChanged unchecks loop for these, so this catches loop being checked
               // again afterwards.
               if(loopCbx.Checked) {
                  if (ActnTbx.Text.EndsWith(".wav", StringComparison.CurrentCultureIgnoreCase) || ActnTbx.Text.EndsWith(".mid", StringComparison.CurrentCultureIgnoreCase)) {
                     error = "拡張子が「wav」「mid」のファイルはループ再生が出来ません。ループを解除してください。";
                     break;
                  }
               }
               break;

            case AAction.nTsk:
               if (String.IsNullOrEmpty(ActnTbx.Text)) { 
                  error = "ファイルを指定して下さい。";
                  ActnTbx.Focus();
                  ActnTbx.SelectAll();
                  break;
               }
               // Tested before File.Exists so a URL gets the message pointing to the web action.
               if (ActnTbx.Text.StartsWith("http")) {
                  error = "URLが指定されました。Web表示を選択するか入力し直しでください。";
                  ActnTbx.Focus();
                  break;
               }
               // File.Exists is false for a directory, so only a file path passes.
               if (File.Exists(ActnTbx.Text) == false) {
                  error = "ファイルが見つかりません。パスをご確認ください。";
                  ActnTbx.Focus();
                  break;
               }
               break;

            case AAction.http:
               if (String.IsNullOrEmpty(ActnTbx.Text) || !ActnTbx.Text.StartsWith("http")) { 
                  error = "httpで始まるURLを指定して下さい。";
                  ActnTbx.Focus();
                  break;
               }
              
               // A bare scheme prefix, which defset inserts as the default, counts as no URL.
               if(ActnTbx.Text.Equals("http://") || ActnTbx.Text.Equals("https://")) {
                  error = "URLを指定してください。"; 
                  ActnTbx.Focus();
                  break;
               }
               break;

            case AAction.wol:
               if (String.IsNullOrEmpty(ActnTbx.Text)) {
                  error = "「コンピュータ名|macアドレス」で記述しMACアドレスは'-'区切りで指定して下さい。";
                  ActnTbx.Focus();
                  break;
               }
               if (ActnTbx.Text.StartsWith("http")) {
                  error = "URLが指定されました。Web表示を選択するか入力し直しでください。";
                  ActnTbx.Focus();
                  break;
               }
               // UNC and drive paths are caught before the MAC parse so the message can point to
               // the app-launch action.
               if (ActnTbx.Text.StartsWith(@"\\")) {
                  error = "ネットワークパスが指定されました。アプリ起動を選択するか入力し直しでください。";
                  ActnTbx.Focus();
                  break;
               }
               if (ActnTbx.Text.Contains(":\\")) {
                  error = "パスが指定されました。アプリ起動を選択するか入力し直しでください。";
                  ActnTbx.Focus();
                  break;
               }
               // Ismac returns an empty string for a valid entry, otherwise the message to show.
               error = Ismac(ActnTbx.Text);
               if (string.IsNullOrEmpty(error) == false) {
                  ActnTbx.Focus();
                  break;
               }
               break;

            case AAction.cmd:
               if (String.IsNullOrEmpty(ActnTbx.Text)) {
                  error = "コマンドを指定して下さい。";
                  ActnTbx.Focus();
                  ActnTbx.SelectAll();
                  break;
               }
               break;
         }

         if (string.IsNullOrEmpty(error))
            return true;

         // The message is shown here; the caller only sees false.
         msgbx.wshow(error, "c7 入力誤りを発見");
         return false;

      }

      /// <summary>
      /// Validates "computer name|MAC". For example "PC1|00-11-22-33-44-55" splits into two
      /// non-empty parts, parses and yields an empty string, while "PC1" or "a|b|c" fail the length
      /// check. If the parse throws, the exception text becomes the returned message.
      /// </summary>
      static string Ismac(string aps) {

         string[] mac = aps.Split('|');
         if (mac.Length != 2)
            return "コンピュータ名|macアドレス(-区切り)で記述してください。";
         if (string.IsNullOrEmpty(mac[0]))
            return "コンピュータ名を指定してください。";
         if (string.IsNullOrEmpty(mac[1]))
            return "macアドレスを\"-\"区切りで指定してください。";

         try {
            var b = PhysicalAddress.Parse(mac[1]);
            if (b != PhysicalAddress.None)
               return "";

            return "macアドレスへの変換に失敗しました。値が正しいか確認願います。";
         } catch (Exception x) {
            return x.ToString();
         }
      }

      /// <summary>
      /// hide is true whenever Lnch is set, whatever the checkbox shows.
      /// </summary>
      internal EAction Get() {

         return new EAction() {

            Actn = acmb.Actn, 
            loop = loopCbx.Checked,
            hide = Lnch || vHidCbx.Checked,
            APas = ActnTbx.Text, 
            volme = VTbr.Value
         };
      }


      /// <summary>
      /// jsのみ意味がある
      /// </summary>
      internal void PvStop() {
         Pstp();
      }

      /// <summary>
      /// jsのみ意味がある
      /// </summary>
      internal void PvRset() {
         Prst();
      }

      /// <summary>
      /// (is)画面案内を非表示
      /// </summary>
      internal Boolean Hidden { 
         // Unlike Get, this reflects only the checkbox and ignores Lnch.
         get {
            return vHidCbx.Checked; 
         }
      }


      /// <summary>
      /// アクションコンボかテキストボックスの変更イベント
      /// </summary>
      public event EventHandler Act_Changed;

      /// <summary>
      /// チェックボックスか音量が変更されました。
      /// </summary>
      public event EventHandler Val_Changed;


      #region 内部処理
      /// <summary>
      /// lp shows the loop and volume controls, tbx the text box with its browse and preview
      /// buttons, h the hide checkbox, and hv sets that checkbox's state. With Lnch set, the
      /// checkbox's visibility is left as it is but its checked state is still overwritten.
      /// </summary>
      void Vchg(Boolean lp, Boolean tbx, Boolean h, Boolean hv) { 
         loopCbx.Visible = lp;
         VTbr.Visible = lp;
         btn_pre.Visible = tbx;
         ActnTbx.Visible = tbx;
         // IME is switched back on for every action; CmdSet turns it off after calling this.
         ActnTbx.ImeMode = ImeMode.On;
         ActnBtn.Visible = tbx;
         if (Lnch == false)
            vHidCbx.Visible = h;

         vHidCbx.Checked = hv;
      }

      void acmb_SelectedIndexChanged(object sender, EventArgs e) {

         switch (acmb.Actn) {

            case AAction.nTsk:
               TskSet();
               break;

            case AAction.http:
               HttpSet();
               break;

            case AAction.wol:
               WolSet();
               break;

            case AAction.shDwn:
            case AAction.lgoff:
            case AAction.rboot:
            case AAction.sleep:
               // Power actions take no parameter, so the text box is hidden and hide is
               // pre-checked; screen off differs only in showing the hide checkbox.
               Vchg(false, false, false, true);
               defset(acmb.Actn);
               break;

            case AAction.Moff:
               Vchg(false, false, true, true);
               defset(acmb.Actn);
               break;

            case AAction.cmd:
               CmdSet();
               break;

            default: 
               SoundSet();
               break;
         }

         // Raised after layout and default text are in place, so listeners see the final state.
         Act_Changed(this, e);
      }

      void defset(AAction a) {

         // Returning to the loaded action restores its saved text instead of a generic default.
         if(defActn == a && string.IsNullOrEmpty(defAtxt) == false) {

            ActnTbx.Text = defAtxt;
            return;
         }

         switch (a) {

            case AAction.sound:
               ActnTbx.Text = defsps;
               loopCbx.Checked = dlp;
               VTbr.Value = dv;
               break;

            case AAction.nTsk: 
               // Text without a backslash is dropped; for example a URL or a name|MAC pair left
               // over from another action is cleared.
               if (ActnTbx.Text.Contains(@"\") == false)
                  ActnTbx.Text = "";
               break;

            case AAction.http:
               if (ActnTbx.Text.StartsWith("http") == false)
                  ActnTbx.Text = "http://";
               break;

            case AAction.wol:
               var bf = ActnTbx.Text.Split('|');
               if (bf.Length != 2)
                  ActnTbx.Text = "";
               break;

            case AAction.cmd:

               // Leftovers of other actions are cleared: URLs, name|MAC pairs and rooted audio
               // paths. The extension match is case-sensitive, so "C:\a.MP3" is kept.
               if (ActnTbx.Text.StartsWith("http")) {
                  ActnTbx.Text = "";
                  return; 
               }

               //cn|mac
               var ap = ActnTbx.Text.Split('|');
               if (ap.Length == 2) {
                  ActnTbx.Text = "";
                  return;
               }

               //絶対pathで拡張子が音声ファイルは不可
               if (Path.IsPathRooted(ActnTbx.Text)) {
                  var q = Path.GetExtension(ActnTbx.Text);
                  switch (q){

                     case ".mp3":
                     case ".mid":
                     case ".wav":
                        ActnTbx.Text = "";
                        return;
                  }
               }

               break;

            default: 
               ActnTbx.Text = "";
               break;
         }
      }

		void SoundSet() {

			tips.SetToolTip(ActnTbx, "mp3|wav|mid|ファイルを指定します。");
			tips.SetToolTip(ActnBtn, "ファイル参照");

			Vchg(true, true, true, false);

         // A rooted .mp3, .mid or .wav path is kept as typed; anything else, such as
         // "notepad.exe", goes through defset, which restores the remembered sound values.
         if (Path.IsPathRooted(ActnTbx.Text)) {
            var e = Path.GetExtension(ActnTbx.Text);
            switch (e) {

               case ".mp3":
               case ".mid":
               case ".wav":
                  break;

               default:
                  defset(AAction.sound);
                  break;
            }
         } else
            defset(AAction.sound);

			ActnTbx.Focus();
         ActnTbx.SelectAll();
		}

		void TskSet() {

			tips.SetToolTip(ActnTbx, "ファイルもしくはアプリケーションパスを指定します。");
			tips.SetToolTip(ActnBtn, "ファイル参照");

			Vchg(false, true, true, true);

         // A rooted path is kept; other text goes through defset, which keeps it only if it
         // contains a backslash.
         if(!Path.IsPathRooted(ActnTbx.Text))
            defset(AAction.nTsk);
			
         ActnTbx.Focus();
		}

		void HttpSet() {

         tips.SetToolTip(ActnTbx, "URLを指定します。\r\n");

			Vchg(false, true, true, true);
			// The browse button has no use for URLs, so it is hidden again after Vchg showed it.
			ActnBtn.Hide();
         if (!ActnTbx.Text.StartsWith("http"))
            defset(AAction.http);
         
			ActnTbx.Focus();
		}

		void WolSet() {

			tips.SetToolTip(ActnTbx, "「コンピュータ名|macアドレス」で記述しMACアドレスは'-'区切りで指定します。\r\n");
			tips.SetToolTip(ActnBtn, "アドレス検索");

			Vchg(false, true, true, false);

         // Text that is not a valid name|MAC pair is reset.
         if (!string.IsNullOrEmpty(Ismac(ActnTbx.Text)))
            defset(AAction.wol);
         
			ActnTbx.Focus();
		}

		void CmdSet() { 

			tips.SetToolTip(ActnTbx, "コマンドを指定します。DOSプロンプトと同じ書式で作動します。\r\n");
			tips.SetToolTip(ActnBtn, "DOSプロンプト起動");

			Vchg(false, true, true, false);

			ActnTbx.ImeMode = System.Windows.Forms.ImeMode.Off;
         defset(AAction.cmd);

         ActnTbx.Focus();
		}
      
		void ActnTbx_TextChanged(object s, EventArgs e) { 

			// Raised on every edit, including those made by defset, Clear and SetActn.
			Act_Changed(this, e);

         if (acmb.Actn == AAction.sound) {

            // Keeps loop in line with Check: choosing a .wav or .mid file unchecks loop, which in
            // turn raises Val_Changed.
            var wav = ActnTbx.Text.EndsWith(".wav", StringComparison.CurrentCultureIgnoreCase) || ActnTbx.Text.EndsWith(".mid", StringComparison.CurrentCultureIgnoreCase);
            if (loopCbx.Checked)
               if (wav)
                  loopCbx.Checked = false;
         }
      }

      void loopCbx_CheckedChanged(object s, EventArgs e) {

         loopCbx.BackgroundImage = (loopCbx.Checked ? Properties.Resources.loop : Properties.Resources.sngl);
         tips.SetToolTip(loopCbx, loopCbx.Checked ? "ループ再生します。\nクリックで1回のみ再生に切り替えます。" : "1回のみ再生します。\nクリックでループ再生へ切り替えます。");
         Val_Changed(this, e);
      }

      void vHideCbx_CheckedChanged(object s, EventArgs e) {

         vHidCbx.BackgroundImage = (vHidCbx.Checked ? Properties.Resources.ninfo : Properties.Resources.info);
         tips.SetToolTip(vHidCbx, vHidCbx.Checked ? "画面案内を表示しません。\nクリックで表示するようにします。" : "画面案内を表示します。\nクリックで表示しないようにします。");
         Val_Changed(this, e);
      }


      void ActnBtn_Click(object s, EventArgs e) {

         if (acmb.Actn == AAction.wol) {

            // The dialog's result is written back in the name|MAC form Ismac expects.
            using (MacDialog g = new MacDialog()) {
               if (g.ShowDialog() == DialogResult.OK) {
                  ActnTbx.Text = g.CPName + "|" + g.macAdr;
               }
            }
         } else if(acmb.Actn == AAction.cmd) {

            // Only opens a command prompt kept open by /k with guidance text; nothing is written
            // back to the text box.
            using (Process p = new Process()) {
               p.StartInfo.FileName = System.Environment.GetEnvironmentVariable("ComSpec");
               p.StartInfo.Arguments = @"/k " +
                  @"echo _   コマンドをテストし成功した後にコピーして貼り付けてください。 & " + 
                  @"echo _   （c７ではコマンドの検証機能を実装していません） & " + 
                  @"echo _ & " + 
                  @"echo _   ＊複雑なコマンド・もしくは正常に実行出来ない場合は、 & " + 
                  @"echo _   　バッチファイルを「アプリ起動」に登録して下さい。 & " + 
                  @"echo _   ＊コマンドの使い方がわからない場合は、ご利用をお控え願います。 & " + 
                  @"echo _";
               p.Start();
            }
         } else { 

            using (OpenFileDialog f = new OpenFileDialog()) {

               if (acmb.Actn == AAction.sound) {
                  f.Title = "音声ファイルの選択";
                  f.Filter = "音声ファイル(.wav.mp3.mid)|*.wav;*.mp3;*.mid|すべてのファイル|*.*";
               } else {
                  f.Title = "起動ファイルの選択";
                  f.Filter = "すべてのファイル|*.*";
               }
               // With DereferenceLinks off, picking a shortcut returns the shortcut's own path,
               // not its target.
               f.DereferenceLinks = false;
               f.FileName = ActnTbx.Text;
               f.Multiselect = false;

               if (f.ShowDialog() != DialogResult.OK)
                  return;

               ActnTbx.Text = f.FileName;
            }
         }
      }


      void btn_pre_Click(object sender, EventArgs e) {

         // The button toggles: if a preview was playing, this click only stops it.
         if (Pstp())
            return;

         if (!Check())
            return;

         switch (acmb.Actn) { 
            
            case AAction.sound:
               Pstrt();
               break;

            case AAction.wol:
               var wol = ActnTbx.Text.Split('|');
               try {
                  // Index 1 is the MAC part; Check has already confirmed exactly two parts.
                  TActionNativeMethods.SendMagic(wol[1]);
               } catch (Exception x) {
                  msgbx.eshow("マジックパケットの送信に失敗しました。メッセージをご確認ください。", "リモート起動に失敗", x);
               }
               break;

            case AAction.http:
               try {
                  using (Process p = new Process()) {
                     TActionNativeMethods.SetOpen(p, ActnTbx.Text);
                     p.Start();
                  }
               } catch (Exception x) {
                  msgbx.eshow("Web表示に失敗しました。メッセージをご確認ください。", "Web表示に失敗", x);
               }
               break;

            case AAction.nTsk:
               try {
                  using (Process p = new Process()) {
                     TActionNativeMethods.SetOpen(p, ActnTbx.Text);
                     p.Start();
                  }
               } catch (Exception x) {
                  msgbx.eshow("アプリ起動に失敗しました。メッセージをご確認ください。", "アプリ起動に失敗", x);
               }
               break;

            case AAction.cmd:
               try {
                  using (Process p = new Process()) {
                     p.StartInfo.FileName = System.Environment.GetEnvironmentVariable("ComSpec");
                     // /c runs the command and "& pause" keeps the window open so its output can
                     // be read.
                     p.StartInfo.Arguments = @"/c " + ActnTbx.Text + " & pause";
                     p.Start();
                  }
               } catch (Exception x) {
                  msgbx.eshow("コマンド実行に失敗しました。メッセージをご確認ください。", "コマンド実行に失敗", x);
               }
               break;
         }
      }

      void VTbr_Scroll(object sender, EventArgs e) {
         // Volume goes to the device only while a preview plays; otherwise Pstrt applies it next
         // time.
         if (tips.GetToolTip(btn_pre).Equals("停止する"))
            TActionNativeMethods.mciSndCmd("setaudio c7Pvw volume to " + VTbr.Value.ToString());
         Val_Changed(this, e);
      }

      /// <summary>
      /// stop and close are sent whether or not a preview is open; the result is true only when the
      /// tooltip showed the playing state.
      /// </summary>
      Boolean Pstp() {

         TActionNativeMethods.mciSndCmd("stop c7Pvw");
         TActionNativeMethods.mciSndCmd("close c7Pvw");

         if (tips.GetToolTip(btn_pre).Equals("停止する")) {
            Prst();
            return true;
         } else
            return false;
      }

      void Prst() { 
         btn_pre.BackgroundImage = Properties.Resources.ply;
         tips.SetToolTip(btn_pre, "お試しボタン");
      }

      void Pstrt() { 
         // A nonzero result from open leaves the button idle. Volume uses the trackbar's 0 to 1000
         // range, and "repeat" is added when loop is checked.
         if (TActionNativeMethods.mciSndCmd("open \"" + ActnTbx.Text + "\" alias c7Pvw") != 0)
            return;
         TActionNativeMethods.mciSndCmd("setaudio c7Pvw volume to " + VTbr.Value.ToString());
         TActionNativeMethods.mciSndCmd("play c7Pvw" + (loopCbx.Checked ? " repeat" : ""));
         btn_pre.BackgroundImage = Properties.Resources.stp;
         tips.SetToolTip(btn_pre, "停止する");
      }

      #endregion

   }
}
