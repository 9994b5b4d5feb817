/*
 * Shows a LifeLimit record as editable controls: LLoad copies its fields in, and Save copies them
 * back only if something changed. Every control's change handler sets Mdf, so LLoad clears it
 * last, after its own assignments have fired those handlers. The checkbox and radio handlers also
 * enable or disable the controls that depend on them.
 */
using System;
using System.Windows.Forms;


namespace c7
{
    public partial class LLmain : System.Windows.Forms.UserControl
    {
        #region 変更有
        internal bool Mdf { get; set; }
        #endregion

        public LLmain() {
            InitializeComponent();
        }

        internal void LLoad(ref LifeLimit Lf) {

            ActvCbx.Checked  = Lf.Actv;
            DstrtPkr.Value   = Lf.Dstrt;

            LHMdRbtn.Checked = Lf.LMode;
            LHSpn.Value      = Lf.LHour;
            LTPickr.Value    = Lf.LTime;

            EDPicr.Value     = Lf.RStrt;
            EDNud.Value      = Lf.RmtAj;
            FlwrCbx.Checked  = Lf.flwr;
            MskCbx.Checked   = Lf.msk;

            // With no default case, an unlisted RmtMD leaves the radio buttons as they were.
            switch (Lf.RmtMD) {
                case (RmtMode.Eday): { EDayRbtn.Checked = true; break; }
                case (RmtMode.Lock): { LockRbtn.Checked = true; break; }
                case (RmtMode.boot): { BootRbtn.Checked = true; break; }
                case (RmtMode.Tday): { DayRbtn.Checked  = true; break; }
            }
            Mdf = false;
        }

        internal void Save(ref LifeLimit Lf) {

            // Without a change since LLoad or the last Save, Lf is left untouched.
            if (!(Mdf)) { return; }

            Lf.Actv = ActvCbx.Checked;
            Lf.Dstrt = DstrtPkr.Value;

            Lf.LMode = LHMdRbtn.Checked;
            // LHSpn allows whole numbers from 0 to 23, so the cast loses nothing.
            Lf.LHour = (int)LHSpn.Value;

            Lf.LTime = LTPickr.Value;
            Lf.RStrt = EDPicr.Value;

            Lf.RmtAj = (int)EDNud.Value;
            Lf.flwr = FlwrCbx.Checked;
            Lf.msk = MskCbx.Checked;

            // All four buttons sit in g3bx, so at most one is checked; if none is, RmtMD keeps its
            // old value.
            if (EDayRbtn.Checked) { Lf.RmtMD = RmtMode.Eday; }
            if (LockRbtn.Checked) { Lf.RmtMD = RmtMode.Lock; }
            if (BootRbtn.Checked) { Lf.RmtMD = RmtMode.boot; }
            if (DayRbtn.Checked)  { Lf.RmtMD = RmtMode.Tday; }

            Mdf = false;
        }


        private void O_Changed(object s, EventArgs e) {
            Mdf = true;
        }

        private void ActvCbx_CheckedChanged(object sender, EventArgs e) {

            g1bx.Enabled = ActvCbx.Checked;
            g2bx.Enabled = ActvCbx.Checked;
            g3bx.Enabled = ActvCbx.Checked;
            g4pnl.Enabled = ActvCbx.Checked;
            Mdf = true;
        }

        private void LTMRbtn_CheckedChanged(object sender, EventArgs e) {
            // Both radio buttons share this handler, and it reads both states, so it gives the
            // same result whichever one fires.
            LHSpn.Enabled  = LHMdRbtn.Checked;
            LTPickr.Enabled = LTMRbtn.Checked;
            Mdf = true;
        }

        private void EDayRbtn_CheckedChanged(object sender, EventArgs e) {
            // The time picker serves both the Eday and Lock modes, but the hour tolerance applies
            // only to Eday.
            EDPicr.Enabled = (EDayRbtn.Checked || LockRbtn.Checked);
            EDNud.Enabled  = EDayRbtn.Checked;
            EDLbl.Enabled  = EDayRbtn.Checked;
            Mdf = true;
        }
    }
}
