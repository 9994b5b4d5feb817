using System;
using System.Drawing;
using System.Windows.Forms;

namespace c7.MainEditer {
	/// <summary>
	/// Property panel beside one MdiFrm. MdiFrm fills cb with the editable entries (EMain, EVPC,
	/// ETmb); pg edits the chosen entry. SlctChng is the handler for MdiFrm.SelectChanged.
	/// </summary>
	internal class MdiPrp : UserControl {
		internal ComboBox cb;
		private PropertyGrid pg;
		private System.ComponentModel.IContainer components = null;
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			this.cb = new ComboBox();
			this.pg = new PropertyGrid();
			this.SuspendLayout();
			this.cb.Dock = DockStyle.Top;
			this.cb.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cb.Name = "cb";
			this.cb.TabIndex = 0;
			this.cb.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
			this.cb.SelectionChangeCommitted += new EventHandler(this.cb_SelectionChangeCommitted);
			this.pg.Dock = DockStyle.Fill;
			this.pg.Name = "pg";
			this.pg.PropertySort = PropertySort.Categorized;
			this.pg.TabIndex = 1;
			this.pg.ToolbarVisible = false;
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.pg);
			this.Controls.Add(this.cb);
			this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.Name = "MdiPrp";
			this.Size = new Size(240, 360);
			this.ResumeLayout(false);
		}
		public MdiPrp() {
			InitializeComponent();
		}
		/// <summary>
		/// The grid always shows the entry in cb, also when MdiFrm changes the list itself.
		/// </summary>
		private void cb_SelectedIndexChanged(object s, EventArgs e) {
			pg.SelectedObject = cb.SelectedItem;
		}
		/// <summary>
		/// Only an entry the user picks in cb is marked in the preview, so that MdiFrm filling cb
		/// does not move the focus.
		/// </summary>
		private void cb_SelectionChangeCommitted(object s, EventArgs e) {
			object o = cb.SelectedItem;
			if (o is EVPC) ((EVPC)o).Selected = true;
			else if (o is ETmb) ((ETmb)o).Selected = true;
			else if (o is EMain) ((EMain)o).Selected = true;
		}
		/// <summary>
		/// Follows the preview: the entry of the part that was selected or changed becomes the one
		/// shown. While the grid itself is being edited the entry stays, as the grid refreshes
		/// itself after its own edit.
		/// </summary>
		internal void SlctChng(object s, EventArgs e) {
			if (pg.ContainsFocus) return;
			for (int i = 0; i < cb.Items.Count; i++) {
				if (Mach(cb.Items[i], s)) {
					if (cb.SelectedIndex != i) { cb.SelectedIndex = i; return; }
					break;
				}
			}
			pg.Refresh();
		}
		/// <summary>
		/// The form itself stands for the EMain entry, since each panel serves one MdiFrm.
		/// </summary>
		private static bool Mach(object o, object s) {
			if (o is EVPC) return ((EVPC)o).Mach(s);
			if (o is ETmb) return ((ETmb)o).Mach(s);
			return o is EMain && s is MdiFrm;
		}
	}
}
