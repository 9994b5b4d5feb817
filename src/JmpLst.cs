/*
 * Rebuilds the program's Windows jump list from the config and the running tasks. On each ReMake
 * call it clears the old entries and fills four categories (timers, alarms, running tasks,
 * launchers), leaving out any that are empty. The three fixed tasks are added only when not
 * editing. Each entry is a Lnk that starts the executable with a command word, an optional quoted
 * title, and an icon chosen through icx. If Refresh throws a ShellException, only the tasks are
 * kept and C.JmpAdd records that categories were refused.
 */
using System;

namespace c7
{
	/// <summary>
	/// ジャンプリスト。タスクトレイのメニュー(タイマー、アラーム、タスク、ランチャー)と同じ内容を、
	/// c7を引数付きで起動するリンクとして並べる。起動された側の引数は動作中のc7が受け取る(MainFrm.Cmdjob)。
	/// </summary>
	class JmpLst
	{
		/// <summary>アイコンライブラリ(RscCtrlr.icnps)内のアイコン番号の並び、未登録のキーはtsk</summary>
		private static readonly string[] icx = { "cnf", "tmr", "alr", "snd", "tsk", "http", "wol", "sdn", "lof", "rbt", "slp", "mof", "cmd" };

		private cnf C;
		private TskBar Tb;
		/// <summary>起動するc7の実行ファイル</summary>
		private string ep;
		private JumpList jl;

		internal JmpLst(ref cnf c, string exe, ref TskBar tb)
		{
			C = c;
			ep = exe;
			Tb = tb;
		}

		/// <summary>設定内容からジャンプリストを作り直す</summary>
		/// <param name="edt">編集中(設定・タイマー・アラームの開始を出さない)</param>
		internal void ReMake(bool edt)
		{
			if (jl == null)
				jl = new JumpList(Tb.AppID);
			jl.ClearAllUserTasks();
			jl.CustomCategories.Clear();

			// カテゴリ(トレイのサブメニューと同じ)
			JumpListCustomCategory ct = new JumpListCustomCategory("タイマー");
			foreach (Timr t in C.Timrs)
				if (t.JActv && !t.Actv)
					ct.AddJumpListItems(Lnk(t.title + " ( " + t.SpnToString() + " )", "startT", t.title, t.actn.key));

			JumpListCustomCategory ca = new JumpListCustomCategory("アラーム");
			foreach (Alrm a in C.Alrms)
				if (a.JActv)
					ca.AddJumpListItems(Lnk(a.AJTitle(), "chngA", a.title, a.actn.key));

			JumpListCustomCategory cs = new JumpListCustomCategory("タスク(の停止)");
			foreach (CDT t in CDTs.List)
				cs.AddJumpListItems(Lnk(t.title + " ( " + t.spnTostr + " )", "stopT", t.title, t.actn.key));
			DateTime n = DateTime.Now;
			foreach (Alrm a in CDAs.ActvJmp())
				cs.AddJumpListItems(Lnk(a.TskTitle(n), "stopA", a.title, a.actn.key));

			JumpListCustomCategory cr = new JumpListCustomCategory("ランチャー");
			foreach (Thmb t in C.Tmbs)
				if (t.ID >= 0)
					cr.AddJumpListItems(Lnk(t.title, "Lnch", t.title, TmbKey(t)));

			foreach (JumpListCustomCategory c in new[] { ct, ca, cs, cr })
				if (c.JumpListItems.Count > 0)
					jl.AddCustomCategories(c);

			// タスク(編集中は出さない)
			if (!edt)
				jl.AddUserTasks(Lnk("設定", "CnfSet", null, "cnf"),
								Lnk("タイマー開始", "nTimr", null, "tmr"),
								Lnk("アラーム開始", "nAlrm", null, "alr"));

			try
			{
				jl.Refresh();
				C.JmpAdd = true;
			}
			catch (ShellException)
			{
				// 履歴表示Offでカテゴリが拒否された場合はタスクだけにする(設定画面で案内する)
				C.JmpAdd = false;
				jl.CustomCategories.Clear();
				jl.Refresh();
			}
		}

		/// <summary>ジャンプリストを空にする(終了時)</summary>
		internal void Clear()
		{
			if (jl == null)
				return;
			jl.ClearAllUserTasks();
			jl.CustomCategories.Clear();
			jl.Refresh();
		}

		/// <summary>c7を「コマンド "タイトル"」の引数で起動するリンク</summary>
		private JumpListLink Lnk(string title, string cmd, string arg, string ky)
		{
			return new JumpListLink(ep, title)
			{
				Arguments = arg == null ? cmd : cmd + " \"" + arg + "\"",
				IconReference = new IconReference(RscCtrlr.icnps, IcnNo(ky))
			};
		}

		private static int IcnNo(string ky)
		{
			int i = Array.IndexOf(icx, ky);
			// An unknown key falls back to the tsk icon, index 4.
			return i < 0 ? Array.IndexOf(icx, "tsk") : i;
		}

		/// <summary>ランチャーのアイコンのキー(MainFrm.MkMenuと同じ選び方)</summary>
		private static string TmbKey(Thmb t)
		{
			// IDs 1 to 3 always map to fixed icons; any other launcher uses its action's key, or
			// tsk when it has no action.
			switch (t.ID)
			{
				case 1:
					return "cnf";
				case 2:
					return "tmr";
				case 3:
					return "alr";
				default:
					return t.actn == null ? "tsk" : t.actn.key;
			}
		}
	}
}
