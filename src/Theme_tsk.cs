/*
 * A dialog edits the tray icon's background and foreground colours, plus the round, frame and
 * four-mark options for analog icons. Its sample is shown at 32 and 16 px. Every change re-reads
 * all three check boxes and rebuilds the sample through C7ico. After the dialog closes, its result
 * is read from Img, BGC, FGC, maru, waku and p4. BGC and FGC fall back to the colours passed in
 * while their combo box has no selection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace c7
{
	////////////////////////////////////////////////////////////
	// タスクトレイアイコンの編集
	// 背景色・文字色と、アナログの形（丸・枠・4点）を選ぶ
	// 見本はC7ico（TskAnaBmp / TskDigBmp）と同じ描画
	////////////////////////////////////////////////////////////
	internal class Theme_tsk : Form {
		// クリエーターメソッド
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip tips;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Panel BigPnl;
		private System.Windows.Forms.PictureBox BigPbx;
		private System.Windows.Forms.Panel SmlPnl;
		private System.Windows.Forms.PictureBox SmlPbx;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private colorCombo BCmb;
		private colorCombo FCmb;
		private System.Windows.Forms.CheckBox MaruCbx;
		private System.Windows.Forms.CheckBox WakuCbx;
		private System.Windows.Forms.CheckBox P4Cbx;

		protected override void Dispose(bool disposing){
			if (disposing && (components != null)){
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		////////////////////////////////////////////////////////////
		// CreatorMethod
		private void InitializeComponent(){
			components	= new Container();
			tips = new System.Windows.Forms.ToolTip(components);
			OKBtn = new System.Windows.Forms.Button();
			BigPnl = new System.Windows.Forms.Panel();
			BigPbx = new System.Windows.Forms.PictureBox();
			SmlPnl = new System.Windows.Forms.Panel();
			SmlPbx = new System.Windows.Forms.PictureBox();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			BCmb = new colorCombo();
			FCmb = new colorCombo();
			MaruCbx = new System.Windows.Forms.CheckBox();
			WakuCbx = new System.Windows.Forms.CheckBox();
			P4Cbx = new System.Windows.Forms.CheckBox();
			this.BigPnl.SuspendLayout();
			this.SmlPnl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.BigPbx)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SmlPbx)).BeginInit();
			this.SuspendLayout();
			//
			// BigPnl 見本（実寸）
			//
			this.BigPnl.BackColor = System.Drawing.SystemColors.Desktop;
			this.BigPnl.Controls.Add(this.BigPbx);
			this.BigPnl.Location = new System.Drawing.Point(12, 12);
			this.BigPnl.Name = "BigPnl";
			this.BigPnl.Size = new System.Drawing.Size(40, 40);
			this.BigPnl.TabIndex = 0;
			//
			this.BigPbx.BackColor = System.Drawing.Color.Transparent;
			this.BigPbx.Location = new System.Drawing.Point(4, 4);
			this.BigPbx.Name = "BigPbx";
			this.BigPbx.Size = new System.Drawing.Size(32, 32);
			this.BigPbx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.BigPbx.TabStop = false;
			this.tips.SetToolTip(this.BigPbx, "アイコンの見本です。");
			//
			// SmlPnl 見本（タスクトレイの大きさ）
			//
			this.SmlPnl.BackColor = System.Drawing.SystemColors.Desktop;
			this.SmlPnl.Controls.Add(this.SmlPbx);
			this.SmlPnl.Location = new System.Drawing.Point(12, 60);
			this.SmlPnl.Name = "SmlPnl";
			this.SmlPnl.Size = new System.Drawing.Size(40, 40);
			this.SmlPnl.TabIndex = 1;
			//
			this.SmlPbx.BackColor = System.Drawing.Color.Transparent;
			this.SmlPbx.Location = new System.Drawing.Point(12, 12);
			this.SmlPbx.Name = "SmlPbx";
			this.SmlPbx.Size = new System.Drawing.Size(16, 16);
			this.SmlPbx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.SmlPbx.TabStop = false;
			this.tips.SetToolTip(this.SmlPbx, "タスクトレイでの見本です。");
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(66, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 15);
			this.label1.Text = "背景色";
			//
			// BCmb
			//
			this.BCmb.Location = new System.Drawing.Point(120, 9);
			this.BCmb.Name = "BCmb";
			this.BCmb.Size = new System.Drawing.Size(154, 24);
			this.BCmb.TabIndex = 2;
			this.tips.SetToolTip(this.BCmb, "アイコンの背景色を選択してください。");
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(66, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(41, 15);
			this.label2.Text = "文字色";
			//
			// FCmb
			//
			this.FCmb.Location = new System.Drawing.Point(120, 39);
			this.FCmb.Name = "FCmb";
			this.FCmb.Size = new System.Drawing.Size(154, 24);
			this.FCmb.TabIndex = 3;
			this.tips.SetToolTip(this.FCmb, "アイコンの針・文字の色を選択してください。");
			//
			// MaruCbx
			//
			this.MaruCbx.AutoSize = true;
			this.MaruCbx.Location = new System.Drawing.Point(69, 75);
			this.MaruCbx.Name = "MaruCbx";
			this.MaruCbx.Size = new System.Drawing.Size(50, 19);
			this.MaruCbx.TabIndex = 4;
			this.MaruCbx.Text = "丸型";
			this.tips.SetToolTip(this.MaruCbx, "アナログの背景を丸にします。");
			this.MaruCbx.UseVisualStyleBackColor = true;
			//
			// WakuCbx
			//
			this.WakuCbx.AutoSize = true;
			this.WakuCbx.Location = new System.Drawing.Point(134, 75);
			this.WakuCbx.Name = "WakuCbx";
			this.WakuCbx.Size = new System.Drawing.Size(38, 19);
			this.WakuCbx.TabIndex = 5;
			this.WakuCbx.Text = "枠";
			this.tips.SetToolTip(this.WakuCbx, "文字色で枠を付けます。");
			this.WakuCbx.UseVisualStyleBackColor = true;
			//
			// P4Cbx
			//
			this.P4Cbx.AutoSize = true;
			this.P4Cbx.Location = new System.Drawing.Point(187, 75);
			this.P4Cbx.Name = "P4Cbx";
			this.P4Cbx.Size = new System.Drawing.Size(50, 19);
			this.P4Cbx.TabIndex = 6;
			this.P4Cbx.Text = "4点";
			this.tips.SetToolTip(this.P4Cbx, "アナログに12・3・6・9時の目盛を付けます。");
			this.P4Cbx.UseVisualStyleBackColor = true;
			//
			// OKBtn
			//
			this.OKBtn.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(128)));
			this.OKBtn.Location = new System.Drawing.Point(236, 110);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(38, 23);
			this.OKBtn.TabIndex = 7;
			this.OKBtn.Text = "閉る";
			this.OKBtn.UseVisualStyleBackColor = true;
			this.OKBtn.Click += Close_Click;
			//
			// Theme_tsk
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.ClientSize = new System.Drawing.Size(284, 143);
			this.Controls.Add(this.BigPnl);
			this.Controls.Add(this.SmlPnl);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.BCmb);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.FCmb);
			this.Controls.Add(this.MaruCbx);
			this.Controls.Add(this.WakuCbx);
			this.Controls.Add(this.P4Cbx);
			this.Controls.Add(this.OKBtn);
			this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Theme_tsk";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "タスクトレイアイコン";
			this.DoubleClick += new EventHandler(Close_Click);
			this.BigPnl.ResumeLayout(false);
			this.SmlPnl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.BigPbx)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SmlPbx)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		////////////////////////////////////////////////////////////
		//
		//AppControl Interface
		//
		////////////////////////////////////////////////////////////
		// プロパティ
		private bool	dg;				// デジタルか？
		private Color	bgc, fgc;		// 渡された色（一覧に無い色の場合はそのまま返す）
		internal bool	maru	{get; private set;}
		internal bool	waku	{get; private set;}
		internal bool	p4		{get; private set;}
		internal Color	BGC		{get{ return BCmb.SelectedIndex < 0 ? bgc : BCmb.Color; }}
		internal Color	FGC		{get{ return FCmb.SelectedIndex < 0 ? fgc : FCmb.Color; }}
		internal Bitmap	Img		{get; private set;}		// 見本（閉じた後もThemeEditerで使う）
		////////////////////////////////////////////////////////////
		// Construkter
		// DPI対応済み
		internal Theme_tsk(bool digital, Color bg, Color fg, bool maru, bool waku, bool p4) {
			// Runs first, because every later line uses the controls it creates.
			InitializeComponent();
			dg		= digital;
			bgc		= bg;
			fgc		= fg;
			this.maru	= maru;
			this.waku	= waku;
			this.p4		= p4;
			BCmb.ItemMK();
			FCmb.ItemMK();
			BCmb.Color	= bg;
			FCmb.Color	= fg;
			MaruCbx.Checked	= maru;
			WakuCbx.Checked	= waku;
			P4Cbx.Checked	= p4;
			// デジタルは「枠」だけ
			MaruCbx.Enabled	= !digital;
			P4Cbx.Enabled	= !digital;
			// Builds the first sample here, because no change handler is attached yet to do it.
			MkImg();
			// 初期値を設定してからイベントを捕捉する
			BCmb.SelectedIndexChanged	+= new EventHandler(O_Changed);
			FCmb.SelectedIndexChanged	+= new EventHandler(O_Changed);
			MaruCbx.CheckedChanged		+= new EventHandler(O_Changed);
			WakuCbx.CheckedChanged		+= new EventHandler(O_Changed);
			P4Cbx.CheckedChanged		+= new EventHandler(O_Changed);
		}
		////////////////////////////////////////////////////////////
		// 何か変更された
		private void O_Changed(object sender, EventArgs e){
			// Re-reads all three boxes whatever control fired, so one handler serves all five
			// events.
			maru	= MaruCbx.Checked;
			waku	= WakuCbx.Checked;
			p4		= P4Cbx.Checked;
			MkImg();
		}
		////////////////////////////////////////////////////////////
		// 見本の作成（C7icoと同じ描画）
		private void MkImg(){
			if(dg){
				// The sample shows the time of the last change; nothing refreshes it afterwards.
				Img	= C7ico.TskDigBmp(BGC, FGC, DateTime.Now, waku);
			} else {
				Img	= C7ico.TskAnaBmp(BGC, FGC, DateTime.Now, maru, waku, p4);
			}
			// The same bitmap goes to both boxes, and StretchImage scales it to 32 and 16 px.
			BigPbx.Image	= Img;
			SmlPbx.Image	= Img;
		}
		private void Close_Click(object sender, EventArgs e){
			// The OK button and a double-click both just close; the results are already held in
			// the properties.
			Close();
		}
	}
}	// Namespace
