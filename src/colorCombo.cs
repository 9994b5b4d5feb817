/*
 * Provides a drop-down list of colours drawn by the control itself, each item shown as a small
 * swatch followed by its name. ItemMK fills the list once from the known colours that are not
 * system colours, and the Color property reads the selected entry or selects one by value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace c7 {
	[DefaultEvent("SelectedIndexChanged")]
	public class colorCombo : ComboBox {
		// クリエーターメソッド
		private System.ComponentModel.IContainer components;
		protected override void Dispose(bool disposing){
			if(disposing && components != null){
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		////////////////////////////////////////////////////////////
		// デザイナーformCtrl
		private void	InitializeComponent() {
			this.SuspendLayout();
			//
			//	comboBox
			//
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.DropDownHeight = 198;
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(128)));
			this.IntegralHeight = false;
			this.Size = new System.Drawing.Size(121, 20);
			this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.colorCombo_DrawItem);
			this.ResumeLayout(false);
		}
		////////////////////////////////////////////////////////////
		// コントローラー・Color
		// 何も選択されていない時は、SelectedItem == null
		internal Color	Color {
			get{
				// SelectedItemに参照型を入れようとすると例外が発生した
				if(this.SelectedItem != null){
					return	(Color)this.SelectedItem;
				}
				// Falls back to the first item when nothing is selected, so ItemMK must have
				// filled the list before this is read.
				return (Color)Items[0];
			}
			set{
				for(int i = 0; i < Items.Count; i ++){
					// Uses Color equality, under which a colour built from ARGB values does not
					// match the named entry with the same shade. When nothing matches, the
					// selection stays as it was.
					if(value == (Color)Items[i]){
						this.SelectedIndex	= i;
						break;
					}
				}
			}
		}
		internal string	sColor {
			// No selection gives the first item's name, as Color does.
			get{ return	Color.Name; }
		}
		////////////////////////////////////////////////////////////
		// コンストラクター
		public colorCombo(){
			InitializeComponent();
		}
		////////////////////////////////////////////////////////////
		// 構築後1回
		internal void	ItemMK(){
			Array p	= Enum.GetValues(typeof(KnownColor));
			foreach(KnownColor k in p){
				Color c	= Color.FromKnownColor(k);
				// Items are appended, so a second call adds every colour again.
				if(!c.IsSystemColor){Items.Add(c);}
			}
		}
		////////////////////////////////////////////////////////////
		// 自画描メソッド
		private void	colorCombo_DrawItem(object s, DrawItemEventArgs e) {
			if( DesignMode ){return;}
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			// 背景の描画
			e.DrawBackground();
			// 文字列を描画する長方形（テキスト領域）
			using(SolidBrush sb	= new SolidBrush(ForeColor)){
				// Textを追加する余地はあります。
				colorCombo cmb = (colorCombo)s;
				SizeF	sz	= e.Graphics.MeasureString(cmb.Text, Font);        //文字列のサイズを取得
				// Centres the text line vertically: with a 20-high item and 16-high text, pp is 2
				// below the item's top.
				float	pp	= (float)e.Bounds.Y + (float)(e.Bounds.Height - sz.Height) / 2.0f;        //文字列を垂直方向中央で描画
				// Index -1 is the edit part with no item, where only the text is drawn, further to
				// the right.
				if(e.Index > -1){
					Color c	= (Color)cmb.Items[e.Index];
					using(SolidBrush b = new SolidBrush(c)){
						// The swatch is 20 wide, starts 3 in, and is 4 shorter than the text; the
						// name is drawn after it at 26.
						e.Graphics.FillRectangle(b, (float)(e.Bounds.X + 3), pp + 2f, 20.0f, sz.Height - 4f);	//見本
						using(Pen p = new Pen(Color.DimGray, 1.0f)){
							e.Graphics.DrawRectangle(p, (float)(e.Bounds.X + 3), pp + 2f, 20.0f, sz.Height - 4f);	//見本
						}
						e.Graphics.DrawString(c.Name,Font, sb, (float)(e.Bounds.X + 26), pp);	//文字列を描画
					}
				} else {
					e.Graphics.DrawString(cmb.Text,Font, sb, (float)(e.Bounds.X + 44), pp);	//文字列を描画
				}
			}
			// フォーカスされている場合は、フォーカス枠を描画
			e.DrawFocusRectangle();
		}
	}
}	// naemspace
