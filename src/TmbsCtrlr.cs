/*
 * Edits the seven thumbnail slots (cCbx) that mirror cnf.Tmbs. load copies the config into the
 * slots, and clicking a slot shows its setting in Tcmb, SCmb, APnl and nmTbx. Each edit rewrites
 * the slot's Thmb, sets Mdf and raises Changed. chk validates every slot, and save writes the
 * slots back into cn.Tmbs. setmode is the shared flag that mutes Mdf and SCmb handling while the
 * code itself fills the UI. tips must be assigned before load, which uses it along with cn, ac and
 * tc.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace c7 {
    public partial class TmbsCtrlr : UserControl {
        //---------------------------------------------
        //cfg
        private cnf cn;

        //externals
        private EventHandler dc;
        /// <summary>
        /// Used to look alarms and timers up by ID, to list them for SCmb and to test titles for
        /// duplicates through tchk.
        /// </summary>
        private AlrmCtrlr ac;
        private TimrCtrlr tc;

        //state
        private bool setmode;

        //---------------------------------------------
        //イベント
        public event EventHandler Changed {
            // Lock-free subscribe: read dc, build the combined delegate, and swap it in only if dc
            // is still the value read; otherwise retry.
            add { EventHandler h; do { h = dc; } while (System.Threading.Interlocked.CompareExchange(ref dc, (EventHandler)Delegate.Combine(h, value), h) != h); }
            remove { EventHandler h; do { h = dc; } while (System.Threading.Interlocked.CompareExchange(ref dc, (EventHandler)Delegate.Remove(h, value), h) != h); }
        }

        //---------------------------------------------
        //プロパティ
        private bool Mdf {
            get { return mdfi; }
            // Writes made while setmode is true are dropped. Every write of true raises Changed,
            // even if Mdf was already true; writing false raises nothing.
            set {
                if (setmode) { return; }

                mdfi = value;
                if (value && dc != null) { dc(this, null); }
            }
        }
        private bool mdfi;
        public ToolTip tips { get; set; }

        //---------------------------------------------
        //public

        public TmbsCtrlr() {
            this.InitializeComponent();
            // Slots six and seven are shown only at lower scaling. For example, dpi 1.25 shows t6
            // but hides t7. Hidden slots are still loaded, checked and saved.
            this.t6Cbx.Visible = MainFrm.dpi < 1.5;
            this.t7Cbx.Visible = MainFrm.dpi < 1.25;
        }
        internal void load(ref cnf cnf, ref AlrmCtrlr a, ref TimrCtrlr t) {
            //cfg
            this.cn = cnf;
            this.ac = a;
            this.tc = t;

            //悲しきhack
            this.setmode = true;

            //tips
            this.tips.SetToolTip(this.nmTbx, "タイトルを入力してください。");
            this.tips.SetToolTip(this.SVBtn, "保存します。");

            //set
            this.t1Cbx.SetTmb(this.cn.Tmbs[0]);
            this.t2Cbx.SetTmb(this.cn.Tmbs[1]);
            this.t3Cbx.SetTmb(this.cn.Tmbs[2]);
            this.t4Cbx.SetTmb(this.cn.Tmbs[3]);
            this.t5Cbx.SetTmb(this.cn.Tmbs[4]);
            this.t6Cbx.SetTmb(this.cn.Tmbs[5]);
            this.t7Cbx.SetTmb(this.cn.Tmbs[6]);

            // Mdf writes made during the seven SetTmb calls were ignored, and clearing Mdf
            // afterwards starts the control unmodified without raising Changed.
            this.setmode = false;
            this.Mdf = false;
        }
        /// <summary>
        /// Checks a pending unsaved launcher edit (APnl.Check, only while SVBtn is enabled), then
        /// every cCbx in the group. Stops at the first failure, which has already focused the slot
        /// and shown a warning.
        /// </summary>
        internal bool chk() {
            if (this.SVBtn.Enabled && !this.APnl.Check()) { return false; }
            foreach (Control c in this.groupBox3.Controls) {
                if (c.GetType() == typeof(cCbx) && !chk((cCbx)c)) { return false; }
            }
            return true;
        }
        /// <summary>
        /// ID 0 is a launcher with its own title, which must not match another slot's launcher
        /// title or any alarm or timer title. IDs 1–3 are fixed functions and pass. Higher IDs
        /// point at a registered alarm or timer, which must still exist.
        /// </summary>
        private bool chk(cCbx cbx) {
            if (cbx.Tmb.ID == 0) { //タスク
                if (tchk(cbx.Tmb.title, cbx) || this.ac.tchk(cbx.Tmb.title) || this.tc.tchk(cbx.Tmb.title)) {
                    cbx.Focus();
                    msgbx.wshow("ランチャー：" + cbx.Tmb.title + " は名前が重複しています。", "名前を修正してください。");
                    return false;
                }
            }

            //タスク以外で存在しなければ不正
            if (cbx.Tmb.ID < 4) { return true; }

            // isAlrm decides which controller the ID is looked up in.
            if (cbx.Tmb.isAlrm) { //アラーム
                if (this.ac.Get(cbx.Tmb.ID) == null) {
                    cbx.Focus();
                    msgbx.wshow("ランチャー：" + cbx.Tmb.title + " はアラームが存在しません。選びなおしてください。", "アラームの選択");
                    return false;
                }
            } else { // タイマー
                if (this.tc.Get(cbx.Tmb.ID) == null) {
                    cbx.Focus();
                    msgbx.wshow("ランチャー：" + cbx.Tmb.title + " はタイマーが存在しません。選びなおしてください。", "タイマーの選択");
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// A pending launcher edit is committed here without the title checks; those live in chk.
        /// All seven slots are then copied into cn.Tmbs by position.
        /// </summary>
        internal void save() {
            if (this.SVBtn.Enabled) {
                var t = (cCbx)this.Tcmb.Tag;
                var a = this.APnl.Get();
                t.SetTmb(new Thmb(0, this.nmTbx.Text, a));
                this.SVBtn.Enabled = false;
            }

            this.cn.Tmbs[0] = this.t1Cbx.Tmb;
            this.cn.Tmbs[1] = this.t2Cbx.Tmb;
            this.cn.Tmbs[2] = this.t3Cbx.Tmb;
            this.cn.Tmbs[3] = this.t4Cbx.Tmb;
            this.cn.Tmbs[4] = this.t5Cbx.Tmb;
            this.cn.Tmbs[5] = this.t6Cbx.Tmb;
            this.cn.Tmbs[6] = this.t7Cbx.Tmb;

            this.Mdf = false;
        }
        internal void PvRset() {
            this.APnl.PvRset();
        }
        //---------------------------------------------
        //events

        #region 通知領域アイコン・アクションタイプ処理

        private void Cbx_ActvChanged(object s, EventArgs e) {
            var cbx = (cCbx)s;
            // Marks only the clicked slot active before anything else. Re-clicking the slot
            // already shown returns early and keeps its unsaved edits.
            Cbx_ActvDwn(cbx);

            //hack 没 初期状態または接していた場合は何もしない
            if (this.Tcmb.Tag != null && this.Tcmb.Tag.Equals(cbx)) { return; }

            // setmode stays on for the rest of this method, while the slot's settings are shown.
            this.setmode = true;

            //以前の子要素を保存
            Zokko();
            //子要素をリセット
            hiden();
            //Cbx情報初期化
            this.Tcmb.Tag = cbx;

            // Tcmb_SelectedIndexChanged ignores setmode. When a SelectedIndex assignment below
            // actually changes the index, that handler runs and may replace the slot's Thmb. When
            // the index is unchanged it does not run, so the visibility set below is restored by
            // hand.
            if (cbx.actv) {
                if (cbx.Tmb == null) { //桁を増やしたが未接続
                    this.Tcmb.SelectedIndex = 0;
                } else {
                    switch (cbx.Tmb.ID) { //テキストを接続
                        case 0: //タグ
                            if (cbx.Tmb.actn == null) { //本来はありえない
                                this.Tcmb.SelectedIndex = 0;
                                break;
                            }

                            this.Tcmb.SelectedIndex = 6;
                            this.APnl.SetActn(cbx.Tmb.actn);
                            this.nmTbx.Text = cbx.Tmb.title;

                            this.nmTbx.Visible = true;
                            this.APnl.Visible = true;
                            // Setting nmTbx.Text fires nmTbx_TextChanged, which enables SVBtn, so
                            // it is disabled again: freshly shown values count as unchanged.
                            this.SVBtn.Enabled = false;
                            this.SVBtn.Visible = true;
                            break;
                        case 1:
                        case 2:
                        case 3:
                            // Tcmb items 1–3 are in the same order as these IDs.
                            this.Tcmb.SelectedIndex = cbx.Tmb.ID;
                            break;
                        default: //登録済みタイマー
                            // Timers are searched first, so an ID found among the timers is shown
                            // as a timer without consulting isAlrm.
                            var t = this.tc.Get(cbx.Tmb.ID);
                            if (t != null) {
                                this.Tcmb.SelectedIndex = 4;
                                this.SCmb.SelectedItem = t;
                            } else { //登録済みアラーム
                                var a = this.ac.Get(cbx.Tmb.ID);
                                if (a == null) {
                                    this.Tcmb.SelectedIndex = 0;
                                    break;
                                }

                                this.Tcmb.SelectedIndex = 5;
                                this.SCmb.SelectedItem = a;
                            }
                            this.SCmb.Visible = true;
                            break;
                    }
                }
            } else {
                this.Tcmb.SelectedIndex = 0;
            }
            // Tcmb starts disabled and becomes usable once a slot has been chosen.
            this.Tcmb.Enabled = true;

            this.setmode = false;
        }
        /// <summary>
        /// Exactly one slot ends up active; for example, clicking t3 sets t3 true and the other six
        /// false.
        /// </summary>
        private void Cbx_ActvDwn(cCbx cc) {
            this.t1Cbx.actv = cc.Equals(this.t1Cbx);
            this.t2Cbx.actv = cc.Equals(this.t2Cbx);
            this.t3Cbx.actv = cc.Equals(this.t3Cbx);
            this.t4Cbx.actv = cc.Equals(this.t4Cbx);
            this.t5Cbx.actv = cc.Equals(this.t5Cbx);
            this.t6Cbx.actv = cc.Equals(this.t6Cbx);
            this.t7Cbx.actv = cc.Equals(this.t7Cbx);
        }
        /// <summary>
        /// Resets the detail controls to the cnf defaults. Clearing nmTbx can fire
        /// nmTbx_TextChanged, which enables SVBtn, so SVBtn is disabled after it. Index -1 on SCmb
        /// is ignored by its handler.
        /// </summary>
        private void hiden() {
            this.nmTbx.Visible = false;
            this.nmTbx.Text = "";

            this.APnl.Visible = false;
            this.APnl.Clear(this.cn.dloop, this.cn.dsps, this.cn.dvolume, true);

            this.SVBtn.Visible = false;
            this.SVBtn.Enabled = false;

            this.SCmb.Visible = false;
            this.SCmb.SelectedIndex = -1;
        }
        /// <summary>
        /// Does nothing until a slot is shown (Tag set). Items 0–3 rewrite the slot at once. Items
        /// 4 and 5 only fill SCmb, so the slot changes when an entry is picked there. Item 6 waits
        /// for the launcher to be saved.
        /// </summary>
        private void Tcmb_SelectedIndexChanged(object s, EventArgs e) {
            var cb = (ComboBox)s;
            if (cb.Tag == null) { return; }

            var c = (cCbx)cb.Tag;
            this.hiden();
            this.Mdf = true;

            // The slot's check state shows whether any function is assigned ("none" is index 0).
            c.Checked = this.Tcmb.SelectedIndex > 0;
            switch (this.Tcmb.SelectedIndex) {
                case 0:
                    c.SetTmb(new Thmb());
                    break;
                case 1: //FRM
                    c.SetTmb(new Thmb(1, "設定"));
                    break;
                case 2: //TMR
                    c.SetTmb(new Thmb(2, "タイマー"));
                    break;
                case 3: //LST
                    c.SetTmb(new Thmb(3, "アラーム"));
                    break;
                case 4: //登録タイマー
                    this.SCmb.Items.Clear();
                    this.SCmb.Items.AddRange(this.tc.Get());
                    this.SCmb.Visible = true;
                    break;
                case 5: //登録アラーム
                    this.SCmb.Items.Clear();
                    this.SCmb.Items.AddRange(this.ac.Get());
                    this.SCmb.Visible = true;
                    break;
                case 6: //タグ
                    this.nmTbx.Visible = true;

                    this.APnl.Visible = true;

                    this.SVBtn.Enabled = false;
                    this.SVBtn.Visible = true;
                    break;
            }
        }
        /// <summary>
        /// Runs only on a real user choice: not under setmode, not for an empty selection, and only
        /// while Tcmb is on registered timer or alarm. The item's runtime type chooses the alarm
        /// flag on the new Thmb.
        /// </summary>
        private void SCmb_SelectedIndexChanged(object s, EventArgs e) {
            if (this.setmode) { return; }

            //選択無しは
            if (this.SCmb.SelectedIndex < 0) { return; }
            if (this.Tcmb.SelectedIndex != 4 && this.Tcmb.SelectedIndex != 5) { return; }

            this.Mdf = true;

            var t = (cCbx)this.Tcmb.Tag;
            var i = this.SCmb.SelectedItem;
            if (i == null) {
                t.SetTmb(new Thmb());
            } else if (i.GetType() == typeof(Alrm)) {
                var a = (Alrm)i;
                t.SetTmb(new Thmb(a.ID, a.title, a.actn, true));
            } else {
                var a = (Timr)i;
                t.SetTmb(new Thmb(a.ID, a.title, a.actn));
            }
        }
        /// <summary>
        /// If the action kind is unchanged and the slot already has a title, that title is kept.
        /// Otherwise a unique title is built from the action text by nnm.
        /// </summary>
        private void APnl_Act_Changed(object s, EventArgs e) {
            var t = (cCbx)this.Tcmb.Tag;
            if (t == null) { return; }

            var a = this.APnl.Get();
            if (t.Tmb != null && t.Tmb.actn != null && a.Actn.Equals(t.Tmb.actn.Actn) && !string.IsNullOrEmpty(t.Tmb.title)) {
                // Assigning only when different avoids a needless TextChanged.
                if (!this.nmTbx.Text.Equals(t.Tmb.title)) { this.nmTbx.Text = t.Tmb.title; } //ウナる
            } else {
                this.nmTbx.Text = nnm(a.ToString(), t);
            }

            this.Mdf = true;
            this.SVBtn.Enabled = true;
        }
        private void APnl_Val_Changed(object sender, EventArgs e) {
            this.Mdf = true;
            this.SVBtn.Enabled = true;
        }
        /// <summary>
        /// Runs before another slot is shown. If the launcher has unsaved edits and the user
        /// agrees, it fills an empty title or makes a clashing one unique, then commits. On
        /// refusal, hiden discards the edits.
        /// </summary>
        private void Zokko() {
            if (this.SVBtn.Enabled && msgbx.ynshow("アクションが変更されています。\r\n保存しますか？", "変更確認")) {
                var t = (cCbx)this.Tcmb.Tag;
                var a = this.APnl.Get();
                if (string.IsNullOrEmpty(nmTbx.Text)) {
                    if (t.Tmb != null && t.Tmb.actn != null && a.Actn.Equals(t.Tmb.actn.Actn) && !string.IsNullOrEmpty(t.Tmb.title)) {
                        this.nmTbx.Text = t.Tmb.title;
                    } else {
                        this.nmTbx.Text = nnm(a.ToString(), t);
                    }
                } else if (tchk()) {
                    this.nmTbx.Text = nnm(this.nmTbx.Text, t);
                }

                t.SetTmb(new Thmb(0, this.nmTbx.Text, a));
                this.SVBtn.Enabled = false;
            }
        }
        /// <summary>
        /// Unlike Zokko, this never renames. Any empty or duplicate title gives a warning and
        /// leaves the edit pending with SVBtn still enabled.
        /// </summary>
        private void SVBtn_Click(object sender, EventArgs e) {
            if (!APnl.Check()) { return; }

            var t2 = (cCbx)this.Tcmb.Tag;
            var a = this.APnl.Get();
            if (string.IsNullOrEmpty(nmTbx.Text)) {
                msgbx.wshow("タイトルを入力してください。", "c7 入力確認");
            } else if (tchk(nmTbx.Text, t2)) {
                msgbx.wshow("タイトルが重複しています。変更してください。", "c7 入力確認");
            } else if (this.ac.tchk(nmTbx.Text)) {
                msgbx.wshow("アラームとタイトルが重複しています。変更してください。", "c7 入力確認");
            } else if (this.tc.tchk(nmTbx.Text)) {
                msgbx.wshow("タイマーとタイトルが重複しています。変更してください。", "c7 入力確認");
            } else {
                t2.SetTmb(new Thmb(0, this.nmTbx.Text, a));
                this.SVBtn.Enabled = false;
            }
        }
        #endregion

        /// <summary>
        /// Any non-empty Text set on a slot is moved into its tooltip, leaving only the image.
        /// Setting Text to null re-raises this event, which then returns at the empty check.
        /// </summary>
        private void Cbx_TextChanged(object s, EventArgs e) {
            var c = (cCbx)s;
            if (string.IsNullOrEmpty(c.Text)) { return; }

            this.tips.SetToolTip(c, c.Text);
            c.Text = null;
        }

        #region 補助関数

        private void nmTbx_TextChanged(object sender, EventArgs e) {
            this.Mdf = true;
            this.SVBtn.Enabled = true;
        }
        /// <summary>
        /// Appends "(1)", "(2)" and so on until the title clashes with no other launcher slot,
        /// alarm or timer. For example, if "A" and "A(1)" are taken, the result is "A(2)".
        /// </summary>
        private string nnm(string t, cCbx x = null) {
            //タイトルが他と重複しないように。
            var ret = t;
            var i = 1;
            while (tchk(ret, x) || this.ac.tchk(ret) || this.tc.tchk(ret)) {
                ret = t + i.ToString("(0)");
                i++;
            }

            return ret;
        }
        private bool tchk() {
            return this.ac.tchk(nmTbx.Text) || this.tc.tchk(nmTbx.Text) || tchk(nmTbx.Text);
        }
        /// <summary>
        /// Compares only launcher slots (ID 0), skips slot x and uses an exact, case-sensitive
        /// match.
        /// </summary>
        internal bool tchk(string t, cCbx x = null) {
            foreach (Control c in this.groupBox3.Controls) {
                if (c.GetType() != typeof(cCbx) || c.Equals(x)) { continue; }

                var tt = ((cCbx)c).Tmb;
                if (tt.ID == 0 && t.Equals(tt.title)) { return true; }
            }
            return false;
        }
        #endregion
    }
}
