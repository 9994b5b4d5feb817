/*
 * Keeps a static list of CDT timers built from the configuration's active Timr entries, and
 * starts, stops, pauses, resumes and rebuilds them by matching either a Timr or a title. SetUp
 * must run first, because it creates the list and stores the two handlers that every CDT created
 * here, now or later, is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace c7
{
    #region Timers
    static class CDTs // CustumTimer登録CusotmTimer・機能CustomTimer
    {
        private static List<CDT> lst;
        internal static List<CDT> List { get { return lst; } }

        /// <summary>
        /// Handlers captured by SetUp and passed to every CDT constructed in this class.
        /// </summary>
        private static CDT.CDTHndlr prgh, such;

        internal static void SetUp(ref CDT.CDTHndlr ph, ref CDT.CDTHndlr sh, ref cnf C)
        {
            prgh = ph;
            such = sh;

            lst = new List<CDT>();
            // Only entries with Actv set get a CDT; inactive ones are skipped.
            for (int i = 0; i < C.Timrs.Count; i++)
            {
                Timr TT = C.Timrs[i];
                if (TT.Actv)
                {
                    lst.Add(new CDT(ref TT, ref prgh, ref such));
                }
            }
        }

        // 追加(時間指定) or START
        internal static void AddStart(ref Timr t)
        {
            // A CDT that already matches t through Mach is restarted instead of being added again;
            // otherwise a new one is appended and started.
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].Mach(ref t))
                {
                    lst[i].Start();
                    return;
                }
            }

            lst.Add(new CDT(ref t, ref prgh, ref such));
            lst.Last().Start();
        }

        // STOP & 削除
        internal static bool StopDel(ref Timr t)
        {
            // Only the first match is stopped, disposed and removed; false means nothing matched.
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].Mach(ref t))
                {
                    lst[i].Stop();
                    lst[i].Dispose();
                    lst.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        // 削除(title)
        internal static bool StopDel(string t)
        {
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].title == t)
                {
                    lst[i].Stop();
                    lst[i].Dispose();
                    lst.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        // 休
        internal static bool Pause()
        {
            // False on an empty list lets the caller tell that nothing was paused.
            if (lst.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < lst.Count; i++)
            {
                lst[i].Pause();
            }

            return true;
        }

        // 継
        internal static void Resume()
        {
            for (int i = 0; i < lst.Count; i++)
            {
                lst[i].Resume();
            }
        }

        // 同期
        internal static bool Sync(ref Timr t)
        {
            // The first CDT found from the end whose title equals t.title is paused, disposed and
            // replaced by a new CDT built from t, then resumed. A t whose StartDT is still
            // DateTime.MinValue is given the current time first.
            for (int i = lst.Count - 1; i >= 0; i--)
            {
                if (t.title.Equals(lst[i].title))
                {
                    lst[i].Pause();
                    lst[i].Dispose();
                    lst.RemoveAt(i);

                    if (t.StartDT.Equals(DateTime.MinValue))
                    {
                        t.StartDT = DateTime.Now;
                    }
                    lst.Add(new CDT(ref t, ref prgh, ref such));
                    lst.Last().Resume();
                    return true;
                }
            }
            return false;
        }

        // 有無
        internal static bool IsActv(int id)
        {
            // True if any CDT's Timr has this ID.
            foreach (CDT cu in lst)
            {
                if (cu.Timr.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion
}
