/*
 * Runs a modal dialog for choosing, creating, copying, editing, stopping and starting timers held
 * in the cnf's Timrs list. ShowDialog rebuilds the combo box with an "add timer" entry at index 0
 * followed by every Timr, and selecting index 0 puts the embedded TimerEditer into new-timer mode.
 * The tm field follows the timer being worked on: a fresh Timr for index 0, the selected Timr
 * otherwise, and null after a copy. OKBtn_Click uses tm to choose between appending a new timer
 * and updating the existing one in place, then saves cnf.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using c7.Properties;

namespace c7
{
    // タイマーのセットと開始
    internal class TimrFrm : Form
    {
        cnf cnf;
        /// <summary>
        /// The timer the dialog currently acts on; OKBtn_Click treats null the same as index 0 and
        /// adds a new timer.
        /// </summary>
        Timr tm;

        internal Timr Timr { get { return tm; } set { tm = value; } }

        internal TimrFrm(cnf C)
        {
            InitializeComponent();

            cnf = C;
            Location = cnf.LocT;
            TE.JmpAdd = cnf.JmpAdd;

            // The icon wraps a handle from GetHicon and is handed back to RscCtrlr in Dispose and
            // the finalizer.
            Icon = Icon.FromHandle(RscCtrlr.GetBmp("tmr").GetHicon());
        }
        ~TimrFrm()
        {
            RscCtrlr.DestIcon(Icon);
        }

        internal new DialogResult ShowDialog()
        {
            cbx.Items.Clear();
            cbx.Items.Add("タイマーの追加");
            foreach (Timr Tm in cnf.Timrs)
                cbx.Items.Add(Tm);
            cbx.SelectedIndex = 0;
            strp.Show();

            return base.ShowDialog();
        }

        string nmk(string nm)
        {
            // Returns the name unchanged if free, otherwise the first free "(i)" suffix counting
            // from 1. For example, with "新規" and "新規(1)" taken, the result is "新規(2)".
            if (!cnf.Contain(nm)) return nm;
            int i = 1;
            for (; cnf.Contain(nm + "(" + i.ToString() + ")"); ++i) ;
            return nm + "(" + i.ToString() + ")";
        }


        private void cbx_SelectedIndexChanged(object s, EventArgs e)
        {
            // Also covers -1, the index after Items.Clear.
            if (cbx.SelectedIndex <= 0)
            {
                tm = new Timr();
                TE.Clear(nmk("新規"), cnf.dsps, cnf.dvolume, cnf.dloop, cnf.Tonce);
                TE.Enabled = true;

                obtn.Enabled = false;
                OKBtn.Enabled = true;
                StpBtn.Hide();
                lbl.Text = "";
            }
            else
            {
                tm = cbx.SelectedItem as Timr;
                TE.tLoad(tm);
                // Existing timers load read-only but with mdf set, so OKBtn_Click's unmodified
                // check lets them pass.
                TE.mdf = true;
                TE.Enabled = false;

                obtn.Enabled = true;
                lbl.Text = tm.Actv ? "作動中" : "";

                // A running timer can only be stopped: editing and restarting stay disabled while
                // Actv is true.
                dm_edit.Enabled = !tm.Actv;
                dm_edit.ToolTipText = tm.Actv ? "作動中は編集できません。" : dm_edit.Text;

                OKBtn.Enabled = !tm.Actv;
                StpBtn.Visible = tm.Actv;
            }
        }

        private void dm_edit_Click(object sender, EventArgs e)
        {
            TE.Enabled = true;
            obtn.Enabled = false;
        }
        // 新規作成に切り替わる所
        private void dm_copy_Click(object sender, EventArgs e)
        {
            TE.SetCopyMode(nmk(TE.Title));
            obtn.Enabled = false;
            StpBtn.Visible = false;
            OKBtn.Enabled = true;
            lbl.Text = "";
            // Clearing tm sends OKBtn_Click down the add branch even though cbx still shows the
            // source timer.
            tm = null;
        }


        // 中止
        private void StpBtn_Click(object s, EventArgs e)
        {
            if (!tm.Actv) return;
            MainFrm f = Owner as MainFrm;
            if (f == null) return;
            f.stop(tm.title);

            // Re-running the selection handler refreshes the buttons and label, but it sets mdf to
            // true, so mdf is reset afterwards to skip the unsaved-changes prompt on close.
            cbx_SelectedIndexChanged(s, e);
            TE.mdf = false;
        }

      
        // 開始/更新
        private void OKBtn_Click(object s, EventArgs e)
        {
            if (!TE.mdf)
            {
                msgbx.wshow("タイマー情報を入力してください。", "タイマー登録確認");
                return;
            }

            if (cbx.SelectedIndex == 0 || tm == null)
            {
                // New timers are checked against null, edits against tm itself; a failed check
                // leaves the dialog open.
                if (TE.Check(ref cnf, null))
                {
                    TE.Save(ref tm);
                    cnf.SetID(tm);
                    cnf.Timrs.Add(tm);
                    cnf.save();
                }
                else { return; }
            }
            else
                if (TE.Check(ref cnf, tm))
                    TimrUpDate();
                else return;

            DialogResult = DialogResult.OK;
            Close();
        }

        void TimrUpDate()
        {
            // Copies only these fields onto the existing object, so the instance already in
            // cnf.Timrs is kept and its other fields stay as they were.
            Timr t = TE.GetTimr();
            tm.title = t.title;
            tm.Tspn = t.Tspn;
            tm.Cnta = t.Cnta;
            tm.JActv = t.JActv;

            tm.MIcon = t.MIcon;

            tm.onDel = t.onDel;

            tm.actn = t.actn;

            cnf.save();
        }

        // キャンセル
        private void CanBtn_Click(object s, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void TimrFrm_FormClosing(object s, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // The position is written only when it changed, avoiding a save on every close.
                if (!cnf.LocT.Equals(Location))
                {
                    cnf.LocT = Location;
                    cnf.save();
                }
                if (TE.mdf && !msgbx.okshow("開始せずに終了しますか？", "c7 タイマー終了確認"))
                    e.Cancel = true;
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            if (disposing) { RscCtrlr.DestIcon(Icon); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TE = new c7.TimerEditer();
            this.CanBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.tips = new System.Windows.Forms.ToolTip(this.components);
            this.StpBtn = new System.Windows.Forms.Button();
            this.strp = new System.Windows.Forms.ToolStrip();
            this.cbx = new System.Windows.Forms.ToolStripComboBox();
            this.obtn = new System.Windows.Forms.ToolStripDropDownButton();
            this.dm_edit = new System.Windows.Forms.ToolStripMenuItem();
            this.dm_copy = new System.Windows.Forms.ToolStripMenuItem();
            this.lbl = new System.Windows.Forms.Label();
            this.strp.SuspendLayout();
            this.SuspendLayout();
            // 
            // TE
            // 
            this.TE.BackColor = System.Drawing.Color.Transparent;
            this.TE.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TE.Location = new System.Drawing.Point(0, 32);
            this.TE.Name = "TE";
            this.TE.Size = new System.Drawing.Size(225, 210);
            this.TE.TabIndex = 0;
            // 
            // CanBtn
            // 
            this.CanBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CanBtn.Location = new System.Drawing.Point(118, 246);
            this.CanBtn.Name = "CanBtn";
            this.CanBtn.Size = new System.Drawing.Size(62, 23);
            this.CanBtn.TabIndex = 9;
            this.CanBtn.Text = "キャンセル";
            this.CanBtn.UseVisualStyleBackColor = true;
            this.CanBtn.Click += new System.EventHandler(this.CanBtn_Click);
            // 
            // OKBtn
            // 
            this.OKBtn.Enabled = false;
            this.OKBtn.Location = new System.Drawing.Point(182, 246);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(40, 23);
            this.OKBtn.TabIndex = 8;
            this.OKBtn.Text = "開始";
            this.tips.SetToolTip(this.OKBtn, "タイマーを開始します");
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // StpBtn
            // 
            this.StpBtn.Location = new System.Drawing.Point(76, 246);
            this.StpBtn.Name = "StpBtn";
            this.StpBtn.Size = new System.Drawing.Size(40, 23);
            this.StpBtn.TabIndex = 26;
            this.StpBtn.Text = "停止";
            this.tips.SetToolTip(this.StpBtn, "タイマーを停止します");
            this.StpBtn.UseVisualStyleBackColor = true;
            this.StpBtn.Click += new System.EventHandler(this.StpBtn_Click);
            // 
            // strp
            // 
            this.strp.AutoSize = false;
            this.strp.BackColor = System.Drawing.SystemColors.Control;
            this.strp.CanOverflow = false;
            this.strp.GripMargin = new System.Windows.Forms.Padding(0);
            this.strp.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.strp.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.strp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbx,
            this.obtn});
            this.strp.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.strp.Location = new System.Drawing.Point(0, 0);
            this.strp.Name = "strp";
            this.strp.Size = new System.Drawing.Size(227, 26);
            this.strp.Stretch = true;
            this.strp.TabIndex = 10;
            this.strp.Text = "toolStrip1";
            // 
            // cbx
            // 
            this.cbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbx.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.cbx.Margin = new System.Windows.Forms.Padding(2, 1, 1, 1);
            this.cbx.Name = "cbx";
            this.cbx.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.cbx.Size = new System.Drawing.Size(187, 23);
            this.cbx.ToolTipText = "タイマー選択";
            this.cbx.SelectedIndexChanged += new System.EventHandler(this.cbx_SelectedIndexChanged);
            // 
            // obtn
            // 
            this.obtn.AutoSize = false;
            this.obtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.obtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dm_edit,
            this.dm_copy});
            this.obtn.Enabled = false;
            this.obtn.Image = global::c7.Properties.Resources.obtn;
            this.obtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.obtn.Margin = new System.Windows.Forms.Padding(0);
            this.obtn.Name = "obtn";
            this.obtn.Size = new System.Drawing.Size(33, 23);
            this.obtn.Text = "メニュー";
            // 
            // dm_edit
            // 
            this.dm_edit.Image = global::c7.Properties.Resources.edit;
            this.dm_edit.Name = "dm_edit";
            this.dm_edit.Size = new System.Drawing.Size(156, 26);
            this.dm_edit.Text = "編集";
            this.dm_edit.Click += new System.EventHandler(this.dm_edit_Click);
            // 
            // dm_copy
            // 
            this.dm_copy.Image = global::c7.Properties.Resources.asv;
            this.dm_copy.Name = "dm_copy";
            this.dm_copy.Size = new System.Drawing.Size(156, 26);
            this.dm_copy.Text = "コピー";
            this.dm_copy.Click += new System.EventHandler(this.dm_copy_Click);
            // 
            // lbl
            // 
            this.lbl.ForeColor = System.Drawing.Color.Firebrick;
            this.lbl.Location = new System.Drawing.Point(8, 248);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(62, 17);
            this.lbl.TabIndex = 25;
            // 
            // TimrFrm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.CanBtn;
            this.ClientSize = new System.Drawing.Size(227, 274);
            this.Controls.Add(this.StpBtn);
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.strp);
            this.Controls.Add(this.CanBtn);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.TE);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimrFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "タイマー";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TimrFrm_FormClosing);
            this.strp.ResumeLayout(false);
            this.strp.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private c7.TimerEditer TE;
        private System.Windows.Forms.Button CanBtn;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.ToolTip tips;
        private System.Windows.Forms.ToolStrip strp;
        private System.Windows.Forms.ToolStripComboBox cbx;
        private System.Windows.Forms.Label lbl;
        private System.Windows.Forms.Button StpBtn;
        private System.Windows.Forms.ToolStripDropDownButton obtn;
        private System.Windows.Forms.ToolStripMenuItem dm_edit;
        private System.Windows.Forms.ToolStripMenuItem dm_copy;
    }
}
