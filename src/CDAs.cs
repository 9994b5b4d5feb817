/*
 * Static store of Alrm objects held in cn.Alrms, with queries over them and the state changes an
 * alarm goes through. cn must be assigned before any call. Enable, Disable, Stop and the arrival
 * handlers change flags and Nday on the passed alarm, then funnel into Add or Del. Add replaces
 * the entry by ID or appends it and saves cn. Only Add and Del take the lock on so.
 */
using System;
using System.Collections.Generic;

namespace c7 {
	static class CDAs {
		/// <summary>
		/// Set from outside, but readable only inside this class.
		/// </summary>
		internal static cnf cn { private get; set; }

		internal static List<Alrm> Actvs(bool tdy=false)
		{
			var l = new List<Alrm>();
			foreach (var a in cn.Alrms)
			{
				if(!a.Actv) continue;
				// With tdy set, an alarm is kept when its Nday is less than a day ahead, and past
				// times count too. An Nday 30 minutes ago gives -30 minutes, which is under one
				// day, so it is kept.
				if (!tdy)
					l.Add(a);
				else if (a.Nday - DateTime.Now < TimeSpan.FromDays(1))
						l.Add(a);
			}
			return l;
		}
		internal static List<Alrm> Arived(DateTime n)
		{
			var l = new List<Alrm>();
			for (int i = 0; i < cn.Alrms.Count; i++){
				// Short-circuiting means Arived(Alrm) runs only for active, past-due alarms. It
				// has side effects: it sets Sday and saves. nRut alarms are rescheduled by it and
				// left out of the list.
				if (cn.Alrms[i].Actv && cn.Alrms[i].Nday < n && Arived(cn.Alrms[i]))
					l.Add(cn.Alrms[i]);
			}
			return l;
		}
		internal static List<Alrm> ActvJmp()
		{
			var l = new List<Alrm>();
			foreach (var a in cn.Alrms)
				if (a.Actv && a.ArType != Atype.nRut) l.Add(a);
			// Sorted by Nday, earliest first, with null entries before all others.
			l.Sort(cmprdate);
			return l;
		}
		private static int cmprdate(Alrm x, Alrm y)
		{
			if (x == null)
			{
				if (y == null)return 0;
				else return -1;
			}
			else if (y == null) return 1;
			else return x.Nday.CompareTo(y.Nday);
		}

		internal static List<Alrm> JustInTime(DateTime n)
		{
			var l = new List<Alrm>();
			for (int i = 0; i < cn.Alrms.Count; i++) {
				// Each match goes through AArive before it is listed. AArive does nothing to an
				// inactive alarm, but the alarm is still listed.
				if (cn.Alrms[i].JustInTime(n)) {
					AArive(cn.Alrms[i]);
					l.Add(cn.Alrms[i]);
				}
			}
			return l;
		}


		static readonly object so = new object();

		static void Add(Alrm a)
		{
			lock (so)
			{
				// A stored alarm with the same ID is overwritten by a; otherwise a is appended.
				// Either way cn is saved inside the lock.
				for (int i = 0; i < cn.Alrms.Count; i++)
				{
					//ID一致クエリ = 更新
					if (a.ID == cn.Alrms[i].ID)
					{
						cn.Alrms[i] = a;
						cn.save();
						return;
					}
				}
				cn.Alrms.Add(a);
				cn.save();
			}
		}
		static bool Del(Alrm a) {
			lock (so)
			{
                for (int i = 0; i < cn.Alrms.Count; i++)
                {
                    //ID一致クエリ
                    if (a.ID == cn.Alrms[i].ID)
                    {
                        // Only the first ID match is removed; the method returns false when none
                        // matches.
                        cn.Alrms.RemoveAt(i);
                        cn.save();
                        return true;
                    }
                }
            }

            return false;
        }
        internal static Alrm Get(int id)
        {
            for (int i = 0; i < cn.Alrms.Count; i++)
            {
                // Returns the first alarm with this ID, or null if none has it.
                if (id.Equals(cn.Alrms[i].ID)) return cn.Alrms[i];
            }

            return null;
        }

        internal static bool IsActv(int id)
        {
            for (int i = 0; i < cn.Alrms.Count; i++)
            {
                if (id.Equals(cn.Alrms[i].ID)) return cn.Alrms[i].Actv;
            }

            return false;
        }

        internal static Alrm Get(string t)
		{
			for (int i = 0; i < cn.Alrms.Count; i++) {
				// t must not be null, since Equals is called on it; the first title match wins.
				if (t.Equals(cn.Alrms[i].title)) return cn.Alrms[i];
			}

			return null;
		}

		//有効
		internal static void Enable(Alrm a)
		{
			if (a.Actv) return;
			a.Actv = true;
			// Re-enabling computes the next time from now rather than from the old Nday.
			a.SetNday(DateTime.Now);
			Add(a);
		}
		//無効
		internal static void Disable(Alrm a)
		{
			if (!a.Actv) return;
			a.Actv = false;
			Add(a);
		}
		//実行前の中止
		static void Cancel(Alrm a)
		{
			// A once alarm is deleted when onDel is set and deactivated otherwise. Other types
			// advance by SetNday from their current Nday.
			if(a.ArType == Atype.once)
			{
				if(a.onDel)
				{
					Del(a);
					return;
				}
				else
				{
					a.Actv = false;
					Add(a);
					return;
				}
			}
			a.SetNday(a.Nday);
			Add(a);
		}

		static bool Arived(Alrm a)
		{
			// Sday records the arrival time. An nRut alarm is only rescheduled from now, and false
			// keeps it out of Arived's list.
			a.Sday = DateTime.Now;
			if (a.ArType == Atype.nRut)
			{
				a.SetNday(DateTime.Now);
				Add(a);
				return false;
			}
			a.Actnstat = true;
			a.Infostat = true;
			Add(a);
			return true;
		}
		//時計と等価な場合
		static void AArive(Alrm a)
		{
			if(!a.Actv)return;
			a.Actnstat = true;
			a.Sday = a.Nday;

			// Hidden actions and nRut alarms don't raise Infostat. A once alarm without onDel is
			// deactivated at this point instead.
			if (a.actn.hide || a.ArType == Atype.nRut)
			{
				if (!a.onDel && a.ArType == Atype.once) a.Actv = false;
			}
			else
            {
				a.Infostat = true;
			}
			Add(a);
		}

		//実行中の停止
		internal static bool Stop(string a)
		{
			// Stops the first alarm whose title matches; returns false if none does.
			for (int i = 0; i < cn.Alrms.Count; i++)
				if (a.Equals(cn.Alrms[i].title))
				{
					Stop(cn.Alrms[i]);
					return true;
				}
			return false;
		}
		internal static void Stop(Alrm a)
		{
			if (!a.Actv) return;
			// Actnstat false means the action has not started yet, so the alarm is cancelled
			// instead of stopped.
			if (!a.Actnstat)
			{
				//起動時まで
				Cancel(a);
				return;
			}
			a.Actnstat = false;
			if (a.onDel)
			{
				Del(a);
				return;
			}
			// A once alarm ends here; any other type is rescheduled from the current time.
			switch (a.ArType)
			{
				case Atype.once:
					a.Actv = false;
					break;
				default:
					a.SetNday(DateTime.Now);
					break;
			}
			if (a.Infostat) a.Infostat = false;
			Add(a);
		}


	}
}
