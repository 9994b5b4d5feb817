/*
 * Shows a dialog of theme icons in a grid plus one file-choice label, and reports which one the
 * user picked. Each IcLbl raises CChanged when it becomes checked, and the form's handlers then
 * uncheck the other icon labels and the file label, so a new choice clears the previous one. A
 * double-click checks the item and closes the form. Closing is held back while the file label is
 * checked but its path names no existing file. Callers set the current value with SetIcon before
 * showing and read the result with GetIcon or Custm afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace c7
{
	////////////////////////////////////////////////////////////
	// テーマアイコンの選択
	// 2012/12/24
	// Ver 1.1.0.0
	// 2017/06/04 Change this.Control[] of for next by only foreach
	////////////////////////////////////////////////////////////
	internal class Theme_ico : Form {
		// クリエーターメソッド
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip tips;
		private System.Windows.Forms.Button OKBtn;
		private	ExLbl	ex;		// 「画像のファイル指定」
		/// <summary>
		/// Scale factor taken from MainFrm.dpi when the form is built and passed to every IcLbl for
		/// its position and size.
		/// </summary>
		private float	dpi		{get; set;}		//指定ファイルがないときの関係で保持する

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
			this.SuspendLayout();
			//
			this.OKBtn.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(128)));
			this.OKBtn.Location = new System.Drawing.Point(241, 123);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(38, 23);
			this.OKBtn.TabIndex = 19;
			this.OKBtn.Text = "閉る";
			this.OKBtn.UseVisualStyleBackColor = true;
			this.OKBtn.Click += Close_Click;
			//
			// Theme_ico
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.ClientSize = new System.Drawing.Size(284, 156);
			this.Controls.Add(this.OKBtn);
			this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Theme_ico";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "アイコン選択";
			this.DoubleClick += new EventHandler(Close_Click);
			this.FormClosing += Theme_ico_FormClosing;
			this.ResumeLayout(false);
		}
		////////////////////////////////////////////////////////////
		// Construkter
		// ダイアログフォームを譲ると、描画の不具合が（たぶん）出る場合がある
		// この場合、テーマ用のマスクアイコンの位置とかが出ない場合がある
		// DPI対応済み
		internal Theme_ico(bool AD) {
			InitializeComponent();
			dpi	= MainFrm.dpi;
			List<Theme>	tmp	= ThemePark.GetDefs();
			// Places the labels six per row in design units that IcLbl multiplies by dpi. For i =
			// 7 the column is 1 and the row is 1, giving 54, 62, which becomes 81, 93 at a dpi of
			// 1.5.
			for(int i = 0; i < tmp.Count; i ++){
				Theme	tm	= tmp[i];	//Themeは構造体です。値渡しとなります。
				IcLbl	il = new IcLbl(
					ref tm
					, AD	// アナログか？
					, 9 + (i % 6) * 45, 12 + (i / 6) * 50	// DPI対応
					,dpi
				);
				// Both handlers are shared by all icon labels and use the sender to tell which
				// label acted.
				il.DClick += new EventHandler(il_DClick);
				il.CChanged += new EventHandler(il_CChanged);
				tips.SetToolTip(il, tm.Title);	//タイトルセット
				this.Controls.Add(il);
			}
			// 画像
			ex	= new ExLbl(false);
			ex.DClick += new EventHandler(ex_DClick);
			ex.CChanged += new EventHandler(ex_CChanged);
			tips.SetToolTip(ex, "アイコンファイルを指定する場合はココをクリックしてください");
			this.Controls.Add(ex);
		}
		////////////////////////////////////////////////////////////
		// 参照ファイル指定が選択された
		private void ex_CChanged(object sender, EventArgs e){
			// When the file label becomes the choice, every icon label is cleared; the exact-type
			// test skips the file label and the close button. Unchecking raises no further
			// CChanged, because IcLbl only raises it on becoming checked.
			for(int i = 0; i < this.Controls.Count; i ++){
				if(this.Controls[i].GetType() == typeof(IcLbl)){
					((IcLbl)this.Controls[i]).Checked = false;
				}
			}
		}
		////////////////////////////////////////////////////////////
		// ファイルが指定ついた
		private void ex_DClick(object sender, EventArgs e) {
			// Marking the file label before Close lets the closing check see the file choice and
			// keep the form open if no existing file is set.
			ex.Checked	= true;
			this.Close();
		}
		////////////////////////////////////////////////////////////
		// ラベル選択が変化したとき、現在選択ラベル以外のチェック状態を解除する
		private void il_CChanged(object s, EventArgs e){
			// Clears every other checked icon label; the sender is skipped by reference so the new
			// choice stays checked.
			for(int i = 0; i < this.Controls.Count; i ++){
				if(this.Controls[i].GetType() == typeof(IcLbl)){
					IcLbl cl = (IcLbl)this.Controls[i];
					if(!ReferenceEquals(cl, s) && cl.Checked){
						cl.Checked = false;
					}
				}
			}
			// The file label is cleared as well, so after any icon is chosen GetIcon no longer
			// returns the file path.
			ex.Checked	= false;
		}
		////////////////////////////////////////////////////////////
		// アイコンファイルが選択された時のイベントを引き継ぐ
		private void il_DClick(object s, EventArgs e){
			((IcLbl)s).Checked = true;
			// The Checked setter returns early when the label is already checked, so in that case
			// closing is the only effect.
			Close();
		}
		////////////////////////////////////////////////////////////
		//
		//AppControl Interface
		//
		////////////////////////////////////////////////////////////
		// プロパティ
		internal bool Custm {get { return ex.Checked;}}
		/// <summary>
		/// Checks the first icon label whose fps equals ti, which through CChanged clears the
		/// others and the file label. When none matches, ti is handed to ex.init instead.
		/// </summary>
		internal void SetIcon(string ti){
			foreach(Control o in this.Controls){
				if(o.GetType() == typeof(IcLbl)){
					IcLbl	il	= (IcLbl)o;
					if(il.fps == ti){
						il.Checked	= true;
						return;
					}
				}
			}
			ex.init(ti,true);
		}
		/// <summary>
		/// The file label takes precedence over any icon label; otherwise the first checked icon
		/// label's fps is returned, and null when nothing is checked.
		/// </summary>
		internal string GetIcon(){
			if(ex.Checked){
				return	ex.fps;
			}
			foreach(Control o in this.Controls){
				if(o.GetType() == typeof(IcLbl)){
					IcLbl	il	= (IcLbl)o;
					if(il.Checked){
						return	il.fps;
					}
				}
			}
			return	null;
		}
		////////////////////////////////////////////////////////////
		// クローズ前処理
		private void Theme_ico_FormClosing(object sender, FormClosingEventArgs e) {
			// []ボタンの場合の処理だが「ボタンクリック」でCloseにすれば、全て対応できる
			if(e.CloseReason == CloseReason.UserClosing){
				// Runs only for UserClosing, which also covers the Close calls made by the
				// handlers here. Setting Cancel keeps the dialog open until an existing file is
				// chosen or the file label is cleared.
				if(ex.Checked && !System.IO.File.Exists(ex.fps)){
					msgbx.wshow("ファイル指定が選択されていますが、ファイルが選択されていません。\n アイコンファイルを指定してください。","選択確認");
					e.Cancel	= true;
				}
			}
		}
		private void Close_Click(object sender, EventArgs e){
			Close();
		}
	}
	////////////////////////////////////////////////////////////
	// プレイステーションのRPGコマンド的な絵が出る
	// RPGゲーム制作ツールとは無関係です
	// RoundButtonIconLabel
	// Clock7 ピックアップアイコン用コンパネ
	// Thema_ico Icon label
	// Ver1.1.0.0
	// DPI対応
	// 2016/12/06 Checkカラー追加のためのBackColorの再定義とOnPaintの再定義
	////////////////////////////////////////////////////////////
	class IcLbl : UserControl {
		/// <summary>
		/// Backing field for Checked; the hover handlers also read it so a checked label keeps its
		/// colour while the mouse is over it.
		/// </summary>
		private bool	ch;
		internal bool Checked {
			get{return ch;}
			// Returns when the value is unchanged, so repeated assignments neither recolour nor
			// re-raise. CChanged fires only on becoming checked, which lets the form's handlers
			// uncheck other labels without a chain of events.
			set{
				if(ch == value){return;}
				ch	= value;
				// BaclColor設定
				BackColor = ch? Chk: Color.Transparent;
				if(ch){CChanged(this,new EventArgs());}
			}
		}
		// 定数
		private Color	hovBc	= Color.WhiteSmoke;	// ホバー背景
		private Color	Chk		= Color.Gray;
		// プロパティ
		internal string	fps		{get;set;}	//テーマ識別に識別に使う
		/// <summary>
		/// Set only by the list constructor; theme labels leave it at 0.
		/// </summary>
		internal int	Idx		{get; private set;}	// LLimt_ico: アイコンリストの位置
		private Bitmap		bmp;		// 表示アイコン
		private Rectangle	irc;		// 表示アイコンのrectアイコン自体が32x32です
		//
		// イベント
		internal event EventHandler DClick;// ダブルクリックイベント用変数
		internal event EventHandler CChanged;
		//
		// クリエーターメソッド T = デザイン上の表示開始座標x,y
		internal IcLbl(ref Theme t, bool AD, int x, int y,float dpi) : this(x, y, dpi) {
			this.ForeColor	= t.ForeColor;		// FK状態スライド切替時の表示色
			// A true AD picks Algfl and Alg, a false one Digfl and Dig, so fps and the drawn
			// bitmap come from the same pair.
			fps			= AD ? t.Algfl : t.Digfl;	// ファイルが指定されていない場合は組込みデフォルトアイコン
			bmp			= AD ? t.Alg : t.Dig;
			this.Click += new EventHandler(IcLbl_Click);
			this.DoubleClick += new EventHandler(IcLbl_DoubleClick);
		}
		// LLimt_ico用 b = 表示アイコン、idx = リスト内の位置
		// selectableでなければ選択しない（プレビュー用）
		internal IcLbl(Bitmap b, int idx, bool selectable, int x, int y, float dpi) : this(x, y, dpi) {
			bmp			= b;
			Idx			= idx;
			// Without selectable no click handlers are attached, so the user can never check the
			// label.
			if(selectable){
				this.Cursor	= Cursors.Hand;
				this.Click += new EventHandler(IcLbl_Click);
				this.DoubleClick += new EventHandler(IcLbl_DoubleClick);
			}
		}
		// 両方の共通部分 x,y = デザイン上の表示開始座標
		private IcLbl(int x, int y, float dpi) {
			// DPI対応
			x	= (int)((float)x * dpi);
			// Scales position, size and icon area by dpi. At 1.25 a design point of 9, 12 lands at
			// 11, 15, the label is 50 square and irc becomes 5, 5, 40, 40.
			y	= (int)((float)y * dpi);
			// !DPI対応
			this.Size	= new System.Drawing.Size((int)(40.0f*dpi), (int)(40.0f*dpi));
			this.Location	= new Point(x,y);
			this.BackColor	= Color.Transparent;
			// 40x40アイコンを前提に32x32をフリースペース標準で表示
			// 指定されたファイルが16x16や24x24の場合は「引き伸して表示」される
			// DPI対応
			irc			= new Rectangle((int)(4.0f*dpi), (int)(4.0f*dpi), (int)(32.0f*dpi), (int)(32.0f*dpi));
			//
			this.Paint += new PaintEventHandler(IcLbl_Paint);
			this.MouseEnter += new EventHandler(IcLbl_MouseEnter);
			this.MouseLeave += new EventHandler(IcLbl_MouseLeave);
		}
		// ラベルクリック
		private void IcLbl_Click(object sender, EventArgs e){
			this.Checked = true;
		}
		// アイコンファイルの描画
		private void IcLbl_Paint(object sender, PaintEventArgs e){
			// DrawImage into irc stretches or shrinks bmp to fill the square inside the margin.
			e.Graphics.DrawImage(bmp,irc);
		}
		/// <summary>
		/// The hover colour shows only on unchecked labels; a checked label keeps Chk.
		/// </summary>
		private void IcLbl_MouseEnter(object sender, EventArgs e) {
			// 色のチェックに文字色は不要です
			BackColor	= ch? Chk : hovBc;
		}
		private void IcLbl_MouseLeave(object sender, EventArgs e) {
			BackColor	= ch ? Chk : Color.Transparent;
		}
		private void IcLbl_DoubleClick(object sender, EventArgs e) {
			// Reports through DClick so the form can close; the form's handler expects this label
			// as the sender.
			DClick(this, e);
		}
	}	// Labeal
}	// Namespace
