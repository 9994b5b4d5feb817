/*
 * Drives the application's taskbar presence through TaskbarManager: thumbnail toolbar buttons, the
 * thumbnail clip region, progress and overlay badge. The manager is connected lazily on the first
 * Reset or StrtTskBar call, which creates seven disabled buttons whose clicks all forward to
 * CmdClick. Later, TmbReMake rebuilds each button from the matching cnf.Tmbs entry, while TChnge
 * reapplies the main form's TmbRct as the thumbnail clip. TmbSync and the progress and badge
 * methods then adjust the appearance while the program runs.
 */
using System;
using System.Windows.Forms;

using c7.Properties;

namespace c7
{
	/// <summary>
	/// タスクバー制御はMainFrmオブジェクトか、コンフィグオブジェクトに依存している。
	/// </summary>
	class TskBar : IDisposable
	{
		/// <summary>タスクバーのお世話役</summary>
		private TaskbarManager Tbar;

		/// <summary>タスクバーのタブの画像のお世話役</summary>
		private c7.ThumbnailToolBarButton[] tbs;

		/// <summary>
		/// Configuration supplied by the caller: Tmbs defines the buttons, TmClr enables the
		/// clear-button override, and Ntfy suppresses time-based progress.
		/// </summary>
		private cnf cnf;

		#region プロパティ
		/// <summary>タスクバーのアプリケーション ID</summary>
		internal String AppID { get { return Tbar.ApplicationId; } }

		/// <summary>タスクバー制御要素が実際に立ち上がってるかどうか</summary>
		internal Boolean Actv { get { return (Tbar != null); } }

		/// <summary>実施するアクション、例えばWeb開くとかに紐づけられたサムネイルをクリックしたとき、メイン側にそのクリックを受け渡す際のイベント</summary>
		internal event EventHandler CmdClick;
		#endregion

		#region コンストラクタ、初接続など
		/// <summary>
		/// Construction only stores the configuration. The taskbar is first touched by Reset or
		/// StrtTskBar, and SetOvrlay, SetProg, TmbSync and TmbVwClr need one of those to have run.
		/// </summary>
		internal TskBar(ref cnf c) { this.cnf = c; }

		/// <summary>非表示状態(初期値)から表示状態になったときに実施する</summary>
		/// <param name="m"></param>
		private void FirstCnct(MainFrm m)
		{
			Tbar = TaskbarManager.Instance;//タスクバー制御機構にアクセス
			Tbar.ApplicationId = "EvlaRen_c7";//アプリケーションIDを指定

			// Seven buttons are created up front, all disabled. TmbReMake later fills them by
			// position, so cnf.Tmbs must hold no more than seven entries.
			tbs = new ThumbnailToolBarButton[7];//サムネイルの用意

			//初期状態からボタンを用意しておく
			for (int i = 0; i < tbs.Length; i++)
			{
				tbs[i] = new ThumbnailToolBarButton(Resources.non, "設定なし");
				tbs[i].Click += new EventHandler<ThumbnailButtonClickedEventArgs>(Tmb_Click);//クリック時のイベントハンドラを指定

				tbs[i].Enabled = false;//非表示状態
			}

			//事前定義したサムネイルを玄関に飾る
			Tbar.ThumbnailToolBars.AddButtons(m.Handle, tbs);

			//タスクバー用のプレビューを先に定義しておいて玄関に飾る
			Tbar.TabbedThumbnail.SetThumbnailClip(m.Handle, m.TmbRct);
		}

		private void ReCnct(MainFrm m)
		{
			// コンストラクタで生成したままの場合
			if (Tbar.OwnerHandle != m.Handle)
			{
				return;
			}

			// 現状実施することなし
		}

		#endregion

		#region 表示／非表示の状態遷移時
		/// <summary>本体が非表示状態に遷移するとき(リセット)</summary>
		/// <param name="m"></param>
		/// <param name="edt"></param>
		internal void Reset(MainFrm m, Boolean edt)
		{
			// Connects on first use; otherwise work continues only when ResetHandle returns true,
			// and stops without rebuilding when it returns false.
			if (Tbar == null)
			{
				//初起動、もしくはWrapperごと終了したのちに呼ばれたとき
				FirstCnct(m);
			}
			else if (Tbar.ResetHandle() == true)
			{
				//設定や表示後表示側が居なくなり、非表示状態になったとき
				ReCnct(m);
			}
			else
			{
				return;
			}

			//サムネイルをデフォルトに戻す
			TmbReMake(edt);

			//進捗バーの明示的なオフ
			Tbar.SetProgressState(TaskbarProgressBarStatus.NoProgress);

			TChnge(m);
		}

		/// <summary>本体が表示状態に遷移するとき(スタート)</summary>
		/// <param name="m"></param>
		/// <param name="edt"></param>
		internal void StrtTskBar(MainFrm m, Boolean edt)
		{
			// Unlike Reset, when ResetHandle returns true this re-registers the existing buttons
			// on the form's handle.
			if (Tbar == null)
			{
				//初起動、もしくはWrapperごと終了したあとに呼ばれたとき
				FirstCnct(m);
			}
			else if (Tbar.ResetHandle() == true)
			{
				//設定や表示後表示側が居なくなり、非表示状態になったとき
				Tbar.ThumbnailToolBars.AddButtons(m.Handle,tbs);
			}
			else
			{
				return;
			}

			//サムネイルをデフォルトに戻す
			TmbReMake(edt);

			//進捗バーの明示的なオフ
			Tbar.SetProgressState(TaskbarProgressBarStatus.NoProgress);

			TChnge(m);
		}
		#endregion

		#region サムネイル変更時
		/// <summary>トリガは表示側の変更なので、メイン側で変更要求を行ってきた場合に呼ばれる</summary>
		internal void TChnge(MainFrm m)
		{
			if (Tbar == null)
				return;

			// The clip is cleared before being set again from m.TmbRct.
			Tbar.TabbedThumbnail.ClearThumbnailClip(m.Handle);
			Tbar.TabbedThumbnail.SetThumbnailClip(m.Handle, m.TmbRct);
		}

		/// <summary>タスクバーサムネイルを設定情報に基づいて作る</summary>
		internal void TmbReMake(Boolean edt)
		{
			for (int i = 0; i < cnf.Tmbs.Count; i++)
				ReMake(i, cnf.Tmbs[i], edt);
		}
		private void ReMake(int i, Thmb t, Boolean edt)
		{
			// ID -1 hides the button, 0 binds it to an action, and 1 to 3 are fixed buttons that
			// are hidden while edt is true. Any other ID gets an icon built from isAlrm and the
			// action key, with its active state taken from CDAs for alarms and from CDTs
			// otherwise.
			switch (t.ID)
			{
				case -1:
					//何もしないやつは非表示にする
					tbs[i].BtnHide();
					break;

				case 0:
					//アクションに紐づいているものなら、アクションの形跡を残す
					if (t.actn.Actn == AAction.sound)
					{
						tbs[i].BtnChngeTA(ref t, RscCtrlr.GetABmp(t.actn.key));
						tbs[i].IcnChnge(t.actn.plyng);
					}
					else
						tbs[i].BtnChnge(ref t, RscCtrlr.GetABmp(t.actn.key));

					break;

				case 1:
					if (edt)
						tbs[i].BtnHide();
					else
						tbs[i].BtnChnge(ref t, RscCtrlr.GetBmp("cnf"));

					break;

				case 2:
					if (edt)
						tbs[i].BtnHide();
					else
						tbs[i].BtnChnge(ref t, RscCtrlr.GetBmp("tmr"));

					break;

				case 3:
					if (edt)
						tbs[i].BtnHide();
					else
						tbs[i].BtnChnge(ref t, RscCtrlr.GetBmp("alr"));

					break;

				default:
					tbs[i].BtnChngeTA(ref t, RscCtrlr.MkIcon(t.isAlrm, t.actn.key));

					if (t.isAlrm == true)
						tbs[i].IcnChnge(CDAs.Get(t.ID).Actv);
					else
						tbs[i].IcnChnge(CDTs.IsActv(t.ID));

					break;
			}
		}
		#endregion

		#region サムネイルの外観の時間的変化

		/// <summary>
		/// ツールチップが一致するサムネイルボタンのアイコンを実行状態に合わせる
		/// </summary>
		/// <param name="t"></param>
		/// <param name="actv"></param>
		internal void TmbSync(string t, bool actv)
		{
			for (int i = 0; i < tbs.Length; i++)
			{
				// Only the first button whose tooltip matches is updated.
				if (tbs[i].Tooltip.Equals(t))
				{
					tbs[i].IcnChnge(actv);
					break;
				}
			}
		}

		/// <summary>クリップボード表示系の場合のサムネイル上書き</summary>
		internal void TmbVwClr()
		{
			if (!cnf.TmClr) return;
			// Button 0 is overwritten with a clear button only when cnf.TmClr is set; TmbReMake
			// restores it from the configuration.
			Thmb t = new Thmb(4, "クリア");

			//クリップボードのBitmap表示の場合はなくす
			tbs[0].BtnChnge(ref t, RscCtrlr.GetBmp("clr"));
		}

		/// <summary>
		/// Clicks from all seven buttons funnel into CmdClick with the button's own sender and
		/// event args.
		/// </summary>
		private void Tmb_Click(object s, EventArgs e) { if (CmdClick != null) CmdClick(s, e); }
		#endregion

		#region 小さな変化(バッジ／進捗バー)

		/// <summary>起動中のアプリクリックに対するバッジの設定</summary>
		/// <param name="HIcn">バッジとして表示するアイコンを読み込んだハンドル</param>
		/// <param name="t">アイコンの説明文</param>
		internal void SetOvrlay(IntPtr HIcn, String t) { Tbar.SetOverlayIcon(HIcn, t); }

		/// <summary>進捗バーの状態変更</summary>
		/// <param name="pr">現在値</param>
		/// <param name="max">最大値</param>
		/// <param name="st">進捗の状態を表す列挙体/NoProgressの場合は値を設定しない</param>
		internal void SetProg(int pr, int max, TaskbarProgressBarStatus st)
		{
			// With NoProgress the value is left untouched and only the state is applied.
			if (st != TaskbarProgressBarStatus.NoProgress)
				Tbar.SetProgressValue(pr, max);

			Tbar.SetProgressState(st);
		}

		internal void SetProg(TimeSpan c, TimeSpan mx, TaskbarProgressBarStatus st)
		{
			//通知から SetProg(値の計算)は処理が過多になるのでやらない
			if (cnf.Ntfy)
				return;

			// The result is the elapsed share of mx when c is the time left: c = 30 s and mx = 120
			// s give (1 − 0.25) × 100 = 75.
			int p = (int)((1 - ((float)c.TotalSeconds / mx.TotalSeconds)) * 100);
			SetProg(p, 100, st);
		}
		#endregion

		#region リソースの開放
		/// <summary>
		/// Only the buttons are disposed; the TaskbarManager instance is left as is.
		/// </summary>
		public void Dispose()
		{
			if (tbs != null)
				for (int i = 0; i < tbs.Length; i++)
				{
					tbs[i].Dispose();
				}

			GC.SuppressFinalize(this);
		}
		#endregion

	}
}
