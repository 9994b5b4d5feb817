/*
 * A WinForms control that edits one timer: a title, an hours/minutes/seconds interval, a counter
 * lead time, display toggles and an action panel. Values come in through tLoad or Clear, are
 * validated by chk, basecheck and one of the Check overloads, and go out through Save or GetTimr.
 * The change handlers set mdf, and loading, clearing and saving reset it. The fields h, m and ss
 * are filled only by chk, so every Tspn read parses the three boxes again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace c7
{
	public class TimerEditer : UserControl
	{
		#region designer
		private IContainer components;
		private ActnPnl Actn;
		private CheckBox LActvCbx;
		private TextBox titleTbx;
		private Label Label1;
		private TextBox HTbx;
		private TextBox STbx;
		private TextBox MTbx;
		private Label label3;
		private Label label5;
		private Label label6;
		private ToolTip tips;
		private CheckBox onDelCbx;
		private CheckBox MIcnCbx;
		private CheckBox CntCbx;
		private TextBox CntTbx;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// CntTbx overlaps the start of CntCbx, whose text begins with blank space, and is shown
		/// only while CntCbx is indeterminate.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.LActvCbx = new CheckBox();
			this.titleTbx = new TextBox();
			this.Label1 = new Label();
			this.HTbx = new TextBox();
			this.STbx = new TextBox();
			this.MTbx = new TextBox();
			this.label3 = new Label();
			this.label5 = new Label();
			this.label6 = new Label();
			this.tips = new ToolTip(this.components);
			this.onDelCbx = new CheckBox();
			this.MIcnCbx = new CheckBox();
			this.CntCbx = new CheckBox();
			this.CntTbx = new TextBox();
			this.Actn = new ActnPnl();
			this.SuspendLayout();
			// 
			// LActvCbx
			// 
			this.LActvCbx.Appearance = Appearance.Button;
			this.LActvCbx.Enabled = true;
			this.LActvCbx.FlatStyle = FlatStyle.System;
			this.LActvCbx.Font = new Font("Meiryo UI", 8F);
			this.LActvCbx.Location = new Point(9, 103);
			this.LActvCbx.Name = "LActvCbx";
			this.LActvCbx.Size = new Size(68, 22);
			this.LActvCbx.TabIndex = 5;
			this.LActvCbx.Text = "ジャンプ表示";
			this.LActvCbx.TextAlign = ContentAlignment.TopCenter;
			this.tips.SetToolTip(this.LActvCbx, "ジャンプリストに表示する");
			this.LActvCbx.UseVisualStyleBackColor = true;
			this.LActvCbx.CheckedChanged += new EventHandler(this.O_Changed);
			// 
			// titleTbx
			// 
			this.titleTbx.ImeMode = ImeMode.On;
			this.titleTbx.Location = new Point(53, 4);
			this.titleTbx.Name = "titleTbx";
			this.titleTbx.Size = new Size(165, 23);
			this.titleTbx.TabIndex = 0;
			this.titleTbx.TextChanged += new EventHandler(this.O_Changed);
			// 
			// Label1
			// 
			this.Label1.AutoSize = true;
			this.Label1.Font = new Font("Meiryo UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
			this.Label1.Location = new Point(7, 7);
			this.Label1.Name = "Label1";
			this.Label1.Size = new Size(46, 15);
			this.Label1.TabIndex = 43;
			this.Label1.Text = "タイトル";
			this.tips.SetToolTip(this.Label1, "タイトルを決定します");
			// 
			// HTbx
			// 
			this.HTbx.Font = new Font("Meiryo UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.HTbx.ImeMode = ImeMode.Disable;
			this.HTbx.Location = new Point(17, 38);
			this.HTbx.MaxLength = 4;
			this.HTbx.Name = "HTbx";
			this.HTbx.ShortcutsEnabled = false;
			this.HTbx.Size = new Size(40, 27);
			this.HTbx.TabIndex = 1;
			this.HTbx.Text = "0";
			this.HTbx.TextAlign = HorizontalAlignment.Right;
			this.tips.SetToolTip(this.HTbx, "時間で指定します");
			this.HTbx.TextChanged += new EventHandler(this.Tbx_Changed);
			this.HTbx.Enter += new EventHandler(this.Tbx_Enter);
			this.HTbx.KeyDown += new KeyEventHandler(this.Tbx_KeyDown);
			this.HTbx.Leave += new EventHandler(this.Tbx_Leave);
			// 
			// STbx
			// 
			this.STbx.Font = new Font("Meiryo UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.STbx.ImeMode = ImeMode.Disable;
			this.STbx.Location = new Point(150, 38);
			this.STbx.MaxLength = 4;
			this.STbx.Name = "STbx";
			this.STbx.ShortcutsEnabled = false;
			this.STbx.Size = new Size(40, 27);
			this.STbx.TabIndex = 3;
			this.STbx.Text = "0";
			this.STbx.TextAlign = HorizontalAlignment.Right;
			this.tips.SetToolTip(this.STbx, "秒で指定します");
			this.STbx.TextChanged += new EventHandler(this.Tbx_Changed);
			this.STbx.Enter += new EventHandler(this.Tbx_Enter);
			this.STbx.KeyDown += new KeyEventHandler(this.Tbx_KeyDown);
			this.STbx.Leave += new EventHandler(this.Tbx_Leave);
			// 
			// MTbx
			// 
			this.MTbx.Font = new Font("Meiryo UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.MTbx.ImeMode = ImeMode.Disable;
			this.MTbx.Location = new Point(89, 38);
			this.MTbx.MaxLength = 4;
			this.MTbx.Name = "MTbx";
			this.MTbx.ShortcutsEnabled = false;
			this.MTbx.Size = new Size(40, 27);
			this.MTbx.TabIndex = 2;
			this.MTbx.Text = "0";
			this.MTbx.TextAlign = HorizontalAlignment.Right;
			this.tips.SetToolTip(this.MTbx, "分で指定します");
			this.MTbx.TextChanged += new EventHandler(this.Tbx_Changed);
			this.MTbx.Enter += new EventHandler(this.Tbx_Enter);
			this.MTbx.KeyDown += new KeyEventHandler(this.Tbx_KeyDown);
			this.MTbx.Leave += new EventHandler(this.Tbx_Leave);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(191, 46);
			this.label3.Name = "label3";
			this.label3.Size = new Size(19, 15);
			this.label3.TabIndex = 49;
			this.label3.Text = "秒";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new Point(130, 46);
			this.label5.Name = "label5";
			this.label5.Size = new Size(19, 15);
			this.label5.TabIndex = 48;
			this.label5.Text = "分";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new Point(56, 46);
			this.label6.Name = "label6";
			this.label6.Size = new Size(31, 15);
			this.label6.TabIndex = 47;
			this.label6.Text = "時間";
			// 
			// onDelCbx
			// 
			this.onDelCbx.Appearance = Appearance.Button;
			this.onDelCbx.Font = new Font("Meiryo UI", 8F);
			this.onDelCbx.Location = new Point(149, 103);
			this.onDelCbx.Name = "onDelCbx";
			this.onDelCbx.Size = new Size(68, 22);
			this.onDelCbx.TabIndex = 50;
			this.onDelCbx.Text = "保存なし";
			this.onDelCbx.TextAlign = ContentAlignment.TopCenter;
			this.tips.SetToolTip(this.onDelCbx, "アクション完了後、設定から削除します。");
			this.onDelCbx.UseVisualStyleBackColor = true;
			this.onDelCbx.CheckedChanged += new EventHandler(this.onDelCbx_CheckedChanged);
			// 
			// MIcnCbx
			// 
			this.MIcnCbx.Appearance = Appearance.Button;
			this.MIcnCbx.Checked = true;
			this.MIcnCbx.CheckState = CheckState.Checked;
			this.MIcnCbx.FlatStyle = FlatStyle.System;
			this.MIcnCbx.Font = new Font("Meiryo UI", 8F);
			this.MIcnCbx.Location = new Point(79, 103);
			this.MIcnCbx.Name = "MIcnCbx";
			this.MIcnCbx.Size = new Size(68, 22);
			this.MIcnCbx.TabIndex = 51;
			this.MIcnCbx.Text = "アイコン表示";
			this.MIcnCbx.TextAlign = ContentAlignment.TopCenter;
			this.tips.SetToolTip(this.MIcnCbx, "メイン画面にアイコンを表示する");
			this.MIcnCbx.UseVisualStyleBackColor = true;
			this.MIcnCbx.CheckedChanged += new EventHandler(this.O_Changed);
			// 
			// CntCbx
			// 
			this.CntCbx.Location = new Point(10, 78);
			this.CntCbx.Name = "CntCbx";
			this.CntCbx.Size = new Size(207, 19);
			this.CntCbx.TabIndex = 52;
			this.CntCbx.Text = "　　　　秒前からカウンタを表示します";
			this.CntCbx.ThreeState = true;
			this.tips.SetToolTip(this.CntCbx, "メイン画面のカウンタとプログレス表示を制御します。");
			this.CntCbx.UseVisualStyleBackColor = true;
			this.CntCbx.CheckStateChanged += new EventHandler(this.CntCbx_CheckStateChanged);
			// 
			// CntTbx
			// 
			this.CntTbx.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.CntTbx.ImeMode = ImeMode.Disable;
			this.CntTbx.Location = new Point(25, 76);
			this.CntTbx.MaxLength = 4;
			this.CntTbx.Name = "CntTbx";
			this.CntTbx.ShortcutsEnabled = false;
			this.CntTbx.Size = new Size(33, 23);
			this.CntTbx.TabIndex = 53;
			this.CntTbx.Text = "60";
			this.CntTbx.TextAlign = HorizontalAlignment.Right;
			this.tips.SetToolTip(this.CntTbx, "秒で指定します");
			this.CntTbx.Visible = false;
			this.CntTbx.TextChanged += new EventHandler(this.O_Changed);
			// 
			// Actn
			// 
			this.Actn.BackColor = Color.Transparent;
			this.Actn.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.Actn.Location = new Point(9, 128);
			this.Actn.Margin = new Padding(0);
			this.Actn.Name = "Actn";
			this.Actn.Size = new Size(208, 77);
			this.Actn.TabIndex = 6;
			this.Actn.Act_Changed += new EventHandler(this.O_Changed);
			this.Actn.Val_Changed += new EventHandler(this.O_Changed);
			// 
			// TimerEditer
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.CntTbx);
			this.Controls.Add(this.CntCbx);
			this.Controls.Add(this.MIcnCbx);
			this.Controls.Add(this.onDelCbx);
			this.Controls.Add(this.HTbx);
			this.Controls.Add(this.STbx);
			this.Controls.Add(this.MTbx);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.titleTbx);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.Actn);
			this.Controls.Add(this.LActvCbx);
			this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Name = "TimerEditer";
			this.Size = new Size(225, 210);
			this.tips.SetToolTip(this, "間隔は正数であれば何を入力しても自動で再計算間隔に置き換えます\r\n例：１００分と入力した場合→　１時間４０分になります");
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region proc
		public TimerEditer():base()
		{
			InitializeComponent();
			// -1 means no list index is loaded; both Clear overloads also restore it, and only
			// tLoad(t,i) sets another value.
			idx = -1;
		}
		#endregion

		#region prop
		/// <summary>
		/// Trueであれば、修正済みフラグをセットします。
		/// </summary>
		internal bool mdf { get; set; }

		internal int idx { get; set; }

		/// <summary>
		/// タイトル
		/// </summary>
		internal string Title
		{
			get { return titleTbx.Text; }
			set { titleTbx.Text = value; }
		}

		/// <summary>
		/// ジャンプリスト表示ボタンの表示状態を設定します。
		/// </summary>
		internal bool JmpAdd
		{
			// Only the colour and tooltip change; the box is not disabled or unchecked.
			set
			{
				LActvCbx.ForeColor = value ? SystemColors.ControlText : Color.Gray;
				tips.SetToolTip(LActvCbx, value ? "ジャンプリストに表示する場合チェックします。" : "ジャンプリストが制限されています");
			}
		}

		private int tID { get; set; }
		private bool actv { get; set; }
		private DateTime strt { get; set; }
		/// <summary>
		/// Holds the interval as loaded, so Check() can tell whether it was edited while the timer
		/// is active.
		/// </summary>
		private TimeSpan ospn { get; set; }

		/// <summary>
		/// Written through out parameters in chk; chk uses this.m because its local message
		/// variable shadows this field.
		/// </summary>
		private int h;
		private int m;
		private int ss;

		/// <summary>
		/// 設定時間／設定不正のときはTimeSpan.MinValue
		/// </summary>
		private TimeSpan Tspn {
			// The constructor normalises overflow: 0 h, 100 m, 0 s gives 1:40:00. Reading can also
			// raise chk's warning box and move focus.
			get { return chk() ? new TimeSpan(h, m, ss) : TimeSpan.MinValue; }
			set
			{
				// Days fold into hours, so 1 day 2 hours shows as 26.
				HTbx.Text = ((value.Days*24)+value.Hours).ToString();
				MTbx.Text = value.Minutes.ToString();
				STbx.Text = value.Seconds.ToString();
			}
		}

		/// <summary>
		/// カウンタ秒／－１：カウンタを表示する、０：表示しない、それ以外：指定秒前より表示
		/// </summary>
		private int Cnta
		{
			// Checked and unchecked states store "-1" and "0" in the hidden box, so this getter
			// returns the encoded value.
			get
			{
				int t;
				// Only the lead-time box can hold text that does not parse; it yields the box's
				// default of 60 seconds.
				return int.TryParse(CntTbx.Text,out t)?t:60;
			}
			set
			{
				switch (value)
				{
					case -1: CntCbx.CheckState = CheckState.Checked; break;
					case 0: CntCbx.CheckState = CheckState.Unchecked; break;
					default:
						CntCbx.CheckState = CheckState.Indeterminate;
						// The CheckState assignment first runs CntCbx_CheckStateChanged, which
						// writes a default; this line then overwrites it, clamped to the interval:
						// value 60 with a 30 s interval gives "30".
						CntTbx.Text = Tspn.TotalSeconds >= value ? value.ToString() : Tspn.TotalSeconds.ToString();
						break;
				}
			}
		}
		#endregion

		#region evHa
		private void O_Changed(object sender, EventArgs e)
		{
			mdf = true;
		}

		private void onDelCbx_CheckedChanged(object sender, EventArgs e)
		{
			// A timer deleted after its action cannot also go on the jump list.
			LActvCbx.Enabled = !onDelCbx.Checked;
			if (onDelCbx.Checked) LActvCbx.Checked = false;
			mdf = true;
		}

		private void Tbx_KeyDown(object s, KeyEventArgs e)
		{
			// Return and Tab cycle focus H→M→S→H. Only digits, Back, Delete, Left and Right get
			// through; every other key is suppressed.
			switch (e.KeyCode)
			{
				case Keys.Return:
				case Keys.Tab:
					e.SuppressKeyPress = true;
					if (object.ReferenceEquals(s,HTbx)) MTbx.Focus();
					else if (object.ReferenceEquals(s,MTbx)) STbx.Focus();
					else if (object.ReferenceEquals(s,STbx)) HTbx.Focus();
					break;
				case Keys.Back:
				case Keys.Delete:
				case Keys.NumPad0:
				case Keys.NumPad1:
				case Keys.NumPad2:
				case Keys.NumPad3:
				case Keys.NumPad4:
				case Keys.NumPad5:
				case Keys.NumPad6:
				case Keys.NumPad7:
				case Keys.NumPad8:
				case Keys.NumPad9:
				case Keys.Left:
				case Keys.Right:
				case Keys.D0:
				case Keys.D1:
				case Keys.D2:
				case Keys.D3:
				case Keys.D4:
				case Keys.D5:
				case Keys.D6:
				case Keys.D7:
				case Keys.D8:
				case Keys.D9:
					break;
				default:
					e.SuppressKeyPress = true;
					break;
			}
		}

		private void Tbx_Enter(object s, EventArgs e)
		{
			((TextBox)s).BackColor = Color.WhiteSmoke;
		}

		private void Tbx_Leave(object s, EventArgs e)
		{
			((TextBox)s).BackColor = Color.White;
		}

		private void Tbx_Changed(object s, EventArgs e)
		{
			// chk turns an emptied box into "0", which raises this handler again.
			if (!this.chk()) return;
			mdf = true;
			// While a lead time is shown, each interval edit resets it to min(interval, 60)
			// seconds.
			if (CntCbx.CheckState == CheckState.Indeterminate)
				CntTbx.Text = Tspn.TotalSeconds < 60 ? Tspn.TotalSeconds.ToString() : "60";
		}

		private void CntCbx_CheckStateChanged(object s, EventArgs e)
		{
			mdf = true;
			switch (CntCbx.CheckState)
			{
				// Storing -1 or 0 in the box lets the Cnta getter report this state.
				case CheckState.Checked:
					CntCbx.Text = "カウンタを表示します";
					CntTbx.Visible = false;
					CntTbx.Text = "-1";
					break;
				case CheckState.Unchecked:
					CntCbx.Text = "カウンタを表示しません";
					CntTbx.Visible = false;
					CntTbx.Text = "0";
					break;
				default:
					CntCbx.Text = "　　　　秒前からカウンタを表示します";
					CntTbx.Visible = true;
					CntTbx.Text = Tspn.TotalSeconds > 60 ? "60" : Tspn.TotalSeconds.ToString();
					break;
			}
		}
		#endregion

		#region Clsr
		/// <summary>
		/// 値を具体的に指定してクラス初期化
		/// </summary>
		/// <param name="t">タイトル</param>
		/// <param name="dsps"></param>
		/// <param name="dv"></param>
		/// <param name="dloop"></param>
		/// <param name="to">保存なし</param>
		internal void Clear(string t,string dsps,int dv, bool dloop, bool to)
		{
			Actn.PvStop();
			titleTbx.Text = t;
			actv = false;
			tID = 0;
			LActvCbx.Checked = false;
			MIcnCbx.Checked = true;
			onDelCbx.Checked = to;
			Actn.Clear(dloop,dsps,dv);
			// A default span writes "0" to all three boxes.
			Tspn = default(TimeSpan);
			Cnta = -1;
			LActvCbx.Checked = false;
			titleTbx.Focus();
			titleTbx.SelectAll();
			idx = -1;
			// Cleared last, because the assignments above raise handlers that set it.
			mdf = false;
		}

		/// <summary>
		/// 指定タイマーの値で新規用に初期化
		/// </summary>
		internal void Clear(Timr t)
		{
			// Loads the values but zeroes tID and actv, so saving produces a new, inactive timer.
			tLoad(t,-1);
			tID = 0;
			actv = false;
		}

		/// <summary>
		/// タイマーの値とインデックスを読み込みます。
		/// </summary>
		internal void tLoad(Timr t,int i)
		{
			tLoad(t);
			idx = i;
		}

		/// <summary>
		/// タイマーの値を読み込みます。
		/// </summary>
		internal void tLoad(Timr t)
		{
			Actn.PvStop();
			actv = t.Actv;
			strt = t.StartDT;
			titleTbx.Text = t.title;
			tID = t.ID;
			// Set before Tspn so both hold the loaded interval.
			ospn = t.Tspn;
			Tspn = t.Tspn;
			// Must follow Tspn, because the setter clamps the lead time to the interval.
			Cnta = t.Cnta;
			MIcnCbx.Checked = t.MIcon;
			onDelCbx.Checked = t.onDel;
			LActvCbx.Checked = t.JActv;
			Actn.SetActn(t.actn);
			// Cleared last, because the control assignments above raise change handlers.
			mdf = false;
		}
		#endregion

		#region chek
		/// <summary>
		/// 時分秒コントロールチェック
		/// </summary>
		/// <returns>適正値のとき真</returns>
		internal bool chk()
		{
			// Boxes are checked in hour, minute, second order. The first that fails to parse gets
			// focus and selection, then one warning is shown. Negative numbers still parse.
			string m = null;
			if (string.IsNullOrEmpty(HTbx.Text)) HTbx.Text = "0";
			if (string.IsNullOrEmpty(MTbx.Text)) MTbx.Text = "0";
			if (string.IsNullOrEmpty(STbx.Text)) STbx.Text = "0";
			if (!int.TryParse(HTbx.Text,out h)) { m = "時 に数値を入力してください。"; HTbx.Focus(); HTbx.SelectAll(); }
			else if (!int.TryParse(MTbx.Text,out this.m)) { m = "分 に数値を入力してください。"; MTbx.Focus(); MTbx.SelectAll(); }
			else if (!int.TryParse(STbx.Text,out ss)) { m = "秒 に数値を入力してください。"; STbx.Focus(); STbx.SelectAll(); }
			else return true;
			msgbx.wshow(m, "c7 入力確認");
			return false;
		}

		private bool basecheck()
		{
			if (!this.chk()) return false;
			if (!Actn.Check()) return false;
			if (string.IsNullOrEmpty(titleTbx.Text))
			{
				msgbx.wshow("タイトルを入力してください。", "c7 タイマー名前設定");
				return false;
			}
			// If accepted, the lead time drops to the interval: a 45 s interval with a 60 s lead
			// becomes 45.
			if (CntCbx.CheckState == CheckState.Indeterminate && Tspn.TotalSeconds < Cnta)
			{
				if (msgbx.ynshow("カウンタ表示時間がタイマー時間を上回っています。タイマー時間に修正し続行しますか？", "カウンタ表示時刻更新"))
					Cnta = (int)Tspn.TotalSeconds;
				else return false;
			} 
			// A zero interval is allowed only after confirmation, unless the action is hidden.
			if (Tspn.TotalSeconds == 0 && !Actn.Hidden && !msgbx.ynshow("0秒が指定され、通知するように設定されています。よろしいですか？", "c7 タイマー間隔設定")) return false;
			return true;
		}

		/// <summary>
		/// Adds title uniqueness to basecheck. Timers are compared by Equals with ti, so the timer
		/// being edited may keep its title. Alarms, and launcher entries with ID 0, may not share
		/// it.
		/// </summary>
		internal bool Check(ref cnf cnf, Timr ti)
		{
			if (!this.basecheck()) return false;

			// タイトル一意性
			foreach (Timr t in cnf.Timrs) if (t.title == titleTbx.Text)
				{
					if (ti == null || !ti.Equals(t))
					{
						msgbx.wshow("タイマーに同じタイトルが存在します。タイトルを変更してください。", "c7 タイトル重複");
						return false;
					}
				}
			foreach (Alrm t in cnf.Alrms) if (t.title == titleTbx.Text)
				{
					msgbx.wshow("アラームに同じタイトルが存在します。タイトルを変更してください。", "c7 タイトル重複");
					return false;
				}
			foreach (Thmb t in cnf.Tmbs) if (t.ID == 0 && t.title == titleTbx.Text)
				{
					msgbx.wshow("ランチャーに同じタイトルが存在します。タイトルを変更してください。", "c7 タイトル重複");
					return false;
				}
			return true;
		}

		/// <summary>
		/// 入力値がすべて指定した範囲にあるか検査
		/// </summary>
		/// <returns>適正値のとき真</returns>
		internal bool Check()
		{
			if (!this.basecheck()) return false;
			// Runs only for an active timer whose interval changed. Yes keeps strt, No sets it to
			// DateTime.MinValue for Save to write, and Cancel fails the check.
			if (actv && !ospn.Equals(Tspn)) switch (msgbx.yncshow("タイマー作動中に時間が変更されました。\r\n起点からの間隔が変更されます。続行しますか？\r\n\r\n[はい] 作動中のタイマーの終了時刻を修正します。\r\n[いいえ] 作動中のタイマーを中止し現時刻より再開します。\r\n[キャンセル] 設定画面に戻ります。", "時間変更による動作確認"))
			{
				case DialogResult.Yes:break;
				case DialogResult.No:strt=DateTime.MinValue;break;
				default: return false;
			}
			return true;
		}
		#endregion

		#region [save]
		/// <summary>
		/// クラスオブジェクトを保存
		/// </summary>
		/// <param name="t">Timrインスタンス</param>
		internal void Save(ref Timr t)
		{
			// Because t is passed by ref, a caller passing null receives the new instance.
			if (t==null) t=new Timr();
			t.Actv = actv;
			t.StartDT = strt;
			t.title = titleTbx.Text;
			t.Tspn = Tspn;
			t.Cnta = Cnta;
			t.ID = tID;
			t.onDel = onDelCbx.Checked;
			t.JActv = LActvCbx.Checked;
			t.MIcon = MIcnCbx.Checked;
			t.actn = Actn.Get();
			mdf = false;
		}

		internal Timr GetTimr()
		{
			Timr t = new Timr();
			Save(ref t);
			return t;
		}

		/// <summary>
		/// Zeroing tID and actv and setting mdf makes the copy an unsaved, inactive timer.
		/// </summary>
		internal void SetCopyMode(string nm)
		{
			Title = nm;
			tID = 0;
			actv = false;
			mdf = true;
			this.Enabled = true;
		}
		#endregion

		/// <summary>
		/// フォーカスを移します。
		/// </summary>
		internal void TFocus()
		{
			titleTbx.Focus();
			titleTbx.SelectAll();
		}
		/// <summary>
		/// Passes the call straight to the action panel.
		/// </summary>
		internal void PvRset() { Actn.PvRset(); }
	}
}
