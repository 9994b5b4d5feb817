/*
 * Keeps a daily activity window (a start and an end time) and a list of timed notices, saved as
 * XML in a given folder. init loads the saved settings or falls back to defaults, then fixes
 * today's start, builds the image list and turns each LLIcn rule into a Linfo with an absolute due
 * time. A caller then polls GetLLI with the current time to get the notice due in that minute.
 * CnfWrk rebuilds images and notices after the settings change, then saves. Linfo.Sid indexes
 * Imgs, so Imgs must be built before the notices.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
namespace c7 {
	/// <summary>
	/// 開始時刻の決め方
	/// </summary>
	public enum RmtMode { Eday, Lock, boot, Tday }
	/// <summary>
	/// お知らせの時刻の決め方
	/// </summary>
	public enum LLht { pr, spn, time }
	/// <summary>
	/// One class serves as both the saved record and the runtime state. Only public members are
	/// written by XmlSerializer, so fps, Imgs, Lms and disposed are never saved.
	/// </summary>
	public class LifeLimit : IDisposable {
		[XmlElement("有効")]
		public bool Actv { get; set; }
		[XmlElement("開始日時")]
		public DateTime Dstrt { get; set; }
		[XmlElement("終了日時")]
		public DateTime Dend { get; set; }
		[XmlElement("終了モード")]
		public bool LMode { get; set; }
		[XmlElement("臨界時間数")]
		public int LHour { get; set; }
		[XmlElement("臨界時間")]
		public DateTime LTime { get; set; }
		[XmlElement("臨界モード")]
		public RmtMode RmtMD { get; set; }
		[XmlElement("開始時刻")]
		public DateTime RStrt { get; set; }
		/// <summary>
		/// Hours of slack on each side of RStrt, read only by the default (Eday) branch of
		/// SetDstrt.
		/// </summary>
		[XmlElement("開始誤差時間")]
		public int RmtAj { get; set; }
		[XmlElement("時間外マスク")]
		public bool msk { get; set; }
		[XmlElement("花柄")]
		public bool flwr { get; set; }
		[XmlElement("臨界アイコン")]
		public Collection<LLIcn> Ls;
		[XmlElement("アイコンパス")]
		public string ips { get; set; }
		/// <summary>
		/// Set only by the path constructor. The parameterless one is for XmlSerializer and leaves
		/// this null, so init and save need an instance made with a path.
		/// </summary>
		string fps;
		/// <summary>
		/// Built-in bitmaps come first, then those read from ips, then images SetLms appends for
		/// single notices.
		/// </summary>
		List<Bitmap> Imgs;
		List<Linfo> Lms;
		bool disposed;
		public LifeLimit() { }
		public LifeLimit(string lps) : this() { fps = Path.Combine(lps, "c7_LLimt.xml"); }
		public void init() {
			// A missing file or unreadable XML falls back to defaults, and the defaults are
			// written out at once.
			if (!vload()) DefSet();
			BootWrk();
		}
		/// <summary>
		/// Only the time of day of the DateTime values is read later. Defaults: start 9:00, end 10
		/// hours after start, Lock mode, two hours of slack.
		/// </summary>
		void DefSet() {
			Actv = true;
			Ls = new Collection<LLIcn>(GetDefLLinfo());
			RStrt = new DateTime(2010, 1, 1, 9, 0, 0);
			LMode = true;
			LTime = new DateTime(2010, 1, 1, 20, 0, 0);
			LHour = 10;
			RmtMD = RmtMode.Lock;
			RmtAj = 2;
			save();
		}
		internal bool vload() {
			if (!File.Exists(fps)) return false;
			XmlSerializer s = new XmlSerializer(typeof(LifeLimit));
			using (FileStream f = new FileStream(fps, FileMode.Open)) {
				try {
					// Deserializing makes a separate instance, so its values are copied onto this
					// one to keep fps and the runtime lists. Any deserializing error returns
					// false.
					LifeLimit l = (LifeLimit)s.Deserialize(f);
					Actv = l.Actv; Dstrt = l.Dstrt; Dend = l.Dend; LMode = l.LMode; LHour = l.LHour; LTime = l.LTime;
					RmtMD = l.RmtMD; RStrt = l.RStrt; RmtAj = l.RmtAj; flwr = l.flwr; msk = l.msk; Ls = l.Ls; ips = l.ips;
					return true;
				} catch { return false; }
			}
		}
		internal IntPtr GetHIcn(int Sid) { return Imgs[Sid].GetHicon(); }
		internal Bitmap GetBmp(int Sid) { return Imgs[Sid]; }
		internal void vsave() { save(); }
		void save() { XmlSerializer s = new XmlSerializer(typeof(LifeLimit));
			try {
				// FileMode.Create replaces the whole file. Any error is swallowed, so a failed
				// write leaves the settings unsaved without notice.
				using (FileStream f = new FileStream(fps, FileMode.Create)) s.Serialize(f, this);
			} catch { }
		}
		/// <summary>
		/// The start must be set before the notices, whose times derive from Dstrt. Icons must come
		/// before notices because SetLms appends to Imgs.
		/// </summary>
		void BootWrk() { SetDstrt(); SetIcons(); SetLms(); }
		/// <summary>
		/// Dend is recomputed from the current end settings, but Dstrt is kept.
		/// </summary>
		internal void CnfWrk() { SetIcons(); SetLms(); SetDend(); save(); }
		/// <summary>
		/// Lock resets the start to today at RStrt's time. boot uses the current time on every
		/// call. Tday sets it on the first call of a new day. Eday clamps that first call into
		/// RStrt±RmtAj. Example with 9:00 and 2: 8:30 stays 8:30, 6:00 becomes 7:00, 13:00 becomes
		/// 11:00.
		/// </summary>
		void SetDstrt() { DateTime n = DateTime.Now;
			if (Actv) {
				switch (RmtMD) {
					case RmtMode.Lock: { DateTime s = n.Date + RStrt.TimeOfDay;
							if (Dstrt != s) { Dstrt = s; SetDend(); save(); } return; }
					case RmtMode.boot: Dstrt = n; SetDend(); save(); return;
					case RmtMode.Tday: if (Dstrt.Date != n.Date) { Dstrt = n; SetDend(); save(); } return;
					default:
						if (Dstrt.Date != n.Date) { DateTime c = n.Date + RStrt.TimeOfDay;
							DateTime f = c.AddHours(-RmtAj); DateTime t = c.AddHours(RmtAj);
							if (f <= n && n <= t) { Dstrt = n; SetDend(); save(); }
							else if (f >= n) { Dstrt = f; SetDend(); save(); }
							else if (n >= t) { Dstrt = t; SetDend(); save(); }
						} return;
				}
			}
			// When not active, the start simply follows the current time and Dend is left as it
			// was.
			Dstrt = n; save();
		}
		void SetDend() {
			// Example: start 9:00 with LHour 10 gives 19:00.
			if (LMode) Dend = Dstrt.AddHours(LHour);
			else Dend = Dstrt.Date + LTime.TimeOfDay;
		}
		/// <summary>
		/// Each rebuild frees the previous file images before reloading built-ins and the ips file.
		/// </summary>
		void SetIcons() { if (Imgs == null) Imgs = new List<Bitmap>(); else FreeImgs();
			SetDefImgs(ref Imgs); Getbmps(ips, ref Imgs);
		}
		/// <summary>
		/// The built-in images are shared and stay; the ones read from files are disposed.
		/// </summary>
		void FreeImgs() { foreach (Bitmap b in Imgs) if (!RscCtrlr.LLRscDic.Contains(b)) b.Dispose(); Imgs.Clear(); }
		internal static void SetDefImgs(ref List<Bitmap> ims) { ims.AddRange(RscCtrlr.LLRscDic.ToArray()); }
		/// <summary>
		/// For .icl files, the first call with index -1 and null arrays returns the icon count, and
		/// the second extracts that many large icons. Icons are added only if all were extracted,
		/// yet true is still returned. Other existing files load as a single image. False means no
		/// file or an .icl with no icons.
		/// </summary>
		internal static bool Getbmps(string ps, ref List<Bitmap> lst) { if (!File.Exists(ps)) return false;
			if (Path.GetExtension(ps) == ".icl") { int i;
				if ((i = LLNativeMethods.ExtractIconEx(ps, -1, null, null, 0)) > 0) { IntPtr[] icns = new IntPtr[i];
					if (LLNativeMethods.ExtractIconEx(ps, 0, icns, null, i) == i) {
						foreach (IntPtr icn in icns) lst.Add(RscCtrlr.ItoB(icn));
						Array.Clear(icns, 0, i);
					}
				} else return false;
			} else { lst.Add((Bitmap)Image.FromFile(ps)); } return true;
		}
		static Bitmap dpiCnv(int w, Bitmap b) { return new Bitmap(b, w, w); }
		/// <summary>
		/// Rules whose time has already passed are skipped. A rule with its own image file gets
		/// that image appended to Imgs and uses its index; otherwise IId picks from Imgs. When two
		/// times are equal, a percentage rule pushes the earlier entry one minute later; any other
		/// rule moves itself. Only the first equal entry is adjusted.
		/// </summary>
		void SetLms() { DateTime n = DateTime.Now;
			if (Lms == null) Lms = new List<Linfo>(); else Lms.Clear();
			foreach(LLIcn l in Ls) { DateTime d = (LMode) ? l.SetTime(Dstrt, LHour) : l.SetTime(Dstrt, LTime);
				Linfo li; if (d <= n) continue;
				if (File.Exists(l.ips)) { Imgs.Add((Bitmap)Image.FromFile(l.ips));
					li = new Linfo(d, l.msg, Imgs.Count - 1, l.vShw);
				} else { li = new Linfo(d, l.msg, l.IId, l.vShw); }
				for (int i = 0; i < Lms.Count; i++) { if (li.TMach(Lms[i])) {
						if (l.llht == LLht.pr) Lms[i].AJst1m(); else li.AJst1m(); break;
					}
				} Lms.Add(li);
			}
		}
		/// <summary>
		/// Matches to the minute and returns the first entry due this minute. Passed entries are
		/// dropped and the rest are still checked.
		/// </summary>
		internal Linfo GetLLI(DateTime n) {
			for (int i = 0; i < Lms.Count; i++) { switch (Lms[i].JOT(n)) {
					// The i-- keeps the loop on the element that moved into the removed slot.
					case -1: Lms.RemoveAt(i--); break;
					case 0: return Lms[i];
				}
			} return null;
		}
		/// <summary>
		/// Four notices are fixed to a time of day and five fall at 0, 25, 50, 75 and 100 percent
		/// of the window. The first argument is an index into Imgs.
		/// </summary>
		internal static List<LLIcn> GetDefLLinfo() { return new List<LLIcn> {
				new LLIcn(2, @"おやつたべますか？", new DateTime(2010, 1, 1, 11, 0, 0)),
				new LLIcn(3, @"お昼にしましょう！", new DateTime(2010, 1, 1, 12, 0, 0)),
				new LLIcn(4, @"おやつたべますか？", new DateTime(2010, 1, 1, 15, 0, 0)),
				new LLIcn(8, @"後10分で明日です", new DateTime(2010, 1, 1, 23, 50, 0)),
				new LLIcn(0, @"おはゆうございます。", 0),
				new LLIcn(3, @"１/4 経過 休憩してますか？", 25),
				new LLIcn(5, @"今日も半分終わりです", 50),
				new LLIcn(7, @"ちょっと疲れました。あと３/4です", 75),
				new LLIcn(9, @"今日は限界です。終わりにしませんか？", 100),
			};
		}
		void Dispose(bool disposing) { if (!disposed) { if (disposing) { if (Imgs != null) FreeImgs(); if (Lms != null) Lms.Clear(); if (Ls != null) Ls.Clear(); } } disposed = true; }
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
	}
	/// <summary>
	/// Win32 icon extraction from shell32. With index -1 and null arrays it returns the icon count
	/// instead of extracting.
	/// </summary>
	internal class LLNativeMethods {
		[DllImport("shell32.dll", EntryPoint = "ExtractIconEx", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int ExtractIconEx(string szFileName, int nIconIndex, IntPtr[] phiconLarge,
			IntPtr[] phiconSmall, int nIcons);
		private LLNativeMethods() { }
	}
	/// <summary>
	/// One scheduled notice at an absolute time; only AJst1m changes that time.
	/// </summary>
	class Linfo {
		DateTime jot;
		internal string Msg { get; private set; }
		internal int Sid { get; private set; }
		internal bool vShw { get; private set; }
		internal Linfo(DateTime j, string m, int si, bool shw) { jot = j; Msg = m; Sid = si; vShw = shw; }
		/// <summary>
		/// Compares date, hour and minute: -1 passed, 0 this minute, 1 still ahead.
		/// </summary>
		internal int JOT(DateTime n) {
			if (jot.Date < n.Date) return -1;
			if (jot.Date > n.Date) return 1;
			if (jot.Hour < n.Hour) return -1;
			if (jot.Hour > n.Hour) return 1;
			if (jot.Minute < n.Minute) return -1;
			if (jot.Minute > n.Minute) return 1;
			return 0;
		}
		/// <summary>
		/// Exact equality down to the tick, unlike JOT, which ignores seconds. So 10:00:30 and
		/// 10:00:00 fall due in the same minute but do not match here.
		/// </summary>
		internal bool TMach(Linfo l) { return jot == l.jot; }
		internal void AJst1m() { jot = jot.AddMinutes(1); }
	}
	/// <summary>
	/// One notice rule. llht picks which of pr, spn or jst is used; the other two are ignored.
	/// </summary>
	public class LLIcn : IComparable {
		[XmlElement("経過割合")]
		public int pr { get; set; }
		[XmlIgnore]
		public TimeSpan spn { get; set; }
		/// <summary>
		/// XmlSerializer writes a TimeSpan empty, so spn is stored through this text (e.g. PT1H30M);
		/// an empty element from older files reads as zero.
		/// </summary>
		[XmlElement("経過時間")]
		public string spnX { get { return XmlConvert.ToString(spn); } set { spn = string.IsNullOrEmpty(value) ? TimeSpan.Zero : XmlConvert.ToTimeSpan(value); } }
		[XmlElement("指定時刻")]
		public DateTime jst { get; set; }
		[XmlElement("メッセージ")]
		public string msg { get; set; }
		[XmlElement("アイコンID")]
		public int IId { get; set; }
		[XmlElement("アイコンパス")]
		public string ips { get; set; }
		[XmlElement("経過計算方法")]
		public LLht llht { get; set; }
		[XmlElement("通知")]
		public bool vShw { get; set; }
		public LLIcn() { }
		internal LLIcn(string ps, string m, int p) { IId = -1; ips = ps; msg = m; pr = p; llht = LLht.pr; }
		internal LLIcn(string ps, string m, TimeSpan s) { IId = -1; ips = ps; msg = m; spn = s; llht = LLht.spn; }
		internal LLIcn(string ps, string m, DateTime d) { IId = -1; ips = ps; msg = m; jst = d; llht = LLht.time; }
		internal LLIcn(int ii, string m, int p) { IId = ii; msg = m; pr = p; llht = LLht.pr; }
		internal LLIcn(int ii, string m, TimeSpan s) { IId = ii; msg = m; spn = s; llht = LLht.spn; }
		internal LLIcn(int ii, string m, DateTime d) { IId = ii; msg = m; jst = d; llht = LLht.time; }
		/// <summary>
		/// Example: pr 25 with h 10 gives 10*3600*0.25 = 9000 s, so 2h30m after the start.
		/// </summary>
		internal DateTime SetTime(DateTime s, int h) {
			switch (llht) {
				case LLht.pr: return s.Add(new TimeSpan(0, 0, (int)(h * 60 * 60 * (pr / 100f))));
				case LLht.spn: return s.Add(spn);
				case LLht.time: return s.Date + jst.TimeOfDay;
				default: return default(DateTime);
			}
		}
		internal DateTime SetTime(DateTime s, DateTime e) {
			switch (llht) {
				// The window runs from the start to e's time of day on the start date. Example:
				// start 9:00, e 20:00, pr 50 gives 11h*0.5, so 14:30.
				case LLht.pr: TimeSpan t = s.Date + e.TimeOfDay - s;
					return s.Add(new TimeSpan(0, 0, (int)(t.TotalSeconds * (pr / 100f))));
				case LLht.spn: return s.Add(spn);
				case LLht.time: return s.Date + jst.TimeOfDay;
				default: return default(DateTime);
			}
		}
		/// <summary>
		/// Sorts by mode first, in enum order, then by the mode's own value. A non-LLIcn argument
		/// throws InvalidCastException.
		/// </summary>
		public int CompareTo(object obj) { LLIcn lli = (LLIcn)obj;
			if (llht != lli.llht) return (int)llht - (int)lli.llht;
			switch (llht) {
				case LLht.pr: return pr - lli.pr;
				case LLht.spn: return TimeSpan.Compare(spn, lli.spn);
				case LLht.time: return DateTime.Compare(jst, lli.jst);
				default: return 0;
			}
		}
	}
}
