namespace c7 {
    partial class TmbsCtrlr {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TmbsCtrlr));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.SVBtn = new System.Windows.Forms.Button();
            this.nmTbx = new System.Windows.Forms.TextBox();
            this.SCmb = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Tcmb = new System.Windows.Forms.ComboBox();
            this.t7Cbx = new c7.cCbx();
            this.t6Cbx = new c7.cCbx();
            this.t5Cbx = new c7.cCbx();
            this.t4Cbx = new c7.cCbx();
            this.t3Cbx = new c7.cCbx();
            this.t2Cbx = new c7.cCbx();
            this.t1Cbx = new c7.cCbx();
            this.APnl = new c7.ActnPnl();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.t7Cbx);
            this.groupBox3.Controls.Add(this.t6Cbx);
            this.groupBox3.Controls.Add(this.t5Cbx);
            this.groupBox3.Controls.Add(this.t4Cbx);
            this.groupBox3.Controls.Add(this.t3Cbx);
            this.groupBox3.Controls.Add(this.t2Cbx);
            this.groupBox3.Controls.Add(this.t1Cbx);
            this.groupBox3.Controls.Add(this.SVBtn);
            this.groupBox3.Controls.Add(this.nmTbx);
            this.groupBox3.Controls.Add(this.APnl);
            this.groupBox3.Controls.Add(this.SCmb);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.Tcmb);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(0);
            this.groupBox3.Size = new System.Drawing.Size(215, 220);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "サムネイルボタン";
            // 
            // SVBtn
            // 
            this.SVBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SVBtn.Enabled = false;
            this.SVBtn.FlatAppearance.BorderSize = 0;
            this.SVBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SVBtn.Image = global::c7.Properties.Resources.sv;
            this.SVBtn.Location = new System.Drawing.Point(186, 183);
            this.SVBtn.Margin = new System.Windows.Forms.Padding(0);
            this.SVBtn.Name = "SVBtn";
            this.SVBtn.Size = new System.Drawing.Size(22, 22);
            this.SVBtn.TabIndex = 15;
            this.SVBtn.TabStop = false;
            this.SVBtn.UseVisualStyleBackColor = true;
            this.SVBtn.Visible = false;
            this.SVBtn.Click += new System.EventHandler(this.SVBtn_Click);
            // 
            // nmTbx
            // 
            this.nmTbx.Location = new System.Drawing.Point(6, 182);
            this.nmTbx.Name = "nmTbx";
            this.nmTbx.Size = new System.Drawing.Size(177, 25);
            this.nmTbx.TabIndex = 14;
            this.nmTbx.Visible = false;
            this.nmTbx.TextChanged += new System.EventHandler(this.nmTbx_TextChanged);
            // 
            // SCmb
            // 
            this.SCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SCmb.FormattingEnabled = true;
            this.SCmb.Location = new System.Drawing.Point(53, 93);
            this.SCmb.Name = "SCmb";
            this.SCmb.Size = new System.Drawing.Size(155, 26);
            this.SCmb.TabIndex = 8;
            this.SCmb.Visible = false;
            this.SCmb.SelectedIndexChanged += new System.EventHandler(this.SCmb_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 18);
            this.label1.TabIndex = 13;
            this.label1.Text = "機能";
            // 
            // Tcmb
            // 
            this.Tcmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Tcmb.Enabled = false;
            this.Tcmb.FormattingEnabled = true;
            this.Tcmb.Items.AddRange(new object[] {
            "なし",
            "設定(既定１)",
            "タイマー(既定２)",
            "アラーム(既定３)",
            "登録済みタイマー",
            "登録済みアラーム",
            "ランチャー"});
            this.Tcmb.Location = new System.Drawing.Point(53, 61);
            this.Tcmb.Name = "Tcmb";
            this.Tcmb.Size = new System.Drawing.Size(155, 26);
            this.Tcmb.TabIndex = 7;
            this.Tcmb.SelectedIndexChanged += new System.EventHandler(this.Tcmb_SelectedIndexChanged);
            // 
            // t7Cbx
            // 
            this.t7Cbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.t7Cbx.AutoCheck = false;
            this.t7Cbx.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("t7Cbx.BackgroundImage")));
            this.t7Cbx.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.t7Cbx.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.t7Cbx.FlatAppearance.BorderSize = 0;
            this.t7Cbx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.t7Cbx.Location = new System.Drawing.Point(178, 25);
            this.t7Cbx.Name = "t7Cbx";
            this.t7Cbx.Size = new System.Drawing.Size(22, 22);
            this.t7Cbx.TabIndex = 22;
            this.t7Cbx.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.t7Cbx.UseVisualStyleBackColor = true;
            this.t7Cbx.ActvChanged += new System.EventHandler<System.EventArgs>(this.Cbx_ActvChanged);
            this.t7Cbx.TextChanged += new System.EventHandler(this.Cbx_TextChanged);
            // 
            // t6Cbx
            // 
            this.t6Cbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.t6Cbx.AutoCheck = false;
            this.t6Cbx.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("t6Cbx.BackgroundImage")));
            this.t6Cbx.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.t6Cbx.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.t6Cbx.FlatAppearance.BorderSize = 0;
            this.t6Cbx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.t6Cbx.Location = new System.Drawing.Point(150, 25);
            this.t6Cbx.Name = "t6Cbx";
            this.t6Cbx.Size = new System.Drawing.Size(22, 22);
            this.t6Cbx.TabIndex = 21;
            this.t6Cbx.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.t6Cbx.UseVisualStyleBackColor = true;
            this.t6Cbx.ActvChanged += new System.EventHandler<System.EventArgs>(this.Cbx_ActvChanged);
            this.t6Cbx.TextChanged += new System.EventHandler(this.Cbx_TextChanged);
            // 
            // t5Cbx
            // 
            this.t5Cbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.t5Cbx.AutoCheck = false;
            this.t5Cbx.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("t5Cbx.BackgroundImage")));
            this.t5Cbx.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.t5Cbx.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.t5Cbx.FlatAppearance.BorderSize = 0;
            this.t5Cbx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.t5Cbx.Location = new System.Drawing.Point(122, 25);
            this.t5Cbx.Name = "t5Cbx";
            this.t5Cbx.Size = new System.Drawing.Size(22, 22);
            this.t5Cbx.TabIndex = 20;
            this.t5Cbx.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.t5Cbx.UseVisualStyleBackColor = true;
            this.t5Cbx.ActvChanged += new System.EventHandler<System.EventArgs>(this.Cbx_ActvChanged);
            this.t5Cbx.TextChanged += new System.EventHandler(this.Cbx_TextChanged);
            // 
            // t4Cbx
            // 
            this.t4Cbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.t4Cbx.AutoCheck = false;
            this.t4Cbx.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("t4Cbx.BackgroundImage")));
            this.t4Cbx.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.t4Cbx.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.t4Cbx.FlatAppearance.BorderSize = 0;
            this.t4Cbx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.t4Cbx.Location = new System.Drawing.Point(94, 25);
            this.t4Cbx.Name = "t4Cbx";
            this.t4Cbx.Size = new System.Drawing.Size(22, 22);
            this.t4Cbx.TabIndex = 19;
            this.t4Cbx.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.t4Cbx.UseVisualStyleBackColor = true;
            this.t4Cbx.ActvChanged += new System.EventHandler<System.EventArgs>(this.Cbx_ActvChanged);
            this.t4Cbx.TextChanged += new System.EventHandler(this.Cbx_TextChanged);
            // 
            // t3Cbx
            // 
            this.t3Cbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.t3Cbx.AutoCheck = false;
            this.t3Cbx.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("t3Cbx.BackgroundImage")));
            this.t3Cbx.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.t3Cbx.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.t3Cbx.FlatAppearance.BorderSize = 0;
            this.t3Cbx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.t3Cbx.Location = new System.Drawing.Point(66, 25);
            this.t3Cbx.Name = "t3Cbx";
            this.t3Cbx.Size = new System.Drawing.Size(22, 22);
            this.t3Cbx.TabIndex = 18;
            this.t3Cbx.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.t3Cbx.UseVisualStyleBackColor = true;
            this.t3Cbx.ActvChanged += new System.EventHandler<System.EventArgs>(this.Cbx_ActvChanged);
            this.t3Cbx.TextChanged += new System.EventHandler(this.Cbx_TextChanged);
            // 
            // t2Cbx
            // 
            this.t2Cbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.t2Cbx.AutoCheck = false;
            this.t2Cbx.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("t2Cbx.BackgroundImage")));
            this.t2Cbx.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.t2Cbx.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.t2Cbx.FlatAppearance.BorderSize = 0;
            this.t2Cbx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.t2Cbx.Location = new System.Drawing.Point(38, 25);
            this.t2Cbx.Name = "t2Cbx";
            this.t2Cbx.Size = new System.Drawing.Size(22, 22);
            this.t2Cbx.TabIndex = 17;
            this.t2Cbx.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.t2Cbx.UseVisualStyleBackColor = true;
            this.t2Cbx.ActvChanged += new System.EventHandler<System.EventArgs>(this.Cbx_ActvChanged);
            this.t2Cbx.TextChanged += new System.EventHandler(this.Cbx_TextChanged);
            // 
            // t1Cbx
            // 
            this.t1Cbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.t1Cbx.AutoCheck = false;
            this.t1Cbx.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("t1Cbx.BackgroundImage")));
            this.t1Cbx.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.t1Cbx.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.t1Cbx.FlatAppearance.BorderSize = 0;
            this.t1Cbx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.t1Cbx.Location = new System.Drawing.Point(10, 25);
            this.t1Cbx.Name = "t1Cbx";
            this.t1Cbx.Size = new System.Drawing.Size(22, 22);
            this.t1Cbx.TabIndex = 16;
            this.t1Cbx.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.t1Cbx.UseVisualStyleBackColor = true;
            this.t1Cbx.ActvChanged += new System.EventHandler<System.EventArgs>(this.Cbx_ActvChanged);
            this.t1Cbx.TextChanged += new System.EventHandler(this.Cbx_TextChanged);
            // 
            // APnl
            // 
            this.APnl.BackColor = System.Drawing.Color.Transparent;
            this.APnl.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.APnl.Location = new System.Drawing.Point(3, 98);
            this.APnl.Margin = new System.Windows.Forms.Padding(0);
            this.APnl.Name = "APnl";
            this.APnl.Size = new System.Drawing.Size(208, 77);
            this.APnl.TabIndex = 9;
            this.APnl.Visible = false;
            this.APnl.Act_Changed += new System.EventHandler(this.APnl_Act_Changed);
            this.APnl.Val_Changed += new System.EventHandler(this.APnl_Val_Changed);
            // 
            // TmbsCtrlr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBox3);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Name = "TmbsCtrlr";
            this.Size = new System.Drawing.Size(215, 220);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox Tcmb;
        private System.Windows.Forms.ComboBox SCmb;
        private ActnPnl APnl;
        private System.Windows.Forms.TextBox nmTbx;
        private System.Windows.Forms.Button SVBtn;
        private cCbx t7Cbx;
        private cCbx t6Cbx;
        private cCbx t5Cbx;
        private cCbx t4Cbx;
        private cCbx t3Cbx;
        private cCbx t2Cbx;
        private cCbx t1Cbx;
    }
}
