using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace c7
{
    public class ThemeCtrlr : UserControl
    {
        private System.ComponentModel.IContainer components;

        private ThemeComb Tcmb;
        private System.Windows.Forms.CheckBox RndCbx;
        private System.Windows.Forms.CheckBox DigCbx;
        private ThemeEditer TME;
        private System.Windows.Forms.CheckBox BCCbx;
        private System.Windows.Forms.ToolTip tips;
        private System.Windows.Forms.MenuStrip mstp;
        private System.Windows.Forms.ToolStripMenuItem opMenu;
        private System.Windows.Forms.ToolStripMenuItem ImpMenu;
        private System.Windows.Forms.ToolStripMenuItem ExpMenu;
        private System.Windows.Forms.ToolStripMenuItem RstMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem ACMenu;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region マシンで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.RndCbx = new System.Windows.Forms.CheckBox();
            this.DigCbx = new System.Windows.Forms.CheckBox();
            this.BCCbx = new System.Windows.Forms.CheckBox();
            this.tips = new System.Windows.Forms.ToolTip(this.components);
            Tcmb = new ThemeComb();
            this.mstp = new System.Windows.Forms.MenuStrip();
            this.opMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ImpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ExpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.RstMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ACMenu = new System.Windows.Forms.ToolStripMenuItem();
            
            TME = new ThemeEditer();
            this.mstp.SuspendLayout();
            this.SuspendLayout();
            // 
            // RndCbx
            // 
            this.RndCbx.AutoSize = true;
            this.RndCbx.Location = new System.Drawing.Point(326, 11);
            this.RndCbx.Name = "RndCbx";
            this.RndCbx.Size = new System.Drawing.Size(62, 19);
            this.RndCbx.TabIndex = 15;
            this.RndCbx.Text = "ランダム";
            this.tips.SetToolTip(this.RndCbx, "テーマを１時間ごとにランダムで切り替えます");
            this.RndCbx.UseVisualStyleBackColor = true;
            this.RndCbx.CheckedChanged += new System.EventHandler(this.O_Changed);
            // 
            // DigCbx
            // 
            this.DigCbx.AutoSize = true;
            this.DigCbx.Location = new System.Drawing.Point(256, 11);
            this.DigCbx.Name = "DigCbx";
            this.DigCbx.Size = new System.Drawing.Size(64, 19);
            this.DigCbx.TabIndex = 14;
            this.DigCbx.Text = "デジタル";
            this.tips.SetToolTip(this.DigCbx, "タスクバーの文字盤をデジタルに切り替えます");
            this.DigCbx.UseVisualStyleBackColor = true;
            this.DigCbx.CheckedChanged += new System.EventHandler(this.O_Changed);
            // 
            // BCCbx
            // 
            this.BCCbx.AutoSize = true;
            this.BCCbx.Location = new System.Drawing.Point(256, 36);
            this.BCCbx.Name = "BCCbx";
            this.BCCbx.Size = new System.Drawing.Size(92, 19);
            this.BCCbx.TabIndex = 17;
            this.BCCbx.Text = "メイン2を使用";
            this.tips.SetToolTip(this.BCCbx, "メイン画面の表示を2つ目の設定を使用します。\r\nメイン画面のメニューからも切替できます。");
            this.BCCbx.UseVisualStyleBackColor = true;
            this.BCCbx.CheckedChanged += new System.EventHandler(this.BCCbx_CheckedChanged);
            // 
            // Tcmb
            // 
            Tcmb.BackColor = System.Drawing.SystemColors.Desktop;
            Tcmb.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            Tcmb.DropDownHeight = 240;
            Tcmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            Tcmb.DropDownWidth = 200;
            Tcmb.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            Tcmb.ForeColor = System.Drawing.Color.LemonChiffon;
            Tcmb.FormattingEnabled = true;
            Tcmb.IntegralHeight = false;
            Tcmb.ItemHeight = 40;
            Tcmb.Location = new System.Drawing.Point(23, 9);
            Tcmb.Name = "Tcmb";
            Tcmb.Size = new System.Drawing.Size(220, 46);
            Tcmb.TabIndex = 0;
            this.tips.SetToolTip(Tcmb, "表示するテーマを選択します。\r\n選択したテーマは下の編集画面で編集できます。\r\n標準テーマは、別名をつけることで編集できます。");
            Tcmb.SelectedIndexChanged += new System.EventHandler(Tcmb_SelectedIndexChanged);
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
            this.mstp.Location = new System.Drawing.Point(362, 34);
            this.mstp.Name = "mstp";
            this.mstp.Padding = new System.Windows.Forms.Padding(0);
            this.mstp.Size = new System.Drawing.Size(26, 26);
            this.mstp.Stretch = false;
            this.mstp.TabIndex = 19;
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
            this.opMenu.Size = new System.Drawing.Size(24, 24);
            this.opMenu.Text = "OP";
            this.opMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.opMenu.ToolTipText = "オプションメニューです";
            // 
            // ImpMenu
            // 
            this.ImpMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ImpMenu.Name = "ImpMenu";
            this.ImpMenu.Padding = new System.Windows.Forms.Padding(0);
            this.ImpMenu.Size = new System.Drawing.Size(128, 20);
            this.ImpMenu.Text = "インポート";
            this.ImpMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.ImpMenu.ToolTipText = "テーマをリストでインポートします";
            this.ImpMenu.Click += new System.EventHandler(this.ImpMenu_Click);
            // 
            // ExpMenu
            // 
            this.ExpMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ExpMenu.Name = "ExpMenu";
            this.ExpMenu.Padding = new System.Windows.Forms.Padding(0);
            this.ExpMenu.Size = new System.Drawing.Size(128, 20);
            this.ExpMenu.Text = "エクスポート";
            this.ExpMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.ExpMenu.ToolTipText = "テーマをリストとして出力します。";
            this.ExpMenu.Click += new System.EventHandler(this.ExpMenu_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(125, 6);
            // 
            // RstMenu
            // 
            this.RstMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.RstMenu.Name = "RstMenu";
            this.RstMenu.Padding = new System.Windows.Forms.Padding(0);
            this.RstMenu.Size = new System.Drawing.Size(128, 20);
            this.RstMenu.Text = "初期化";
            this.RstMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.RstMenu.ToolTipText = "標準テーマを初期化します。\r\nカスタムには影響しません。";
            this.RstMenu.Click += new System.EventHandler(this.RstMenu_Click);
            // 
            // ACMenu
            // 
            this.ACMenu.Name = "ACMenu";
            this.ACMenu.Size = new System.Drawing.Size(128, 22);
            this.ACMenu.Text = "すべて削除";
            this.ACMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.ACMenu.Click += new System.EventHandler(this.ACMenu_Click);
            // 
            // TME
            // 
            this.TME.BackColor = System.Drawing.Color.Transparent;
            this.TME.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.TME.Location = new System.Drawing.Point(8, 63);
            this.TME.Name = "TME";
            this.TME.Size = new System.Drawing.Size(394, 175);
            this.TME.TabIndex = 16;
            this.TME.mdfied += new System.EventHandler(this.O_Changed);
            // 
            // ThemeCtrlr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.BCCbx);
            this.Controls.Add(this.TME);
            this.Controls.Add(this.RndCbx);
            this.Controls.Add(this.DigCbx);
            this.Controls.Add(Tcmb);
            this.Controls.Add(this.mstp);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Name = "ThemeCtrlr";
            this.Size = new System.Drawing.Size(411, 245);
            this.mstp.ResumeLayout(false);
            this.mstp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        /// <summary>
        /// テーマの更新情報
        /// </summary>
        private bool mdf { get; set; }

        /// <summary>
        /// 更新情報があるか
        /// </summary>
        internal bool Mdf
        {
            get
            {
                return mdf || TME.mdf;
            }
        }

        public ThemeCtrlr()
        {
            InitializeComponent();
            SetThmbCmb();
        }

        /// <summary>
        /// ThumbCmbのサイズ調整
        /// </summary>
        private void SetThmbCmb()
        {
            float pc = MainFrm.dpi;
            Tcmb.DropDownHeight = (int)(240 * pc);
            Tcmb.DropDownWidth = (int)(200 * pc);
            Tcmb.ItemHeight = (int)(40 * pc);
            Tcmb.Location = new Point((int)(23 * pc), (int)(9 * pc));
            Tcmb.Size = new Size((int)(220 * pc), (int)(46 * pc));
        }

        /// <summary>
        /// 設定読み込み
        /// </summary>
        /// <param name="c">c7.cnf</param>
        internal void cLoad(ref cnf c)
        {
            DigCbx.Checked = c.Digi;
            Tcmb.cLoad();
            TME.SetTp(Tcmb,ref DigCbx, c);
            Tcmb.SetTheme(c.TmName);
            RndCbx.Checked = c.Rndm;
            BCCbx.Checked = c.Bc;
            mdf = false;
        }

        /// <summary>
        /// チェック
        /// </summary>
        /// <returns>更新情報がなくてもOK</returns>
        internal bool Check()
        {
            if (Tcmb.SelectedIndex < 0)
            {
                msgbx.wshow("テーマを選択してください。\n（ランダム指定時は基準になります）", "テーマ選択");
                return false;
            }
            return (TME.mdf) ? TME.Chk(false) : true;
        }

        /// <summary>
        /// テーマ情報を保存
        /// </summary>
        /// <param name="c"></param>
        internal void Save(ref cnf c)
        {
            if (!Mdf) return;
            if (TME.mdf) TME.SV();
            c.Digi = DigCbx.Checked;
            c.Rndm = RndCbx.Checked;
            c.Bc = BCCbx.Checked;
            c.TmName = Tcmb.GetTheme();
            c.Ntfymaru = TME.maru;
            c.Ntfywaku = TME.waku;
            c.Ntfyp4 = TME.p4;
            ThemePark.Sync(Tcmb, ref c);
            mdf = false;
        }

        /// <summary>
        /// コンボボックスが変更された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tcmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Tcmb.SelectedIndex < 0) return;
            TME.CustmSet(Tcmb.SelectedIndex);
            mdf = true;
        }

        /// <summary>
        /// 何かしら変更された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void O_Changed(object sender, EventArgs e)
        {
            mdf = true;
        }

        /// <summary>
        /// BC使用チェックが変更された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BCCbx_CheckedChanged(object sender, EventArgs e)
        {
            TME.MainCng(BCCbx.Checked);
            mdf = true;
        }

        /// <summary>
        /// 何かエクスポートする際のメニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExpMenu_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Title = "「テーマ」リストの保存先を指定してください。";
                sfd.FileName = DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_c7Themes.xml";
                sfd.Filter = "c7Themes.xmlファイル|*c7Themes.xml";
                if (sfd.ShowDialog() == DialogResult.Cancel)
                    return;
                Exp(sfd.FileName);
            }
        }

        /// <summary>
        /// テーマリストのエクスポート
        /// </summary>
        /// <param name="ps"></param>
        private void Exp(string ps)
        {
            List<Theme> lt = new List<Theme>();
            foreach (Theme t in Tcmb.Items)
            {
                lt.Add(t);
            }

            XmlSerializer sl = new XmlSerializer(typeof(List<Theme>));
            try
            {
                using (FileStream wfs = new FileStream(ps, FileMode.Create))
                {
                    sl.Serialize(wfs, lt);
                }
            }
            catch (Exception ex)
            {
                msgbx.ueshow("テーマのエクスポートに失敗しました。\r\n原因を確認の上リトライしてください。", "テーマエクスポートの失敗", ex);
            }
        }

        /// <summary>
        /// 何かインポートする際のメニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImpMenu_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "インポートするc7Themes.xml（テーマ）ファイルを選択してください。";
                ofd.Filter = "c7Themes.xmlファイル|*c7Themes.xml";
                if (ofd.ShowDialog() == DialogResult.Cancel)
                    return;
                if (Imp(ofd.FileName))
                    mdf = true;
            }
        }

        /// <summary>
        /// テーマリストのインポート
        /// </summary>
        /// <param name="ps"></param>
        /// <returns></returns>
        private bool Imp(string ps)
        {
            List<Theme> imp = new List<Theme>();
            XmlSerializer sl = new XmlSerializer(typeof(List<Theme>));
            try 
            {
                using (FileStream rfs = new FileStream(ps, FileMode.Open, FileAccess.Read))
                {
                    imp = (List<Theme>)sl.Deserialize(rfs);
                }
            } 
            catch(Exception ex) 
            {
                msgbx.ueshow("テーマのインポートに失敗しました。\r\n原因を確認の上リトライしてください。", "テーマインポートの失敗", ex);
                return false; 
            }
            for (int i = 0; i < imp.Count; i++)
            {
                SetThm(imp[i]);
            }
            return (imp.Count > 0);
        }

        private void RstMenu_Click(object sender, EventArgs e)
        {
            if (!msgbx.ynshow("標準テーマを復活させます。同じ名前のテーマがある場合は上書きされます。よろしいですか？", "復活の確認")) return;
            List<Theme> ats = ThemePark.GetDefs();
            for(int i = ats.Count - 1; i >= 0; i--)
            {
                SetThm(ats[i]);
            }
            mdf = true;
        }

        /// <summary>
        /// テーマコレクションにテーマを追加または更新する
        /// </summary>
        /// <param name="t">テーマ</param>
        private void SetThm(Theme t)
        {
            for (int i = 0; i < Tcmb.Items.Count; i++)
            {
                if (t.Title == ((Theme)Tcmb.Items[i]).Title)
                {
                    Tcmb.UD(i, t);
                    return;
                }
            }
            Tcmb.UD(-1, t);
        }

        private void ACMenu_Click(object sender, EventArgs e)
        {
            if (!msgbx.ynshow("すべてのテーマを削除します。よろしいですか？", "削除の確認")) return;
            Tcmb.Items.Clear();
            mdf = true;
        }
    }
    
    /// <summary>
    /// シリアライズ用のテーマプロパティ
    /// public, get/setのみ
    /// </summary>
    public class Theme 
    { 
        /// <summary>
        /// タイトル
        /// </summary>
        [XmlElement("タイトル")]
        public string Title { get; set; }
        /// <summary>
        /// ファイル名 もしくは bgi_g
        /// </summary>
        [XmlElement("背景ファイル")]
        public string Bgifl { get; set; }
        /// <summary>
        /// ファイル名 もしくは ann_an
        /// </summary>
        [XmlElement("アナログ文字盤")]
        public string Algfl { get; set; }
        /// <summary>
        /// ファイル名 もしくは di_di
        /// </summary>
        [XmlElement("デジタル文字盤")]
        public string Digfl { get; set; }
        /// <summary>
        /// 前景色
        /// </summary>
        [XmlElement("文字色")]
        public string Fcolor { get; set; }
        /// <summary>
        /// タスクトレイ前景色
        /// </summary>
        [XmlElement("タスクトレイ文字色")]
        public string TFcolor { get; set; }
        /// <summary>
        /// タスクトレイ背景色
        /// </summary>
        [XmlElement("タスクトレイ背景色")]
        public string TBcolor { get; set; }

        public Theme() { }

        /// <summary>
        /// 文字色
        /// </summary>
        internal Color ForeColor
        {
            get
            {
                try { Color c = Color.FromName(Fcolor); return c.IsKnownColor ? c : Color.LemonChiffon; }
                catch { return Color.LemonChiffon; }
            }
        }

        /// <summary>
        /// タスクトレイ文字色
        /// </summary>
        internal Color TskFColor
        {
            get
            {
                try { Color c = Color.FromName(TFcolor); return c.IsKnownColor ? c : Color.White; }
                catch { return Color.White; }
            }
        }

        /// <summary>
        /// タスクトレイ背景色
        /// </summary>
        internal Color TskBColor
        {
            get
            {
                try { Color c = Color.FromName(TBcolor); return c.IsKnownColor ? c : Color.Transparent; }
                catch { return Color.Transparent; }
            }
        }

        /// <summary>
        /// 背景：Fileならそのまま、テーマ名ならbitmap化して設定
        /// </summary>
        internal Bitmap bgi
        {
            get
            {
                if (Bgifl.StartsWith("bgi_")) return (Bitmap)Properties.Resources.ResourceManager.GetObject(Bgifl);
                if (File.Exists(Bgifl)) return (Bitmap)Image.FromFile(Bgifl);
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("bgi_g");
            }
        }

        /// <summary>
        /// アナログ文字盤：Fileならリサイズ、テーマ名ならbitmap化して設定
        /// </summary>
        internal Bitmap Alg
        {
            get
            {
                if (Algfl.StartsWith("an_")) return RscCtrlr.GetTmItm(Algfl);
                if (File.Exists(Algfl)) return cnv((Bitmap)Image.FromFile(Algfl));
                return RscCtrlr.GetTmItm("an_g");
            }
        }

        /// <summary>
        /// デジタル文字盤：Fileならリサイズ、テーマ名ならbitmap化して設定
        /// </summary>
        internal Bitmap Dig
        {
            get
            {
                if (Digfl.StartsWith("di_")) return RscCtrlr.GetTmItm(Digfl);
                if (File.Exists(Digfl)) return cnv((Bitmap)Image.FromFile(Digfl));
                return RscCtrlr.GetTmItm("di_g");
            }
        }

        /// <summary>
        /// ファイルなら読み込んで32*dpiピクセルにサイズ変更する
        /// </summary>
        /// <param name="b">ファイル</param>
        /// <returns></returns>
        private static Bitmap cnv(Bitmap b)
        {
            int v = (int)(MainFrm.dpi * 32);
            using (b)
                return new Bitmap(b, v, v);
        }

        internal Theme(string t, string bgi, string alg, string dig, string fc, string bc, string tfc = null)
        {
            Title = t;
            Bgifl = bgi;
            Algfl = alg;
            Digfl = dig;
            Fcolor = fc;
            TFcolor = (String.IsNullOrEmpty(tfc)) ? fc : tfc;
            TBcolor = bc;
        }

        /// <summary>
        /// コンボボックスでのアイテム表示タイトル
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Title;
        }
    }
}
