/*
 * Lets the user edit the chart's name, altitude, line colours and curve visibility. Each row
 * starts from the current chart value. Apply first checks that the altitude is a number. It then
 * copies every field back onto the chart, and last hands the altitude to the owner. Nothing is
 * changed unless the altitude parses, and after that every step runs, with no way to fail.
 */
using System;
using System.Windows.Forms;

namespace AirCalc
{
	/// <summary>
	/// Chart properties, shown modeless. No result is read by the caller, so OK applies the
	/// changes itself: name, colours and curves on psycro.Chart, and the altitude through the
	/// owner's SetAltitude, which recomputes the pressure, the points and the lists.
	/// </summary>
	public class UIProperties : UIDialog
	{
		internal System.Windows.Forms.TextBox txtName;
		internal System.Windows.Forms.TextBox txtAltitude;
		internal System.Windows.Forms.Button btnBackColor;
		internal System.Windows.Forms.Button btnBorderColor;
		internal System.Windows.Forms.Button btnTemperatureColor;
		internal System.Windows.Forms.Button btnAbsHumidityColor;
		internal System.Windows.Forms.Button btnHumidityColor;
		internal System.Windows.Forms.Button btnEnthalpyColor;
		internal System.Windows.Forms.CheckBox chkShowTemperature;
		internal System.Windows.Forms.CheckBox chkShowAbsHumidity;
		internal System.Windows.Forms.CheckBox chkShowHumidity;
		internal System.Windows.Forms.CheckBox chkShowEnthalpy;

		public UIProperties(UIDiagram owner,Psycro psycro) : base(owner,psycro,App.String("MENU_CHARTPROPERTIES"))
		{
			Chart chart=psycro.Chart;
			this.txtName=AddText(App.String("PSYCHROMETRIC_CHART"),chart.Name);
			// The altitude is edited as text, and only it is parsed; the name is taken as typed.
			this.txtAltitude=AddText("Altitude (m)",psycro.Altitude);
			this.btnBackColor=AddColor("Background",chart.BackColor);
			this.btnBorderColor=AddColor("Border",chart.BorderColor);
			this.btnTemperatureColor=AddColor(App.String("TEMPERATUREA"),chart.TemperatureColor);
			this.btnAbsHumidityColor=AddColor(App.String("X"),chart.AbsHumidityColor);
			this.btnHumidityColor=AddColor(App.String("RHA"),chart.HumidityColor);
			this.btnEnthalpyColor=AddColor(App.String("ENTHALPY"),chart.EnthalpyColor);
			this.chkShowTemperature=AddCheck(App.String("TEMPERATUREA"),chart.ShowTemperature);
			this.chkShowAbsHumidity=AddCheck(App.String("X"),chart.ShowAbsHumidity);
			this.chkShowHumidity=AddCheck(App.String("RHA"),chart.ShowHumidity);
			this.chkShowEnthalpy=AddCheck(App.String("ENTHALPY"),chart.ShowEnthalpy);
			AddButtons();
		}

		protected override bool Apply()
		{
			float altitude;
			// The altitude is checked before anything is written, so an unreadable value leaves
			// the chart exactly as it was.
			if(!Read(txtAltitude,out altitude))
			{
				return false;
			}
			Chart chart=psycro.Chart;
			chart.Name=txtName.Text;
			// Each colour is read back from its button's BackColor, where the colour picker puts
			// its choice; a button never clicked gives back the colour it started with.
			chart.BackColor=btnBackColor.BackColor;
			chart.BorderColor=btnBorderColor.BackColor;
			chart.TemperatureColor=btnTemperatureColor.BackColor;
			chart.AbsHumidityColor=btnAbsHumidityColor.BackColor;
			chart.HumidityColor=btnHumidityColor.BackColor;
			chart.EnthalpyColor=btnEnthalpyColor.BackColor;
			chart.ShowTemperature=chkShowTemperature.Checked;
			chart.ShowAbsHumidity=chkShowAbsHumidity.Checked;
			chart.ShowHumidity=chkShowHumidity.Checked;
			chart.ShowEnthalpy=chkShowEnthalpy.Checked;
			// This runs on every OK, even when the altitude was left unchanged.
			owner.SetAltitude(altitude);
			return true;
		}
	}
}
