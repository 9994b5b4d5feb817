/*
 * Keeps a list of alarms and lets the user edit one at a time. The ListView on the left holds
 * AlrmLstItem rows, each wrapping an Alrm. The AlrmEditer on the right is either untied from the
 * list (AE.idx below zero, so a commit adds a row) or tied to the row at AE.idx. aload fills the
 * list with copies from the config, the buttons and menu commit, copy, delete, import, export or
 * clear, and asave writes the list back. Tcnect must run before aload, because new titles and
 * clash checks also ask the timer and launcher controls. Two flags, AE.mdf for the editor and mdf
 * for the list, decide whether anything is written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace c7
{
    // アラーム用コントローラー
    public class AlrmCtrlr : UserControl
    {
        /// <summary>
        /// Owns the tooltip component, so Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SplitContainer SplitContainer3;
        private Button AddBtn;
        private Button SVBtn;
        private Button DLBtn;
        /// <summary>
        /// The editor; its idx is the list index it is tied to, and a negative idx means a commit
        /// adds a new row.
        /// </summary>
        private AlrmEditer AE;
        private SplitContainer SplitContainer2;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        internal ListView LV;
        private ToolTip tips;
        private MenuStrip mstp;
        private ToolStripMenuItem opMenu;
        private ToolStripMenuItem ImpMenu;
        private ToolStripMenuItem ExpMenu;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem ACMenu;
        private Button cpyBtn;
        private TextBox dps;
        private CheckBox dlc;
        private CheckBox aoc;
        private TrackBar dvl;
        /// <summary>
        /// Timer and launcher controls set by Tcnect; nnm, tchk and Contain call them, so they must
        /// be set before any of those run.
        /// </summary>
        private TimrCtrlr tc;
        private TmbsCtrlr tb;
        /// <summary>
        /// List-level change flag; editor changes are tracked separately in AE.mdf.
        /// </summary>
        bool mdf;
        /// <summary>
        /// Column last sorted, -1 before any header click; asc is its direction.
        /// </summary>
        int srt = -1;
        bool asc;

        // 解放時処理
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region コンポーネント初期化
        /// <summary>
        /// Layout: SplitContainer2 puts the list on the left and SplitContainer3 on the right, with
        /// a fixed 39-pixel button strip above the editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SplitContainer3 = new SplitContainer();
            this.cpyBtn = new Button();
            this.mstp = new MenuStrip();
            this.opMenu = new ToolStripMenuItem();
            this.ImpMenu = new ToolStripMenuItem();
            this.ExpMenu = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.ACMenu = new ToolStripMenuItem();
            this.AddBtn = new Button();
            this.SVBtn = new Button();
            this.DLBtn = new Button();
            this.AE = new AlrmEditer();
            this.SplitContainer2 = new SplitContainer();
            this.LV = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.tips = new ToolTip(this.components);
            this.SplitContainer3.Panel1.SuspendLayout();
            this.SplitContainer3.Panel2.SuspendLayout();
            this.SplitContainer3.SuspendLayout();
            this.mstp.SuspendLayout();
            this.SplitContainer2.Panel1.SuspendLayout();
            this.SplitContainer2.Panel2.SuspendLayout();
            this.SplitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // SplitContainer3
            // 
            this.SplitContainer3.Dock = DockStyle.Fill;
            this.SplitContainer3.FixedPanel = FixedPanel.Panel1;
            this.SplitContainer3.IsSplitterFixed = true;
            this.SplitContainer3.Location = new Point(0, 0);
            this.SplitContainer3.Margin = new Padding(0);
            this.SplitContainer3.Name = "SplitContainer3";
            this.SplitContainer3.Orientation = Orientation.Horizontal;
            this.SplitContainer3.Panel1.Controls.Add(this.cpyBtn);
            this.SplitContainer3.Panel1.Controls.Add(this.mstp);
            this.SplitContainer3.Panel1.Controls.Add(this.AddBtn);
            this.SplitContainer3.Panel1.Controls.Add(this.SVBtn);
            this.SplitContainer3.Panel1.Controls.Add(this.DLBtn);
            this.SplitContainer3.Panel2.Controls.Add(this.AE);
            this.SplitContainer3.Size = new Size(228, 245);
            this.SplitContainer3.SplitterDistance = 39;
            this.SplitContainer3.SplitterWidth = 1;
            this.SplitContainer3.TabIndex = 0;
            this.SplitContainer3.TabStop = false;
            // 
            // cpyBtn
            // 
            this.cpyBtn.Cursor = Cursors.Hand;
            this.cpyBtn.FlatAppearance.BorderSize = 0;
            this.cpyBtn.FlatStyle = FlatStyle.Flat;
            this.cpyBtn.Image = c7.Properties.Resources.asv;
            this.cpyBtn.Location = new Point(78, 5);
            this.cpyBtn.Margin = new Padding(0);
            this.cpyBtn.Name = "cpyBtn";
            this.cpyBtn.Size = new Size(22, 23);
            this.cpyBtn.TabIndex = 21;
            this.cpyBtn.TabStop = false;
            this.tips.SetToolTip(this.cpyBtn, "表示中の「アラーム」をコピーします。");
            this.cpyBtn.UseVisualStyleBackColor = true;
            this.cpyBtn.Click += new EventHandler(this.cpyBtn_Click);
            // 
            // mstp
            // 
            this.mstp.AutoSize = false;
            this.mstp.BackColor = Color.Transparent;
            this.mstp.Dock = DockStyle.None;
            this.mstp.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.mstp.GripMargin = new Padding(0);
            this.mstp.ImageScalingSize = new Size(24, 24);
            this.mstp.Items.AddRange(new ToolStripItem[] { this.opMenu });
            this.mstp.Location = new Point(190, 3);
            this.mstp.Name = "mstp";
            this.mstp.Padding = new Padding(0);
            this.mstp.Size = new Size(26, 26);
            this.mstp.Stretch = false;
            this.mstp.TabIndex = 20;
            this.tips.SetToolTip(this.mstp, "オプションメニューです");
            // 
            // opMenu
            // 
            this.opMenu.AutoSize = false;
            this.opMenu.BackColor = Color.Transparent;
            this.opMenu.BackgroundImageLayout = ImageLayout.None;
            this.opMenu.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.opMenu.DropDownItems.AddRange(new ToolStripItem[] { this.ImpMenu, this.ExpMenu, this.toolStripSeparator1, this.ACMenu });
            this.opMenu.Image = c7.Properties.Resources.op;
            this.opMenu.ImageAlign = ContentAlignment.TopLeft;
            this.opMenu.Name = "opMenu";
            this.opMenu.Padding = new Padding(0);
            this.opMenu.Size = new Size(24, 24);
            this.opMenu.Text = "OP";
            this.opMenu.TextImageRelation = TextImageRelation.Overlay;
            this.opMenu.ToolTipText = "オプションメニューです";
            // 
            // ImpMenu
            // 
            this.ImpMenu.BackgroundImageLayout = ImageLayout.None;
            this.ImpMenu.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ImpMenu.ImageScaling = ToolStripItemImageScaling.None;
            this.ImpMenu.Name = "ImpMenu";
            this.ImpMenu.Padding = new Padding(0);
            this.ImpMenu.Size = new Size(128, 20);
            this.ImpMenu.Text = "インポート";
            this.ImpMenu.TextImageRelation = TextImageRelation.Overlay;
            this.ImpMenu.ToolTipText = "アラームをリストでインポートします";
            this.ImpMenu.Click += new EventHandler(this.ImpMenu_Click);
            // 
            // ExpMenu
            // 
            this.ExpMenu.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ExpMenu.Name = "ExpMenu";
            this.ExpMenu.Padding = new Padding(0);
            this.ExpMenu.Size = new Size(128, 20);
            this.ExpMenu.Text = "エクスポート";
            this.ExpMenu.TextImageRelation = TextImageRelation.Overlay;
            this.ExpMenu.ToolTipText = "アラームをリストとして出力します。";
            this.ExpMenu.Click += new EventHandler(this.ExpMenu_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(125, 6);
            // 
            // ACMenu
            // 
            this.ACMenu.BackgroundImageLayout = ImageLayout.None;
            this.ACMenu.ImageScaling = ToolStripItemImageScaling.None;
            this.ACMenu.Name = "ACMenu";
            this.ACMenu.Size = new Size(128, 22);
            this.ACMenu.Text = "すべて削除";
            this.ACMenu.TextImageRelation = TextImageRelation.Overlay;
            this.ACMenu.ToolTipText = "すべてのアラームを削除します。";
            this.ACMenu.Click += new EventHandler(this.ACMenu_Click);
            // 
            // AddBtn
            // 
            this.AddBtn.Cursor = Cursors.Hand;
            this.AddBtn.FlatAppearance.BorderSize = 0;
            this.AddBtn.FlatStyle = FlatStyle.Flat;
            this.AddBtn.Image = c7.Properties.Resources.add;
            this.AddBtn.Location = new Point(8, 5);
            this.AddBtn.Margin = new Padding(0);
            this.AddBtn.Name = "AddBtn";
            this.AddBtn.Size = new Size(22, 23);
            this.AddBtn.TabIndex = 0;
            this.AddBtn.TabStop = false;
            this.tips.SetToolTip(this.AddBtn, "新しい「アラーム」を追加します");
            this.AddBtn.UseVisualStyleBackColor = true;
            this.AddBtn.Click += new EventHandler(this.AddBtn_Click);
            // 
            // SVBtn
            // 
            this.SVBtn.Cursor = Cursors.Hand;
            this.SVBtn.FlatAppearance.BorderSize = 0;
            this.SVBtn.FlatStyle = FlatStyle.Flat;
            this.SVBtn.Image = c7.Properties.Resources.sv;
            this.SVBtn.Location = new Point(48, 5);
            this.SVBtn.Margin = new Padding(0);
            this.SVBtn.Name = "SVBtn";
            this.SVBtn.Size = new Size(22, 23);
            this.SVBtn.TabIndex = 2;
            this.SVBtn.TabStop = false;
            this.tips.SetToolTip(this.SVBtn, "編集中の「アラーム」を保存します");
            this.SVBtn.UseVisualStyleBackColor = true;
            this.SVBtn.Click += new EventHandler(this.SVBtn_Click);
            // 
            // DLBtn
            // 
            this.DLBtn.Cursor = Cursors.Hand;
            this.DLBtn.FlatAppearance.BorderSize = 0;
            this.DLBtn.FlatStyle = FlatStyle.Flat;
            this.DLBtn.Image = c7.Properties.Resources.del;
            this.DLBtn.Location = new Point(125, 5);
            this.DLBtn.Margin = new Padding(0);
            this.DLBtn.Name = "DLBtn";
            this.DLBtn.Size = new Size(22, 23);
            this.DLBtn.TabIndex = 1;
            this.DLBtn.TabStop = false;
            this.tips.SetToolTip(this.DLBtn, "表示中の「アラーム」を削除します");
            this.DLBtn.UseVisualStyleBackColor = true;
            this.DLBtn.Click += new EventHandler(this.DLBtn_Click);
            // 
            // AE
            // 
            this.AE.BackColor = Color.Transparent;
            this.AE.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.AE.Location = new Point(0, 0);
            this.AE.Margin = new Padding(0);
            this.AE.Name = "AE";
            this.AE.Size = new Size(225, 210);
            this.AE.TabIndex = 1;
            this.AE.EnabledChanged += new EventHandler(this.AE_EnabledChanged);
            // 
            // SplitContainer2
            // 
            this.SplitContainer2.Dock = DockStyle.Fill;
            this.SplitContainer2.Location = new Point(0, 0);
            this.SplitContainer2.Margin = new Padding(0);
            this.SplitContainer2.Name = "SplitContainer2";
            this.SplitContainer2.Panel1.Controls.Add(this.LV);
            this.SplitContainer2.Panel2.Controls.Add(this.SplitContainer3);
            this.SplitContainer2.Size = new Size(411, 245);
            this.SplitContainer2.SplitterDistance = 179;
            this.SplitContainer2.TabIndex = 5;
            this.SplitContainer2.TabStop = false;
            // 
            // LV
            // 
            this.LV.CheckBoxes = true;
            this.LV.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this.LV.Dock = DockStyle.Fill;
            this.LV.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.LV.FullRowSelect = true;
            this.LV.HideSelection = false;
            this.LV.Location = new Point(0, 0);
            this.LV.MultiSelect = false;
            this.LV.Name = "LV";
            this.LV.ShowItemToolTips = true;
            this.LV.Size = new Size(179, 245);
            this.LV.TabIndex = 0;
            this.tips.SetToolTip(this.LV, "編集したいアラームを選択してください。チェックを外すと無効になります");
            this.LV.UseCompatibleStateImageBehavior = false;
            this.LV.View = View.Details;
            this.LV.ColumnClick += new ColumnClickEventHandler(this.LV_ColumnClick);
            this.LV.ItemChecked += new ItemCheckedEventHandler(this.LV_ItemChecked);
            this.LV.SelectedIndexChanged += new EventHandler(this.LV_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "タイトル";
            this.columnHeader1.Width = 90;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "次回";
            this.columnHeader2.Width = 80;
            // 
            // AlrmCtrlr
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.SplitContainer2);
            this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.Name = "AlrmCtrlr";
            this.Size = new Size(411, 245);
            this.SplitContainer3.Panel1.ResumeLayout(false);
            this.SplitContainer3.Panel2.ResumeLayout(false);
            this.SplitContainer3.ResumeLayout(false);
            this.mstp.ResumeLayout(false);
            this.mstp.PerformLayout();
            this.SplitContainer2.Panel1.ResumeLayout(false);
            this.SplitContainer2.Panel2.ResumeLayout(false);
            this.SplitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// True if the editor holds unsaved input, or the list itself changed through add, delete,
        /// a check box, import or clear.
        /// </summary>
        internal bool Mdf { get { return AE.mdf || mdf; } }
        /// <summary>
        /// Linear search by ID that returns the list's own instance, not a copy, or null when no
        /// row has that ID.
        /// </summary>
        internal Alrm Get(int id)
        {
            foreach (AlrmLstItem li in LV.Items)
                if (li.Alrm.ID == id)
                    return li.Alrm;
            return null;
        }
        internal Alrm[] Get()
        {
            // The list's own instances, in display order.
            Alrm[] a = new Alrm[LV.Items.Count];
            for (int i = 0; i < a.Length; i++)
                a[i] = ((AlrmLstItem)LV.Items[i]).Alrm;
            return a;
        }

        // コンストラクタ
        public AlrmCtrlr()
        {
            InitializeComponent();
        }

        // タイマー・ランチャーとの連携
        internal void Tcnect(TimrCtrlr t, TmbsCtrlr b)
        {
            tc = t;
            tb = b;
        }

        #region Load
        /// <summary>
        /// nnm below calls tc and tb, so Tcnect must already have run.
        /// </summary>
        internal void aload(ref cnf c, ref TextBox tbx, ref CheckBox cbx, ref TrackBar tbr, ref CheckBox acbx)
        {
            // These settings controls supply the defaults for every new, blank alarm.
            dps = tbx; dlc = cbx; dvl = tbr; aoc = acbx;
            LV.Items.Clear();
            LV.SelectedIndices.Clear();
            // Entries are copies, so edits stay out of the config until asave writes them back.
            foreach (Alrm a in c.Alrms)
                LV.Items.Add(new AlrmLstItem(a.Copy()));
            // The editor starts as a blank new alarm; selecting row 0 then raises
            // SelectedIndexChanged, which loads that row into the editor unless it is already tied
            // to index 0.
            AE.Mode_Add(nnm(), dps.Text, dvl.Value, dlc.Checked, aoc.Checked);
            if (0 < LV.Items.Count)
                LV.SelectedIndices.Add(0);
            else AE.TFocus();
            // Both flags are cleared last, so the loading steps above never count as unsaved
            // changes.
            AE.mdf = false;
            mdf = false;
        }
        #endregion

        // 入力チェック
        internal bool Check()
        {
            // An unchanged editor always passes. Otherwise the editor's own checks run first, and
            // because of the short-circuit the title clash message appears only if those pass.
            return !AE.mdf || (AE.Check() && tchk(false));
        }

        #region Save
        internal void asave(ref cnf c)
        {
            if (!Mdf)
                return;
            if (AE.mdf)
            {
                // Pending editor input is committed here the same way SVBtn_Click does, but
                // without AE.Check or the title check; Check() is the step that validates.
                if (AE.idx < 0)
                    SetAlrmID((AlrmLstItem)LV.Items.Add(new AlrmLstItem(AE.GetAlrm())));
                else ((AlrmLstItem)LV.Items[AE.idx]).F5(AE.GetAlrm());
                mdf = true;
            }
            // The config list is fully replaced. A disabled alarm marked 保存なし is left out,
            // as the editor warns ("設定終了後削除されます").
            c.Alrms.Clear();
            foreach (AlrmLstItem li in LV.Items)
                if (li.Alrm.Actv || !li.Alrm.onDel)
                    c.Alrms.Add(li.Alrm);
            mdf = false;
        }
        #endregion

        internal void PvRset()
        {
            AE.PvRset();
        }

        #region 選択の内容に画面に表示、各種操作
        // ListViewアイテム選択
        private void LV_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the selection, as AddBtn and cpyBtn do, raises this event with nothing
            // selected, and the event is ignored.
            if (LV.SelectedIndices.Count == 0)
                return;
            // Clicking the row already in the editor does nothing, so no save prompt appears.
            if (AE.idx == LV.SelectedIndices[0])
                return;
            // Pending edits are offered for saving before the editor is overwritten with the newly
            // selected row.
            Zokko();
            AlrmLstItem li = (AlrmLstItem)LV.SelectedItems[0];
            AE.Mode_Edit(li.Alrm, li.Index);
        }

        // チェックボックス＝有効/無効
        private void LV_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            AlrmLstItem li = (AlrmLstItem)e.Item;
            // Only a change by the user differs from the alarm; loading and refreshing set the
            // box to the alarm's own value.
            if (li.Alrm == null || li.Alrm.Actv == li.Checked)
                return;
            li.Alrm.Actv = li.Checked;
            // Enabling moves a past next date on, as CDAs.Enable does.
            if (li.Checked)
                li.Alrm.SetNday(DateTime.Now);
            // Keeps the editor's own enabled box in step when the toggled alarm is the one being
            // edited.
            if (AE.idx == li.Index)
                AE.F5(li.Checked);
            // Assigning through the setter redraws the row, so the date moved by SetNday shows up.
            li.Alrm = li.Alrm;
            mdf = true;
        }
        #endregion

        #region 追加・複製
        // 追加
        private void AddBtn_Click(object sender, EventArgs e)
        {
            // Zokko runs first so that unsaved edits can be kept before the editor is reset to a
            // new blank alarm.
            Zokko();
            LV.SelectedIndices.Clear();
            AE.Mode_Add(nnm(), dps.Text, dvl.Value, dlc.Checked, aoc.Checked);
            AE.TFocus();
        }

        // 複製
        private void cpyBtn_Click(object sender, EventArgs e)
        {
            if (LV.SelectedIndices.Count == 0)
                return;
            // The copy takes the editor's current values, including unsaved ones. When the title
            // is already in the list, nnm picks a free variant, for example "朝" becomes "朝(1)".
            Alrm a = AE.GetAlrm();
            if (tchk(a.title))
                a.title = nnm(a.title);
            LV.SelectedIndices.Clear();
            // Mode_Copy clears the ID and the anchor dates and unties the editor from the list.
            AE.Mode_Copy(a);
            // Marking the copy as modified makes it count as unsaved, so switching away prompts
            // and asave commits it.
            AE.mdf = true;
        }
        #endregion

        #region 変更内容のエラーチェック
        /// <summary>
        /// Finds a title unused by timers, alarms and launchers: "新規", then "新規(1)", and so on.
        /// </summary>
        string nnm(string nm = "新規")
        {
            string nu = nm;
            int u = 1;
            // The loop has no upper bound and stops at the first free name. Example: with "新規" and
            // "新規(1)" taken, u.ToString("(0)") next gives "(2)", so the result is "新規(2)".
            while (tchk(nu) ||
                tc.tchk(nu) ||
                tb.tchk(nu))
            {
                nu = nm + u.ToString("(0)");
                u++;
            }
            return nu;
        }
        /// <summary>
        /// Shows a message and returns false on a clash. With add false, an existing entry may
        /// keep its own title.
        /// </summary>
        bool tchk(bool add)
        {
            // Checks run in the order timers, launchers, alarms, and only the first clash is
            // reported.
            if (tc.tchk(AE.Title))
            {
                msgbx.wshow("タイマーに同一の名前が存在します。修正してください。", "入力確認");
                return false;
            }
            if (tb.tchk(AE.Title))
            {
                msgbx.wshow("ランチャーに同一の名前が存在します。修正してください。", "入力確認");
                return false;
            }
            // A new alarm (idx < 0) is checked against every row; an existing one skips its own
            // row so that an unchanged title passes.
            if ((add || AE.idx < 0) ? tchk(AE.Title) : tchk(AE.Title, (AlrmLstItem)LV.Items[AE.idx]))
            {
                msgbx.wshow("同一の名前が存在します。修正してください。", "入力確認");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Silent version that returns true on a clash.
        /// </summary>
        bool tchk()
        {
            // Used by Zokko, which renames on a clash instead of refusing to save.
            if (tc.tchk(AE.Title) || tb.tchk(AE.Title))
                return true;
            if (AE.idx < 0)
                return tchk(AE.Title);
            return tchk(AE.Title, (AlrmLstItem)LV.Items[AE.idx]);
        }
        /// <summary>
        /// True if any list item other than x has the title t (exact, case-sensitive).
        /// </summary>
        internal bool tchk(string t, AlrmLstItem x = null)
        {
            foreach (AlrmLstItem li in LV.Items)
                if (!li.Equals(x) && t.Equals(li.Text))
                    return true;
            return false;
        }
        #endregion

        #region 変更の保存確認
        /// <summary>
        /// Asks whether to keep unsaved editor input before the editor is reused. When the user
        /// declines, the caller goes on and the input is lost. Unlike SVBtn_Click, AE.Check is not
        /// run, and a clashing title gets a fresh name rather than being rejected.
        /// </summary>
        private void Zokko()
        {
            if (!AE.mdf)
                return;
            if (!msgbx.ynshow("アラームが変更されています。保存しますか？", "c7 変更保存の確認"))
                return;
            if (tchk())
                AE.Title = nnm(AE.Title);
            if (AE.idx < 0)
                SetAlrmID((AlrmLstItem)LV.Items.Add(new AlrmLstItem(AE.GetAlrm())));
            else ((AlrmLstItem)LV.Items[AE.idx]).F5(AE.GetAlrm());
            mdf = true;
        }

        // 更新
        private void SVBtn_Click(object sender, EventArgs e)
        {
            // Nothing happens when the editor is unchanged or invalid; tchk(false) has already
            // shown the reason for a clash.
            if (AE.mdf && AE.Check() && tchk(false))
            {
                if (AE.idx < 0)
                    SetAlrmID((AlrmLstItem)LV.Items.Add(new AlrmLstItem(AE.GetAlrm())));
                else ((AlrmLstItem)LV.Items[AE.idx]).F5(AE.GetAlrm());
                mdf = true;
            }
        }

        // アラームIDの割り当て
        private void SetAlrmID(AlrmLstItem li)
        {
            // Ties the editor to this row first, so a new alarm becomes an edit of its row after
            // the commit.
            li.Setidx(ref AE);
            // A set ID is kept unless another alarm or a timer already holds it.
            if (li.Alrm.ID != 0 && !Contain(li.Alrm.ID, li))
                return;
            // The hash is masked to a non-negative value, then stepped up past zero and past any
            // taken ID; for example, a hash of -5 becomes 2147483643.
            int id = li.Alrm.GetHashCode() & int.MaxValue;
            while (id == 0 || Contain(id, li))
                id++;
            li.Alrm.ID = id;
        }
        /// <summary>
        /// Alarm IDs and timer IDs share one space: an ID counts as taken if another row or a timer
        /// has it.
        /// </summary>
        private bool Contain(int i, AlrmLstItem x)
        {
            foreach (AlrmLstItem li in LV.Items)
                if (!li.Equals(x) && li.Alrm.ID.Equals(i))
                    return true;
            return tc.Get(i) != null;
        }
        #endregion

        #region 削除
        private void DLBtn_Click(object sender, EventArgs e)
        {
            // An alarm that was never added has no row, so deleting it just resets the editor to a
            // fresh blank alarm.
            if (AE.idx < 0)
            {
                AE.Mode_Add(nnm(), dps.Text, dvl.Value, dlc.Checked, aoc.Checked);
                return;
            }
            AlrmLstItem li = (AlrmLstItem)LV.Items[AE.idx];
            // For an active alarm, the prompt adds a note that unchecking the row only stops it.
            if (msgbx.ynshow("表示中のアラーム「" + li.Alrm.title + "」を削除します。\nよろしいですか？" + (li.Alrm.Actv ? "\r\n ＊有効なアラームです。止めるだけの場合はリストのチェックを外してください。" : ""), "c7 削除の確認"))
            {
                li.Remove();
                AE.Mode_Add(nnm(), dps.Text, dvl.Value, dlc.Checked, aoc.Checked);
                mdf = true;
                // Selecting the first remaining row loads it into the editor through
                // SelectedIndexChanged.
                if (0 < LV.Items.Count)
                    LV.Items[0].Selected = true;
            }
        }
        #endregion

        private void AE_EnabledChanged(object sender, EventArgs e)
        {
            // Save and delete follow the editor's enabled state.
            SVBtn.Enabled = AE.Enabled;
            DLBtn.Enabled = AE.Enabled;
        }

        #region オプションメニュー/ ソート/ ・ファイルインポート/ エクスポート/ 全削除
        private void LV_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // A click on a new column sorts it ascending; clicking it again reverses the order.
            asc = srt != e.Column || !asc;
            srt = e.Column;
            // The item in the editor is looked up again after the sort, since its index moves.
            AlrmLstItem li = AE.idx < 0 ? null : (AlrmLstItem)LV.Items[AE.idx];
            // Assigning a sorter re-sorts the list at once, which is why the edited row's index is
            // refreshed afterwards.
            LV.ListViewItemSorter = new LVICmpr(srt, asc);
            if (li != null)
                li.Setidx(ref AE);
        }

        private void ExpMenu_Click(object sender, EventArgs e)
        {
            using (var sfd = new SaveFileDialog())
            {
                sfd.Title = "「アラーム」リストの保存先を指定してください。";
                // The default name is timestamped; the filter accepts any name ending in
                // c7Alrms.xml.
                sfd.FileName = DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_c7Alrms.xml";
                sfd.Filter = "c7Alrms.xmlファイル|*c7Alrms.xml";
                if (sfd.ShowDialog() == DialogResult.Cancel)
                    return;
                Exp(sfd.FileName);
            }
        }

        /// <summary>
        /// Serializes every row's alarm in display order, disabled ones included. FileMode.Create
        /// overwrites an existing file, and failures are shown to the user, not thrown.
        /// </summary>
        internal void Exp(string ps)
        {
            List<Alrm> As = new List<Alrm>();
            foreach (AlrmLstItem li in LV.Items)
                As.Add(li.Alrm);
            System.Xml.Serialization.XmlSerializer serializer
                = new System.Xml.Serialization.XmlSerializer(typeof(List<Alrm>));
            try
            {
                using (var fileStream = new System.IO.FileStream(ps, System.IO.FileMode.Create))
                {
                    serializer.Serialize(fileStream, As);
                }
            }
            catch (Exception ex)
            {
                msgbx.ueshow("アラームのエクスポートに失敗しました。", "アラームエクスポートの失敗", ex);
            }
        }

        private void ImpMenu_Click(object sender, EventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Title = "インポートするc7Alrms.xml（アラーム）ファイルを選択してください。";
                ofd.Filter = "c7Alrms.xmlファイル|*c7Alrms.xml";
                if (ofd.ShowDialog() == DialogResult.Cancel)
                    return;
                if (Imp(ofd.FileName))
                    mdf = true;
            }
        }

        /// <summary>
        /// Returns false when the file cannot be read or parsed, and true only when it held at
        /// least one alarm, which is what makes ImpMenu_Click set mdf.
        /// </summary>
        internal bool Imp(string ps)
        {
            List<Alrm> As;
            System.Xml.Serialization.XmlSerializer serializer
                = new System.Xml.Serialization.XmlSerializer(typeof(List<Alrm>));
            try
            {
                using (var fileStream = new System.IO.FileStream(ps, System.IO.FileMode.Open))
                {
                    As = (List<Alrm>)serializer.Deserialize(fileStream);
                }
            }
            catch (Exception ex)
            {
                msgbx.ueshow(
                    "アラームのインポートに失敗しました。\r\n原因を確認の上リトライしてください。",
                    "アラームインポートの失敗", ex);
                return false;
            }
            for (int i = 0; i < As.Count; i++)
                SetAlrm(As[i]);
            return 0 < As.Count;
        }
        void SetAlrm(Alrm a)
        {
            // An active alarm from the file is moved past now, so it does not fire at once.
            if (a.Actv)
                a.SetNday(DateTime.Now);
            // An alarm whose title exists replaces that entry and keeps its ID, so launchers
            // that point at it still find it.
            for (int i = 0; i < LV.Items.Count; i++)
            {
                AlrmLstItem o = (AlrmLstItem)LV.Items[i];
                // Titles are matched exactly and only the first match is replaced. The row takes
                // the new instance itself, not a field copy as in F5.
                if (a.title == o.Alrm.title)
                {
                    a.ID = o.Alrm.ID;
                    o.Alrm = a;
                    return;
                }
            }
            AlrmLstItem li = (AlrmLstItem)LV.Items.Add(new AlrmLstItem(a));
            int ei = AE.idx;
            SetAlrmID(li);
            // SetAlrmID ties the editor to the new item; the editor still shows the old one.
            AE.idx = ei;
        }

        /// <summary>
        /// After confirmation the list is emptied and mdf set, so the next asave writes an empty
        /// alarm list to the config.
        /// </summary>
        private void ACMenu_Click(object sender, EventArgs e)
        {
            if (!msgbx.ynshow("すべてのアラームを削除します。よろしいですか？", "削除の確認"))
                return;
            LV.Items.Clear();
            AE.Mode_Add(nnm(), dps.Text, dvl.Value, dlc.Checked, aoc.Checked);
            mdf = true;
        }
        #endregion

        // ListViewの並べ替え
        private class LVICmpr : System.Collections.IComparer
        {
            int col;
            bool asc;
            public LVICmpr(int c, bool a)
            {
                col = c;
                asc = a;
            }

            /// <summary>
            /// Descending order is made by swapping the two arguments. Column 1 (次回) compares next
            /// dates; any other column compares titles with string.Compare.
            /// </summary>
            public int Compare(object x, object y)
            {
                AlrmLstItem xi = (AlrmLstItem)(asc ? x : y);
                AlrmLstItem yi = (AlrmLstItem)(asc ? y : x);
                if (col == 1)
                    return DateTime.Compare(xi.Alrm.Nday, yi.Alrm.Nday);
                return string.Compare(xi.Text, yi.Text);
            }
        }
    }

    // アラームリストのアイテム（チェック＝有効）
    internal class AlrmLstItem : ListViewItem
    {
        Alrm al;

        /// <summary>
        /// The alarm shown by this item. Setting it refreshes the title, the next date, the
        /// check box (Actv) and the tooltip.
        /// </summary>
        internal Alrm Alrm
        {
            get { return al; }
            set
            {
                al = value;
                Text = al.title;
                // SubItems[1] exists only because the constructor adds a second subitem before the
                // first assignment.
                SubItems[1].Text = al.Nday.ToString("MM/dd HH:mm");
                ToolTipText = al.AJTitle();
                Checked = al.Actv;
            }
        }

        internal AlrmLstItem(Alrm a)
        {
            // Must come before the Alrm assignment, whose setter writes SubItems[1].
            SubItems.Add("");
            Alrm = a;
        }

        // 編集中のインデックスとして登録
        internal void Setidx(ref AlrmEditer ae)
        {
            // The index holds only until the list is re-sorted or rows are removed, so callers set
            // it again after such changes.
            ae.idx = Index;
        }

        /// <summary>
        /// Writes the editor's values into the held alarm, keeping the instance (see TmrLstItem).
        /// </summary>
        internal void F5(Alrm a)
        {
            // ID is not copied, so the row's alarm keeps its ID and anything that refers to it by
            // ID still finds it.
            al.title = a.title;
            al.Actv = a.Actv;
            al.JActv = a.JActv;
            al.MIcon = a.MIcon;
            al.Sday = a.Sday;
            al.Atime = a.Atime;
            al.Nday = a.Nday;
            al.ArType = a.ArType;
            al.onDel = a.onDel;
            al.actn = a.actn;
            // Reassigning the same instance through the setter redraws the row.
            Alrm = al;
        }
    }
}
