/*
 * Shows a live preview of one layout (m) as a form with a VPCntrl for each display part, and keeps
 * the property combo pr.cb in step with which parts are visible. rload rebuilds the parts and
 * connects their Changed and SelectChanged events to O_Changed and OnSelect. Every change sets
 * Mdf, records the dpi and is passed on through SelectChanged. Thumbnail mode paints the visible
 * parts into the background, hides them and records their titles in tbf, so tHide and a resize can
 * restore or repaint them. vload must run first, because rload uses pr.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace c7.MainEditer {
	internal class MdiFrm : Form {
		internal bool Mdf { get; set; }
		/// <summary>
		/// Setting false does nothing; only a true value moves focus.
		/// </summary>
		internal bool Selected {
			get { return Focused; }
			set { if (value && !Focused) Focus(); }
		}
		internal Image VImage {
			get { return vi; }
			set { vi = value; SetBgi(m.MkBgi(vi)); }
		}
		/// <summary>
		/// Every background is made for this form alone, so the one it replaces is disposed.
		/// </summary>
		void SetBgi(Image im) { BackgroundImage?.Dispose(); BackgroundImage = im; }
		internal ISMode ism {
			get { return m.ism; }
			// An unchanged value returns early, so no background is rebuilt and no change is
			// reported.
			set { if (m.ism == value) return; m.ism = value;
				SetBgi(m.MkBgi(vi)); O_Changed(this, null);
			}
		}
		internal string frmt {
			get { return m.Main.frmt; }
			// The caption previews the fixed sample time n in the new format; an invalid format
			// makes DateTime.ToString throw FormatException.
			set { m.Main.frmt = value; Text = n.ToString(m.Main.frmt); O_Changed(this, null); }
		}
		internal bool border {
			get { return m.Border; }
			set { m.Border = value; FormBorderStyle =
				(value) ? FormBorderStyle.Sizable : FormBorderStyle.None; O_Changed(this, null);
			}
		}
		/// <summary>
		/// Adding and removing are lock-free. Each loop reads the current delegate, combines or
		/// removes, and swaps it in only if no other thread changed it meanwhile, retrying
		/// otherwise.
		/// </summary>
		internal event EventHandler SelectChanged {
			add { EventHandler h = de;
				EventHandler a;
				do { a = h; EventHandler v = (EventHandler)Delegate.Combine(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref de, v, a);
				} while (h != a); }
			remove { EventHandler h = de;
				EventHandler r;
				do { r = h; EventHandler v = (EventHandler)Delegate.Remove(r, value);
					h = System.Threading.Interlocked.CompareExchange(ref de, v, r);
				} while (h != r); }
		}
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// All of these are created together in rload and disposed together in ItmClear.
		/// </summary>
		private VPCntrl tv, dv, yv, mv, wv, cv, iv, lv, icn, Licn, tmbv;
		/// <summary>
		/// A fixed sample time, so date and time previews do not follow the clock.
		/// </summary>
		private DateTime n;
		private MdiPrp pr;
		private MainEdit m;
		private Image vi;
		private EventHandler de;
		/// <summary>
		/// Created once, so every part gets the same delegate instances.
		/// </summary>
		private EventHandler CHndlr;
		private EventHandler SHndlr;
		/// <summary>
		/// Titles of the parts painted into the thumbnail; null or empty means thumbnail mode is
		/// off.
		/// </summary>
		private List<string> tbf;
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new Size(200, 99);
			this.ControlBox = false;
			this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MdiFrm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "c7";
			this.ResizeEnd += new EventHandler(MdiFrm_ResizeEnd);
			this.Click += new EventHandler(this.MdiFrm_Click);
			this.ResumeLayout(false);
		}
		public MdiFrm() {
			InitializeComponent();
			CHndlr = new EventHandler(O_Changed);
			SHndlr = new EventHandler(OnSelect);
			n = new DateTime(2020, 12, 28, 23, 45, 0);
		}
		internal void SetAllFont(string fn) {
			if (Font.Name == fn) return; tv.FontNm = fn; dv.FontNm = fn; wv.FontNm = fn; mv.FontNm = fn;
			yv.FontNm = fn; cv.FontNm = fn; lv.FontNm = fn; iv.FontNm = fn; 
		}
		internal void vload(ref MainEdit me, ref MdiPrp p) { pr = p; rload(ref me); }
		/// <summary>
		/// Mdf is saved and restored, so the rebuild itself leaves the modified flag as it was.
		/// </summary>
		internal void rload(ref MainEdit me) { bool x = Mdf; SuspendLayout();
			vi = Properties.Resources.bgi_g; ItmClear(); m = me;
			Font = m.Main.Font; Text = n.ToString(m.Main.frmt); SetClientSizeCore(m.Main.Rct.Width, m.Main.Rct.Height);
			SetBgi(m.MkBgi(vi)); FormBorderStyle = (m.Border) ? FormBorderStyle.Sizable : FormBorderStyle.None;
			// EMain is added first, so it is index 0, which pShow and tShow select.
			pr.cb.Items.Add(new EMain(this));
			tv = new VPCntrl(ref m.Tvp, "時刻", n); dv = new VPCntrl(ref m.Dvp, "日", n);
			wv = new VPCntrl(ref m.Wvp, "曜日", n); mv = new VPCntrl(ref m.Mvp, "月", n);
			yv = new VPCntrl(ref m.Yvp, "年", n); cv = new VPCntrl(ref m.Cvp, "カウンタ");
			lv = new VPCntrl(ref m.LIvp, "活動お知らせ"); iv = new VPCntrl(ref m.Ivp, "通知");
			icn = new VPCntrl(ref m.Icn, "通知アイコン", Properties.Resources.icn.ToBitmap());
			Licn = new VPCntrl(ref m.LIcn, "活動アイコン", Properties.Resources.icn.ToBitmap());
			tmbv = new VPCntrl(ref m.Tmb, "サムネイル表示", Color.Goldenrod);
			pAdd(tv, dv, yv, mv, wv, cv, iv, lv, icn, Licn, tmbv);
			// The info, activity, activity icon and thumbnail parts start hidden.
			pHide(iv, lv, Licn, tmbv);
			pShow(tv, dv, yv, mv, wv, cv, icn);
			ResumeLayout(); Mdf = x;
		}
		/// <summary>
		/// tv is null only before the first rload; all parts are created together, so one check
		/// covers them all.
		/// </summary>
		private void ItmClear() { pr.cb.Items.Clear(); Controls.Clear();
			if (tv != null) { tv.Dispose(); dv.Dispose(); wv.Dispose();
				mv.Dispose(); yv.Dispose(); cv.Dispose(); lv.Dispose(); iv.Dispose(); icn.Dispose(); Licn.Dispose(); tmbv.Dispose();
			}
		}
		private void pAdd(params VPCntrl[] vp) { for (int i = 0; i < vp.Length; i++) { vp[i].Changed += CHndlr;
				vp[i].SelectChanged += SHndlr; Controls.Add(vp[i]);
			}
		}
		internal void LiView(bool vw) {
			if (vw) pShow(lv, Licn);
			else pHide(lv, Licn);
		}
		internal void InfoView(bool vw, bool livw) {
			if (vw) { pHide(tv, dv, yv, mv, wv, cv, icn, lv, Licn); pShow(iv); } // 情報
			else { if (livw) { pHide(iv); pShow(tv, dv, yv, mv, wv, cv, icn, lv, Licn); /* 活動 */ }
				else { pHide(iv, lv, Licn); pShow(tv, dv, yv, mv, wv, cv, icn); /* 活動off */ } }
		}
		/// <summary>
		/// For each control, only its first EVPC entry in the combo is removed; other entry types
		/// are left alone.
		/// </summary>
		private void pHide(params VPCntrl[] vp) {
			for (int i = 0; i < vp.Length; i++) { vp[i].Hide();
				for (int j = 0; j < pr.cb.Items.Count; j++) {
					if (pr.cb.Items[j].GetType() == typeof(EVPC)) {
						EVPC o = (EVPC)pr.cb.Items[j];
						if (o.Mach(vp[i])) {
							pr.cb.Items.RemoveAt(j);
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Adds a combo entry for each control that has none yet, so showing an already visible
		/// item adds no duplicate entry.
		/// </summary>
		private void pShow(params VPCntrl[] vp) {
			for (int i = 0; i < vp.Length; i++) { vp[i].Show(); VPCntrl p = vp[i];
				if (!pr.cb.Items.OfType<EVPC>().Any(o => o.Mach(p))) pr.cb.Items.Add(new EVPC(ref p));
			}
			pr.cb.SelectedIndex = 0;
		}
		internal void TmbView(bool vw) { if (vw) tShow(); else tHide(); }
		/// <summary>
		/// Paints each visible part onto a new background, records its title, then hides the parts
		/// and shows the thumbnail control with its own ETmb entry. Parts are found again by title,
		/// so equal titles would both come back.
		/// </summary>
		private void tShow() { if (tbf == null) tbf = new List<string>(); else tbf.Clear();
			List<VPCntrl> vp = new List<VPCntrl>(); Image im = m.MkBgi(vi);
			using (Graphics g = Graphics.FromImage(im)) { g.SmoothingMode = SmoothingMode.HighQuality;
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				for (int i = 0; i < Controls.Count; i++) {
					Control ct = Controls[i];
					if (ct.GetType() == typeof(VPCntrl) && ct.Visible) {
						VPCntrl v = (VPCntrl)ct;
						tbf.Add(v.Title); vp.Add(v); v.Me_Paint(g);
					}
				}
			}
			SetBgi(im);
			pHide(vp.ToArray());
			tmbv.Show();
			pr.cb.Items.Add(new ETmb(ref tmbv));
			pr.cb.SelectedIndex = 0;
		}
		/// <summary>
		/// Does nothing unless thumbnail mode is on.
		/// </summary>
		private void tHide() { if (tbf == null || tbf.Count == 0) return;
			SetBgi(m.MkBgi(vi));
			List<VPCntrl> vp = new List<VPCntrl>();
			for (int i = 0; i < Controls.Count; i++) {
				if (Controls[i].GetType() == typeof(VPCntrl)) {
					VPCntrl v = (VPCntrl)Controls[i];
					if (tbf.Contains(v.Title)) vp.Add(v);
				}
			}
			pShow(vp.ToArray());
			tbf.Clear(); tmbv.Hide();
			for (int i = 0; i < pr.cb.Items.Count; i++) {
				if (pr.cb.Items[i].GetType() == typeof(ETmb)) pr.cb.Items.RemoveAt(i);
			}
		}
		private void O_Changed(object s, EventArgs e) {
			Mdf = true;
			m.dpi = MainFrm.dpi;
			de(s, e);
		}
		/// <summary>
		/// Keeps the saved location and stores the new client size. In thumbnail mode the recorded
		/// parts are repainted onto a background made at the new size.
		/// </summary>
		private void MdiFrm_ResizeEnd(object s, EventArgs e) {
			m.Main.Rct = new Rectangle(m.Main.Rct.Location, ClientSize);
			Mdf = true;
			m.dpi = MainFrm.dpi;
			OnSelect(s, e);
			if (tbf == null || tbf.Count == 0) { SetBgi(m.MkBgi(vi)); return; }
			Image im = m.MkBgi(vi);
			using (Graphics g = Graphics.FromImage(im)) {
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				for (int i = 0; i < Controls.Count; i++) {
					if (Controls[i].GetType() == typeof(VPCntrl)) {
						VPCntrl v = (VPCntrl)Controls[i];
						if (tbf.Contains(v.Title)) v.Me_Paint(g);
					}
				}
			}
			SetBgi(im);
		}
		/// <summary>
		/// A size set from code ends no user resize, so ResizeEnd is not raised for it; this takes
		/// it through the same handler.
		/// </summary>
		internal void SizeEnd() { MdiFrm_ResizeEnd(this, EventArgs.Empty); }
		private void MdiFrm_Click(object s, EventArgs e) {
			OnSelect(s, e);
		}
		/// <summary>
		/// Deselects every part except the sender, reports the change, then repaints the sender.
		/// When the form itself is clicked, the sender is the form, so all parts are deselected.
		/// </summary>
		private void OnSelect(object s, EventArgs e) {
			for (int i = 0; i < Controls.Count; i++) {
				if (!ReferenceEquals(Controls[i], s) && Controls[i].GetType() == typeof(VPCntrl)) {
					VPCntrl v = (VPCntrl)Controls[i];
					if (v.Selected) { v.Selected = false; v.Refresh(); } }
			}
			de(s, e);
			if (s.GetType() == typeof(VPCntrl)) ((VPCntrl)s).Refresh();
		}
	}
}
