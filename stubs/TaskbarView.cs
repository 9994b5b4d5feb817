// Stand-in for c7's button on the Windows 7 taskbar: a small window of its own that shows what
// Windows would show there. The thumbnail toolbar buttons (image, tooltip, shown or hidden; a click
// is sent to the window as WM_COMMAND/THBN_CLICKED, as Windows does), the progress state and value,
// the overlay icon and its text, the thumbnail's clip, and the jump list as a menu whose items
// start the link's program with its arguments, as Windows does.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace c7
{
	internal sealed class TaskbarView : Form
	{
		private const int Btns = 7;
		private readonly TaskbarManager tbm;
		private readonly PictureBox icon = new PictureBox();
		private readonly Label title = new Label();
		private readonly Label overlay = new Label();
		private readonly ProgressBar prog = new ProgressBar();
		private readonly Label progText = new Label();
		private readonly Button[] btns = new Button[Btns];
		private readonly Button jump = new Button();
		private readonly ContextMenuStrip jumpMenu = new ContextMenuStrip();
		private readonly ToolTip tips = new ToolTip();
		private bool pending;
		/// <summary>ShowInTaskbar has no event: the owner's place on the taskbar is looked at now and then.</summary>
		private readonly Timer watch = new Timer() { Interval = 1000 };

		internal TaskbarView(TaskbarManager m)
		{
			tbm = m;
			Text = "タスクバー (c7 の代役)";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Font = new Font("Meiryo UI", 9);
			ClientSize = new Size(8 + Btns * 68, 160);
			Rectangle wa = Screen.PrimaryScreen.WorkingArea;
			Location = new Point(wa.Left + 4, wa.Bottom - Height - 4);

			icon.SetBounds(4, 4, 40, 40);
			icon.SizeMode = PictureBoxSizeMode.Zoom;
			title.SetBounds(48, 4, ClientSize.Width - 52, 20);
			overlay.SetBounds(48, 24, ClientSize.Width - 52, 20);
			prog.SetBounds(4, 50, ClientSize.Width - 110, 18);
			prog.Minimum = 0;
			progText.SetBounds(ClientSize.Width - 102, 50, 100, 18);
			// Hidden buttons take no room, as on the taskbar's thumbnail toolbar.
			FlowLayoutPanel bar = new FlowLayoutPanel() { Bounds = new Rectangle(2, 72, ClientSize.Width - 4, 52), WrapContents = false };
			for (int i = 0; i < Btns; i++)
			{
				int id = i;
				// The button's text is its tooltip, so the slots can be told apart where the art is blank.
				btns[i] = new Button() { Size = new Size(64, 48), Margin = new Padding(2), TextImageRelation = TextImageRelation.ImageAboveText, Font = new Font("Meiryo UI", 7) };
				btns[i].Click += (s, e) => ButtonClick(id);
				bar.Controls.Add(btns[i]);
			}
			Controls.Add(bar);
			jump.SetBounds(4, 126, ClientSize.Width - 8, 28);
			jump.Text = "ジャンプリスト";
			jump.Click += (s, e) => ShowJumpList();
			Controls.AddRange(new Control[] { icon, title, overlay, prog, progText, jump });
			watch.Tick += (s, e) =>
			{
				Form o = tbm.Owner;
				if (o != null && !o.IsDisposed && o.ShowInTaskbar != Visible)
					Sync();
			};
			watch.Start();
			// The caption is the window's text as it is now, as on Windows' taskbar.
			m.Owner.TextChanged += (s, e) => Sync();
		}

		protected override bool ShowWithoutActivation { get { return true; } }

		/// <summary>Redraws from the manager's state once the current message is done.</summary>
		internal void Sync()
		{
			if (pending || IsDisposed)
				return;
			Form o = tbm.Owner;
			if (o == null || o.IsDisposed || !o.IsHandleCreated)
				return;
			pending = true;
			o.BeginInvoke(new Action(Draw));
		}

		private void Draw()
		{
			pending = false;
			Form o = tbm.Owner;
			if (IsDisposed || o == null || o.IsDisposed)
				return;

			// The button is there while the owner is on the taskbar.
			if (!o.ShowInTaskbar)
			{
				if (Visible)
					Hide();
				return;
			}

			title.Text = o.Text + "  [" + tbm.ApplicationId + "]";
			Bitmap b = new Bitmap(32, 32);
			using (Graphics g = Graphics.FromImage(b))
			{
				if (o.Icon != null)
					g.DrawIcon(o.Icon, new Rectangle(0, 0, 32, 32));
				if (tbm.OverlayImage != null)
					g.DrawImage(tbm.OverlayImage, new Rectangle(16, 16, 16, 16));
			}
			Image old = icon.Image;
			icon.Image = b;
			if (old != null)
				old.Dispose();
			overlay.Text = tbm.OverlayImage == null ? "" : "オーバーレイ: " + tbm.OverlayText;
			Rectangle? clip = tbm.TabbedThumbnail.Clip;
			tips.SetToolTip(icon, clip.HasValue ? "サムネイルの範囲: " + clip.Value : "サムネイル: ウィンドウ全体");

			switch (tbm.ProgressState)
			{
				case TaskbarProgressBarStatus.NoProgress:
					prog.Style = ProgressBarStyle.Blocks;
					prog.Value = 0;
					progText.Text = "進捗なし";
					break;
				case TaskbarProgressBarStatus.Indeterminate:
					prog.Style = ProgressBarStyle.Marquee;
					progText.Text = "不確定";
					break;
				default:
					prog.Style = ProgressBarStyle.Blocks;
					prog.Maximum = Math.Max(1, tbm.ProgressMaximum);
					prog.Value = Math.Max(0, Math.Min(prog.Maximum, tbm.ProgressValue));
					progText.Text = tbm.ProgressState + " " + tbm.ProgressValue + "/" + tbm.ProgressMaximum;
					break;
			}

			TaskbarWindow w = TaskbarWindowManager.Find(tbm.OwnerHandle);
			for (int i = 0; i < Btns; i++)
			{
				ThumbnailToolBarButton t = (w != null && w.ThumbnailButtons != null && i < w.ThumbnailButtons.Length) ? w.ThumbnailButtons[i] : null;
				btns[i].Visible = t != null && t.Enabled;
				if (t == null)
					continue;
				Image oi = btns[i].Image;
				btns[i].Image = t.Image == null ? null : new Bitmap(t.Image, 20, 20);
				btns[i].Text = t.Tooltip;
				if (oi != null)
					oi.Dispose();
				tips.SetToolTip(btns[i], t.Tooltip);
				btns[i].AccessibleName = t.Tooltip;
			}

			if (!Visible)
				Show();
		}

		/// <summary>Windows tells the window of a click on its thumbnail button by WM_COMMAND.</summary>
		private void ButtonClick(int id)
		{
			TaskbarWindow w = TaskbarWindowManager.Find(tbm.OwnerHandle);
			Message m = Message.Create(tbm.OwnerHandle, TaskbarWindowManager.WM_COMMAND,
				new IntPtr((TaskbarWindowManager.THBN_CLICKED << 16) | id), IntPtr.Zero);
			TaskbarWindowManager.DispatchMessage(ref m, w);
		}

		private void ShowJumpList()
		{
			jumpMenu.Items.Clear();
			string cat = "";
			foreach (JumpListEntry e in JumpList.Committed(tbm.ApplicationId))
			{
				string c = e.Category ?? "タスク";
				if (c != cat)
				{
					if (jumpMenu.Items.Count > 0)
						jumpMenu.Items.Add(new ToolStripSeparator());
					jumpMenu.Items.Add(new ToolStripLabel(c) { Font = new Font(Font, FontStyle.Bold) });
					cat = c;
				}
				JumpListEntry en = e;
				ToolStripMenuItem it = new ToolStripMenuItem(e.Title, null, (s, a) => Launch(en));
				it.ToolTipText = e.Arguments + "  (" + e.IconPath + "," + e.IconIndex + ")";
				jumpMenu.Items.Add(it);
			}
			if (jumpMenu.Items.Count == 0)
				jumpMenu.Items.Add(new ToolStripLabel("(空)"));
			jumpMenu.Show(jump, new Point(0, 0), ToolStripDropDownDirection.AboveRight);
		}

		/// <summary>As Windows does, the link's program is started with the link's arguments.</summary>
		private static void Launch(JumpListEntry e)
		{
			Process.Start(new ProcessStartInfo(e.Path, e.Arguments) { UseShellExecute = false });
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Like the taskbar button, it goes only with its owner.
			if (e.CloseReason == CloseReason.UserClosing && tbm.Owner != null && !tbm.Owner.IsDisposed)
			{
				e.Cancel = true;
				return;
			}
			watch.Stop();
			base.OnFormClosing(e);
		}
	}
}
