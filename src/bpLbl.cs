/*
 * A selectable tile that draws a theme's icon, title and border. It highlights on hover and stays
 * gray while checked. Size and position are multiplied by the dpi factor. A click checks the tile,
 * and DClick forwards double clicks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace c7
{
    internal class bpLbl : UserControl
    {
        bool ch = false;                                // Checkedのフィールド
        internal bool Checked
        {
            get { return ch; }
            set
            {
                // The early return stops CChanged from firing when the value is unchanged. The
                // event fires only on becoming checked; unchecking just restores the background.
                if (ch == value) return;
                ch = value;
                this.BackColor = ch ? Chk : Color.Transparent;
                if (ch) CChanged(this, new EventArgs());
            }
        }
        Image img;                                      // アイコン画像のフィールド
        string title;                                   // アイコン横のタイトルの元データのフィールド
        Color fc;                                       // Forecolorのフィールド
        internal string fps { get; set; }               // 背景画像ファイル参照
        internal event EventHandler DClick;             // ダブルクリック
        internal event EventHandler CChanged;
        Color hovBc = Color.Gainsboro;                  // ホバーバックカラー
        Color Chk = Color.Gray;                         // チェック時カラー

        // コンストラクタ
        internal bpLbl(ref Theme t, int x, int y, float dpi)
        {
            // For example, dpi 1.5 turns x = 10 into 15 and gives a 123×30 size.
            x = (int)(x * dpi); y = (int)(y * dpi);
            this.Size = new Size((int)(82 * dpi), (int)(20 * dpi));
            this.Location = new Point(x, y);
            this.BackColor = Color.Transparent;
            fc = t.ForeColor;
            title = t.Title;
            fps = t.Bgifl;
            img = t.bgi;

            // イベント捕捉
            this.Paint += new PaintEventHandler(bpLbl_Paint);
            this.Click += new EventHandler(bpLbl_Click);
            this.DoubleClick += new EventHandler(bpLbl_DoubleClick);
            this.MouseEnter += new EventHandler(bpLbl_MouseEnter);
            this.MouseLeave += new EventHandler(bpLbl_MouseLeave);
        }

        #region クリックハンドラ
        // シングルクリック
        private void bpLbl_Click(object sender, EventArgs e)
        {
            Checked = true;
        }

        // ペイント
        private void bpLbl_Paint(object sender, PaintEventArgs e)
        {
            // Icon and title both start at x 20; the border is drawn in the hover color.
            e.Graphics.DrawImage(img, 20, 0);
            TxR.Draw(e.Graphics, title, this.Font, fc, 20, 3);
            using (Pen pn = new Pen(hovBc))
                e.Graphics.DrawRectangle(pn, 0, 0, this.Size.Width - 1, this.Size.Height - 1);
        }

        // マウスエンター
        private void bpLbl_MouseEnter(object sender, EventArgs e)
        {
            // The checked color takes precedence, so hovering doesn't change a checked tile.
            this.BackColor = ch ? Chk : hovBc;
        }

        // マウスリーブ
        private void bpLbl_MouseLeave(object sender, EventArgs e)
        {
            this.BackColor = ch ? Chk : Color.Transparent;
        }

        // ダブルクリック
        private void bpLbl_DoubleClick(object sender, EventArgs e)
        {
            DClick(this, e);
        }
        #endregion
    }
}
