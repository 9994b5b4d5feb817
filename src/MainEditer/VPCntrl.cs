/*
 * Provides the editor-canvas controls for display parts and the property-grid adapters that edit
 * them. VPCntrl is a UserControl wrapping a VPart: its setters write font, date format, bounds,
 * text alignment and visibility into that VPart and then raise Changed. Mouse dragging and the
 * arrow keys move or resize a part through the same Rctngle setter. A part paints either its
 * Bitmap or its formatted text, and can also paint itself onto another Graphics at its stored
 * position. EVPC and ETmb forward property-grid edits to one VPCntrl, and EMain forwards them to
 * the MdiFrm main window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using c7.Properties;

namespace c7.MainEditer
{
	/* パーツの単体を表現する */

	class VPCntrl : UserControl
	{
		#region プロパティ

		/// <summary>パーツのタイトル名</summary>
		internal string Title { get; set; }

		/// <summary>パーツが選択されているとTrue</summary>
		internal bool Selected
		{
			get { return slct; }
			set
			{
				slct = value;

				// Setting false only clears the flag. A true value also takes focus if needed and
				// raises SelectChanged with null event args.
				if (value == true)
				{
					if (!Focused)
						Focus();

					SelectChanged(this, null);
				}
			}
		}

		/// <summary>フォントを指定する</summary>
		public override Font Font
		{
			get { return vp.Font; }
			set
			{
				if (vp.Font == value)
					return;

				vp.Font = value;

				// Changed is invoked without a null check here and in the other setters, so a
				// handler must be attached before any property is set after construction.
				Changed(this, null);
			}
		}

		/// <summary>フォントを指定する(親からの指定専用)</summary>
		internal string FontNm
		{
			set
			{
				// Only the family name is replaced; the current point size and style are kept.
				// Changed is raised here even when the name already matches, so a real name change
				// raises it twice, once from the Font setter and once below.
				if (this.Font.Name != value)
					this.Font = new Font(value, this.Font.SizeInPoints, this.Font.Style);

				Changed(this, null);
			}
		}

		/// <summary>パーツで書く文字列を指定する</summary>
		public override string Text
		{
			get
			{
				// A year above 1 marks a part built with a DateTime, since default(DateTime) has
				// year 1. Such parts recompute their text from n and Frmt on every read instead of
				// returning the stored Text.
				if (n.Year > 1)
				{
					// A format containing "ggyy" is formatted with the Japanese era calendar, so
					// "gg" yields the era name and "yy" the year within that era.
					if (Frmt.Contains("ggyy"))
					{
						CultureInfo ci = new CultureInfo("ja-JP", true);
						ci.DateTimeFormat.Calendar = new JapaneseCalendar();

						return n.ToString(Frmt, ci);
					}
					else
						return n.ToString(Frmt);
				}
				else
					return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>日時を表現するパーツで日時の書式を指定する</summary>
		internal string Frmt
		{
			get { return vp.frmt; }
			set
			{
				if (vp.frmt == value)
					return;

				// For date parts the new format is tried once on n; if formatting throws, an error
				// message is shown and the old format stays. Parts without a date accept any
				// string unchecked.
				if (n.Year > 1)
				{
					try
					{
						string tmp = n.ToString(value);
					}
					catch (Exception ex)
					{
						msgbx.ueshow("書式が日付型に変換できませんでした。修正願います。", "書式変更", ex);
						return;
					}
				}

				vp.frmt = value;

				Changed(this, null);
			}
		}

		/// <summary>パーツのサイズと配置</summary>
		internal Rectangle Rctngle
		{
			get { return vp.Rct; }
			set
			{
				// The comparison is with the control's Bounds, so assigning an unchanged rectangle
				// raises no Changed event.
				if (this.Bounds == value)
					return;

				this.Bounds = value;
				vp.Rct = value;

				// rct keeps the same size at the local origin and is where painting happens; for
				// example a value of (50, 20, 100, 30) gives rct (0, 0, 100, 30).
				rct = new Rectangle(0, 0, value.Width, value.Height);

				Changed(this, null);
			}
		}

		/// <summary>パーツ内の文章の表示位置を指定する</summary>
		internal ContentAlignment TxtCA
		{
			get { return vp.TxtCA; }
			set
			{
				// There is no equality check here, so every assignment raises Changed.
				vp.TxtCA = value;

				Changed(this, null);
			}
		}

		/// <summary>このパーツを表示する場合はTrueにする</summary>
		internal Boolean VVisible
		{
			get { return vp.Visible; }
			set
			{
				if (vp.Visible == value)
					return;

				vp.Visible = value;
				// Hidden parts stay on the canvas but are drawn in light grey instead of lemon
				// chiffon.
				ForeColor = value ? Color.LemonChiffon : Color.LightGray;

				Changed(this, null);
			}
		}
		#endregion

		/// <summary>
		/// vp holds the backing data that the properties read and write; n is the part's date and
		/// stays at default for text or bitmap parts.
		/// </summary>
		private VPart vp;
		private DateTime n;

		/// <summary>
		/// rct is the client rectangle at (0, 0) used for painting, sp the point inside the control
		/// where a left-button drag began, bmp an optional image drawn instead of text, and slct
		/// the selection flag read by Me_Paint.
		/// </summary>
		private Rectangle rct;
		private Point sp;
		private Bitmap bmp;
		private Boolean slct;

		/// <summary>
		/// Changed fires after an edit to the part's data; SelectChanged fires when the part
		/// becomes selected.
		/// </summary>
		internal event EventHandler Changed;
		internal event EventHandler SelectChanged;

		//コンストラクタ
		#region コンストラクタ
		internal VPCntrl(ref VPart v, string t, Color fc)
			: this(ref v, t)
		{
			this.Text = t;
			this.ForeColor = fc;
		}
		internal VPCntrl(ref VPart v, string t, Bitmap b)
			: this(ref v, t)
		{
			bmp = b;
		}
		internal VPCntrl(ref VPart v, string t, DateTime nt)
			: this(ref v, t)
		{
			n = nt;

			Text = n.ToString(vp.frmt);
		}
		/// <summary>
		/// Every other overload chains here first, so init runs before the overload body sets Text,
		/// ForeColor, bmp or n.
		/// </summary>
		internal VPCntrl(ref VPart v, string t)
		{
			vp = v;
			Title = t;

			init();
		}
		#endregion

		/// <summary>初期化(デフォルト情報付与)</summary>
		private void init()
		{
			// The format string doubles as the initial text, which the colour overload then
			// replaces with its own string.
			Text = vp.frmt;
			// Bounds is assigned directly rather than through Rctngle, so construction raises no
			// Changed event while no handler can be attached yet.
			this.Bounds = vp.Rct;
			this.BackColor = System.Drawing.Color.Transparent;

			rct = new Rectangle(0, 0, vp.Rct.Width, vp.Rct.Height);

			ForeColor = vp.Visible ? Color.LemonChiffon : Color.LightGray;

			this.MouseEnter += new EventHandler(Me_MouseEnter);
			this.MouseLeave += new EventHandler(Me_MouseLeave);
			this.MouseDown += new MouseEventHandler(Me_MouseDwn);
			this.MouseMove += new MouseEventHandler(Me_MouseMov);
			this.PreviewKeyDown += new PreviewKeyDownEventHandler(ME_PreKeyDwn);

			this.Paint += new PaintEventHandler(Me_Paint);
		}

		private void Me_MouseEnter(object s, EventArgs e)
		{
			// Hovering tints the part translucent green (alpha 120) and brings it in front of
			// overlapping parts; leaving restores transparency.
			this.BackColor = System.Drawing.Color.FromArgb(120, Color.LightGreen);

			this.BringToFront();
		}
		private void Me_MouseLeave(object s, EventArgs e)
		{
			this.BackColor = Color.Transparent;
		}
		private void Me_MouseDwn(object s, MouseEventArgs e)
		{
			// Any mouse button selects the part, but only the left button records the grab point
			// for dragging.
			Selected = true;
			Refresh();

			if (e.Button != MouseButtons.Left)
				return;

			sp = e.Location;
		}
		private void Me_MouseMov(object s, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			// e is in control coordinates and the control moves with the mouse, so sp stays the
			// grab point: grabbed at (10, 5) and now at (13, 5), the part moves 3 pixels right and
			// none down.
			if (e.X == sp.X & e.Y == sp.Y)
				return;

			Rectangle t = Rctngle;
			t.Offset(e.X == sp.X ? 0 : e.X - sp.X, e.Y == sp.Y ? 0 : e.Y - sp.Y);

			Rctngle = t;
			Refresh();

			// After the refresh a tan frame is drawn straight onto the control as drag feedback;
			// it is not part of Me_Paint and vanishes on the next repaint.
			using (Graphics g = this.CreateGraphics())
			{
				using (Pen n = new Pen(Color.Tan, 2))
				{
					g.DrawRectangle(n, rct);
				}
			}
		}
		private void ME_PreKeyDwn(object s, PreviewKeyDownEventArgs e)
		{
			Rectangle r = Rctngle;

			// With Ctrl held, arrows resize by one pixel: Up and Left shrink the height and width,
			// Down and Right grow them. Without Ctrl they move the part one pixel. Other keys
			// change nothing.
			if (e.Control)
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						r.Height--;
						Rctngle = r;
						// Marking the arrow as an input key keeps it from moving focus to another
						// control. Changed fires twice per key, once from the Rctngle setter with
						// null args and once here with the key args.
						e.IsInputKey = true;
						Changed(s, e);
						break;

					case Keys.Down:
						r.Height++;
						Rctngle = r;
						e.IsInputKey = true;
						Changed(s, e);
						break;

					case Keys.Left:
						r.Width--;
						Rctngle = r;
						e.IsInputKey = true;
						Changed(s, e);
						break;

					case Keys.Right:
						r.Width++;
						Rctngle = r;
						e.IsInputKey = true;
						Changed(s, e);
						break;
				}
			}
			else
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						r.Offset(0, -1);
						Rctngle = r;
						e.IsInputKey = true;
						Changed(s, e);
						break;

					case Keys.Down:
						r.Offset(0, 1);
						Rctngle = r;
						e.IsInputKey = true;
						Changed(s, e);
						break;

					case Keys.Left:
						r.Offset(-1, 0);
						Rctngle = r;
						e.IsInputKey = true;
						Changed(s, e);
						break;

					case Keys.Right:
						r.Offset(1, 0);
						Rctngle = r;
						e.IsInputKey = true;
						Changed(s, e);
						break;
				}
			}
		}
		private void Me_Paint(object s, PaintEventArgs e)
		{
			// A bitmap part draws only its image scaled into rct; other parts draw their text laid
			// out by vp.sf.
			if (bmp == null)
			{
				e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

				using (SolidBrush sb = new SolidBrush(ForeColor))
				{
					e.Graphics.DrawString(Text, Font, sb, rct, vp.sf);
				}
			}
			else
			{
				e.Graphics.DrawImage(bmp, rct);
			}

			// The selection frame is magenta while the part has focus and grey when it is selected
			// without focus.
			if (slct)
			{
				using (Pen p = new Pen(Focused ? Color.Magenta : Color.Gray, 2))
				{
					e.Graphics.DrawRectangle(p, rct);
				}
			}
		}

		/// <summary>
		/// Draws into a caller-supplied Graphics at vp.Rct, the part's position in its container,
		/// instead of at the local origin, and leaves out the selection frame.
		/// </summary>
		internal void Me_Paint(Graphics g)
		{
			if (bmp == null)
			{
				g.TextRenderingHint = TextRenderingHint.AntiAlias;

				using (SolidBrush sb = new SolidBrush(ForeColor))
				{
					g.DrawString(Text, Font, sb, vp.Rct, vp.sf);
				}
			}
			else
			{
				g.DrawImage(bmp, vp.Rct);
			}
		}
	}

	/* パーティ単体のプロパティ編集クラス */

	class EVPC
	{
		/// <summary>
		/// EVPC exposes one part to a property grid with display names and categories; each setter
		/// forwards to the VPCntrl and repaints it, so the control's own Changed event still fires.
		/// </summary>
		private VPCntrl vp;

		// プロパティ
		#region プロパティ(フォント、パーツサイズ、表示／非表示、日時書式)

		/// <summary>パーツのフォントを編集する</summary>
		[DisplayName("フォント")]
		[Description("フォントを選択します")]
		[Category("内容")]
		public Font Font
		{
			get { return vp.Font; }
			set
			{
				vp.Font = value;
				vp.Refresh();
			}
		}/* Font */

		/// <summary>パーツの配置</summary>
		[Description("大きさと位置を指定します。\nX(左からの距離)Y(上からの距離)Width(幅)Height(高さ)")]
		[DisplayName("サイズと配置")]
		[Category("外観")]
		public Rectangle Rct
		{
			get { return vp.Rctngle; }
			set
			{
				vp.Rctngle = value;
				vp.Refresh();
			}
		}/* Rect */

		/// <summary>パーツの表示・非表示</summary>
		[Category("外観")]
		[Description("このパーツを表示しない場合 false を指定します。")]
		[DisplayName("表示")]
		public Boolean Visible
		{
			get { return vp.VVisible; }
			set
			{
				vp.VVisible = value;
				vp.Refresh();
			}
		}/* Visible */

		/// <summary>パーツの日時書式</summary>
		[Category("内容")]
		[Description("このパーツが日時を表現する場合は、表示方法を調整できます。\ny(年)M(月)d(日)ddd(曜)H(時)m(分)")]
		[DisplayName("書式")]
		public string frmt
		{
			get { return vp.Frmt; }
			set
			{
				vp.Frmt = value;
				vp.Refresh();
			}
		}/* frmt */

		/// <summary>文字列が表示される位置の指定</summary>
		[Category("内容")]
		[Description("指定した範囲内でどこに文字を配置するか指定します。")]
		[DisplayName("文字の配置")]
		public ContentAlignment TxtCA
		{
			get { return vp.TxtCA; }
			set
			{
				vp.TxtCA = value;
				vp.Refresh();
			}
		}/* TxtCA */

		// 抽出・その他
		#region ToString + 選択状態 + 照合

		/// <summary>プロパティ ウィンドウに表示用の文字列を返す</summary>
		/// <returns></returns>
		public override string ToString()
		{
			return vp.Title;
		}

		internal bool Selected
		{
			get { return vp.Selected; }
			set
			{
				vp.Selected = value;
				vp.Refresh();
			}
		}

		internal EVPC(ref VPCntrl v) { vp = v; }

		/// <summary>指定したオブジェクトが同じかどうかを調べる</summary>
		/// <param name="s"></param>
		/// <returns></returns>
		internal bool Mach(object s)
		{
			// Matching is by object identity with the wrapped control, not by title.
			return object.ReferenceEquals(s, vp);
		}

		#endregion
		#endregion

	}

	/* メイン画面のプロパティ編集クラス */

	class EMain
	{
		/// <summary>
		/// EMain exposes the main window to the property grid and forwards each value to the
		/// MdiFrm.
		/// </summary>
		private MdiFrm m;

		#region プロパティ

		/// <summary>メイン画面に適用するフォント</summary>
		[Category("共通(規定値)")]
		[Description("ここで指定したフォントは一度すべてのパーツに適用されます。その後個別に再指定してください。")]
		[DisplayName("フォント")]
		public Font Font
		{
			get { return m.Font; }
			set
			{
				// Every part receives the new family name first, and only then is the window font
				// set, so per-part fonts must be set again afterwards.
				m.SetAllFont(value.Name);
				m.Font = value;
			}
		}/* Font */

		/// <summary>メイン画面の大きさ(Width)と高さ(Height)</summary>
		[Description("メイン画面の画像を表示する領域のサイズを指定します。Width(幅)とHeight(高さ)を指定してください。")]
		[DisplayName("サイズ")]
		[Category("外観")]
		public Size Size
		{
			get { return m.ClientSize; }
			set { m.ClientSize = value; m.SizeEnd(); }
		}/* size */

		/// <summary>メイン画面の日時書式</summary>
		[DisplayName("書式")]
		[Category("内容")]
		[Description("タイトルバーに日時を表示する場合のフォーマットを調整できます。\ny(年)M(月)d(日)ddd(曜)H(時)m(分)")]
		public String frmt
		{
			get { return m.frmt; }
			set { m.frmt = value; }
		}/* frmt */

		/// <summary>境界線</summary>
		[Category("外観")]
		[DisplayName("境界線")]
		[Description("メイン画面の枠を表示する場合はTrueを指定します。")]
		public Boolean border
		{
			get { return m.border; }
			set { m.border = value; }
		}/* border */

		/// <summary>メイン画面の画像の表示方法</summary>
		[Description("背景画像の表示方法を選択します。")]
		[Category("内容")]
		[DisplayName("画像表示方法")]
		public ISMode ism
		{
			get { return m.ism; }
			set { m.ism = value; }
		}/* ism */

		/// <summary>表示する画像</summary>
		[Description("編集時の参考のために画像を指定します。(ここで指定された画像は適用されません。)")]
		[Category("デザイン専用です")]
		[DisplayName("イメージ")]
		public Image img
		{
			get { return m.VImage; }
			set { m.VImage = value; }
		}/* img */
		#endregion

		// 抽出・その他

		#region ToString + 選択状態

		public EMain(MdiFrm f) { m = f; }

		/// <summary>プロパティ ウィンドウに表示用の文字列を返す</summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "メイン画面";
		}

		internal bool Selected
		{
			get { return m.Selected; }
			set { m.Selected = value; }
		}
		#endregion

	}

	/* タスクバー関係のプロパティ編集クラス */

	class ETmb
	{
		/// <summary>
		/// ETmb edits the area of one control used as the taskbar thumbnail region; unlike EVPC,
		/// its Rct setter does not repaint the control.
		/// </summary>
		private VPCntrl vp;

		[DisplayName("表示領域")]
		[Description("タスクバーサムネイルに表示する領域を指定します。")]
		public Rectangle Rct
		{
			get { return vp.Rctngle; }
			set { vp.Rctngle = value; }
		}

		// 抽出・その他
		#region ToString + 選択状態 + 照合

		internal ETmb(ref VPCntrl v) { vp = v; }

		/// <summary>指定したオブジェクトが同じかどうかを調べる</summary>
		/// <param name="s"></param>
		/// <returns></returns>
		internal bool Mach(object s)
		{
			return object.ReferenceEquals(s, vp);
		}

		/// <summary>プロパティ ウィンドウに表示用の文字列を返す</summary>
		/// <returns></returns>
		public override string ToString()
		{
			return vp.Title;
		}

		internal bool Selected
		{
			get { return vp.Selected; }
			set
			{
				vp.Selected = value;
				vp.Refresh();
			}
		}
		#endregion
	}
}
