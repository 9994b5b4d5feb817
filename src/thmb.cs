using System.Xml.Serialization;

namespace c7
{
    /// <summary>
    /// サムネイルボタン実行リスト
    /// </summary>
    public class Thmb
    {
        /// <summary>
        /// ID
        /// </summary>
        [XmlElement("ID")]
        public int ID { get; set; }

        /// <summary>
        /// アクション
        /// </summary>
        [XmlElement("アクション")]
        public EAction actn { get; set; }

        /// <summary>
        /// タイトル
        /// </summary>
        [XmlElement("タイトル")]
        public string title { get; set; }

        /// <summary>
        /// アラームクローズ通知を受ける
        /// </summary>
        [XmlElement("アラーム")]
        public bool isAlrm { get; set; }

        /// <summary>
        /// 同上、作成用
        /// </summary>
        public Thmb() : this(-1,"設定なし") { }
        /// <summary>
        /// 同上、作成用
        /// </summary>
        /// <param name="i"></param>
        /// <param name="t"></param>
        public Thmb(int i, string t)
        {
            // ID -1 with title 設定なし is the unassigned slot used by the parameterless constructor.
            ID = i;
            title = t;
        }

        /// <summary>
        /// 同上、作成用
        /// </summary>
        /// <param name="i"></param>
        /// <param name="t"></param>
        /// <param name="a"></param>
        /// <param name="alr"></param>
        public Thmb(int i, string t, EAction a, bool alr = false) : this(i,t)
        {
            actn = a;
            isAlrm = alr;
        }
    }
}
