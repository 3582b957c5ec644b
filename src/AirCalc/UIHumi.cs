using System;
using System.Windows.Forms;

namespace AirCalc
{
	/// <summary>
	/// Steam humidifier from the selected point i to point i+1: the temperature stays, the
	/// humidity ratio rises to the target relative humidity, at most to saturation.
	/// </summary>
	public class UIHumi : UIDialog
	{
		internal System.Windows.Forms.TextBox txtUR;

		public UIHumi(UIDiagram owner,Psycro psycro) : base(owner,psycro,App.String("MENU_HUMI"))
		{
			this.txtUR=AddText(App.String("RHA"),90);
			AddButtons();
		}

		protected override bool Apply()
		{
			float ur;
			int i=psycro.SelectedPoint;
			if(!Read(txtUR,out ur)||!InUse(i))
			{
				return false;
			}
			float t=psycro.CurrentTs[i];
			float x=Math.Min(psycro.Xabs(ur,psycro.Calcps(t),psycro.P),Xsat(t));
			if(!FillSlot(i+1,t,x))
			{
				return false;
			}
			((AirTrans)psycro.Chart.AirTransformations[i]).Description=App.String("HUMIDIFIER");
			return true;
		}
	}
}
