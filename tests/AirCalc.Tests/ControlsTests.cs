/*
 * Checks the RalroVio ExTextBox and exButton controls. A keystroke fed the way the message loop
 * does must reach KeyDown once, and Return must click a button once. A button takes over the image
 * it is given, and the hex and binary filters must read negative values back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalroVio.Controls;
using Xunit;

namespace AirCalc.Tests
{
	public class ControlsTests
	{
		/// <summary>Hands a key to the control as the message loop does: first the pre-processing, then the window.</summary>
		static void Key(Control c, Keys key)
		{
			Message m = Message.Create(c.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
			// A key consumed in pre-processing never reaches WndProc, just as in the real loop.
			if (c.PreProcessMessage(ref m)) return;
			// WndProc is protected, so it is called by reflection.
			typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { m });
		}

		[Fact]
		public void EachKeyRaisesKeyDownOnceAndEnterClicksOnce()
		{
			using (Form form = new Form())
			{
				ExTextBox text = new ExTextBox();
				exButton button = new exButton();
				form.Controls.AddRange(new Control[] { text, button });
				form.Show();
				int textKeys = 0, buttonKeys = 0, clicks = 0;
				text.KeyDown += delegate { textKeys++; };
				button.KeyDown += delegate { buttonKeys++; };
				button.Click += delegate { clicks++; };
				Key(text, Keys.A);
				Key(button, Keys.X);
				Key(button, Keys.Return);
				// The button sees both keys, Return included, yet clicks only once.
				Assert.Equal(1, textKeys);
				Assert.Equal(2, buttonKeys);
				Assert.Equal(1, clicks);
			}
		}

		[Fact]
		public void ButtonKeepsAnImageSetTwiceAndDisposesItWithItself()
		{
			Bitmap image = new Bitmap(16, 16);
			exButton button = new exButton();
			button.Image = image;
			// Setting the same image again must not dispose it; only disposing the button does,
			// after which Width throws ArgumentException.
			button.Image = image;
			Assert.Equal(16, image.Width);
			button.Dispose();
			Assert.Throws<ArgumentException>(() => image.Width);
		}

		[Fact]
		public void NegativeValuesReadBackUnderHexAndBinaryFilters()
		{
			ExTextBox text = new ExTextBox();
			// Setting Value writes text in the filter's base, and reading Value parses that text
			// back.
			text.Filter = ExTextBox.Filters.HEX_NUMBER;
			text.Value = -2;
			Assert.Equal(-2, text.Value);
			text.Filter = ExTextBox.Filters.BINARY_NUMBER;
			text.Value = -2;
			Assert.Equal(-2, text.Value);
		}
	}
}
