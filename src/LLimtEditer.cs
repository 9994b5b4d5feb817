/*
 * Edits one LLIcn entry: its icon, message, show flag and one of three LLht modes (pr, spn, time).
 * IcnPbx.Tag holds the icon choice as null, a file path string or an index into the shared bitmap
 * list. After init supplies that list, LLoad or LCopy fills the controls from an entry and Clear
 * resets them. Chek validates the fields; then LSave writes them back into the loaded entry, or
 * GetLLIcn builds a new one. Mdf records unsaved edits: change handlers set it, and the load,
 * clear and save paths reset it last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace c7 {
  public class LLimtEditer : UserControl {
    /// <summary>
    /// Set true by every change handler and by LCopy. Clear, LLoad, LSave and GetLLIcn clear it as
    /// their last state change, so the handlers fired by their own assignments do not leave it set.
    /// </summary>
    internal bool Mdf { get; set; }

    /// <summary>
    /// Shared bitmap list handed in by init. An int Tag indexes it, and IcnRefresh never disposes
    /// bitmaps found in it.
    /// </summary>
    private List<Bitmap> ics;
    /// <summary>
    /// Entry loaded by LLoad, or null for a new or copied entry. LSave writes into it, and refMach
    /// and LstDel match it by reference.
    /// </summary>
    LLIcn eli;

    #region デザイナ
    private IContainer components;
    private PictureBox IcnPbx;
    private TextBox PrTbx;
    private TextBox sHTbx;
    private TextBox sMTbx;
    private TextBox tHTbx;
    private TextBox tMTbx;
    private TextBox MTbx;
    private RadioButton TimRbtn;
    private RadioButton SRbtn;
    private RadioButton prRbtn;
    private Label label1;
    private Label label2;
    private Panel IcnPnl;
    private ToolTip tips;
    private CheckBox vShwCbx;

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Every text box routes TextChanged to O_Changed, and both the icon panel and the picture
    /// inside it route Click to IcnPnl_Click.
    /// </summary>
    private void InitializeComponent() {
      components = new Container();
      IcnPbx = new PictureBox();
      PrTbx = new TextBox();
      sHTbx = new TextBox();
      sMTbx = new TextBox();
      tHTbx = new TextBox();
      tMTbx = new TextBox();
      MTbx = new TextBox();
      TimRbtn = new RadioButton();
      SRbtn = new RadioButton();
      prRbtn = new RadioButton();
      label1 = new Label();
      label2 = new Label();
      IcnPnl = new Panel();
      tips = new ToolTip(components);
      vShwCbx = new CheckBox();
      ((ISupportInitialize)IcnPbx).BeginInit();
      IcnPnl.SuspendLayout();
      SuspendLayout();
      //
      // IcnPbx
      //
      IcnPbx.BackColor = Color.Transparent;
      IcnPbx.Cursor = Cursors.Hand;
      IcnPbx.Location = new Point(4, 4);
      IcnPbx.Name = "IcnPbx";
      IcnPbx.Size = new Size(32, 32);
      IcnPbx.SizeMode = PictureBoxSizeMode.StretchImage;
      IcnPbx.TabIndex = 2;
      IcnPbx.TabStop = false;
      tips.SetToolTip(IcnPbx, "クリックしてアイコンを選択します");
      IcnPbx.Click += new EventHandler(IcnPnl_Click);
      //
      // PrTbx
      //
      PrTbx.Enabled = false;
      PrTbx.ImeMode = ImeMode.Off;
      PrTbx.Location = new Point(108, 34);
      PrTbx.Name = "PrTbx";
      PrTbx.Size = new Size(29, 23);
      PrTbx.TabIndex = 4;
      PrTbx.TextAlign = HorizontalAlignment.Right;
      tips.SetToolTip(PrTbx, "0～100で指定します");
      PrTbx.TextChanged += new EventHandler(O_Changed);
      PrTbx.KeyDown += new KeyEventHandler(intBx_KeyDown);
      //
      // sHTbx
      //
      sHTbx.Enabled = false;
      sHTbx.ImeMode = ImeMode.Off;
      sHTbx.Location = new Point(107, 6);
      sHTbx.Name = "sHTbx";
      sHTbx.Size = new Size(21, 23);
      sHTbx.TabIndex = 1;
      sHTbx.TextAlign = HorizontalAlignment.Right;
      tips.SetToolTip(sHTbx, "時間で指定します");
      sHTbx.TextChanged += new EventHandler(O_Changed);
      sHTbx.KeyDown += new KeyEventHandler(intBx_KeyDown);
      //
      // sMTbx
      //
      sMTbx.Enabled = false;
      sMTbx.ImeMode = ImeMode.Off;
      sMTbx.Location = new Point(135, 6);
      sMTbx.Name = "sMTbx";
      sMTbx.Size = new Size(21, 23);
      sMTbx.TabIndex = 2;
      sMTbx.TextAlign = HorizontalAlignment.Right;
      tips.SetToolTip(sMTbx, "分で指定します");
      sMTbx.TextChanged += new EventHandler(O_Changed);
      sMTbx.KeyDown += new KeyEventHandler(intBx_KeyDown);
      //
      // tHTbx
      //
      tHTbx.Enabled = false;
      tHTbx.ImeMode = ImeMode.Off;
      tHTbx.Location = new Point(131, 62);
      tHTbx.Name = "tHTbx";
      tHTbx.Size = new Size(21, 23);
      tHTbx.TabIndex = 6;
      tHTbx.TextAlign = HorizontalAlignment.Right;
      tips.SetToolTip(tHTbx, "時刻の時間部分");
      tHTbx.TextChanged += new EventHandler(O_Changed);
      tHTbx.KeyDown += new KeyEventHandler(intBx_KeyDown);
      //
      // tMTbx
      //
      tMTbx.Enabled = false;
      tMTbx.ImeMode = ImeMode.Off;
      tMTbx.Location = new Point(160, 62);
      tMTbx.Name = "tMTbx";
      tMTbx.Size = new Size(21, 23);
      tMTbx.TabIndex = 7;
      tMTbx.TextAlign = HorizontalAlignment.Right;
      tips.SetToolTip(tMTbx, "時刻の分を入力します");
      tMTbx.TextChanged += new EventHandler(O_Changed);
      tMTbx.KeyDown += new KeyEventHandler(intBx_KeyDown);
      //
      // MTbx
      //
      MTbx.ImeMode = ImeMode.On;
      MTbx.Location = new Point(4, 91);
      MTbx.Name = "MTbx";
      MTbx.Size = new Size(177, 23);
      MTbx.TabIndex = 8;
      tips.SetToolTip(MTbx, "メッセージを入力します。\r\n８文字くらいしか表示できません");
      MTbx.TextChanged += new EventHandler(O_Changed);
      //
      // TimRbtn
      //
      TimRbtn.AutoSize = true;
      TimRbtn.Location = new Point(62, 63);
      TimRbtn.Name = "TimRbtn";
      TimRbtn.Size = new Size(102, 19);
      TimRbtn.TabIndex = 5;
      TimRbtn.TabStop = true;
      TimRbtn.Text = "時刻指定\u3000\u3000\u3000:";
      tips.SetToolTip(TimRbtn, "定時に「お知らせ」します");
      TimRbtn.UseVisualStyleBackColor = true;
      TimRbtn.CheckedChanged += new EventHandler(TimRbtn_CheckedChanged);
      //
      // SRbtn
      //
      SRbtn.AutoSize = true;
      SRbtn.Location = new Point(62, 7);
      SRbtn.Name = "SRbtn";
      SRbtn.Size = new Size(114, 19);
      SRbtn.TabIndex = 0;
      SRbtn.TabStop = true;
      SRbtn.Text = "間隔\u3000\u3000\u3000:\u3000\u3000\u3000後";
      tips.SetToolTip(SRbtn, "開始時から経過した時間で「お知らせ」します");
      SRbtn.UseVisualStyleBackColor = true;
      SRbtn.CheckedChanged += new EventHandler(SRbtn_CheckedChanged);
      //
      // prRbtn
      //
      prRbtn.AutoSize = true;
      prRbtn.Location = new Point(62, 35);
      prRbtn.Name = "prRbtn";
      prRbtn.Size = new Size(97, 19);
      prRbtn.TabIndex = 3;
      prRbtn.TabStop = true;
      prRbtn.Text = "間隔\u3000\u3000\u3000\u3000 %";
      tips.SetToolTip(prRbtn, "開始から限界までで経過した％で「お知らせ」します");
      prRbtn.UseVisualStyleBackColor = true;
      prRbtn.CheckedChanged += new EventHandler(prRbtn_CheckedChanged);
      //
      // label1
      //
      label1.AutoSize = true;
      label1.Location = new Point(3, 76);
      label1.Name = "label1";
      label1.Size = new Size(52, 15);
      label1.TabIndex = 19;
      label1.Text = "メッセージ";
      //
      // label2
      //
      label2.AutoSize = true;
      label2.Location = new Point(4, 3);
      label2.Name = "label2";
      label2.Size = new Size(42, 15);
      label2.TabIndex = 20;
      label2.Text = "アイコン";
      //
      // IcnPnl
      //
      IcnPnl.BackColor = SystemColors.Desktop;
      IcnPnl.Controls.Add(IcnPbx);
      IcnPnl.Location = new Point(4, 18);
      IcnPnl.Name = "IcnPnl";
      IcnPnl.Size = new Size(40, 40);
      IcnPnl.TabIndex = 21;
      IcnPnl.Click += new EventHandler(IcnPnl_Click);
      //
      // vShwCbx
      //
      vShwCbx.Appearance = Appearance.Button;
      vShwCbx.BackgroundImage = c7.Properties.Resources.ninfo;
      vShwCbx.BackgroundImageLayout = ImageLayout.Stretch;
      vShwCbx.FlatAppearance.BorderSize = 0;
      vShwCbx.FlatAppearance.CheckedBackColor = Color.Transparent;
      vShwCbx.FlatStyle = FlatStyle.Flat;
      vShwCbx.Location = new Point(8, 60);
      vShwCbx.Name = "vShwCbx";
      vShwCbx.Size = new Size(16, 16);
      vShwCbx.TabIndex = 14;
      vShwCbx.TabStop = false;
      tips.SetToolTip(vShwCbx, "c7をアクティブにして通知します");
      vShwCbx.UseVisualStyleBackColor = true;
      vShwCbx.CheckedChanged += new EventHandler(vShwCbx_CheckedChanged);
      //
      // LLimtEditer
      //
      AutoScaleDimensions = new SizeF(96F, 96F);
      AutoScaleMode = AutoScaleMode.Dpi;
      BackColor = Color.Transparent;
      Controls.Add(vShwCbx);
      Controls.Add(IcnPnl);
      Controls.Add(label2);
      Controls.Add(MTbx);
      Controls.Add(label1);
      Controls.Add(sMTbx);
      Controls.Add(sHTbx);
      Controls.Add(PrTbx);
      Controls.Add(tMTbx);
      Controls.Add(prRbtn);
      Controls.Add(tHTbx);
      Controls.Add(SRbtn);
      Controls.Add(TimRbtn);
      Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
      Name = "LLimtEditer";
      Size = new Size(186, 121);
      ((ISupportInitialize)IcnPbx).EndInit();
      IcnPnl.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }
    #endregion

    #region 初期設定
    public LLimtEditer() {
      InitializeComponent();
    }
    /// <summary>
    /// ics must be set before Clear runs, since IcnRefresh checks replaced images against it.
    /// </summary>
    internal void init(ref List<Bitmap> b) {
      ics = b;
      Clear();
    }

    /// <summary>
    /// Setting SRbtn.Checked raises the radio handlers, which enable the span boxes and disable the
    /// others.
    /// </summary>
    internal void Clear() {
      PrTbx.Text = "0";
      tHTbx.Text = "0";
      tMTbx.Text = "00";
      sHTbx.Text = "0";
      sMTbx.Text = "00";
      SRbtn.Checked = true;
      MTbx.Text = "";
      IcnPbx.Tag = null;
      IcnRefresh();
      eli = null;
      vShwCbx.Checked = false;
      Mdf = false;
    }

    /// <summary>
    /// Span hours come from TotalHours, so a span of 1 day 2:30 shows as 26 and 30; minutes are not
    /// zero-padded. A negative IId selects the file path in ips; otherwise the index is used.
    /// </summary>
    internal void LLoad(ref LLIcn li) {
      eli = li;

      switch (li.llht) {
        case LLht.pr:
          prRbtn.Checked = true;
          PrTbx.Text = li.pr.ToString();
          break;
        case LLht.spn:
          SRbtn.Checked = true;
          sHTbx.Text = ((int)li.spn.TotalHours).ToString();
          sMTbx.Text = li.spn.Minutes.ToString();
          break;
        case LLht.time:
          TimRbtn.Checked = true;
          tHTbx.Text = li.jst.Hour.ToString();
          tMTbx.Text = li.jst.Minute.ToString();
          break;
      }

      MTbx.Text = li.msg;

      vShwCbx.Checked = li.vShw;

      if (li.IId < 0) {
        IcnPbx.Tag = li.ips;
      } else {
        IcnPbx.Tag = li.IId;
      }
      IcnRefresh();

      Mdf = false;
    }

    /// <summary>
    /// Same as LLoad but detached from the source entry, so LEdit reports false, LSave has no
    /// target, and the copy counts as unsaved.
    /// </summary>
    internal void LCopy(ref LLIcn li) {
      LLoad(ref li);
      eli = null;
      Mdf = true;
    }

    internal void IcnRefresh() {
      // The old image is swapped out before it is disposed, so the box never shows a disposed
      // bitmap.
      Image old = IcnPbx.Image;
      IcnPbx.Image = GetIcn();
      // A bitmap not in the shared list was read from a file for this box alone.
      if (old != null && !ics.Contains(old as Bitmap)) old.Dispose();
    }

    #endregion
    #region 検査
    /// <summary>
    /// Checks only the fields of the checked mode, then the icon. The first failure jumps to ste,
    /// shows its message and returns false. A string Tag must name an existing file, and an int Tag
    /// must be 0 or more.
    /// </summary>
    internal bool Chek() {
      string ss = null;
      if (!TimRbtn.Checked && !prRbtn.Checked && !SRbtn.Checked) {
        ss = "お知らせの表示方法を選択してください。";
      } else {
        if (TimRbtn.Checked) {
          int ti;
          if (!int.TryParse(tHTbx.Text, out ti) || ti > 23) {
            ss = "時刻指定の時間部分を数字で入力してください。(0～23)";
            goto ste;
          }
          if (!int.TryParse(tMTbx.Text, out ti) || ti > 59) {
            ss = "時刻指定の分を数字で入力してください。(0～59)";
            goto ste;
          }
        }
        if (prRbtn.Checked) {
          int pi;
          if (!int.TryParse(PrTbx.Text, out pi) || pi > 100 || pi < 0) {
            ss = "経過割合(%)は数字で入力してください。(0～100)";
            goto ste;
          }
        }
        if (SRbtn.Checked) {
          int di;
          if (!int.TryParse(sHTbx.Text, out di) || di < 0) {
            ss = "経過時刻指定の時間部分を数字で入力してください。(0～)";
            goto ste;
          }
          if (!int.TryParse(sMTbx.Text, out di) || di < 0) {
            ss = "経過時刻指定の分を数字で入力してください。(0～)";
            goto ste;
          }
        }
        //イメージの指定の確認
        if (IcnPbx.Tag == null) {
          ss = "イメージファイルが指定されていません。[アイコン]をクリックして選択してください。";
        } else if (IcnPbx.Tag.GetType() == typeof(String)) {
          if (!System.IO.File.Exists((string)IcnPbx.Tag)) {
            ss = "イメージファイルが指定されていますが存在しません。";
          }
        } else if ((int)IcnPbx.Tag < 0) {
          ss = "アイコンを指定してください。（クリックで指定できます）";
        }
      }
    ste:
      if (string.IsNullOrEmpty(ss)) {
        return true;
      } else {
        msgbx.wshow(ss, "登録内容の確認");
        return false;
      }
    }
    #endregion
    #region 保存
    /// <summary>
    /// True when the form is bound to a loaded entry, which LSave needs as its target.
    /// </summary>
    internal bool LEdit() {
      return !(eli == null);
    }
    /// <summary>
    /// Expects a loaded entry and a Tag left non-null by a passing Chek. The date part of jst is
    /// fixed; LLoad reads back only Hour and Minute. TimeSpan carries excess minutes over, so 1
    /// hour 90 minutes is stored as 2:30.
    /// </summary>
    internal void LSave() {
      Mdf = false;
      eli.msg = MTbx.Text;
      if (IcnPbx.Tag.GetType() == typeof(String)) {
        eli.ips = (string)IcnPbx.Tag;
        eli.IId = -1;
      } else if (IcnPbx.Tag.GetType() == typeof(int)) {
        eli.ips = "";
        eli.IId = (int)IcnPbx.Tag;
      }

      eli.vShw = vShwCbx.Checked;

      if (TimRbtn.Checked) {
        eli.llht = LLht.time;
        eli.jst = new DateTime(2010, 1, 1, Convert.ToInt16(tHTbx.Text), Convert.ToInt16(tMTbx.Text), 0);
      }
      if (SRbtn.Checked) {
        eli.llht = LLht.spn;
        eli.spn = new TimeSpan(Convert.ToInt16(sHTbx.Text), Convert.ToInt16(sMTbx.Text), 0);
      }
      if (prRbtn.Checked) {
        eli.llht = LLht.pr;
        eli.pr = Convert.ToInt16(PrTbx.Text);
      }
    }

    /// <summary>
    /// True only when the form is bound to exactly this entry object, not merely an equal one.
    /// </summary>
    internal bool refMach(ref LLIcn rl) {
      if (eli == null) {
        return false;
      } else {
        return object.ReferenceEquals(eli, rl);
      }
    }

    /// <summary>
    /// Returns null when the Tag path no longer exists or no mode is checked. Otherwise vShw is set
    /// on the result after construction.
    /// </summary>
    internal LLIcn GetLLIcn() {
      Mdf = false;
      LLIcn l = Getlli();
      if (l != null) l.vShw = vShwCbx.Checked;
      return l;
    }
    /// <summary>
    /// A string Tag leads to the file-path constructors and an int Tag to the index ones. Tag must
    /// be non-null, which a passing Chek ensures.
    /// </summary>
    private LLIcn Getlli() {
      if (IcnPbx.Tag.GetType() == typeof(String) &&
        System.IO.File.Exists((string)IcnPbx.Tag)) {
        //ファイルが有る
        if (TimRbtn.Checked) {
          return new LLIcn((string)IcnPbx.Tag,
                           MTbx.Text,
                           new DateTime(2010, 1, 1,
                                        Convert.ToInt16(tHTbx.Text),
                                        Convert.ToInt16(tMTbx.Text),
                                        0));
        } else if (SRbtn.Checked) {
          return new LLIcn((string)IcnPbx.Tag,
                           MTbx.Text,
                           new TimeSpan(Convert.ToInt16(sHTbx.Text),
                                        Convert.ToInt16(sMTbx.Text),
                                        0));

        } else if (prRbtn.Checked) {
          return new LLIcn((string)IcnPbx.Tag,
                           MTbx.Text,
                           Convert.ToInt16(PrTbx.Text));
        }
      } else if (IcnPbx.Tag.GetType() == typeof(int)) {
        //ファイルが無い
        if (TimRbtn.Checked) {
          return new LLIcn(
            (int)IcnPbx.Tag,
           MTbx.Text,
           new DateTime(2010, 1, 1,
                        Convert.ToInt16(tHTbx.Text),
                        Convert.ToInt16(tMTbx.Text),
                        0));
        } else if (SRbtn.Checked) {
          return new LLIcn(
            (int)IcnPbx.Tag,
           MTbx.Text,
           new TimeSpan(Convert.ToInt16(sHTbx.Text),
                        Convert.ToInt16(sMTbx.Text),
                        0));

        } else if (prRbtn.Checked) {
          return new LLIcn(
            (int)IcnPbx.Tag,
           MTbx.Text,
           Convert.ToInt16(PrTbx.Text));
        }
      }
      return null;
    }
    #endregion
    #region 削除
    /// <summary>
    /// Returns true only when the loaded entry was found by reference in lbx and removed. With no
    /// entry and no edits, nothing is asked. Declining the prompt changes nothing. For an unsaved
    /// new entry, the form is cleared and false returned.
    /// </summary>
    internal bool LstDel(ref LLimtListBox lbx) {
      //指定されていない || 作成開始していない
      if (eli == null && !Mdf) { return false; }

      if (msgbx.ynshow(
        (MTbx.Text == string.Empty ? "編集中のお知らせ" : "お知らせ「" + MTbx.Text + "」")
        + "を削除します。よろしいですか？",
        "お知らせ削除の確認")) {
        //OKなら削除
      } else { return false; }

      if (eli == null) {
        Clear();
        return false;
      }
      for (int i = 0; i < lbx.Items.Count; i++) {
        if (object.ReferenceEquals(eli, lbx.Items[i])) {
          lbx.Items.RemoveAt(i);
          Clear();
          return true;
        }
      }
      Clear();
      return false;
    }
    #endregion

    #region イベント
    /// <summary>
    /// A negative index yields no image; a non-negative one must be within ics.
    /// </summary>
    Bitmap GetIcn() {
      if (IcnPbx.Tag == null) {
        return null;
      } else {
        if (IcnPbx.Tag.GetType() == typeof(String)) {
          // An image from Bitmap.FromFile keeps its file open until it is disposed. A missing
          // file shows no image and is reported by Chek.
          return System.IO.File.Exists((string)IcnPbx.Tag) ? (Bitmap)Bitmap.FromFile((string)IcnPbx.Tag) : null;
        } else {
          if ((int)IcnPbx.Tag < 0) {
            //無効
            return null;
          } else {
            return ics[(int)IcnPbx.Tag];
          }
        }
      }
    }

    private void O_Changed(object s, EventArgs e) {
      Mdf = true;
    }

    /// <summary>
    /// The dialog starts from the current Tag, and its GetIcon result replaces it. Mdf is set
    /// however the dialog closed.
    /// </summary>
    private void IcnPnl_Click(object s, EventArgs e) {
      using (LLimt_ico f = new LLimt_ico(ref ics, true)) {
        f.SetIcon(IcnPbx.Tag);
        f.ShowDialog();
        IcnPbx.Tag = f.GetIcon();
        IcnRefresh();
        Mdf = true;
      }
    }

    /// <summary>
    /// Raised both for the radio being checked and the one being unchecked, so each pair of boxes
    /// is enabled only while its radio is checked.
    /// </summary>
    private void TimRbtn_CheckedChanged(object s, EventArgs e) {
      Mdf = true;
      tHTbx.Enabled = TimRbtn.Checked;
      tMTbx.Enabled = TimRbtn.Checked;
      tHTbx.Focus();
      tHTbx.SelectAll();
    }

    private void SRbtn_CheckedChanged(object s, EventArgs e) {
      Mdf = true;
      sHTbx.Enabled = SRbtn.Checked;
      sMTbx.Enabled = SRbtn.Checked;
      sHTbx.Focus();
      sHTbx.SelectAll();
    }

    private void prRbtn_CheckedChanged(object s, EventArgs e) {
      Mdf = true;
      PrTbx.Enabled = prRbtn.Checked;
      PrTbx.Focus();
      PrTbx.SelectAll();
    }

    private void vShwCbx_CheckedChanged(object sender, EventArgs e) {
      Mdf = true;
      vShwCbx.BackgroundImage = vShwCbx.Checked ? c7.Properties.Resources.info : c7.Properties.Resources.ninfo;
    }

    /// <summary>
    /// Lets through digits, Backspace, Delete and Left/Right. Tab and Enter swap focus between the
    /// hour and minute boxes of the same pair, and do nothing else in PrTbx. Every other key press
    /// is suppressed.
    /// </summary>
    private void intBx_KeyDown(object s, KeyEventArgs e) {
      switch (e.KeyCode) {
        case Keys.Back:
        case Keys.Left:
        case Keys.Right:
        case Keys.Delete:
        case Keys.D0:
        case Keys.D1:
        case Keys.D2:
        case Keys.D3:
        case Keys.D4:
        case Keys.D5:
        case Keys.D6:
        case Keys.D7:
        case Keys.D8:
        case Keys.D9:
        case Keys.NumPad0:
        case Keys.NumPad1:
        case Keys.NumPad2:
        case Keys.NumPad3:
        case Keys.NumPad4:
        case Keys.NumPad5:
        case Keys.NumPad6:
        case Keys.NumPad7:
        case Keys.NumPad8:
        case Keys.NumPad9:
          break;
        case Keys.Tab:
        case Keys.Enter:
          e.SuppressKeyPress = true;
          if (s.Equals(sHTbx)) {
            sMTbx.Focus();
          } else if (s.Equals(sMTbx)) {
            sHTbx.Focus();
          } else if (s.Equals(tHTbx)) {
            tMTbx.Focus();
          } else if (s.Equals(tMTbx)) {
            tHTbx.Focus();
          }
          break;
        case Keys.Up:
        case Keys.Down:
        case Keys.Select:
        case Keys.Print:
        case Keys.Execute:
        case Keys.Snapshot:
        case Keys.Insert:
        case Keys.Help:
        default:
          e.SuppressKeyPress = true;
          break;
      }
    }

    #endregion
}
}
