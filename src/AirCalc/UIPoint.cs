/*
 * Edits the selected point's state and its display settings in one dialog. The user picks a pair
 * of known properties, and the two text boxes are relabelled and refilled from the point's present
 * state. On OK, Apply turns the pair back into T and X and writes them through FillSlot. The
 * display settings are written only when that succeeds, and then the chart is redrawn.
 */
using System;
using System.Windows.Forms;

namespace AirCalc
{
	/// <summary>
	/// Properties of the selected point: its state from two known properties, and its display
	/// settings. The pair is picked in cmbPair; txtA and txtB hold the two values in the units
	/// of their captions.
	/// </summary>
	public class UIPoint : UIDialog
	{
		/// <summary>
		/// The order matters: each index is a case number in both switches, so 0 is T + X (the
		/// default case), 1 is T + RH, 2 is T + H, 3 is H + X and 4 is T + Tdew.
		/// </summary>
		private static readonly string[] Pairs=new string[]{"T + X","T + RH","T + H","H + X","T + Tdew"};
		internal System.Windows.Forms.ComboBox cmbPair;
		internal System.Windows.Forms.TextBox txtA;
		internal System.Windows.Forms.TextBox txtB;
		internal System.Windows.Forms.TextBox txtDescription;
		internal System.Windows.Forms.CheckBox chkShowDescription;
		internal System.Windows.Forms.ComboBox cmbPosition;
		internal System.Windows.Forms.ComboBox cmbShape;
		internal System.Windows.Forms.ComboBox cmbSize;
		internal System.Windows.Forms.Button btnDescriptionColor;
		internal System.Windows.Forms.Button btnPointColor;
		private Label lblA;
		private Label lblB;

		public UIPoint(UIDiagram owner,Psycro psycro) : base(owner,psycro,App.String("MENU_POINTPROPERTIES"))
		{
			AirPoint point=psycro.SelectedAirPoint;
			// The two value rows get empty captions here, because ShowPair sets them to match the
			// chosen pair.
			this.cmbPair=AddCombo("",Pairs,Pairs[0]);
			this.txtA=AddText("",psycro.SelectedT);
			this.txtB=AddText("",psycro.SelectedX);
			this.txtDescription=AddText(App.String("POINT"),point.Description);
			this.chkShowDescription=AddCheck("Show",point.ShowDescription);
			this.cmbPosition=AddCombo("Position",Enum.GetValues(typeof(AirPoint.Positions)),point.DescritpionPosition);
			this.cmbShape=AddCombo("Shape",Enum.GetValues(typeof(AirPoint.Shapes)),point.MarkShape);
			this.cmbSize=AddCombo("Size",Enum.GetValues(typeof(AirPoint.Sizes)),point.MarkSize);
			this.btnDescriptionColor=AddColor("Description colour",point.DescriptionColor);
			this.btnPointColor=AddColor("Point colour",point.PointColor);
			AddButtons();
			// AddRow adds each caption label just before its control, so the label sits one place
			// before its text box in Controls.
			lblA=(Label)Controls[Controls.IndexOf(txtA)-1];
			lblB=(Label)Controls[Controls.IndexOf(txtB)-1];
			this.cmbPair.SelectedIndexChanged+=new EventHandler(cmbPair_SelectedIndexChanged);
			// Called once by hand to caption and fill the rows for the first pair, because setting
			// the starting item came before the handler was attached.
			cmbPair_SelectedIndexChanged(null,null);
		}

		/// <summary>
		/// Shows the point's present state in the units of the chosen pair.
		/// </summary>
		private void cmbPair_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Each change of pair reloads the stored state, so values typed but not yet applied
			// are replaced.
			float t=psycro.SelectedT;
			float x=psycro.SelectedX;
			switch(cmbPair.SelectedIndex)
			{
				case 1:
					ShowPair(App.String("TEMPERATUREA"),t,App.String("RHA"),psycro.SelectedUR);
					break;
				case 2:
					ShowPair(App.String("TEMPERATUREA"),t,App.String("ENTHALPY"),psycro.SelectedH);
					break;
				case 3:
					ShowPair(App.String("ENTHALPY"),psycro.SelectedH,App.String("X"),x);
					break;
				case 4:
					ShowPair(App.String("TEMPERATUREA"),t,"Tdew (°C)",psycro.tdew(t,x));
					break;
				default:
					ShowPair(App.String("TEMPERATUREA"),t,App.String("X"),x);
					break;
			}
		}

		private void ShowPair(string captionA,float a,string captionB,float b)
		{
			lblA.Text=captionA;
			// ToString uses the current culture, the same culture that Read parses in.
			txtA.Text=a.ToString();
			lblB.Text=captionB;
			txtB.Text=b.ToString();
		}

		protected override bool Apply()
		{
			float a,b;
			if(!Read(txtA,out a)||!Read(txtB,out b))
			{
				return false;
			}
			// a and b are taken as T and X, and each case replaces only the value that has to be
			// derived; in case 3, b is already X, and in case 4 X is the saturation value at the
			// dew point b.
			float t=a;
			float x=b;
			switch(cmbPair.SelectedIndex)
			{
				case 1:
					x=psycro.Xabs(b,psycro.Calcps(a),psycro.P);
					break;
				case 2:
					x=psycro.XabsTH(a,b);
					break;
				case 3:
					t=psycro.THx(a,b);
					break;
				case 4:
					x=Xsat(b);
					break;
			}
			// When the state is off the chart, the method returns before any display setting is
			// written.
			if(!FillSlot(psycro.SelectedPoint,t,x))
			{
				return false;
			}
			AirPoint point=psycro.SelectedAirPoint;
			point.Description=txtDescription.Text;
			point.ShowDescription=chkShowDescription.Checked;
			// SelectedItem holds the boxed enum value from Enum.GetValues, so the cast gives it
			// back directly.
			point.DescritpionPosition=(AirPoint.Positions)cmbPosition.SelectedItem;
			point.MarkShape=(AirPoint.Shapes)cmbShape.SelectedItem;
			point.MarkSize=(AirPoint.Sizes)cmbSize.SelectedItem;
			point.DescriptionColor=btnDescriptionColor.BackColor;
			point.PointColor=btnPointColor.BackColor;
			psycro.Invalidate();
			return true;
		}
	}
}
