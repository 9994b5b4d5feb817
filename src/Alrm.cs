using System;
using System.Xml.Serialization;

namespace c7
{
    /// <summary>
    /// アラーム種別
    /// </summary>
    public enum Atype { Zero = 0, once, ehour, eday, ewek, emnth, eyear, nRut }

    // アラーム
    public class Alrm : ICloneable, IUnq
    {
        /// <summary>
        /// The action settings are used by Arived to decide whether a repeating alarm counts as
        /// arrived; only once-alarms ignore the hide flag.
        /// </summary>
        [XmlElement("アクション")]
        public EAction actn;

        /// <summary>
        /// Explicit IUnq implementation forwarding to the public ID, so cnf.SetID can assign IDs
        /// through the interface for both Alrm and Timr.
        /// </summary>
        int IUnq.ID { get { return ID; } set { ID = value; } }

        /// <summary>
        /// ID
        /// </summary>
        [XmlElement("ID")]
        public int ID { get; set; }

        /// <summary>
        /// 表示名
        /// </summary>
        [XmlElement("タイトル")]
        public string title { get; set; }

        /// <summary>
        /// 作動中か
        /// </summary>
        [XmlElement("有効")]
        public bool Actv { get; set; }

        /// <summary>
        /// トレイメニューに表示するか
        /// </summary>
        [XmlElement("メニュー表示")]
        public bool JActv { get; set; }

        /// <summary>
        /// 有効タイプ
        /// </summary>
        [XmlElement("タイプ")]
        public Atype ArType { get; set; }

        /// <summary>
        /// ターゲット日時
        /// </summary>
        [XmlElement("日時")]
        public DateTime Atime { get; set; }

        /// <summary>
        /// 保存場所
        /// </summary>
        [XmlElement("パス")]
        public string APas { get; set; }

        /// <summary>
        /// 前回作動日時
        /// </summary>
        [XmlElement("前回作動日時")]
        public DateTime Sday { get; set; }

        /// <summary>
        /// 次回作動日時
        /// </summary>
        [XmlElement("次回作動日時")]
        public DateTime Nday { get; set; }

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
        /// 既定コンストラクター
        /// </summary>
        public Alrm()
        {
            // New alarms default to being shown as a main window icon; a deserialized file
            // overrides this with its stored value.
            MIcon = true;
        }

        /// <summary>
        /// タイトル
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.title;
        }

        /// <summary>
        /// メニュー表示用
        /// </summary>
        /// <returns></returns>
        internal string AJTitle()
        {
            // The ○ prefix marks an active alarm and " - " an inactive one, so the tray menu shows
            // state before the title.
            string msg = (Actv ? "○" : " - ") + title;
            switch (ArType)
            {
                case Atype.once:
                    // The closing parenthesis sits inside the format string and is emitted
                    // literally, e.g. " ( 2024/05/01 07:30 )".
                    msg += " ( " + Atime.ToString("yyyy/MM/dd HH:mm )"); break;
                case Atype.eday:
                    msg += " ( 毎日 " + Atime.ToString("HH:mm )"); break;
                case Atype.ehour:
                    msg += " ( 毎時 " + Atime.ToString("mm分 )"); break;
                case Atype.emnth:
                    msg += " ( 毎月 " + Atime.ToString("d日 HH:mm )"); break;
                case Atype.ewek:
                    // dddd prints the full weekday name in the current culture, so the menu text
                    // follows the system locale.
                    msg += " ( 毎週 " + Atime.ToString("dddd HH:mm )"); break;
                case Atype.eyear:
                    msg += " ( 毎年 " + Atime.ToString("M月d日 HH:mm )"); break;
            }
            return msg;
        }

        internal bool Infostat { get; set; }
        internal bool Actnstat { get; set; }

        #region 表示タイプ
        /// <summary>
        /// 最も近い次回日時に更新。以前のデータと異なるか返す
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        internal bool SetNday(DateTime n)
        {
            // The previous value is kept so the caller learns whether the recomputed next time
            // actually changed.
            var upd = Nday;
            Nday = TestNday(ArType, n, Atime);
            return upd != Nday;
        }

        /// <summary>
        /// 次回タイマー終了を算出(月)
        /// </summary>
        /// <param name="n"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private static DateTime Nday_M(DateTime n, DateTime t)
        {
            // 現在日時より未来なら次の日時へ
            if (t > n) return t;

            // 現時刻が過去なら、経過している
            DateTime tday;

            // 暫定年月
            int year = n.Year;
            // The search starts in the current month, not the target month, because a monthly
            // alarm only keeps the day and time of Atime.
            int mnth = n.Month;

            // 暫定日
            int day = t.Day;

            // Each pass tries one month; the loop ends at the first candidate strictly later than
            // n.
            do
            {
                // 月の繰越し
                if (mnth == 13) { mnth = 1; year++; }
                day = t.Day;
                // 無効な日付なら日減算＆最末尾振替え
                while (!DateTime.TryParse(year + "/" + mnth + "/" + day + " " + t.Hour + ":" + t.Minute + ":" + "00", out tday))
                {
                    // When the day does not exist in the month it is lowered until valid, e.g. day
                    // 31 in April becomes April 30. Stepping below day 1 moves back to the
                    // previous month's last day. Each month starts again from the target day, so
                    // after April 30 the next candidate is May 31.
                    day--; if (day < 1) { mnth--; if (mnth < 1) { mnth = 12; year--; } day = DateTime.DaysInMonth(year, mnth); }
                }
                // 月加算
                mnth++;
            }
            // 現在が通過したら、次の月へ
            while (n >= tday);

            // 得られた日時を戻す
            return tday;
        }

        /// <summary>
        /// 次回タイマー終了を算出(年)
        /// </summary>
        /// <param name="n"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private static DateTime Nday_Y(DateTime n, DateTime t)
        {
            // 現在日時より未来なら次の日時へ
            if (t > n) return t;

            // 現時刻が過去なら、経過している
            DateTime tday;

            // 暫定年月
            int year = n.Year;
            // A yearly alarm keeps the target month and day and only the year varies, starting
            // from the current year.
            int mnth = t.Month;

            // 暫定日
            int day = t.Day;

            // Each pass tries one year; Feb 29 becomes Feb 28 in non-leap years, and each year
            // starts again from the target day.
            do
            {
                day = t.Day;
                // 無効な日付なら日減算＆最末尾振替え
                while (!DateTime.TryParse(year + "/" + mnth + "/" + day + " " + t.Hour + ":" + t.Minute + ":" + "00", out tday))
                {
                    day--; if (day < 1) { mnth--; if (mnth < 1) { mnth = 12; year--; } day = DateTime.DaysInMonth(year, mnth); }
                }
                // 年加算
                year++;
            }
            // 現在が通過したら、次の年へ
            while (n >= tday);

            // 得られた日時を戻す
            return tday;
        }

        /// <summary>
        /// 次回タイマー終了を算出(週)
        /// </summary>
        /// <param name="n"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private static DateTime Nday_W(DateTime n, DateTime t)
        {
            // 現在日時より未来なら次の日時へ
            if (t > n) return t;

            // 現時刻が過去なら、経過している
            DateTime tday;

            // 曜日を採る
            var tdow = t.DayOfWeek;
            // Day offset from today to the target weekday, wrapping within 0..6: today Friday (5),
            // target Monday (1) gives 7 - (5 - 1) = 4 days.
            var ndow = n.DayOfWeek;

            // 暫定今日
            DateTime tdy = n.Date;

            // 曜日比較
            tday = tdy.AddDays((int)tdow >= (int)ndow ? (int)tdow - (int)ndow : 7 - ((int)ndow - (int)tdow)) + t.TimeOfDay;
            // An offset of 0 means today; if today's time has already passed or equals n, the same
            // weekday next week is used.
            if (n >= tday) return tday.AddDays(7); else return tday;

        }

        /// <summary>
        /// 次回タイマー終了を算出(日)
        /// </summary>
        /// <param name="n"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private static DateTime Nday_D(DateTime n, DateTime t)
        {
            // 現在日時より未来なら次の日時へ
            if (t > n) return t;

            // 算出今日
            var tday = n.Date + t.TimeOfDay;

            // 過去なら明日
            if (n >= tday) return tday.AddDays(1); else return tday;
        }

        /// <summary>
        /// 次回タイマー終了を算出(時間)
        /// </summary>
        /// <param name="n"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private static DateTime Nday_H(DateTime n, DateTime t)
        {
            // 現在日時より未来なら次の日時へ
            if (t > n) return t;

            // 算出時間
            var tday = new DateTime(n.Year, n.Month, n.Day, n.Hour, t.Minute, 0);

            // 過去なら次時間
            if (n >= tday) return tday.AddHours(1); else return tday;
        }

        #endregion

        #region 送受借
        /// <summary>
        /// 要求の日時から算出値を返す
        /// </summary>
        /// <param name="t"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        internal static DateTime TestNday(Atype t, DateTime n, DateTime a)
        {
            // Every helper returns a past Atime unchanged only if it is still after n; otherwise
            // it rolls forward to the first occurrence strictly after n.
            switch (t)
            {
                case Atype.ehour: return Nday_H(n, a);
                case Atype.eday: return Nday_D(n, a);
                case Atype.ewek: return Nday_W(n, a);
                case Atype.emnth: return Nday_M(n, a);
                case Atype.eyear: return Nday_Y(n, a);
                // A once-alarm whose time has passed is rolled to the same time on the next day,
                // the same as a daily alarm.
                case Atype.once: return Nday_D(n, a);
                // Unknown types, including Atype.Zero, return n itself, so Nday equals the current
                // moment.
                default: return n;
            }
        }
        #endregion

        /// <summary>
        /// 終了アラート
        /// </summary>
        /// <returns></returns>
        /// <summary>
        /// The alarm as a task of the tray menu and the jump list. For example, today gives
        /// "今日(月) 09:30 「朝」". A later day this month gives "15日(金) 09:30 「朝」". Another
        /// month gives "4月3日(木) 09:30 「朝」".
        /// </summary>
        internal string TskTitle(DateTime n)
        {
            string t = (Nday.Date == n.Date) ? Nday.ToString("今日(ddd) HH:mm ")
                                             : (n.Month.Equals(Nday.Month) ? "" : Nday.ToString("M月")) + Nday.ToString("d日(ddd) HH:mm ");
            return t + "「" + title + "」";
        }

        internal string EndStr()
        {
            switch (ArType)
            {
                case Atype.emnth: return Nday.ToString("d日 HH:mm です");
                case Atype.ewek: return Nday.ToString("ddd曜 HH:mm です");
                case Atype.eyear: return Nday.ToString("M月d日 HH:mm です");
                case Atype.once: return Nday.ToString("M月d日 HH:mm です");
                default: return Nday.ToString("yyyy/MM/dd HH:mm です");
            }
        }

        /// <summary>
        /// 丁度時間か
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        internal bool JustInTime(DateTime n)
        {
            // Matching is on date, hour and minute only; seconds are ignored, so this is true for
            // the whole minute of Nday.
            if (!Actv) return false;
            if (!Nday.Date.Equals(n.Date)) return false;
            if (Nday.Minute != n.Minute) return false;
            if (Nday.Hour != n.Hour) return false;
            return true;
        }

        /// <summary>
        /// 有効か
        /// </summary>
        /// <param name="n">現在日時</param>
        /// <returns></returns>
        internal bool Arived(DateTime n)
        {
            // Fires only for an active, typed alarm after its next time; hidden actions count only
            // for once-alarms.
            return Actv && n > Nday && ArType != Atype.Zero && (ArType == Atype.once || !actn.hide);
        }

        /// <summary>
        /// Copy Create
        /// </summary>
        /// <returns></returns>
        internal Alrm Copy()
        {
            return (Alrm)this.Clone();
        }

        public object Clone()
        {
            // Shallow copy: the copy shares the same EAction instance as the original, so changing
            // actn through one affects both.
            return this.MemberwiseClone();
        }
    }
}
