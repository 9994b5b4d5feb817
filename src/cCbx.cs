/*
 * A small flat radio-style button standing for one Thmb. AutoCheck is off, so a click never checks
 * it; its active state is a two-pixel border set on focus entry and reported through ActvChanged.
 * SetTmb picks the caption and image from the Thmb.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace c7 {
	public class cCbx : RadioButton {
		public event EventHandler<EventArgs> ActvChanged;
		internal Thmb Tmb { get; private set; }
		internal bool actv {
			// The state lives only in the border width, so anything else setting BorderSize
			// changes actv too.
			get { return FlatAppearance.BorderSize == 2; }
			set { FlatAppearance.BorderSize = value ? 2 : 0; }
		}
		public cCbx() {
			AutoCheck = false;
			AutoSize = false;
			Text = "";
			Width = 22;
			Height = 22;
			Appearance = Appearance.Button;
			FlatStyle = FlatStyle.Flat;
			FlatAppearance.BorderColor = Color.FromArgb(255, 128, 128);
			FlatAppearance.BorderSize = 0;
			TextImageRelation = TextImageRelation.ImageAboveText;
			BackgroundImageLayout = ImageLayout.Stretch;
			BackgroundImage = Properties.Resources.non;
			UseVisualStyleBackColor = true;
		}
		internal void SetTmb(Thmb t) {
			Tmb = t;
			Text = t.title;
			// -1 shows the empty image, 0 the action's image by key, and 1 to 3 fixed resources;
			// any other ID builds an icon from isAlrm and the action key.
			switch (t.ID) {
				case -1: Image = Properties.Resources.non; break;
				case 0: Image = RscCtrlr.GetABmp(t.actn.key); break;
				case 1: Image = RscCtrlr.GetBmp("cnf"); break;
				case 2: Image = RscCtrlr.GetBmp("tmr"); break;
				case 3: Image = RscCtrlr.GetBmp("alr"); break;
				default: Image = RscCtrlr.MkIcon(t.isAlrm, t.actn.key); break;
			}
		}
		protected override void OnEnter(EventArgs e) {
			actv = true; base.OnEnter(e);
			// Raised after the base handling, with null arguments; nothing here clears actv again.
			if (ActvChanged != null) ActvChanged(this, null);
		}
		/// <summary>
		/// The constructor's 22×22 replaces this default.
		/// </summary>
		protected override Size DefaultSize { get { return new Size(18, 18); } }
	}
}
