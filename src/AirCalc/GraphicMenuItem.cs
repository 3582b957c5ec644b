/*
 * Draws a Windows Forms menu item itself instead of leaving it to the system. On a popup menu it
 * draws a 20-pixel left strip for a 16x16 image, a second background colour to its right, the text
 * with its shortcut right-aligned, and a translucent blue highlight with a border on selection.
 * Items on a MainMenu bar get centred text on the control colour. The MeasureItem and DrawItem
 * handlers both call CalcText first, so the shortcut string in m_shortcut matches the current
 * Shortcut whenever the item is sized or painted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;


namespace AirCalc
	{
	public class GraphicMenuItem: MenuItem
		{
		/// <summary>
		/// Shared by every instance: drawn in place of the item's own image while the item is
		/// checked.
		/// </summary>
		public static Image CheckedImage=null;
		private Image m_image;
		/// <summary>
		/// Font cloned by the parameterless constructor. The three-argument constructor replaces it
		/// with a clone of its own font, so items built later without arguments take that font.
		/// </summary>
		static Font m_defaultfont=new Font("Arial",8);
		private Font m_font;
		// True while m_font is the clone made by the parameterless constructor.
		private bool m_ownfont;
		/// <summary>
		/// Fills the 20-pixel image strip, while the right colour fills the area behind the text.
		/// </summary>
		Color m_backgroudColorLeft;
		Color m_backgroudColorRight;

		[
		Description("Colore dello sfondo"),
		Browsable(true)
		]
		public Color BackgroudColorLeft
			{
			get {return m_backgroudColorLeft;}
			set {m_backgroudColorLeft=value;}}

		[
		Browsable(true),
		Description("Colore dello sfondo")
		]
		public Color BackgroudColorRight
			{
			get {return m_backgroudColorRight;}
			set {m_backgroudColorRight=value;}
			}

		[
		Browsable(true),
		Description("Font")
		]
		public Font Font
			{
			get {return m_font;}
			// Clearing the flag means Dispose leaves a font supplied from outside alone.
			set {m_font=value;m_ownfont=false;}
			}
		
		public GraphicMenuItem()
			{
			m_backgroudColorLeft=SystemColors.Control;
			m_backgroudColorRight=SystemColors.ControlLightLight;
			m_font=(Font)m_defaultfont.Clone();
			m_ownfont=true;
			// OwnerDraw makes Windows raise MeasureItem and DrawItem, which the two handlers below
			// answer.
			OwnerDraw=true;
			DrawItem+=new DrawItemEventHandler(GraphicMenuItem_DrawItem);
			MeasureItem+=new MeasureItemEventHandler(GraphicMenuItem_MeasureItem);
			}

		public GraphicMenuItem(String text,Image image,Font font)
			:base(text)
			{
			m_backgroudColorLeft=SystemColors.Control;
			m_backgroudColorRight=SystemColors.ControlLightLight;
			Text=text;
			m_image=image;
			// m_ownfont stays false, so the caller keeps ownership of this font.
			m_font=font;

			m_defaultfont?.Dispose();
			m_defaultfont=(Font)m_font.Clone();

			OwnerDraw=true;
			DrawItem+=new DrawItemEventHandler(GraphicMenuItem_DrawItem);
			MeasureItem+=new MeasureItemEventHandler(GraphicMenuItem_MeasureItem);
			}

		override protected void Dispose(bool disposing)
			{
			// The item disposes the image it was given, so the image must not be shared with
			// anything that outlives it.
			if (m_image!=null)m_image.Dispose();
			if (m_ownfont)m_font.Dispose();
			base.Dispose(disposing);
			}


		private void GraphicMenuItem_DrawItem(object sender, DrawItemEventArgs e)
			{
			Rectangle rect=e.Bounds;
			Rectangle rect_back;
			StringFormat sf=new StringFormat();
			sf.Alignment=StringAlignment.Near;
			sf.LineAlignment=StringAlignment.Center;
			sf.HotkeyPrefix=HotkeyPrefix.Show;

			CalcText();
			// Top-level items on a MainMenu bar get centred text on the control colour, with no
			// image strip.
			if (Parent!=null && Parent is MainMenu)
				{
				rect_back=new Rectangle(rect.Left+1,rect.Top+1,rect.Width-2,rect.Height-2);
				using (SolidBrush brush=new SolidBrush(SystemColors.Control))
					{
					e.Graphics.FillRectangle(brush,rect);
					}
				sf.Alignment=StringAlignment.Center;
				using (SolidBrush brush=new SolidBrush(Color.Black))
					{
					e.Graphics.DrawString(Text,m_font,brush,rect,sf);
					sf.Alignment=StringAlignment.Far;
					if (m_shortcut!="")e.Graphics.DrawString(m_shortcut,m_font,brush,rect,sf);
					}
				// These are exact comparisons, so the highlight shows only when the state holds
				// just these two flags.
				if (e.State==(DrawItemState.NoAccelerator|DrawItemState.Selected)
				|| e.State==(DrawItemState.HotLight|DrawItemState.NoAccelerator))
					{
					using (SolidBrush brush=new SolidBrush(Color.FromArgb(100,100,180,200)))
						{
						e.Graphics.FillRectangle(brush,rect_back);
						}
					using (Pen pen=new Pen(Color.Blue))
						{
						e.Graphics.DrawRectangle(pen,rect_back);
						}
					}
				sf.Dispose();
				}
			else
				{
				rect_back=new Rectangle(rect.Left,rect.Top,rect.Width-1,rect.Height-1);
				Rectangle rect_left=new Rectangle(rect.Left,rect.Top,20,rect.Height);  
				Rectangle rect_right=new Rectangle(e.Bounds.X+20,e.Bounds.Y+1,e.Bounds.Width-8,e.Bounds.Height-1);
				Rectangle rect_text=new Rectangle(rect_back.Left+24,rect_back.Top,rect_back.Width-rect_back.Left-24,rect_back.Height);
				Rectangle rect_image=new Rectangle(rect_left.Left+2,rect_left.Top+1,16,16);

				// "-" marks a separator, drawn below as a line at the top of the text area.
				if (Text!="-") 
					{
					// Disabled items get grey text and no image, and the method returns early
					// after disposing the StringFormat.
					if (Enabled==false)
						{
						DrawMenuBack(e.Graphics,rect_left,rect_right);
						SolidBrush brush_text=new SolidBrush(Color.Gray);
						e.Graphics.DrawString(Text,m_font,brush_text,rect_text,sf);
						sf.Alignment=StringAlignment.Far;
						e.Graphics.DrawString(m_shortcut,m_font,brush_text,rect_text,sf);
						brush_text.Dispose();
						sf.Dispose();
						return;
						}
					else
						{
						e.DrawBackground();
						DrawMenuBack(e.Graphics,rect_left,rect_right);

						// When checked, CheckedImage replaces the item's own image, and nothing is
						// drawn in the strip if it is null.
						if (m_image!=null && (e.State & DrawItemState.Checked)==0)
							e.Graphics.DrawImage(m_image,rect_image);
						if (CheckedImage!=null && (e.State & DrawItemState.Checked)!=0)
							e.Graphics.DrawImage(CheckedImage,rect_image);
						SolidBrush brush_text=new SolidBrush(Color.Black);
						e.Graphics.DrawString(Text,m_font,brush_text,rect_text,sf);
						sf.Alignment=StringAlignment.Far;
						if (m_shortcut!="")e.Graphics.DrawString(m_shortcut,m_font,brush_text,rect_text,sf);
						brush_text.Dispose();

						// Masking keeps only Selected and HotLight. If both are set, state equals
						// neither value and no highlight is drawn.
						DrawItemState state=e.State & (DrawItemState.Selected | DrawItemState.HotLight);
						if (state==DrawItemState.Selected || state==DrawItemState.HotLight)
							{
							using (SolidBrush brush=new SolidBrush(Color.FromArgb(100,100,180,200)))
								{
								e.Graphics.FillRectangle(brush,rect_back);
								}
							using (Pen pen=new Pen(Color.Blue))
								{
								e.Graphics.DrawRectangle(pen,rect_back);
								}
							}
						}
					}
				else 
					{
					DrawMenuBack(e.Graphics,rect_left,rect_right);
					Pen pen=new Pen(SystemColors.ControlDark);
					e.Graphics.DrawLine(pen,rect_text.Left,rect_text.Top+1,rect_text.Right,rect_text.Top+1);
					pen.Dispose();
					}
				sf.Dispose();
				}
			}
		

		/// <summary>
		/// Hides MenuItem.Text: the getter falls back to base.Text when m_text is null or empty,
		/// and the setter rebuilds the shortcut string.
		/// </summary>
		public new String Text
			{
			get 
				{
				if (m_text!=null && m_text!="")return m_text;
				return base.Text;
				}
			set 
				{
				m_text=value;
				base.Text=m_text;
				CalcText();
				}
			}

		string m_text;
		

		/// <summary>
		/// rect1 takes the left colour and rect2 the right colour.
		/// </summary>
		private void DrawMenuBack(Graphics gc,Rectangle rect1,Rectangle rect2)
			{
			using (SolidBrush brush=new SolidBrush(m_backgroudColorRight))
				{
				gc.FillRectangle(brush,rect2);
				}
			using (SolidBrush brush=new SolidBrush(m_backgroudColorLeft))
				{
				gc.FillRectangle(brush,rect1);
				}
			}

		String m_shortcut;

		void CalcText()
			{
			// Reset first, so a removed or hidden shortcut leaves no stale text.
			m_shortcut="";
			if (Text!="-" && ShowShortcut==true  && Shortcut!=Shortcut.None)
				{
				int int_shortcut=(int)Shortcut;
				// The low byte holds the key code, and the higher bits hold the Keys modifier
				// flags.
				int key=int_shortcut & 0xff;

				// The modifier bits, so Ctrl+Shift+S gives "Ctrl+Shift+S".
				if ((int_shortcut & (int)Keys.Control)>0)m_shortcut+="Ctrl+";
				if ((int_shortcut & (int)Keys.Shift)>0)m_shortcut+="Shift+";
				if ((int_shortcut & (int)Keys.Alt)>0)m_shortcut+="Alt+";

				// Low byte F1 to F12: Keys.F2 gives "F2".
				if (key>=(int)Keys.F1 && key<=(int)Keys.F12) m_shortcut+=("F"+(key-(int)Keys.F1+1));
				else
					{
					// Del is handled apart because casting Keys.Delete (46) to char would give
					// ".". Other keys use their code as a character, so Ctrl+S yields "S".
					if (Shortcut==Shortcut.Del) m_shortcut+="Del";
					else m_shortcut+=(char)key;
					}
				}
			}
	

		private void GraphicMenuItem_MeasureItem(object sender, MeasureItemEventArgs e)
			{
			CalcText();
			if (Text!="-")
				{
				StringFormat sf=new StringFormat();
				if (Parent!=null && Parent is MainMenu)
					{
					sf.Alignment=StringAlignment.Center;
					sf.LineAlignment=StringAlignment.Center;
					// The width limit of 1000 lets the text lay out on one line before the size is
					// taken.
					SizeF sz_string=e.Graphics.MeasureString(Text,m_font,1000,sf);
					e.ItemHeight=(int)sz_string.Height+5;
					e.ItemWidth=(int)sz_string.Width;
					sf.Dispose();
					}
				else
					{
					sf.Alignment=StringAlignment.Near;
					sf.LineAlignment=StringAlignment.Center;
					sf.HotkeyPrefix=HotkeyPrefix.Show;
					SizeF sz_string=e.Graphics.MeasureString(Text+m_shortcut,m_font,1000,sf);
					e.ItemHeight=(int)sz_string.Height+5;
					if (ShowShortcut==true)
						{
						// With a measured width of 80 this gives 143, and 108 without the
						// shortcut.
						e.ItemWidth=(int)sz_string.Width+16+12+35;
						}
					else e.ItemWidth=(int)sz_string.Width+16+12;
					sf.Dispose();
					}
				}
			else
				{
				// Separators get a fixed height of 3 and width of 28.
				e.ItemHeight=3; 
				e.ItemWidth=16+12;
				}
			}
		}
	}
