/*
 * Picks, verifies and unpacks the per-scale icon resources: for a display scale it chooses a .resx
 * file (the 96, 120 or 144 set) in the folder lps, checks it and a derived .icl file against fixed
 * SHA-256 digests, and rebuilds the .icl from the .resx when its digest differs. The public SetUp
 * taking the config is the entry point; it sets lps and ia, which every path built here needs, and
 * then settles rps and icnps. The bitmap getters read lazily from rps and cache what they read, so
 * each step that can change rps ends in LstClear to drop those caches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace c7
{
    /// <summary>
    /// All members are static and the constructor is private, so the class is never instantiated.
    /// </summary>
    class RscCtrlr : RscNativeMethods
    {
        /// <summary>
        /// Expected lowercase hex SHA-256 digests, one for the resource file and one for the icon
        /// file of each of the three scales; each is compared as an exact string with the output of
        /// SHa.
        /// </summary>
        const string ha96rsc = @"1b81a6e1a89a6f00a4b0651538d26c410033e2732094e9f27d1da8668841a716";
        const string ha96icl = @"5a18b5c1195cc8fc56596d4c14741203870051f6d3084a30a6cb27fafa587a89";
        const string ha120rsc = @"a872b1d7ea370c9dbe569a91d57d482228c7c7d88a7115e029122fb4cd9037eb";
        const string ha120icl = @"77ea42a9fad6a37a4a0553ad03d8d570383d1f14b28ad3b2974b0e0513069b91";
        const string ha144rsc = @"703b32b167f39e44ea201de6a32fb1ce955b2173131ce541e66de9be570391d0";
        const string ha144icl = @"4551232407d30d0a02b8978bf984dc58c3162dec28144d0f5f87e2871315650f";

        /// <summary>
        /// Serves both as the file name prefix of every .resx and .icl here and as the key prefix
        /// Makec7rsc looks for inside the .resx.
        /// </summary>
        internal static string rvr = "c71130rsc";
        /// <summary>
        /// lps is the resource folder, rps the .resx in use, and ia the optional icon number
        /// appended to .icl names; lps and ia are set only by the public SetUp.
        /// </summary>
        static string lps, rps, ia;
        internal static string icnps { get; private set; }
        /// <summary>
        /// Set true only by the private SetUp; the path that applies a new scale through Seticn
        /// leaves it unchanged.
        /// </summary>
        internal static bool Actv = false;
        RscCtrlr() { }

        /// <summary>
        /// Maps a scale factor to a download address: 1.25 (125 after scaling) and 1.5 (150) have
        /// one each, and every other scale gives null. The cast truncates, so 1.249 becomes 124 and
        /// falls to null.
        /// </summary>
        internal static string rscur(float dpi)
        {
            switch ((int)(dpi * 100))
            {
                case 125:
                    return @"http://downloads.example/DesktopModules/DwnLic/LicDwnhlpr.aspx?dwn=73";
                case 150:
                    return @"http://downloads.example/DesktopModules/DwnLic/LicDwnhlpr.aspx?dwn=74";
                default:
                    return null;
            }
        }

        /// <summary>
        /// An unchanged saved scale goes straight to the private SetUp. A new scale whose .resx is
        /// already valid is saved and only its icon is checked, unless dpifix pins the saved scale.
        /// A new scale above 1 without a valid .resx offers the download dialog; scale 1 or below
        /// is saved and set up directly. The remaining cases, including dpifix, end by setting up
        /// c.dpi as it stands after any dialog.
        /// </summary>
        internal static void SetUp(float dpi, ref cnf c)
        {
            lps = c.Lps;
            ia = c.JmpIcn > 0 ? c.JmpIcn.ToString() : "";
            if (c.dpi == dpi)
            { SetUp(dpi); return; }
            // Chkdpi also points rps and icnps at this scale's files, which Seticn relies on
            // below.
            if (Chkdpi(dpi))
            {
                if (!c.dpifix)
                {
                    c.dpi = dpi;
                    c.save();
                    Seticn(dpi);
                    return;
                }
            }
            else if (!c.dpifix)
                if (dpi > 1)
                {
                    using (dpiFrm f = new dpiFrm(ref c, dpi, rscur(dpi)))
                    {
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            c.save();
                            msgbx.ishow("最適サイズのアイコンが適用されました。\r\nc7を起動します。", "最適リソースの適用完了");
                        }
                    }
                }
                else
                {
                    c.dpi = dpi;
                    c.save();
                    SetUp(dpi); return;
                }
            // Reached when dpifix is set, or after the dialog whatever its result.
            dpi = c.dpi;
            SetUp(dpi);
        }

        /// <summary>
        /// Settles rps and icnps: 125 and 150 use their .resx only when it exists and matches its
        /// digest; otherwise the code falls back to the 96 set, writing it from the embedded copy
        /// when missing or altered. For example, scale 1.5 with a corrupted 144 file ends up on the
        /// 96 files.
        /// </summary>
        static void SetUp(float dpi)
        {
            Actv = true;
            switch ((int)(dpi * 100))
            {
                case 125:
                    rps = Path.Combine(lps, rvr + "120.resx");
                    if (Rsc120(rps))
                    {
                        iclNxtChk(rvr + "120");
                        // An icon file whose digest differs is regenerated from the .resx now in
                        // rps.
                        if (!icl120(icnps))
                        { Makec7rsc(); }
                        // rps may have changed, so bitmaps cached from an earlier .resx are
                        // dropped.
                        LstClear();
                        return;
                    }
                    break;
                case 150:
                    rps = Path.Combine(lps, rvr + "144.resx");
                    if (Rsc144(rps))
                    {
                        iclNxtChk(rvr + "144");
                        if (!icl144(icnps))
                        { Makec7rsc(); }
                        LstClear();
                        return;
                    }
                    break;
            }
            rps = Path.Combine(lps, rvr + "96.resx");
            if (!Rsc96(rps))
                File.WriteAllText(rps, Properties.Resources.c71130rsc96, Encoding.UTF8);
            iclNxtChk(rvr + "96");
            if (!icl96(icnps))
            { Makec7rsc(); }
            LstClear();
        }

        /// <summary>
        /// Only re-checks the icon file at icnps and regenerates it, using rps and icnps as Chkdpi
        /// left them; it touches no caches.
        /// </summary>
        static void Seticn(float dpi)
        {
            switch ((int)(dpi * 100))
            {
                case 125:
                    if (!icl120(icnps))
                    { Makec7rsc(); return; }
                    break;
                case 150:
                    if (!icl144(icnps))
                    { Makec7rsc(); return; }
                    break;
                default:
                    if (!icl96(icnps))
                    { Makec7rsc(); }
                    break;
            }
        }

        /// <summary>
        /// Reports whether this scale's .resx is present and valid, and as a side effect points rps
        /// and icnps at that scale's files even when it is not.
        /// </summary>
        static bool Chkdpi(float dpi)
        {
            switch ((int)(dpi * 100))
            {
                case 125:
                    rps = Path.Combine(lps, rvr + "120.resx");
                    iclNxtChk(rvr + "120");
                    return Rsc120(rps);
                case 150:
                    rps = Path.Combine(lps, rvr + "144.resx");
                    iclNxtChk(rvr + "144");
                    return Rsc144(rps);
                default:
                    rps = Path.Combine(lps, rvr + "96.resx");
                    iclNxtChk(rvr + "96");
                    return Rsc96(rps);
            }
        }

        /// <summary>
        /// The same check as Chkdpi, but rps and icnps are left alone, so it can be called without
        /// changing the active resources.
        /// </summary>
        internal static bool ChkdpiRsc(float dpi)
        {
            switch ((int)(dpi * 100))
            {
                case 125:
                    string s_120 = Path.Combine(lps, rvr + "120.resx");
                    return Rsc120(s_120);
                case 150:
                    string s_144 = Path.Combine(lps, rvr + "144.resx");
                    return Rsc144(s_144);
                default:
                    string s_96 = Path.Combine(lps, rvr + "96.resx");
                    return Rsc96(s_96);
            }
        }

        /// <summary>
        /// Points icnps at fn + ia + ".icl"; e.g. fn "c71130rsc120" with ia "3" gives
        /// "c71130rsc1203.icl". When that file is missing and ia is set, other .icl files with the
        /// same stem are examined: a single one is renamed to the expected name, several are all
        /// deleted so the icon check later fails and Makec7rsc rebuilds it, and none leaves things
        /// as they are.
        /// </summary>
        static void iclNxtChk(string fn)
        {
            icnps = Path.Combine(lps, fn + ia + ".icl");
            if (File.Exists(icnps) || string.IsNullOrEmpty(ia))
                return;
            var ica = Directory.GetFiles(lps, fn + "*.icl");
            if (ica.Length == 0)
                return;
            if (ica.Length == 1)
            { File.Move(ica[0], icnps); return; }
            foreach (string s in ica)
                File.Delete(s);
        }

        /// <summary>
        /// Writes the first .resx entry whose key starts with rvr to icnps as raw bytes, so that
        /// entry's value must be a byte array. If no key matches, nothing is written and the icon
        /// file stays as it was.
        /// </summary>
        static void Makec7rsc()
        {
            using (ResXResourceReader rrr = new ResXResourceReader(rps))
            {
                foreach (System.Collections.DictionaryEntry d in rrr)
                {
                    if (d.Key.ToString().StartsWith(rvr))
                    {
                        File.WriteAllBytes(icnps, (byte[])d.Value);
                        return;
                    }
                }
            }
        }

        #region sha
        /// <summary>
        /// Each of these checks returns false for a missing file and otherwise compares the file's
        /// SHA-256 hex with its matching constant; the six differ only in that constant.
        /// </summary>
        internal static bool Rsc96(string ps)
        {
            if (!File.Exists(ps))
                return false;
            return ha96rsc == SHa(ps);
        }
        internal static bool icl96(string ps)
        {
            if (!File.Exists(ps))
                return false;
            return ha96icl == SHa(ps);
        }
        internal static bool Rsc120(string ps)
        {
            if (!File.Exists(ps))
                return false;
            return ha120rsc == SHa(ps);
        }
        internal static bool icl120(string ps)
        {
            if (!File.Exists(ps))
                return false;
            return ha120icl == SHa(ps);
        }
        internal static bool Rsc144(string ps)
        {
            if (!File.Exists(ps))
                return false;
            return ha144rsc == SHa(ps);
        }
        internal static bool icl144(string ps)
        {
            if (!File.Exists(ps))
                return false;
            return ha144icl == SHa(ps);
        }

        /// <summary>
        /// Opens the file read-only and returns its SHA-256 as lowercase hex; a file that cannot be
        /// opened throws here.
        /// </summary>
        internal static string SHa(string ps)
        {
            using (FileStream fs = new FileStream(ps, FileMode.Open, FileAccess.Read))
            { return ToString(GetSHA(fs)); }
        }

        internal static byte[] GetSHA(FileStream ps)
        {
            using (SHA256CryptoServiceProvider sha = new SHA256CryptoServiceProvider())
            { return sha.ComputeHash(ps); }
        }

        /// <summary>
        /// Two lowercase hex digits per byte, with a leading zero for bytes under 16: 0x0A gives
        /// "0a" and 0xFF gives "ff", so a 32-byte hash gives 64 characters, the length of the
        /// digest constants.
        /// </summary>
        public static string ToString(byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                if (b < 16)
                { sb.Append('0'); }
                sb.Append(Convert.ToString(b, 16));
            }
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Forces the 96 set whatever the scale, restoring the embedded .resx if it is missing or
        /// altered.
        /// </summary>
        internal static void SetRsc96()
        {
            rps = Path.Combine(lps, rvr + "96.resx");
            if (!Rsc96(rps))
                File.WriteAllText(rps, Properties.Resources.c71130rsc96, Encoding.UTF8);
            iclNxtChk(rvr + "96");
            if (!icl96(icnps))
            { Makec7rsc(); }
            LstClear();
        }

        /// <summary>
        /// Installs a candidate 120 .resx from ps, returning false if ps fails its digest. A valid
        /// candidate replaces the installed file only when that one is missing or invalid;
        /// otherwise ps stays where it is. Deleting a nonexistent file does not throw, so the
        /// delete before the move also works on a first install.
        /// </summary>
        internal static bool SetRsc120(string ps)
        {
            if (!Rsc120(ps))
                return false;
            rps = Path.Combine(lps, rvr + "120.resx");
            if (!Rsc120(rps))
            {
                File.Delete(rps);
                File.Move(ps, rps);
            }
            iclNxtChk(rvr + "120");
            if (!icl120(icnps))
            { Makec7rsc(); }
            LstClear();
            return true;
        }

        /// <summary>
        /// Same steps as SetRsc120, for the 144 set.
        /// </summary>
        internal static bool SetRsc144(string ps)
        {
            if (!Rsc144(ps))
                return false;
            rps = Path.Combine(lps, rvr + "144.resx");
            if (!Rsc144(rps))
            {
                File.Delete(rps);
                File.Move(ps, rps);
            }
            iclNxtChk(rvr + "144");
            if (!icl144(icnps))
            { Makec7rsc(); }
            LstClear();
            return true;
        }

        /// <summary>
        /// Empties and drops the three bitmap caches so the next getter call rebuilds them from the
        /// current rps.
        /// </summary>
        static void LstClear()
        {
            if (abmps != null)
            {
                abmps.Clear();
                abmps = null;
            }
            if (rscs != null)
            {
                rscs.Clear();
                rscs = null;
            }
            if (llrsc != null)
            {
                llrsc.Clear();
                llrsc = null;
            }
        }

        static Dictionary<string, Bitmap> abmps;
        /// <summary>
        /// Built once from rps, mapping resource file names to short action keys, e.g. "apr.png" is
        /// stored as "tsk". The "http" entry reuses "tsk" when Gethttp returns "http" itself or
        /// GetIcon finds no icon for the returned name; if the .resx has no "apr.png", those
        /// lookups throw KeyNotFoundException.
        /// </summary>
        static Dictionary<string, Bitmap> GetActnBmp
        {
            get
            {
                if (abmps != null)
                    return abmps;
                abmps = new Dictionary<string, Bitmap>();
                using (ResXResourceReader rxrr = new ResXResourceReader(rps))
                {
                    foreach (System.Collections.DictionaryEntry d in rxrr)
                    {
                        switch (d.Key.ToString())
                        {
                            case "snd.png":
                                abmps.Add("snd", (Bitmap)d.Value);
                                break;
                            case "apr.png":
                                abmps.Add("tsk", (Bitmap)d.Value);
                                break;
                            case "shdn.png":
                                abmps.Add("sdn", (Bitmap)d.Value);
                                break;
                            case "lof.png":
                                abmps.Add("lof", (Bitmap)d.Value);
                                break;
                            case "rbt.png":
                                abmps.Add("rbt", (Bitmap)d.Value);
                                break;
                            case "slp.png":
                                abmps.Add("slp", (Bitmap)d.Value);
                                break;
                            case "mof.png":
                                abmps.Add("mof", (Bitmap)d.Value);
                                break;
                            case "wol.png":
                                abmps.Add("wol", (Bitmap)d.Value);
                                break;
                            case "cmd.png":
                                abmps.Add("cmd", (Bitmap)d.Value);
                                break;
                        }
                    }
                }
                string http = Gethttp();
                if (http.Equals("http"))
                    abmps.Add("http", abmps["tsk"]);
                else
                {
                    Bitmap b = GetIcon(http);
                    if (b == null)
                        abmps.Add("http", abmps["tsk"]);
                    else
                        abmps.Add("http", b);
                }
                return abmps;
            }
        }

        /// <summary>
        /// The key "http" becomes "tsk" or the name Gethttp returns; keys not in the cache are
        /// passed to GetIcn, and a file the shell has no icon for gets "tsk", as "http" does.
        /// </summary>
        internal static Bitmap GetABmp(string ky)
        {
            if (ky == "http")
            {
                string http = Gethttp();
                if (http.Equals(ky))
                    ky = "tsk";
                else
                    ky = http;
            }
            // After its first call GetActnBmp returns the cached dictionary, so these lookups do
            // not reread the .resx.
            if (GetActnBmp.ContainsKey(ky))
                return GetActnBmp[ky];
            // Results of GetIcn are not cached, so an unknown key is looked up again on each call.
            return GetIcn(ky) ?? GetActnBmp["tsk"];
        }

        /// <summary>
        /// Returns a new bitmap the caller owns: the action picture for ky with an alarm or timer
        /// badge in its top-left corner.
        /// </summary>
        internal static Bitmap MkIcon(bool alm, string ky)
        { return MkIcon(alm, GetABmp(ky)); }

        /// <summary>
        /// The badge is the first resource whose key starts with "alr" or "tmr".
        /// </summary>
        static Bitmap MkIcon(bool alm, Bitmap img)
        { return MkIcon(img, GetBmp(alm ? "alr" : "tmr")); }

        /// <summary>
        /// Draws r over a copy of b in a square 10 units wide scaled by MainFrm.dpi, e.g. 15 by 15
        /// pixels at 1.5. The clone is returned because bmp is disposed when the using block ends.
        /// </summary>
        static Bitmap MkIcon(Bitmap b, Bitmap r)
        {
            using (Bitmap bmp = new Bitmap(b))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.DrawImage(r, 0f, 0f, 10f * MainFrm.dpi, 10f * MainFrm.dpi);
                    g.Save();
                }
                return (Bitmap)bmp.Clone();
            }
        }

        /// <summary>
        /// Marks a copy of b1 with a black square inside a white outline: at scale 1 the outline
        /// spans 6 to 16 pixels and the fill 7 to 15, one pixel inside it on each side.
        /// </summary>
        internal static Bitmap MkPico(Bitmap b1)
        {
            using (Bitmap bmp = new Bitmap(b1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.DrawRectangle(Pens.White, 6f * MainFrm.dpi, 6f * MainFrm.dpi, 10f * MainFrm.dpi, 10f * MainFrm.dpi);
                    g.FillRectangle(Brushes.Black, 7f * MainFrm.dpi, 7f * MainFrm.dpi, 8f * MainFrm.dpi, 8f * MainFrm.dpi);
                    g.Save();
                }
                return (Bitmap)bmp.Clone();
            }
        }

        /// <summary>
        /// The intermediate badged bitmap is disposed once the marked copy exists.
        /// </summary>
        internal static Bitmap MkPico(bool alm, string ky)
        { using (Bitmap b = MkIcon(alm, ky)) return MkPico(b); }

        internal static Bitmap GetIcn(string ps)
        { return GetIcon(ps); }

        /// <summary>
        /// Converts an icon handle to a bitmap and destroys the handle in finally, even if
        /// conversion throws, so h must not be used afterwards. An Icon made by FromHandle does not
        /// free the handle on disposal, hence the explicit DestroyIcon.
        /// </summary>
        internal static Bitmap ItoB(IntPtr h)
        {
            try
            {
                using (Icon icn = Icon.FromHandle(h))
                {
                    return icn.ToBitmap();
                }
            }
            finally
            {
                if (h != IntPtr.Zero)
                    DestroyIcon(h);
            }
        }

        /// <summary>
        /// Frees only the native handle; the Icon object itself is not disposed here.
        /// </summary>
        internal static void DestIcon(Icon icn)
        {
            if (icn != null && icn.Handle != IntPtr.Zero)
            { DestroyIcon(icn.Handle); }
        }

        /// <summary>
        /// Finds the resource whose key starts with pn + ".png", e.g. "alr" matches "alr.png".
        /// </summary>
        internal static Bitmap GetTmItm(string pn)
        {
            return GetBmp(pn + ".png");
        }

        static Dictionary<string, Bitmap> rscs;
        static List<Bitmap> llrsc;
        /// <summary>
        /// Built once from rps: each Bitmap entry goes into the dictionary under its own key,
        /// except keys starting with "ll_", which are appended to llrsc in reading order after the
        /// application icon at index 0.
        /// </summary>
        internal static Dictionary<string, Bitmap> RscDic()
        {
            if (rscs != null)
                return rscs;
            rscs = new Dictionary<string, Bitmap>();
            llrsc = new List<Bitmap>();
            llrsc.Add(Properties.Resources.icn.ToBitmap());
            using (ResXResourceReader rxrr = new ResXResourceReader(rps))
            {
                foreach (System.Collections.DictionaryEntry d in rxrr)
                {
                    if (d.Value.GetType() == typeof(Bitmap))
                    {
                        if (!d.Key.ToString().StartsWith("ll_"))
                        { rscs.Add((string)d.Key, (Bitmap)d.Value); }
                        else
                        { llrsc.Add((Bitmap)d.Value); }
                    }
                }
            }
            return rscs;
        }

        /// <summary>
        /// Both collections are filled together by RscDic, so calling it here ensures llrsc is
        /// built.
        /// </summary>
        internal static List<Bitmap> LLRscDic
        {
            get
            {
                if (rscs == null)
                    RscDic();
                return llrsc;
            }
        }

        /// <summary>
        /// Linear scan by prefix; when several keys share the prefix, whichever the dictionary
        /// enumerates first is returned, and null means no key matched.
        /// </summary>
        internal static Bitmap GetBmp(string itm)
        {
            foreach (var pr in RscDic())
            {
                if (pr.Key.StartsWith(itm))
                    return pr.Value;
            }
            return null;
        }

    }
}
