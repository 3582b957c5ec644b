using System;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AirCalc.Tests
{
	/// <summary>
	/// Reaches the main window's private parts and drives the dialogs that it opens.
	/// </summary>
	static class Ui
	{
		public static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		}

		public static Psycro Psycro(UIDiagram d) { return Get<Psycro>(d, "psycro"); }

		public static void Click(UIDiagram d, string menu) { Get<MenuItem>(d, menu).PerformClick(); }

		/// <summary>Writes a point through the engine, as a click on the chart does.</summary>
		public static void Point(Psycro p, int slot, float t, float x)
		{
			p.SelectedPoint = slot;
			Xunit.Assert.True(p.Fill(t, x, true));
		}

		public static string Cell(UIDiagram d, string list, int row, int column)
		{
			return Get<ListView>(d, list).Items[row].SubItems[column].Text;
		}

		/// <summary>
		/// Clicks the menu entry and, once the modal dialog of type T is up, hands it to act. A
		/// dialog still open after act is cancelled. What act throws is thrown here.
		/// </summary>
		public static void Dialog<T>(UIDiagram d, string menu, Action<T> act, string typeName = null) where T : Form
		{
			Exception error = null;
			bool seen = false;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					T dialog = f as T;
					if (dialog == null || !dialog.Visible || (typeName != null && dialog.GetType().Name != typeName)) continue;
					timer.Stop();
					seen = true;
					try { act(dialog); } catch (Exception e) { error = e; }
					if (dialog.DialogResult == DialogResult.None) dialog.DialogResult = DialogResult.Cancel;
					return;
				}
			};
			timer.Start();
			Click(d, menu);
			timer.Stop();
			timer.Dispose();
			if (error != null) throw new Exception(error.Message, error);
			Xunit.Assert.True(seen, (typeName ?? typeof(T).Name) + " did not open");
		}

		/// <summary>
		/// Answers the file dialog that the menu entry opens with a path and, when filter is
		/// above 0, the file type at that 1-based index.
		/// </summary>
		public static void File(UIDiagram d, string menu, string path, int filter = 0)
		{
			Dialog<Form>(d, menu, f =>
			{
				foreach (Control c in f.Controls)
				{
					ComboBox box = c.GetType() == typeof(ComboBox) ? (ComboBox)c : null;
					if (box != null && box.DropDownStyle == ComboBoxStyle.DropDownList && filter > 0) box.SelectedIndex = filter - 1;
					if (box != null && box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = path;
				}
				foreach (Control c in f.Controls)
					if (c is Button && (c.Text == "Save" || c.Text == "Open")) ((Button)c).PerformClick();
			}, "DialogForm");
		}
	}
}
