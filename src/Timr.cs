using System;
using System.Xml;
using System.Xml.Serialization;

namespace c7
{
    /// <summary>
    /// アラーム・タイマー共通のID
    /// </summary>
    public interface IUnq { int ID { get; set; } }

    /// <summary>
    /// カウンタークラス
    /// </summary>
    public class Timr : ICloneable,IUnq
    {
        /// <summary>
        /// ID
        /// </summary>
        [XmlElement("ID")]
        public int ID { get; set; }

        /// <summary>
        /// Explicit IUnq implementation so cnf.SetID can assign IDs to timers through the
        /// interface.
        /// </summary>
        int IUnq.ID { get { return ID; } set { ID = value; } }

        /// <summary>
        /// 表示名
        /// </summary>
        [XmlElement("タイトル")]
        public string title { get; set; }

        /// <summary>
        /// アクション
        /// </summary>
        [XmlElement("アクション")]
        public EAction actn;

        /// <summary>
        /// カウンター繰返し間隔(スパン値)
        /// </summary>
        private TimeSpan _tspn;

        /// <summary>
        /// トレイメニューに表示するか
        /// </summary>
        [XmlElement("メニュー表示")]
        public bool JActv { get; set; }

        /// <summary>
        /// 繰返し間隔
        /// </summary>
        internal TimeSpan Tspn
        {
            get { return _tspn; }
            set { _tspn = value; }
        }

        /// <summary>
        /// 繰り返し間隔XML
        /// </summary>
        [XmlElement("間隔", DataType = "duration"), ]
        public string xTspn
        {
            // Stored as an xs:duration string, e.g. 1 h 30 min becomes "PT1H30M", because TimeSpan
            // is not written by XmlSerializer directly.
            get { return XmlConvert.ToString(_tspn); }
            set { _tspn = XmlConvert.ToTimeSpan(value); }
        }

        /// <summary>
        /// サムネイルボタン値　負数で未設定済み
        /// </summary>
        [XmlElement("サムネイル")]
        public int Thmb { get; set; }

        /// <summary>
        /// カウンター作動状況
        /// </summary>
        [XmlElement("作動中")]
        public bool Actv { get; set; }

        /// <summary>
        /// 開始日時
        /// </summary>
        [XmlElement("開始日時")]
        public DateTime StartDT { get; set; }

        /// <summary>
        /// 期限後削除
        /// </summary>
        [XmlElement("期限後削除")]
        public bool onDel { get; set; }

        /// <summary>
        /// 表示メインウィンドウの対象
        /// </summary>
        [XmlElement("メインアイコン")]
        public bool MIcon { get; set; }

        /// <summary>
        /// カウンターの作動時間
        ///  TimeSpanの秒数値を入れる
        /// </summary>
        [XmlElement("カウンタ作動時間")]
        public int Cnta { get; set; }

        /// <summary>
        /// 既定コンストラクター
        /// </summary>
        public Timr() {
            // New timers default to being shown as a main window icon; a loaded file overrides
            // this.
            MIcon = true;
        }

        /// <summary>
        /// 表示名
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return title;
        }

        /// <summary>
        /// 文字化
        /// </summary>
        /// <returns></returns>
        internal string SpnToString()
        {
            // Zero-valued units are omitted, e.g. 1 day 0 h 5 min 0 s gives "1日5分"; a zero span
            // would otherwise give an empty string.
            if (_tspn.TotalSeconds == 0) return "0秒";
            var sp = ""; sp += _tspn.Days == 0 ? "" : _tspn.Days.ToString("0日");
            sp += _tspn.Hours == 0 ? "" : _tspn.Hours.ToString("0時間");
            sp += _tspn.Minutes == 0 ? "" : _tspn.Minutes.ToString("0分");
            sp += _tspn.Seconds == 0 ? "" : _tspn.Seconds.ToString("0秒");
            return sp;
        }

        /// <summary>
        /// Copy Create
        /// </summary>
        /// <returns></returns>
        internal Timr Copy()
        {
            return (Timr)this.Clone();
        }
        
        public object Clone()
        {
            // Shallow copy; the copy shares the same EAction instance.
            return this.MemberwiseClone();
        }
    }
}
