using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


namespace RalroVio.Controls
{
	/// <summary>
	/// Descrizione di riepilogo per exButton.
	/// </summary>
	[
		DefaultEvent("Click"),
		ToolboxBitmap(typeof(System.Windows.Forms.Button))
	]
	public class exButton : System.Windows.Forms.UserControl, IButtonControl
	{
		/// <summary>
		/// Required by IButtonControl.
		/// </summary>
		private DialogResult m_dialogresult;
		private System.ComponentModel.Container components;

		private Color m_buttonStartColor;
		private Color m_buttonEndColor;
		private Color m_buttonBorderColor;
		private int m_radius;
		private Image m_image;
		// Set while a key whose KeyDown ProcessCmdKey has raised goes on to the button.
		private bool m_KeyDownRaised;
		private Color m_trasparentColor;
		private bool m_flash;
		private string m_text;

		[
			Browsable(true),
			Description("Raggio di smussamento bordo bottone")
		]
		public int Radius
		{
			get
			{
				return m_radius;
			}
			set
			{
				m_radius = value;
				InvalidateEx();
			}
		}

		[
			Browsable(true),
			Description("Colore bordo del tasto")
		]
		public Color ButtonBorderColor
		{
			get
			{
				return m_buttonBorderColor;
			}
			set
			{
				m_buttonBorderColor = value;
				InvalidateEx();
			}
		}

		[
			Browsable(true),
			Description("Colore di ombreggiatura di partenza del tasto")
		]
		public Color ButtonStartColor
		{
			get
			{
				return m_buttonStartColor;
			}
			set
			{
				m_buttonStartColor = value;
				InvalidateEx();
			}
		}

		[
			Browsable(true),
			Description("Colore di ombreggiatura di arrivo del tasto")
		]
		public Color ButtonEndColor
		{
			get
			{
				return m_buttonEndColor;
			}
			set
			{
				m_buttonEndColor = value;
				InvalidateEx();
			}
		}

		[
			Browsable(true),
			Description("Colore trasparente dell'immagine")
		]
		public Color TrasparentColor
		{
			get
			{
				return m_trasparentColor;
			}
			set
			{
				m_trasparentColor = value;
				InvalidateEx();
			}
		}

		[
			Browsable(true),
			Description("Icona affiancata al nome")
		]
		public Image Image
		{
			get
			{
				return m_image;
			}
			// The control takes over the assigned image: the previous one is disposed here, so a
			// caller must not keep using an image after replacing it.
			set
			{
				// Distruggo il vecchio bitmap
				if(m_image != null && m_image != value)
					m_image.Dispose();

				// Transparency is applied once, when the image is assigned, with the current
				// TrasparentColor. Changing TrasparentColor later does not touch an image already
				// set, so set the colour first.
				if(value is Bitmap)
				{
					// Setto la trasparenza
					Bitmap bmp = value as Bitmap;
					// MakeTransparent changes the caller's bitmap itself, not a copy.
					bmp.MakeTransparent(m_trasparentColor);
					m_image = bmp;
				}
				else
					m_image = value;

				// Forzo il ridisegno
				InvalidateEx();
			}
		}

		[
			Browsable(true),
			Description("Testo da visualizzare")
		]
		public string Caption
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
				InvalidateEx();
			}
		}

		public exButton()
		{
			// Impostazioni di stile
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Opaque, false);
			// Selectable lets the button take focus, which it needs in order to receive the key
			// events that turn Enter into a click.
			SetStyle(ControlStyles.Selectable, true);
			// InitializeComponent below sets ForeColor to White afterwards, so White is the value
			// that stays.
			this.ForeColor = Color.Black;

			// Questa chiamata è richiesta da Progettazione Windows.Forms.
			InitializeComponent();

			// Gestore eventi focus
			GotFocus += new EventHandler(exButton_ChangeFocus);
			LostFocus += new EventHandler(exButton_ChangeFocus);		
			KeyDown += new KeyEventHandler(exButton_KeyDown);
			KeyPress += new KeyPressEventHandler(exButton_KeyPress);

			// Disabilito il lampeggio per default
			this.m_flash = false;

			// Imposto i colori di default
			this.m_buttonStartColor = Color.DarkBlue;
			this.m_buttonEndColor = Color.LightBlue;
			this.m_buttonBorderColor = Color.DarkBlue;
			this.m_trasparentColor = Color.Purple;
			this.m_radius = 7;
		}

		/// <summary>
		/// Distruttore della classe
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();

				// Disalloco le risorse grafiche
				if(m_image != null)
					m_image.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Progettazione Windows Form
		/// <summary> 
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// exButton
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "exButton";
			this.Size = new System.Drawing.Size(64, 24);

		}
		#endregion

		/// <summary>
		/// Test per verificare se uno dei tasti in uso è INVIO e quindi richiamare
		/// il gestore dell'evento click
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Creo gli argomenti evento
			KeyEventArgs kea = new KeyEventArgs(keyData);

			// Chiamo l'evento OnKeyDown
			base.OnKeyDown(kea);

			// Se non è stato gestito da OnKeyDown provo con la base.ProcessCmdKey; a key passed on
			// to the button does not raise KeyDown a second time.
			m_KeyDownRaised = !(kea.Handled || base.ProcessCmdKey(ref msg, keyData));
			return !m_KeyDownRaised;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (m_KeyDownRaised)
			{
				m_KeyDownRaised = false;
				return;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Gestore disegno grafico del bottone
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Grafico della Form
			Graphics g = e.Graphics;

			// Disegno il rettangolo perimetrale della form
			Rectangle rc = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width-1, ClientRectangle.Height-1);
			// rc is one pixel narrower and shorter than the client area so the outline's right and
			// bottom edges are drawn inside it.
			DrawUtility.DrawRoundedButton(g, rc, m_radius, m_buttonStartColor, m_buttonEndColor, m_buttonBorderColor);

			// Se ho un'immagine visualizzo a sinistra
			Rectangle rcImage, rcString;
			// The image is centred vertically, 3 px from the left, and the text gets the rest. For
			// a 64x24 control (rc 63x23) and a 16x16 image: image at (3, 3), text box from x 20
			// and 44 wide.
			if(m_image != null)
			{
				// Rettangolo con l'immagine
				rcImage = new Rectangle(3, (rc.Height - m_image.Height) >> 1, m_image.Width, m_image.Height);
				g.DrawImage(m_image, rcImage);

				// Calcolo la parte per la stringa
				rcString = new Rectangle(rcImage.Right + 1, rc.Top, rc.Width - rcImage.Width - 3, rc.Height);
			}
			else
				rcString = rc;

			// Disegno il testo
			StringFormat strFormat = new StringFormat();
			strFormat.LineAlignment = StringAlignment.Center;
			strFormat.Alignment = StringAlignment.Center;
			strFormat.Trimming = StringTrimming.Word;
			// The disabled and focus/hover overlays are drawn after the text and image so they
			// shade those too. Disabled is translucent grey (alpha 200) and focus/hover is
			// translucent black (alpha 56). Only one of them is drawn at a time.
			using(SolidBrush sbBrush = new SolidBrush(this.ForeColor))
				g.DrawString(m_text, this.Font, sbBrush, rcString, strFormat);

			// Test se sono in stato di disabled
			if(this.Enabled == false)
				DrawUtility.DrawRoundedButton(g, rc, m_radius, Color.FromArgb(200, 220, 220, 220), Color.FromArgb(200, 220, 220, 220), m_buttonBorderColor);

			// Se ho focus disegno il rettangolo
			if(m_flash == true || this.Focused == true)
			{
				// Test se sono abilitato
				if(this.Enabled == true)
					DrawUtility.DrawRoundedButton(g, rc, m_radius, Color.FromArgb(56, 0, 0, 0), Color.FromArgb(56, 0, 0, 0), m_buttonBorderColor);
			}

			// Dealloco le risorse
			strFormat.Dispose();
		}
		
		/// <summary>
		/// Hover shows the same highlight as focus. InvalidateEx is used so the parent also
		/// repaints behind the rounded corners.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			// Setto il lampeggio e forzo il ridisegno
			m_flash = true;
			InvalidateEx();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// Disabilito il lampeggio e forzo il ridisegno
			m_flash = false;
			InvalidateEx();
		}

		#region IButtonControl Members
		public DialogResult DialogResult
		{
			get
			{
				return m_dialogresult;
			}
			set
			{
				m_dialogresult = value;
			}
		}
		public void PerformClick()
		{
			OnClick(new System.EventArgs());
		}
		/// <summary>
		/// Left empty: the button draws no different look when it is the form's default button.
		/// </summary>
		public  void NotifyDefault(bool value)
		{
		}
		#endregion

		/// <summary>
		/// Empty, so with Opaque off and WS_EX_TRANSPARENT set, what the parent painted stays
		/// visible outside the rounded shape.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
		/// <summary>
		/// 0x20 is WS_EX_TRANSPARENT: windows beneath are painted first, so they show through where
		/// the button draws nothing.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				// Ricrea gli esilii
				CreateParams cp = base.CreateParams;

				// Abilito il supporto per il colore trasparente
				cp.ExStyle|= 0x00000020;

				return cp;
			}
		}
		/// <summary>
		/// Also invalidates the parent's area under the button, children included, because the
		/// button paints no background of its own. Invalidating only itself could leave stale
		/// pixels around the corners.
		/// </summary>
		protected void InvalidateEx()
		{ 
			if (Parent != null)
			{
				Rectangle rc = new Rectangle(Location, Size);
				Parent.Invalidate(rc, true); 
			}
			Invalidate();
		}
		/// <summary>
		/// Focus only changes what is drawn inside the button, so a plain Invalidate is enough
		/// here.
		/// </summary>
		private void exButton_ChangeFocus(object sender, EventArgs e)
		{
			Invalidate();
		}
		private void exButton_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				// Simulo l'evento click
				this.PerformClick();
				// Handled ends the key here, so the same Return raises no KeyPress and no second
				// click.
				e.Handled = true;
			}
		}

		private void exButton_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Richiamo l'evento click se ho premuto INVIO
			if(e.KeyChar == AsciiKeys.ENTER)
			{
				// Simulo l'evento click
				this.PerformClick();
				e.Handled = false;
			}
		}
	}
}
