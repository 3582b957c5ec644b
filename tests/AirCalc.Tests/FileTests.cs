/*
 * Saves, reopens, overwrites, cancels and exports charts through the file menu, checking engine
 * values, list cells and the files on disk. Each file dialog is answered by Ui.File, which types
 * the path into the dialog's editable combo box, picks a file type when asked and presses Save or
 * Open. Temp gives every test its own new GUID-named folder, so files from different tests never
 * meet.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AirCalc.Tests
{
	public class FileTests
	{
		static string Temp(string name)
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, name);
		}

		[Fact]
		public void SavedChartOpensWithItsPointsFlowsNamesAndColours()
		{
			string file = Temp("plant.ari");
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				// Altitude, two points, a flow, a description and two colours are set before
				// saving, so each must come back from the file.
				d.SetAltitude(500);
				Ui.Point(p, 0, 20, 7); Ui.Point(p, 1, 30, 7);
				p.Qs[0] = 2500;
				// Ui.Point left slot 1 selected, so the description and colour go to point 1.
				p.SelectedAirPoint.Description = "Outside";
				p.SelectedAirPoint.PointColor = Color.Red;
				p.Chart.EnthalpyColor = Color.Green;
				Ui.File(d, "m_mnuSaveAs", file);
				// Save As names the chart after the file without its extension: plant.ari gives
				// "plant".
				Assert.Equal("plant", p.Chart.Name);
				Assert.Equal(file, p.Chart.FileName);
				Assert.True(File.Exists(file));
				// New asks nothing for an unchanged saved chart and clears it.
				Ui.Click(d, "m_mnuNew");
				Assert.Equal(0f, p.CurrentTs[0]);
				Assert.Equal("", p.Chart.Name);
				Assert.Equal("0 m (101 kPa)", d.stbP.Text);
				Ui.File(d, "m_mnuOpen", file);
				Assert.Equal(20f, p.CurrentTs[0]);
				Assert.Equal(30f, p.CurrentTs[1]);
				Assert.Equal(7f, p.CurrentXs[1], 1);
				Assert.Equal(2500f, p.Qs[0]);
				Assert.Equal("plant", p.Chart.Name);
				Assert.Equal("Outside", Ui.Cell(d, "lswPoints", 1, 0));
				Assert.Equal(Color.Red.ToArgb(), ((AirPoint)p.Chart.AirPoints[1]).PointColor.ToArgb());
				Assert.Equal(Color.Green.ToArgb(), p.Chart.EnthalpyColor.ToArgb());
				// After Open the first point is selected, so an arrow key moves it.
				var key = typeof(UIDiagram).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				// ProcessCmdKey reports the key as handled, and Right moves point 0 from 20 to
				// 20.1 °C.
				Assert.Equal(true, key.Invoke(d, new object[] { new Message(), Keys.Right }));
				Assert.Equal(20.1f, p.CurrentTs[0], 3);
			}
		}

		[Fact]
		public void ShorterChartSavedOverLongerOneOpensCleanly()
		{
			string file = Temp("long.ari");
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				Ui.Point(p, 0, 20, 7);
				// A 2000-character description makes the first file long.
				p.SelectedAirPoint.Description = new string('x', 2000);
				Ui.File(d, "m_mnuSaveAs", file);
				long longer = new FileInfo(file).Length;
				p.SelectedAirPoint.Description = "short";
				Ui.Click(d, "m_mnuSave");
				// Saving "short" over it must shrink the file by more than 1000 bytes, so no tail
				// of the old content is left to read back.
				Assert.True(new FileInfo(file).Length < longer - 1000);
				Ui.Click(d, "m_mnuNew");
				Ui.File(d, "m_mnuOpen", file);
				Assert.Equal("short", p.SelectedAirPoint.Description);
			}
		}

		[Fact]
		public void CancelledSaveAsKeepsTheName()
		{
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				p.Chart.Name = "kept";
				// Closing the file dialog cancels Save As: the name is kept and FileName stays
				// empty.
				Ui.Dialog<Form>(d, "m_mnuSaveAs", f => f.Close(), "DialogForm");
				Assert.Equal("kept", p.Chart.Name);
				Assert.Equal("", p.Chart.FileName);
			}
		}

		[Fact]
		public void SaveInTrialModeIsRefusedAndWritesNothing()
		{
			using (UIDiagram d = new UIDiagram("TR", 1, 5))
			{
				string text = null;
				// In trial mode Save brings up a message box titled "Trial Version", and no file
				// name is set.
				Ui.Dialog<Form>(d, "m_mnuSave", f => { text = f.Text; f.Close(); }, "MessageBoxForm");
				Assert.Equal("Trial Version", text);
				Assert.Equal("", Ui.Psycro(d).Chart.FileName);
			}
		}

		[Fact]
		public void ExportWritesEachImageFormat()
		{
			string[] formats = { "bmp", "jpg", "gif", "tif" };
			System.Drawing.Imaging.ImageFormat[] kinds = { System.Drawing.Imaging.ImageFormat.Bmp, System.Drawing.Imaging.ImageFormat.Jpeg, System.Drawing.Imaging.ImageFormat.Gif, System.Drawing.Imaging.ImageFormat.Tiff };
			using (UIDiagram d = new UIDiagram())
			{
				for (int i = 0; i < formats.Length; i++)
				{
					string file = Temp("chart." + formats[i]);
					// Filter i + 1 picks the file type in the Save dialog, and RawFormat checks
					// the real encoding, not just the extension.
					Ui.File(d, "m_mnuExportToImage", file, i + 1);
					using (Image image = Image.FromFile(file))
					{
						Assert.True(image.Width > 100);
						Assert.Equal(kinds[i], image.RawFormat);
					}
				}
			}
		}

		[Fact]
		public void FailedSaveIsReportedAndNullTextsSurviveACopy()
		{
			string file = Temp("busy.ari");
			using (UIDiagram d = new UIDiagram())
			{
				Psycro p = Ui.Psycro(d);
				Ui.File(d, "m_mnuSaveAs", file);
				File.Delete(file);
				// A folder in place of the saved file makes the next Save fail, which must end in
				// a message box.
				Directory.CreateDirectory(file);
				Ui.Dialog<Form>(d, "m_mnuSave", f => f.Close(), "MessageBoxForm");
				// A null description is written and read back as an empty one.
				((AirPoint)p.Chart.AirPoints[0]).Description = null;
				// Clone reads a null description back as "", while untouched entries keep their
				// default names "P 2" and "T 1-2".
				Chart copy = (Chart)p.Chart.Clone();
				Assert.Equal("", ((AirPoint)copy.AirPoints[0]).Description);
				Assert.Equal("P 2", ((AirPoint)copy.AirPoints[1]).Description);
				Assert.Equal("T 1-2", ((AirTrans)copy.AirTransformations[0]).Description);
			}
		}
	}
}
