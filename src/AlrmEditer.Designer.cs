namespace c7
{
    partial class AlrmEditer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                TActionNativeMethods.mciSndCmd("stop c7Pvw");
                TActionNativeMethods.mciSndCmd("close c7Pvw");
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.LActvCbx = new System.Windows.Forms.CheckBox();
            this.titleTbx = new System.Windows.Forms.TextBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.tip = new System.Windows.Forms.ToolTip(this.components);
            this.ONRbtn = new System.Windows.Forms.RadioButton();
            this.ADPickr = new System.Windows.Forms.DateTimePicker();
            this.ATPickr = new System.Windows.Forms.DateTimePicker();
            this.eLbl = new System.Windows.Forms.Label();
            this.EYRbtn = new System.Windows.Forms.RadioButton();
            this.EMRbtn = new System.Windows.Forms.RadioButton();
            this.EWRbtn = new System.Windows.Forms.RadioButton();
            this.EDRbtn = new System.Windows.Forms.RadioButton();
            this.onDelCbx = new System.Windows.Forms.CheckBox();
            this.EHRbtn = new System.Windows.Forms.RadioButton();
            this.MIcnCbx = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Actn = new c7.ActnPnl();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // LActvCbx
            // 
            this.LActvCbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.LActvCbx.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.LActvCbx.Font = new System.Drawing.Font("Meiryo UI", 8F);
            this.LActvCbx.Location = new System.Drawing.Point(9, 103);
            this.LActvCbx.Name = "LActvCbx";
            this.LActvCbx.Size = new System.Drawing.Size(68, 22);
            this.LActvCbx.TabIndex = 4;
            this.LActvCbx.Text = "ジャンプ表示";
            this.LActvCbx.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tip.SetToolTip(this.LActvCbx, "ジャンプリストに表示する");
            this.LActvCbx.UseVisualStyleBackColor = true;
            this.LActvCbx.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // titleTbx
            // 
            this.titleTbx.ImeMode = System.Windows.Forms.ImeMode.On;
            this.titleTbx.Location = new System.Drawing.Point(53, 4);
            this.titleTbx.Name = "titleTbx";
            this.titleTbx.Size = new System.Drawing.Size(165, 23);
            this.titleTbx.TabIndex = 0;
            this.titleTbx.TextChanged += new System.EventHandler(this.O_Chenged);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Label1.Location = new System.Drawing.Point(7, 7);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(46, 15);
            this.Label1.TabIndex = 29;
            this.Label1.Text = "タイトル";
            this.tip.SetToolTip(this.Label1, "タイトルを入力してください。");
            // 
            // ONRbtn
            // 
            this.ONRbtn.Appearance = System.Windows.Forms.Appearance.Button;
            this.ONRbtn.BackColor = System.Drawing.Color.Transparent;
            this.ONRbtn.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gainsboro;
            this.ONRbtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.ONRbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightYellow;
            this.ONRbtn.Location = new System.Drawing.Point(168, 13);
            this.ONRbtn.Margin = new System.Windows.Forms.Padding(0);
            this.ONRbtn.Name = "ONRbtn";
            this.ONRbtn.Size = new System.Drawing.Size(34, 24);
            this.ONRbtn.TabIndex = 4;
            this.ONRbtn.TabStop = true;
            this.ONRbtn.Text = "1回";
            this.ONRbtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.tip.SetToolTip(this.ONRbtn, "今回のみの場合に選択してください");
            this.ONRbtn.UseVisualStyleBackColor = false;
            this.ONRbtn.CheckedChanged += new System.EventHandler(this.ONRbtn_CheckedChanged);
            // 
            // ADPickr
            // 
            this.ADPickr.CustomFormat = " yyyy/MM/dd(ddd)";
            this.ADPickr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.ADPickr.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.ADPickr.Location = new System.Drawing.Point(9, 73);
            this.ADPickr.MaxDate = new System.DateTime(2100, 12, 31, 0, 0, 0, 0);
            this.ADPickr.MinDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
            this.ADPickr.MinimumSize = new System.Drawing.Size(4, 24);
            this.ADPickr.Name = "ADPickr";
            this.ADPickr.Size = new System.Drawing.Size(132, 24);
            this.ADPickr.TabIndex = 2;
            this.tip.SetToolTip(this.ADPickr, "日付を選択します。周期を指定した場合は、最初の日を選択してください");
            this.ADPickr.ValueChanged += new System.EventHandler(this.O_Chenged);
            // 
            // ATPickr
            // 
            this.ATPickr.CustomFormat = " HH:mm";
            this.ATPickr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.ATPickr.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.ATPickr.Location = new System.Drawing.Point(147, 73);
            this.ATPickr.MaxDate = new System.DateTime(2100, 12, 31, 0, 0, 0, 0);
            this.ATPickr.MinDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
            this.ATPickr.MinimumSize = new System.Drawing.Size(4, 24);
            this.ATPickr.Name = "ATPickr";
            this.ATPickr.ShowUpDown = true;
            this.ATPickr.Size = new System.Drawing.Size(71, 24);
            this.ATPickr.TabIndex = 3;
            this.tip.SetToolTip(this.ATPickr, "時刻を選択してください。");
            this.ATPickr.ValueChanged += new System.EventHandler(this.O_Chenged);
            // 
            // eLbl
            // 
            this.eLbl.AutoSize = true;
            this.eLbl.Location = new System.Drawing.Point(4, 17);
            this.eLbl.Name = "eLbl";
            this.eLbl.Size = new System.Drawing.Size(157, 15);
            this.eLbl.TabIndex = 44;
            this.eLbl.Text = "(毎 \u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000 )";
            this.tip.SetToolTip(this.eLbl, "周期を指定するにはココから選択してください");
            // 
            // EYRbtn
            // 
            this.EYRbtn.Appearance = System.Windows.Forms.Appearance.Button;
            this.EYRbtn.BackColor = System.Drawing.Color.Transparent;
            this.EYRbtn.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gainsboro;
            this.EYRbtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.EYRbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightYellow;
            this.EYRbtn.Location = new System.Drawing.Point(127, 13);
            this.EYRbtn.Margin = new System.Windows.Forms.Padding(0);
            this.EYRbtn.Name = "EYRbtn";
            this.EYRbtn.Size = new System.Drawing.Size(22, 24);
            this.EYRbtn.TabIndex = 3;
            this.EYRbtn.TabStop = true;
            this.EYRbtn.Text = "年";
            this.EYRbtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.tip.SetToolTip(this.EYRbtn, "毎年");
            this.EYRbtn.UseVisualStyleBackColor = false;
            this.EYRbtn.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // EMRbtn
            // 
            this.EMRbtn.Appearance = System.Windows.Forms.Appearance.Button;
            this.EMRbtn.BackColor = System.Drawing.Color.Transparent;
            this.EMRbtn.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gainsboro;
            this.EMRbtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.EMRbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightYellow;
            this.EMRbtn.Location = new System.Drawing.Point(102, 13);
            this.EMRbtn.Margin = new System.Windows.Forms.Padding(0);
            this.EMRbtn.Name = "EMRbtn";
            this.EMRbtn.Size = new System.Drawing.Size(22, 24);
            this.EMRbtn.TabIndex = 2;
            this.EMRbtn.TabStop = true;
            this.EMRbtn.Text = "月";
            this.EMRbtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.tip.SetToolTip(this.EMRbtn, "毎月");
            this.EMRbtn.UseVisualStyleBackColor = false;
            this.EMRbtn.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // EWRbtn
            // 
            this.EWRbtn.Appearance = System.Windows.Forms.Appearance.Button;
            this.EWRbtn.BackColor = System.Drawing.Color.Transparent;
            this.EWRbtn.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gainsboro;
            this.EWRbtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.EWRbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightYellow;
            this.EWRbtn.Location = new System.Drawing.Point(77, 13);
            this.EWRbtn.Margin = new System.Windows.Forms.Padding(0);
            this.EWRbtn.Name = "EWRbtn";
            this.EWRbtn.Size = new System.Drawing.Size(22, 24);
            this.EWRbtn.TabIndex = 1;
            this.EWRbtn.TabStop = true;
            this.EWRbtn.Text = "週";
            this.EWRbtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.tip.SetToolTip(this.EWRbtn, "毎週");
            this.EWRbtn.UseVisualStyleBackColor = false;
            this.EWRbtn.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // EDRbtn
            // 
            this.EDRbtn.Appearance = System.Windows.Forms.Appearance.Button;
            this.EDRbtn.BackColor = System.Drawing.Color.Transparent;
            this.EDRbtn.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gainsboro;
            this.EDRbtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.EDRbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightYellow;
            this.EDRbtn.Location = new System.Drawing.Point(52, 13);
            this.EDRbtn.Margin = new System.Windows.Forms.Padding(0);
            this.EDRbtn.Name = "EDRbtn";
            this.EDRbtn.Size = new System.Drawing.Size(22, 24);
            this.EDRbtn.TabIndex = 0;
            this.EDRbtn.TabStop = true;
            this.EDRbtn.Text = "日";
            this.EDRbtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.tip.SetToolTip(this.EDRbtn, "毎日");
            this.EDRbtn.UseVisualStyleBackColor = false;
            this.EDRbtn.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // onDelCbx
            // 
            this.onDelCbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.onDelCbx.Font = new System.Drawing.Font("Meiryo UI", 8F);
            this.onDelCbx.Location = new System.Drawing.Point(149, 103);
            this.onDelCbx.Name = "onDelCbx";
            this.onDelCbx.Size = new System.Drawing.Size(68, 22);
            this.onDelCbx.TabIndex = 37;
            this.onDelCbx.Text = "保存なし";
            this.onDelCbx.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tip.SetToolTip(this.onDelCbx, "アクション完了後、設定から削除します。");
            this.onDelCbx.UseVisualStyleBackColor = true;
            this.onDelCbx.Visible = false;
            this.onDelCbx.CheckedChanged += new System.EventHandler(this.onDelCbx_CheckedChanged);
            // 
            // EHRbtn
            // 
            this.EHRbtn.Appearance = System.Windows.Forms.Appearance.Button;
            this.EHRbtn.BackColor = System.Drawing.Color.Transparent;
            this.EHRbtn.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gainsboro;
            this.EHRbtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.EHRbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightYellow;
            this.EHRbtn.Location = new System.Drawing.Point(27, 13);
            this.EHRbtn.Margin = new System.Windows.Forms.Padding(0);
            this.EHRbtn.Name = "EHRbtn";
            this.EHRbtn.Size = new System.Drawing.Size(22, 24);
            this.EHRbtn.TabIndex = 45;
            this.EHRbtn.TabStop = true;
            this.EHRbtn.Text = "時";
            this.EHRbtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.tip.SetToolTip(this.EHRbtn, "毎時");
            this.EHRbtn.UseVisualStyleBackColor = false;
            this.EHRbtn.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // MIcnCbx
            // 
            this.MIcnCbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.MIcnCbx.Checked = true;
            this.MIcnCbx.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MIcnCbx.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.MIcnCbx.Font = new System.Drawing.Font("Meiryo UI", 8F);
            this.MIcnCbx.Location = new System.Drawing.Point(79, 103);
            this.MIcnCbx.Name = "MIcnCbx";
            this.MIcnCbx.Size = new System.Drawing.Size(68, 22);
            this.MIcnCbx.TabIndex = 38;
            this.MIcnCbx.Text = "アイコン表示";
            this.MIcnCbx.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.tip.SetToolTip(this.MIcnCbx, "メイン画面にアイコンを表示する");
            this.MIcnCbx.UseVisualStyleBackColor = true;
            this.MIcnCbx.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.EHRbtn);
            this.groupBox1.Controls.Add(this.ONRbtn);
            this.groupBox1.Controls.Add(this.EYRbtn);
            this.groupBox1.Controls.Add(this.EMRbtn);
            this.groupBox1.Controls.Add(this.EWRbtn);
            this.groupBox1.Controls.Add(this.EDRbtn);
            this.groupBox1.Controls.Add(this.eLbl);
            this.groupBox1.Location = new System.Drawing.Point(9, 25);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(209, 42);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // Actn
            // 
            this.Actn.BackColor = System.Drawing.Color.Transparent;
            this.Actn.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Actn.Location = new System.Drawing.Point(9, 128);
            this.Actn.Margin = new System.Windows.Forms.Padding(0);
            this.Actn.Name = "Actn";
            this.Actn.Size = new System.Drawing.Size(208, 77);
            this.Actn.TabIndex = 6;
            this.Actn.Act_Changed += new System.EventHandler(this.O_Chenged);
            this.Actn.Val_Changed += new System.EventHandler(this.O_Chenged);
            // 
            // AlrmEditer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.MIcnCbx);
            this.Controls.Add(this.onDelCbx);
            this.Controls.Add(this.titleTbx);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ADPickr);
            this.Controls.Add(this.ATPickr);
            this.Controls.Add(this.Actn);
            this.Controls.Add(this.LActvCbx);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "AlrmEditer";
            this.Size = new System.Drawing.Size(225, 210);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip tip;
        private System.Windows.Forms.CheckBox LActvCbx;
        private System.Windows.Forms.TextBox titleTbx;
        private System.Windows.Forms.Label Label1;
        private ActnPnl Actn;
        private System.Windows.Forms.RadioButton ONRbtn;
        private System.Windows.Forms.RadioButton EYRbtn;
        private System.Windows.Forms.RadioButton EMRbtn;
        private System.Windows.Forms.RadioButton EWRbtn;
        private System.Windows.Forms.RadioButton EDRbtn;
        private System.Windows.Forms.DateTimePicker ADPickr;
        private System.Windows.Forms.DateTimePicker ATPickr;
        private System.Windows.Forms.Label eLbl;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox onDelCbx;
        private System.Windows.Forms.RadioButton EHRbtn;
        private System.Windows.Forms.CheckBox MIcnCbx;
    }
}
