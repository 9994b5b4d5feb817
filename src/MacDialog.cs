/*
 * Dialog that looks up the MAC address of a computer by the name typed into the text box. Start
 * runs the lookup through TActionNativeMethods.GetMac, shows the outcome in the result label and
 * enables OK only on success. After OK the caller reads mac, macAdr and CPName; CPName reads the
 * text box at the time it is called.
 */
namespace c7
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Net.NetworkInformation;
	using System.Windows.Forms;

	public class MacDialog : Form
	{
		#region 宣言

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbx;
		private System.Windows.Forms.Button btn_start;
		private System.Windows.Forms.Label lbl;
		private System.Windows.Forms.Button btn_ok;
		private System.Windows.Forms.Button btn_can;

		#endregion

		public MacDialog()
		{
			InitializeComponent();
		}

		#region アドレス取得

		/// <summary>
		/// MACアドレスオブジェクト
		/// </summary>
		internal PhysicalAddress mac { get; set; }

		/// <summary>
		/// コンピュータ名
		/// </summary>
		internal string CPName { get { return this.tbx.Text; } }

		/// <summary>
		/// MACアドレス文字列
		/// </summary>
		internal string macAdr
		{
			get
			{
				// Bytes become uppercase two-digit hex joined by hyphens, so 0x0a, 0x1b gives
				// "0A-1B". The result is empty while no address is set.
				if (this.mac == null)
				{ return ""; }

				string rt = "";
				byte[] macb = this.mac.GetAddressBytes();
				for (int i = 0; i < macb.Length; i++)
				{
					rt += (i > 0 ? "-" : "") + macb[i].ToString("x2").ToUpper();
				}
				return rt;
			}
		}

		/// <summary>
		/// MACアドレスを取得します。
		/// </summary>
		/// <returns></returns>
		private bool chk()
		{
			if (string.IsNullOrEmpty(this.tbx.Text))
			{
				this.lbl.Text = "結果：コンピュータ名を入力してください。";
				return false;
			}
			try
			{
				PhysicalAddress o;
				// A non-empty returned string counts as failure and is shown as the result; only
				// an empty result stores o into mac.
				string result = TActionNativeMethods.GetMac(this.tbx.Text, out o);
				if (!string.IsNullOrEmpty(result))
				{
					this.lbl.Text = "結果：" + result;
					return false;
				}
				this.mac = o;
				this.lbl.Text = "結果：MACアドレスを取得しました。\r\n\t\t" + macAdr;
				return true;
			}
			catch (Exception e)
			{
				this.lbl.Text = "エラー：" + e.ToString();
				return false;
			}
		}
		private void btn_start_Click(object sender, EventArgs e)
		{
			// Each attempt resets OK, so a failed retry disables it again while mac keeps its last
			// successful value.
			this.btn_ok.Enabled = chk();
		}

		#endregion

		private void btn_ok_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.tbx = new System.Windows.Forms.TextBox();
			this.btn_start = new System.Windows.Forms.Button();
			this.lbl = new System.Windows.Forms.Label();
			this.btn_ok = new System.Windows.Forms.Button();
			this.btn_can = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(23, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(372, 72);
			this.label1.TabIndex = 0;
			this.label1.Text = "1.確認したいコンピュータを起動します。\r\n2.コンピュータ名をテキストボックスに入力します。\r\n3.開始ボタンをクリック" +
				"します。\r\n4.結果が表示されますので問題が無ければ「OK」で閉じて下さい。";
			// 
			// tbx
			// 
			this.tbx.Location = new System.Drawing.Point(26, 90);
			this.tbx.Name = "tbx";
			this.tbx.Size = new System.Drawing.Size(283, 25);
			this.tbx.TabIndex = 1;
			// 
			// btn_start
			// 
			this.btn_start.Location = new System.Drawing.Point(315, 90);
			this.btn_start.Name = "btn_start";
			this.btn_start.Size = new System.Drawing.Size(58, 25);
			this.btn_start.TabIndex = 2;
			this.btn_start.Text = "開始";
			this.btn_start.UseVisualStyleBackColor = true;
			this.btn_start.Click += new System.EventHandler(this.btn_start_Click);
			// 
			// lbl
			// 
			this.lbl.Location = new System.Drawing.Point(23, 131);
			this.lbl.Name = "lbl";
			this.lbl.Size = new System.Drawing.Size(372, 72);
			this.lbl.TabIndex = 3;
			this.lbl.Text = "結果：";
			// 
			// btn_ok
			// 
			this.btn_ok.Enabled = false;
			this.btn_ok.Location = new System.Drawing.Point(211, 216);
			this.btn_ok.Name = "btn_ok";
			this.btn_ok.Size = new System.Drawing.Size(89, 33);
			this.btn_ok.TabIndex = 4;
			this.btn_ok.Text = "OK";
			this.btn_ok.UseVisualStyleBackColor = true;
			this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
			// 
			// btn_can
			// 
			this.btn_can.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_can.Location = new System.Drawing.Point(306, 216);
			this.btn_can.Name = "btn_can";
			this.btn_can.Size = new System.Drawing.Size(89, 33);
			this.btn_can.TabIndex = 5;
			this.btn_can.Text = "キャンセル";
			this.btn_can.UseVisualStyleBackColor = true;
			// 
			// MacDialog
			// 
			this.AcceptButton = this.btn_ok;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btn_can;
			this.ClientSize = new System.Drawing.Size(416, 261);
			this.ControlBox = false;
			this.Controls.Add(this.btn_can);
			this.Controls.Add(this.btn_ok);
			this.Controls.Add(this.lbl);
			this.Controls.Add(this.btn_start);
			this.Controls.Add(this.tbx);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "MacDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "MACアドレスの取得";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

	}
}
