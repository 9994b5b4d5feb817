/*
 * Describes one action run by an alarm, timer or thumbnail button, stored as XML, and turns it
 * into a display label and a short key. ToString and key both switch on Actn. nPlay shares the
 * value 0 with sound, so it takes the sound branch in both. Only the nTsk key depends on APas,
 * through getky.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace c7
{
    /// <summary>
    /// アクション種別 (ActionCombo の並び順)
    /// </summary>
    public enum AAction { sound = 0, nTsk, http, wol, shDwn, lgoff, rboot, sleep, Moff, cmd, nPlay = sound }

    /// <summary>
    /// アクション設定値
    /// </summary>
    public class EAction {
        /// <summary>
        /// 再生中
        /// </summary>
        internal bool plyng;

        /// <summary>
        /// アクション種別
        /// </summary>
        [XmlElement("アクション")]
        public AAction Actn { get; set; }

        /// <summary>
        /// 非通知
        ///   動画やサーバ起動用で、通知が不要なアクションか
        /// </summary>
        [XmlElement("非通知")]
        public bool hide { get; set; }

        /// <summary>
        /// パス指定
        /// </summary>
        [XmlElement("パス")]
        public string APas { get; set; }

        /// <summary>
        /// ループ再生
        /// </summary>
        [XmlElement("ループ")]
        public bool loop { get; set; }

        /// <summary>
        /// 音量
        /// </summary>
        [XmlElement("音量")]
        public int volme { get; set; }

        /// <summary>
        /// 表示用
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            switch (Actn)
            {
                // The label uses the file name without its folder or extension, plus the loop mark
                // when loop is set.
                case AAction.sound: return Path.GetFileNameWithoutExtension(APas) + " の再生" + (loop ? "(ループ)" : "");
				case AAction.nTsk:
				// For nTsk, APas is either a web address or a file to start, and only the http
				// prefix tells the two apart.
				if (string.IsNullOrEmpty(APas)) return "ジョブ未設定";
				if (APas.StartsWith("http")) return APas + "の表示";
				else return Path.GetFileNameWithoutExtension(APas) + " の起動";
                case AAction.http:
				if (!string.IsNullOrEmpty(APas)) return APas + "の表示";
				else return "web表示";
                case AAction.wol:
                    // The first |-separated field is used as the display name; a path not yet
                    // set gives no fields.
                    var apq = APas?.Split('|') ?? new string[0];
                    return (apq.Length == 0 ? "リモート起動" : apq[0] + " 起動");
                case AAction.shDwn: return "シャットダウン";
                case AAction.lgoff: return "ログオフ";
                case AAction.rboot: return "再起動";
                case AAction.sleep: return "スリープ";
                case AAction.Moff: return "モニター省電力";
                case AAction.cmd:
                    return (string.IsNullOrEmpty(APas) ? "コマンド実行" : APas + " 実行");
            }
            // This is reached only for an Actn outside the named values, such as an integer cast
            // to AAction, and gives the default type name.
            return base.ToString();
        }

        /// <summary>
        /// キー生成
        /// </summary>
        internal string key
        {
            get
            {
                // Each fixed action maps to a constant key of three or four letters; nTsk alone
                // varies with its path.
                switch (Actn)
                {
                    case AAction.lgoff: return "lof";
                    case AAction.Moff: return "mof";
                    case AAction.nTsk: return getky();
                    case AAction.http: return "http";
                    case AAction.wol: return "wol";
                    case AAction.rboot: return "rbt";
                    case AAction.shDwn: return "sdn";
                    case AAction.sleep: return "slp";
                    case AAction.sound: return "snd";
                    case AAction.cmd: return "cmd";
                }
                // An undefined Actn gives an empty key.
                return "";
            }
        }
        /// <summary>
        /// An empty APas gives tsk, an IP: prefix gives sdn (the shDwn key) and an http prefix
        /// gives http. A path with no extension, or ending in .lnk or .exe, keys as the whole path.
        /// Any other file keys by its extension alone, so C:\v\a.mp4 and D:\b.mp4 both give .mp4.
        /// </summary>
        private string getky()
        {
            if (string.IsNullOrEmpty(APas)) return "tsk";
            if (APas.StartsWith("IP:")) return "sdn";
            if (APas.StartsWith("http")) return "http";
            var e = Path.GetExtension(APas);
            if (string.IsNullOrEmpty(e)) return APas;
            // The string switch is case-sensitive, so app.EXE keys as .EXE rather than as its full
            // path.
            switch (e)
            {
                case ".lnk":
                case ".exe": return APas;
            }
            return e;
        }
    }
}
