/*
 * Keeps the static list of themes that the clock cycles through and stores it as XML under the
 * user's local application data folder. SetUp must run first: it records the default theme name
 * and random mode from the config, builds the file path and loads the list, using the built-in
 * defaults when no file exists. Sync later replaces the list with the combo box's items and
 * rewrites the file. GetNx and GetR pick the next theme either in list order or at random, and
 * Vup1110 fills in tray colours that older saved themes lack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace c7
{
    /// <summary>
    /// テーマを保存しておく集合体
    /// </summary>
    internal static class ThemePark
    {
        private static string fps;
        //テーマのリスト
        private static List<Theme> tms;
        //初期テーマ
        private static string deftm;


        //以下ランダム関連用
        private static Random rm;
        private static int rr;

        /// <summary>
        /// 初期化
        /// </summary>
        internal static void SetUp(ref cnf cn)
        {
            // Only the first call does any work; later calls leave the loaded list and settings
            // alone, so changes must go through Sync instead.
            if (tms != null) return;
            deftm = cn.TmName;
            // -1 means no random pick has been made yet, so the first GetR call can accept any
            // index.
            rr = -1;
            if (cn.Rndm)
                rm = new Random();
            else
                rm = null;
            fps = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EvlaRen\\c7\\c7Themes.xml");
            load();
        }

        /// <summary>
        /// デフォルトテーマコレクション
        /// </summary>
        /// <returns></returns>
        internal static List<Theme> GetDefs()
        {
            // A new list is built on every call, so callers may change it freely. Each entry
            // passes only six values, so the constructor copies the text colour into the tray text
            // colour.
            return new List<Theme>()
           {
                new Theme("緑",     "bgi_g","an_g","di_g","LemonChiffon","LimeGreen"),
                new Theme("若葉",     "bgi_e","an_e","di_e","Olive","PaleGreen"),
                new Theme("黄",     "bgi_y","an_y","di_y","Cornsilk","Yellow"),
                new Theme("茶",     "bgi_c","an_c","di_c","LemonChiffon","Peru"),
                new Theme("ピンク",     "bgi_m","an_m","di_m","LemonChiffon","DeepPink"),
                new Theme("赤",     "bgi_r","an_r","di_r","MistyRose","Red"),
                new Theme("紫",     "bgi_p","an_p","di_p","LemonChiffon","MediumPurple"),
                new Theme("藍",     "bgi_n","an_n","di_n","LemonChiffon","MediumBlue"),
                new Theme("青",     "bgi_b","an_b","di_b","AliceBlue","DodgerBlue"),
                new Theme("白",     "bgi_w","an_w","di_w","DimGray","White"),
                new Theme("グレー", "bgi_h","an_h","di_h","DarkRed","Gainsboro"),
                new Theme("黒",     "bgi_k","an_k","di_k","WhiteSmoke","Black"),
            };
        }

        /// <summary>
        /// テーマリストのアップデート
        /// </summary>
        /// <param name="dgi"></param>
        internal static bool Vup1110(bool dgi)
        {
            for (int i = 0; i < tms.Count; i++)
            {
                // A theme saved without a tray text colour takes its main text colour, as the
                // constructor does.
                if (String.IsNullOrEmpty(tms[i].TFcolor)) 
                    tms[i].TFcolor = tms[i].Fcolor;

                if (String.IsNullOrEmpty(tms[i].TBcolor))
                {
                    // The tray background follows whichever face is in use: the digital face name
                    // when dgi is true, else the analog one. For example, Digfl "di_r" with dgi
                    // true gives "Red", while a file path falls to Transparent.
                    string r = (dgi) ? tms[i].Digfl : tms[i].Algfl;
                    switch (r)
                    {
                        case "an_g": case "di_g": tms[i].TBcolor = "LimeGreen"; break;
                        case "an_e": case "di_e": tms[i].TBcolor = "PaleGreen"; break;
                        case "an_y": case "di_y": tms[i].TBcolor = "Yellow"; break;
                        case "an_c": case "di_c": tms[i].TBcolor = "Peru"; break;
                        case "an_m": case "di_m": tms[i].TBcolor = "DeepPink"; break;
                        case "an_r": case "di_r": tms[i].TBcolor = "Red"; break;
                        case "an_p": case "di_p": tms[i].TBcolor = "MediumPurple"; break;
                        case "an_n": case "di_n": tms[i].TBcolor = "MediumBlue"; break;
                        case "an_b": case "di_b": tms[i].TBcolor = "DodgerBlue"; break;
                        case "an_w": case "di_w": tms[i].TBcolor = "White"; break;
                        case "an_h": case "di_h": tms[i].TBcolor = "Gainsboro"; break;
                        case "an_k": case "di_k": tms[i].TBcolor = "Black"; break;
                        default: tms[i].TBcolor = "Transparent"; break;
                    }
                }
            }
            // The list is written back even when nothing was filled in, and the method always
            // returns true.
            save();
            return true;
        }

        /// <summary>
        /// ファイルからテーマを読み込み
        /// </summary>
        private static void load()
        {
            // Without a saved file the defaults are used, and nothing is written until save runs.
            if (!File.Exists(fps))
            {
                tms = GetDefs();
                return;
            }
            XmlSerializer sl = new XmlSerializer(typeof(List<Theme>));
            using (FileStream rfs = new FileStream(fps, FileMode.Open))
            {
                tms = (List<Theme>)sl.Deserialize(rfs);
            }
        }
        /// <summary>
        /// ファイルにテーマを保存
        /// </summary>
        private static void save()
        {
            XmlSerializer sl = new XmlSerializer(typeof(List<Theme>));
            using (FileStream wfs = new FileStream(fps, FileMode.Create))
            {
                sl.Serialize(wfs, tms);
            }
        }

        /// <summary>
        /// 初期値とランダム指定の切り替え、テーマの更新
        /// </summary>
        /// <param name="cmb">Timer用テーマコレクション</param>
        /// <param name="c">c7.cnf</param>
        internal static void Sync(ThemeComb cmb,ref cnf c)
        {
            // Re-reads the default name and random mode so a changed config takes effect, since
            // SetUp runs its body only once.
            deftm = c.TmName;
            rr = -1;
            if (c.Rndm)
                rm = new Random();
            else
                rm = null;
            tms.Clear();
            // After Clear, tms.Count is 0, so this adds every combo item in order; the same Theme
            // objects are shared with the combo box.
            for (int i = tms.Count; i < cmb.Items.Count; i++)
            {
                tms.Add((Theme)cmb.Items[i]);
            }
            save();
        }

        /// <summary>
        /// 指定のテーマを取得
        /// </summary>
        /// <param name="t">テーマタイトル</param>
        /// <returns></returns>
        private static Theme Get(string t)
        {
            foreach (Theme th in tms)
            {
                // Titles must match exactly; an unknown title falls back to the first theme.
                if (t == th.Title) return th;
            }
            return tms[0];
        }

        /// <summary>
        /// 次のテーマを取得
        /// </summary>
        /// <param name="t">現在のテーマ</param>
        internal static Theme GetNx(Theme t)
        {
            if (rm != null) return GetR();
            int i = 0;
            for (; i < tms.Count; i++)   //現在テーマの位置を取得
            {
                if (tms[i].Title.Equals(t.Title)) break;
            }
            // An unmatched title leaves i at tms.Count, and the last theme steps past the end;
            // both cases return the first theme. For example, with 12 themes and the current one
            // at index 11, i becomes 12 and tms[0] is returned.
            i++;                    //次の位置
            if (i < tms.Count) return tms[i];
            return tms[0];
        }

        /// <summary>
        /// ランダムでテーマを取得
        /// </summary>
        internal static Theme GetR()
        {
            // With random mode off or an empty list, the fixed default theme is returned instead.
            if (rm == null || tms.Count == 0) return GetDef();
            int rn = rm.Next(tms.Count);
            // Draws again until the index differs from the previous pick, so the same theme never
            // appears twice in a row; with a single theme the check is skipped so the loop can
            // end.
            while (rr == rn && tms.Count > 1)
            {
                rn = rm.Next(tms.Count);
            }
            rr = rn;
            return tms[rn];
        }

        /// <summary>
        /// 固定のテーマを取得
        /// </summary>
        /// <returns></returns>
        private static Theme GetDef()
        {
            return Get(deftm);
        }
        internal static object[] GetATheme()
        {
            // Returns a new array that holds the same Theme objects, typed as object[].
            return tms.ToArray();
        }
    }
}
