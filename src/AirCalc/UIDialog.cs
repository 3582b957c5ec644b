using System;
using System.Drawing;
using System.Windows.Forms;

namespace AirCalc
{
	/// <summary>
	/// Common layout of the chart dialogs: one captioned row per value, an error line and OK and
	/// Cancel. OK runs Apply and closes with DialogResult.OK only when Apply succeeds; otherwise
	/// the error line tells why and the dialog stays open.
	/// </summary>
	public abstract class UIDialog : System.Windows.Forms.Form
	{
		protected UIDiagram owner;
		protected Psycro psycro;
		internal System.Windows.Forms.Label lblError;
		internal System.Windows.Forms.Button btnOK;
		internal System.Windows.Forms.Button btnCancel;
		private int rowTop=12;

		protected UIDialog(UIDiagram owner,Psycro psycro,string title)
		{
			this.owner=owner;
			this.psycro=psycro;
			this.Text=title.TrimEnd('.');
			this.FormBorderStyle=FormBorderStyle.FixedDialog;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.ShowInTaskbar=false;
			this.StartPosition=FormStartPosition.CenterParent;
		}

		protected T AddRow<T>(string caption,T control) where T:Control
		{
			Label lbl=new Label();
			lbl.Location=new Point(12,rowTop+3);
			lbl.Size=new Size(170,20);
			lbl.Text=caption;
			control.Location=new Point(186,rowTop);
			control.Width=170;
			this.Controls.Add(lbl);
			this.Controls.Add(control);
			rowTop+=28;
			return control;
		}

		protected TextBox AddText(string caption,object value)
		{
			TextBox txt=new TextBox();
			txt.Text=string.Format("{0}",value);
			return AddRow(caption,txt);
		}

		protected CheckBox AddCheck(string caption,bool value)
		{
			CheckBox chk=new CheckBox();
			chk.Checked=value;
			return AddRow(caption,chk);
		}

		protected ComboBox AddCombo(string caption,System.Collections.IEnumerable items,object selected)
		{
			ComboBox cmb=new ComboBox();
			cmb.DropDownStyle=ComboBoxStyle.DropDownList;
			foreach(object item in items)
			{
				cmb.Items.Add(item);
			}
			cmb.SelectedItem=selected;
			return AddRow(caption,cmb);
		}

		/// <summary>
		/// The colour is kept as the button's BackColor, and a click picks a new one.
		/// </summary>
		protected Button AddColor(string caption,Color value)
		{
			Button btn=new Button();
			btn.BackColor=value;
			btn.Click+=new EventHandler(btnColor_Click);
			return AddRow(caption,btn);
		}

		private void btnColor_Click(object sender, System.EventArgs e)
		{
			Button btn=(Button)sender;
			ColorDialog dlg=new ColorDialog();
			dlg.Color=btn.BackColor;
			if(dlg.ShowDialog(this)==DialogResult.OK)
			{
				btn.BackColor=dlg.Color;
			}
		}

		/// <summary>
		/// Adds the error line and the buttons below the rows. Call once, after the last row.
		/// </summary>
		protected void AddButtons()
		{
			this.lblError=new Label();
			this.lblError.ForeColor=Color.Red;
			this.lblError.Location=new Point(12,rowTop+3);
			this.lblError.Size=new Size(344,20);
			this.btnOK=new Button();
			this.btnOK.Location=new Point(186,rowTop+28);
			this.btnOK.Size=new Size(80,26);
			this.btnOK.Text="OK";
			this.btnOK.Click+=new EventHandler(btnOK_Click);
			this.btnCancel=new Button();
			this.btnCancel.DialogResult=DialogResult.Cancel;
			this.btnCancel.Location=new Point(276,rowTop+28);
			this.btnCancel.Size=new Size(80,26);
			this.btnCancel.Text="Cancel";
			this.btnCancel.Click+=new EventHandler(btnCancel_Click);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.AcceptButton=this.btnOK;
			this.CancelButton=this.btnCancel;
			this.ClientSize=new Size(368,rowTop+66);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			lblError.Text="";
			if(Apply())
			{
				this.DialogResult=DialogResult.OK;
				if(!this.Modal)
				{
					Close();
				}
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if(!this.Modal)
			{
				Close();
			}
		}

		/// <summary>
		/// Writes the dialog's values; false leaves the dialog open with lblError set.
		/// </summary>
		protected abstract bool Apply();

		/// <summary>
		/// Reads a number in the current culture; a text that is not one is reported.
		/// </summary>
		protected bool Read(TextBox txt,out float value)
		{
			if(float.TryParse(txt.Text,out value))
			{
				return true;
			}
			lblError.Text="? "+txt.Text;
			return false;
		}

		/// <summary>
		/// A slot counts as empty when both T and X are 0, as in Psycro.Altitude.
		/// </summary>
		protected bool InUse(int slot)
		{
			if(slot>=0&&slot<psycro.CurrentTs.Length&&(psycro.CurrentTs[slot]!=0||psycro.CurrentXs[slot]!=0))
			{
				return true;
			}
			lblError.Text=App.String("OUT_OF_CHART");
			return false;
		}

		/// <summary>
		/// X at saturation, cut to the 0.01 g/kg that Fill stores, so that rounding cannot lift
		/// RH over the 100 % that Fill accepts.
		/// </summary>
		protected float Xsat(float t)
		{
			return (float)Math.Floor(psycro.Xsat(t)*100)/100;
		}

		/// <summary>
		/// Writes T and X into the slot through Psycro.Fill, the one call that keeps T, X, RH and
		/// H consistent. A state off the chart is refused and nothing is written. The selected
		/// point is left as it was.
		/// </summary>
		protected bool FillSlot(int slot,float t,float x)
		{
			if(slot<0||slot>=psycro.CurrentTs.Length||!psycro.Fill(t,x,false))
			{
				lblError.Text=App.String("OUT_OF_CHART");
				return false;
			}
			int selected=psycro.SelectedPoint;
			psycro.SelectedPoint=slot;
			psycro.Fill(t,x,true);
			psycro.SelectedPoint=selected;
			return true;
		}
	}
}
