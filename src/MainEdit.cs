/*
 * Holds a clock window's layout as XML-serializable parts and derives new layouts and background
 * bitmaps from it. The Main part's rectangle is a position on screen, while the other parts hold
 * fonts, rectangles, alignments and formats for the clock fields, a countdown, notification and
 * limit icons with messages, and a thumbnail; in the presets these rectangles fall inside the
 * 200x100 window area. DefSet, DefSet2 or DefSet3 fill an instance with a preset multiplied by a
 * display scale. CnvDpi rescales a layout to another scale, and AVSet stretches it over a whole
 * screen; each returns a new instance. MkBgi and Mkmsk render bitmaps sized to Main, and the
 * instance disposes the parts it holds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace c7 {
  /// <summary>
  /// 背景画像の表示方法
  /// </summary>
  public enum ISMode { none, strech, tile, overcut }

  public class MainEdit : IDisposable {
    #region メンバ
    /// <summary>
    /// Its Rct is a screen position and size. CnvDpi and AVSet carry only its frmt and rectangle
    /// over, not its font.
    /// </summary>
    [XmlElement("メイン画面")] public VPart Main;
    /// <summary>
    /// Chooses how MkBgi fits the background image. Every preset sets overcut.
    /// </summary>
    [XmlElement("背景表示方法")] public ISMode ism;

    [XmlElement("時刻パーツ")] public VPart Tvp;
    [XmlElement("日付パーツ")] public VPart Dvp;
    [XmlElement("年パーツ")] public VPart Yvp;
    [XmlElement("月パーツ")] public VPart Mvp;
    [XmlElement("曜日パーツ")] public VPart Wvp;

    [XmlElement("カウントパーツ")] public VPart Cvp;

    [XmlElement("通知アイコン")] public VPart Icn;
    [XmlElement("メッセージパーツ")] public VPart Ivp;

    [XmlElement("臨界アイコン")] public VPart LIcn;
    [XmlElement("臨界メッセージパーツ")] public VPart LIvp;

    [XmlElement("サムネイル表示")] public VPart Tmb;

    [XmlElement("枠表示")] public bool Border { get; set; }
    /// <summary>
    /// The scale the stored rectangles were built for. CnvDpi divides the target scale by it to get
    /// its ratio.
    /// </summary>
    [XmlElement("dpi")] public Single dpi;
    #endregion

    #region 初期値設定
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor. All parts stay null until a DefSet
    /// method, deserialization or an object initializer fills them, and Copy, CnvDpi, AVSet and the
    /// bitmap methods dereference them.
    /// </summary>
    public MainEdit() {
    }

    /// <summary>
    /// First preset: large time and day at the top, a year, month and weekday row below, and a
    /// small right-aligned countdown along the top edge. Every rectangle goes through DpiRct with
    /// the same scale, which is also stored in dpi.
    /// </summary>
    internal void DefSet(Single di) {
      this.dpi = di;
      string fnt = "メイリオ";
      Border = true;
      ism = ISMode.overcut;

      Main = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(200, 100, 200, 100, di), ContentAlignment.TopLeft, "HH:mm M月d日(ddd) yyyy年");

      Tvp = new VPart(fnt, 26f, FontStyle.Bold, DpiRct(2, 29, 123, 46, di), ContentAlignment.BottomLeft, "HH:mm");
      Dvp = new VPart(fnt, 32f, FontStyle.Bold, DpiRct(122, 21, 83, 54, di), ContentAlignment.BottomCenter, "dd");
      Yvp = new VPart(fnt, 13f, FontStyle.Bold, DpiRct(9, 77, 60, 23, di), ContentAlignment.MiddleCenter, "yyyy");
      Mvp = new VPart(fnt, 13f, FontStyle.Bold, DpiRct(71, 77, 50, 23, di), ContentAlignment.MiddleCenter, "M月");
      Wvp = new VPart(fnt, 13f, FontStyle.Bold, DpiRct(122, 77, 83, 23, di), ContentAlignment.MiddleCenter, "ddd曜");

      Cvp = new VPart("Meiryo UI", 11f, FontStyle.Bold, DpiRct(87, 0, 110, 17, di), ContentAlignment.TopRight, "00:00:00");

      // Rectangle-only parts hold images. That constructor gives them an empty format and the
      // default font.
      Icn = new VPart(DpiRct(4, 3, 16, 16, di));
      Ivp = new VPart("Meiryo UI", 18f, FontStyle.Bold, DpiRct(0, 0, 200, 100, di), ContentAlignment.MiddleCenter, "アクション時の\nメッセージ");
      LIcn = new VPart(DpiRct(4, 3, 32, 32, di));
      LIvp = new VPart(fnt, 13f, FontStyle.Bold, DpiRct(40, 14, 160, 20, di), ContentAlignment.MiddleLeft, "限界お知らせです");

      Tmb = new VPart(DpiRct(0, 0, 200, 100, di));
    }
    /// <summary>
    /// Second preset: all date fields share one 9.75pt row near the bottom, and a 20.25pt countdown
    /// fills the middle. The limit icon and message move down to y 42 and 53.
    /// </summary>
    internal void DefSet2(Single di) {
      this.dpi = di;
      string fnt = "メイリオ";
      Border = true;
      ism = ISMode.overcut;

      Main = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(200, 100, 200, 100, di), ContentAlignment.TopLeft, "HH:mm M月d日(ddd) yyyy年");

      Tvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(138, 80, 60, 17, di), ContentAlignment.BottomRight, "HH:mm");
      Dvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(82, 80, 26, 17, di), ContentAlignment.BottomCenter, "dd日");
      Yvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(3, 80, 44, 17, di), ContentAlignment.BottomLeft, "yyyy");
      Mvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(43, 80, 39, 17, di), ContentAlignment.BottomCenter, "M月");
      Wvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(110, 80, 34, 17, di), ContentAlignment.BottomCenter, "(ddd)");

      Cvp = new VPart("Meiryo UI", 20.25f, FontStyle.Bold, DpiRct(3, 18, 197, 35, di), ContentAlignment.MiddleRight, "00:00:00");

      Icn = new VPart(DpiRct(4, 3, 16, 16, di));
      Ivp = new VPart("Meiryo UI", 18f, FontStyle.Bold, DpiRct(0, 0, 200, 100, di), ContentAlignment.MiddleCenter, "アクション時の\nメッセージ");
      LIcn = new VPart(DpiRct(4, 42, 32, 32, di));
      LIvp = new VPart(fnt, 13f, FontStyle.Bold, DpiRct(39, 53, 160, 20, di), ContentAlignment.MiddleCenter, "限界お知らせです");

      Tmb = new VPart(DpiRct(0, 0, 200, 100, di));
    }
    /// <summary>
    /// Third preset: the same bottom row as DefSet2, a small countdown at the top right, and the
    /// action message aligned to the bottom.
    /// </summary>
    internal void DefSet3(Single di) {
      this.dpi = di;
      string fnt = "メイリオ";
      Border = true;
      ism = ISMode.overcut;

      Main = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(200, 100, 200, 100, di), ContentAlignment.TopLeft, "HH:mm M月d日(ddd) yyyy年");

      Tvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(138, 80, 60, 17, di), ContentAlignment.BottomRight, "HH:mm");
      Dvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(82, 80, 26, 17, di), ContentAlignment.BottomCenter, "dd日");
      Yvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(3, 80, 44, 17, di), ContentAlignment.BottomLeft, "yyyy");
      Mvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(43, 80, 39, 17, di), ContentAlignment.BottomCenter, "M月");
      Wvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(110, 80, 34, 17, di), ContentAlignment.BottomCenter, "(ddd)");

      Cvp = new VPart(fnt, 9.75f, FontStyle.Bold, DpiRct(130, 3, 70, 17, di), ContentAlignment.TopRight, "00:00:00");

      Icn = new VPart(DpiRct(4, 3, 16, 16, di));
      Ivp = new VPart("Meiryo UI", 18f, FontStyle.Bold, DpiRct(0, 0, 200, 100, di), ContentAlignment.BottomCenter, "アクション時の\nメッセージ");
      LIcn = new VPart(DpiRct(4, 42, 32, 32, di));
      LIvp = new VPart(fnt, 13f, FontStyle.Bold, DpiRct(39, 53, 160, 20, di), ContentAlignment.MiddleCenter, "限界お知らせです");

      Tmb = new VPart(DpiRct(0, 0, 200, 100, di));
    }

    /// <summary>
    /// Rounds each scaled value up on its own. With di 1.25, (2, 29, 123, 46) gives 2.5, 36.25,
    /// 153.75 and 57.5, which become (3, 37, 154, 58).
    /// </summary>
    static Rectangle DpiRct(int x, int y, int w, int h, Single di) {
      return new Rectangle((int)Math.Ceiling(x * di), (int)Math.Ceiling(y * di),
      (int)Math.Ceiling(w * di), (int)Math.Ceiling(h * di));
    }
    #endregion

    #region dpi_変換
    /// <summary>
    /// At the same scale this returns a deep copy. Otherwise every size is multiplied by xz = di /
    /// dpi; for example, going from 1.0 to 1.5 gives xz 1.5.
    /// </summary>
    internal MainEdit CnvDpi(Single di) {
      if (dpi == di)
        return this.Copy();

      Single xz = di / dpi;
      MainEdit me = new MainEdit();
      me.dpi = di;

      // Main keeps its screen position and only its size scales. It is then pushed back if it
      // would cross a screen edge.
      Rectangle mr = Main.Rct;

      Rectangle to = new Rectangle(mr.X, mr.Y,
          (int)Math.Ceiling(mr.Width * xz),
          (int)Math.Ceiling(mr.Height * xz));
      // Only the first screen whose working area fully holds the old rectangle and touches the new
      // one is used. If no screen matches, the position is left unchanged. Example: mr (1700, 0,
      // 200, 100) on a 1920-wide area becomes 300x150 with right edge 2000, so X moves to 1700 -
      // 100 = 1600 and the right edge stays at 1900.
      foreach (Screen sc in Screen.AllScreens) {
        Rectangle wa = sc.WorkingArea;
        if (wa.Contains(mr) && wa.IntersectsWith(to)) {
          if (wa.Right < to.Right) {
            to.X = mr.X - (to.Width - mr.Width);
          }
          if (wa.Bottom < to.Bottom) {
            to.Y = to.Y - (to.Height - mr.Height);
          }
          break;
        }
      }
      // The rectangle constructor gives Main the default font.
      me.Main = new VPart(to);

      me.ism = this.ism;
      me.Border = this.Border;
      me.Main.frmt = this.Main.frmt;

      // A fixed sample time is formatted with each part's format only to measure text. This lets
      // the scaled date parts grow to at least the size of that text.
      DateTime dt = new DateTime(2012, 3, 30, 23, 45, 00);
      me.Tvp = new VPart(Tvp, xz, dt.ToString(Tvp.frmt));
      me.Dvp = new VPart(Dvp, xz, dt.ToString(Dvp.frmt));
      me.Yvp = new VPart(Yvp, xz, dt.ToString(Yvp.frmt));
      me.Mvp = new VPart(Mvp, xz, dt.ToString(Mvp.frmt));
      me.Wvp = new VPart(Wvp, xz, dt.ToString(Wvp.frmt));

      me.Cvp = new VPart(Cvp, xz);

      me.Icn = new VPart(Icn, xz);
      me.LIcn = new VPart(LIcn, xz);
      me.Ivp = new VPart(Ivp, xz);
      me.LIvp = new VPart(LIvp, xz);

      me.Tmb = new VPart(Tmb, xz);

      return me;
    }
    #endregion

    #region アクティブ画面size対応
    /// <summary>
    /// Takes the bounds of a screen that contains Main's top-left corner. Without a break, the last
    /// matching screen wins. When no screen matches, the method returns null.
    /// </summary>
    internal MainEdit AVSet() {
      Rectangle inr = Rectangle.Empty;
      foreach (Screen sc in Screen.AllScreens) {
        Rectangle bo = sc.Bounds;
        Rectangle mr = Main.Rct;
        if (bo.Contains(mr.Location)) {
          inr = sc.Bounds;
        }
      }
      if (inr.IsEmpty)
        return null;


      // Separate horizontal and vertical ratios stretch the layout to fill the screen. A 200x100
      // window on 1920x1080 gives 9.6 and 10.8, and the two-ratio VPart constructor scales fonts
      // by the horizontal ratio only, so 26pt becomes 249.6pt.
      Single xz = (Single)inr.Width / (Single)this.Main.Rct.Width;
      Single yz = (Single)inr.Height / (Single)this.Main.Rct.Height;
      MainEdit me = new MainEdit();
      me.ism = this.ism;
      // The result has no border and covers the whole screen bounds.
      me.Border = false;
      me.Main = new VPart(inr);
      me.Main.frmt = this.Main.frmt;

      DateTime dt = new DateTime(2012, 3, 30, 23, 45, 00);
      me.Tvp = new VPart(Tvp, xz, yz, dt.ToString(Tvp.frmt));
      me.Dvp = new VPart(Dvp, xz, yz, dt.ToString(Dvp.frmt));
      me.Yvp = new VPart(Yvp, xz, yz, dt.ToString(Yvp.frmt));
      me.Mvp = new VPart(Mvp, xz, yz, dt.ToString(Mvp.frmt));
      me.Wvp = new VPart(Wvp, xz, yz, dt.ToString(Wvp.frmt));

      me.Cvp = new VPart(Cvp, xz, yz);

      me.Icn = new VPart(Icn, xz, yz);

      me.LIcn = new VPart(LIcn, xz, yz);
      me.Ivp = new VPart(Ivp, xz, yz);
      me.LIvp = new VPart(LIvp, xz, yz);

      me.Tmb = new VPart(Tmb, xz, yz);

      return me;
    }
    #endregion

    /// <summary>
    /// Builds a deep copy through VPart.Copy. Every part must be non-null, or the call on it
    /// throws.
    /// </summary>
    internal MainEdit Copy() {
      return new MainEdit() {
        dpi = this.dpi,
        Main = this.Main.Copy(),
        ism = this.ism,
        Border = this.Border,
        Tvp = this.Tvp.Copy(),
        Dvp = this.Dvp.Copy(),
        Yvp = this.Yvp.Copy(),
        Mvp = this.Mvp.Copy(),
        Wvp = this.Wvp.Copy(),
        Cvp = this.Cvp.Copy(),
        Icn = this.Icn.Copy(),
        Ivp = this.Ivp.Copy(),
        LIcn = this.LIcn.Copy(),
        LIvp = this.LIvp.Copy(),
        Tmb = this.Tmb.Copy(),
      };
    }

    /// <summary>
    /// Tiles b at its own pixel size from the top-left corner across a Main-sized bitmap, and tiles
    /// that run past the edge are clipped. For 200x100 with a 64x64 image, columns start at 0, 64,
    /// 128 and 192, and rows start at 0 and 64. The caller owns the returned bitmap.
    /// </summary>
    internal Bitmap Mkmsk(Image b) {
      Bitmap b1 = new Bitmap(Main.Rct.Width, Main.Rct.Height);
      RectangleF to = new RectangleF(0, 0, b.Width, b.Height);

      using (Graphics g = Graphics.FromImage(b1)) {
        for (to.Y = 0; to.Y < Main.Rct.Height; to.Y += to.Height) {
          for (to.X = 0; to.X < Main.Rct.Width; to.X += to.Width)
            g.DrawImage(b, to);
        }
      }
      return b1;
    }
    /// <summary>
    /// The resource image is disposed once it has been drawn into the new bitmap, which does not
    /// depend on it.
    /// </summary>
    internal Bitmap MkBgi() {
      using (Bitmap b = Properties.Resources.bgi_b)
        return MkBgi(b);
    }
    internal Bitmap MkBgi(Image b) {
      Bitmap b3 = new Bitmap(Main.Rct.Width, Main.Rct.Height);
      RectangleF to = new RectangleF(0, 0, b.Width, b.Height);
      RectangleF mr = new RectangleF(0, 0, Main.Rct.Width, Main.Rct.Height);

      using (Graphics g = Graphics.FromImage(b3)) {
        switch (ism) {
          // Drawn once at the origin. Any area the image does not reach stays blank.
          case ISMode.none:
            g.DrawImage(b, 0, 0);
            break;
          case ISMode.strech:
            g.DrawImage(b, mr, to, GraphicsUnit.Pixel);
            break;
          case ISMode.tile:
            for (to.Y = 0; to.Y < Main.Rct.Height; to.Y += to.Height) {
              for (to.X = 0; to.X < Main.Rct.Width; to.X += to.Width)
                g.DrawImage(b, to);
            }
            break;
          // Handles overcut and any other value. The source is cropped around its centre to the
          // window's aspect ratio, then stretched, so the window is filled without distortion and
          // the image edges are cut off.
          default:
            to = GetOCRct(mr, to);
            g.DrawImage(b, mr, to, GraphicsUnit.Pixel);
            break;
        }
      }
      return b3;
    }

    /// <summary>
    /// Compares the aspect ratios of the display area m and the image b. Example: m 200x100 (ratio
    /// 2) and b 400x400 (ratio 1) take the full width and a height of 400 / 2 = 200 starting at y
    /// 100. For m 100x200, a width of 200 starting at x 100 is taken instead.
    /// </summary>
    internal static RectangleF GetOCRct(RectangleF m, RectangleF b) {
      Single dispr = (Single)(m.Width / m.Height);
      Single bppr = (Single)(b.Width / b.Height);
      if (dispr == bppr) {
        return b;
      } else if (dispr > bppr) {
        Single shi = (Single)(b.Width / dispr);
        return new RectangleF(0, (Single)((b.Height - shi) / 2), b.Width - 1, shi);
      } else {
        Single shi = (Single)(b.Height * dispr);
        return new RectangleF((Single)((b.Width - shi) / 2), 0, shi, b.Height - 1);
      }
    }

    private bool disposed;
    /// <summary>
    /// Disposes each non-null part only on the first call, and later calls do nothing.
    /// </summary>
    private void Dispose(bool disposing) {
      if (!this.disposed) {
        if (disposing) {
          if(Main != null) Main.Dispose();
          if(Tvp != null) Tvp.Dispose();
          if(Dvp != null) Dvp.Dispose();
          if(Yvp != null) Yvp.Dispose();
          if(Mvp != null) Mvp.Dispose();
          if(Wvp != null) Wvp.Dispose();
          if(Cvp != null) Cvp.Dispose();
          if(Icn != null) Icn.Dispose();
          if(Ivp != null) Ivp.Dispose();
          if(LIcn != null) LIcn.Dispose();
          if(LIvp != null) LIvp.Dispose();
          if(Tmb != null) Tmb.Dispose();
        }
      }
      this.disposed = true;
    }
    public void Dispose() {
      Dispose(true);
    }
  }
}
