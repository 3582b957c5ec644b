/*
 * Extends the Windows Forms TextBox so that a Filter mode decides which typed characters are
 * accepted, how Text converts to and from a typed Value, and, for some numeric modes, the
 * MaxLength. The KeyPress handler attached in the constructor rejects characters the mode does not
 * allow. When someone subscribes, it also turns Enter and Escape into EnterPress and EscPress
 * events. ProcessCmdKey raises KeyDown early and shares m_KeyDownRaised with OnKeyDown so handlers
 * run once per key. When BorderStyle is FixedSingle, WndProc draws a border in BorderColor over
 * the window after each normal paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace RalroVio.Controls
{
	/// <summary>
	/// ExTextBox class
	/// </summary>
	[ToolboxBitmap(typeof(RalroVio.Controls.ExTextBox),"exTextBox.bmp")]
	public class ExTextBox : System.Windows.Forms.TextBox
	{
		#region EnterPress Event
		/// <summary>
		/// Raised from the KeyPress handler when Enter is typed, carrying Text as it is at that
		/// moment; with a subscriber the Enter character is swallowed.
		/// </summary>
		public delegate void EnterPressDelegate(object sender,EnterPressEventArgs e);
		public event EnterPressDelegate EnterPress;
		#endregion
		#region EscPress Event
		/// <summary>
		/// Raised from the KeyPress handler when Escape is typed; with a subscriber the Escape
		/// character is swallowed.
		/// </summary>
		public delegate void EscPressDelegate(object sender,EventArgs e);
		public event EscPressDelegate EscPress;
		#endregion
		#region Filters
		/// <summary>
		/// Filters types
		/// </summary>
		public enum Filters {NONE,VARIABLE_NAME,TELEPHONE_NUMBER,HEX_NUMBER,UINTEGER_NUMBER,INTEGER_NUMBER,USHORT_NUMBER,SHORT_NUMBER,SBYTE_NUMBER,BYTE_NUMBER,REAL_NUMBER,REAL_POSITIVENUMBER,REAL_NUMBERTABLE,ONLYTEXT, MATHEXPRESSION,BINARY_NUMBER,TRUEFALSE_NUMBER};
		/// <summary>
		/// Current input mode, read by the KeyPress filter and by both halves of Value; set it
		/// through Filter so MaxLength follows.
		/// </summary>
		private Filters m_Filter;
		#endregion
		#region BorderColor
		/// <summary>
		/// Color of the border WndProc draws; used only when BorderStyle is FixedSingle, and
		/// Color.Empty until assigned.
		/// </summary>
		private Color m_BorderColor;
		// Set while a key whose KeyDown ProcessCmdKey has raised goes on to the control.
		private bool m_KeyDownRaised;
		#endregion
		#region Win32 API
		[DllImport("user32.dll", EntryPoint="SendMessageA")]
		static extern int SendMessage (IntPtr hwnd, int wMsg, IntPtr wParam, 
			  object lParam);

		/// <summary>
		/// Window DC that WndProc paints the border on; each one obtained is given back with
		/// ReleaseDC.
		/// </summary>
		[DllImport("user32")]
		static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32")]
		static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
		#endregion
		#region Constructors
		public ExTextBox()
		{
			InitializeComponent();

			// Assigned through the property, not the field, so the setter's MaxLength logic runs;
			// NONE leaves MaxLength unchanged.
			Filter = Filters.NONE;
			
			// The control handles its own KeyPress event to filter characters; handlers added
			// later run after this one and see the Handled value it set.
			this.KeyPress+=new KeyPressEventHandler(ExTextBox_KeyPress);
		}
		#endregion
		#region Dispose
		/// <summary>
		/// Pulizia delle risorse in uso.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// ExTextBox
			// 
			this.Name = "";

		}
		#endregion
		#region Filter Property
		/// <summary>
		/// Filter user control
		/// </summary>
		[Browsable(true),
			Description("Tipologia di inserimento consentito dal controllo")]
		public Filters Filter
		{
			get
			{
				return m_Filter;
			}
			set
			{
				m_Filter = value;

				// Only these modes set MaxLength, each to the longest text its type can need, e.g.
				// SBYTE 4 for "-128" and INTEGER 11 for "-2147483648". Other modes keep whatever
				// MaxLength was set before, so going from INTEGER_NUMBER to NONE leaves the limit
				// at 11.
				switch(m_Filter)
				{
					case Filters.TRUEFALSE_NUMBER:
						this.MaxLength=1;
						break;
					case Filters.SBYTE_NUMBER:
						this.MaxLength=4;
						break;
					case Filters.BYTE_NUMBER:
						this.MaxLength=3;
						break;
					case Filters.USHORT_NUMBER:
						this.MaxLength=5;
						break;
					case Filters.SHORT_NUMBER:
						this.MaxLength=6;
						break;
					case Filters.INTEGER_NUMBER:
						this.MaxLength=11;
						break;
					case Filters.UINTEGER_NUMBER:
						this.MaxLength=10;
						break;
				}
			}
		}
		#endregion
		#region BorderColor Property
		/// <summary>
		/// Border Color property
		/// </summary>
		[Browsable(true),
		Description("Colore del bordo")]
		public Color BorderColor
		{
			get
			{
				return m_BorderColor;
			}
			set
			{
				m_BorderColor = value;
				// Repainting sends WM_PAINT, where WndProc draws the border in the new color.
				this.Invalidate(ClientRectangle);
			}
		}
		#endregion
		#region Value
		/// <summary>
		/// Make any kind of value
		/// </summary>
		public object Value 
		{
			get
			{
				uint uintegerValue;
				int integerValue;
				ushort ushortValue;
				short shortValue;
				byte byteValue;
				sbyte sbyteValue;
				float floatValue;
				float[] floatArrayValue;
				string[] stringArrayValue;

				// Each mode returns a differently boxed type (uint, int, ushort, short, byte,
				// sbyte, float, float[], string), so callers must cast to the type that matches
				// Filter. Failed parses, including empty text and overflow, yield 0. For example,
				// with BYTE_NUMBER, "300" fits the length limit but overflows byte.Parse and
				// returns 0.
				switch(m_Filter)
				{
					case Filters.TRUEFALSE_NUMBER:
						// Any text other than "1" is rewritten to "0" as a side effect of reading,
						// and the result is a boxed int.
						if (this.Text == "1") return 1; 
						else
						{
							this.Text = "0";
							return 0;
						}
					case Filters.UINTEGER_NUMBER:
						try
						{
							uintegerValue = uint.Parse(Text);
						}
						catch
						{
							uintegerValue = 0;
						}
						return uintegerValue;
					case Filters.INTEGER_NUMBER:
						try
						{
							integerValue = int.Parse(Text);
						}
						catch
						{
							integerValue = 0;
						}
						return integerValue;
					case Filters.USHORT_NUMBER:
						try
						{
							ushortValue = ushort.Parse(Text);
						}
						catch
						{
							ushortValue = 0;
						}
						return ushortValue;
					case Filters.SHORT_NUMBER:
						try
						{
							shortValue = short.Parse(Text);
						}
						catch
						{
							shortValue = 0;
						}
						return shortValue;
					case Filters.BYTE_NUMBER:
						try
						{
							byteValue = byte.Parse(Text);
						}
						catch
						{
							byteValue = 0;
						}
						return byteValue;
					case Filters.SBYTE_NUMBER:
						try
						{
							sbyteValue = sbyte.Parse(Text);
						}
						catch
						{
							sbyteValue = 0;
						}
						return sbyteValue;
					case Filters.HEX_NUMBER:
						try
						{
							// Base-16 parsing reads the 32-bit pattern, so "ffffffff" gives -1,
							// matching what the setter writes for -1.
							integerValue = Convert.ToInt32(Text,16);
						}
						catch
						{
							integerValue = 0;
						}
						return integerValue;
					case Filters.BINARY_NUMBER:
						try
						{
							// Base-2 parsing likewise treats 32 digits as a signed pattern, so 32
							// ones give -1.
							integerValue = Convert.ToInt32(Text,2);
						}
						catch
						{
							integerValue = 0;
						}
						return integerValue;
					case Filters.REAL_NUMBERTABLE:
						try
						{
							// Items are split on ';' and parsed with the invariant culture, and a
							// bad item becomes 0 in place: "1.5;x;-2" gives {1.5, 0, -2}. Empty
							// text still splits into one empty item, so the result is {0}, length
							// 1, not an empty array.
							stringArrayValue = Text.Split(';');
							floatArrayValue = new float[stringArrayValue.Length];
							if (Text != "")
								for(int i = 0; i < stringArrayValue.Length;++i)
								{
									try
									{
										floatArrayValue[i] = Convert.ToSingle(stringArrayValue[i],System.Globalization.NumberFormatInfo.InvariantInfo);
									}
									catch
									{
										floatArrayValue[i] = 0;
									}
								}
						}
						catch
						{
							return new float[0];
						}
						return floatArrayValue;
					case Filters.REAL_NUMBER:
					case Filters.REAL_POSITIVENUMBER:
						// A comma is turned into a dot and written back to Text before the
						// invariant-culture parse, so "3,5" becomes "3.5" and returns 3.5f.
						this.Text = this.Text.Replace(',','.');
						try
						{
							floatValue = Convert.ToSingle(Text,System.Globalization.NumberFormatInfo.InvariantInfo);
						}
						catch
						{
							floatValue = 0;
						}
						return floatValue;

					// Text modes (NONE, VARIABLE_NAME, TELEPHONE_NUMBER, ONLYTEXT, MATHEXPRESSION)
					// return the raw string.
					default:
						return Text;
				}
			}
			
			set
			{
				// Null clears the text in every mode.
				if (value == null) 
				{
					Text = "";
					return;
				}

				long integralPart;

				switch (m_Filter)
				{
					case Filters.HEX_NUMBER:
						// Convert.ToInt64 accepts any integral type or numeric string; values
						// below int.MinValue skip the mask and print as their 64-bit pattern.
						integralPart = Convert.ToInt64(value);
						// A negative 32-bit value keeps only the 32-bit pattern the getter reads, so
						// -1 becomes "ffffffff".
						if (integralPart < 0 && integralPart >= int.MinValue) integralPart &= uint.MaxValue;
						Text = Convert.ToString(integralPart,16);
						return;

					case Filters.BINARY_NUMBER:
						integralPart = Convert.ToInt64(value);
						if (integralPart < 0 && integralPart >= int.MinValue) integralPart &= uint.MaxValue;
						// Padded to at least eight digits, e.g. 5 becomes "00000101". Longer
						// values are not cut; a negative 32-bit value gives its 32 digits.
						Text = Convert.ToString(integralPart,2).PadLeft(8,'0');
						return;
                    
					case Filters.INTEGER_NUMBER:
					case Filters.USHORT_NUMBER:
					case Filters.SHORT_NUMBER:
					case Filters.SBYTE_NUMBER:
					case Filters.BYTE_NUMBER:
					case Filters.TRUEFALSE_NUMBER:
						// ToString formats with the current culture; UINTEGER_NUMBER is not listed
						// here but reaches the same ToString at the end.
						Text = value.ToString();
						return;
                    
					case Filters.REAL_NUMBERTABLE:
						// The value must be a float[]; other types throw InvalidCastException.
						// Items are joined with ';' in invariant format, the reverse of the
						// getter, so {1.5, -2} becomes "1.5;-2".
						float[] floatArray = (float[])value;
                        Text = "";
						if (floatArray.Length <= 0) return;
						for(int j = 0;j < (floatArray.Length - 1);++j) 
							Text+=Convert.ToString(floatArray[j],System.Globalization.NumberFormatInfo.InvariantInfo)+";";
						Text+=Convert.ToString(floatArray[floatArray.Length-1],System.Globalization.NumberFormatInfo.InvariantInfo);
						return;

					case Filters.REAL_NUMBER:
					case Filters.REAL_POSITIVENUMBER:
						// Unboxing needs exactly a boxed float: a boxed double or int throws
						// InvalidCastException.
						Text = Convert.ToString((float)value, System.Globalization.NumberFormatInfo.InvariantInfo);
						return;
				}

				// Remaining modes (NONE, the text modes and UINTEGER_NUMBER) store
				// value.ToString().
				Text = value.ToString();
			}
		}
		#endregion
		
		#region ProcessCmdKey
		/// <summary>
		/// KeyDown is raised before command-key processing. If a handler sets Handled, the key is
		/// reported as processed and the base class does not see it. Otherwise the key message goes
		/// on to the control, whose own KeyDown for it is skipped, so handlers run once per key.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			KeyEventArgs e = new KeyEventArgs(keyData);

			m_KeyDownRaised = false;
			OnKeyDown(e);
			
			// Trace for a key no one handles: KeyDown runs here and base.ProcessCmdKey returns
			// false. The flag becomes true and false is returned, so the key message is
			// dispatched. OnKeyDown then sees the flag, clears it and returns without raising
			// KeyDown again.
			m_KeyDownRaised = !(e.Handled || base.ProcessCmdKey(ref msg, keyData));
			return !m_KeyDownRaised;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Each set flag suppresses exactly one following call, then lets later ones through.
			if (m_KeyDownRaised)
			{
				m_KeyDownRaised = false;
				return;
			}
			base.OnKeyDown(e);
		}
		#endregion
		#region KeyPress
		private void ExTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Tab returns early with Handled unchanged in every mode. After that, Handled starts
			// true, so any character a mode does not accept below is dropped, including control
			// characters other than backspace. A Filters value with no case below would accept
			// nothing but Tab.
			if (e.KeyChar == AsciiKeys.TAB)	//TAB
				return;
			e.Handled = true;

			// Characters are checked one at a time, not against the text already there, so '-' or
			// '.' can appear anywhere or more than once; Value returns 0 when such text fails to
			// parse.
			switch(m_Filter)
			{
				case Filters.NONE:
					e.Handled = false;
					break;

				case Filters.ONLYTEXT:
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						(e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_9) || 
						(e.KeyChar >= AsciiKeys.DIGIT_A && e.KeyChar <= AsciiKeys.DIGIT_Z) || 
						(e.KeyChar >= AsciiKeys.DIGIT_a && e.KeyChar <= AsciiKeys.DIGIT_z) || 
						e.KeyChar == '_' || e.KeyChar == ' ')
						e.Handled = false;
					break;

				case Filters.MATHEXPRESSION:
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						(e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_9) || 
						(e.KeyChar >= AsciiKeys.DIGIT_A && e.KeyChar <= AsciiKeys.DIGIT_Z) || 
						(e.KeyChar >= AsciiKeys.DIGIT_a && e.KeyChar <= AsciiKeys.DIGIT_z) || 
						e.KeyChar == '_' || e.KeyChar == '.' || e.KeyChar == ')' || e.KeyChar == '(' || 
						e.KeyChar == '+' || e.KeyChar == '-' || e.KeyChar == '*' || e.KeyChar == '/')
						e.Handled = false;
					break;

				case Filters.VARIABLE_NAME:
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						(e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_9) || 
						(e.KeyChar >= AsciiKeys.DIGIT_A && e.KeyChar <= AsciiKeys.DIGIT_Z) || 
						(e.KeyChar >= AsciiKeys.DIGIT_a && e.KeyChar <= AsciiKeys.DIGIT_z) || 
						e.KeyChar == '_')
						e.Handled = false;
					break;

				case Filters.TELEPHONE_NUMBER:
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						(e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_9) ||
						e.KeyChar == ',' || e.KeyChar == '+')
						e.Handled = false;
					break;

				case Filters.UINTEGER_NUMBER:
				case Filters.USHORT_NUMBER:
				case Filters.BYTE_NUMBER:
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						 (e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_9))
						e.Handled = false;
					break;

				case Filters.INTEGER_NUMBER:
				case Filters.SHORT_NUMBER:
				case Filters.SBYTE_NUMBER:
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						e.KeyChar == '-' || 
						(e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_9))
						e.Handled = false;
					break;

				case Filters.REAL_NUMBER:
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						e.KeyChar == '-' || e.KeyChar == '.' || 
						(e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_9))
						e.Handled = false;
					break;

				case Filters.REAL_POSITIVENUMBER:
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						e.KeyChar == '.' || 
						(e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_9))
						e.Handled = false;
					break;

				case Filters.REAL_NUMBERTABLE:
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						e.KeyChar == '-' || e.KeyChar == '.' || e.KeyChar == ';' || 
						(e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_9))
						e.Handled = false;
					break;

				case Filters.HEX_NUMBER:
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						(e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_9) || 
						(e.KeyChar >= AsciiKeys.DIGIT_A && e.KeyChar <= AsciiKeys.DIGIT_F) || 
						(e.KeyChar >= AsciiKeys.DIGIT_a && e.KeyChar <= AsciiKeys.DIGIT_f))
					{
						e.Handled = false;
					}
					break;
				
				case Filters.BINARY_NUMBER:
				case Filters.TRUEFALSE_NUMBER:
					// TRUEFALSE_NUMBER shares the 0/1 check; with MaxLength 1, typing leaves at
					// most one such digit.
					if (e.KeyChar == AsciiKeys.BACKSPACE || 
						(e.KeyChar >= AsciiKeys.DIGIT_0 && e.KeyChar <= AsciiKeys.DIGIT_1))
					{
						e.Handled = false;
					}
					break;
			}

			// This check runs after the mode check and overrides it: Enter and Escape are
			// swallowed only when a handler is attached. In filtered modes they were already
			// rejected above; in NONE they reach the base control when no one listens.
			if (e.KeyChar == AsciiKeys.ENTER && EnterPress != null) 
			{
				EnterPress(this, new EnterPressEventArgs(Text));
				e.Handled = true;
			}

			if (e.KeyChar == AsciiKeys.ESC && EscPress != null) 
			{
				EscPress(this, new EventArgs());
				e.Handled = true;
			}
		}
		#endregion
		#region WndProc
		protected override void WndProc(ref Message m)
		{
			// Without a FixedSingle border, every message goes straight to the base control.
			if (BorderStyle != BorderStyle.FixedSingle)
			{
				base.WndProc (ref m);
				return;
			}

			IntPtr hDC;
			Graphics gc;
			
			// Only WM_PAINT is intercepted; all other messages go to the base control unchanged.
			switch (m.Msg)
			{
				// Now we need to use GetWindowDC instaed of GetDC.
				case WindowsMessages.WM_PAINT:
				{
					// Let the system paint the edit control class
					base.WndProc (ref m);

					// Use a window DC, which always includes the border, so the border
					// can be drawn over it.
					hDC = GetWindowDC(Handle);

					// Create the DC's equivalent graphics 
					gc = Graphics.FromHdc(hDC);

					// Draw our custom border in the style of a Form
					// The window DC's origin is the window's corner, so the border is the whole
					// window, not the client area inside it.
					ControlPaint.DrawBorder(gc, new Rectangle(0, 0, Width, Height), BorderColor, ButtonBorderStyle.Solid);
                
					// Dispose of the graphics, then release the DC it was built on
					gc.Dispose ();
					ReleaseDC(m.HWnd, hDC);

					break;
				}
				default:
				{
					base.WndProc (ref m);
					break;
				}
			}		
		}
		#endregion
	}
}
