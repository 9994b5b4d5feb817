namespace c7
{
    partial class ThemeEditer
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.TskPnl = new System.Windows.Forms.Panel();
            this.TskPbx = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cpyBtn = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.DigPbx = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.AlgPbx = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.DelBtn = new System.Windows.Forms.Button();
            this.KsnBtn = new System.Windows.Forms.Button();
            this.AddBtn = new System.Windows.Forms.Button();
            this.TitleTbx = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CCmb = new c7.colorCombo();
            this.bgiPnl = new System.Windows.Forms.Panel();
            this.tips = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.TskPnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TskPbx)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DigPbx)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AlgPbx)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.TskPnl);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cpyBtn);
            this.groupBox1.Controls.Add(this.panel2);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.DelBtn);
            this.groupBox1.Controls.Add(this.KsnBtn);
            this.groupBox1.Controls.Add(this.AddBtn);
            this.groupBox1.Controls.Add(this.TitleTbx);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.CCmb);
            this.groupBox1.Controls.Add(this.bgiPnl);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(394, 175);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "カスタムテーマ";
            // 
            // TskPnl
            // 
            this.TskPnl.BackColor = System.Drawing.SystemColors.Desktop;
            this.TskPnl.Controls.Add(this.TskPbx);
            this.TskPnl.Location = new System.Drawing.Point(337, 119);
            this.TskPnl.Name = "TskPnl";
            this.TskPnl.Size = new System.Drawing.Size(40, 40);
            this.TskPnl.TabIndex = 24;
            // 
            // TskPbx
            // 
            this.TskPbx.BackColor = System.Drawing.Color.Transparent;
            this.TskPbx.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TskPbx.Location = new System.Drawing.Point(12, 12);
            this.TskPbx.Name = "TskPbx";
            this.TskPbx.Size = new System.Drawing.Size(16, 16);
            this.TskPbx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.TskPbx.TabIndex = 2;
            this.TskPbx.TabStop = false;
            this.tips.SetToolTip(this.TskPbx, "アイコンの色を変更するにはクリックします。");
            this.TskPbx.Click += new System.EventHandler(this.TskPbx_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(326, 103);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 15);
            this.label5.TabIndex = 23;
            this.label5.Text = "タスクトレイ";
            // 
            // cpyBtn
            // 
            this.cpyBtn.AutoSize = true;
            this.cpyBtn.BackgroundImage = global::c7.Properties.Resources.asv;
            this.cpyBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.cpyBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cpyBtn.FlatAppearance.BorderSize = 0;
            this.cpyBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cpyBtn.Location = new System.Drawing.Point(294, 24);
            this.cpyBtn.Margin = new System.Windows.Forms.Padding(0);
            this.cpyBtn.Name = "cpyBtn";
            this.cpyBtn.Size = new System.Drawing.Size(22, 22);
            this.cpyBtn.TabIndex = 22;
            this.cpyBtn.TabStop = false;
            this.tips.SetToolTip(this.cpyBtn, "表示中の「テーマ」をコピーします。");
            this.cpyBtn.UseVisualStyleBackColor = true;
            this.cpyBtn.Click += new System.EventHandler(this.cpyBtn_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Desktop;
            this.panel2.Controls.Add(this.DigPbx);
            this.panel2.Location = new System.Drawing.Point(282, 119);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(40, 40);
            this.panel2.TabIndex = 15;
            this.panel2.Click += new System.EventHandler(this.DigPbx_Click);
            // 
            // DigPbx
            // 
            this.DigPbx.BackColor = System.Drawing.Color.Transparent;
            this.DigPbx.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DigPbx.Location = new System.Drawing.Point(4, 4);
            this.DigPbx.Name = "DigPbx";
            this.DigPbx.Size = new System.Drawing.Size(32, 32);
            this.DigPbx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.DigPbx.TabIndex = 2;
            this.DigPbx.TabStop = false;
            this.tips.SetToolTip(this.DigPbx, "アイコンを変更するにはクリックします。");
            this.DigPbx.Click += new System.EventHandler(this.DigPbx_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Desktop;
            this.panel1.Controls.Add(this.AlgPbx);
            this.panel1.Location = new System.Drawing.Point(227, 119);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(40, 40);
            this.panel1.TabIndex = 14;
            this.panel1.Click += new System.EventHandler(this.AlgPbx_Click);
            // 
            // AlgPbx
            // 
            this.AlgPbx.BackColor = System.Drawing.Color.Transparent;
            this.AlgPbx.Cursor = System.Windows.Forms.Cursors.Hand;
            this.AlgPbx.Location = new System.Drawing.Point(4, 4);
            this.AlgPbx.Name = "AlgPbx";
            this.AlgPbx.Size = new System.Drawing.Size(32, 32);
            this.AlgPbx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.AlgPbx.TabIndex = 1;
            this.AlgPbx.TabStop = false;
            this.tips.SetToolTip(this.AlgPbx, "アイコンを変更するにはクリックします。");
            this.AlgPbx.Click += new System.EventHandler(this.AlgPbx_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(223, 59);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 15);
            this.label4.TabIndex = 13;
            this.label4.Text = "文字の色";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(282, 103);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 15);
            this.label3.TabIndex = 12;
            this.label3.Text = "デジタル";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(227, 103);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 15);
            this.label1.TabIndex = 11;
            this.label1.Text = "アナログ";
            // 
            // DelBtn
            // 
            this.DelBtn.AutoSize = true;
            this.DelBtn.BackgroundImage = global::c7.Properties.Resources.del;
            this.DelBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.DelBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DelBtn.FlatAppearance.BorderSize = 0;
            this.DelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DelBtn.Location = new System.Drawing.Point(337, 24);
            this.DelBtn.Name = "DelBtn";
            this.DelBtn.Size = new System.Drawing.Size(22, 22);
            this.DelBtn.TabIndex = 10;
            this.tips.SetToolTip(this.DelBtn, "表示中の「テーマ」を削除します。");
            this.DelBtn.UseVisualStyleBackColor = true;
            this.DelBtn.Click += new System.EventHandler(this.DelBtn_Click);
            // 
            // KsnBtn
            // 
            this.KsnBtn.AutoSize = true;
            this.KsnBtn.BackgroundImage = global::c7.Properties.Resources.sv;
            this.KsnBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KsnBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.KsnBtn.FlatAppearance.BorderSize = 0;
            this.KsnBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KsnBtn.Location = new System.Drawing.Point(264, 24);
            this.KsnBtn.Name = "KsnBtn";
            this.KsnBtn.Size = new System.Drawing.Size(22, 22);
            this.KsnBtn.TabIndex = 9;
            this.tips.SetToolTip(this.KsnBtn, "表示中の「テーマ」を保存します。");
            this.KsnBtn.UseVisualStyleBackColor = true;
            this.KsnBtn.Click += new System.EventHandler(this.KsnBtn_Click);
            // 
            // AddBtn
            // 
            this.AddBtn.AutoSize = true;
            this.AddBtn.BackgroundImage = global::c7.Properties.Resources.add;
            this.AddBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.AddBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.AddBtn.FlatAppearance.BorderSize = 0;
            this.AddBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddBtn.Location = new System.Drawing.Point(223, 24);
            this.AddBtn.Name = "AddBtn";
            this.AddBtn.Size = new System.Drawing.Size(22, 22);
            this.AddBtn.TabIndex = 8;
            this.tips.SetToolTip(this.AddBtn, "新しい「テーマ」を作成します。");
            this.AddBtn.UseVisualStyleBackColor = true;
            this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
            // 
            // TitleTbx
            // 
            this.TitleTbx.ImeMode = System.Windows.Forms.ImeMode.On;
            this.TitleTbx.Location = new System.Drawing.Point(62, 25);
            this.TitleTbx.Name = "TitleTbx";
            this.TitleTbx.Size = new System.Drawing.Size(155, 23);
            this.TitleTbx.TabIndex = 7;
            this.tips.SetToolTip(this.TitleTbx, "タイトルを入力してください。");
            this.TitleTbx.TextChanged += new System.EventHandler(this.O_Changed);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 15);
            this.label2.TabIndex = 6;
            this.label2.Text = "タイトル";
            // 
            // CCmb
            // 
            this.CCmb.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CCmb.DropDownHeight = 198;
            this.CCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CCmb.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.CCmb.FormattingEnabled = true;
            this.CCmb.IntegralHeight = false;
            this.CCmb.Location = new System.Drawing.Point(223, 75);
            this.CCmb.Name = "CCmb";
            this.CCmb.Size = new System.Drawing.Size(154, 24);
            this.CCmb.TabIndex = 5;
            this.tips.SetToolTip(this.CCmb, "文字の色を選択してください。");
            this.CCmb.SelectedIndexChanged += new System.EventHandler(this.CCmb_SelectedValueChanged);
            // 
            // bgiPnl
            // 
            this.bgiPnl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.bgiPnl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bgiPnl.Location = new System.Drawing.Point(17, 59);
            this.bgiPnl.Name = "bgiPnl";
            this.bgiPnl.Size = new System.Drawing.Size(200, 100);
            this.bgiPnl.TabIndex = 4;
            this.tips.SetToolTip(this.bgiPnl, "背景を変更するにはココをクリックしてください。");
            this.bgiPnl.Click += new System.EventHandler(this.bgiPnl_Click);
            this.bgiPnl.Paint += new System.Windows.Forms.PaintEventHandler(this.BGi_Paint);
            // 
            // ThemeEditer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Name = "ThemeEditer";
            this.Size = new System.Drawing.Size(394, 175);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.TskPnl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TskPbx)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DigPbx)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AlgPbx)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox DigPbx;
        private System.Windows.Forms.PictureBox AlgPbx;
        private System.Windows.Forms.Button DelBtn;
        private System.Windows.Forms.Button KsnBtn;
        private System.Windows.Forms.Button AddBtn;
        private System.Windows.Forms.TextBox TitleTbx;
        private System.Windows.Forms.Label label2;
        private colorCombo CCmb;
        private System.Windows.Forms.Panel bgiPnl;
        private System.Windows.Forms.ToolTip tips;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button cpyBtn;
        private System.Windows.Forms.Panel TskPnl;
        private System.Windows.Forms.PictureBox TskPbx;
        private System.Windows.Forms.Label label5;
    }
}
