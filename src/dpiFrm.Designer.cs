using System;
using System.Drawing;
using System.Windows.Forms;

namespace c7 {
	partial class dpiFrm {
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用されているすべてのリソースをクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージリソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		void InitializeComponent()
		{
			this.lbl = new System.Windows.Forms.Label();
			this.tbx_ps = new System.Windows.Forms.TextBox();
			this.lnk_dwnload = new System.Windows.Forms.LinkLabel();
			this.btn_cls = new System.Windows.Forms.Button();
			this.btn_fix = new System.Windows.Forms.Button();
			this.lbl_status = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.btn_ps = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.cbx_fix = new System.Windows.Forms.CheckBox();
			this.pnl = new System.Windows.Forms.Panel();
			this.pnl.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbl
			// 
			this.lbl.AutoSize = true;
			this.lbl.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lbl.ForeColor = System.Drawing.SystemColors.InfoText;
			this.lbl.Location = new System.Drawing.Point(12, 9);
			this.lbl.Name = "lbl";
			this.lbl.Size = new System.Drawing.Size(440, 36);
			this.lbl.TabIndex = 0;
			this.lbl.Text = "表示サイズとの不一致が検知されました。より綺麗なアイコンを表示するには、" +
	"\r\n専用のアイコンファイルを取得し、適用してください。";
			// 
			// tbx_ps
			// 
			this.tbx_ps.Location = new System.Drawing.Point(48, 105);
			this.tbx_ps.Name = "tbx_ps";
			this.tbx_ps.Size = new System.Drawing.Size(351, 25);
			this.tbx_ps.TabIndex = 1;
			// 
			// lnk_dwnload
			// 
			this.lnk_dwnload.AutoSize = true;
			this.lnk_dwnload.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lnk_dwnload.Location = new System.Drawing.Point(9, 9);
			this.lnk_dwnload.Name = "lnk_dwnload";
			this.lnk_dwnload.Size = new System.Drawing.Size(336, 17);
			this.lnk_dwnload.TabIndex = 2;
			this.lnk_dwnload.TabStop = true;
			this.lnk_dwnload.Text = "最適なアイコンをquaderoからダウンロード(無料)する";
			this.lnk_dwnload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnk_dwnload_LinkClicked);
			// 
			// btn_cls
			// 
			this.btn_cls.Location = new System.Drawing.Point(360, 252);
			this.btn_cls.Name = "btn_cls";
			this.btn_cls.Size = new System.Drawing.Size(69, 29);
			this.btn_cls.TabIndex = 3;
			this.btn_cls.Text = "終了";
			this.btn_cls.UseVisualStyleBackColor = true;
			this.btn_cls.Click += new System.EventHandler(this.btn_cls_Click);
			// 
			// btn_fix
			// 
			this.btn_fix.Location = new System.Drawing.Point(285, 252);
			this.btn_fix.Name = "btn_fix";
			this.btn_fix.Size = new System.Drawing.Size(69, 29);
			this.btn_fix.TabIndex = 4;
			this.btn_fix.Text = "適用";
			this.btn_fix.UseVisualStyleBackColor = true;
			this.btn_fix.Click += new System.EventHandler(this.btn_fix_Click);
			// 
			// lbl_status
			// 
			this.lbl_status.AutoSize = true;
			this.lbl_status.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lbl_status.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.lbl_status.Location = new System.Drawing.Point(37, 57);
			this.lbl_status.Name = "lbl_status";
			this.lbl_status.Size = new System.Drawing.Size(252, 36);
			this.lbl_status.TabIndex = 5;
			this.lbl_status.Text = "現在 ＝ 標準 96dpi（c71090rsc96.resx)\r\n最適 ＝ 125% 120dpi（c71090rsc120.resx)";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label3.Location = new System.Drawing.Point(9, 108);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 18);
			this.label3.TabIndex = 6;
			this.label3.Text = "場所";
			// 
			// btn_ps
			// 
			this.btn_ps.BackgroundImage = global::c7.Properties.Resources.br;
			this.btn_ps.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btn_ps.FlatAppearance.BorderSize = 0;
			this.btn_ps.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_ps.Location = new System.Drawing.Point(405, 105);
			this.btn_ps.Name = "btn_ps";
			this.btn_ps.Size = new System.Drawing.Size(23, 23);
			this.btn_ps.TabIndex = 7;
			this.btn_ps.UseVisualStyleBackColor = true;
			this.btn_ps.Click += new System.EventHandler(this.btn_ps_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("メイリオ", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label4.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.label4.Location = new System.Drawing.Point(35, 35);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(370, 51);
			this.label4.TabIndex = 8;
			this.label4.Text = "1.クリックするとダウンロードが開始されます。(ブラウザの既定方法で)\r\n2.ダウンロードした" +
	"ファイルを解凍して「場所」に指定します。\r\n3.「適用」ボタンをクリック（ファイルは解析後移動され" +
	"ます）";
			// 
			// cbx_fix
			// 
			this.cbx_fix.AutoSize = true;
			this.cbx_fix.Location = new System.Drawing.Point(15, 256);
			this.cbx_fix.Name = "cbx_fix";
			this.cbx_fix.Size = new System.Drawing.Size(219, 22);
			this.cbx_fix.TabIndex = 10;
			this.cbx_fix.Text = "表示サイズを変更しても通知しない";
			this.cbx_fix.UseVisualStyleBackColor = true;
			// 
			// pnl
			// 
			this.pnl.Controls.Add(this.label4);
			this.pnl.Controls.Add(this.btn_ps);
			this.pnl.Controls.Add(this.label3);
			this.pnl.Controls.Add(this.lnk_dwnload);
			this.pnl.Controls.Add(this.tbx_ps);
			this.pnl.Location = new System.Drawing.Point(1, 99);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(437, 140);
			this.pnl.TabIndex = 11;
			// 
			// dpiFrm
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(452, 293);
			this.Controls.Add(this.pnl);
			this.Controls.Add(this.cbx_fix);
			this.Controls.Add(this.lbl_status);
			this.Controls.Add(this.btn_fix);
			this.Controls.Add(this.btn_cls);
			this.Controls.Add(this.lbl);
			this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "dpiFrm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "表示サイズに最適なアイコンを適用します。";
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.dpiFrm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.dpiFrm_DragEnter);
			this.pnl.ResumeLayout(false);
			this.pnl.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Label lbl;
		private TextBox tbx_ps;
		private LinkLabel lnk_dwnload;
		private Button btn_cls;
		private Button btn_fix;
		private Label lbl_status;
		private Label label3;
		private Button btn_ps;
		private Label label4;
		private CheckBox cbx_fix;
		private Panel pnl;
	}
}
