/*
 * Holds a taskbar thumbnail button's image, tooltip, enabled flag and assigned Thmb, and raises
 * Changed after each visible change. BtnChnge and BtnChngeTA both assign through Set. Only
 * BtnChngeTA keeps a base image, so that IcnChnge can switch between it and a running-state image
 * made by RscCtrlr.MkPico. That generated image is the only bitmap the button disposes. FireClick
 * turns a taskbar click into the Click event.
 */
using System;
using System.Drawing;

namespace c7
{
	/// <summary>
	/// タスクバーのサムネイルボタン。割り当てられたThmbを持ち、ツールチップはそのタイトルになる。
	/// Enabled が false の間は非表示(押せない)状態。
	/// </summary>
	public sealed class ThumbnailToolBarButton : IDisposable
	{
		/// <summary>表示中の画像</summary>
		private Bitmap img;
		/// <summary>トグル表示用の元画像(BtnChngeTAで設定)</summary>
		private Bitmap bimg;
		/// <summary>IcnChngeで作った実行中の画像(このボタンが破棄する)</summary>
		private Bitmap pimg;
		private string tip;
		private bool enbl = true;

		/// <summary>クリックされたとき(senderはこのボタン)</summary>
		public event EventHandler<ThumbnailButtonClickedEventArgs> Click;

		/// <summary>表示や状態が変わったとき、タスクバー側に知らせる</summary>
		internal event EventHandler Changed;

		public ThumbnailToolBarButton(Bitmap icon, string tooltip)
		{
			img = icon;
			tip = tooltip;
		}

		#region プロパティ
		/// <summary>表示(押せる)状態かどうか</summary>
		public bool Enabled
		{
			get { return enbl; }
			set
			{
				// An unchanged value returns early without raising Changed.
				if (enbl == value)
					return;
				enbl = value;
				OnChanged();
			}
		}

		/// <summary>ツールチップ、割り当てたThmbのタイトル</summary>
		public string Tooltip
		{
			get { return tip; }
			set
			{
				// Changed is raised even when the same text is set again.
				tip = value;
				OnChanged();
			}
		}

		/// <summary>割り当てられた実行内容、nullの場合はクリックを無視する</summary>
		public Thmb Thmb { get; private set; }

		/// <summary>表示中の画像</summary>
		internal Bitmap Image { get { return img; } }
		#endregion

		#region 見た目の変更
		/// <summary>ボタンを隠し、割り当てを外す(ツールチップも未設定に戻し、TmbSyncの一致から外す)</summary>
		public void BtnHide()
		{
			// Writes the fields directly rather than through the properties, so Changed is raised
			// once.
			Thmb = null;
			tip = "設定なし";
			bimg = null;
			enbl = false;
			OnChanged();
		}

		/// <summary>実行内容と画像を差し替えて表示する</summary>
		public void BtnChnge(ref Thmb t, Bitmap b)
		{
			bimg = null;
			Set(t, b);
		}

		/// <summary>実行中/停止中のトグル用に、元画像を保持して差し替える</summary>
		public void BtnChngeTA(ref Thmb t, Bitmap b)
		{
			// The image shown stays b until IcnChnge(true) swaps in the running-state version.
			bimg = b;
			Set(t, b);
		}

		/// <summary>実行中ならメニューと同じ実行中の印を付けた画像、停止中なら元画像にする</summary>
		public void IcnChnge(bool actv)
		{
			// Buttons set by BtnChnge or hidden by BtnHide have no base image, so they are left
			// unchanged.
			if (bimg == null)
				return;
			// The old image is disposed only after img points at its replacement, so Changed never
			// reports a disposed bitmap.
			Bitmap o = pimg;
			pimg = actv ? RscCtrlr.MkPico(bimg) : null;
			img = actv ? pimg : bimg;
			if (o != null)
				o.Dispose();
			OnChanged();
		}

		private void Set(Thmb t, Bitmap b)
		{
			Thmb = t;
			tip = t.title;
			img = b;
			enbl = true;
			// Any running-state image from the previous assignment is released, since img now
			// points at b.
			if (pimg != null)
			{
				pimg.Dispose();
				pimg = null;
			}
			OnChanged();
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
		#endregion

		/// <summary>タスクバーでクリックされたとき</summary>
		internal void FireClick(IntPtr windowHandle)
		{
			// The window handle and this button are passed to handlers through the event args.
			if (Click != null)
				Click(this, new ThumbnailButtonClickedEventArgs(windowHandle, this));
		}

		public void Dispose()
		{
			// Detaches all handlers so nothing is called after disposal; bitmaps passed in by
			// callers are not disposed.
			Click = null;
			Changed = null;
			if (pimg != null)
			{
				pimg.Dispose();
				pimg = null;
			}
		}
	}
}
