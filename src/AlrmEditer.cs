/*
 * Edits one alarm: its title, whether it runs once or repeats hourly, daily, weekly, monthly or
 * yearly, its date and time, the jump-list and icon flags, the no-save flag, and an action panel.
 * Mode_Edit, Mode_Copy or Mode_Add fills the controls, and the handlers below set mdf whenever an
 * input changes. Check validates the title and inputs, then Save or GetAlrm writes everything back
 * into an Alrm. The fields actv, aID, oat, Atime and Stime carry values the controls do not show
 * from the loaded alarm through to Save.
 */
using System;
using System.Windows.Forms;
using SDraw = System.Drawing;

namespace c7
{
    public partial class AlrmEditer : UserControl
    {
        #region プロパティとか

        public AlrmEditer()
        {
            InitializeComponent();
            // An idx of -1 means the editor is not tied to a list position until Mode_Edit passes
            // one.
            idx = -1;
        }

        /// <summary>
        /// Set by the change handlers and cleared after loading or saving, so it is true only for
        /// edits not yet saved.
        /// </summary>
        internal bool mdf;
        /// <summary>
        /// Check demands a future date only when this is true; F5 can change it from outside.
        /// </summary>
        bool actv = false;
        /// <summary>
        /// ID of the loaded alarm; it is 0 for new alarms and copies.
        /// </summary>
        int aID = 0;
        /// <summary>
        /// Schedule type as loaded, which UDAtime compares with the current selection.
        /// </summary>
        Atype oat;
        
        internal string Title
        {
            get { return titleTbx.Text; } set { titleTbx.Text = value; }
        }

        internal bool JmpAdd
        {
            set
            {
                LActvCbx.ForeColor = value ? SDraw.SystemColors.ControlText : SDraw.Color.Gray;
                tip.SetToolTip(LActvCbx, value ? "ジャンプリストに表示する場合チェックします。" : "ジャンプリストが制限されています");
            }
        }

        #endregion

        #region 事項の設定プロパティ

        /// <summary>
        /// The getter tests the recurring buttons in order and falls back to once when none is
        /// checked; the setter's default branch maps once and any other value to the one-time
        /// button.
        /// </summary>
        private Atype Atype
        {
            get
            {
                if (EHRbtn.Checked) return Atype.ehour;
                if (EDRbtn.Checked) return Atype.eday;
                if (EWRbtn.Checked) return Atype.ewek;
                if (EMRbtn.Checked) return Atype.emnth;
                if (EYRbtn.Checked) return Atype.eyear;

                return Atype.once;
            }
            set
            {
                switch (value)
                {
                    case Atype.ehour:
                        EHRbtn.Checked = true;break;

                    case Atype.eday:
                        EDRbtn.Checked = true;break;

                    case Atype.emnth:
                        EMRbtn.Checked = true; break;

                    case Atype.ewek:
                        EWRbtn.Checked = true;break;

                    case Atype.eyear:
                        EYRbtn.Checked = true;break;

                    default:
                        ONRbtn.Checked = true; break;
                }
            }
        }

        /// <summary>
        /// Anchor time of the schedule; DateTime.MinValue means it is unset, which makes UDAtime
        /// return true so Save takes Ntime.
        /// </summary>
        private DateTime Atime { get; set; }
        private DateTime Stime { get; set; }
        /// <summary>
        /// Joins the date from ADPickr with the time from ATPickr and drops the seconds, so a
        /// picker time of 7:30:45 yields 7:30:00. The setter writes the same value to both pickers,
        /// and each one displays only its own part.
        /// </summary>
        private DateTime Ntime
        {
            get
            {
                var d = ADPickr.Value;
                var t = ATPickr.Value;
                return new DateTime(d.Year, d.Month, d.Day, t.Hour, t.Minute, 0);
            }
            set
            {
                ADPickr.Value = value;
                ATPickr.Value = value;
            }
        }
        #endregion

        #region 作成モード設定

        /// <summary>
        /// アラームを編集モードで開きます
        /// </summary>
        internal void Mode_Edit(Alrm a,int i = -1)
        {
            aID = a.ID;
            // Called without a list index, the alarm counts as active; from the list, it keeps its
            // stored Actv.
            actv = i < 0 || a.Actv;
            idx = i;
            oat = a.ArType;

            Atime = a.Atime;
            Stime = a.Sday;
            // A stored next time that has already passed is replaced by TestNday, computed from
            // now and the anchor, so the pickers show an upcoming occurrence.
            Ntime = a.Nday > DateTime.Now ? a.Nday : Alrm.TestNday(a.ArType, DateTime.Now, a.Atime);

            SetAlrmBase(a);
        }

        /// <summary>
        /// アラームをコピーして開きます
        /// </summary>
        internal void Mode_Copy(Alrm a)
        {
            // Clearing the ID and the anchor makes Save treat the copy as new and reset Atime to
            // the chosen time.
            aID = 0;
            actv = true;
            idx = -1;
            oat = a.ArType;

            Atime  = DateTime.MinValue;
            Stime  = DateTime.MinValue;
            Ntime  = Alrm.TestNday(a.ArType, DateTime.Now, a.Atime);

            SetAlrmBase(a);
        }

        /// <summary>
        /// 新規作成モード。初期値を入力しつつ開きます.
        /// </summary>
        /// <param name="t">設定する場合はタイトル</param>
        internal void Mode_Add(string t,string dsps,int dv,bool dloop,bool ao)
        {
            // Setting the controls below raises change events, so mdf is cleared only at the end.
            Actn.PvStop();
            titleTbx.Text = t;
            actv = true;
            aID = 0;
            LActvCbx.Checked = false;
            MIcnCbx.Checked = true;
            oat = Atype.once;

            Ntime = DateTime.Now;
            Atime = DateTime.MinValue;
            Stime = DateTime.MinValue;
            Atype = Atype.once;
            onDelCbx.Checked = ao;
            Actn.Clear( dloop,dsps,dv);
            idx = -1;
            mdf = false;
        }

        /// <summary>
        /// 共通のアラーム値の流し込み
        /// </summary>
        private void SetAlrmBase(Alrm a)
        {
            // The assignments here raise change events, which is why mdf is reset last.
            Actn.PvStop();
            titleTbx.Text = a.title;
            LActvCbx.Checked = a.JActv;
            MIcnCbx.Checked = a.MIcon;
            Atype = a.ArType;
            onDelCbx.Checked = a.onDel;
            Actn.SetActn(a.actn);
            mdf = false;
        }

        /// <summary>
        /// 複製元のデータを初期化
        /// </summary>
        internal void CopyChange(string t)
        {
            // Keeps the schedule and action of the copied alarm but drops its identity and anchor,
            // and re-enables the control.
            Title = t;
            aID = 0;
            actv = true;
            Atime = DateTime.MinValue;
            Stime = DateTime.MinValue;
            Enabled = true; 
        }

        #endregion

        #region アラーム設定の要求 OK&&NG

        /// <summary>
        /// 現在のリストのインデックス
        /// </summary>
        internal int idx { get; set; }

        /// <summary>
        /// The title must not match another alarm (ea itself is excepted through Equals), any
        /// timer, or a launcher entry whose ID is 0. The first conflict shows a warning and returns
        /// false; otherwise the input checks decide.
        /// </summary>
        internal bool Check(ref cnf cnf, Alrm ea)
        {
            foreach (var ta in cnf.Alrms)
            if (ta.title == titleTbx.Text)
                if (ea == null || !ta.Equals(ea))
                {
                    msgbx.wshow("同じタイトルが存在します。タイトルを変更してください。","c7 タイトル重複");
                    return false;
                }
            foreach (var tt in cnf.Timrs)
            if (tt.title == titleTbx.Text)
            {
                msgbx.wshow("タイマーに同じタイトルが存在します。タイトルを変更してください。","c7 タイトル重複");
                return false;
            }

            foreach (var tt in cnf.Tmbs)
            if (tt.ID == 0 && tt.title == titleTbx.Text)
            {
                msgbx.wshow("ランチャーに同じタイトルが存在します。タイトルを変更してください。","c7 タイトル重複");
                return false;
            }
            
            return Check();

        }

        /// <summary>
        /// 入力項目が正しいかチェックします
        /// </summary>
        /// <returns>正常な場合はTrue</returns>
        internal new bool Check()
        {
            if(!Actn.Check() )return false;

            // An inactive one-time alarm marked no-save is deleted after setup ends, so the user
            // must confirm it.
            if( !actv && ONRbtn.Checked && onDelCbx.Checked && !msgbx.okshow(
                "[保存なし]で[無効](リストのチェックがOff)に設定されています。このアラームは設定終了後削除されます。よろしいですか？"
                ,"削除の確認"))return false;

            if (string.IsNullOrEmpty( titleTbx.Text) )
            {
                msgbx.wshow("タイトルを入力してください。","c7 アラーム名前設定");
                return false;
            }
            // An inactive alarm may keep a past time.
            if (actv && DateTime.Now > Ntime)
            {
                msgbx.wshow("未来の日時を指定してください。","c7 アラーム日時設定");
                return false;
            }

            return true;
        }

        internal void Save(ref Alrm a)
        {
            // The anchor moves to the new time only when UDAtime finds it no longer fits the
            // schedule.
            if (UDAtime()) Atime = Ntime;

            a.title = titleTbx.Text;
            a.Actv = actv;
            a.ID = aID;
            a.JActv = LActvCbx.Checked;
            a.MIcon = MIcnCbx.Checked;
            a.Sday = Stime;
            a.Atime = Atime;
            a.Nday = Ntime;
            a.ArType = Atype;
            // The no-save flag is only stored while the one-time button is selected, the only
            // schedule that shows the box.
            a.onDel = ONRbtn.Checked && onDelCbx.Checked;
            a.actn = Actn.Get();
            mdf = false;
        }

        /// <summary> 動作後日時を更新するかの判定 </summary>
        private bool UDAtime()
        {
            // Returns true when there is no anchor, the anchor is after the new time, or the type
            // changed. Otherwise it compares only the fields that define the repeat: a daily alarm
            // anchored at 07:00 and moved to 07:30 returns true, while a weekly alarm kept at the
            // same weekday and time returns false. A one-time alarm reaches the final false.
            if (Atime.Equals(DateTime.MinValue) 
                || Atime > Ntime 
                || oat != Atype) return true;
            switch ( oat)
            {
                case Atype.ehour:
                    return !Ntime.Minute.Equals(Atime.Minute);
                case Atype.eday:
                    return !Ntime.TimeOfDay.Equals(Atime.TimeOfDay);
                case Atype.ewek:
                    return !(Ntime.TimeOfDay.Equals(Atime.TimeOfDay)
                        && Ntime.DayOfWeek.Equals(Atime.DayOfWeek));
                case Atype.emnth:
                    return !(Ntime.TimeOfDay.Equals(Atime.TimeOfDay)
                        && Ntime.Day.Equals(Atime.Day));
                case Atype.eyear:
                    return !(Ntime.TimeOfDay.Equals(Atime.TimeOfDay)
                        && Ntime.Month.Equals(Atime.Month)
                        && Ntime.Day.Equals(Atime.Day));

            }

            return false;
        }

        /// <summary>
        /// Sets the active flag, which Check and Save then use.
        /// </summary>
        internal void F5(bool act)
        {
            actv = act;
        }

        internal Alrm GetAlrm()
        {
            // Builds a fresh Alrm; Save also clears mdf and may move Atime.
            var a = new Alrm();
            Save(ref a);
            return a;
        }
        /// <summary>
        /// 変数の値が変更時
        /// </summary>
        private void O_Chenged(object s, EventArgs e)
        {
            mdf = true;
        }
        private void onDelCbx_CheckedChanged(object sender, EventArgs e)
        {
            // No-save alarms cannot appear in the jump list, so the option is also cleared and
            // locked; no-save holds for one-time alarms only.
            LActvCbx.Enabled = !(ONRbtn.Checked && onDelCbx.Checked);
            if (ONRbtn.Checked && onDelCbx.Checked)
                LActvCbx.Checked = false;
            mdf = true;
        }

        #endregion

        internal void TFocus()
        {
            titleTbx.Focus();
            titleTbx.SelectAll();
        }

        internal void PvRset()
        {
            Actn.PvRset();
        }

        private void ONRbtn_CheckedChanged(object sender, EventArgs e)
        {
            // The no-save box is shown only for the one-time schedule. The lock logic is then
            // reapplied, so leaving the one-time schedule re-enables the jump-list option.
            onDelCbx.Visible = ONRbtn.Checked;
            onDelCbx_CheckedChanged(sender, e);
        }




    }
}
