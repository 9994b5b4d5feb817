/*
 * Shows error reports in a modal dialog and wraps the standard message boxes; it also provides a
 * file-picker row control. The `ueshow` and `eshow` methods build a `msgbx` whose text box holds
 * the whole exception chain from `ExStr`. From that dialog, the user can send the report as a
 * mailto message or save it as a UTF-8 text file. `ExLbl` is a checkable row with a path box and a
 * browse button; it raises `CChanged` when it becomes checked and `DClick` when double-clicked
 * with an existing file.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;
using System.Windows.Forms;

namespace c7
{
    public class msgbx : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox tbx;
        private LinkLabel maillnk;
        private Button clsBtn;
        private Label label2;
        private LinkLabel SVLnk;
        private Label label3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbx = new TextBox();
            this.maillnk = new LinkLabel();
            this.clsBtn = new Button();
            this.label2 = new Label();
            this.SVLnk = new LinkLabel();
            this.label3 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(30, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(416, 36);
            this.label1.TabIndex = 0;
            this.label1.Text = "御迷惑をお掛けしております。問題が発生したため処理を中断致しました。\r\n以下メッセージにヒントがあるかも知れません。ご一読ください。";
            // 
            // tbx
            // 
            this.tbx.Location = new Point(32, 69);
            this.tbx.Multiline = true;
            this.tbx.Name = "tbx";
            this.tbx.ReadOnly = true;
            this.tbx.ScrollBars = ScrollBars.Both;
            this.tbx.Size = new Size(582, 232);
            this.tbx.TabIndex = 1;
            // 
            // maillnk
            // 
            this.maillnk.AutoSize = true;
            this.maillnk.Location = new Point(29, 313);
            this.maillnk.Name = "maillnk";
            this.maillnk.Size = new Size(211, 18);
            this.maillnk.TabIndex = 3;
            this.maillnk.TabStop = true;
            this.maillnk.Text = "SampleStudio にメールで報告する";
            this.maillnk.LinkClicked += new LinkLabelLinkClickedEventHandler(this.maillnk_LinkClicked);
            // 
            // clsBtn
            // 
            this.clsBtn.Location = new Point(517, 337);
            this.clsBtn.Name = "clsBtn";
            this.clsBtn.Size = new Size(97, 30);
            this.clsBtn.TabIndex = 4;
            this.clsBtn.Text = "閉じる";
            this.clsBtn.UseVisualStyleBackColor = true;
            this.clsBtn.Click += new EventHandler(this.clsBtn_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(29, 331);
            this.label2.Name = "label2";
            this.label2.Size = new Size(296, 36);
            this.label2.TabIndex = 5;
            this.label2.Text = "メールが起動しますので送信ください。\r\n返信が必要な場合は、お名前と状況を追記願います。";
            // 
            // SVLnk
            // 
            this.SVLnk.AutoSize = true;
            this.SVLnk.Location = new Point(360, 313);
            this.SVLnk.Name = "SVLnk";
            this.SVLnk.Size = new Size(32, 18);
            this.SVLnk.TabIndex = 6;
            this.SVLnk.TabStop = true;
            this.SVLnk.Text = "保存";
            this.SVLnk.LinkClicked += new LinkLabelLinkClickedEventHandler(this.SVLnk_LinkClicked);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(360, 331);
            this.label3.Name = "label3";
            this.label3.Size = new Size(116, 36);
            this.label3.TabIndex = 7;
            this.label3.Text = "エラーメッセージを\r\n保存します。";
            // 
            // msgbx
            // 
            this.AcceptButton = this.clsBtn;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(647, 386);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.SVLnk);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.clsBtn);
            this.Controls.Add(this.maillnk);
            this.Controls.Add(this.tbx);
            this.Controls.Add(this.label1);
            this.Font = new Font("メイリオ", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "msgbx";
            this.Text = "例外により処理を中断しました。";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private msgbx() { }
        public msgbx(string title)
        {
            InitializeComponent();
            this.Text = title;
        }

        private void clsBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The wait cursor covers the mail-client launch, and the finally block restores it whether
        /// or not `mto` throws. The body is a fill-in template plus the OS version with its
        /// "Microsoft Windows " prefix removed, followed by the dialog's message text. The subject
        /// combines product name, version and the window title.
        /// </summary>
        private void maillnk_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                mto("発生状況などを追記頂けると助かります。\r\n＜使用時の状況＞\r\n\r\n\r\n＜返信希望＞\r\n"
                    + "希望する(お名前：)　／　希望しない\r\n[OS:" + Environment.OSVersion.ToString().Replace("Microsoft Windows ", null) + "]\r\n"
                    + "＜システムメッセージ＞\r\n"
                    + this.tbx.Text, Application.ProductName + Application.ProductVersion.ToString() + "_エラーレポート[" + this.Text + "]");
            }
            catch (Exception ex)
            {
                eshw("メール送信に失敗しました。\r\n" + ex.ToString(), "エラー報告の失敗");
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The suggested file name carries a timestamp to the second. A cancelled dialog writes
        /// nothing. Write failures report only `ex.Message`, whereas mail failures show the full
        /// `ToString`.
        /// </summary>
        private void SVLnk_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Title = "エラーレポートの保存場所を指定してください。";
                    sfd.FileName = "c7Err_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt";
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        File.WriteAllText(sfd.FileName, "[エラーレポート:" + this.Text + "]\r\n[" + Application.ProductName + Application.ProductVersion.ToString() + "]\r\n[OS:" + Environment.OSVersion.ToString().Replace("Microsoft Windows ", null) + "]\r\n＜システムメッセージ＞\r\n" + this.tbx.Text, Encoding.UTF8);
                    }
                }
            }
            catch (Exception ex)
            {
                eshw("エラーレポートの保存に失敗しました。\r\n" + ex.Message, "レポート保存に失敗");
            }
        }
        /// <summary>
        /// Shortens stack-trace text for a mailto URI, then URL-encodes it with `Encoding.Default`.
        /// The order matters: "   場所 System.Windows.Forms.Control" becomes
        /// "→System.Windows.Forms.Control" and then "→SWF.Control". If `→System` ran first it would
        /// give "→S.Windows.Forms.Control". Spaces become underscores before encoding.
        /// </summary>
        private static string mTob64(string msg)
        {
            string x = msg.Replace("   場所 ", "→");
            x = x.Replace("→OC.", "→");
            x = x.Replace("→System.Windows.Forms", "→SWF");
            x = x.Replace("→System", "→S");
            x = x.Replace("→Microsoft", "→M");
            return HttpUtility.UrlEncode(x.Replace(" ", "_"), Encoding.Default);
        }
        /// <summary>
        /// Both subject and body go through `mTob64`, so reserved characters such as `&amp;` or `?`
        /// in the message cannot split the query string. `Process.Start` hands the URI to the
        /// system's mail handler, and any failure surfaces in the caller's catch.
        /// </summary>
        private static void mto(string msg, string subj)
        {
            Process.Start("mailto:support@samplestudio.example"
                      + "?subject=" + mTob64(subj) + "&body=" + mTob64(msg));
        }

        private static void eshw(string msg, string title)
        {
            MessageBox.Show(msg, title,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Replaces the header label with `msg` and puts only the exception chain in the text box.
        /// `eshow` instead keeps the default header and puts `msg` before the chain. Both append a
        /// bracketed timestamp to the title and block until closed.
        /// </summary>
        internal static void ueshow(string msg, string t, Exception x)
        {
            using (msgbx mBox = new msgbx(t + DateTime.Now.ToString("[yyyy/MM/dd_HH:mm:ss]")))
            {
                mBox.label1.Text = msg;
                mBox.tbx.Text = "<システムからの例外メッセージ>\r\n" + ExStr(x);
                mBox.ShowDialog();
            }
        }
        internal static void eshow(string msg, string title, Exception x)
        {
            using (msgbx mBox = new msgbx(title + DateTime.Now.ToString("[yyyy/MM/dd_HH:mm:ss]")))
            {
                mBox.tbx.Text = msg + "\r\n\r\n" + ExStr(x);
                mBox.ShowDialog();
            }
        }

        /// <summary>
        /// Recurses through `InnerException` until it is null. An exception with one inner gives
        /// the outer text, the `[呼出元エラー]` separator, then the inner text.
        /// </summary>
        private static string ExStr(Exception x)
        {
            string retv = x.ToString();
            if (x.InnerException != null)
                retv += "\r\n\r\n[呼出元エラー]\r\n" + ExStr(x.InnerException);
            return retv;
        }
        internal static void ishow(string msg, string title)
        {
            MessageBox.Show(msg, title,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        internal static void wshow(string msg, string title)
        {
            MessageBox.Show(msg, title,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// True only for Yes; closing the box counts as No.
        /// </summary>
        internal static bool ynshow(string msg, string title)
        {
            return MessageBox.Show(msg, title,
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
        /// <summary>
        /// True only for OK; Cancel or closing the box gives false.
        /// </summary>
        internal static bool okshow(string msg, string title)
        {
            return MessageBox.Show(msg, title,
                                   MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK;
        }
        internal static DialogResult yncshow(string msg, string title)
        {
            return MessageBox.Show(msg, title,
                                   MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }
    }
    class ExLbl : UserControl
    {
        private bool ch, BMP;
        private System.ComponentModel.IContainer components;
        private TextBox exTbx;
        private Button exBtn;
        private Label label1;
        internal bool Checked
        {
            get { return this.ch; }
            // Assigning the current value does nothing, so the colour and enabled state change
            // only on a real transition. `CChanged` is raised only on the unchecked-to-checked
            // transition, never on unchecking.
            set
            {
                if (ch != value)
                {
                    ch = value;
                    this.BackColor = ch ? Chk : Color.Transparent;
                    this.exTbx.Enabled = ch;
                    this.exBtn.Enabled = ch;
                    if (ch) CChanged(this, new EventArgs());
                }
            }
        }
        internal string fps { get { return exTbx.Text; } set { exTbx.Text = value; } }
        internal event EventHandler DClick;
        internal event EventHandler CChanged;
        Color hovBc = System.Drawing.Color.WhiteSmoke;
        Color Chk = System.Drawing.Color.Gray;

        internal ExLbl(bool bmp)
        {
            InitializeComponent();
            this.BMP = bmp;
        }
        /// <summary>
        /// `Checked` is set before the path, so a `CChanged` handler raised here still sees the
        /// previous path.
        /// </summary>
        internal void init(string ps, bool chk)
        {
            this.Checked = chk;
            this.fps = ps;
        }
        /// <summary>
        /// `DClick` is raised only when the text box names an existing file; otherwise the user is
        /// warned and the path is selected for editing.
        /// </summary>
        private void label1_DoubleClick(object sender, EventArgs e)
        {
            if (!File.Exists(exTbx.Text))
            {
                msgbx.wshow("ファイルを指定してください。", "選択確認");
                this.exTbx.Focus(); this.exTbx.SelectAll();
                return;
            }
            DClick(this, e);
        }

        private void label1_Click(object sender, EventArgs e)
        {
            this.Checked = true;
        }

        /// <summary>
        /// The hover colour applies only while unchecked; a checked row keeps the checked colour.
        /// </summary>
        private void label1_MouseEnter(object sender, EventArgs e)
        {
            this.BackColor = ch ? Chk : hovBc;
        }

        private void label1_MouseLeave(object sender, EventArgs e)
        {
            this.BackColor = ch ? Chk : Color.Transparent;
        }

        /// <summary>
        /// `BMP` chooses between an image filter that also offers all files and an icon-only
        /// filter. Any result other than Cancel replaces the path.
        /// </summary>
        private void exBtn_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = (BMP ? "画像ファイルを" : "アイコンを") + "指定してください。";
                ofd.Filter = BMP ? "画像ファイル|*.bmp;*.jpg;*.png;*.gif;*.jpeg|すべて|*.*" : "アイコンファイル|*.ico";
                ofd.Multiselect = false;
                if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                {
                    this.exTbx.Text = ofd.FileName;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The click, double-click and hover handlers are attached to both the label and the
        /// control itself, so the whole row, not only the label, reacts. The path box and button
        /// start disabled to match the initial unchecked state.
        /// </summary>
        private void InitializeComponent()
        {
            this.exTbx = new TextBox();
            this.exBtn = new Button();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // exTbx
            // 
            this.exTbx.Enabled = false;
            this.exTbx.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.exTbx.Location = new Point(48, 6);
            this.exTbx.Name = "exTbx";
            this.exTbx.Size = new Size(146, 23);
            this.exTbx.TabIndex = 19;
            // 
            // exBtn
            // 
            this.exBtn.BackgroundImage = global::c7.Properties.Resources.br;
            this.exBtn.BackgroundImageLayout = ImageLayout.Stretch;
            this.exBtn.Enabled = false;
            this.exBtn.FlatAppearance.BorderSize = 0;
            this.exBtn.FlatStyle = FlatStyle.Flat;
            this.exBtn.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.exBtn.Location = new Point(196, 6);
            this.exBtn.Name = "exBtn";
            this.exBtn.Size = new Size(20, 20);
            this.exBtn.TabIndex = 18;
            this.exBtn.UseVisualStyleBackColor = true;
            this.exBtn.Click += new EventHandler(this.exBtn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(5, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(41, 15);
            this.label1.TabIndex = 20;
            this.label1.Text = "ファイル";
            this.label1.MouseLeave += new EventHandler(this.label1_MouseLeave);
            this.label1.DoubleClick += new EventHandler(this.label1_DoubleClick);
            this.label1.Click += new EventHandler(this.label1_Click);
            this.label1.MouseEnter += new EventHandler(this.label1_MouseEnter);
            // 
            // ExLbl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.exTbx);
            this.Controls.Add(this.exBtn);
            this.Controls.Add(this.label1);
            this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.Location = new Point(9, 118);
            this.Name = "ExLbl";
            this.Size = new Size(223, 34);
            this.DoubleClick += new EventHandler(this.label1_DoubleClick);
            this.MouseLeave += new EventHandler(this.label1_MouseLeave);
            this.Click += new EventHandler(this.label1_Click);
            this.MouseEnter += new EventHandler(this.label1_MouseEnter);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
