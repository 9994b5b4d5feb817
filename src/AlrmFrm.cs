/*
 * Runs a modal dialog for adding, editing or copying the alarms held in cnf.Alrms, with the
 * embedded AlrmEditer AE handling field entry and validation. The combo box holds a placeholder at
 * index 0 followed by the alarm objects, and its selection switches AE between add and edit mode
 * and sets which buttons are enabled. On OK, a new alarm gets an ID and is appended to the list,
 * or the selected alarm is overwritten in place, and cnf is then saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing;

namespace c7
{
    internal class AlrmFrm : Form
    {
        AlrmEditer AE;
        private ToolStrip strp;
        private ToolStripComboBox cbx;
        private Label lbl;
        private Button StpBtn;
        private ToolStripDropDownButton obtn;
        private ToolStripMenuItem dm_edit;
        private ToolStripMenuItem dm_copy;
        /// <summary>
        /// Alarm currently shown. A copy sets it to null, which makes OK register a new alarm
        /// instead of overwriting one.
        /// </summary>
        internal Alrm Alrm { get; set; }
        cnf cnf;
        internal AlrmFrm(cnf C)
        {
            InitializeComponent();
            this.cnf = C;
            Location = this.cnf.LocA;
            AE.JmpAdd = this.cnf.JmpAdd;
            Icon = System.Drawing.Icon.FromHandle(RscCtrlr.GetBmp("alr").GetHicon());
        }
        ~AlrmFrm()
        {
            RscCtrlr.DestIcon(Icon);
        }
        /// <summary>
        /// Set only by ShowDialog(ref Alrm) and never reset, so a reused instance stays in
        /// single-alarm edit mode.
        /// </summary>
        bool update = false;
        new internal System.Windows.Forms.DialogResult ShowDialog()
        {
            cbx.Items.Clear();
            cbx.Items.Add("アラームの追加");
            foreach (Alrm a in cnf.Alrms)
            {
                cbx.Items.Add(a);
            }
            // Index was -1 after Clear, so this raises SelectedIndexChanged and puts AE into add
            // mode before the dialog shows.
            cbx.SelectedIndex = 0;
            strp.Show();
            return base.ShowDialog();
        }
        internal System.Windows.Forms.DialogResult ShowDialog(ref Alrm a)
        {
            update = true;
            cbx.Items.Clear();
            cbx.Items.Add("アラームの追加");
            cbx.Items.Add(a);
            // update is set first, so the selection handler run by this line leaves AE enabled for
            // editing.
            cbx.SelectedIndex = 1;
            cbx.Enabled = false;
            AE.Enabled = true;
            obtn.Enabled = false;
            return base.ShowDialog();
        }
        /// <summary>
        /// Returns nm when it is unused, otherwise the lowest free numbered suffix: if nm and nm(1)
        /// exist, the result is nm(2).
        /// </summary>
        string nmk(string nm)
        {
            if (!cnf.Contain(nm))
                return nm;
            int a = 1;
            while (cnf.Contain(nm + "(" + a.ToString() + ")"))
                a++;
            return nm + "(" + a.ToString() + ")";
        }
        private void cbx_SelectedIndexChanged(object s, EventArgs e)
        {
            // Index 0 is the placeholder; -1 is treated the same way.
            if (cbx.SelectedIndex <= 0)
            {
                Alrm = new Alrm();
                AE.Mode_Add(nmk("新規"), cnf.dsps, cnf.dvolume, cnf.dloop, cnf.Aonce);
                AE.Enabled = true;
                obtn.Enabled = false;
                OKBtn.Enabled = true;
                StpBtn.Hide();
                lbl.Text = "";
                return;
            }
            Alrm = cbx.SelectedItem as Alrm;
            AE.Mode_Edit(Alrm, -1);
            AE.Enabled = update;
            obtn.Enabled = !update;
            lbl.Text = Alrm.Actv ? "作動中" : "";
            dm_edit.Enabled = !Alrm.Actv;
            dm_edit.ToolTipText = Alrm.Actv ? "作動中は編集できません。" : dm_edit.Text;
            OKBtn.Enabled = !Alrm.Actv;
            // Stop appears only for an active alarm whose stored Nday equals the value TestNday
            // computes for the current time.
            StpBtn.Visible = Alrm.Actv && Alrm.Nday.Equals(c7.Alrm.TestNday(Alrm.ArType, DateTime.Now, Alrm.Atime));
        }
        private void dm_edit_Click(object s, EventArgs e)
        {
            AE.Enabled = true;
            obtn.Enabled = false;
        }
        private void dm_copy_Click(object s, EventArgs e)
        {
            // Keeps the editor's values under a new unused name.
            AE.CopyChange(nmk(AE.Title));
            obtn.Enabled = false;
            StpBtn.Visible = false;
            OKBtn.Enabled = true;
            lbl.Text = "";
            Alrm = null;
        }
        private void StpBtn_Click(object s, EventArgs e)
        {
            if (!Alrm.Actv) return;
            MainFrm MF = Owner as MainFrm;
            if (MF == null) return;
            MF.stop(Alrm.title);
            // Re-running the handler refreshes the label and buttons from the stopped alarm's
            // state. mdf is cleared afterwards so that closing does not ask for confirmation.
            cbx_SelectedIndexChanged(s,e);
            AE.mdf = false;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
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
            this.AE = new c7.AlrmEditer();
            this.strp.SuspendLayout();
            this.SuspendLayout();
            // 
            // CanBtn
            // 
            this.CanBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CanBtn.Location = new System.Drawing.Point(118, 246);
            this.CanBtn.Name = "CanBtn";
            this.CanBtn.Size = new System.Drawing.Size(62, 23);
            this.CanBtn.TabIndex = 3;
            this.CanBtn.Text = "キャンセル";
            this.tips.SetToolTip(this.CanBtn, "キャンセルします");
            this.CanBtn.UseVisualStyleBackColor = true;
            this.CanBtn.Click += new System.EventHandler(this.CanBtn_Click);
            // 
            // OKBtn
            // 
            this.OKBtn.Location = new System.Drawing.Point(182, 246);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(40, 23);
            this.OKBtn.TabIndex = 2;
            this.OKBtn.Text = "開始";
            this.tips.SetToolTip(this.OKBtn, "登録したアラームを開始します。");
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // StpBtn
            // 
            this.StpBtn.Location = new System.Drawing.Point(76, 246);
            this.StpBtn.Name = "StpBtn";
            this.StpBtn.Size = new System.Drawing.Size(40, 23);
            this.StpBtn.TabIndex = 27;
            this.StpBtn.Text = "停止";
            this.tips.SetToolTip(this.StpBtn, "アラームを停止します。繰り返しの停止は設定画面で行って下さい。");
            this.StpBtn.UseVisualStyleBackColor = true;
            this.StpBtn.Visible = false;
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
            this.strp.TabIndex = 0;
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
            this.cbx.ToolTipText = "アラーム選択";
            this.cbx.SelectedIndexChanged += new System.EventHandler(this.cbx_SelectedIndexChanged);
            // 
            // obtn
            // 
            this.obtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.obtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dm_edit,
            this.dm_copy});
            this.obtn.Enabled = false;
            this.obtn.Image = global::c7.Properties.Resources.obtn;
            this.obtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.obtn.Margin = new System.Windows.Forms.Padding(0);
            this.obtn.Name = "obtn";
            this.obtn.Size = new System.Drawing.Size(33, 24);
            this.obtn.Text = "メニュー";
            // 
            // dm_edit
            // 
            this.dm_edit.AutoToolTip = true;
            this.dm_edit.Image = global::c7.Properties.Resources.edit;
            this.dm_edit.Name = "dm_edit";
            this.dm_edit.ShortcutKeyDisplayString = "";
            this.dm_edit.Size = new System.Drawing.Size(116, 26);
            this.dm_edit.Text = "編集";
            this.dm_edit.Click += new System.EventHandler(this.dm_edit_Click);
            // 
            // dm_copy
            // 
            this.dm_copy.AutoToolTip = true;
            this.dm_copy.Image = global::c7.Properties.Resources.asv;
            this.dm_copy.Name = "dm_copy";
            this.dm_copy.ShortcutKeyDisplayString = "";
            this.dm_copy.Size = new System.Drawing.Size(116, 26);
            this.dm_copy.Text = "コピー";
            this.dm_copy.Click += new System.EventHandler(this.dm_copy_Click);
            // 
            // lbl
            // 
            this.lbl.ForeColor = System.Drawing.Color.Firebrick;
            this.lbl.Location = new System.Drawing.Point(8, 248);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(62, 17);
            this.lbl.TabIndex = 24;
            // 
            // AE
            // 
            this.AE.BackColor = System.Drawing.Color.Transparent;
            this.AE.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.AE.Location = new System.Drawing.Point(0, 32);
            this.AE.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.AE.Name = "AE";
            this.AE.Size = new System.Drawing.Size(225, 210);
            this.AE.TabIndex = 1;
            // 
            // AlrmFrm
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
            this.Controls.Add(this.AE);
            this.Controls.Add(this.CanBtn);
            this.Controls.Add(this.OKBtn);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlrmFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "アラーム";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Alrm_F_FormClosing);
            this.Shown += new System.EventHandler(this.AlrmFrm_Shown);
            this.strp.ResumeLayout(false);
            this.strp.PerformLayout();
            this.ResumeLayout(false);

        }

        private void CanBtn_Click(object s, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OKBtn_Click(object s, EventArgs e)
        {
            if (update)
            {
                if (!AE.Check(ref cnf, Alrm))
                {
                    return;
                }
                AlrmUpDate();
            }
            else
            {
                // If nothing was entered, nothing is saved and the dialog stays open.
                if (!AE.mdf)
                {
                    msgbx.wshow("アラーム情報を入力してください。", "アラーム登録の確認");
                    return;
                }
                if (cbx.SelectedIndex == 0 || Alrm == null)
                {
                    if (!AE.Check(ref cnf,null))
                    {
                        return;
                    }
                    Alrm = AE.GetAlrm();
                    // The ID is assigned before the alarm joins the list and the list is saved.
                    cnf.SetID(Alrm);
                    cnf.Alrms.Add(Alrm);
                    cnf.save();
                }
                else
                {
                    if (!AE.Check(ref cnf, Alrm))
                    {
                        return;
                    }
                    AlrmUpDate();
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Copies AE's values onto the existing Alrm object rather than replacing it, so a caller
        /// holding that reference sees the changes; fields not listed here keep their old values.
        /// </summary>
        void AlrmUpDate()
        {
            Alrm a = AE.GetAlrm();
            Alrm.actn = a.actn;
            Alrm.Actv = a.Actv;
            Alrm.MIcon = a.MIcon;
            Alrm.ArType = a.ArType;
            Alrm.Atime = a.Atime;
            Alrm.JActv = a.JActv;
            Alrm.onDel = a.onDel;
            Alrm.Nday = a.Nday;
            Alrm.title = a.title;
            cnf.save();
        }

        private void Alrm_F_FormClosing(object s, FormClosingEventArgs e)
        {
            // Close() from OK or Cancel reports UserClosing too; OK has saved by then, which clears
            // AE.mdf, so it asks nothing.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Saves only when the window has moved.
                if (!cnf.LocA.Equals(Location))
                {
                    cnf.LocA=Location;
                    cnf.save();
                }
                if (AE.mdf)
                    if (!msgbx.ynshow("開始せずに終了しますか？", "c7 アラーム終了確認"))
                        e.Cancel = true;
            }
        }

        private void AlrmFrm_Shown(object s, EventArgs e)
        {
            AE.TFocus();
        }
        Button CanBtn;
        Button OKBtn;
        ToolTip tips;
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Passes the window icon to RscCtrlr.DestIcon, which the finalizer also does.
            if (disposing) { RscCtrlr.DestIcon(Icon); }
            base.Dispose(disposing);
        }
    }
}
