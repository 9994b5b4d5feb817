/*
 * An owner-drawn combo box that maps its ten list positions to AAction values in both directions
 * and paints each item as a bitmap followed by its text. The Actn getter and setter and the bitmap
 * switch in OnDrawItem all use the same index order, sound, nTsk, http, wol, shDwn, lgoff, rboot,
 * sleep, Moff, cmd. Items must be added in that order so that text, icon and value line up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using c7.Properties;

namespace c7
{
	class ActionCombo : ComboBox
	{
		public AAction Actn {
			get {
				// A SelectedIndex of -1 (nothing selected) or above 9 falls to the default, so an
				// empty selection reads as AAction.sound.
				switch (SelectedIndex)
				{
					case 0: return AAction.sound;
					case 1: return AAction.nTsk;
					case 2: return AAction.http;
					case 3: return AAction.wol;
					case 4: return AAction.shDwn;
					case 5: return AAction.lgoff;
					case 6: return AAction.rboot;
					case 7: return AAction.sleep;
					case 8: return AAction.Moff;
					case 9: return AAction.cmd;
					default: return AAction.sound;
				}
			}
			set
			{
				// Assigning SelectedIndex on an empty list throws, so the setter returns and
				// leaves the selection unchanged. The later cases also need at least that many
				// items to be present.
				if (Items.Count == 0) return;
				AAction a = value;
				switch (a)
				{
					case AAction.sound: SelectedIndex = 0; return;
					case AAction.nTsk: SelectedIndex = 1; return;
					case AAction.http: SelectedIndex = 2; return;
					case AAction.wol: SelectedIndex = 3; return;
					case AAction.shDwn: SelectedIndex = 4; return;
					case AAction.lgoff: SelectedIndex = 5; return;
					case AAction.rboot: SelectedIndex = 6; return;
					case AAction.sleep: SelectedIndex = 7; return;
					case AAction.Moff: SelectedIndex = 8; return;
					case AAction.cmd: SelectedIndex = 9; return;
				}
			}
		}
		public ActionCombo()
			: base()
		{
			ItemHeight = 20;
			// OwnerDrawFixed gives every item the 20-pixel ItemHeight and routes all painting
			// through OnDrawItem.
			DrawMode = DrawMode.OwnerDrawFixed;
		}
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Nothing is painted while RscCtrlr.Actv is false, not even the background.
			if (!RscCtrlr.Actv) return;
			
			var ga = e.Graphics;
			{
				e.DrawBackground();
				ga.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

				// Text is gray when the control is disabled, highlight text when the item has
				// focus, and ForeColor otherwise.
				using (var sbr = new SolidBrush(!Enabled ? SystemColors.GrayText :
				((e.State & DrawItemState.Focus) == DrawItemState.Focus) ? SystemColors.HighlightText : ForeColor))
				{
					Bitmap anni = null;
					// An index of -1 is the edit area with nothing selected; it gets placeholder
					// text and no bitmap.
					string anit = e.Index < 0 ? "選択して下さい" : Items[e.Index].ToString();

					switch (e.Index) {
						case 0: anni = RscCtrlr.GetABmp("snd"); break;
						case 1: anni = RscCtrlr.GetABmp("tsk"); break;
						case 2: anni = RscCtrlr.GetABmp("http"); break;
						case 3: anni = RscCtrlr.GetABmp("wol"); break;
						case 4: anni = RscCtrlr.GetABmp("sdn"); break;
						case 5: anni = RscCtrlr.GetABmp("lof"); break;
						case 6: anni = RscCtrlr.GetABmp("rbt"); break;
						case 7: anni = RscCtrlr.GetABmp("slp"); break;
						case 8: anni = RscCtrlr.GetABmp("mof"); break;
						case 9: anni = RscCtrlr.GetABmp("cmd"); break;
					}

					// For example, bounds at (0,20) with a 16-pixel-wide bitmap put the image at
					// (2,21) and the text at (20,21).
					var loc = e.Bounds.Location;
					loc.Offset(2, 1);
					if (anni != null)
					{
						ga.DrawImage(anni, loc);
						loc.Offset(anni.Width + 2, 0);
					}
					ga.DrawString(anit, Font, sbr, loc);
				}
				e.DrawFocusRectangle();
			}

		}

	}

}
