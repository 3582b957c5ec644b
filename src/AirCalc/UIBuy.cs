using System;
using System.Drawing;
using System.Windows.Forms;

namespace AirCalc
{
	/// <summary>
	/// Purchase prompt. mode is "TR" for trial or "EN" for expired, price the price text that
	/// lblPrice shows followed by " €". Only the continue button, present in trial mode, gives
	/// DialogResult.OK; closing the window any other way gives Cancel, on which the caller ends
	/// the program.
	/// </summary>
	public class UIBuy : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblMessage;
		internal System.Windows.Forms.Label lblPrice;
		internal System.Windows.Forms.Button btnBuy;
		internal System.Windows.Forms.Button btnContinue;

		public UIBuy(string mode,string price)
		{
			this.lblMessage=new System.Windows.Forms.Label();
			this.lblPrice=new System.Windows.Forms.Label();
			this.btnBuy=new System.Windows.Forms.Button();
			this.btnContinue=new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblMessage.Location=new Point(12,12);
			this.lblMessage.Size=new Size(316,40);
			this.lblMessage.Text=(mode=="EN")?App.String("TRIAL_VERSION_EXPIRED"):App.String("TRIAL_VERSIONA");
			this.lblPrice.Font=new Font("Arial",14F,FontStyle.Bold);
			this.lblPrice.Location=new Point(12,56);
			this.lblPrice.Size=new Size(316,28);
			this.lblPrice.Text=price+" €";
			this.btnBuy.Location=new Point(12,96);
			this.btnBuy.Size=new Size(200,26);
			this.btnBuy.Text=App.String("MENU_PAYNOW");
			this.btnBuy.Click+=new EventHandler(btnBuy_Click);
			this.btnContinue.DialogResult=DialogResult.OK;
			this.btnContinue.Location=new Point(228,96);
			this.btnContinue.Size=new Size(100,26);
			this.btnContinue.Text="Continue";
			// In expired mode there is no way to go on.
			this.btnContinue.Visible=(mode=="TR");
			this.ClientSize=new Size(340,134);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblPrice);
			this.Controls.Add(this.btnBuy);
			this.Controls.Add(this.btnContinue);
			this.FormBorderStyle=FormBorderStyle.FixedDialog;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.ShowInTaskbar=false;
			this.StartPosition=FormStartPosition.CenterParent;
			this.Text=App.Name;
			this.ResumeLayout(false);
		}

		private void btnBuy_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(App.String("PAY_SW"));
			}
			catch{}
		}
	}
}
