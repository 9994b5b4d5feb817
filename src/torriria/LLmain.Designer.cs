namespace c7
{
    partial class LLmain
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.g1bx = new System.Windows.Forms.GroupBox();
            this.DstrtPkr = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.FlwrCbx = new System.Windows.Forms.CheckBox();
            this.ActvCbx = new System.Windows.Forms.CheckBox();
            this.g2bx = new System.Windows.Forms.GroupBox();
            this.LHSpn = new System.Windows.Forms.NumericUpDown();
            this.LTPickr = new System.Windows.Forms.DateTimePicker();
            this.LTMRbtn = new System.Windows.Forms.RadioButton();
            this.LHMdRbtn = new System.Windows.Forms.RadioButton();
            this.g3bx = new System.Windows.Forms.GroupBox();
            this.LockRbtn = new System.Windows.Forms.RadioButton();
            this.EDNud = new System.Windows.Forms.NumericUpDown();
            this.EDLbl = new System.Windows.Forms.Label();
            this.EDPicr = new System.Windows.Forms.DateTimePicker();
            this.EDayRbtn = new System.Windows.Forms.RadioButton();
            this.DayRbtn = new System.Windows.Forms.RadioButton();
            this.BootRbtn = new System.Windows.Forms.RadioButton();
            this.g4pnl = new System.Windows.Forms.Panel();
            this.MskCbx = new System.Windows.Forms.CheckBox();
            this.tips = new System.Windows.Forms.ToolTip(this.components);
            this.g1bx.SuspendLayout();
            this.g2bx.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LHSpn)).BeginInit();
            this.g3bx.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EDNud)).BeginInit();
            this.g4pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // g1bx
            // 
            this.g1bx.Controls.Add(this.DstrtPkr);
            this.g1bx.Controls.Add(this.label1);
            this.g1bx.Enabled = false;
            this.g1bx.Location = new System.Drawing.Point(148, 0);
            this.g1bx.Name = "g1bx";
            this.g1bx.Size = new System.Drawing.Size(253, 44);
            this.g1bx.TabIndex = 1;
            this.g1bx.TabStop = false;
            // 
            // DstrtPkr
            // 
            this.DstrtPkr.CustomFormat = " yyyy/MM/dd (ddd) HH:mm";
            this.DstrtPkr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DstrtPkr.Location = new System.Drawing.Point(85, 15);
            this.DstrtPkr.MinimumSize = new System.Drawing.Size(0, 24);
            this.DstrtPkr.Name = "DstrtPkr";
            this.DstrtPkr.ShowUpDown = true;
            this.DstrtPkr.Size = new System.Drawing.Size(161, 24);
            this.DstrtPkr.TabIndex = 0;
            this.tips.SetToolTip(this.DstrtPkr, "今日の活動開始時刻を調整します");
            this.DstrtPkr.ValueChanged += new System.EventHandler(this.O_Changed);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 15);
            this.label1.TabIndex = 8;
            this.label1.Text = "活動開始時刻";
            // 
            // FlwrCbx
            // 
            this.FlwrCbx.AutoSize = true;
            this.FlwrCbx.Location = new System.Drawing.Point(200, 5);
            this.FlwrCbx.Name = "FlwrCbx";
            this.FlwrCbx.Size = new System.Drawing.Size(149, 19);
            this.FlwrCbx.TabIndex = 0;
            this.FlwrCbx.Text = "時間外マスクを花柄にする";
            this.tips.SetToolTip(this.FlwrCbx, "限界突破後、メイン画面に表示されるマスクを花柄指定します");
            this.FlwrCbx.UseVisualStyleBackColor = true;
            this.FlwrCbx.CheckedChanged += new System.EventHandler(this.O_Changed);
            // 
            // ActvCbx
            // 
            this.ActvCbx.AutoSize = true;
            this.ActvCbx.BackColor = System.Drawing.Color.White;
            this.ActvCbx.Location = new System.Drawing.Point(11, 17);
            this.ActvCbx.Name = "ActvCbx";
            this.ActvCbx.Size = new System.Drawing.Size(126, 19);
            this.ActvCbx.TabIndex = 0;
            this.ActvCbx.Text = "活動限界を使用する";
            this.tips.SetToolTip(this.ActvCbx, "活動お知らせと時間外マスクを有効にします。");
            this.ActvCbx.UseVisualStyleBackColor = false;
            this.ActvCbx.CheckedChanged += new System.EventHandler(this.ActvCbx_CheckedChanged);
            // 
            // g2bx
            // 
            this.g2bx.Controls.Add(this.LHSpn);
            this.g2bx.Controls.Add(this.LTPickr);
            this.g2bx.Controls.Add(this.LTMRbtn);
            this.g2bx.Controls.Add(this.LHMdRbtn);
            this.g2bx.Enabled = false;
            this.g2bx.Location = new System.Drawing.Point(11, 157);
            this.g2bx.Name = "g2bx";
            this.g2bx.Size = new System.Drawing.Size(390, 48);
            this.g2bx.TabIndex = 2;
            this.g2bx.TabStop = false;
            this.g2bx.Text = "活動限界(終了)時刻の決め方";
            this.tips.SetToolTip(this.g2bx, "起動から時間で指定するか\r\n定時で限界とするか選択します。");
            // 
            // LHSpn
            // 
            this.LHSpn.Enabled = false;
            this.LHSpn.Location = new System.Drawing.Point(109, 19);
            this.LHSpn.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.LHSpn.Name = "LHSpn";
            this.LHSpn.Size = new System.Drawing.Size(42, 23);
            this.LHSpn.TabIndex = 1;
            this.LHSpn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.LHSpn.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.LHSpn.ValueChanged += new System.EventHandler(this.O_Changed);
            // 
            // LTPickr
            // 
            this.LTPickr.CustomFormat = " HH:mm";
            this.LTPickr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.LTPickr.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.LTPickr.Location = new System.Drawing.Point(269, 19);
            this.LTPickr.MinDate = new System.DateTime(2001, 1, 1, 0, 0, 0, 0);
            this.LTPickr.MinimumSize = new System.Drawing.Size(0, 24);
            this.LTPickr.Name = "LTPickr";
            this.LTPickr.ShowUpDown = true;
            this.LTPickr.Size = new System.Drawing.Size(65, 24);
            this.LTPickr.TabIndex = 3;
            this.LTPickr.Value = new System.DateTime(2010, 1, 1, 8, 0, 0, 0);
            this.LTPickr.ValueChanged += new System.EventHandler(this.O_Changed);
            // 
            // LTMRbtn
            // 
            this.LTMRbtn.AutoSize = true;
            this.LTMRbtn.Checked = true;
            this.LTMRbtn.Location = new System.Drawing.Point(200, 20);
            this.LTMRbtn.Name = "LTMRbtn";
            this.LTMRbtn.Size = new System.Drawing.Size(164, 19);
            this.LTMRbtn.TabIndex = 2;
            this.LTMRbtn.TabStop = true;
            this.LTMRbtn.Text = "時刻指定　　　　　　　　  まで";
            this.tips.SetToolTip(this.LTMRbtn, "指定した時刻で限界に達します");
            this.LTMRbtn.UseVisualStyleBackColor = true;
            this.LTMRbtn.CheckedChanged += new System.EventHandler(this.LTMRbtn_CheckedChanged);
            // 
            // LHMdRbtn
            // 
            this.LHMdRbtn.AutoSize = true;
            this.LHMdRbtn.Location = new System.Drawing.Point(18, 20);
            this.LHMdRbtn.Name = "LHMdRbtn";
            this.LHMdRbtn.Size = new System.Drawing.Size(166, 19);
            this.LHMdRbtn.TabIndex = 0;
            this.LHMdRbtn.Text = "時間数を指定　　　　　　時間";
            this.tips.SetToolTip(this.LHMdRbtn, "起動からの経過時間で限界に達します");
            this.LHMdRbtn.UseVisualStyleBackColor = true;
            this.LHMdRbtn.CheckedChanged += new System.EventHandler(this.LTMRbtn_CheckedChanged);
            // 
            // g3bx
            // 
            this.g3bx.Controls.Add(this.LockRbtn);
            this.g3bx.Controls.Add(this.EDNud);
            this.g3bx.Controls.Add(this.EDLbl);
            this.g3bx.Controls.Add(this.EDPicr);
            this.g3bx.Controls.Add(this.EDayRbtn);
            this.g3bx.Controls.Add(this.DayRbtn);
            this.g3bx.Controls.Add(this.BootRbtn);
            this.g3bx.Enabled = false;
            this.g3bx.Location = new System.Drawing.Point(11, 49);
            this.g3bx.Name = "g3bx";
            this.g3bx.Size = new System.Drawing.Size(390, 102);
            this.g3bx.TabIndex = 3;
            this.g3bx.TabStop = false;
            this.g3bx.Text = "活動開始時刻の決め方";
            this.tips.SetToolTip(this.g3bx, "活動開始時刻の決め方を選択します");
            // 
            // LockRbtn
            // 
            this.LockRbtn.AutoSize = true;
            this.LockRbtn.Location = new System.Drawing.Point(18, 48);
            this.LockRbtn.Name = "LockRbtn";
            this.LockRbtn.Size = new System.Drawing.Size(115, 19);
            this.LockRbtn.TabIndex = 3;
            this.LockRbtn.TabStop = true;
            this.LockRbtn.Text = "いつもの時間にする";
            this.tips.SetToolTip(this.LockRbtn, "端末の起動時間に関わらず指定時刻で計算します。");
            this.LockRbtn.UseVisualStyleBackColor = true;
            this.LockRbtn.CheckedChanged += new System.EventHandler(this.EDayRbtn_CheckedChanged);
            // 
            // EDNud
            // 
            this.EDNud.Enabled = false;
            this.EDNud.Location = new System.Drawing.Point(249, 47);
            this.EDNud.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.EDNud.Name = "EDNud";
            this.EDNud.Size = new System.Drawing.Size(30, 23);
            this.EDNud.TabIndex = 2;
            this.EDNud.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tips.SetToolTip(this.EDNud, "開始誤差を時間で指定します");
            this.EDNud.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.EDNud.ValueChanged += new System.EventHandler(this.O_Changed);
            // 
            // EDLbl
            // 
            this.EDLbl.AutoSize = true;
            this.EDLbl.Enabled = false;
            this.EDLbl.Location = new System.Drawing.Point(212, 50);
            this.EDLbl.Name = "EDLbl";
            this.EDLbl.Size = new System.Drawing.Size(105, 15);
            this.EDLbl.TabIndex = 11;
            this.EDLbl.Text = "(誤差　　　　　時間)";
            // 
            // EDPicr
            // 
            this.EDPicr.CustomFormat = " HH:mm";
            this.EDPicr.Enabled = false;
            this.EDPicr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.EDPicr.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.EDPicr.Location = new System.Drawing.Point(145, 47);
            this.EDPicr.MinDate = new System.DateTime(2001, 1, 1, 0, 0, 0, 0);
            this.EDPicr.MinimumSize = new System.Drawing.Size(0, 24);
            this.EDPicr.Name = "EDPicr";
            this.EDPicr.ShowUpDown = true;
            this.EDPicr.Size = new System.Drawing.Size(65, 24);
            this.EDPicr.TabIndex = 1;
            this.tips.SetToolTip(this.EDPicr, "開始時刻を指定します");
            this.EDPicr.Value = new System.DateTime(2010, 1, 1, 8, 0, 0, 0);
            this.EDPicr.ValueChanged += new System.EventHandler(this.O_Changed);
            // 
            // EDayRbtn
            // 
            this.EDayRbtn.AutoSize = true;
            this.EDayRbtn.Location = new System.Drawing.Point(18, 22);
            this.EDayRbtn.Name = "EDayRbtn";
            this.EDayRbtn.Size = new System.Drawing.Size(322, 19);
            this.EDayRbtn.TabIndex = 0;
            this.EDayRbtn.TabStop = true;
            this.EDayRbtn.Text = "1日の開始時刻を指定し誤差以内であれば実時間で開始する";
            this.tips.SetToolTip(this.EDayRbtn, "毎日指定した時刻の誤差範囲内に起動するとその時刻から、\r\n誤差を越えると誤差境界から、起動とします。");
            this.EDayRbtn.UseVisualStyleBackColor = true;
            this.EDayRbtn.CheckedChanged += new System.EventHandler(this.EDayRbtn_CheckedChanged);
            // 
            // DayRbtn
            // 
            this.DayRbtn.AutoSize = true;
            this.DayRbtn.Location = new System.Drawing.Point(200, 77);
            this.DayRbtn.Name = "DayRbtn";
            this.DayRbtn.Size = new System.Drawing.Size(180, 19);
            this.DayRbtn.TabIndex = 5;
            this.DayRbtn.TabStop = true;
            this.DayRbtn.Text = "当日最初の起動時から計算する";
            this.tips.SetToolTip(this.DayRbtn, "その日の最初の起動時刻を１日持続します\r\n２４時までの再起動であれば開始時刻は変わりません");
            this.DayRbtn.UseVisualStyleBackColor = true;
            this.DayRbtn.CheckedChanged += new System.EventHandler(this.EDayRbtn_CheckedChanged);
            // 
            // BootRbtn
            // 
            this.BootRbtn.AutoSize = true;
            this.BootRbtn.Location = new System.Drawing.Point(18, 77);
            this.BootRbtn.Name = "BootRbtn";
            this.BootRbtn.Size = new System.Drawing.Size(115, 19);
            this.BootRbtn.TabIndex = 4;
            this.BootRbtn.TabStop = true;
            this.BootRbtn.Text = "起動ごとに初めから";
            this.tips.SetToolTip(this.BootRbtn, "常に起動時刻からになります。（再起動で開始時刻が変わります）\r\nこのオプションは、限界が短時間の場合に有効です");
            this.BootRbtn.UseVisualStyleBackColor = true;
            this.BootRbtn.CheckedChanged += new System.EventHandler(this.EDayRbtn_CheckedChanged);
            // 
            // g4pnl
            // 
            this.g4pnl.Controls.Add(this.MskCbx);
            this.g4pnl.Controls.Add(this.FlwrCbx);
            this.g4pnl.Enabled = false;
            this.g4pnl.Location = new System.Drawing.Point(11, 213);
            this.g4pnl.Name = "g4pnl";
            this.g4pnl.Size = new System.Drawing.Size(390, 27);
            this.g4pnl.TabIndex = 4;
            // 
            // MskCbx
            // 
            this.MskCbx.AutoSize = true;
            this.MskCbx.Location = new System.Drawing.Point(17, 5);
            this.MskCbx.Name = "MskCbx";
            this.MskCbx.Size = new System.Drawing.Size(140, 19);
            this.MskCbx.TabIndex = 1;
            this.MskCbx.Text = "時間外マスクを表示する";
            this.tips.SetToolTip(this.MskCbx, "限界突破後、メイン画面にマスクを表示します。");
            this.MskCbx.UseVisualStyleBackColor = true;
            this.MskCbx.CheckedChanged += new System.EventHandler(this.O_Changed);
            // 
            // LLmain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.g4pnl);
            this.Controls.Add(this.g3bx);
            this.Controls.Add(this.g2bx);
            this.Controls.Add(this.g1bx);
            this.Controls.Add(this.ActvCbx);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LLmain";
            this.Size = new System.Drawing.Size(411, 245);
            this.g1bx.ResumeLayout(false);
            this.g1bx.PerformLayout();
            this.g2bx.ResumeLayout(false);
            this.g2bx.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LHSpn)).EndInit();
            this.g3bx.ResumeLayout(false);
            this.g3bx.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EDNud)).EndInit();
            this.g4pnl.ResumeLayout(false);
            this.g4pnl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox g1bx;
        private System.Windows.Forms.DateTimePicker DstrtPkr;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox FlwrCbx;
        private System.Windows.Forms.CheckBox ActvCbx;
        private System.Windows.Forms.GroupBox g2bx;
        private System.Windows.Forms.DateTimePicker LTPickr;
        private System.Windows.Forms.RadioButton LTMRbtn;
        private System.Windows.Forms.RadioButton LHMdRbtn;
        private System.Windows.Forms.GroupBox g3bx;
        private System.Windows.Forms.NumericUpDown EDNud;
        private System.Windows.Forms.Label EDLbl;
        private System.Windows.Forms.DateTimePicker EDPicr;
        private System.Windows.Forms.RadioButton EDayRbtn;
        private System.Windows.Forms.RadioButton DayRbtn;
        private System.Windows.Forms.RadioButton BootRbtn;
        private System.Windows.Forms.Panel g4pnl;
        private System.Windows.Forms.RadioButton LockRbtn;
        private System.Windows.Forms.NumericUpDown LHSpn;
        private System.Windows.Forms.ToolTip tips;
        private System.Windows.Forms.CheckBox MskCbx;
    }
}
