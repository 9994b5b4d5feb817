/*
 * Models one element of the clock layout: visibility, font, rectangle, text alignment and format
 * string, all serializable to XML. Constructors build a part from scratch or scale an existing
 * one, and the Paint overloads draw a formatted time, a message, a countdown or images into Rct
 * using a StringFormat derived from the alignment. Each part owns its Font and StringFormat and
 * disposes them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Globalization;

namespace c7 {

  public class VPart : IDisposable {
    /// <summary>
    /// When false, every Paint overload returns without drawing.
    /// </summary>
    [XmlElement("表示")] public bool Visible;
    /// <summary>パーツ表示非表示</summary>
    #region メンバ
    #region フォント
    Font _fnt; /// <summary>フォント</summary>

    [XmlElement("フォント名")]
    public string FontNm {
      get { return _fnt.Name; }
      // Each font setter builds a new Font from the other two current values, so _fnt must already
      // exist. The font it replaces is disposed here.
      set { Font o = _fnt; _fnt = new Font(value, FontPt, FontSt); o.Dispose(); }
    }
    [XmlElement("フォントサイズ")]
    public Single FontPt {
      get { return _fnt.Size; }
      set { Font o = _fnt; _fnt = new Font(FontNm, value, FontSt); o.Dispose(); }
    }
    [XmlElement("フォント装飾")]
    public FontStyle FontSt {
      get { return _fnt.Style; }
      set { Font o = _fnt; _fnt = new Font(FontNm, FontPt, value); o.Dispose(); }
    }
    /// <summary>
    /// Unlike the three setters above, this setter does not dispose the font it replaces.
    /// </summary>
    internal Font Font {
      get { return _fnt; }
      set { _fnt = value; }
    }
    #endregion

    /// <summary>パーツ始端終端位置</summary>
    [XmlElement("表示位置と大きさ")]
    public Rectangle Rct { get; set; }
    ContentAlignment _tca; /// <summary>文字の配置</summary>
    /// <summary>
    /// Each assignment rebuilds the StringFormat, so sf always matches the alignment.
    /// </summary>
    [XmlElement("文字配置")]
    public ContentAlignment TxtCA {
      get { return _tca; }
      set {
        _tca = value;
        Txtint();
      }
    }
    /// <summary>書式設定</summary>
    [XmlElement("フォーマット")]
    public string frmt { get; set; }

    StringFormat _sf;

    internal StringFormat sf {
      get {
        if (_sf == null) Txtint();
        return _sf;
      }
    }

    #endregion
    #region 初期値
    /// <summary>初期化</summary>
    public VPart() {
      // The default font exists so that deserialized FontNm, FontPt and FontSt values can be
      // applied one at a time. Setting TxtCA creates _sf.
      _fnt = new System.Drawing.Font("メイリオ", 16F, FontStyle.Bold);
      this.TxtCA = ContentAlignment.MiddleCenter;
    }
    internal VPart(Rectangle r)
      : this() {
      this.Rct = r;
      this.frmt = "";
      this.Visible = true;
    }
    internal VPart(string f, Single pt, FontStyle s,
      Rectangle r, ContentAlignment ca, string fmt) {
      this._fnt = new System.Drawing.Font(f, pt, s);
      this.Rct = r;
      this.TxtCA = ca;
      this.frmt = fmt;
      this.Visible = true;
    }
    /// <summary>実サイズに合致するパーツの作成</summary>
    internal VPart(VPart v, Single z, string tx = null)
      : this(v.FontNm, v.FontPt, v.FontSt, v.Rct, v.TxtCA, v.frmt) {
      SizeF cs = new SizeF(this.Rct.Width * z, this.Rct.Height * z);
      SizeF ts = MainFrm.GetSize(this.Font, tx);

      int cx = (int)Math.Ceiling(cs.Width > ts.Width ? cs.Width : ts.Width);
      int cy = (int)Math.Ceiling(cs.Height > ts.Height ? cs.Height : ts.Height);

      int y = (int)(v.Rct.X * z);
      int x = (int)(v.Rct.Y * z);
      this.Rct = new Rectangle(y, x, cx, cy);
    }
    /// <summary>実サイズに合致するパーツの作成</summary>
    internal VPart(VPart v, Single xw, Single xh, string tx = null)
      : this(v.FontNm, (Single)(v.FontPt * xw), v.FontSt, v.Rct, v.TxtCA, v.frmt) {
      SizeF cs = new SizeF(this.Rct.Width * xw, this.Rct.Height * xh);
      SizeF ts = MainFrm.GetSize(this.Font, tx);

      int cx = (int)Math.Ceiling(cs.Width > ts.Width ? cs.Width : ts.Width);
      int cy = (int)Math.Ceiling(cs.Height > ts.Height ? cs.Height : ts.Height);

      int y = (int)(v.Rct.X * xw);
      int x = (int)(v.Rct.Y * xh);
      this.Rct = new Rectangle(y, x, cx, cy);
    }
    internal Point Loc {
      set { this.Rct = new Rectangle(value, this.Rct.Size); }
    }
    #endregion

    #region 文字列端位置
    /// <summary>
    /// Maps the nine ContentAlignment values onto horizontal Alignment and vertical LineAlignment.
    /// For example, BottomRight gives Far and Far, and MiddleLeft gives Near and Center. Any other
    /// value leaves both settings unchanged.
    /// </summary>
    void Txtint() {
      if (_sf == null)
        _sf = new StringFormat();
      switch (_tca) {
        case ContentAlignment.TopLeft:
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.BottomLeft:
          _sf.Alignment = StringAlignment.Near;
          break;
        case ContentAlignment.TopCenter:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.BottomCenter:
          _sf.Alignment = StringAlignment.Center;
          break;
        case ContentAlignment.TopRight:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomRight:
          _sf.Alignment = StringAlignment.Far;
          break;
      }
      switch (_tca) {
        case ContentAlignment.TopLeft:
        case ContentAlignment.TopCenter:
        case ContentAlignment.TopRight:
          _sf.LineAlignment = StringAlignment.Near;
          break;
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.MiddleRight:
          _sf.LineAlignment = StringAlignment.Center;
          break;
        case ContentAlignment.BottomLeft:
        case ContentAlignment.BottomCenter:
        case ContentAlignment.BottomRight:
          _sf.LineAlignment = StringAlignment.Far;
          break;
      }
    }
    #endregion

    #region 出力メソッド
    internal void Paint(Graphics g, DateTime d, Brush br) {
      if (!Visible)
        return;
      // A format containing the era pattern ggyy is formatted with the ja-JP culture and the
      // Japanese calendar so that era names and years come out. Other formats use the current
      // culture.
      if (frmt.Contains("ggyy")) {
        CultureInfo culture = new CultureInfo("ja-JP", true);
        culture.DateTimeFormat.Calendar = new System.Globalization.JapaneseCalendar();
        g.DrawString(d.ToString(frmt, culture), _fnt, br, Rct, sf);
      } else {
        g.DrawString(d.ToString(frmt), _fnt, br, Rct, sf);
      }
    }
    internal void Paint(Graphics g, string m, Brush br) {
      if (!Visible)
        return;
      // A null or empty message draws nothing.
      if (string.IsNullOrEmpty(m))
        return;
      g.DrawString(m, _fnt, br, Rct, sf);
    }
    internal void Paint(Graphics g, TimeSpan ts, Brush br) {
      if (!Visible)
        return;

      // A zero or negative span draws nothing.
      if (ts.TotalSeconds > 0)
        g.DrawString(ToStr(ts), _fnt, br, Rct, sf);
    }
    /// <summary>
    /// Builds [days.]hh:mm:ss and adds days only when positive. One day, 2 h, 3 min and 4 s gives
    /// "1.02:03:04", and 45 s gives "00:00:45".
    /// </summary>
    static string ToStr(TimeSpan ts) {
      string str = (ts.Days > 0 ? ts.Days.ToString() + "." : "");
      str += (ts.Hours > 0 ? ts.Hours.ToString("00") + ":" : "00:");
      str += (ts.Minutes > 0 ? ts.Minutes.ToString("00") + ":" : "00:");
      str += (ts.Seconds > 0 ? ts.Seconds.ToString("00") : "00");
      return str;
    }
    internal void Paint(Graphics g, Bitmap b) {
      if (!Visible)
        return;
      g.DrawImage(b, Rct);
    }
    internal void Paint(Graphics g, ref ImageList im) {
      if (!Visible)
        return;
      // Each image gets a cell the size of Rct, moving right by Rct.Width. With Rct (4, 3, 16, 16)
      // and three images, cells start at x 4, 20 and 36.
      Rectangle re = Rct;
      foreach (Image b in im.Images) {
        g.DrawImage(b, re);
        re.Offset(Rct.Width, 0);
      }
    }
    #endregion

    internal VPart Copy() {
      // MemberwiseClone copies the value fields, including the disposed flag. Disposing either
      // part afterwards leaves the other's drawing objects intact.
      VPart v = (VPart)this.MemberwiseClone();
      // The copy gets its own Font and StringFormat. _sf must not be null here.
      v._fnt = (Font)this._fnt.Clone();
      v._sf = (StringFormat)this._sf.Clone();
      return v;
    }

    private bool disposed;
    /// <summary>
    /// Releases the font and StringFormat only on the first call.
    /// </summary>
    private void Dispose(bool disposing) {
      if (!this.disposed) {
        if (disposing) {
          if (_fnt != null) _fnt.Dispose();
          if (_sf != null) _sf.Dispose();
        }
      }
      this.disposed = true;
    }
    public void Dispose() {
      Dispose(true);
    }
  }
}
