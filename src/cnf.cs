/*
 * Holds the application settings and the alarm, timer and thumbnail-button lists, and saves them
 * all as one XML file under the local application data folder. load deserializes a separate
 * instance and copies its values in through Paste. If the file is missing, load falls back to
 * DefSet. If the file cannot be opened or parsed, it copies the file aside and reports the error
 * before using DefSet. save writes the whole object back. SetID keeps alarm and timer IDs unique
 * across both lists, and the title checks cover alarms, timers and thumbnail buttons.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using c7.Properties;

namespace c7
{
    /// <summary>
    /// コンフィグデータ格納クラス
    /// </summary>
    public class cnf : IDisposable
    {
        /// <summary>
        /// ローカル作業パス
        /// </summary>
        internal readonly string Lps;

        /// <summary>
        /// コンフィグファイルパス
        /// </summary>
        private readonly string Fps;

        /// <summary>
        /// 起動時にスプラッシュを停止
        /// </summary>
        [XmlElement("スプラッシュ停止")]
        public bool nsplsh;

        /// <summary>
        /// 起動時に自動アクティブを停止
        /// </summary>
		[XmlElement("自動アクティブ停止")]
        public bool nactv;

        /// <summary>
        /// 新規アラーム保存ナシ
        /// </summary>
        [XmlElement("新規アラーム保存なし")]
        public bool Aonce;

        /// <summary>
        /// 新規タイマー保存ナシ
        /// </summary>
        [XmlElement("新規タイマー保存なし")]
        public bool Tonce = true;

        /// <summary>
        /// 否定動作をしない
        /// </summary>
        [XmlElement("クリック解除")]
        public bool SClick;

        /// <summary>
        /// 自動起動
        /// </summary>
        [XmlElement("自動起動")]
        public bool Auto { get; set; }

        /// <summary>
        /// 起動時アクティブ有効
        /// </summary>
        [XmlElement("起動時表示")]
        public bool bactv;

        /// <summary>
        /// 最前面固定
        /// </summary>
        [XmlElement("最前面固定")]
        public bool TopMst { get; set; }

        /// <summary>
        /// 起動位置
        /// <summary>
        [XmlElement("画面表示位置")]
        public Point Loc { get; set; }

        /// <summary>
        /// アラーム設定画面表示位置
        /// <summary>
        [XmlElement("アラーム表示位置")]
        public Point LocA { get; set; }

        /// <summary>
        /// タイマー設定画面表示位置
        /// <summary>
        [XmlElement("タイマー表示位置")]
        public Point LocT { get; set; }

        /// <summary>
        /// 設定画面表示位置
        /// <summary>
        [XmlElement("設定画面表示位置")]
        public Point LocC { get; set; }

        /// <summary>
        /// 常時表示
        /// </summary>
        [XmlElement("常時表示")]
        public bool EvryView { get; set; }

        /// <summary>
        /// テーマ
        /// <summary>
        [XmlElement("テーマ名")]
        public string TmName { get; set; }

        /// <summary>
        /// 表示変更
        /// </summary>
        [XmlElement("デジタル")]
        public bool Digi { get; set; }

        /// <summary>
        /// 乱数表示
        /// </summary>
        [XmlElement("ランダム")]
        public bool Rndm { get; set; }

        /// <summary>
        /// メイン画面1
        /// </summary>
        [XmlElement("メイン画面1")]
        public MainEdit M1;

        /// <summary>
        /// メイン画面2
        /// </summary>
        [XmlElement("メイン画面2")]
        public MainEdit M2;

        /// <summary>
        /// 既定ファイル格納サウンド
        /// </summary>
        [XmlElement("既定サウンド")]
        public string dsps { get; set; }

        /// <summary>
        /// 既定のサウンド音量
        /// </summary>
        [XmlElement("既定音量")]
        public int dvolume { get; set; }

        /// <summary>
        /// 既定のスケジュールリピート
        /// </summary>
        [XmlElement("既定ループ")]
        public bool dloop { get; set; }

        /// <summary>
        /// 毎時の規定終了秒数
        /// </summary>
        [XmlElement("毎時規定終了秒数")]
        public int dspan { get; set; }

        /// <summary>
        /// ジャンプリスト有効
        /// </summary>
        [XmlElement("ジャンプリスト有効")]
        public bool JmpAdd = true;

        /// <summary>
        /// ジャンプリストアイコン
        /// </summary>
        [XmlElement("ジャンプリストアイコン")]
        public int JmpIcn;

        /// <summary>
        /// タスクトレイ表示
        /// </summary>
        [XmlElement("タスクトレイ表示")]
        public bool Ntfy;

        /// <summary>
        /// カウントダウンで通知
        ///  タスクトレイ表示が有りが前提
        /// </summary>
        [XmlElement("タスクトレイ通知")]
        public bool ActnNtfy;

        /// <summary>
        /// タスクトレイアイコン、円
        /// </summary>
        [XmlElement("タスクトレイアイコン丸")]
        public bool Ntfymaru;

        /// <summary>
        /// タスクトレイアイコン、枠
        /// </summary>
        [XmlElement("タスクトレイアイコン枠")]
        public bool Ntfywaku;

        /// <summary>
        /// タスクトレイアイコン、４点
        /// </summary>
        [XmlElement("タスクトレイアイコン4点")]
        public bool Ntfyp4;

        /// <summary>
        /// アラーム設定リスト
        /// </summary>
        [XmlElement("アラームリスト")]
        public Collection<Alrm> Alrms { get; set; }

        /// <summary>
        /// カウンター設定リスト
        /// </summary>
        [XmlElement("タイマーリスト")]
        public Collection<Timr> Timrs { get; set; }

        /// <summary>
        /// サムネイルボタン作動リスト
        /// </summary>
        [XmlElement("サムネイルボタン")]
        public Collection<Thmb> Tmbs { get; set; }

        /// <summary>
        /// 停止確認する
        /// <summary>
        [XmlElement("停止確認")]
        public bool TskQ = true;

        /// <summary>
        /// サムネイル未作動で、初期化
        /// <summary>
        [XmlElement("サムネイルクリア")]
        public bool TmClr = true;

        /// <summary>
        /// ビックカウンタ表示
        ///  タスクバー表示が有りが前提
        /// </summary>
        [XmlElement("ビックカウンタ")]
        public bool Bc { get; set; }

        /// <summary>
        /// 全画面モードで表示する
        /// </summary>
        [XmlElement("全画面モード")]
        public bool Av { get; set; }

        /// <summary>
        /// バージョン記録値
        /// </summary>
        [XmlElement("バージョン")]
        public string Ver { get; set; }

        [XmlElement("表示サイズFix")]
        public bool dpifix;

        [XmlElement("表示解像度")]
        public float dpi;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public cnf()
        {
            // XmlSerializer also runs this constructor for the temporary instance built inside
            // load, so the folder check runs during load too.
            Lps = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EvlaRen\\c7");
            if (!Directory.Exists(Lps)) Directory.CreateDirectory(Lps);
            // Lps and Fps are readonly and not public, so they are never written to the XML and
            // always come from this constructor.
            Fps = Path.Combine(Lps, "clock7_cnf.xml");
            // These defaults, and field initializers such as Tonce, JmpAdd, TskQ and TmClr being
            // true, remain for any element the file does not contain.
            dspan = 60;
            LocA = new Point(200, 100);
            LocT = new Point(200, 100);
            LocC = new Point(200, 100);
        }

        /// <summary>
        /// ロード
        /// </summary>
        /// <returns></returns>
        internal bool load()
        {
            // load returns true only when the file existed and deserialized. Every other path
            // resets to defaults and returns false.
            if (File.Exists(Fps))
            {
                XmlSerializer sz = new XmlSerializer(typeof(cnf));
                try
                {
                    using (FileStream fs = new FileStream(Fps, FileMode.Open, FileAccess.Read))
                    {
                        try
                        {
                            // The deserialized object is separate from this one; Paste copies its
                            // values in, so code holding this instance sees the loaded settings.
                            Paste((cnf)sz.Deserialize(fs));
                            return true;
                        }
                        catch (Exception ex)
                        {
                            // The unparseable file is kept beside the original under a name with
                            // .ErrXML and a yyyyMMddHHmmss stamp. The original stays in place
                            // until the next save overwrites it.
                            var fnm = Fps + ".ErrXML" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml";
                            File.Copy(Fps, fnm);
                            msgbx.eshow("設定ファイルのXML解析に失敗したため、設定が初期化されました。\r\n読込みに失敗した設定ファイルは別名で保存しました。\r\nファイル："+fnm, "設定XML解析失敗", ex);
                            DefSet();
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This outer handler covers failures outside deserialization, such as opening
                    // the file, and names the copy with .ErrIO instead.
                    var fnm = Fps + ".ErrIO" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml";
                    File.Copy(Fps, fnm);
                    msgbx.eshow("設定ファイルの読み込みに失敗したため、設定が初期化されました。\r\n読込みに失敗した設定ファイルは別名で保存しています。\r\nファイル：" +fnm, "設定読み込み失敗", ex);
                    DefSet();
                    return false;
                }
            }
            else
            {
                // On a first start with no file, defaults are applied but no settings file is
                // written here; the file first appears at save.
                DefSet();
                return false;
            }
        }

        /// <summary>
        /// ファイルからの取り込み
        /// </summary>
        /// <param name="cnf"></param>
        private void Paste(cnf cnf)
        {
            // Copies the loaded values one by one. A serialized member left out of this list keeps
            // its constructor value after load, so each new setting must be added here.
            Auto = cnf.Auto;
            TopMst = cnf.TopMst;
            Loc = cnf.Loc;
            LocA = cnf.LocA;
            LocT = cnf.LocT;
            LocC = cnf.LocC;
            EvryView = cnf.EvryView;
            TmName = cnf.TmName;
            Digi = cnf.Digi;
            Rndm = cnf.Rndm;
            dsps = cnf.dsps;
            dvolume = cnf.dvolume;
            dloop = cnf.dloop;
            dspan = cnf.dspan;
            // The collections are taken over as the instances the serializer built, not copied
            // item by item.
            Alrms = cnf.Alrms;
            Timrs = cnf.Timrs;
            Tmbs = cnf.Tmbs;
            SClick = cnf.SClick;
            TskQ = cnf.TskQ;
            TmClr = cnf.TmClr;
            Bc = cnf.Bc;
            Av = cnf.Av;
            Ver = cnf.Ver;
            nsplsh = cnf.nsplsh;
            nactv = cnf.nactv;
            bactv = cnf.bactv;
            M1 = cnf.M1;
            M2 = cnf.M2;
            JmpAdd = cnf.JmpAdd;
            JmpIcn = cnf.JmpIcn;
            Ntfy = cnf.Ntfy;
            ActnNtfy = cnf.ActnNtfy;
            dpifix = cnf.dpifix;
            dpi = cnf.dpi;
            Aonce = cnf.Aonce;
            Tonce = cnf.Tonce;
            Ntfymaru = cnf.Ntfymaru;
            Ntfywaku = cnf.Ntfywaku;
            Ntfyp4 = cnf.Ntfyp4;
        }



        private void DefSet()
        {
            if (!Directory.Exists(Lps)) Directory.CreateDirectory(Lps);
            TmName = "緑";
            dvolume = 700;
            dloop = true;
            dspan = 60;
            Rndm = true;
            nactv = true;
            Ntfywaku = true;
            // Applying defaults writes the default sound from the embedded resource each time,
            // overwriting any file of that name, and dsps points at it.
            dsps = Path.Combine(Lps, "c7Sound.mp3");
            File.WriteAllBytes(dsps, Resources.ds);
            // Empty lists keep later loops over Alrms and Timrs from meeting null; Tmbs is left as
            // it is here, and DefSetThmb3 builds it.
            Alrms = new Collection<Alrm>();
            Timrs = new Collection<Timr>();
            M1 = new MainEdit();
            M1.DefSet(MainFrm.dpi);
            M2 = new MainEdit();
            M2.DefSet2(MainFrm.dpi);
            Ver = Application.ProductVersion;
        }

        internal void DefSetThmb3()
        {
            // Seven null slots are added first because the Collection indexer can only replace
            // existing entries; assigning Tmbs[0] on an empty collection would throw. Slots 0 to 2
            // get IDs 1 to 3, the other four get the parameterless Thmb with ID -1, and the result
            // is saved at once.
            Tmbs = new Collection<Thmb> { null, null, null, null, null, null, null };
            Tmbs[0] = new Thmb(1, "設定");
            Tmbs[1] = new Thmb(2, "タイマー");
            Tmbs[2] = new Thmb(3, "アラーム");
            for (int i = 3; i < 7; i++) Tmbs[i] = new Thmb();
            save();
        }

        internal void SetID()
        {
            // Only items whose ID is still 0 get a new one, so IDs loaded from the file are kept.
            for (int i = 0; i < Alrms.Count; i++)
                if (Alrms[i].ID == 0) SetID(Alrms[i]);
            for (int i = 0; i < Timrs.Count; i++)
                if (Timrs[i].ID == 0) SetID(Timrs[i]);
        }

        internal void SetID(object u)
        {
            // The start value is the hash code with the sign bit cleared, so it is not negative; a
            // hash of -5 becomes 2147483643. It is raised by one until no other alarm or timer
            // uses it. u must implement IUnq, or the cast throws InvalidCastException.
            int id = u.GetHashCode() & int.MaxValue;
            while (Contain(u, id)) id++;
            ((IUnq)u).ID = id;
        }

        /// <summary>
        /// ID重複チェック
        /// </summary>
        /// <param name="u"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool Contain(object u, int id)
        {
            foreach (Alrm a in Alrms)
            {
                // The item being numbered is skipped, so its own current ID is not a clash. Alrm
                // and Timr do not override Equals, so this is a reference comparison.
                if (a.Equals(u)) continue;
                if (a.ID.Equals(id)) return true;
            }
            foreach (Timr a in Timrs)
            {
                if (a.Equals(u)) continue;
                if (a.ID.Equals(id)) return true;
            }
            return false;
        }



        /// <summary>
        /// セーブ
        /// </summary>
        internal void save()
        {
            try
            {
                XmlSerializer sz = new XmlSerializer(typeof(cnf));
                // FileMode.Create truncates an existing file, so the whole object, lists included,
                // replaces the previous contents.
                using (FileStream fs = new FileStream(Fps, FileMode.Create))
                {
                    sz.Serialize(fs, this);
                }
            }
            catch (Exception ex)
            {

                // Errors are only shown through msgbx.eshow and not rethrown, so save returns
                // normally either way.
                msgbx.eshow("設定値の保存で異常が発生しました。","設定保存",ex);
            }
        }

        /// <summary>
        /// IDで取得
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal Timr GetTimr(int id)
        {
            // Returns the first timer with the ID, or null when none matches.
            foreach (Timr a in Timrs)
                if (a.ID.Equals(id)) return a;
            return null;
        }

        /// <summary>
        /// タイトルで取得
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        internal Timr GetTimr(string t)
        {
            foreach (Timr a in Timrs)
                if (a.title == t) return a;
            return null;
        }

        /// <summary>
        /// Alarms are searched before timers. The caller gets an object, or null, and must test
        /// which type came back.
        /// </summary>
        internal object GetItem(int id)
        {
            foreach (Alrm a in Alrms)
                if (a.ID.Equals(id)) return a;
            foreach (Timr a in Timrs)
                if (a.ID.Equals(id)) return a;
            return null;
        }

        /// <summary>
        /// 含む
        /// </summary>
        /// <param name="nm"></param>
        /// <returns></returns>
        internal bool Contain(string nm)
        {
            // A title counts as taken if any alarm, timer or thumbnail button has it; null
            // thumbnail slots are skipped.
            foreach (Alrm a in Alrms)
                if (a.title == nm) return true;
            foreach (Timr a in Timrs)
                if (a.title == nm) return true;
            foreach (Thmb a in Tmbs)
                if (a != null && a.title == nm) return true;
            return false;
        }

        /// <summary>
        /// クローズ完了を受理
        /// </summary>
        /// <param name="t">対象タイマー</param>
        /// <returns></returns>
        internal bool TimrEnd(Timr t)
        {
            // Only timers marked onDel are removed; for any other timer, false is returned and the
            // list is unchanged.
            if (!t.onDel) return false;
            return Timrs.Remove(t);
        }

        /// <summary>
        /// クローズ完了を受理
        /// </summary>
        /// <param name="t">対象タイマータイトル</param>
        /// <returns></returns>
        internal bool TimrEnd(string t)
        {
            // Because the scan runs backwards, the last matching onDel timer in the list is the
            // one removed when titles repeat, and at most one is removed per call.
            for (int i = Timrs.Count - 1; i >= 0; i--)
            {
                var u = Timrs[i];
                if (t.Equals(u.title) && u.onDel)
                {
                    Timrs.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
        #region IDisposable メンバ

        private bool disposed = false;

        private void Dispose(bool disposing)
        {
            // The managed cleanup runs once: the two MainEdit objects are disposed and the lists
            // emptied.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (M1 != null) M1.Dispose();
                    if (M2 != null) M2.Dispose();
                    // Clear empties the collections themselves, so any other holder of the same
                    // Alrms or Timrs instance sees them empty too.
                    if (Alrms != null) Alrms.Clear();
                    if (Timrs != null) Timrs.Clear();
                }
            }
            this.disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// 新規作成用　未使用であれば名称を戻す
        /// </summary>
        /// <param name="nm"></param>
        /// <returns></returns>
        internal string nnm(string nm = "新規")
        {
            // Returns nm when no alarm, timer or thumbnail button uses it, or else the first free
            // numbered form. With 新規 and 新規(1) taken, the result is 新規(2).
            if (!Contain(nm)) return nm;
            int i = 1;
            while (Contain(nm + "(" + i + ")")) i++;
            return nm + "(" + i + ")";
        }
    }
}
