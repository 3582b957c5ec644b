/*
 * Edits the flow and drawing settings of the selected transformation. The constructor fills each
 * row from the flow list and the transformation object. Apply checks that the flow is a number,
 * writes it, copies the text, enum and colour fields back onto the transformation and redraws the
 * chart.
 */
using System;
using System.Windows.Forms;

namespace AirCalc
{
	/// <summary>
	/// Properties of the selected transformation, which joins points SelectedTrans and
	/// SelectedTrans+1: its air flow in m³/h, used by the power column, and its display settings.
	/// </summary>
	public class UITransformation : UIDialog
	{
		internal System.Windows.Forms.TextBox txtQ;
		internal System.Windows.Forms.TextBox txtDescription;
		internal System.Windows.Forms.CheckBox chkShowDescription;
		internal System.Windows.Forms.ComboBox cmbPosition;
		internal System.Windows.Forms.ComboBox cmbLineSize;
		internal System.Windows.Forms.ComboBox cmbArrow;
		internal System.Windows.Forms.Button btnDescriptionColor;
		internal System.Windows.Forms.Button btnTransColor;

		public UITransformation(UIDiagram owner,Psycro psycro) : base(owner,psycro,App.String("MENU_TRANSPROPERTIES"))
		{
			AirTrans trans=psycro.SelectedAirTrans;
			// Qs is indexed by transformation, so SelectedTrans picks the flow of the step from
			// that point to the next.
			this.txtQ=AddText("Q (m³/h)",psycro.Qs[psycro.SelectedTrans]);
			this.txtDescription=AddText("Description",trans.Description);
			this.chkShowDescription=AddCheck("Show",trans.ShowDescription);
			this.cmbPosition=AddCombo("Position",Enum.GetValues(typeof(AirTrans.Positions)),trans.DescritpionPosition);
			this.cmbLineSize=AddCombo("Line size",Enum.GetValues(typeof(AirTrans.Sizes)),trans.LineSize);
			this.cmbArrow=AddCombo("Arrow",Enum.GetValues(typeof(AirTrans.Arrows)),trans.LineArrow);
			this.btnDescriptionColor=AddColor("Description colour",trans.DescriptionColor);
			this.btnTransColor=AddColor("Line colour",trans.TransColor);
			AddButtons();
		}

		protected override bool Apply()
		{
			float q;
			// The flow is the only value that can fail, and it is checked before anything is
			// written, so a bad entry changes nothing.
			if(!Read(txtQ,out q))
			{
				return false;
			}
			psycro.Qs[psycro.SelectedTrans]=q;
			AirTrans trans=psycro.SelectedAirTrans;
			trans.Description=txtDescription.Text;
			trans.ShowDescription=chkShowDescription.Checked;
			// SelectedItem holds the boxed enum value that Enum.GetValues supplied, so each cast
			// gives it back directly.
			trans.DescritpionPosition=(AirTrans.Positions)cmbPosition.SelectedItem;
			trans.LineSize=(AirTrans.Sizes)cmbLineSize.SelectedItem;
			trans.LineArrow=(AirTrans.Arrows)cmbArrow.SelectedItem;
			trans.DescriptionColor=btnDescriptionColor.BackColor;
			trans.TransColor=btnTransColor.BackColor;
			// Redraws the chart so that the new line, arrow and colours show at once.
			psycro.Invalidate();
			return true;
		}
	}
}
