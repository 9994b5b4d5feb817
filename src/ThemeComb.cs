/*
 * Draws each theme as a strip showing its background, its analog face and its title in the theme's
 * own colour. The themes listed are copies taken from ThemePark. ThemePvs caches one ThemePv per
 * Theme object and builds it lazily the first time that item is drawn. It rebuilds the preview
 * when the theme's background or face file setting no longer matches. UD and Del keep the cache in
 * step with Items by dropping the entry of any theme they replace or remove. cLoad fills the list
 * and must run before SetTheme can pick an item by title.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace c7 {
	////////////////////////////////////////////////////////////
	// テーマ選択用コンボボックス
	// 各アイテム（Theme）の背景・文字盤・タイトルを描画する
	// アイテムはThemeParkのコピーなので、保存（ThemePark.Sync）まで使用中のテーマには影響しない
	////////////////////////////////////////////////////////////
	[DefaultEvent("SelectedIndexChanged")]
	public class ThemeComb : ComboBox {
		private ThemePvs	pt;		// プレビュー（Itemsと同じ添字）
		////////////////////////////////////////////////////////////
		// プレビュー PT[i].bgi = Items[i]の背景（200x100 DPI対応）
		internal ThemePvs	PT	{ get { return pt; } }
		////////////////////////////////////////////////////////////
		// コンストラクター
		public ThemeComb(){
			// ThemePvs looks up Items through this reference, so its indexes always follow the
			// current item list.
			pt	= new ThemePvs(this);
			this.DrawItem += new DrawItemEventHandler(ThemeComb_DrawItem);
		}
		////////////////////////////////////////////////////////////
		// ThemeParkからテーマのコピーを読み込む。SelectedIndexは設定しない
		internal void	cLoad(){
			// Suppresses redraws while the whole list is rebuilt.
			BeginUpdate();
			Items.Clear();
			// Cleared together with Items, so no preview of a previous load survives.
			pt.Clear();
			foreach(object o in ThemePark.GetATheme()){
				Theme t	= (Theme)o;
				Items.Add(new Theme(t.Title, t.Bgifl, t.Algfl, t.Digfl, t.Fcolor, t.TBcolor, t.TFcolor));
			}
			EndUpdate();
		}
		////////////////////////////////////////////////////////////
		// タイトルでテーマを選択。無い場合はThemePark同様に先頭のテーマ
		internal void	SetTheme(string title){
			// The first matching title wins when several themes share a title.
			for(int i = 0; i < Items.Count; i ++){
				if(((Theme)Items[i]).Title == title){
					SelectedIndex	= i;
					return;
				}
			}
			// A null or unknown title falls back to index 0; with an empty list the selection is
			// left as it is.
			if(Items.Count > 0){
				SelectedIndex	= 0;
			}
		}
		////////////////////////////////////////////////////////////
		// 選択中のテーマのタイトル。未選択はnull
		internal string	GetTheme(){
			if(SelectedIndex < 0){
				return	null;
			}
			return	((Theme)Items[SelectedIndex]).Title;
		}
		////////////////////////////////////////////////////////////
		// テーマの更新 i < 0 は追加
		internal void	UD(int i, Theme t){
			// An appended theme needs no cache removal, because its preview is built on first
			// draw.
			if(i < 0){
				Items.Add(t);
				return;
			}
			// The cache is keyed by the Theme object, so the old object's entry is dropped; the
			// replacement gets its own preview when it is drawn.
			pt.Remove((Theme)Items[i]);
			Items[i]	= t;
			Invalidate();
		}
		////////////////////////////////////////////////////////////
		// テーマの削除。確認でキャンセルされたらfalse
		internal bool	Del(int i){
			// An out-of-range index returns false without asking, the same result as a cancelled
			// confirmation.
			if(i < 0 || i >= Items.Count){
				return	false;
			}
			Theme t	= (Theme)Items[i];
			if(!msgbx.ynshow("表示中のテーマ「" + t.Title + "」を削除します。\nよろしいですか？", "削除の確認")){
				return	false;
			}
			// Recorded before RemoveAt, since removing the item shifts the indexes and may change
			// SelectedIndex.
			bool sl	= (SelectedIndex == i);
			Items.RemoveAt(i);
			pt.Remove(t);
			// 削除したテーマが選択されていた場合は未選択にする（Windows/Monoで動作を揃える）
			if(sl && SelectedIndex >= 0){
				SelectedIndex	= -1;
			}
			return	true;
		}
		////////////////////////////////////////////////////////////
		// 自画描メソッド
		private void	ThemeComb_DrawItem(object s, DrawItemEventArgs e){
			// Skipped in the designer, where MainFrm.dpi and the theme images are not set up.
			if(DesignMode){return;}
			Graphics	g	= e.Graphics;
			float		dpi	= MainFrm.dpi;
			Rectangle	r	= e.Bounds;
			using(SolidBrush bb = new SolidBrush(BackColor)){
				g.FillRectangle(bb, r);
			}
			// 44 logical px is the 4 px margin plus the 32 px face plus an 8 px gap; at dpi 1.5
			// the title starts 66 px in.
			int	tx	= r.X + (int)(44f * dpi);		// タイトルの開始位置（文字盤の右）
			// For example, a 40 px item with 20 px text gives ty = r.Y + 10.
			int	ty	= r.Y + (r.Height - TextRenderer.MeasureText(g, "あ", Font).Height) / 2;	// 垂直方向中央
			// An index of -1 is drawn in the edit area when nothing is selected, showing only the
			// current text.
			if(e.Index < 0 || e.Index >= Items.Count){
				// アイテムが無い場合は現在のテキスト
				TxR.Draw(g, Text, Font, ForeColor, tx, ty);
				return;
			}
			Theme		t	= (Theme)Items[e.Index];
			ThemePv		p	= pt[e.Index];
			// 背景：プレビューの縦中央を、アイテムの縦横比で切り出して描画
			float	sh	= (float)p.bgi.Width * r.Height / r.Width;
			RectangleF	src	= new RectangleF(0f, ((float)p.bgi.Height - sh) / 2f, p.bgi.Width, sh);
			g.DrawImage(p.bgi, r, src, GraphicsUnit.Pixel);
			// 文字盤 32x32 を左に
			int	isz	= (int)(32f * dpi);
			// A face 32 logical px square, drawn 4 px from the left edge and centred vertically.
			g.DrawImage(p.face, new Rectangle(r.X + (int)(4f * dpi), r.Y + (r.Height - isz) / 2, isz, isz));
			// タイトルはテーマの文字色
			TxR.Draw(g, t.Title, Font, t.ForeColor, tx, ty);
			// ドロップダウンで選択中の項目は枠で示す
			if((e.State & DrawItemState.Selected) == DrawItemState.Selected && (e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit){
				using(Pen pn = new Pen(ForeColor, 2f * dpi)){
					// A pen 2*dpi wide, inset by dpi, keeps the stroke's outer edge on the item
					// bounds.
					g.DrawRectangle(pn, r.X + dpi, r.Y + dpi, r.Width - 2f * dpi, r.Height - 2f * dpi);
				}
			}
		}
	}
	////////////////////////////////////////////////////////////
	// テーマのプレビュー
	internal class ThemePv {
		internal string	Bgifl	{get; private set;}	// 作成元の背景指定
		internal string	Algfl	{get; private set;}	// 作成元の文字盤指定
		internal Image	bgi		{get; private set;}	// 背景 200x100（DPI対応）
		internal Bitmap	face	{get; private set;}	// アナログ文字盤
		internal ThemePv(Theme t){
			Bgifl	= t.Bgifl;
			Algfl	= t.Algfl;
			float	dpi	= MainFrm.dpi;
			// ファイル指定の場合だけ読み込んだ画像を破棄する（リソースの画像は共有）
			bool	fl	= !t.Bgifl.StartsWith("bgi_") && File.Exists(t.Bgifl);
			Bitmap	b	= t.bgi;
			try {
				bgi	= Mk(b, dpi);
			} finally {
				if(fl){b.Dispose();}
			}
			// The face bitmap is kept as t.Alg returns it and is not disposed here.
			face	= t.Alg;
		}
		// テーマ編集と同様に、元画像の縦中央から幅の半分の高さを切り出し200x100に縮小する
		private static Bitmap	Mk(Image b, float dpi){
			// For example, an 800x600 source gives p = 400 and y = 100, so rows 100 to 500 at full
			// width are scaled into 200x100 times dpi.
			Bitmap	bm	= new Bitmap((int)(200f * dpi), (int)(100f * dpi));
			using(Graphics g = Graphics.FromImage(bm)){
				float	p	= (float)b.Width / 2f;
				float	y	= ((float)b.Height - p) / 2f;
				g.DrawImage(b, new RectangleF(0f, 0f, bm.Width, bm.Height), new RectangleF(0f, y, b.Width, p), GraphicsUnit.Pixel);
			}
			return	bm;
		}
		// テーマの指定と一致しているか
		internal bool	Is(Theme t){
			// Only the file settings are compared, so a change of title or colours keeps the
			// cached preview.
			return	Bgifl == t.Bgifl && Algfl == t.Algfl;
		}
	}
	////////////////////////////////////////////////////////////
	// Itemsの添字でプレビューを返す。テーマごとに作成して保持し、背景・文字盤の指定が変わったら作り直す
	internal class ThemePvs {
		private ThemeComb	cmb;
		private Dictionary<Theme, ThemePv>	dic	= new Dictionary<Theme, ThemePv>();
		internal ThemePvs(ThemeComb c){
			cmb	= c;
		}
		internal ThemePv	this[int i]{
			get{
				Theme	t	= (Theme)cmb.Items[i];
				ThemePv	p;
				// Rebuilds when there is no entry, or when the same Theme object now names another
				// background or face.
				if(dic.TryGetValue(t, out p) && p.Is(t)){
					return	p;
				}
				p		= new ThemePv(t);
				dic[t]	= p;
				return	p;
			}
		}
		internal void	Remove(Theme t){
			dic.Remove(t);
		}
		internal void	Clear(){
			dic.Clear();
		}
	}
}	// namespace
