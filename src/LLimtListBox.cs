/*
 * Shows LLIcn entries from a LifeLimit as owner-drawn rows, each with a dpi-scaled 32-pixel icon,
 * the message and a line for the trigger kind in llht. init must run before the first paint of an
 * entry whose IId is zero or more, since that entry's icon comes from the shared bitmap list it
 * stores. LLoad and SSort keep the items ordered by LLIcn.CompareTo, and Save writes them back to
 * Ls in that displayed order.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace c7
{
	/// <summary>
	/// ライフリミットに表示するメッセージのリストボックス
	/// </summary>
	public class LLimtListBox : ListBox
	{
		public LLimtListBox()
		{
			this.InitializeComponent();
			this.dpi = MainFrm.dpi;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.BackColor = Color.White;
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.Font = new Font("Meiryo UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
			this.ForeColor = SystemColors.WindowText;
			this.ItemHeight = 34;
			this.Margin = new Padding(0);
			this.Size = new Size(200, 242);
			this.DrawItem += new DrawItemEventHandler(this.L_DrawItem);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// ライフリミットからロード
		/// </summary>
		internal void init(ref LifeLimit f, ref List<Bitmap> b)
		{
			this.ims = b;
			this.LLoad(f.Ls);
		}

		/// <summary>
		/// リストボックスにロードする
		/// </summary>
		/// <param name="ll"></param>
		internal void LLoad(System.Collections.ObjectModel.Collection<LLIcn> ll)
		{
			this.Items.Clear();
			this.Items.AddRange(ll.ToArray());
			this.Sort();
			this.Refresh();
		}

		internal void Save(ref LifeLimit f)
		{
			// Ls is emptied and refilled from Items, so the LifeLimit ends up holding the same
			// entries in sorted display order.
			f.Ls.Clear();
			foreach (LLIcn i in this.Items)
			{
				f.Ls.Add(i);
			}
		}

		/// <summary>
		/// OwnerDrawFixed
		/// </summary>
		/// <param name="s"></param>
		/// <param name="e"></param>
		private void L_DrawItem(object s, DrawItemEventArgs e)
		{
			if (this.DesignMode || e.Index < 0) { return; }

			// The Graphics belongs to the draw event and must not be disposed here.
			Graphics g = e.Graphics;
			{
				e.DrawBackground();
				LLIcn li = (LLIcn)this.Items[e.Index];

				Point p = e.Bounds.Location;
				p.Offset((int)(2 * this.dpi), (int)(2 * this.dpi));
				Rectangle rr = new Rectangle(p.X, p.Y, (int)(32 * this.dpi), (int)(32 * this.dpi));
				// A negative IId loads the icon from the path in ips; otherwise a clone of the
				// shared bitmap is drawn so the using block disposes only the clone. Any failure
				// draws placeholder text in the icon area instead.
				try
				{
					//アイコンファイルから描画
					using (Image m = li.IId < 0 ? Image.FromFile(li.ips) : (Bitmap)this.ims[li.IId].Clone())
						g.DrawImage(m, rr);
				}
				catch
				{//止む無いのでファイルが使えなかった場合は文字を描画しておく。
					TxR.Draw(g, "ファイル未対応", e.Font, e.ForeColor, rr);
				};
				// At dpi 1.0 the icon spans x 2 to 34, so text starting at 40 leaves a 6-pixel
				// gap.
				p.Offset((int)(38 * this.dpi), (int)(1 * this.dpi));
				TxR.Draw(g, li.msg, e.Font, e.ForeColor, p);
				p.Offset(0, (int)(16 * this.dpi));
				// Only these three llht values draw a second line; any other value leaves it
				// blank.
				switch (li.llht)
				{
					case LLht.time:
						TxR.Draw(g, li.jst.ToShortTimeString() + " に表示", e.Font, e.ForeColor, p);
						break;
					case LLht.spn:
						TxR.Draw(g, li.spn.ToString() + " 経過で表示", e.Font, e.ForeColor, p);
						break;
					case LLht.pr:
						TxR.Draw(g, li.pr.ToString() + "% 経過で表示", e.Font, e.ForeColor, p);
						break;
				}
				e.DrawFocusRectangle();
			}
		}

		/// <summary>
		/// ソートをKickする
		/// </summary>
		internal void SSort()
		{
			this.Sort();
		}
		/// <summary>
		/// 簡易ソート
		/// </summary>
		protected override void Sort()
		{
			// Bubble sort that scans from the end and swaps adjacent items until a pass makes no
			// swap. For [3,1,2]: the first pass gives [1,3,2], the second gives [1,2,3], and the
			// third finds nothing to swap and stops. The strict "< 0" test keeps equal items in
			// their order.
			if (this.Items.Count > 1)
			{
				bool flag;
				do
				{
					int i = this.Items.Count - 1;
					flag = false;
					while (i > 0)
					{
						if (((LLIcn)this.Items[i]).CompareTo(this.Items[i - 1]) < 0)
						{
							LLIcn s = (LLIcn)this.Items[i];
							this.Items[i] = this.Items[i - 1];
							this.Items[i - 1] = s;
							flag = true;
						}
						i--;
					}
				} while (flag);
			}
		}

		private List<Bitmap> ims;
		private float dpi;
	}
}
