using System;
using System.Windows.Forms;

namespace AirCalc
{
	/// <summary>
	/// Heat (heat true) or cooler exchanger from the selected point i to point i+1 at the flow
	/// Qs[i]. The outlet is given by its temperature or by the power in kW, the inverse of
	/// Psycro.Power: dH = P * 3600 * v / Q. Heating and cooling keep X; cooling below the dew
	/// point leaves saturated air.
	/// </summary>
	public class UIExchanger : UIDialog
	{
		private bool heat;
		internal System.Windows.Forms.RadioButton rbTemperature;
		internal System.Windows.Forms.RadioButton rbPower;
		internal System.Windows.Forms.TextBox txtValue;
		internal System.Windows.Forms.TextBox txtQ;

		public UIExchanger(UIDiagram owner,Psycro psycro,bool heat) : base(owner,psycro,App.String(heat?"HEAT_EXCHANGER":"COOL_EXCHANGER"))
		{
			this.heat=heat;
			int i=Math.Max(0,Math.Min(psycro.SelectedPoint,psycro.Qs.Length-1));
			this.rbTemperature=AddRow(App.String("TEMPERATUREA"),new RadioButton());
			this.rbPower=AddRow("Power (kW)",new RadioButton());
			this.rbTemperature.Checked=true;
			this.txtValue=AddText("Outlet",psycro.CurrentTs[i]+(heat?10:-10));
			this.txtQ=AddText("Q (m³/h)",psycro.Qs[i]);
			AddButtons();
		}

		protected override bool Apply()
		{
			float value,q;
			int i=psycro.SelectedPoint;
			if(!Read(txtValue,out value)||!Read(txtQ,out q)||!InUse(i))
			{
				return false;
			}
			float t1=psycro.CurrentTs[i];
			float x=psycro.CurrentXs[i];
			float t=value;
			float h=0;
			if(rbPower.Checked)
			{
				float dh=value*3600*psycro.v(t1,psycro.CurrentURs[i])/q;
				h=psycro.CurrentHs[i]+(heat?dh:-dh);
				t=psycro.THx(h,x);
			}
			if(!heat&&t<psycro.tdew(t1,x))
			{
				// The outlet lies on saturation: at the given temperature, or, for a given power,
				// where the outlet's enthalpy line meets the saturation curve.
				while(rbPower.Checked&&t<psycro.MaxT&&psycro.XabsTH(t,h)>psycro.Xsat(t))
				{
					t+=0.01F;
				}
				x=Xsat(t);
			}
			if(!FillSlot(i+1,t,x))
			{
				return false;
			}
			psycro.Qs[i]=q;
			((AirTrans)psycro.Chart.AirTransformations[i]).Description=this.Text;
			return true;
		}
	}
}
