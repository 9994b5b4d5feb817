/*
 * Keeps a list of timers (LV) next to an editor (TE). Selecting a list item loads that timer into
 * the editor, and the add, save, copy and delete buttons move edits back into the list. tload
 * fills the list with copies of a configuration's Timrs, and tsave writes the list back. Acnect
 * must run before tload, because nnm and tchk query the alarm and launcher controllers for title
 * clashes. Two dirty flags exist: TE.mdf marks unsaved editor changes, and mdf marks list changes
 * not yet written to the configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace c7
{
    // タイマー用コントローラー
    public class TimrCtrlr : UserControl
    {
        private System.ComponentModel.IContainer components;
        private SplitContainer SplitContainer3;
        private Button AddBtn;
        private Button SVBtn;
        private Button DLBtn;
        private TimerEditer TE;
        private SplitContainer SplitContainer2;
        private ColumnHeader columnHeader1;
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
        private CheckBox toc;
        private TrackBar dvl;
        private AlrmCtrlr ac;
        private TmbsCtrlr tb;
        /// <summary>
        /// Set whenever the list differs from what was last loaded or saved; tload and tsave clear
        /// it.
        /// </summary>
        bool mdf;
        /// <summary>
        /// Next sort mode for LV_ColumnClick, cycling 0 to 4.
        /// </summary>
        int srt;

        // 解放時処理
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region コンポーネント初期化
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
            this.TE = new TimerEditer();
            this.SplitContainer2 = new SplitContainer();
            this.LV = new ListView();
            this.columnHeader1 = new ColumnHeader();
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
            this.SplitContainer3.Panel2.Controls.Add(this.TE);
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
            this.tips.SetToolTip(this.cpyBtn, "表示中の「タイマー」をコピーします。");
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
            this.ImpMenu.ToolTipText = "テーマをリストでインポートします";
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
            this.ExpMenu.ToolTipText = "テーマをリストとして出力します。";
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
            this.ACMenu.ToolTipText = "すべてのタイマーを削除します。";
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
            this.tips.SetToolTip(this.AddBtn, "新しい「タイマー」を追加します");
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
            this.tips.SetToolTip(this.SVBtn, "編集中の「タイマー」を保存します");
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
            this.tips.SetToolTip(this.DLBtn, "表示中の「タイマー」を削除します");
            this.DLBtn.UseVisualStyleBackColor = true;
            this.DLBtn.Click += new EventHandler(this.DLBtn_Click);
            // 
            // TE
            // 
            this.TE.BackColor = Color.Transparent;
            this.TE.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.TE.Location = new Point(0, 0);
            this.TE.Margin = new Padding(0);
            this.TE.Name = "TE";
            this.TE.Size = new Size(225, 210);
            this.TE.TabIndex = 1;
            this.TE.EnabledChanged += new EventHandler(this.TE_EnabledChanged);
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
            this.LV.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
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
            this.tips.SetToolTip(this.LV, "編集したいタイマーを選択してください");
            this.LV.UseCompatibleStateImageBehavior = false;
            this.LV.View = View.Details;
            this.LV.ColumnClick += new ColumnClickEventHandler(this.LV_ColumnClick);
            this.LV.SelectedIndexChanged += new EventHandler(this.LV_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "タイトル";
            this.columnHeader1.Width = 150;
            // 
            // TimrCtrlr
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.SplitContainer2);
            this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.Name = "TimrCtrlr";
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
        /// True when either the editor or the list has pending changes; tsave returns early when
        /// false.
        /// </summary>
        internal bool Mdf { get { return TE.mdf || mdf; } }
        /// <summary>
        /// Linear search by Timr.ID over the list items; returns null when no item has that ID.
        /// </summary>
        internal Timr Get(int id)
        {
            foreach (TmrLstItem li in LV.Items)
                if (li.Timr.ID == id)
                    return li.Timr;
            return null;
        }
        /// <summary>
        /// Returns the timers held by the list items, in current display order, so a sort changes
        /// the order.
        /// </summary>
        internal Timr[] Get()
        {
            Timr[] ts = new Timr[LV.Items.Count];
            for (int i = 0; i < ts.Length; i++)
                ts[i] = ((TmrLstItem)LV.Items[i]).Timr;
            return ts;
        }

        // コンストラクタ
        public TimrCtrlr()
        {
            InitializeComponent();
        }

        // アラーム・ランチャーとの連携
        internal void Acnect(AlrmCtrlr a, TmbsCtrlr t)
        {
            // nnm and both tchk overloads dereference these, so this must run before tload, which
            // calls nnm.
            ac = a;
            tb = t;
        }

        #region Load
        /// <summary>
        /// Keeps the caller's default-value controls (dps, dlc, dvl, toc) for filling a blank
        /// editor. Each timer is copied, so edits don't reach c.Timrs until tsave. Selecting index
        /// 0 raises LV_SelectedIndexChanged, which loads that timer. Both flags are reset last, so
        /// the loading itself doesn't count as a change.
        /// </summary>
        internal void tload(ref cnf c, ref TextBox tbx, ref CheckBox cbx, ref TrackBar tbr, ref CheckBox tcbx)
        {
            dps = tbx; dlc = cbx; dvl = tbr; toc = tcbx;
            LV.Items.Clear();
            LV.SelectedIndices.Clear();
            foreach (Timr t in c.Timrs)
                LV.Items.Add(new TmrLstItem(t.Copy()));
            TE.Clear(nnm(), dps.Text, dvl.Value, dlc.Checked, toc.Checked);
            if (0 < LV.Items.Count)
                LV.SelectedIndices.Add(0);
            else TE.TFocus();
            TE.mdf = false;
            mdf = false;
        }
        #endregion

        // 入力チェック
        internal bool Check()
        {
            // Passes when the editor has nothing pending; otherwise the editor must validate and
            // the title must be unique, and a clash shows a message box.
            return !TE.mdf || (TE.Check() && tchk(false));
        }

        #region Save
        /// <summary>
        /// A pending editor change is committed first: if the editor isn't bound to a list item
        /// (idx &lt; 0), it is appended with a fresh ID; otherwise it replaces the item at idx. The
        /// whole list then replaces c.Timrs. No name check runs here; Check covers that.
        /// </summary>
        internal void tsave(ref cnf c)
        {
            if (!Mdf)
                return;
            if (TE.mdf)
            {
                if (TE.idx < 0)
                {
                    TmrLstItem li = (TmrLstItem)LV.Items.Add(new TmrLstItem(TE.GetTimr()));
                    SetTimrID(li);
                }
                else ((TmrLstItem)LV.Items[TE.idx]).F5(TE.GetTimr());
                mdf = true;
            }
            c.Timrs.Clear();
            foreach (TmrLstItem li in LV.Items)
                c.Timrs.Add(li.Timr);
            mdf = false;
        }
        #endregion

        internal void PvRset()
        {
            TE.PvRset();
        }

        #region 選択の内容に画面に表示、各種操作
        // ListViewアイテム選択
        private void LV_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Deselection events and reselecting the timer already in the editor are ignored, so
            // the same item is not prompted for or reloaded again. Zokko offers to save the
            // previous timer before the new one is loaded.
            if (LV.SelectedIndices.Count == 0)
                return;
            if (TE.idx == LV.SelectedIndices[0])
                return;
            Zokko();
            TmrLstItem li = (TmrLstItem)LV.SelectedItems[0];
            TE.tLoad(li.Timr, li.Index);
        }
        #endregion

        #region 追加・複製
        // 追加
        private void AddBtn_Click(object sender, EventArgs e)
        {
            // Clearing the selection raises SelectedIndexChanged with no items selected, which
            // returns at once. The editor is then reset with a unique default title and the
            // defaults from the shared controls.
            Zokko();
            LV.SelectedIndices.Clear();
            TE.Clear(nnm(), dps.Text, dvl.Value, dlc.Checked, toc.Checked);
            TE.TFocus();
        }

        // 複製
        private void cpyBtn_Click(object sender, EventArgs e)
        {
            // Copying needs a selected item. The copy takes the editor's current contents. Only
            // this list is checked before renaming, but nnm avoids alarm and launcher titles as
            // well. The copy is left in the editor marked as modified.
            if (LV.SelectedIndices.Count == 0)
                return;
            Timr t = TE.GetTimr();
            if (tchk(t.title))
                t.title = nnm(t.title);
            LV.SelectedIndices.Clear();
            TE.Clear(t);
            TE.mdf = true;
        }
        #endregion

        #region 変更内容のエラーチェック
        /// <summary>
        /// Appends "(1)", "(2)", … to the original base until no timer, alarm or launcher uses the
        /// name. For example, if "新規" and "新規(1)" are both taken, the result is "新規(2)". Suffixes
        /// replace each other rather than accumulate.
        /// </summary>
        string nnm(string nm = "新規")
        {
            string nu = nm;
            int u = 1;
            while (tchk(nu) ||
                ac.tchk(nu) ||
                tb.tchk(nu))
            {
                nu = nm + u.ToString("(0)");
                u++;
            }
            return nu;
        }
        /// <summary>
        /// Warning variant: shows a message for the first clash found and returns false; true means
        /// the title is acceptable. When add is true or the editor isn't bound to a list item, any
        /// item with the same title clashes. Otherwise the edited item is excluded, so it can keep
        /// its own name.
        /// </summary>
        bool tchk(bool add)
        {
            if (ac.tchk(TE.Title))
            {
                msgbx.wshow("アラームに同一の名前が存在します。修正してください。", "入力確認");
                return false;
            }
            if (tb.tchk(TE.Title))
            {
                msgbx.wshow("ランチャーに同一の名前が存在します。修正してください。", "入力確認");
                return false;
            }
            if (add || TE.idx < 0)
            {
                if (tchk(TE.Title))
                {
                    msgbx.wshow("同一の名前が存在します。修正してください。", "入力確認");
                    return false;
                }
            }
            else if (tchk(TE.Title, (TmrLstItem)LV.Items[TE.idx]))
            {
                msgbx.wshow("同一の名前が存在します。修正してください。", "入力確認");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Silent variant with the opposite sense: returns true on a clash. Zokko uses it to
        /// auto-rename instead of warning.
        /// </summary>
        bool tchk()
        {
            if (ac.tchk(TE.Title) || tb.tchk(TE.Title))
                return true;
            if (TE.idx < 0)
                return tchk(TE.Title);
            return tchk(TE.Title, (TmrLstItem)LV.Items[TE.idx]);
        }
        /// <summary>
        /// Compares against each item's displayed Text, not Timr.title. Item x is skipped, and with
        /// a null x every item is compared.
        /// </summary>
        internal bool tchk(string t, TmrLstItem x = null)
        {
            foreach (TmrLstItem li in LV.Items)
                if (!li.Equals(x) && t.Equals(li.Text))
                    return true;
            return false;
        }
        #endregion

        #region 変更の保存確認
        /// <summary>
        /// If the user declines, nothing is stored and the caller goes on to replace the editor
        /// contents. A clashing title is renamed through nnm rather than rejected.
        /// </summary>
        private void Zokko()
        {
            if (!TE.mdf)
                return;
            if (!msgbx.ynshow("タイマーが変更されています。保存しますか？", "c7 変更保存の確認"))
                return;
            if (tchk())
                TE.Title = nnm(TE.Title);
            if (TE.idx < 0)
                SetTimrID((TmrLstItem)LV.Items.Add(new TmrLstItem(TE.GetTimr())));
            else ((TmrLstItem)LV.Items[TE.idx]).F5(TE.GetTimr());
            mdf = true;
        }

        // 更新
        private void SVBtn_Click(object sender, EventArgs e)
        {
            // Commits only when the editor is modified, validates, and passes the warning name
            // check; mdf then marks the list as changed.
            if (TE.mdf && TE.Check() && tchk(false))
            {
                if (TE.idx < 0)
                    SetTimrID((TmrLstItem)LV.Items.Add(new TmrLstItem(TE.GetTimr())));
                else ((TmrLstItem)LV.Items[TE.idx]).F5(TE.GetTimr());
                mdf = true;
            }
        }

        // タイマーIDの割り当て
        private void SetTimrID(TmrLstItem li)
        {
            // An ID of 0 counts as unassigned. A new ID starts from the timer's hash code masked
            // to be non-negative and is incremented past IDs used by other items. For example, a
            // hash of -5 gives 2147483643, which becomes 2147483644 if that ID is taken.
            li.Setidx(ref TE);
            if (li.Timr.ID != 0)
                return;
            int id = li.Timr.GetHashCode() & int.MaxValue;
            while (Contain(id, li))
                id++;
            li.Timr.ID = id;
        }
        private bool Contain(int i, TmrLstItem x)
        {
            foreach (TmrLstItem li in LV.Items)
                if (!li.Equals(x) && li.Timr.ID.Equals(i))
                    return true;
            return false;
        }
        #endregion

        #region 削除
        private void DLBtn_Click(object sender, EventArgs e)
        {
            // When the editor isn't bound to a list item, delete just resets the editor.
            if (TE.idx < 0)
            {
                TE.Clear(nnm(), dps.Text, dvl.Value, dlc.Checked, toc.Checked);
                return;
            }
            TmrLstItem li = (TmrLstItem)LV.Items[TE.idx];
            // The prompt adds a warning when the timer is active.
            if (msgbx.ynshow("表示中のタイマー「" + li.Timr.title + "」を削除します。\nよろしいですか？" + (li.Timr.Actv ? "\r\n ＊作動中のタイマーも停止されます。\r\n終了後削除する場合は「保存なし」をクリックしてください。" : ""), "c7 削除の確認"))
            {
                li.Remove();
                // After removal, the editor is reset. Selecting the first remaining item then
                // loads it through LV_SelectedIndexChanged.
                TE.Clear(nnm(), dps.Text, dvl.Value, dlc.Checked, toc.Checked);
                mdf = true;
                if (0 < LV.Items.Count)
                    LV.Items[0].Selected = true;
            }
        }
        #endregion

        private void TE_EnabledChanged(object sender, EventArgs e)
        {
            // Save and delete stay usable only while the editor is enabled.
            SVBtn.Enabled = TE.Enabled;
            DLBtn.Enabled = TE.Enabled;
        }

        #region オプションメニュー/ ソート/ ・ファイルインポート/ エクスポート/ 全削除
        private void LV_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Each header click applies the current mode, then moves to the next one. Modes cycle
            // 0 to 4: time ascending, time descending, action ascending, action descending, then
            // title. The item in the editor is looked up again after the sort, since its index
            // moves.
            TmrLstItem li = TE.idx < 0 ? null : (TmrLstItem)LV.Items[TE.idx];
            LV.ListViewItemSorter = new LVICmpr(srt);
            if (li != null)
                li.Setidx(ref TE);
            if (srt > 3)
                srt = 0;
            else srt++;
        }

        private void ExpMenu_Click(object sender, EventArgs e)
        {
            using (var sfd = new SaveFileDialog())
            {
                sfd.Title = "「タイマー」リストの保存先を指定してください。";
                // The default file name is prefixed with a timestamp; the filter matches names
                // ending in c7Timrs.xml.
                sfd.FileName = DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_c7Timrs.xml";
                sfd.Filter = "c7Timrs.xmlファイル|*c7Timrs.xml";
                if (sfd.ShowDialog() == DialogResult.Cancel)
                    return;
                Exp(sfd.FileName);
            }
        }

        /// <summary>
        /// Serializes the list's timers as XML List&lt;Timr&gt;. FileMode.Create overwrites an
        /// existing file. Failures are shown to the user, not rethrown.
        /// </summary>
        private void Exp(string ps)
        {
            List<Timr> Ts = new List<Timr>();
            foreach (TmrLstItem li in LV.Items)
                Ts.Add(li.Timr);
            System.Xml.Serialization.XmlSerializer serializer
                = new System.Xml.Serialization.XmlSerializer(typeof(List<Timr>));
            try
            {
                using (var fileStream = new System.IO.FileStream(ps, System.IO.FileMode.Create))
                {
                    serializer.Serialize(fileStream, Ts);
                }
            }
            catch (Exception ex)
            {
                msgbx.ueshow("タイマーのエクスポートに失敗しました。", "タイマーエクスポートの失敗", ex);
            }
        }

        private void ImpMenu_Click(object sender, EventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Title = "インポートするc7Timrs.xml（タイマー）ファイルを選択してください。";
                ofd.Filter = "c7Timrs.xmlファイル|*c7Timrs.xml";
                if (ofd.ShowDialog() == DialogResult.Cancel)
                    return;
                if (Imp(ofd.FileName))
                    mdf = true;
            }
        }

        /// <summary>
        /// Returns true only when the file deserialized and held at least one timer. A read failure
        /// leaves the list untouched.
        /// </summary>
        private bool Imp(string ps)
        {
            List<Timr> Ts = new List<Timr>();
            System.Xml.Serialization.XmlSerializer serializer
                = new System.Xml.Serialization.XmlSerializer(typeof(List<Timr>));
            try
            {
                using (var fileStream = new System.IO.FileStream(ps, System.IO.FileMode.Open))
                {
                    Ts = (List<Timr>)serializer.Deserialize(fileStream);
                }
            }
            catch (Exception ex)
            {
                msgbx.ueshow(
                    "タイマーのインポートに失敗しました。\r\n原因を確認の上リトライしてください。",
                    "タイマーインポートの失敗", ex);
                return false;
            }
            for (int i = 0; i < Ts.Count; i++)
                SetTmr(Ts[i]);
            return 0 < Ts.Count;
        }
        /// <summary>
        /// Merges by title: an item with the same title has its Timr replaced in place; otherwise a
        /// new item is appended. Imported IDs are kept as read, because SetTimrID is not called.
        /// </summary>
        void SetTmr(Timr t)
        {
            for (int i = 0; i < LV.Items.Count; i++)
                if (t.title == ((TmrLstItem)LV.Items[i]).Timr.title)
                {
                    ((TmrLstItem)LV.Items[i]).Timr = t;
                    return;
                }
            TmrLstItem li = (TmrLstItem)LV.Items.Add(new TmrLstItem(t));
            li.Setidx(ref TE);
        }

        /// <summary>
        /// The cleared list reaches the configuration only on the next tsave.
        /// </summary>
        private void ACMenu_Click(object sender, EventArgs e)
        {
            if (!msgbx.ynshow("すべてのタイマーを削除します。よろしいですか？", "削除の確認"))
                return;
            LV.Items.Clear();
            TE.Clear(nnm(), dps.Text, dvl.Value, dlc.Checked, toc.Checked);
            mdf = true;
        }
        #endregion

        // ListViewの並べ替え
        private class LVICmpr : System.Collections.IComparer
        {
            int srt;
            public LVICmpr(int s)
            {
                srt = s;
            }

            /// <summary>
            /// Modes 0 and 1 order by Tspn ascending or descending. Modes 2 and 3 order by the
            /// integer value of actn.Actn. Any other mode compares item text with culture-sensitive
            /// string.Compare.
            /// </summary>
            public int Compare(object x, object y)
            {
                TmrLstItem xi = (TmrLstItem)x;
                TmrLstItem yi = (TmrLstItem)y;
                switch (srt)
                {
                    case 0: return TimeSpan.Compare(xi.Timr.Tspn, yi.Timr.Tspn);
                    case 1: return TimeSpan.Compare(yi.Timr.Tspn, xi.Timr.Tspn);
                    case 2: return (int)xi.Timr.actn.Actn - (int)yi.Timr.actn.Actn;
                    case 3: return (int)yi.Timr.actn.Actn - (int)xi.Timr.actn.Actn;
                    default: return string.Compare(xi.Text, yi.Text);
                }
            }
        }
    }
}
