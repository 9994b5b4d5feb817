/*
 * Dialog that compares the stored scale C.dpi with the current scale and lets the user apply a
 * matching resource file. The constructor decides what is shown. When the scales match and
 * RscCtrlr.ChkdpiRsc finds the file, it shows a status line and disables apply. Otherwise it
 * records rfn, ndpi, ur and nExist, and keeps the file panel only for 1.25 and 1.5 when no file
 * exists. btn_fix_Click dispatches on the same scale to the RscCtrlr.SetRsc methods, and dpisuc
 * stores ndpi and closes with OK.
 */
using c7.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Cryptography;


namespace c7
{
	public partial class dpiFrm : Form
	{
		#region 宣言
		/// <summary>
		/// ur is opened by the download link, rfn is the expected file name, ndpi the scale passed
		/// in, and nExist whether its resource already exists.
		/// </summary>
		string ur, rfn;
		float ndpi;
		cnf C;
		bool nExist;

		#endregion
		#region method
		public dpiFrm()
		{
			InitializeComponent();
			Icon = Resources.icn;
		}
		public dpiFrm(ref cnf c, float dpi, string ur)
			: this()
		{
			C = c;
			cbx_fix.Checked = C.dpifix;
			// The handler is attached after Checked is loaded from C, so this initial assignment
			// doesn't trigger a save.
			cbx_fix.CheckedChanged += new EventHandler(cbx_fix_CheckedChanged);

			if (C.dpi.Equals(dpi))
				if (RscCtrlr.ChkdpiRsc(dpi))
				{
					lbl_status.Text = "最適なリソースファイルが設定されています。" + "\r\n" + dpistr(dpi);
					pnl.Hide();
					btn_fix.Enabled = false;
					lbl.Hide();
					return;
				}
				else
					lbl_status.Text = "最適なリソースファイルが設定されていません。" + "\r\n" + "最適＝" + dpistr(dpi);
			else
				lbl_status.Text = "現在＝" + dpistr(C.dpi) + "\r\n" + "最適＝" + dpistr(dpi);
			rfn = dpips(dpi);
			ndpi = dpi;
			this.ur = ur;
			nExist = RscCtrlr.ChkdpiRsc(ndpi);
			if (!nExist) {
				// The scale is multiplied by 100 and truncated, so 1.25 gives 125 and 1.5 gives
				// 150. Only these two keep the panel for picking a downloaded file.
				switch ((int)(ndpi * 100)) {
					case 125:
					case 150:
						return;
				}
				pnl.Hide();
				lbl_status.Text = "\r\n\r\n\r\n" + "1.「適用」をクリックすると標準ファイルを生成します。";
				return;
			}
			pnl.Hide();
			lbl_status.Text = "\r\n\r\n\r\n" + "1.「適用」をクリックすると既存の最適なファイルを適用します。";
		}

		static string dpistr(float dpi)
		{
			int miy = (int)(dpi * 100);
			switch (miy)
			{
				case 100:
					return "標準：96dpi" + "（" + RscCtrlr.rvr + "96.resx" + "）";
				case 125:
					return "125%：120dpi" + "（" + RscCtrlr.rvr + "120.resx" + "）";
				case 150:
					return "150%：144dpi" + "（" + RscCtrlr.rvr + "144.resx" + "）";
				default:
					// A scale of 1.75 lands here as 175, and "0%" formats it as "175%", paired
					// with the 96 file name.
					return "規格外：" + dpi.ToString("0%") + "（" + RscCtrlr.rvr + "96.resx" + "）";
			}
		}

		static string dpips(float dpi)
		{
			int miy = (int)(dpi * 100);
			switch (miy) {
				case 125:
					return RscCtrlr.rvr + "120.resx";
				case 150:
					return RscCtrlr.rvr + "144.resx";
				default:
					// Every scale other than 1.25 and 1.5 maps to the 96 file.
					return RscCtrlr.rvr + "96.resx";
			}
		}
		#endregion
		#region event

		private void lnk_dwnload_LinkClicked(object s, LinkLabelLinkClickedEventArgs e)
		{

			using (var prcs = new Process())
			{
				prcs.StartInfo.FileName = ur;
				prcs.Start();
			}
		}

		private void btn_ps_Click(object s, EventArgs e)
		{
			using (var fdlg = new OpenFileDialog())
			{
				// The first filter entry matches only the exact name rfn; the second shows all
				// files.
				fdlg.Filter = rfn + "|" + rfn + "|すべて|*.*";
				fdlg.RestoreDirectory = true;
				fdlg.CheckPathExists = true;
				fdlg.Title = rfn + " の選択";

				if (fdlg.ShowDialog() == DialogResult.OK)
					tbx_ps.Text = fdlg.FileName;
			}
		}

		private void dpiFrm_DragEnter(object s, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) e.Effect = DragDropEffects.Copy;
		}
		private void dpiFrm_DragDrop(object s, DragEventArgs e)
		{
			if (e.Effect != DragDropEffects.Copy) return;
			// Only the first dropped file is used.
			tbx_ps.Text = ((string[])e.Data.GetData(DataFormats.FileDrop))[0];
		}


		void cbx_fix_CheckedChanged(object s, EventArgs e)
		{
			// Each toggle is saved at once, whether or not apply is pressed.
			C.dpifix = cbx_fix.Checked;
			C.save();
		}

		void btn_fix_Click(object s, EventArgs e)
		{
			switch ((int)(ndpi * 100))
			{
				case 100:
					// At 100 the standard file is created only when missing, and the apply then
					// always succeeds.
					if (!nExist) RscCtrlr.SetRsc96();
					dpisuc();
					return;
				case 125:
					// When the file exists, SetRsc120 is skipped. Otherwise the path from tbx_ps
					// is tried, and a false result breaks to the message after the switch.
					if (nExist || RscCtrlr.SetRsc120(tbx_ps.Text))
					{
						dpisuc();
						return;
					}
					break;
				case 150:
					if (nExist || RscCtrlr.SetRsc144(tbx_ps.Text))
					{
						dpisuc();
						return;
					}
					break;
				default:
					msgbx.wshow("表示倍率：" + ndpi + " は最適サイズの用意がありません。標準サイズを適用しc7を起動します。", "規格外表示倍率のご案内");
					if (!nExist) RscCtrlr.SetRsc96();
					// Other scales store ndpi and save, but close without DialogResult OK.
					C.dpi = ndpi;
					C.save();
					this.Close();
					return;
			}

			msgbx.wshow(tbx_ps.Text + " は存在しない。もしくは本バージョン用のリソースファイルではありません。\r\nファイルを確かめて再度登録してください。", "ハッシュ不一致");
		}

		void dpisuc()
		{
			C.dpi = ndpi;
			// OK lets the caller tell a successful apply apart from btn_cls or the default branch.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btn_cls_Click(object s, EventArgs e)
		{
			this.Close();
		}

		#endregion


	}

}
