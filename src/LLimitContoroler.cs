/*
 * Edits a list of limit notices (LLIcn items) shown in an owner-drawn list box, using the embedded
 * editor LE for one item at a time, and also handles the icon source path and XML import and
 * export. Also holds a dialog for choosing a background image from the default themes or a custom
 * file. init loads entries and the icon path from a LifeLimit, and Save writes them back. Changes
 * are tracked by mdf together with LE.Mdf. SetIcons refills the shared ics list in place and then
 * repaints the list box and the editor icons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace c7 {
	public class LLimtCtrlr : UserControl {
		/// <summary>
		/// 限界お知らせ画像リスト
		/// </summary>
		private List<Bitmap> ics;
		/// <summary>
		/// Set by list, icon-path, import and reset actions. Mdf also reports unsaved editor
		/// changes, so Save writes when either kind is pending.
		/// </summary>
		private bool mdf = false;
		internal bool Mdf { get { return mdf || LE.Mdf; } }
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LLimtCtrlr() {
			InitializeComponent();
			SetLLLbx();
			ics = new List<Bitmap>();
			// ics must be created before LE.init receives it.
			LE.init(ref ics);
		}
		private IContainer components = null;
		private LLimtListBox LLLbx;
		private Button AdBtn;
		private Button KsnBtn;
		private Button DelBtn;
		private GroupBox groupBox1;
		private LLimtEditer LE;
		private GroupBox groupBox2;
		private LinkLabel ILsLnk;
		private Button IlsBtn;
		private TextBox IlsTbx;
		private ToolTip tips;
		private MenuStrip mstp;
		private ToolStripMenuItem opMenu;
		private ToolStripMenuItem ImpMenu;
		private ToolStripMenuItem ExpMenu;
		private ToolStripMenuItem ACMenu;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem RstMenu;
		private Button cpyBtn;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.AdBtn = new System.Windows.Forms.Button();
			this.KsnBtn = new System.Windows.Forms.Button();
			this.DelBtn = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cpyBtn = new System.Windows.Forms.Button();
			this.mstp = new System.Windows.Forms.MenuStrip();
			this.opMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.ImpMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.ExpMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.RstMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.ACMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.LE = new c7.LLimtEditer();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.ILsLnk = new System.Windows.Forms.LinkLabel();
			this.IlsBtn = new System.Windows.Forms.Button();
			this.IlsTbx = new System.Windows.Forms.TextBox();
			this.tips = new System.Windows.Forms.ToolTip(this.components);
			this.LLLbx = new c7.LLimtListBox();
			this.groupBox1.SuspendLayout();
			this.mstp.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// AdBtn
			// 
			this.AdBtn.AutoSize = true;
			this.AdBtn.BackgroundImage = global::c7.Properties.Resources.add;
			this.AdBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.AdBtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.AdBtn.FlatAppearance.BorderSize = 0;
			this.AdBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.AdBtn.Location = new System.Drawing.Point(8, 19);
			this.AdBtn.Name = "AdBtn";
			this.AdBtn.Size = new System.Drawing.Size(22, 22);
			this.AdBtn.TabIndex = 0;
			this.tips.SetToolTip(this.AdBtn, "新規の「お知らせ」を作成します。");
			this.AdBtn.UseVisualStyleBackColor = true;
			this.AdBtn.Click += new System.EventHandler(this.AdBtn_Click);
			// 
			// KsnBtn
			// 
			this.KsnBtn.AutoSize = true;
			this.KsnBtn.BackgroundImage = global::c7.Properties.Resources.sv;
			this.KsnBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.KsnBtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.KsnBtn.FlatAppearance.BorderSize = 0;
			this.KsnBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.KsnBtn.Location = new System.Drawing.Point(43, 19);
			this.KsnBtn.Name = "KsnBtn";
			this.KsnBtn.Size = new System.Drawing.Size(22, 22);
			this.KsnBtn.TabIndex = 1;
			this.tips.SetToolTip(this.KsnBtn, "編集中の「お知らせ」を保存します。");
			this.KsnBtn.UseVisualStyleBackColor = true;
			this.KsnBtn.Click += new System.EventHandler(this.KsnBtn_Click);
			// 
			// DelBtn
			// 
			this.DelBtn.AutoSize = true;
			this.DelBtn.BackgroundImage = global::c7.Properties.Resources.del;
			this.DelBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.DelBtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.DelBtn.FlatAppearance.BorderSize = 0;
			this.DelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.DelBtn.Location = new System.Drawing.Point(115, 19);
			this.DelBtn.Name = "DelBtn";
			this.DelBtn.Size = new System.Drawing.Size(22, 22);
			this.DelBtn.TabIndex = 2;
			this.tips.SetToolTip(this.DelBtn, "編集中の「お知らせ」を削除します。");
			this.DelBtn.UseVisualStyleBackColor = true;
			this.DelBtn.Click += new System.EventHandler(this.DelBtn_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cpyBtn);
			this.groupBox1.Controls.Add(this.mstp);
			this.groupBox1.Controls.Add(this.LE);
			this.groupBox1.Controls.Add(this.DelBtn);
			this.groupBox1.Controls.Add(this.AdBtn);
			this.groupBox1.Controls.Add(this.KsnBtn);
			this.groupBox1.Location = new System.Drawing.Point(205, 73);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(200, 166);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "活動お知らせの編集";
			// 
			// cpyBtn
			// 
			this.cpyBtn.AutoSize = true;
			this.cpyBtn.BackgroundImage = global::c7.Properties.Resources.asv;
			this.cpyBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.cpyBtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cpyBtn.FlatAppearance.BorderSize = 0;
			this.cpyBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cpyBtn.Location = new System.Drawing.Point(73, 19);
			this.cpyBtn.Margin = new System.Windows.Forms.Padding(0);
			this.cpyBtn.Name = "cpyBtn";
			this.cpyBtn.Size = new System.Drawing.Size(22, 22);
			this.cpyBtn.TabIndex = 22;
			this.cpyBtn.TabStop = false;
			this.tips.SetToolTip(this.cpyBtn, "表示中の「お知らせ」をコピーします。");
			this.cpyBtn.UseVisualStyleBackColor = true;
			this.cpyBtn.Click += new System.EventHandler(this.cpyBtn_Click);
			// 
			// mstp
			// 
			this.mstp.AutoSize = false;
			this.mstp.BackColor = System.Drawing.Color.Transparent;
			this.mstp.Dock = System.Windows.Forms.DockStyle.None;
			this.mstp.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.mstp.GripMargin = new System.Windows.Forms.Padding(0);
			this.mstp.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.mstp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.opMenu});
			this.mstp.Location = new System.Drawing.Point(166, 16);
			this.mstp.Name = "mstp";
			this.mstp.Padding = new System.Windows.Forms.Padding(0);
			this.mstp.Size = new System.Drawing.Size(26, 26);
			this.mstp.Stretch = false;
			this.mstp.TabIndex = 20;
			this.tips.SetToolTip(this.mstp, "オプションメニューです");
			// 
			// opMenu
			// 
			this.opMenu.AutoSize = false;
			this.opMenu.BackColor = System.Drawing.Color.Transparent;
			this.opMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.opMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ImpMenu,
            this.ExpMenu,
            this.toolStripSeparator1,
            this.RstMenu,
            this.ACMenu});
			this.opMenu.Image = global::c7.Properties.Resources.op;
			this.opMenu.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.opMenu.Name = "opMenu";
			this.opMenu.Padding = new System.Windows.Forms.Padding(0);
			this.opMenu.ShowShortcutKeys = false;
			this.opMenu.Size = new System.Drawing.Size(24, 24);
			this.opMenu.Text = "OP";
			this.opMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.opMenu.ToolTipText = "オプションメニューです";
			// 
			// ImpMenu
			// 
			this.ImpMenu.BackColor = System.Drawing.SystemColors.Control;
			this.ImpMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ImpMenu.Name = "ImpMenu";
			this.ImpMenu.Padding = new System.Windows.Forms.Padding(0);
			this.ImpMenu.ShowShortcutKeys = false;
			this.ImpMenu.Size = new System.Drawing.Size(127, 20);
			this.ImpMenu.Text = "インポート";
			this.ImpMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.ImpMenu.ToolTipText = "テーマをリストでインポートします";
			this.ImpMenu.Click += new System.EventHandler(this.ImpMenu_Click);
			// 
			// ExpMenu
			// 
			this.ExpMenu.BackColor = System.Drawing.SystemColors.Control;
			this.ExpMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ExpMenu.Name = "ExpMenu";
			this.ExpMenu.Padding = new System.Windows.Forms.Padding(0);
			this.ExpMenu.ShowShortcutKeys = false;
			this.ExpMenu.Size = new System.Drawing.Size(127, 20);
			this.ExpMenu.Text = "エクスポート";
			this.ExpMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.ExpMenu.ToolTipText = "テーマをリストとして出力します。";
			this.ExpMenu.Click += new System.EventHandler(this.ExpMenu_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(124, 6);
			// 
			// RstMenu
			// 
			this.RstMenu.Name = "RstMenu";
			this.RstMenu.Size = new System.Drawing.Size(127, 22);
			this.RstMenu.Text = "初期化";
			this.RstMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.RstMenu.ToolTipText = "初期値を読み込みます。";
			this.RstMenu.Click += new System.EventHandler(this.RstMenu_Click);
			// 
			// ACMenu
			// 
			this.ACMenu.Name = "ACMenu";
			this.ACMenu.Size = new System.Drawing.Size(127, 22);
			this.ACMenu.Text = "すべて削除";
			this.ACMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.ACMenu.ToolTipText = "すべての「活動お知らせ」を削除します。";
			this.ACMenu.Click += new System.EventHandler(this.ACMenu_Click);
			// 
			// LE
			// 
			this.LE.BackColor = System.Drawing.Color.Transparent;
			this.LE.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.LE.Location = new System.Drawing.Point(6, 43);
			this.LE.Name = "LE";
			this.LE.Size = new System.Drawing.Size(186, 121);
			this.LE.TabIndex = 3;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.ILsLnk);
			this.groupBox2.Controls.Add(this.IlsBtn);
			this.groupBox2.Controls.Add(this.IlsTbx);
			this.groupBox2.Location = new System.Drawing.Point(205, 4);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(200, 63);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "アイコンファイルの指定";
			// 
			// ILsLnk
			// 
			this.ILsLnk.AutoSize = true;
			this.ILsLnk.Location = new System.Drawing.Point(9, 43);
			this.ILsLnk.Name = "ILsLnk";
			this.ILsLnk.Size = new System.Drawing.Size(120, 15);
			this.ILsLnk.TabIndex = 2;
			this.ILsLnk.TabStop = true;
			this.ILsLnk.Text = "登録アイコンのプレビュー";
			this.tips.SetToolTip(this.ILsLnk, "「お知らせ」アイコンをプレビューします。");
			this.ILsLnk.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ILsLnk_LinkClicked);
			// 
			// IlsBtn
			// 
			this.IlsBtn.BackgroundImage = global::c7.Properties.Resources.br;
			this.IlsBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.IlsBtn.Cursor = System.Windows.Forms.Cursors.Hand;
			this.IlsBtn.FlatAppearance.BorderSize = 0;
			this.IlsBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.IlsBtn.Location = new System.Drawing.Point(170, 17);
			this.IlsBtn.Name = "IlsBtn";
			this.IlsBtn.Size = new System.Drawing.Size(20, 20);
			this.IlsBtn.TabIndex = 1;
			this.tips.SetToolTip(this.IlsBtn, "ファイルの場所を参照します");
			this.IlsBtn.UseVisualStyleBackColor = true;
			this.IlsBtn.Click += new System.EventHandler(this.IlsBtn_Click);
			// 
			// IlsTbx
			// 
			this.IlsTbx.Location = new System.Drawing.Point(6, 17);
			this.IlsTbx.Name = "IlsTbx";
			this.IlsTbx.Size = new System.Drawing.Size(160, 23);
			this.IlsTbx.TabIndex = 0;
			this.tips.SetToolTip(this.IlsTbx, "「お知らせ」で表示するアイコンリスト／アイコンを右の「参照」から指定し追加できます。");
			this.IlsTbx.TextChanged += new System.EventHandler(this.IlsTbx_TextChanged);
			// 
			// LLLbx
			// 
			this.LLLbx.BackColor = System.Drawing.Color.White;
			this.LLLbx.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.LLLbx.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.LLLbx.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.LLLbx.ForeColor = System.Drawing.SystemColors.WindowText;
			this.LLLbx.ItemHeight = 34;
			this.LLLbx.Location = new System.Drawing.Point(0, 0);
			this.LLLbx.Margin = new System.Windows.Forms.Padding(0);
			this.LLLbx.Name = "LLLbx";
			this.LLLbx.ScrollAlwaysVisible = true;
			this.LLLbx.Size = new System.Drawing.Size(200, 240);
			this.LLLbx.Sorted = true;
			this.LLLbx.TabIndex = 0;
			this.tips.SetToolTip(this.LLLbx, "編集する「お知らせ」を選択します");
			this.LLLbx.SelectedIndexChanged += new System.EventHandler(this.LLLbx_SelectedIndexChanged);
			// 
			// LLimtCtrlr
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.LLLbx);
			this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.Name = "LLimtCtrlr";
			this.Size = new System.Drawing.Size(411, 245);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.mstp.ResumeLayout(false);
			this.mstp.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}

		private void SetLLLbx() {
			float sx = MainFrm.dpi;
			// Scales the designer sizes by MainFrm.dpi. At 1.5, for example, the item height 34
			// becomes 51 and the size becomes 300×367, since 245*1.5 truncates to 367.
			LLLbx.ItemHeight = (int)(34 * sx);
			LLLbx.Size = new Size((int)(200 * sx), (int)(245 * sx));
		}
		/// <summary>
		/// Setting IlsTbx.Text fires TextChanged, which sets mdf, so mdf is cleared last to mark
		/// freshly loaded data as unchanged.
		/// </summary>
		public void init(ref LifeLimit fL) {
			LLLbx.init(ref fL, ref ics);
			IlsTbx.Text = fL.ips;
			SetIcons();

			mdf = false;
		}

		/// <summary>
		/// Returns false only when the editor has pending changes and SV rejects them; otherwise it
		/// returns true.
		/// </summary>
		internal bool Chek() {
			if(LE.Mdf && !SV()) {
				return false;
			}
			return true;
		}
		internal void Save(ref LifeLimit fL) {
			if(!Mdf) return;
			LLLbx.Save(ref fL);
			fL.ips = IlsTbx.Text;
			mdf = false;
		}

		/// <summary>
		/// アイコンリストのコントローラー
		/// </summary>
		private void IlsTbx_TextChanged(object sender, EventArgs e) {
			mdf = true;
		}
		private void IlsBtn_Click(object sender, EventArgs e) {
			using(OpenFileDialog ofd = new OpenFileDialog()) {
				ofd.Filter = "アイコンファイル|*.ico;*.icl|画像ファイル|*.bmp;*.png;*.gif;*.jpg;*.jpeg|すべて|*.*";

				if(File.Exists(IlsTbx.Text)) ofd.InitialDirectory = Path.GetDirectoryName(IlsTbx.Text);
				ofd.FileName = IlsTbx.Text;

				ofd.Title = "アイコンファイル・もしくはアイコンリストファイルを選択してください。";
				if(ofd.ShowDialog() == DialogResult.Cancel) return;
				IlsTbx.Text = ofd.FileName;
				SetIcons();
			}
		}
		internal void SetIcons() {
			// The default images always come first and the file's icons are appended after them,
			// so an empty path leaves only the defaults.
			ics.Clear();
			LifeLimit.SetDefImgs(ref ics);
			if(!string.IsNullOrEmpty(IlsTbx.Text) && !LifeLimit.Getbmps(IlsTbx.Text, ref ics)) msgbx.wshow("リストからアイコンの取得に失敗しました。ファイルを指定し直してください。", "アラームインポートの失敗");
			LLLbx.Refresh();
			LE.IcnRefresh();
		}
		private void ILsLnk_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			using(LLimt_ico f = new LLimt_ico(ref ics, false)) {
				f.ShowDialog();
			}
		}
		/// <summary>
		/// LLコントローラーボタン
		/// </summary>
		private void AdBtn_Click(object sender, EventArgs e) {
			// The prompt appears only when the editor has changes. Answering no discards them
			// through LE.Clear, and a failed SV aborts so the editor keeps its contents.
			if(LE.Mdf && msgbx.ynshow("変更されています。保存しますか？", "変更確認") && !SV()) return;
			LLLbx.SelectedIndices.Clear();
			LE.Clear();
		}
		private void KsnBtn_Click(object sender, EventArgs e) {
			if(!LE.Mdf) return;
			SV();
		}
		private bool SV() {
			// On a validation failure the list is left untouched. A success marks mdf and
			// re-sorts, because an overwritten item may now belong elsewhere.
			if(!LE.Chek()) return false;
			// 編集上書き
			if(LE.LEdit()) LE.LSave();
			// 新規は追加後に編集対象として結び付け、次の保存で二重に追加しない
			else { LLIcn n = LE.GetLLIcn(); LLLbx.Items.Add(n); LE.LLoad(ref n); }
			mdf = true;
			LLLbx.SSort();
			LLLbx.Refresh();
			return true;
		}
		private void cpyBtn_Click(object sender, EventArgs e) {
			// Copies the editor's current contents, renaming the message if it already exists. The
			// selection is then cleared so the copy is loaded unbound and the next save adds it as
			// a new item.
			if(LLLbx.SelectedIndex < 0) return;
			LLIcn ll = LE.GetLLIcn();
			if(tchk(ll.msg)) ll.msg = nnm(ll.msg);
			LLLbx.SelectedIndices.Clear();
			LE.LCopy(ref ll);
		}
		/// <summary>
		/// Appends an increasing counter until the name is unused. If "A" and "A(1)" are taken, it
		/// returns "A(2)". The "(0)" format prints the parentheses literally.
		/// </summary>
		private string nnm(string nm = "新規") {
			string nnmm = nm;
			int c = 1;
			while(tchk(nnmm)) {
				nnmm = nm + c.ToString("(0)");
				c++;
			}
			return nnmm;
		}
		private bool tchk(string t) {
			foreach(LLIcn n in LLLbx.Items) {
				// Exact, case-sensitive comparison against every item's msg.
				if(t.Equals(n.msg)) {
					return true;
				}
			}
			return false;
		}
		private void DelBtn_Click(object sender, EventArgs e) {
			// mdf is set only when LstDel reports that something was removed.
			if(LE.LstDel(ref LLLbx)) mdf = true;
		}
		private void LLLbx_SelectedIndexChanged(object sender, EventArgs e) {
			if(LLLbx.SelectedIndex < 0) return;
			LLIcn ll = (LLIcn)LLLbx.SelectedItem;
			// If the editor already matches the selected item, it is neither prompted for nor
			// reloaded.
			if(LE.refMach(ref ll)) return;
			if(LE.Mdf && msgbx.ynshow("変更されています。保存しますか？", "変更確認") && !SV()) return;

			LE.Clear();
			LE.LLoad(ref ll);
		}
		private void ExpMenu_Click(object sender, EventArgs e) {
			using(SaveFileDialog sfd = new SaveFileDialog()) {
				sfd.Title = "「限界お知らせ」リストの保存先を指定してください。";
				// Default name uses hour, minutes and seconds, e.g. 14:05:09 on a given day gives
				// "..._140509_LLinfos.xml".
				sfd.FileName = DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_LLinfos.xml";
				// The filter accepts only names ending in LLinfos.xml, which matches the default
				// name and the import filter.
				sfd.Filter = "LLinfos.xmlファイル|*LLinfos.xml";
				if(sfd.ShowDialog() == DialogResult.Cancel) return;
				Exp(sfd.FileName);
			}
		}
		private void Exp(string ps) {
			List<LLIcn> ls = new List<LLIcn>();
			// Every list item must be an LLIcn or the cast throws. The serializer is built for
			// List<LLIcn>.
			foreach(LLIcn l in LLLbx.Items) ls.Add(l);

			XmlSerializer serializer = new XmlSerializer(typeof(List<LLIcn>));
			try {
				// FileMode.Create overwrites an existing file. Errors are reported to the user and
				// not rethrown.
				using(FileStream s = new FileStream(ps, FileMode.Create)) {
					serializer.Serialize(s, ls);
				}
			} catch(Exception e) {
				msgbx.ueshow("限界お知らせのエクスポートに失敗しました。", "限界お知らせエクスポートの失敗", e);
			}
		}
		private void ImpMenu_Click(object sender, EventArgs e) {
			using(OpenFileDialog ofd = new OpenFileDialog()) {
				ofd.Title = "インポートするLLinfos.xmlファイルを選択してください。";
				ofd.Filter = "LLinfos.xmlファイル|*LLinfos.xml";
				if(ofd.ShowDialog() == DialogResult.Cancel) return;

				if(Imp(ofd.FileName)){ mdf = true; }
			}
		}
		//開く
		private bool Imp(string ps) {
			List<LLIcn> fs = new List<LLIcn>();
			XmlSerializer serializer = new XmlSerializer(typeof(List<LLIcn>));
			try {
				using(FileStream s = new FileStream(ps, FileMode.Open)) {
					fs = (List<LLIcn>)serializer.Deserialize(s);
				}
			} catch(Exception e) {
				msgbx.ueshow("限界お知らせのインポートに失敗しました。\r\n原因を確認の上リトライしてください。", "限界お知らせインポートの失敗", e);
				return false;
			}
			LLLbx.SuspendLayout();
			// Entries are merged from the last to the first. If two entries in the file share a
			// condition, the earlier one is applied second and replaces the later, so the first
			// occurrence wins.
			for(int i = fs.Count - 1; i >= 0; i--) SetLL(fs[i]);
			LLLbx.SSort();
			LLLbx.ResumeLayout();
			// An empty file returns false, so the caller leaves mdf unset.
			return fs.Count > 0;
		}
		private void ACMenu_Click(object sender, EventArgs e) {
			if(!msgbx.ynshow("すべての「限界お知らせ」を削除します。よろしいですか？", "削除の確認"))
				return;
			LLLbx.Items.Clear();
			mdf = true;
		}
		private void RstMenu_Click(object sender, EventArgs e) {
			if(!msgbx.ynshow("「限界お知らせ」を初期化します。同じ条件のメッセージは上書きされます。よろしいですか？", "削除の確認"))
				return;
			// Defaults are merged through SetLL: entries with the same condition are overwritten
			// and all others are kept.
			List<LLIcn> ls = LifeLimit.GetDefLLinfo();
			for(int i = ls.Count - 1; i >= 0; i--) SetLL(ls[i]);
			mdf = true;
			LLLbx.SSort();
			LLLbx.Refresh();
		}
		/// <summary>
		/// Replaces the first item whose kind and key match: pr against pr, spn against spn, and
		/// jst for time. Any other kind never matches and is appended.
		/// </summary>
		private void SetLL(LLIcn l) {
			for(int i = 0; i < LLLbx.Items.Count; i++) {
				LLIcn ll = (LLIcn)LLLbx.Items[i];
				if(l.llht != ll.llht) continue;
				switch(l.llht) {
					case LLht.pr: if(l.pr == ll.pr) { LLLbx.Items[i] = l; return; } break;
					case LLht.spn: if(l.spn == ll.spn) { LLLbx.Items[i] = l; return; } break;
					case LLht.time: if(l.jst == ll.jst) { LLLbx.Items[i] = l; return; } break;
				}
			}
			LLLbx.Items.Add(l);
		}
	}
	/// <summary>
	/// Dialog with one bpLbl per default theme and one ExLbl for a custom file. Handlers keep at
	/// most one of them checked, and after closing the caller reads GetBgi and Custm.
	/// </summary>
	class Theme_bgi : Form {
		private IContainer components = null;
		private ToolTip tips;
		private Button OKBtn;
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.tips = new System.Windows.Forms.ToolTip(this.components);
			this.OKBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.OKBtn.Location = new System.Drawing.Point(241, 123);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(38, 23);
			this.OKBtn.TabIndex = 20;
			this.OKBtn.Text = "閉る";
			this.OKBtn.UseVisualStyleBackColor = true;
			this.OKBtn.Click += new System.EventHandler(this.Close_Click);
			// 
			// Theme_bgi
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(284, 156);
			this.Controls.Add(this.OKBtn);
			this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Theme_bgi";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "背景画像の選択";
			this.DoubleClick += new System.EventHandler(this.Close_Click);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Theme_bgi_FormClosing);
			this.ResumeLayout(false);

		}
		private float dpi = 1.0F;
		internal Theme_bgi() {
			InitializeComponent();
			dpi = MainFrm.dpi;
			List<Theme> thms = ThemePark.GetDefs();
			for(int i = 0;i < thms.Count;i++){
				Theme t = thms[i];
				// Lays the labels out in three columns 90 apart and rows 25 apart. For example,
				// i=4 is placed at (100, 35) before dpi scaling.
				bpLbl b = new bpLbl(ref t, 10 + (i % 3) * 90, 10 + (i / 3) * 25, dpi);
				b.DClick += new EventHandler(bp_DClick);
				b.CChanged+=new EventHandler(bp_CChanged);
				tips.SetToolTip(b, t.Title);
				Controls.Add(b);
			}
			ex = new ExLbl(true);
			ex.DClick += new System.EventHandler(ex_DClick);
			ex.CChanged += new System.EventHandler(ex_CChanged);
			tips.SetToolTip(ex, "画像ファイルを指定する場合はココをクリックしてください");
			Controls.Add(ex);
		}
		private ExLbl ex;
		private void ex_CChanged(object sender, System.EventArgs e) {
			for(int i = 0; i < Controls.Count; i++) {
				// Exact type match, so controls derived from bpLbl are skipped.
				if(Controls[i].GetType() != typeof(bpLbl)) continue;
				((bpLbl)Controls[i]).Checked = false;
			}
		}
		private void ex_DClick(object sender, System.EventArgs e) {
			ex.Checked = true;
			Close();
		}
		private void bp_CChanged(object s, EventArgs e) {
			for(int i = 0; i < Controls.Count; i++) {
				if(Controls[i].GetType() != typeof(bpLbl)) continue;
				bpLbl c = (bpLbl)Controls[i];
				// Skips the sender so its own check stays set.
				if(ReferenceEquals(c, s)) continue;
				if(c.Checked) c.Checked = false;
			}
			ex.Checked = false;
		}
		private void bp_DClick(object s, EventArgs e) {
			((bpLbl)s).Checked = true;
			Close();
		}
		internal bool Custm { get { return ex.Checked; } }

		/// <summary>
		/// A path that matches no theme's fps is treated as a custom file and passed to ex.
		/// </summary>
		internal void SetBgi(string ti) {
			foreach(System.Windows.Forms.Control c in Controls) {
				if(c.GetType() != typeof(bpLbl)) continue;
				bpLbl l = (bpLbl)c;
				if(l.fps == ti) {
					l.Checked = true;
					return;
				}
			}
			ex.init(ti, true);
		}
		internal string GetBgi() {
			// The custom choice takes precedence. Returns null when nothing is checked.
			if(ex.Checked) return ex.fps;
			foreach(System.Windows.Forms.Control c in Controls) {
				if(c.GetType() != typeof(bpLbl)) continue;
				bpLbl l = (bpLbl)c;
				if(l.Checked) return l.fps;
			}
			return null;
		}

		/// <summary>
		/// ファイル指定での画像ファイル存在チェック
		/// </summary>
		private void Theme_bgi_FormClosing(object sender, FormClosingEventArgs e) {
			// Blocks only closes with CloseReason.UserClosing where the custom option is checked
			// but its file does not exist.
			if(e.CloseReason == CloseReason.UserClosing && ex.Checked && !File.Exists(ex.fps)) {
				msgbx.wshow("ファイル指定が選択されていますが、ファイルが選択されていません。\r\n背景画像ファイルを指定してください。", "選択確認");
				e.Cancel = true;
			}
		}
		#region "ボタン配置"
		private void Close_Click(object sender, EventArgs e) {
			Close();
		}
		#endregion
	}
}
