/*
 * Shows a modal settings dialog that copies values from a shared cnf object and a LifeLimit into
 * its controls, lets the user edit them across seven tabs, and writes them back. Several tabs hold
 * controller user controls that load and save their own part of the settings. The constructor
 * fills the controls through Cnf_load. Change handlers set the mdf flag, and OK validates with chk
 * and then runs Cnf_save only when that flag or a child controller's Mdf is set. Sound previews
 * play through the MCI alias c7Pvw, and PvStop closes that alias whenever the tab changes or the
 * dialog closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;


namespace c7
{
    internal class CnfFrm : Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The icon was built from a handle made by GetHicon in the constructor, so it is
            // released explicitly here.
            if (disposing) { RscCtrlr.DestIcon(Icon); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tips = new System.Windows.Forms.ToolTip(this.components);
            this.AutoCbx = new System.Windows.Forms.CheckBox();
            this.dVTbr = new System.Windows.Forms.TrackBar();
            this.dspsTbx = new System.Windows.Forms.TextBox();
            this.dspsBtn = new System.Windows.Forms.Button();
            this.dloopCbx = new System.Windows.Forms.CheckBox();
            this.dPVCbx = new System.Windows.Forms.CheckBox();
            this.nspCbx = new System.Windows.Forms.CheckBox();
            this.nacCbx = new System.Windows.Forms.CheckBox();
            this.bacCbx = new System.Windows.Forms.CheckBox();
            this.jmplnk = new System.Windows.Forms.LinkLabel();
            this.JmpRstBtn = new System.Windows.Forms.Button();
            this.RscLnk = new System.Windows.Forms.LinkLabel();
            this.cbx_TmClr = new System.Windows.Forms.CheckBox();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CanBtn = new System.Windows.Forms.Button();
            this.Tabs = new System.Windows.Forms.TabControl();
            this.tab_base = new System.Windows.Forms.TabPage();
            this.Tmbs = new c7.TmbsCtrlr();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tab_Tmr = new System.Windows.Forms.TabPage();
            this.Tmrc = new c7.TimrCtrlr();
            this.tab_Alr = new System.Windows.Forms.TabPage();
            this.Alrc = new c7.AlrmCtrlr();
            this.tab_theme = new System.Windows.Forms.TabPage();
            this.Thmc = new c7.ThemeCtrlr();
            this.tab_Lmain = new System.Windows.Forms.TabPage();
            this.Llmc = new c7.LLmain();
            this.tab_llicn = new System.Windows.Forms.TabPage();
            this.Linfc = new c7.LLimtCtrlr();
            this.tab_def = new System.Windows.Forms.TabPage();
            this.cbx_TskQ = new System.Windows.Forms.CheckBox();
            this.cbx_SClick = new System.Windows.Forms.CheckBox();
            this.cbx_ActnNtfy = new System.Windows.Forms.CheckBox();
            this.ToCbx = new System.Windows.Forms.CheckBox();
            this.AoCbx = new System.Windows.Forms.CheckBox();
            this.dspnTbx = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.MEBtn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.vLbl = new System.Windows.Forms.Label();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.lnkHlp = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dVTbr)).BeginInit();
            this.Tabs.SuspendLayout();
            this.tab_base.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tab_Tmr.SuspendLayout();
            this.tab_Alr.SuspendLayout();
            this.tab_theme.SuspendLayout();
            this.tab_Lmain.SuspendLayout();
            this.tab_llicn.SuspendLayout();
            this.tab_def.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // AutoCbx
            // 
            this.AutoCbx.AutoSize = true;
            this.AutoCbx.Location = new System.Drawing.Point(17, 20);
            this.AutoCbx.Name = "AutoCbx";
            this.AutoCbx.Size = new System.Drawing.Size(74, 19);
            this.AutoCbx.TabIndex = 0;
            this.AutoCbx.Text = "自動起動";
            this.tips.SetToolTip(this.AutoCbx, "コンピュータの起動と同時にc7を開始します。");
            this.AutoCbx.UseVisualStyleBackColor = true;
            this.AutoCbx.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // dVTbr
            // 
            this.dVTbr.AutoSize = false;
            this.dVTbr.BackColor = System.Drawing.Color.White;
            this.dVTbr.LargeChange = 100;
            this.dVTbr.Location = new System.Drawing.Point(265, 27);
            this.dVTbr.Maximum = 1000;
            this.dVTbr.Name = "dVTbr";
            this.dVTbr.Size = new System.Drawing.Size(81, 24);
            this.dVTbr.SmallChange = 10;
            this.dVTbr.TabIndex = 4;
            this.dVTbr.TickFrequency = 100;
            this.dVTbr.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tips.SetToolTip(this.dVTbr, "既定の音量をセットします");
            this.dVTbr.Value = 700;
            this.dVTbr.Scroll += new System.EventHandler(this.dVTbr_Scroll);
            // 
            // dspsTbx
            // 
            this.dspsTbx.Location = new System.Drawing.Point(15, 26);
            this.dspsTbx.Name = "dspsTbx";
            this.dspsTbx.Size = new System.Drawing.Size(190, 23);
            this.dspsTbx.TabIndex = 3;
            this.tips.SetToolTip(this.dspsTbx, "既定のサウンドファイル");
            this.dspsTbx.TextChanged += new System.EventHandler(this.O_Chenged);
            // 
            // dspsBtn
            // 
            this.dspsBtn.BackgroundImage = global::c7.Properties.Resources.br;
            this.dspsBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.dspsBtn.FlatAppearance.BorderSize = 0;
            this.dspsBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dspsBtn.Location = new System.Drawing.Point(207, 24);
            this.dspsBtn.Name = "dspsBtn";
            this.dspsBtn.Size = new System.Drawing.Size(22, 22);
            this.dspsBtn.TabIndex = 2;
            this.tips.SetToolTip(this.dspsBtn, "ファイルを選択します。");
            this.dspsBtn.UseVisualStyleBackColor = true;
            this.dspsBtn.Click += new System.EventHandler(this.dspsBtn_Click);
            // 
            // dloopCbx
            // 
            this.dloopCbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.dloopCbx.BackgroundImage = global::c7.Properties.Resources.loop;
            this.dloopCbx.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.dloopCbx.Checked = true;
            this.dloopCbx.FlatAppearance.BorderSize = 0;
            this.dloopCbx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dloopCbx.Location = new System.Drawing.Point(245, 28);
            this.dloopCbx.Name = "dloopCbx";
            this.dloopCbx.Size = new System.Drawing.Size(18, 18);
            this.dloopCbx.TabIndex = 0;
            this.tips.SetToolTip(this.dloopCbx, "ループ再生します。\r\n停止するまで鳴り続けます");
            this.dloopCbx.UseVisualStyleBackColor = true;
            this.dloopCbx.CheckedChanged += new System.EventHandler(this.dloopCbx_CheckChanged);
            // 
            // dPVCbx
            // 
            this.dPVCbx.Appearance = System.Windows.Forms.Appearance.Button;
            this.dPVCbx.BackgroundImage = global::c7.Properties.Resources.ply;
            this.dPVCbx.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.dPVCbx.FlatAppearance.BorderSize = 0;
            this.dPVCbx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dPVCbx.Location = new System.Drawing.Point(349, 28);
            this.dPVCbx.Name = "dPVCbx";
            this.dPVCbx.Size = new System.Drawing.Size(18, 18);
            this.dPVCbx.TabIndex = 6;
            this.tips.SetToolTip(this.dPVCbx, "お試しボタン");
            this.dPVCbx.UseVisualStyleBackColor = true;
            this.dPVCbx.CheckedChanged += new System.EventHandler(this.dPVCbx_CheckChanged);
            // 
            // nspCbx
            // 
            this.nspCbx.AutoSize = true;
            this.nspCbx.Location = new System.Drawing.Point(11, 21);
            this.nspCbx.Margin = new System.Windows.Forms.Padding(0);
            this.nspCbx.Name = "nspCbx";
            this.nspCbx.Size = new System.Drawing.Size(137, 16);
            this.nspCbx.TabIndex = 1;
            this.nspCbx.Text = "スプラッシュを表示しない";
            this.tips.SetToolTip(this.nspCbx, "c7起動時のスプラッシュ画面を非表示します。");
            this.nspCbx.UseVisualStyleBackColor = true;
            this.nspCbx.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // nacCbx
            // 
            this.nacCbx.AutoSize = true;
            this.nacCbx.Location = new System.Drawing.Point(17, 146);
            this.nacCbx.Name = "nacCbx";
            this.nacCbx.Size = new System.Drawing.Size(166, 19);
            this.nacCbx.TabIndex = 2;
            this.nacCbx.Text = "アクティブ時に自動表示しない";
            this.tips.SetToolTip(this.nacCbx, "アプリケーションがc7に切り替えられると表示する機能を停止します。\r\n任意に表示する場合はジャンプリストのメニューで表示できます。\r\n＊常に表示しておきたい場合に指定してください。");
            this.nacCbx.UseVisualStyleBackColor = true;
            this.nacCbx.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // bacCbx
            // 
            this.bacCbx.AutoSize = true;
            this.bacCbx.Location = new System.Drawing.Point(11, 46);
            this.bacCbx.Margin = new System.Windows.Forms.Padding(0);
            this.bacCbx.Name = "bacCbx";
            this.bacCbx.Size = new System.Drawing.Size(134, 16);
            this.bacCbx.TabIndex = 3;
            this.bacCbx.Text = "メイン画面を表示する。";
            this.tips.SetToolTip(this.bacCbx, "起動時に指定された場所に表示し続けます。\r\n常に表示しておきたい場合に指定してください。");
            this.bacCbx.UseVisualStyleBackColor = true;
            this.bacCbx.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // jmplnk
            // 
            this.jmplnk.AutoSize = true;
            this.jmplnk.Location = new System.Drawing.Point(16, 221);
            this.jmplnk.Name = "jmplnk";
            this.jmplnk.Size = new System.Drawing.Size(158, 15);
            this.jmplnk.TabIndex = 6;
            this.jmplnk.TabStop = true;
            this.jmplnk.Text = "ジャンプリストが制限されています";
            this.tips.SetToolTip(this.jmplnk, "履歴表示Off の為ジャンプリストに「アラーム・タイマー」が表示されません");
            this.jmplnk.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.jmplnk_LinkClicked);
            // 
            // JmpRstBtn
            // 
            this.JmpRstBtn.Location = new System.Drawing.Point(301, 220);
            this.JmpRstBtn.Name = "JmpRstBtn";
            this.JmpRstBtn.Size = new System.Drawing.Size(98, 24);
            this.JmpRstBtn.TabIndex = 6;
            this.JmpRstBtn.Text = "ジャンプ　リセット";
            this.tips.SetToolTip(this.JmpRstBtn, "ジャンプリストのアイコンが表示されなくなった時にリセットします。");
            this.JmpRstBtn.UseVisualStyleBackColor = true;
            this.JmpRstBtn.Visible = false;
            this.JmpRstBtn.Click += new System.EventHandler(this.JmpRstBtn_Click);
            // 
            // RscLnk
            // 
            this.RscLnk.AutoSize = true;
            this.RscLnk.Location = new System.Drawing.Point(229, 225);
            this.RscLnk.Name = "RscLnk";
            this.RscLnk.Size = new System.Drawing.Size(138, 15);
            this.RscLnk.TabIndex = 9;
            this.RscLnk.TabStop = true;
            this.RscLnk.Text = "アイコンの最適化を行います";
            this.tips.SetToolTip(this.RscLnk, "解像度に最適化したアイコンをセットします。");
            this.RscLnk.Visible = false;
            this.RscLnk.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.RscLnk_LinkClicked);
            // 
            // cbx_TmClr
            // 
            this.cbx_TmClr.AutoSize = true;
            this.cbx_TmClr.Location = new System.Drawing.Point(17, 173);
            this.cbx_TmClr.Name = "cbx_TmClr";
            this.cbx_TmClr.Size = new System.Drawing.Size(151, 19);
            this.cbx_TmClr.TabIndex = 7;
            this.cbx_TmClr.Text = "サムネイルクリアを表示する";
            this.tips.SetToolTip(this.cbx_TmClr, "通知画面表示中に通知をクリアするボタンを\r\nサムネイルボタンの左端に表示します。\r\nクリア後はいつものサムネイルボタンに戻ります。");
            this.cbx_TmClr.UseVisualStyleBackColor = true;
            this.cbx_TmClr.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // OKBtn
            // 
            this.OKBtn.Location = new System.Drawing.Point(338, 299);
            this.OKBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(87, 29);
            this.OKBtn.TabIndex = 1;
            this.OKBtn.Text = "OK";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CanBtn
            // 
            this.CanBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CanBtn.Location = new System.Drawing.Point(243, 299);
            this.CanBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.CanBtn.Name = "CanBtn";
            this.CanBtn.Size = new System.Drawing.Size(87, 29);
            this.CanBtn.TabIndex = 0;
            this.CanBtn.Text = "キャンセル";
            this.CanBtn.UseVisualStyleBackColor = true;
            this.CanBtn.Click += new System.EventHandler(this.CanBtn_Click);
            // 
            // Tabs
            // 
            this.Tabs.Controls.Add(this.tab_base);
            this.Tabs.Controls.Add(this.tab_Tmr);
            this.Tabs.Controls.Add(this.tab_Alr);
            this.Tabs.Controls.Add(this.tab_theme);
            this.Tabs.Controls.Add(this.tab_Lmain);
            this.Tabs.Controls.Add(this.tab_llicn);
            this.Tabs.Controls.Add(this.tab_def);
            this.Tabs.Location = new System.Drawing.Point(7, 7);
            this.Tabs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tabs.Name = "Tabs";
            this.Tabs.SelectedIndex = 0;
            this.Tabs.Size = new System.Drawing.Size(425, 282);
            this.Tabs.TabIndex = 0;
            this.Tabs.SelectedIndexChanged += new System.EventHandler(this.Tabs_SelectedIndexChanged);
            // 
            // tab_base
            // 
            this.tab_base.Controls.Add(this.cbx_TmClr);
            this.tab_base.Controls.Add(this.jmplnk);
            this.tab_base.Controls.Add(this.Tmbs);
            this.tab_base.Controls.Add(this.groupBox1);
            this.tab_base.Controls.Add(this.nacCbx);
            this.tab_base.Controls.Add(this.AutoCbx);
            this.tab_base.Location = new System.Drawing.Point(4, 24);
            this.tab_base.Margin = new System.Windows.Forms.Padding(0);
            this.tab_base.Name = "tab_base";
            this.tab_base.Size = new System.Drawing.Size(417, 254);
            this.tab_base.TabIndex = 0;
            this.tab_base.Text = "基本設定";
            this.tab_base.ToolTipText = "起動方法と活動限界の設定";
            this.tab_base.UseVisualStyleBackColor = true;
            // 
            // Tmbs
            // 
            this.Tmbs.BackColor = System.Drawing.Color.Transparent;
            this.Tmbs.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Tmbs.Location = new System.Drawing.Point(193, 19);
            this.Tmbs.Margin = new System.Windows.Forms.Padding(4);
            this.Tmbs.Name = "Tmbs";
            this.Tmbs.Size = new System.Drawing.Size(215, 220);
            this.Tmbs.TabIndex = 5;
            this.Tmbs.tips = this.tips;
            this.Tmbs.Changed += new System.EventHandler(this.O_Chenged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nspCbx);
            this.groupBox1.Controls.Add(this.bacCbx);
            this.groupBox1.Location = new System.Drawing.Point(15, 49);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(0);
            this.groupBox1.Size = new System.Drawing.Size(168, 85);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "起動";
            // 
            // tab_Tmr
            // 
            this.tab_Tmr.Controls.Add(this.Tmrc);
            this.tab_Tmr.Location = new System.Drawing.Point(4, 24);
            this.tab_Tmr.Margin = new System.Windows.Forms.Padding(0);
            this.tab_Tmr.Name = "tab_Tmr";
            this.tab_Tmr.Size = new System.Drawing.Size(417, 254);
            this.tab_Tmr.TabIndex = 5;
            this.tab_Tmr.Text = "タイマー";
            this.tab_Tmr.UseVisualStyleBackColor = true;
            // 
            // Tmrc
            // 
            this.Tmrc.BackColor = System.Drawing.Color.Transparent;
            this.Tmrc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Tmrc.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Tmrc.Location = new System.Drawing.Point(0, 0);
            this.Tmrc.Margin = new System.Windows.Forms.Padding(0);
            this.Tmrc.Name = "Tmrc";
            this.Tmrc.Size = new System.Drawing.Size(192, 74);
            this.Tmrc.TabIndex = 0;
            // 
            // tab_Alr
            // 
            this.tab_Alr.Controls.Add(this.Alrc);
            this.tab_Alr.Location = new System.Drawing.Point(4, 24);
            this.tab_Alr.Margin = new System.Windows.Forms.Padding(0);
            this.tab_Alr.Name = "tab_Alr";
            this.tab_Alr.Size = new System.Drawing.Size(417, 254);
            this.tab_Alr.TabIndex = 2;
            this.tab_Alr.Text = "アラーム";
            this.tab_Alr.ToolTipText = "タイマーのパターンと動作を登録します。";
            this.tab_Alr.UseVisualStyleBackColor = true;
            // 
            // Alrc
            // 
            this.Alrc.BackColor = System.Drawing.Color.Transparent;
            this.Alrc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Alrc.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Alrc.Location = new System.Drawing.Point(0, 0);
            this.Alrc.Margin = new System.Windows.Forms.Padding(0);
            this.Alrc.Name = "Alrc";
            this.Alrc.Size = new System.Drawing.Size(192, 74);
            this.Alrc.TabIndex = 0;
            // 
            // tab_theme
            // 
            this.tab_theme.Controls.Add(this.Thmc);
            this.tab_theme.Location = new System.Drawing.Point(4, 24);
            this.tab_theme.Margin = new System.Windows.Forms.Padding(0);
            this.tab_theme.Name = "tab_theme";
            this.tab_theme.Size = new System.Drawing.Size(417, 254);
            this.tab_theme.TabIndex = 4;
            this.tab_theme.Text = "テーマ";
            this.tab_theme.ToolTipText = "表示色などを設定します。";
            this.tab_theme.UseVisualStyleBackColor = true;
            // 
            // Thmc
            // 
            this.Thmc.BackColor = System.Drawing.Color.Transparent;
            this.Thmc.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Thmc.Location = new System.Drawing.Point(0, 0);
            this.Thmc.Name = "Thmc";
            this.Thmc.Size = new System.Drawing.Size(411, 245);
            this.Thmc.TabIndex = 0;
            // 
            // tab_Lmain
            // 
            this.tab_Lmain.Controls.Add(this.Llmc);
            this.tab_Lmain.Location = new System.Drawing.Point(4, 24);
            this.tab_Lmain.Margin = new System.Windows.Forms.Padding(0);
            this.tab_Lmain.Name = "tab_Lmain";
            this.tab_Lmain.Size = new System.Drawing.Size(417, 254);
            this.tab_Lmain.TabIndex = 7;
            this.tab_Lmain.Text = "活動限界";
            this.tab_Lmain.UseVisualStyleBackColor = true;
            // 
            // Llmc
            // 
            this.Llmc.BackColor = System.Drawing.Color.Transparent;
            this.Llmc.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Llmc.Location = new System.Drawing.Point(0, 0);
            this.Llmc.Margin = new System.Windows.Forms.Padding(0);
            this.Llmc.Name = "Llmc";
            this.Llmc.Size = new System.Drawing.Size(411, 240);
            this.Llmc.TabIndex = 0;
            // 
            // tab_llicn
            // 
            this.tab_llicn.Controls.Add(this.Linfc);
            this.tab_llicn.Location = new System.Drawing.Point(4, 24);
            this.tab_llicn.Margin = new System.Windows.Forms.Padding(0);
            this.tab_llicn.Name = "tab_llicn";
            this.tab_llicn.Size = new System.Drawing.Size(417, 254);
            this.tab_llicn.TabIndex = 6;
            this.tab_llicn.Text = "活動お知らせ";
            this.tab_llicn.UseVisualStyleBackColor = true;
            // 
            // Linfc
            // 
            this.Linfc.BackColor = System.Drawing.Color.Transparent;
            this.Linfc.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Linfc.Location = new System.Drawing.Point(0, 0);
            this.Linfc.Name = "Linfc";
            this.Linfc.Size = new System.Drawing.Size(411, 245);
            this.Linfc.TabIndex = 0;
            // 
            // tab_def
            // 
            this.tab_def.Controls.Add(this.cbx_TskQ);
            this.tab_def.Controls.Add(this.RscLnk);
            this.tab_def.Controls.Add(this.cbx_SClick);
            this.tab_def.Controls.Add(this.cbx_ActnNtfy);
            this.tab_def.Controls.Add(this.JmpRstBtn);
            this.tab_def.Controls.Add(this.ToCbx);
            this.tab_def.Controls.Add(this.AoCbx);
            this.tab_def.Controls.Add(this.dspnTbx);
            this.tab_def.Controls.Add(this.label1);
            this.tab_def.Controls.Add(this.MEBtn);
            this.tab_def.Controls.Add(this.groupBox2);
            this.tab_def.Location = new System.Drawing.Point(4, 24);
            this.tab_def.Margin = new System.Windows.Forms.Padding(0);
            this.tab_def.Name = "tab_def";
            this.tab_def.Size = new System.Drawing.Size(417, 254);
            this.tab_def.TabIndex = 3;
            this.tab_def.Text = "詳細設定";
            this.tab_def.ToolTipText = "その他の詳細を設定します。";
            this.tab_def.UseVisualStyleBackColor = true;
            // 
            // cbx_TskQ
            // 
            this.cbx_TskQ.AutoSize = true;
            this.cbx_TskQ.Location = new System.Drawing.Point(23, 192);
            this.cbx_TskQ.Name = "cbx_TskQ";
            this.cbx_TskQ.Size = new System.Drawing.Size(238, 16);
            this.cbx_TskQ.TabIndex = 10;
            this.cbx_TskQ.Text = "メニューからタスク停止を行った時は確認を行う";
            this.cbx_TskQ.UseVisualStyleBackColor = true;
            this.cbx_TskQ.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // cbx_SClick
            // 
            this.cbx_SClick.AutoSize = true;
            this.cbx_SClick.Location = new System.Drawing.Point(23, 171);
            this.cbx_SClick.Name = "cbx_SClick";
            this.cbx_SClick.Size = new System.Drawing.Size(202, 16);
            this.cbx_SClick.TabIndex = 8;
            this.cbx_SClick.Text = "通知画面をシングルクリックでクリアする";
            this.cbx_SClick.UseVisualStyleBackColor = true;
            this.cbx_SClick.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // cbx_ActnNtfy
            // 
            this.cbx_ActnNtfy.AutoSize = true;
            this.cbx_ActnNtfy.Location = new System.Drawing.Point(23, 150);
            this.cbx_ActnNtfy.Name = "cbx_ActnNtfy";
            this.cbx_ActnNtfy.Size = new System.Drawing.Size(313, 16);
            this.cbx_ActnNtfy.TabIndex = 7;
            this.cbx_ActnNtfy.Text = "「時計をしまう」モード時は経過メッセージをバルーンに変更する";
            this.cbx_ActnNtfy.UseVisualStyleBackColor = true;
            this.cbx_ActnNtfy.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // ToCbx
            // 
            this.ToCbx.AutoSize = true;
            this.ToCbx.Location = new System.Drawing.Point(23, 129);
            this.ToCbx.Name = "ToCbx";
            this.ToCbx.Size = new System.Drawing.Size(258, 16);
            this.ToCbx.TabIndex = 5;
            this.ToCbx.Text = "新規タイマー登録時は「保存なし」を規定値にする";
            this.ToCbx.UseVisualStyleBackColor = true;
            this.ToCbx.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // AoCbx
            // 
            this.AoCbx.AutoSize = true;
            this.AoCbx.Location = new System.Drawing.Point(23, 108);
            this.AoCbx.Name = "AoCbx";
            this.AoCbx.Size = new System.Drawing.Size(285, 16);
            this.AoCbx.TabIndex = 4;
            this.AoCbx.Text = "新規アラーム登録(1回)時は「保存なし」を規定値にする";
            this.AoCbx.UseVisualStyleBackColor = true;
            this.AoCbx.CheckedChanged += new System.EventHandler(this.O_Chenged);
            // 
            // dspnTbx
            // 
            this.dspnTbx.Location = new System.Drawing.Point(263, 80);
            this.dspnTbx.Name = "dspnTbx";
            this.dspnTbx.Size = new System.Drawing.Size(40, 23);
            this.dspnTbx.TabIndex = 3;
            this.dspnTbx.Text = "60";
            this.dspnTbx.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.dspnTbx.TextChanged += new System.EventHandler(this.O_Chenged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 83);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(375, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "アラームで毎時(時報的な使い方)を指定した時は\u3000 \u3000\u3000\u3000\u3000\u3000秒で停止します。";
            // 
            // MEBtn
            // 
            this.MEBtn.Location = new System.Drawing.Point(18, 220);
            this.MEBtn.Name = "MEBtn";
            this.MEBtn.Size = new System.Drawing.Size(170, 24);
            this.MEBtn.TabIndex = 1;
            this.MEBtn.Text = "メイン画面の編集をする";
            this.MEBtn.UseVisualStyleBackColor = true;
            this.MEBtn.Click += new System.EventHandler(this.MEBtn_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dPVCbx);
            this.groupBox2.Controls.Add(this.dVTbr);
            this.groupBox2.Controls.Add(this.dspsTbx);
            this.groupBox2.Controls.Add(this.dspsBtn);
            this.groupBox2.Controls.Add(this.dloopCbx);
            this.groupBox2.Location = new System.Drawing.Point(18, 13);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(381, 59);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "サウンド再生 既定値";
            // 
            // vLbl
            // 
            this.vLbl.AutoSize = true;
            this.vLbl.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.vLbl.ForeColor = System.Drawing.Color.Gray;
            this.vLbl.Location = new System.Drawing.Point(90, 314);
            this.vLbl.Name = "vLbl";
            this.vLbl.Size = new System.Drawing.Size(75, 15);
            this.vLbl.TabIndex = 3;
            this.vLbl.Text = "ver 1.0.0.0";
            // 
            // PictureBox1
            // 
            this.PictureBox1.Image = global::c7.Properties.Resources.cnf_logo;
            this.PictureBox1.Location = new System.Drawing.Point(7, 292);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(81, 37);
            this.PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PictureBox1.TabIndex = 2;
            this.PictureBox1.TabStop = false;
            // 
            // lnkHlp
            // 
            this.lnkHlp.AutoSize = true;
            this.lnkHlp.Font = new System.Drawing.Font("メイリオ", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lnkHlp.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkHlp.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lnkHlp.Location = new System.Drawing.Point(206, 310);
            this.lnkHlp.Name = "lnkHlp";
            this.lnkHlp.Size = new System.Drawing.Size(19, 23);
            this.lnkHlp.TabIndex = 4;
            this.lnkHlp.TabStop = true;
            this.lnkHlp.Text = "?";
            this.lnkHlp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHlp_LinkClicked);
            // 
            // CnfFrm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.CanBtn;
            this.ClientSize = new System.Drawing.Size(437, 338);
            this.Controls.Add(this.lnkHlp);
            this.Controls.Add(this.vLbl);
            this.Controls.Add(this.Tabs);
            this.Controls.Add(this.PictureBox1);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CanBtn);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "CnfFrm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CnfFrm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dVTbr)).EndInit();
            this.Tabs.ResumeLayout(false);
            this.tab_base.ResumeLayout(false);
            this.tab_base.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tab_Tmr.ResumeLayout(false);
            this.tab_Alr.ResumeLayout(false);
            this.tab_theme.ResumeLayout(false);
            this.tab_Lmain.ResumeLayout(false);
            this.tab_llicn.ResumeLayout(false);
            this.tab_def.ResumeLayout(false);
            this.tab_def.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TabControl Tabs;
        private System.Windows.Forms.TabPage tab_base;
        private System.Windows.Forms.TabPage tab_Alr;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Button CanBtn;
        private System.Windows.Forms.ToolTip tips;
        private System.Windows.Forms.CheckBox AutoCbx;
        private System.Windows.Forms.PictureBox PictureBox1;
        private System.Windows.Forms.TabPage tab_def;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TrackBar dVTbr;
        private System.Windows.Forms.TextBox dspsTbx;
        private System.Windows.Forms.Button dspsBtn;
        private System.Windows.Forms.CheckBox dloopCbx;
        private System.Windows.Forms.Label vLbl;
        private System.Windows.Forms.TabPage tab_theme;
        private System.Windows.Forms.TabPage tab_Tmr;
        private AlrmCtrlr Alrc;
        private TimrCtrlr Tmrc;
        private ThemeCtrlr Thmc;
        private System.Windows.Forms.TabPage tab_llicn;
        private LLimtCtrlr Linfc;
        private System.Windows.Forms.TabPage tab_Lmain;
        private LLmain Llmc;
        private System.Windows.Forms.CheckBox dPVCbx;
        private System.Windows.Forms.CheckBox nspCbx;
        private System.Windows.Forms.Button MEBtn;
        private System.Windows.Forms.CheckBox nacCbx;
        private System.Windows.Forms.CheckBox bacCbx;
        private System.Windows.Forms.TextBox dspnTbx;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private TmbsCtrlr Tmbs;
        private System.Windows.Forms.CheckBox ToCbx;
        private System.Windows.Forms.CheckBox AoCbx;
        private System.Windows.Forms.LinkLabel jmplnk;
        private System.Windows.Forms.Button JmpRstBtn;
        private System.Windows.Forms.CheckBox cbx_ActnNtfy;
        private System.Windows.Forms.LinkLabel lnkHlp;
        private System.Windows.Forms.CheckBox cbx_SClick;
        private System.Windows.Forms.LinkLabel RscLnk;
        private System.Windows.Forms.CheckBox cbx_TmClr;
        private System.Windows.Forms.CheckBox cbx_TskQ;

        /// <summary>
        /// Becomes true only when Cnf_save completes. It stays false after Cancel, or after OK when
        /// nothing was modified.
        /// </summary>
        internal bool Saved { get { return svd; } }
        #region フィールド
        private bool svd = false;
        /// <summary>
        /// Tracks edits to this form's own controls only. The alarm, timer, theme and life-limit
        /// controllers report their edits through their own Mdf, while Tmbs reports through its
        /// Changed event, which is wired to O_Chenged.
        /// </summary>
        private bool mdf = false;

        /// <summary>
        /// The shared settings object. Its fields are changed only inside Cnf_save, so cancelling
        /// leaves it untouched.
        /// </summary>
        private cnf C;
        private LifeLimit Lf;
        /// <summary>
        /// Created on the first click of MEBtn and kept afterwards, so Cnf_save can read the
        /// DialogResult of its last ShowDialog.
        /// </summary>
        private MainEdtr ME;
        #endregion

        #region 初期化
        /// <summary>
        /// InitializeComponent must run first because Cnf_load writes into the controls. The alarm
        /// and timer controllers are linked to each other and to Tmbs before any of them loads.
        /// </summary>
        internal CnfFrm(ref cnf cnf, ref LifeLimit lf)
        {
            InitializeComponent();
            // Because StartPosition is Manual, the dialog reopens at the position stored in LocC,
            // and Cnf_save stores it again.
            Location = cnf.LocC;
            Icon = Icon.FromHandle(RscCtrlr.GetBmp("cnf").GetHicon());
            vLbl.Text = "Ver " + System.Windows.Forms.Application.ProductVersion.ToString();
            Alrc.Tcnect(Tmrc, Tmbs);
            Tmrc.Acnect(Alrc, Tmbs);

            C = cnf; Lf = lf;
            Cnf_load();
        }
        #endregion
        /// <summary>
        /// Dispose releases the icon created from an HICON in the constructor; for a dialog never
        /// disposed, the finalizer does.
        /// </summary>
        ~CnfFrm() { RscCtrlr.DestIcon(Icon); }

        //設定の読込
        private void Cnf_load()
        {
            // The warning link is shown only when C.JmpAdd is false.
            jmplnk.Visible = !C.JmpAdd;

            //＊＊＊＊＊＊スタートアップ処理
            AutoCbx.Checked = C.Auto;
            //＊＊＊＊＊＊スプラッシュ非表示
            nspCbx.Checked = C.nsplsh;
            //＊＊＊＊＊＊アクティブ時表示しない
            bacCbx.Checked = C.bactv;
            nacCbx.Checked = C.nactv;
            //＊＊＊＊＊＊デフォルト音声ファイル
            dspsTbx.Text = C.dsps;
            // ＊＊＊＊＊＊デフォルト既定毎時間
            dspnTbx.Text = C.dspan.ToString();
            //＊＊＊＊＊＊アラーム既定保存する
            AoCbx.Checked = C.Aonce;
            ToCbx.Checked = C.Tonce;
            //＊＊＊＊＊＊デフォルトループ再生
            dloopCbx.Checked = C.dloop;
            //＊＊＊＊＊＊デフォルト音量
            dVTbr.Value = C.dvolume;
            //＊＊＊＊＊＊作業モードの経過をバルーンに表示する
            cbx_ActnNtfy.Checked = C.ActnNtfy;

            cbx_SClick.Checked = C.SClick;
            cbx_TskQ.Checked = C.TskQ;
            cbx_TmClr.Checked = C.TmClr;

            // The default-sound controls are passed by ref, so the alarm and timer controllers
            // receive this form's own textbox, loop button and volume bar.
            Tmbs.load(ref C, ref Alrc, ref Tmrc);
            Thmc.cLoad(ref C);
            Alrc.aload(ref C, ref dspsTbx, ref dloopCbx, ref dVTbr, ref AoCbx);
            Tmrc.tload(ref C, ref dspsTbx, ref dloopCbx, ref dVTbr, ref ToCbx);

            //＊＊＊＊＊＊活動限界
            Llmc.LLoad(ref Lf);
            Linfc.init(ref Lf);

            // The Tag holds the jump-list icon reset counter as a boxed int. JmpRstBtn_Click
            // increments it, and Cnf_save unboxes it back into C.JmpIcn.
            JmpRstBtn.Tag = C.JmpIcn;
            // The icon-optimisation link appears only when ChkdpiRsc returns false for the current
            // dpi.
            RscLnk.Visible = RscCtrlr.ChkdpiRsc(MainFrm.dpi) ? false : true;
            // Cleared last because setting Checked and Text above fires O_Chenged and
            // dloopCbx_CheckChanged, which would otherwise mark the freshly loaded form as
            // modified.
            mdf = false;
        }

        private void O_Chenged(object s, EventArgs e)
        {
            mdf = true;
        }

        //ループ再生
        private void dloopCbx_CheckChanged(object s, EventArgs e)
        {
            // Swaps the image and tooltip between the loop and single-play states. Preview
            // playback reads Checked when play is sent.
            dloopCbx.BackgroundImage = dloopCbx.Checked ? global::c7.Properties.Resources.loop : global::c7.Properties.Resources.sngl;
            tips.SetToolTip(dloopCbx, dloopCbx.Checked ? "ループ再生します。\nクリックで1回のみ再生に切り替えます。" : "1回のみ再生します。\nクリックでループ再生へ切り替えます。");
            mdf = true;
        }

        //設定の確認
        private bool chk()
        {
            // Checks run in a fixed order, and the first failure aborts the save. The two local
            // checks switch to index 6, which is tab_def, the tab holding both fields.
            if (!File.Exists(dspsTbx.Text))
            {
                // A missing file at the bundled default path under C.Lps is recreated from the
                // embedded resource instead of being rejected.
                if (dspsTbx.Text.Equals(Path.Combine(C.Lps, "c7Sound.mp3")))
                {
                    File.WriteAllBytes(dspsTbx.Text, global::c7.Properties.Resources.ds);
                }
                else
                {
                    Tabs.SelectedIndex = 6;
                    dspsTbx.Focus(); dspsTbx.SelectAll();
                    msgbx.wshow("音声ファイルを指定してください。", "c7 既定音声ファイルの選択");
                    return false;
                }
            }

            int n;
            // Accepts whole seconds from 1 to 3599. For example, "60" passes, while "0", "3600"
            // and "abc" fail.
            if (!int.TryParse(dspnTbx.Text, out n) || n < 1 || n > 3599)
            {
                Tabs.SelectedIndex = 6;
                dspnTbx.Focus(); dspnTbx.SelectAll();
                msgbx.wshow("1～3599の間で指定してください。", "毎時通知時間　範囲外");
                return false;
            }
            // Each child controller validates its own tab, and the first false return stops the
            // check.
            if (!Alrc.Check()) { return false; }
            if (!Tmrc.Check()) { return false; }
            if (!Thmc.Check()) { return false; }
            if (!Linfc.Chek()) { return false; }
            if (!Tmbs.chk()) { return false; }
            return true;
        }

        private void Cnf_save()
        {
            // The Run registry key is touched only when the auto-start setting actually changed.
            if (C.Auto != AutoCbx.Checked) { C.Auto = AutoCbx.Checked; AStrtSet(C.Auto); }
            if (C.nsplsh != nspCbx.Checked) { C.nsplsh = nspCbx.Checked; }
            if (C.nactv != nacCbx.Checked) { C.nactv = nacCbx.Checked; }
            if (C.bactv != bacCbx.Checked) { C.bactv = bacCbx.Checked; }
            if (C.dloop != dloopCbx.Checked) { C.dloop = dloopCbx.Checked; }
            if (C.dsps != dspsTbx.Text) { C.dsps = dspsTbx.Text; }
            // int.Parse cannot fail here because chk has already validated dspnTbx.
            if (C.dspan != int.Parse(dspnTbx.Text)) { C.dspan = int.Parse(dspnTbx.Text); }
            if (C.Aonce != AoCbx.Checked) { C.Aonce = AoCbx.Checked; }
            if (C.Tonce != ToCbx.Checked) { C.Tonce = ToCbx.Checked; }
            if (C.dvolume != dVTbr.Value) { C.dvolume = dVTbr.Value; }
            if (!C.LocC.Equals(Location)) { C.LocC = Location; }
            // Main-screen edits are copied only if the editor was last closed with OK. A cancelled
            // editor has already been reloaded from C.
            if (ME != null && ME.DialogResult == DialogResult.OK) { ME.cSave(ref C); }
            if (C.JmpIcn != (int)JmpRstBtn.Tag) { C.JmpIcn = (int)JmpRstBtn.Tag; }
            if (C.ActnNtfy != cbx_ActnNtfy.Checked) { C.ActnNtfy = cbx_ActnNtfy.Checked; }
            if (C.SClick != cbx_SClick.Checked) { C.SClick = cbx_SClick.Checked; }
            if (C.TskQ != cbx_TskQ.Checked) { C.TskQ = cbx_TskQ.Checked; }
            if (C.TmClr != cbx_TmClr.Checked) { C.TmClr = cbx_TmClr.Checked; }

            Alrc.asave(ref C);
            Tmrc.tsave(ref C);
            Thmc.Save(ref C);
            Llmc.Save(ref Lf);
            Linfc.Save(ref Lf);
            Tmbs.save();

            // C is written only after every controller has updated it.
            C.SetID(); C.save();
            svd = true;
            mdf = false;
        }

        private static void AStrtSet(bool st)
        {
            // Auto-start is a value named after ProductName in the current user's Run key, holding
            // the executable path.
            using (RegistryKey rs = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true))
            {
                if (st)
                {
                    // The value is written only when it is absent or points to a different
                    // executable.
                    if (rs.GetValue(Application.ProductName) == null ||
                        (string)rs.GetValue(Application.ProductName) != Application.ExecutablePath)
                    {
                        rs.SetValue(Application.ProductName, Application.ExecutablePath);
                    }
                }
                else
                {
                    // Passing false means a missing value does not throw.
                    rs.DeleteValue(Application.ProductName, false);
                }
            }
        }

        #region ボタンクリック
        /// <summary>
        /// When nothing changed, OK closes the dialog without validating or saving.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            //設定の反映・保存
            if (mdf || Alrc.Mdf || Tmrc.Mdf || Thmc.Mdf || Linfc.Mdf || Llmc.Mdf)
            {
                // A failed check leaves the dialog open with the offending field focused.
                if (!chk()) { return; }
                Cnf_save();
            }
            // Cnf_save has already cleared mdf, so FormClosing does not ask about this form's own
            // edits.
            Close();
        }

        private void CanBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void CnfFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The preview stops on every close, whatever the close reason.
            PvStop();
            if (mdf || Alrc.Mdf || Tmrc.Mdf || Thmc.Mdf || Linfc.Mdf || Llmc.Mdf)
            {
                // Only a user-initiated close asks for confirmation. Answering no cancels the
                // close and keeps the edits.
                if (e.CloseReason == CloseReason.UserClosing && !msgbx.ynshow("設定が変更されています。保存せずに終了してもよろしいですか？", "c7 終了確認"))
                { e.Cancel = true; }
            }
        }

        private void Tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            PvStop();
            // Unchecking fires dPVCbx_CheckChanged, which stops playback again and restores the
            // play icon.
            dPVCbx.Checked = false;
        }
        #endregion

        //試し聞き
        private void dVTbr_Scroll(object sender, EventArgs e)
        {
            // The trackbar range is 0–1000, and while a preview plays, the new volume is sent to
            // the open alias straight away.
            if (dPVCbx.Checked) { TActionNativeMethods.mciSndCmd("setaudio c7Pvw volume to " + dVTbr.Value.ToString()); }
            mdf = true;
        }

        private void dPVCbx_CheckChanged(object s, EventArgs e)
        {
            CheckBox cbx = (CheckBox)s;
            // Any running preview is stopped first, so unchecking the box simply stops it.
            PvStop();
            if (cbx.Checked)
            {
                if (!File.Exists(dspsTbx.Text))
                {
                    msgbx.wshow("再生するファイルを指定してください。", "c7 ファイル指定確認");
                    return;
                }
                cbx.BackgroundImage = global::c7.Properties.Resources.stp;
                tips.SetToolTip(cbx, "停止する");
                // The path is quoted so that names with spaces reach MCI intact. The order is
                // open, then setaudio, then play, and " repeat" is added when loop is on.
                TActionNativeMethods.mciSndCmd("open \"" + dspsTbx.Text + "\" alias c7Pvw");
                TActionNativeMethods.mciSndCmd("setaudio c7Pvw volume to " + dVTbr.Value.ToString());
                TActionNativeMethods.mciSndCmd("play c7Pvw" + (dloopCbx.Checked ? " repeat" : ""));
            }
        }

        private void PvStop()
        {
            TActionNativeMethods.mciSndCmd("stop c7Pvw");
            TActionNativeMethods.mciSndCmd("close c7Pvw");
            // The preview buttons on the timer, alarm and Tmbs controllers are reset as well.
            PvRset();
        }

        private void PvRset()
        {
            dPVCbx.BackgroundImage = global::c7.Properties.Resources.ply;
            tips.SetToolTip(dPVCbx, "お試しボタン");
            Tmrc.PvRset();
            Alrc.PvRset();
            Tmbs.PvRset();
        }

        private void dspsBtn_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog opn = new OpenFileDialog())
            {
                opn.Title = "サウンドファイルを選択します。";
                opn.Multiselect = false;
                // The file dialog starts in the folder of the current file only when that file
                // exists.
                if (File.Exists(dspsTbx.Text)) { opn.InitialDirectory = Path.GetDirectoryName(dspsTbx.Text); }
                opn.FileName = dspsTbx.Text;
                opn.Filter = "音声ファイル|*.wav;*.mp3;*.m3u;*.mid|すべてのファイル|*.*";
                if (opn.ShowDialog() == DialogResult.OK) { dspsTbx.Text = opn.FileName; }
            }
        }

        private void MEBtn_Click(object sender, EventArgs e)
        {
            // The editor is loaded from C only when it is first created. A later OK keeps its
            // edits for Cnf_save.
            if (ME == null) { ME = new MainEdtr(); ME.cLoad(ref C); }

            if (ME.ShowDialog() == DialogResult.OK)
            {
                mdf = true;
                return;
            }
            // A cancelled edit is discarded by reloading the editor from C.
            ME.cLoad(ref C);
        }

        private void jmplnk_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            msgbx.wshow("ジャンプリストの履歴機能が無効に設定されています。この影響で\r\nジャンプリストに「アラーム・タイマー」が表示されません。\r\n\r\n回避するためには？\r\n　　1.タスクバーと[スタート]メニューのプロパティを開きます。\r\n　　2.「[スタート]メニュー」タブを選択します。\r\n　　3.「最近開いた項目を[スタート]メニューとタスクバーに保存し\r\n　　　表示する(M)」にチェックを付けて「OK」をクリックします。\r\n　　4.ｃ７を再起動してください。\r\n\r\n＊そのままでもｃ７はご利用いただけます。", "ジャンプリストに「アラーム・タイマー」が表示できません。");
        }

        private void JmpRstBtn_Click(object sender, EventArgs e)
        {
            if (msgbx.okshow("この機能は、ジャンプリストのアイコンが正常に表示されなくなった時に一度だけ行うようにしてください。\r\n（正常に表示されている時に行うと無駄なディスクスペースが必要になります。）\r\n\r\n処理を続けますか？\r\n＊ｃ７再起動後に反映されます。", "ジャンプリストアイコンのリセット"))
            {
                // Each confirmed click raises the counter by one, and the change is saved with the
                // rest of the settings when OK is pressed.
                JmpRstBtn.Tag = (int)JmpRstBtn.Tag + 1;
                mdf = true;
            }
        }

        /// <summary>
        /// The help page anchor is the selected tab's name with "tab_" removed, for example tab_def
        /// gives "def".
        /// </summary>
        private void lnkHlp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        { System.Diagnostics.Process.Start("http://products.vendor.example/C7/cnf.aspx?v=" + this.ProductVersion + "#" + Tabs.SelectedTab.Name.Replace("tab_", null)); }

        private void RscLnk_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var dptf = new dpiFrm(ref C, MainFrm.dpi, RscCtrlr.rscur(MainFrm.dpi)))
            {
                if (dptf.ShowDialog() == DialogResult.OK)
                {
                    // The dialog is marked modified only when the DPI icon dialog returns OK.
                    mdf = true;
                    msgbx.ishow("変更したアイコンを反映させるには、設定画面を「OK」で終了し、c７ を再起動してください。", "最適化アイコンの反映");
                }
            }
        }
    }
}
