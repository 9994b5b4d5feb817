using System.Windows.Forms;

namespace c7
{
    // タイマーリストのアイテム
    internal class TmrLstItem : ListViewItem
    {
        Timr tm;

        /// <summary>
        /// The timer shown by this item. Setting it also refreshes the text, which is the title
        /// that TimrCtrlr's checks and sorter compare.
        /// </summary>
        internal Timr Timr
        {
            get { return tm; }
            set
            {
                tm = value;
                Text = tm.title;
                ToolTipText = tm.SpnToString();
            }
        }

        internal TmrLstItem(Timr t)
        {
            Timr = t;
        }

        // 編集中のインデックスとして登録
        internal void Setidx(ref TimerEditer te)
        {
            te.idx = Index;
        }

        /// <summary>
        /// Writes the editor's values into the held timer instead of swapping it, so lists that
        /// hold this instance (such as the launcher's combo box) see the new values. The
        /// thumbnail index and the ID are not edited by the editor, so they are kept.
        /// </summary>
        internal void F5(Timr t)
        {
            tm.title = t.title;
            tm.Tspn = t.Tspn;
            tm.Cnta = t.Cnta;
            tm.Actv = t.Actv;
            tm.StartDT = t.StartDT;
            tm.onDel = t.onDel;
            tm.JActv = t.JActv;
            tm.MIcon = t.MIcon;
            tm.actn = t.actn;
            Timr = tm;
        }
    }
}
