/*
 * Drives the main window UIDiagram and its dialogs through the Ui helper. It checks the trial-run
 * counter, the trial-mode window and purchase prompt, the hand-off to the help viewer, and what
 * each dialog writes into the Psycro engine and the two list views. Each test builds its own
 * window in a using block and writes points straight through the engine with Ui.Point. It then
 * opens a dialog with Ui.Dialog, which polls for the modal form on a 50 ms timer while the menu
 * click blocks. Results are read back from both engine arrays (CurrentTs, CurrentXs, CurrentURs,
 * Qs) and list view cells, so either side drifting fails the test. Tests set process-wide
 * environment variables and the working folder, and the assembly runs its tests one at a time.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AirCalc.Tests
{
	/// <summary>
	/// Start-up behaviour: the run counter kept by swcontrol, the window a trial run opens, the buy
	/// prompt and the help entry.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void TrialCheckCountsFiveRunsThenExpires()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			// A new empty folder under MONO_REGISTRY_PATH gives Mono's registry emulation no
			// earlier runs, which is what lets the first call report count 1.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
			swcontrol s = new swcontrol();
			string mode = ""; int count = 0, total = 0;
			// Cos returns true while runs remain and reports through its three ref arguments:
			// first call gives mode "TR", run 1 of 5.
			Assert.True(s.Cos(ref mode, ref count, ref total));
			Assert.Equal("TR", mode); Assert.Equal(1, count); Assert.Equal(5, total);
			// Runs 2 to 5 still succeed, each one raising count by one.
			for (int run = 2; run <= 5; run++)
			{
				Assert.True(s.Cos(ref mode, ref count, ref total));
				Assert.Equal(run, count);
			}
			// The sixth call is refused and the mode turns to "EN".
			Assert.False(s.Cos(ref mode, ref count, ref total));
			Assert.Equal("EN", mode);
		}

		[Fact]
		public void MainWindowOpensInTrialModeWithPurchaseEntry()
		{
			// Passing mode, run and total builds the trial window, and its status panel shows
			// "Trial 1/5".
			using (UIDiagram d = new UIDiagram("TR", 1, 5))
			{
				Assert.Equal("Trial Version - Trial 1/5", Ui.Get<StatusBarPanel>(d, "stbMessage").Text);
				d.Show();
				// Lets the shown window handle its pending messages before Visible is read.
				Application.DoEvents();
				Assert.True(d.Visible);
				// The Pay Now entry shows only in trial mode; the window built without trial
				// arguments below hides it.
				Assert.True(Ui.Get<MenuItem>(d, "m_mnuPayNow").Visible);
				// A new chart starts at altitude 0, shown as 101 kPa, and the points list holds 15
				// rows, one per slot, empty or not.
				Assert.Equal("0 m (101 kPa)", d.stbP.Text);
				Assert.Equal(15, Ui.Get<ListView>(d, "lswPoints").Items.Count);
			}
			using (UIDiagram d = new UIDiagram())
				Assert.False(Ui.Get<MenuItem>(d, "m_mnuPayNow").Visible);
		}

		[Fact]
		public void PurchasePromptContinuesOnlyInTrial()
		{
			using (UIDiagram d = new UIDiagram("TR", 2, 5))
			{
				// Offline, the sponsor download fails at once and leaves the default price.
				d.Show();
				// The window keeps a worker thread in field t; the loop waits at most 100 × 10 ms
				// for it to clear, so the price label is settled before the buy dialog opens.
				for (int i = 0; i < 100 && Ui.Get<System.Threading.Thread>(d, "t") != null; i++)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(10);
				}
				// tmrEndApplication is the timer that Continue arms.
				Timer prompt = Ui.Get<Timer>(d, "tmrEndApplication");
				Ui.Dialog<UIBuy>(d, "m_mnuPayNow", buy =>
				{
					// With no download the default price is shown, formatted "19.00 €".
					Assert.Equal("19.00 €", buy.lblPrice.Text);
					buy.btnContinue.PerformClick();
				});
				// Continue starts the timer at 180000 ms, three minutes.
				Assert.True(prompt.Enabled);
				Assert.Equal(180000, prompt.Interval);
				// Closing the buy dialog without Continue leaves that timer stopped.
				Ui.Dialog<UIBuy>(d, "m_mnuPayNow", buy => buy.Close());
				Assert.False(prompt.Enabled);
			}
			// Built in mode "EN", UIBuy hides Continue, so only a trial run can carry on from the
			// prompt.
			Assert.False(new UIBuy("EN", "19.00").btnContinue.Visible);
		}

		[Fact]
		public void HelpHandsTheShippedPageToTheViewer()
		{
			// Mono starts the program named by MONO_HELP_VIEWER with the help file as it stands
			// in the resources, from the working folder: here the program's own folder.
			string record = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			// The viewer is a shell script that writes its first argument to a .tmp file and then
			// renames it, so the polling loop below never reads a half-written record.
			File.WriteAllText(record + ".sh", "#!/bin/sh\necho \"$1\" > " + record + ".tmp && mv " + record + ".tmp " + record + "\n");
			// Mono can only start the script once it is executable.
			System.Diagnostics.Process.Start("chmod", "+x " + record + ".sh").WaitForExit();
			Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", record + ".sh");
			// The help file name is relative, so the working folder must be the folder the
			// program's assembly is in.
			Environment.CurrentDirectory = Path.GetDirectoryName(typeof(UIDiagram).Assembly.Location);
			using (UIDiagram d = new UIDiagram())
				Ui.Click(d, "m_mnuHelpMe");
			// The viewer runs as a separate process; wait at most 100 × 50 ms, five seconds, for
			// its record.
			for (int i = 0; i < 100 && !File.Exists(record); i++)
				System.Threading.Thread.Sleep(50);
			string page = File.ReadAllText(record).Trim();
			// The viewer receives the bare name AirCalc.html, which resolves against the working
			// folder set above.
			Assert.Equal("AirCalc.html", page);
			Assert.Contains("Mix Point", File.ReadAllText(page));
		}
	}

	/// <summary>
	/// Each test opens one dialog or handler and compares what it leaves in the engine with the
	/// list view cells.
	/// </summary>
	public class DialogTests
	{
		[Fact]
		public void PointFromTemperatureAndHumidity()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				// The properties dialog edits the selected slot, here 0.
				p.SelectedPoint = 0;
				Ui.Dialog<UIPoint>(d, "m_mnuPointProperties", dlg =>
				{
					// Pair index 1 reads txtA as temperature and txtB as relative humidity, as the
					// checks below expect: 20 °C and 50 %.
					dlg.cmbPair.SelectedIndex = 1;
					dlg.txtA.Text = "20";
					dlg.txtB.Text = "50";
					dlg.txtDescription.Text = "Outside";
					dlg.btnOK.PerformClick();
				});
				// The expected ratio comes from the engine's own Xabs and Calcps at the chart
				// pressure, and is compared to 2 decimals.
				float x = p.Xabs(50, p.Calcps(20), p.P);
				Assert.Equal(20f, p.CurrentTs[0]);
				Assert.Equal(x, p.CurrentXs[0], 2);
				Assert.Equal(50f, p.CurrentURs[0], 0);
				Assert.Equal("Outside", Ui.Cell(d, "lswPoints", 0, 0));
				// Row 0 shows the description in column 0 and the ratio in column 2, formatted
				// #0.00.
				Assert.Equal(string.Format("{0:#0.00}", p.CurrentXs[0]), Ui.Cell(d, "lswPoints", 0, 2));
			}
		}

		[Fact]
		public void TransformationFlowChangesPower()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				// Two points at 20 and 30 °C with the same ratio 7 form transformation 0, between
				// slots 0 and 1.
				Ui.Point(p, 0, 20, 7); Ui.Point(p, 1, 30, 7);
				p.SelectedTrans = 0;
				Ui.Dialog<UITransformation>(d, "m_mnuTransProperties", dlg =>
				{
					dlg.txtQ.Text = "2500";
					dlg.btnOK.PerformClick();
				});
				// The typed flow lands in Qs[0]. Column 1 shows it as typed, and column 2 shows
				// the power that Power gives for it between the two points.
				Assert.Equal(2500f, p.Qs[0]);
				float power = p.Power(2500, p.CurrentHs[0], 20, p.CurrentURs[0], p.CurrentHs[1], 30, p.CurrentURs[1]);
				Assert.Equal(string.Format("{0:#0.00}", power), Ui.Cell(d, "lswTrasformation", 0, 2));
				Assert.Equal("2500", Ui.Cell(d, "lswTrasformation", 0, 1));
			}
		}

		[Fact]
		public void MixWeighsByFlow()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				// 3000 of air at 10 °C, ratio 5, mixed with 1000 at 30 °C, ratio 9, weighs by
				// flow: T = (3000·10 + 1000·30)/4000 = 15, x = (3000·5 + 1000·9)/4000 = 6.
				Ui.Point(p, 0, 10, 5); Ui.Point(p, 1, 30, 9);
				p.SelectedPoint = 0;
				Ui.Dialog<UIMix>(d, "m_mnuDefineByMix", dlg =>
				{
					dlg.txtQ1.Text = "3000";
					dlg.txtQ2.Text = "1000";
					// Target index 2 writes the mix into slot 2.
					dlg.cmbTarget.SelectedIndex = 2;
					dlg.btnOK.PerformClick();
				});
				Assert.Equal(15f, p.CurrentTs[2]);
				Assert.Equal(6f, p.CurrentXs[2]);
				// Column 1 shows the temperature with one decimal.
				Assert.Equal("15.0", Ui.Cell(d, "lswPoints", 2, 1));
			}
		}

		[Fact]
		public void PropertiesAltitudeChangesPressureAndPoints()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				Ui.Point(p, 0, 20, 7);
				// The properties dialog is kept in the window's UIProperties field instead of
				// going through Ui.Dialog, and OK clears that field.
				Ui.Click(d, "m_mnuChartProperties");
				UIProperties dlg = Ui.Get<UIProperties>(d, "UIProperties");
				dlg.txtAltitude.Text = "1000";
				dlg.txtName.Text = "Plant";
				dlg.chkShowEnthalpy.Checked = false;
				dlg.btnOK.PerformClick();
				Assert.Null(Ui.Get<UIProperties>(d, "UIProperties"));
				// At 1000 m the pressure shown drops to 90 kPa.
				Assert.Equal("1000 m (90 kPa)", d.stbP.Text);
				// Points are recomputed at the new pressure, and point 0's ratio rises past 7.5
				// from the 7 it was written with.
				Assert.True(p.CurrentXs[0] > 7.5f);
				// The stored enthalpy is H divided by 1000, checked to 3 decimals.
				Assert.Equal(p.H(20, p.CurrentXs[0]) / 1000, p.CurrentHs[0], 3);
				Assert.False(p.Chart.ShowEnthalpy);
				// The chart name appears at the end of the window title in brackets.
				Assert.EndsWith("[Plant]", d.Text);
			}
		}

		[Fact]
		public void HeaterKeepsHumidityRatio()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				Ui.Point(p, 0, 20, 7);
				Ui.Dialog<UIExchanger>(d, "m_mnuHeat", dlg =>
				{
					// Heating to 30 °C keeps the ratio at 7 and adds a transformation described
					// "Heat Exchanger", with the default flow 1000 used in the expected power.
					dlg.txtValue.Text = "30";
					dlg.btnOK.PerformClick();
				});
				Assert.Equal(30f, p.CurrentTs[1]);
				Assert.Equal(7f, p.CurrentXs[1]);
				Assert.Equal("Heat Exchanger", p.SelectedAirTrans.Description);
				float power = p.Power(1000, p.CurrentHs[0], 20, p.CurrentURs[0], p.CurrentHs[1], 30, p.CurrentURs[1]);
				Assert.Equal(string.Format("{0:#0.00}", power), Ui.Cell(d, "lswTrasformation", 0, 2));
				// The same power given in kW ends at the same outlet.
				Ui.Point(p, 0, 20, 7);
				Ui.Dialog<UIExchanger>(d, "m_mnuHeat", dlg =>
				{
					// rbPower makes txtValue a power. Feeding back the power just listed should
					// land at 30 °C again, checked to 0 decimals.
					dlg.rbPower.Checked = true;
					dlg.txtValue.Text = power.ToString();
					dlg.btnOK.PerformClick();
				});
				Assert.Equal(30f, p.CurrentTs[1], 0);
			}
		}

		[Fact]
		public void CoolerBelowDewPointSaturates()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				Ui.Point(p, 0, 30, 15);
				// A point at 30 °C with ratio 15 has its dew point above 12 °C, so cooling to 12
				// must condense.
				Assert.True(p.tdew(30, 15) > 12);
				Ui.Dialog<UIExchanger>(d, "m_mnuCool", dlg =>
				{
					dlg.txtValue.Text = "12";
					dlg.btnOK.PerformClick();
				});
				// The outlet is saturated: its ratio equals Xsat(12) to 1 decimal and its humidity
				// is 100 %.
				Assert.Equal(12f, p.CurrentTs[1]);
				Assert.Equal(p.Xsat(12), p.CurrentXs[1], 1);
				Assert.Equal(100f, p.CurrentURs[1], 0);
			}
		}

		[Fact]
		public void HumidifierReachesTargetHumidityAtSameTemperature()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				Ui.Point(p, 0, 25, 5);
				Ui.Dialog<UIHumi>(d, "m_mnuHumi", dlg =>
				{
					dlg.txtUR.Text = "60";
					dlg.btnOK.PerformClick();
				});
				// The humidifier keeps 25 °C, brings humidity to 60 % and its transformation
				// becomes the first in AirTransformations.
				Assert.Equal(25f, p.CurrentTs[1]);
				Assert.Equal(60f, p.CurrentURs[1], 0);
				Assert.Equal("Humidifier", ((AirTrans)p.Chart.AirTransformations[0]).Description);
			}
		}

		[Fact]
		public void OffChartStatesAreRefusedAndTheDialogStaysOpen()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				// A warm, dry point at 40 °C, ratio 5, is the start for every refused input below.
				Ui.Point(p, 0, 40, 5);
				// A refusal keeps the dialog visible and shows "Out of Chart" in lblError.
				Action<UIDialog> refused = dlg =>
				{
					dlg.btnOK.PerformClick();
					Assert.True(dlg.Visible);
					Assert.Equal("Out of Chart", dlg.lblError.Text);
				};
				// A 60 °C point, heating to 60 °C and 100 % humidity at 40 °C are each expected to
				// be refused.
				Ui.Dialog<UIPoint>(d, "m_mnuPointProperties", dlg => { dlg.txtA.Text = "60"; refused(dlg); });
				Ui.Dialog<UIExchanger>(d, "m_mnuHeat", dlg => { dlg.txtValue.Text = "60"; refused(dlg); });
				Ui.Dialog<UIHumi>(d, "m_mnuHumi", dlg => { dlg.txtUR.Text = "100"; refused(dlg); });
				// A mix needs both sources in use: point 2 is empty.
				Ui.Dialog<UIMix>(d, "m_mnuDefineByMix", dlg => refused(dlg));
				Ui.Dialog<UITransformation>(d, "m_mnuTransProperties", dlg =>
				{
					// Non-numeric flow text also keeps the dialog open; lblError is not checked
					// for it.
					dlg.txtQ.Text = "abc";
					dlg.btnOK.PerformClick();
					Assert.True(dlg.Visible);
				});
				// Nothing refused reached the engine: slot 1 stays at 0 °C and flow 0 keeps its
				// default 1000.
				Assert.Equal(0f, p.CurrentTs[1]);
				Assert.Equal(1000f, p.Qs[0]);
			}
		}

		[Fact]
		public void ChartShowsHumidityLabelsInItsOwnColour()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				// The colour is set to an exact value so pixels can be counted by equality.
				p.Chart.HumidityColor = System.Drawing.Color.FromArgb(255, 0, 255);
				int labelled = 0;
				using (System.Drawing.Bitmap chart = p.CreateBitmap(false))
					for (int x = 0; x < chart.Width; x++)
						for (int y = 0; y < chart.Height; y++)
							if (chart.GetPixel(x, y).ToArgb() == p.Chart.HumidityColor.ToArgb()) labelled++;
				// More than 50 pixels in that colour in the CreateBitmap(false) image means the
				// humidity labels use HumidityColor.
				Assert.True(labelled > 50);
			}
		}

		[Fact]
		public void SelectingAPointRefreshesBothTransformationsItTouches()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				// Slots 13 and 14 make transformation 13. Selecting 14 and calling FillSelected
				// must refresh row 13, whose column 3 shows 10.0, that is 30 − 20.
				Ui.Point(p, 13, 20, 7); Ui.Point(p, 14, 30, 7);
				p.SelectedPoint = 14;
				d.FillSelected();
				Assert.Equal("10.0", Ui.Cell(d, "lswTrasformation", 13, 3));
				// Slot 12 at 15 °C makes transformation 12 up to slot 13; selecting 12 refreshes
				// row 12 to 5.0, that is 20 − 15.
				Ui.Point(p, 12, 15, 7);
				p.SelectedPoint = 12;
				d.FillSelected();
				Assert.Equal("5.0", Ui.Cell(d, "lswTrasformation", 12, 3));
			}
		}

		[Fact]
		public void CheckedPointGetsTheFlowWeightedMixOfItselfAndThePointBefore()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				// The check handler is private, so tick calls it by reflection with a Checked
				// request and returns the state the handler leaves in NewValue.
				var check = typeof(UIDiagram).GetMethod("lswPoints_ItemCheck", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				Func<int, CheckState> tick = i =>
				{
					ItemCheckEventArgs e = new ItemCheckEventArgs(i, CheckState.Checked, CheckState.Unchecked);
					check.Invoke(d, new object[] { null, e });
					return e.NewValue;
				};
				Ui.Point(p, 0, 30, 9); Ui.Point(p, 1, 10, 5);
				p.Qs[0] = 1000; p.Qs[1] = 3000;
				// Checking point 1 writes the flow-weighted mix of points 0 and 1 into slot 2: T =
				// (1000·30 + 3000·10)/4000 = 15, x = (1000·9 + 3000·5)/4000 = 6.
				Assert.Equal(CheckState.Checked, tick(1));
				Assert.Equal(15f, p.CurrentTs[2], 3);
				Assert.Equal(6f, p.CurrentXs[2], 3);
				// The first and last points have no neighbour on one side and stay unchecked.
				Assert.Equal(CheckState.Unchecked, tick(0));
				Assert.Equal(CheckState.Unchecked, tick(14));
			}
		}

		[Fact]
		public void RejectedSponsorBannersStayUsable()
		{
			using (UIDiagram d = new UIDiagram())
			{
				object[] banners = { new System.Drawing.Bitmap(10, 10), new System.Drawing.Bitmap(10, 10), new System.Drawing.Bitmap(10, 10), new System.Drawing.Bitmap(10, 10) };
				// loadimage is private and takes four bitmaps, passed here as its arguments.
				typeof(UIDiagram).GetMethod("loadimage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(d, banners);
				// Every stored banner must still answer Width, which a disposed Bitmap would
				// refuse with an exception.
				foreach (System.Drawing.Bitmap b in Ui.Get<System.Drawing.Bitmap[]>(d, "SponsorBitmap"))
					Assert.Equal(10, b.Width);
			}
		}
	}
}
