using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace c7
{
	////////////////////////////////////////////////////////////
	// 活動お知らせアイコンの選択・プレビュー
	// 一覧のアイコンはリスト内の位置(インデックス)で識別する
	// selectable = false のときはプレビューのみ（選択もファイル指定も無し）
	// DPI対応
	////////////////////////////////////////////////////////////
	internal class LLimt_ico : Form {
		// クリエーターメソッド
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip tips;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Panel icPnl;	// アイコンタイルを並べる（多い時はスクロール）
		private	ExLbl	ex;		// 「画像のファイル指定」 selectableの時だけ
		private float	dpi		{get; set;}
		private bool	sel;		// 選択できるか
		private object	pst;		// SetIconで渡された値（何も変えなかったときに返す）

		private const int	cols	= 6;	// 1行のタイル数
		private const int	mrows	= 5;	// スクロールなしで見せる行数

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
			icPnl = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			//
			this.icPnl.AutoScroll = true;
			this.icPnl.BackColor = Color.White;
			this.icPnl.Location = new System.Drawing.Point(0, 0);
			this.icPnl.Name = "icPnl";
			this.icPnl.Size = new System.Drawing.Size(284, 112);
			this.icPnl.TabIndex = 0;
			this.icPnl.DoubleClick += new EventHandler(Close_Click);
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
			// LLimt_ico
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.ClientSize = new System.Drawing.Size(284, 156);
			this.Controls.Add(this.icPnl);
			this.Controls.Add(this.OKBtn);
			this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "LLimt_ico";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "アイコン選択";
			this.DoubleClick += new EventHandler(Close_Click);
			this.FormClosing += LLimt_ico_FormClosing;
			this.ResumeLayout(false);
		}
		////////////////////////////////////////////////////////////
		// Construkter
		// icons : お知らせアイコンのリスト（組込みが先頭、続いてアイコンファイルから）
		// selectable : trueで選択ダイアログ、falseでプレビュー
		internal LLimt_ico(ref List<Bitmap> icons, bool selectable) {
			InitializeComponent();
			dpi	= MainFrm.dpi;
			sel	= selectable;
			if(!sel){ this.Text = "登録アイコンのプレビュー"; }
			for(int i = 0; i < icons.Count; i ++){
				IcLbl	il = new IcLbl(
					icons[i]
					, i		// リスト内の位置が識別子
					, sel
					, 9 + (i % cols) * 45, 6 + (i / cols) * 50	// DPI対応
					, dpi
				);
				il.DClick += new EventHandler(il_DClick);
				il.CChanged += new EventHandler(il_CChanged);
				tips.SetToolTip(il, "No." + i.ToString());
				icPnl.Controls.Add(il);
			}
			// タイルの行数で高さを決める（多い時はスクロール）
			int	rows	= Math.Max(1, (icons.Count + cols - 1) / cols);
			int	ph		= 6 + Math.Min(rows, mrows) * 50;
			int	y		= ph + 4;
			// スクロールする時は縦スクロールバーの分だけ広げる
			int	sw		= rows > mrows ? SystemInformation.VerticalScrollBarWidth : 0;
			icPnl.Size	= new Size((int)(284 * dpi) + sw, (int)(ph * dpi));
			// 画像
			if(sel){
				ex	= new ExLbl(true);
				ex.Location	= new Point((int)(9 * dpi), (int)(y * dpi));
				ex.DClick += new EventHandler(ex_DClick);
				ex.CChanged += new EventHandler(ex_CChanged);
				tips.SetToolTip(ex, "画像ファイルを指定する場合はココをクリックしてください");
				this.Controls.Add(ex);
				y	+= 36;
			}
			OKBtn.Location	= new Point((int)(241 * dpi) + sw, (int)(y * dpi));
			this.ClientSize	= new Size((int)(284 * dpi) + sw, (int)((y + 33) * dpi));
		}
		////////////////////////////////////////////////////////////
		// 参照ファイル指定が選択された
		private void ex_CChanged(object sender, EventArgs e){
			foreach(Control o in icPnl.Controls){
				if(o.GetType() == typeof(IcLbl)){
					((IcLbl)o).Checked = false;
				}
			}
		}
		////////////////////////////////////////////////////////////
		// ファイルが指定ついた
		private void ex_DClick(object sender, EventArgs e) {
			ex.Checked	= true;
			this.Close();
		}
		////////////////////////////////////////////////////////////
		// ラベル選択が変化したとき、現在選択ラベル以外のチェック状態を解除する
		private void il_CChanged(object s, EventArgs e){
			foreach(Control o in icPnl.Controls){
				if(o.GetType() == typeof(IcLbl)){
					IcLbl cl = (IcLbl)o;
					if(!ReferenceEquals(cl, s) && cl.Checked){
						cl.Checked = false;
					}
				}
			}
			if(ex != null){ ex.Checked	= false; }
		}
		////////////////////////////////////////////////////////////
		// アイコンがダブルクリックされたら選択して閉じる
		private void il_DClick(object s, EventArgs e){
			((IcLbl)s).Checked = true;
			Close();
		}
		////////////////////////////////////////////////////////////
		//
		//AppControl Interface
		//
		////////////////////////////////////////////////////////////
		// ic : null（未指定）, string（画像ファイルのパス）, int（アイコンのインデックス）
		internal void SetIcon(object ic){
			pst	= ic;
			if(ic == null){ return; }
			if(ic.GetType() == typeof(int)){
				foreach(Control o in icPnl.Controls){
					if(o.GetType() == typeof(IcLbl)){
						IcLbl	il	= (IcLbl)o;
						if(il.Idx == (int)ic){
							il.Checked	= true;
							return;
						}
					}
				}
				// 一覧に無いインデックス（アイコンファイルが変わった等）は選択なし
				return;
			}
			if(ex != null){ ex.init((string)ic, true); }
		}
		// SetIconと同じ型で返す。何も選択されていなければ渡された値のまま
		internal object GetIcon(){
			if(ex != null && ex.Checked){
				return	ex.fps;
			}
			foreach(Control o in icPnl.Controls){
				if(o.GetType() == typeof(IcLbl)){
					IcLbl	il	= (IcLbl)o;
					if(il.Checked){
						return	il.Idx;
					}
				}
			}
			return	pst;
		}
		////////////////////////////////////////////////////////////
		// クローズ前処理
		private void LLimt_ico_FormClosing(object sender, FormClosingEventArgs e) {
			if(e.CloseReason == CloseReason.UserClosing){
				// ファイル指定が選ばれているなら、ファイルが無いと閉じられない
				if(ex != null && ex.Checked && !System.IO.File.Exists(ex.fps)){
					msgbx.wshow("ファイル指定が選択されていますが、ファイルが選択されていません。\n 画像ファイルを指定してください。","選択確認");
					e.Cancel	= true;
				}
			}
		}
		private void Close_Click(object sender, EventArgs e){
			Close();
		}
	}
}
