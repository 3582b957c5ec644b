/*
 * Builds a dialog that mixes two points and writes the result into a third. The constructor lists
 * every slot by its cleaned description, and the three lists start on three neighbouring slots.
 * Apply reads both flows, checks that both sources are in use, has CalcMix work out the mixed T
 * and X, and passes them to FillSlot, which can still refuse them.
 */
using System;
using System.Windows.Forms;

namespace AirCalc
{
	/// <summary>
	/// Mixes two points with their flows (Psycro.CalcMix) and writes the result into a chosen
	/// slot. Both sources must be in use.
	/// </summary>
	public class UIMix : UIDialog
	{
		internal System.Windows.Forms.ComboBox cmbPoint1;
		internal System.Windows.Forms.TextBox txtQ1;
		internal System.Windows.Forms.ComboBox cmbPoint2;
		internal System.Windows.Forms.TextBox txtQ2;
		internal System.Windows.Forms.ComboBox cmbTarget;

		public UIMix(UIDiagram owner,Psycro psycro) : base(owner,psycro,App.String("MENU_DEFINEBYMIX"))
		{
			string[] points=new string[psycro.CurrentTs.Length];
			for(int i=0;i<points.Length;i++)
			{
				points[i]=((AirPoint)psycro.Chart.AirPoints[i]).CleanDescription();
			}
			// The start is clamped so that first+2 is still a valid index; e.g. with 6 slots and
			// point 5 selected, first = min(5, 3) = 3, so slots 3, 4 and 5 are chosen.
			int first=Math.Max(0,Math.Min(psycro.SelectedPoint,points.Length-3));
			this.cmbPoint1=AddCombo(App.String("POINT")+" 1",points,points[first]);
			this.txtQ1=AddText("Q 1 (m³/h)",psycro.m_Q);
			this.cmbPoint2=AddCombo(App.String("POINT")+" 2",points,points[first+1]);
			this.txtQ2=AddText("Q 2 (m³/h)",psycro.m_Q);
			this.cmbTarget=AddCombo(App.String("MENU_DEFINEBYMIX").TrimEnd('.'),points,points[first+2]);
			AddButtons();
		}

		protected override bool Apply()
		{
			float q1,q2,t,x;
			// Combo items are in slot order, so the selected index is the slot number; with
			// nothing selected it is -1, which InUse rejects.
			int p1=cmbPoint1.SelectedIndex;
			int p2=cmbPoint2.SelectedIndex;
			if(!Read(txtQ1,out q1)||!Read(txtQ2,out q2)||!InUse(p1)||!InUse(p2))
			{
				return false;
			}
			psycro.CalcMix(out t,out x,psycro.CurrentTs[p1],psycro.CurrentXs[p1],psycro.CurrentTs[p2],psycro.CurrentXs[p2],q1,q2);
			return FillSlot(cmbTarget.SelectedIndex,t,x);
		}
	}
}
