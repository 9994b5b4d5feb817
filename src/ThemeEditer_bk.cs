/*
 * Edits the custom themes held in a ThemeComb: it shows the selected theme's title, text colour,
 * background, analog and digital icons and tray icon colours, and draws a sample clock over the
 * background. SetTp must be called before use, since Set, Chk, SV and the click handlers read tc
 * and dgcbx. id tracks which saved theme is being edited (-1 for a new one) and mdf marks unsaved
 * edits; switching or adding first offers to save them. Saves and deletes go through tc, after
 * which the handlers registered on mdfied are invoked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace c7
{
    public partial class ThemeEditer : UserControl // カスタムテーマ
    {
        private ThemeComb tc;
        /// <summary>
        /// Drawn first by BGi_Paint; replaced from tc.PT in Set and rebuilt by Mkbgi.
        /// </summary>
        private Image bgi = Properties.Resources.bgi_g;
        private Bitmap smpleIcon;
        /// <summary>
        /// Last mode given to MainCng; a colour change reuses it to pick BClockSet or ClockSet.
        /// </summary>
        private bool bc;
        private int id; // 編集中のカスタムテーマのindex。新規追加 = -1 保存されたものを編集中 = 0～

        /// <summary>
        /// Given by SetTp; its Checked state picks the digital or the analog tray icon.
        /// </summary>
        private CheckBox dgcbx;
        private EventHandler cj; // 変更通知イベント

        // 時計表
        private Brush fb;
        /// <summary>
        /// Set once in SetTp, so the sample clock paints that instant on every repaint.
        /// </summary>
        private DateTime Pd;
        private TimeSpan Ti = new TimeSpan();
        private MainEdit me = new MainEdit();
        /// <summary>
        /// Scale factor copied from MainFrm.dpi in SetTp; Mkbgi and dpiRect multiply the 200x100
        /// layout by it.
        /// </summary>
        private float dpi;

        internal bool mdf { get; private set; } // = 編集状態
        internal bool maru { get; set; }
        internal bool waku { get; set; }
        internal bool p4 { get; set; }

        public ThemeEditer()
        {
            InitializeComponent();
            CCmb.ItemMK();
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);

            id = -1; // 未登録
        }

        /// <summary>
        /// Must run before any other member reads tc or dgcbx. ClockSet builds the brush from
        /// CCmb's colour as it is now.
        /// </summary>
        internal void SetTp(ThemeComb c, ref CheckBox dgi, cnf cn)
        {
            tc = c;

            smpleIcon = RscCtrlr.GetBmp("snd");

            dpi = MainFrm.dpi;
            ClockSet();

            maru = cn.Ntfymaru;
            waku = cn.Ntfywaku;
            p4 = cn.Ntfyp4;
            Pd = DateTime.Now;

            dgcbx = dgi;
        }

        /// <summary>
        /// Reselecting the same id does nothing. If the user agrees to save pending edits but Chk
        /// fails, the switch is abandoned with id unchanged; otherwise SV stores them under the old
        /// id before id moves. Set then loads tc.SelectedIndex rather than i.
        /// </summary>
        internal void CustmSet(int i)
        {
            if (id == i)
            {
                return;
            }
            if (mdf && msgbx.ynshow(TitleTbx.Text + " は変更されています。保存しますか？", "保存確認"))
            {
                if (!Chk(false))
                {
                    return;
                }
                SV();
            }
            id = i;
            if (tc != null)
            {
                Set(tc.SelectedIndex);
            }
        }

        /// <summary>
        /// A negative index is clamped to 0, so AddBtn's Set(-1) shows the first theme's values.
        /// When the colour is unchanged, bgiPnl is refreshed here so the new background appears.
        /// mdf is cleared last, after the TitleTbx assignment has run O_Changed.
        /// </summary>
        private void Set(int i)
        {
            if (i < 0)
            {
                i = 0;
            }
            if (tc.Items.Count == 0)
            {
                return;
            }
            Theme t = (Theme)tc.Items[i];
            bgi = tc.PT[i].bgi;
            bgiPnl.Tag = t.Bgifl;
            if (CCmb.Color != t.ForeColor)
            {
                CCmb.Color = t.ForeColor;
            }
            else
            {
                bgiPnl.Refresh();
            }
            TitleTbx.Text = t.Title;

            AlgPbx.Image = t.Alg;
            AlgPbx.Tag = t.Algfl;

            DigPbx.Image = t.Dig;
            DigPbx.Tag = t.Digfl;

            TskPnl.ForeColor = t.TskFColor;
            TskPbx.Tag = t.TskBColor;
            if (dgcbx.Checked)
            {
                TskPbx.Image = C7ico.TskDigBmp(t.TskBColor, t.TskFColor, DateTime.Now, this.waku);
            }
            else
            {
                TskPbx.Image = C7ico.TskAnaBmp(t.TskBColor, t.TskFColor, DateTime.Now, this.maru, this.waku, this.p4);
            }
            mdf = false;
        }

        /// <summary>
        /// With md false the theme being edited is skipped, so re-saving it under its own title
        /// passes; for example, editing id 2 titled "A" does not compare against item 2. With md
        /// true every theme is compared.
        /// </summary>
        internal bool Chk(bool md)
        {
            if (string.IsNullOrEmpty(TitleTbx.Text))
            {
                msgbx.wshow("タイトルを入力してください。", "保存確認");
                return false;
            }

            for (int i = 0; i < tc.Items.Count; i++)
            {
                if (md || (i != id))
                {
                    if (TitleTbx.Text == ((Theme)tc.Items[i]).Title)
                    {
                        msgbx.wshow("タイトルが重複しています。修正してください。", "保存確認");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A new theme (id &lt; 0) is appended through ASV; otherwise UD updates the stored Theme
        /// and tc.UD writes it back at id.
        /// </summary>
        internal void SV()
        {
            if (id < 0)
            {
                ASV();
                return;
            }

            Theme t = (Theme)tc.Items[id];
            UD(ref t);
            tc.UD(id, t);
        }

        /// <summary>
        /// tc.UD with -1 appends, and the last item is then taken as the new theme, so id and the
        /// selection move to it.
        /// </summary>
        private void ASV()
        {
            tc.UD(-1, new Theme(TitleTbx.Text, (string)bgiPnl.Tag, (string)AlgPbx.Tag,
                                   (string)DigPbx.Tag, ((Color)CCmb.SelectedItem).Name, ((Color)TskPbx.Tag).Name,
                                   TskPnl.ForeColor.Name
                                   ));
            id = tc.Items.Count - 1;

            tc.SelectedIndex = id;
            mdf = false;
            cj.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Copies only the fields that differ; the tray colours are always copied.
        /// </summary>
        private void UD(ref Theme t)
        {
            if (TitleTbx.Text != t.Title)
            {
                t.Title = TitleTbx.Text;
            }
            if (t.Fcolor != CCmb.sColor)
            {
                t.Fcolor = CCmb.sColor;
            }
            if (t.Bgifl != (string)bgiPnl.Tag)
            {
                t.Bgifl = (string)bgiPnl.Tag;
            }
            if (t.Algfl != (string)AlgPbx.Tag)
            {
                t.Algfl = (string)AlgPbx.Tag;
            }
            if (t.Digfl != (string)DigPbx.Tag)
            {
                t.Digfl = (string)DigPbx.Tag;
            }
            t.TFcolor = TskPnl.ForeColor.Name;
            t.TBcolor = ((Color)TskPbx.Tag).Name;

            mdf = false;
            cj.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Each accessor reads cj, builds the combined or reduced delegate and swaps it in with
        /// CompareExchange, retrying if cj changed in between, so a concurrent add or remove is not
        /// lost.
        /// </summary>
        public event EventHandler mdfied
        {
            add
            {
                EventHandler origin, takari;
                do
                {
                    origin = this.cj;
                    takari = (EventHandler)Delegate.Combine(origin, value);
                } while (origin != System.Threading.Interlocked.CompareExchange(ref this.cj, takari, origin));
            }
            remove
            {
                EventHandler origin, gari;
                do
                {
                    origin = this.cj;
                    gari = (EventHandler)Delegate.Remove(origin, value);
                } while (origin != System.Threading.Interlocked.CompareExchange(ref this.cj, gari, origin));
            }
        }

        /// <summary>
        /// b chooses DefSet2 or DefSet for the clock layout; both rebuild fb from CCmb's colour
        /// before the panel repaints.
        /// </summary>
        internal void MainCng(bool b)
        {
            bc = b;
            if (b)
            {
                BClockSet();
            }
            else
            {
                ClockSet();
            }

            bgiPnl.Refresh();
        }

        #region 添字
        /// <summary>
        /// Choosing the same path changes nothing. Otherwise the path is either a resource name or,
        /// for a custom choice, a file path; Mkbgi crops it and disposes the loaded image.
        /// </summary>
        private void bgiPnl_Click(object s, EventArgs e)
        {
            using (Theme_bgi T_bgi = new Theme_bgi())
            {
                string oldp = (string)bgiPnl.Tag;
                T_bgi.SetBgi((string)bgiPnl.Tag);
                T_bgi.ShowDialog();
                string path = T_bgi.GetBgi();
                if (oldp.Equals(path))
                {
                    return;
                }
                bgiPnl.Tag = path;
                if (!T_bgi.Custm)
                {
                    Mkbgi((Image)(Properties.Resources.ResourceManager.GetObject(path)));
                }
                else
                {
                    Mkbgi(Image.FromFile(path));
                }

                bgiPnl.Refresh();
                mdf = true;
            }
        }

        /// <summary>
        /// A new text colour only needs the brush rebuilt, so the current layout mode bc is kept.
        /// </summary>
        private void CCmb_SelectedValueChanged(object s, EventArgs e)
        {
            MainCng(bc);
            mdf = true;
        }

        /// <summary>
        /// Tag holds a file path for a custom icon and a resource name otherwise; mdf is set even
        /// if the same icon is chosen again.
        /// </summary>
        private void AlgPbx_Click(object s, EventArgs e)
        {
            using (Theme_ico T_ico = new Theme_ico(true))
            {
                T_ico.SetIcon((string)AlgPbx.Tag);
                T_ico.ShowDialog();
                AlgPbx.Tag = T_ico.GetIcon();
                if (T_ico.Custm)
                {
                    AlgPbx.Image = Image.FromFile((string)AlgPbx.Tag);
                }
                else
                {
                    AlgPbx.Image = RscCtrlr.GetBmp((string)AlgPbx.Tag);
                }
                mdf = true;
            }
        }

        /// <summary>
        /// Same handling as AlgPbx_Click, for the digital icon.
        /// </summary>
        private void DigPbx_Click(object s, EventArgs e)
        {
            using (Theme_ico T_ico = new Theme_ico(false))
            {
                T_ico.SetIcon((string)DigPbx.Tag);
                T_ico.ShowDialog();
                DigPbx.Tag = T_ico.GetIcon();
                if (T_ico.Custm)
                {
                    DigPbx.Image = Image.FromFile((string)DigPbx.Tag);
                }
                else
                {
                    DigPbx.Image = RscCtrlr.GetBmp((string)DigPbx.Tag);
                }
                mdf = true;
            }
        }

        /// <summary>
        /// The shape options and the colours are compared separately; a change in either takes the
        /// dialog's Img and marks the theme modified.
        /// </summary>
        private void TskPbx_Click(object s, EventArgs e)
        {
            using (Theme_tsk T_tsk = new Theme_tsk(dgcbx.Checked, (Color)TskPbx.Tag, TskPnl.ForeColor, maru, waku, p4))
            {
                T_tsk.ShowDialog();

                if (T_tsk.maru != maru || T_tsk.waku != waku || T_tsk.p4 != p4)
                {
                    maru = T_tsk.maru;
                    waku = T_tsk.waku;
                    p4 = T_tsk.p4;
                    TskPbx.Image = T_tsk.Img;
                    mdf = true;
                }

                if (!TskPbx.Tag.Equals(T_tsk.BGC) || !TskPnl.ForeColor.Equals(T_tsk.FGC))
                {
                    TskPbx.Tag = T_tsk.BGC;
                    TskPnl.ForeColor = T_tsk.FGC;
                    TskPbx.Image = T_tsk.Img;

                    mdf = true;
                }
            }
        }

        private void O_Changed(object s, EventArgs e)
        {
            mdf = true;
        }

        /// <summary>
        /// Set(-1) loads the first theme as a starting point and id stays -1, so the next save
        /// appends. mdf is cleared after the title assignment has set it.
        /// </summary>
        private void AddBtn_Click(object s, EventArgs e)
        {
            if (mdf && msgbx.ynshow(TitleTbx.Text + " は変更されています。保存しますか？", "保存確認"))
            {
                if (!Chk(false))
                {
                    return;
                }
                SV();
            }
            id = -1;
            Set(id);
            TitleTbx.Text = "新規";
            mdf = false;
        }

        /// <summary>
        /// Only a saved theme can be copied. A clashing title is made unique, and with id at -1 and
        /// mdf set, the next save appends a copy.
        /// </summary>
        private void cpyBtn_Click(object sender, EventArgs e)
        {
            if (id < 0)
            {
                return;
            }
            if (tchk(TitleTbx.Text))
            {
                TitleTbx.Text = nnm(TitleTbx.Text);
            }
            id = -1;
            mdf = true;
        }

        /// <summary>
        /// Appends "(n)" counting from 1 until the title is free; with "A" and "A(1)" taken, "A"
        /// becomes "A(2)".
        /// </summary>
        private string nnm(string nm = "新規")
        {
            string n = nm;
            int ix = 1;
            while (tchk(n))
            {
                n = nm + ix.ToString("(0)");
                ix++;
            }
            return n;
        }

        private bool tchk(string t)
        {
            for (int i = 0; i < tc.Items.Count; i++)
            {
                if (t == ((Theme)tc.Items[i]).Title)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does nothing when there are no unsaved edits.
        /// </summary>
        private void KsnBtn_Click(object s, EventArgs e)
        {
            if (!mdf)
            {
                return;
            }
            if (!Chk(false))
            {
                return;
            }
            SV();
        }

        private void DelBtn_Click(object s, EventArgs e)
        {
            // A theme not yet saved has nothing to delete.
            if (id < 0)
            {
                return;
            }
            // The change event only fires when tc.Del reports a deletion. id no longer names a
            // saved theme, so a later save appends instead of overwriting the next one.
            if (tc.Del(id))
            {
                id = -1;
                cj.Invoke(this, new EventArgs());
            }
        }
        #endregion

        #region 時計描画
        /// <summary>
        /// Cuts a band of full width and half that height, centred vertically, matching the 2:1
        /// panel, and scales it to 200x100 times dpi. For an 800x600 source, p is 400 and y is 100,
        /// so rows 100 to 500 are used. The source image is disposed.
        /// </summary>
        private void Mkbgi(Image b)
        {
            this.bgi = new Bitmap((int)((double)200 * dpi), (int)((double)100 * dpi));
            Graphics g = Graphics.FromImage(bgi);
            int w = b.Width;
            int h = b.Height;
            float p = (float)(w) / 2;
            float y = (float)(h - p) / 2;
            RectangleF srcR = new RectangleF(0, y, w, p);
            g.DrawImage(b, dpiRect(0, 0, 200, 100), srcR, GraphicsUnit.Pixel);
            g.Dispose();
            b.Dispose();
        }
        private RectangleF dpiRect(float x, float y, float w, float h)
        {
            return new RectangleF(x * dpi, y * dpi, w * dpi, h * dpi);
        }

        private void ClockSet()
        {
            if (fb != null) fb.Dispose();
            fb = new SolidBrush(CCmb.Color);
            me.DefSet(dpi);
        }

        private void BClockSet()
        {
            if (fb != null) fb.Dispose();
            fb = new SolidBrush(CCmb.Color);
            me.DefSet2(dpi);
        }

        /// <summary>
        /// Paints the background, then the sample icon, then each clock part at Pd with fb; Cvp is
        /// drawn only when Ti is positive.
        /// </summary>
        private void BGi_Paint(object s, PaintEventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            Graphics g = e.Graphics;

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
            g.DrawImage(bgi, 0, 0);
            me.Icn.Paint(g, smpleIcon);

            me.Yvp.Paint(g, Pd, fb);
            me.Mvp.Paint(g, Pd, fb);
            me.Wvp.Paint(g, Pd, fb);

            me.Dvp.Paint(g, Pd, fb);
            me.Tvp.Paint(g, Pd, fb);

            if (Ti.TotalSeconds > 0)
            {
                me.Cvp.Paint(g, Ti, fb);
            }
        }
        #endregion

        /// <summary>
        /// Releases the clock layout, background and brush along with the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                if (me != null) me.Dispose();
                if (bgi != null) bgi.Dispose();
                if (fb != null) fb.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
