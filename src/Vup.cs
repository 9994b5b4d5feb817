/*
 * Upgrades the settings object and data files at start when the stored version differs from the
 * running product version. Start keeps the passed cnf in the static c that every job reads and
 * writes. Jobset then runs, in ascending order, each conversion whose threshold is above the
 * stored version, stopping at the first one that returns false. Files are moved or copied into a
 * per-version folder under old in c.Lps, with nnm choosing an unused name so an earlier copy is
 * never overwritten. Only after every due job succeeds does setver record the new version and
 * save, so a failed run is retried at the next start.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace c7
{
	////////////////////////////////////////////////////////////
	// ファイル構造・設定形式のバージョンアップを行う
	//コード=常に文頭「v＋バージョン値」 バージョン値とは3ケタづつ対で80?? 81??
	//記述のみ=常に文頭「j＋バージョン値」 バージョン値とは3ケタづつ対で81??
	////////////////////////////////////////////////////////////
	class Vup {
		/// <summary>
		/// Shared by all jobs. Start sets it before anything else runs, because every helper reads
		/// c.Lps from it.
		/// </summary>
		private static cnf  c;
		//
		private Vup() {}
		//
		internal static bool Start(ref cnf cnf) {
			c	= cnf;
			return	Jobset();
		}
		//==========
		// ジョブリスト vup_job.cs	起動時にジョブ毎に自身を起動してバージョン値に応じた処理を行う
		private static bool Jobset() {
			int	vr	= string.IsNullOrEmpty(c.Ver)? 0 : Vcnv(c.Ver);
			if(vr.Equals(Vcnv(Application.ProductVersion))){
				return	true;
			}
			// job1002 and bup exclude each other. Settings older than 1002 get the 1002
			// conversion, and newer ones get a backup of the settings files.
			if(vr < 1002 && !job1002()){
				return	false;
			}
			if(vr >= 1002 && !bup(vr)){
				return	false;
			}
			if(vr < 1003 && !job1003()){
				return	false;
			}
			if(vr < 1020 && !job1020()){
				return	false;
			}
			if(vr < 1040 && !job1040()){
				return	false;
			}
			if(vr < 1060 && !job1060()){
				return	false;
			}
			if(vr < 1090 && !job1090()){
				return	false;
			}
			if(vr < 1100 && !job1100()){
				return	false;
			}
			if(vr < 1110 && !job1110(vr)){
				return	false;
			}
			if(vr < 1120 && !job1120()){
				return	false;
			}
			if(vr < 1130 && !job1130(vr)){
				return	false;
			}
			setver();
			return	true;
		}
		////////////////////////////////////////////////////////////
		// バージョン値の変換
		private static int	Vcnv(string vr){
			vr	= vr.Replace(".",null);
			return	Convert.ToInt32(vr);
		}
		////////////////////////////////////////////////////////////
		// バージョンアップ前のファイルをバックアップ
		private static bool	bup(int v){
			// Moves every file matching clock7_cnf.xml.* and copies the current settings file into
			// old under the stored version, failing as soon as one move fails.
			DirectoryInfo	di	= new DirectoryInfo(c.Lps);
			string	bkd	= oPas(v.ToString());	// 退避先を作成しておく
			foreach(FileInfo f in di.GetFiles("clock7_cnf.xml.*")){
				if(!oMov(f.Name,bkd)){return false;}
			}
			return	oCpy("clock7_cnf.xml",bkd);
		}
		////////////////////////////////////////////////////////////
		// バージョンアップ1002 で行う移動・修正処理
		private static bool	job1002(){
			// 書庫ファイルを1002に退避
			string	bkp	= oPas("1001");
			oMov("c7Lib.icl",bkp);
			// テーマファイルの変換
			string	exthm	= Path.Combine(c.Lps,"c7_exTheme.xml");
			List<Theme>	tma;
			// The old theme file is moved away only after it loads. The built-in themes are placed
			// ahead of the loaded ones in the saved list.
			if(File.Exists(exthm)){
				tma	= new List<Theme>();
				if(Tmload(exthm,ref tma)){
					oMov("c7_exTheme.xml",bkp);
					tma.InsertRange(0,ThemePark.GetDefs().ToArray());
					Tmsave(Path.Combine(c.Lps,"c7Themes.xml"),tma);
				}
			}
			FileInfo	fi	= new FileInfo(Path.Combine(c.Lps,"licn.icl"));
			if(fi.Exists){
				// The target is in the old folder, which the oPas call above has already created.
				fi.MoveTo(fi.FullName.Replace("licn.icl","old\\licn.icl"));
			}
			using(LifeLimit lml = new LifeLimit(c.Lps)){
				if(lml.vload()){
					// Clears the stored icon path only when it still points at the moved file,
					// then saves.
					if(lml.ips == Path.Combine(c.Lps,"licn.icl")){
						lml.ips	= "";
						lml.vsave();
					}
				}
			}
			return	true;
		}
		////////////////////////////////////////////////////////////
		// テーマ保存
		private static bool Tmsave(string ps, List<Theme> l){
			XmlSerializer	s	= new XmlSerializer(typeof(List<Theme>));
			// FileMode.Create replaces any existing file; a serializer failure returns false.
			using(FileStream fs = new FileStream(ps, FileMode.Create)){
				try {
					s.Serialize(fs, l);
				}catch{return false;}
			}
			return true;
		}
		////////////////////////////////////////////////////////////
		// テーマロード
		private static bool Tmload(string ps, ref List<Theme> l){
			XmlSerializer	s	= new XmlSerializer(typeof(List<Theme>));
			using(FileStream fs = new FileStream(ps, FileMode.Open)){
				try {
					// l is replaced only when deserializing succeeds; on failure the caller's list
					// is left as it was passed.
					l	= (List<Theme>)s.Deserialize(fs);
				}catch{return false;}
			}
			return true;
		}
		////////////////////////////////////////////////////////////
		// バージョンアップ1003 で行う移動・修正処理
		//■特殊ジョブ
		//書庫インストール・更新の直後 全てのメイン・アイコン設定クラス生成した直後に行う
		private static bool job1003(){
			// Backs up the settings file and moves the resource files, stopping at the first
			// failure. It then creates the two drawing settings if they are absent and resets them
			// to defaults for the current dpi.
			string	bkp	= oPas("1002");
			if(!oCpy("clock7_cnf.xml",bkp)){return false;}
			// ランチャー書庫の名前を変更
			if(!oMov("c7rsc96.resx",bkp)){return false;}
			if(!oMov("c7rsc120.resx",bkp)){return false;}
			if(!oMov("c7rsc144.resx",bkp)){return false;}
			// 書庫アイコン列名改
			if(!oMov("c7rsc16.icl",bkp)){return false;}
			if(!oMov("c7rsc20.icl",bkp)){return false;}
			if(!oMov("c7rsc24.icl",bkp)){return false;}
			// 描画部初期化
			if(c.M1 == null){c.M1 = new MainEdit();}
			c.M1.DefSet(MainFrm.dpi);
			if(c.M2 == null){c.M2 = new MainEdit();}
			c.M2.DefSet2(MainFrm.dpi);
			return	true;
		}
		////////////////////////////////////////////////////////////
		// バージョン1.0.2.0 から 1.0.3.0 / 1.0.4.0 / 1.0.5.0 で行う移動・修正処理
		private static bool job1020(){
			// Runs after job1003, which creates M1 and M2 when they are missing for settings older
			// than 1003.
			c.M1.Main.Loc	= c.Loc;		// 設定内容をコントローラーへ再度反映
			c.M2.Main.Loc	= c.Loc;		// 設定内容をコントローラーへ再度反映
			// サムネイル用ボタンの置換設定を確認する
			c.DefSetThmb3();
			// アラームのID採番と設定の転換
			int	i;
			for(i = 0; i < c.Alrms.Count; i ++){
				if(c.Alrms[i].ID == 0){	// ver <= 1.0.1.0 で作成した設定を読込んだ場合に有効
					c.SetID(c.Alrms[i]);
				}
			}
			// タイマーのID採番と設定の転換
			int	j;
			for(j = 0; j < c.Timrs.Count; j ++){
				if(c.Timrs[j].ID == 0){	// ver <= 1.0.1.0 で作成した設定を読込んだ場合に有効
					c.SetID(c.Timrs[j]);
				}
				// A timer's old Thmb slot number becomes a launcher entry, and Thmb is then
				// zeroed.
				if(c.Timrs[j].Thmb > 0){
					SetThmb(c.Timrs[j]);
					c.Timrs[j].Thmb	= 0;
				}
			}
			// Saves here as well as in setver, so these conversions are written even if a later
			// job fails.
			c.save();
			return	true;
		}
		////////////////////////////////////////////////////////////
		// サムネイルボタン転置
		// 1.1.0.0 では内部処理でON-OFF状態を保ちつつ表示を出し分ける
		private static void SetThmb(Timr t){
			// Thmb values 1 to 4 fill launcher slots 3 to 6, so a timer with Thmb 2 becomes slot
			// 4; other values change nothing.
			switch(t.Thmb){
			case 1:
				c.Tmbs[3] = new Thmb(t.ID,t.title,t.actn,false);
				break;
			case 2:
				c.Tmbs[4] = new Thmb(t.ID,t.title,t.actn,false);
				break;
			case 3:
				c.Tmbs[5] = new Thmb(t.ID,t.title,t.actn,false);
				break;
			case 4:
				c.Tmbs[6] = new Thmb(t.ID,t.title,t.actn,false);
				break;
			}
		}
		////////////////////////////////////////////////////////////
		// Version 1.0.4.0 to 1.0.5.0 job.
		// フォーム改修対応
		// アラーム一覧のアイコン書き換え
		private static bool job1040(){
			for(int i = 0; i < c.Alrms.Count; i ++){
				// The icon flag is set for every alarm type except eday and ehour.
				c.Alrms[i].MIcon = c.Alrms[i].ArType != Atype.eday
					&& c.Alrms[i].ArType != Atype.ehour;
			}
			return	true;
		}
		////////////////////////////////////////////////////////////
		// ジョブ1060 
		// サウンドコントロールの改修に伴う、ループ指定をアクションで処理する
		// 履歴：Ver Connector Alpha 
		// 1.0.6.0
		private static bool job1060(){
			string	msg	= null; 
			for(int i = 0; i < c.Alrms.Count; i ++){
				EAction ac = c.Alrms[i].actn;
				if(acnv(ref ac, ref msg, "アラーム：" + c.Alrms[i].title)){
					c.Alrms[i].actn = ac;
				}
			}
			for(int i = 0; i <c.Timrs.Count; i ++){
				EAction ac = c.Timrs[i].actn;
				if(acnv(ref ac , ref msg, "タイマー：" + c.Timrs[i].title)){
					c.Timrs[i].actn = ac;
				}
			}
			for(int i = 0; i < c.Tmbs.Count; i ++){
				EAction ac = c.Tmbs[i].actn;
				if(acnv(ref ac , ref msg, "サムネイルボタン：" + c.Tmbs[i].title)){
					c.Tmbs[i].actn = ac;
				}
			}
			// One notice lists every changed item, and it is shown only if something changed.
			if(!string.IsNullOrEmpty(msg)){
				msgbx.wshow("アクションの音声再生でループ再生指定を検知しました。\n対象のファイルは音声が再生されていませんでした。\nループ指定を解除しました。ループ再生が必要な場合は、\n拡張子[.wav / .mid]以外のサウンドファイルをご指定ください。\n[ループ指定を解除した設定]\n" + msg,"Ver1.0.6.0 変換で設定の変更をしました。");
			}
			return true;
		}
		/// <summary>
		/// Changes an action only when it plays sound, has loop set, and its path ends in .wav or
		/// .mid, ignoring case. It then clears loop and appends the item's label line to m, which
		/// may start as null because concatenation treats null as empty. Null actions and all other
		/// cases return false.
		/// </summary>
		private static bool acnv(ref EAction a, ref string m, string t){
			if(a == null){ return	false; }
			if(a.Actn != AAction.nPlay || a.loop == false){ return false;}
			if(a.APas.EndsWith(".wav", StringComparison.CurrentCultureIgnoreCase) 
			|| a.APas.EndsWith(".mid", StringComparison.CurrentCultureIgnoreCase)){
				a.loop = false;
				m += t + "\n";
				return true;
			}
			return false;
		}
		////////////////////////////////////////////////////////////
		//
		// ジョブ1090
		// ドラッグドロップ対応 ランチャー部はMフォームから別フォームに分割した
		// タスク編集時のアイコン書式変更 
		// ランチャー・スタート書式の改修
		// メイン部の更新履歴下部にタスクキルしていなかったクラスを破棄する処理を追加
		// 1.1.0.90
		private static bool job1090(){
			if(c.JmpIcn > 0) {c.JmpIcn = 0;}
			c.M1.dpi	= MainFrm.dpi;
			c.M2.dpi	= MainFrm.dpi;
			// 退避先を作成しておく
			string	bkp	= oPas("1080");
			// 書庫ファイルを退避
			foreach(string f in Directory.GetFiles(c.Lps,"c7rsc*.*")){
				if(!oMov(Path.GetFileName(f), bkp)){return false;}
			}
			// サムネイルボタン引継ぎ
			for(int i = 0; i < c.Tmbs.Count; i ++){
				// IDs 1 to 3 are left alone. An ID 0 entry without an action gets -1. Any other
				// entry with no action takes the action of the alarm or timer with the same ID and
				// is marked isAlrm when that item is an alarm; if no item has that ID, the entry
				// is left unchanged.
				switch(c.Tmbs[i].ID){
				case 1:
				case 2:
				case 3:
					continue;
				case 0:
					if(c.Tmbs[i].actn != null){	//アクションなくてID0はMM専用サムネイル
						continue;
					}
					c.Tmbs[i].ID	= -1;
					continue;
				default:
					if(c.Tmbs[i].actn == null){
						Object o	= c.GetItem(c.Tmbs[i].ID);
						if(o != null){
							if(o.GetType() == typeof(Alrm)){
								c.Tmbs[i].isAlrm	= true;
								c.Tmbs[i].actn	= ((Alrm)o).actn;
							} else if (o.GetType() == typeof(Timr)){
								c.Tmbs[i].actn	= ((Timr)o).actn;
							}
						}
					}
					continue;
				}
			}

			return true;
		}
		////////////////////////////////////////////////////////////
		//
		// ジョブ1100
		// 繰返しアラームの次回修正処理 1.1.0.0
		// 不具合：繰返しアラームが古い時間で止まっている
		// 複合チェックボックスで、アラーム曜日、時刻が変わったのと、次回部に変更がないとき
		// 繰返しアラームは次回を２回スルーしている場合があるので
		// 設定上の繰返し時刻を過ぎ、2回た次回時刻が設定か大きければ修正する。
		private static bool job1100(){
			string	msg	= null;
			for(int i = 0; i < c.Alrms.Count; i ++){
				// Works on a copy, so the stored alarm changes only when the user agrees. The next
				// time is recomputed from now, and if it is earlier than the stored one the user
				// is asked; each accepted fix adds a line to the closing summary.
				Alrm	a	= c.Alrms[i].Copy();
				if(a.Actv && a.ArType != Atype.once){
					a.SetNday(DateTime.Now);
					if(a.Nday < c.Alrms[i].Nday){
						if(msgbx.ynshow("アラーム「" + a.title + "」 は、次回時刻が誤って次々回の日時になっている可能性があります。修正しますか？\r\n\r\n誤："+ c.Alrms[i].Nday.ToString("yyyy/MM/dd HH:mm") + "\r\n正：" + a.Nday.ToString("yyyy/MM/dd HH:mm") + "\r\n[はい] 正しい時刻に修正します。\r\n[いいえ] 時刻は修正せずに続行します。","アラーム次回時刻訂正の確認")){
							c.Alrms[i].Nday	= a.Nday;
							msg	+= a.title + " 次回：" + a.Nday.ToString("yyyy/MM/dd HH:mm") + " へ修正しました。\r\n";
						}
					}
				}
			}
			if(!string.IsNullOrEmpty(msg)){
				msgbx.ishow("アラームの次回作動時刻を修正しました。ご迷惑をお掛けしました。\r\n" + msg,"アラーム時刻の修正");
			}
			return	true;
		}
		////////////////////////////////////////////////////////////
		// ver.1.1.0.0	デザインインスタンスのXMLシリアライズ対応のテーマコントローラーを作った
		// XML設定に保存したテーマ設定を1.1.0.0形式のテーマへ変換する
		private static bool job1110(int v){
			// The theme file is backed up first; if that copy fails, ThemePark is not touched.
			if(!oCpy("c7Themes.xml",oPas(v.ToString()))){return false;}
			// 初期化
			ThemePark.SetUp(ref c);
			//初期化しながら変換する
			return ThemePark.Vup1110(c.Digi);
		}
		private static bool job1120(){
			for(int i = 0; i < c.Alrms.Count; i ++){
				// Resets each ID to 0 before SetID, so all alarms and timers are numbered afresh.
				c.Alrms[i].ID	= 0;
				c.SetID(c.Alrms[i]);
			}
			for(int i = 0; i< c.Timrs.Count; i ++){
				c.Timrs[i].MIcon	= true;
				c.Timrs[i].Cnta	= -1;
				c.Timrs[i].ID	= 0;
				c.SetID(c.Timrs[i]);
			}
			for(int i = 0; i < 7; i ++){
				// Only the first seven launcher entries are examined; those with ID 0 and an
				// action have that action hidden.
				if(c.Tmbs[i] != null && c.Tmbs[i].ID == 0 && c.Tmbs[i].actn != null){
					c.Tmbs[i].actn.hide = true;
				}
			}
			return true;
		}
		////////////////////////////////////////////////////////////
		// Ver1.0.9.0からVer1.1.3.0以下で採用する書庫のファイル名を更に修正
		// 同じ採番のファイル名がある場合は１をつけてそれぞれ退避する
		private static bool job1130(int v){
			DirectoryInfo	di	= new DirectoryInfo(c.Lps);
			string	bkd	= oPas(v.ToString());	// 退避先を作成しておく
			// Moves the c71090rsc files into old under the stored version, stopping at the first
			// failure.
			foreach(FileInfo f in di.GetFiles("c71090rsc*")){
				if(!oMov(f.Name,bkd)){return false;}
			}
			for(int i = 0; i < c.Alrms.Count; i ++){
				// The prompt appears only for task actions whose path starts with http, because &&
				// stops before it otherwise. Declining leaves the action unchanged.
				if(c.Alrms[i].actn.Actn == AAction.nTsk && c.Alrms[i].actn.APas.StartsWith("http")
				&& msgbx.ynshow("アラーム「" + c.Alrms[i].title + "」はWeb表示アクションです。\r\nVer1.1.3.0からWeb表示として登録する機能が追加されました。アクションをWeb表示に変更してもよろしいですか？\r\n（表示アイコンが最適化され、アクション名が「Web表示」に変更されます）","アクションの登録変更")){
					c.Alrms[i].actn.Actn = AAction.http;
				} 
			}
			for(int i = 0; i < c.Timrs.Count; i ++){
				if(c.Timrs[i].actn.Actn == AAction.nTsk && c.Timrs[i].actn.APas.StartsWith("http")
				&& msgbx.ynshow("タイマー「" + c.Timrs[i].title + "」はWeb表示アクションです。\r\nVer1.1.3.0からWeb表示として登録する機能が追加されました。アクションをWeb表示に変更してもよろしいですか？","アクションの登録変更")){
					c.Timrs[i].actn.Actn = AAction.http;
				}
			}
			for(int i = 0; i < c.Tmbs.Count; i ++){
				// For launcher entries, the title reset for ID 2 and 3 runs only when the http
				// switch did not happen, including when the user declined it.
				if(c.Tmbs[i].actn != null && c.Tmbs[i].actn.Actn == AAction.nTsk && c.Tmbs[i].actn.APas.StartsWith("http")
				&& msgbx.ynshow("ランチャー「" + c.Tmbs[i].title + "」はWeb表示アクションです。\r\nVer1.1.3.0からWeb表示として登録する機能が追加されました。アクションをWeb表示に変更してもよろしいですか？","アクションの登録変更")){
					c.Tmbs[i].actn.Actn = AAction.http;
				}
				else if(c.Tmbs[i].ID == 2){
					c.Tmbs[i].title = "タイマー";
				}
				else if(c.Tmbs[i].ID == 3){
					c.Tmbs[i].title = "アラーム";
				}
			}
			c.dpi	= 1.0f;			// 切替後の変換対応
			c.dpifix	= false;	// 切替後の対応（無意味な可能性）
			return	true;
		}

		////////////////////////////////////////////////////////////
		// 2つ目以降のコピーをバージョン採番付属でフルパスを返す
		private static string	nnm(string ps, string n){
			// Returns the first free path: the plain name, otherwise 001_ and then 002_ and so on
			// in front of it. With a.xml and 001_a.xml present, it returns 002_a.xml.
			int	n2	= 1;
			string	nn = n;
			while(File.Exists(Path.Combine(ps, nn))){
				nn = n2.ToString("000_") + n;
				n2	++;
			}
			return Path.Combine(ps, nn);
		}
		////////////////////////////////////////////////////////////
		// コピーへ
		private static bool oCpy(string ps, string ops){
			// A missing source file counts as success, so jobs can run against folders that never
			// had it. Errors are shown to the user and returned as false.
			if(!File.Exists(Path.Combine(c.Lps,ps))){return true;}
			try{
				File.Copy(Path.Combine(c.Lps,ps),nnm(ops,ps));
			} catch(Exception e){
				msgbx.ueshow(ps + " ファイルの退避コピーで例外が発生しました。\r\n原因を取り除き再処理してください。","ファイルコピー失敗",e);
				return	false;
			}
			return	true;
		}
		////////////////////////////////////////////////////////////
		// ムーブへ
		private static bool oMov(string ps, string ops){
			// Same rules as oCpy, but the source is moved, so after success it is gone from c.Lps.
			if(!File.Exists(Path.Combine(c.Lps, ps))){return true;}
			try{
				File.Move(Path.Combine(c.Lps,ps),nnm(ops,ps));
			}
			catch(Exception e){
				msgbx.ueshow(ps + " ファイルの退避移動で例外が発生しました。\r\n原因を取り除き再処理してください。","ファイル移動失敗",e);
				return	false;
			}
			return	true;
		}
		////////////////////////////////////////////////////////////
		// 読み易さ重視
		private static string	 oPas(string vr){
			// Creates old and the per-version subfolder if needed, and writes the note file only
			// once, so later runs keep its first timestamp. Returns the subfolder path.
			string	bkp	= Path.Combine(c.Lps, "old");
			if(!Directory.Exists(bkp)){Directory.CreateDirectory(bkp);}
			string	txp	= Path.Combine(bkp,"このフォルダは削除できます.txt");
			if(!File.Exists(txp)){File.WriteAllText(txp,DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " バージョンアップの処理が完了しました。\nこのフォルダは変換前のものになります。\n不要な場合は、削除できます。",System.Text.Encoding.UTF8);}
			bkp	= Path.Combine(bkp, vr);
			if(!Directory.Exists(bkp)){Directory.CreateDirectory(bkp);}
			return	bkp;
		}
		////////////////////////////////////////////////////////////
		// 一番最後設定をセーブする
		private static void setver(){
			// Reached only after every due job has succeeded; the saved version makes Jobset
			// return at once at the next start.
			c.Ver	= Application.ProductVersion;
			c.save();
		}
	}
}
