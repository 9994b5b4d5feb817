/*
 * Counts a timer down one second per tick. Start loads the remaining time from the Timr's span and
 * records the start time. Each Elapsed tick subtracts a second, raising ProgChanged while time
 * remains, or stopping and raising SuccEnd at zero. Resume rebuilds the remaining time from the
 * wall clock.
 */
using System;
using System.ComponentModel;
using System.Timers;
using Timer = System.Timers.Timer;
namespace c7 {
	//いくつかのTimerオブジェクトをリスト化して、カウントダウンを行う。
	class CDT : Timer ,IDisposable{
		bool ionly;

		internal Timr Timr { get; private set; }
		internal TimeSpan cd { get; set; }
		/// <summary>
		/// A Cnta of -1 shows cd and 0 gives MinValue. Otherwise MinValue is returned while Cnta is
		/// below the remaining seconds: with Cnta 60, 90 s remaining gives MinValue and 30 s gives
		/// cd.
		/// </summary>
		internal TimeSpan  VWcd { get {
			switch(Timr.Cnta ){ case -1 : return cd;
				case 0 : return TimeSpan.MinValue;
				default : if(Timr.Cnta < cd.TotalSeconds ) return TimeSpan.MinValue; 
					return cd; } } }
		internal TimeSpan mx	 => Timr.Tspn;
		internal string title	=> Timr.title;
		internal string spnTostr=> Timr.SpnToString();
		internal EAction actn => Timr.actn;
		internal string EndStr => Timr.SpnToString() + "経過";
		internal int Thmb		=> Timr.Thmb;
		internal bool InfoOnly=> ionly;
		CDTHndlr prh; CDTHndlr suh;       
        internal delegate void CDTHndlr(CDT s);
		CDTHndlr ck;  internal event CDTHndlr ProgChanged {add { ck+=value;} remove{ ck-=value;}}
		CDTHndlr cl;  internal event CDTHndlr SuccEnd { add { cl+=value;} remove{cl-=value;}}
    /// <summary>
    /// CDT Constructor
    /// </summary>
    /// <param name="tm">Timer</param>
    internal CDT(ref Timr tm, ref CDTHndlr	ph, ref CDTHndlr sh) { 
		InitializeComponent();	//NOT Use Designer
		prh=ph;  suh=sh;
		Timr = tm;
        SuccEnd += suh;
        ProgChanged += prh;
    }
///*
///*  動作関数
///*
///*/

		internal void Start(){
			Timr.Actv = true;
			Timr.StartDT = DateTime.Now; 
			cd =Timr.Tspn; base.Start(); 
		   
		}
		internal void Stop() {Timr.Actv = false; Timr.StartDT = DateTime.MinValue; base.Stop(); }

        //タイマー周期で呼ばれるイベント
        void CDT_Elapsed(object sender, ElapsedEventArgs e) {
			cd-=TimeSpan.FromSeconds(1);
			if(cd.TotalSeconds<=0){ Stop();  
			    if (cl !=null)    cl(this);
			}
			else {
				if(ck!=null)  ck(this);
			}
		}
		internal void Pause(){base.Stop(); }
		/// <summary>
		/// After 100 s of a 300 s span, cd becomes 200 s. If the span has already run out, the
		/// timer is marked inactive and InfoOnly instead of restarting.
		/// </summary>
		internal void Resume(){ TimeSpan a = DateTime.Now-(Timr.StartDT );
			if(a<Timr.Tspn){ cd=Timr.Tspn-a;  base.Start();}
			else {
				Timr.Actv = false; Timr.StartDT = DateTime.MinValue; 
				ionly = true;
			}
		}
		internal bool Mach(ref Timr t)	=> Timr.title == t.title;
		internal bool Exist(ref cnf C){		
		  for( int i=0;i<C.Timrs.Count;i++) if(title.Equals(C.Timrs[i].title))  return true;
		  return false; 
	    }
		/// <summary>
		/// Detaches the two handlers given to the constructor before releasing the base timer.
		/// </summary>
		void	 IDisposable.Dispose() {
                ProgChanged -= prh;
                SuccEnd -= suh;
                base.Dispose();
                GC.SuppressFinalize(this);
			}
		void InitializeComponent() {
			BeginInit();
			Enabled = false;
			Interval = 1000;
            Elapsed += new ElapsedEventHandler(CDT_Elapsed);
			EndInit();
		}
	}
	
}
