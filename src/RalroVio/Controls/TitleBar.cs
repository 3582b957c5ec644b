/*
 * Draws a bar with a diagonal color gradient, an optional one-pixel border and a title string.
 * Each public property setter stores its value in a private field and invalidates the client area,
 * and OnPaint reads those fields to redraw the whole surface. Text alignment is exposed through
 * the Windows Forms alignment enums but kept internally as StringAlignment, so it can go straight
 * into the StringFormat used for drawing. Resizing repaints both the bar and any child controls it
 * hosts.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using Microsoft.Win32;

namespace RalroVio.Controls
{
    /// <summary>
    /// The parent-control designer lets other controls be dropped onto the bar at design time, and
    /// Title_Resize invalidates those children as well.
    /// </summary>
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(IDesigner))]
    [ToolboxBitmap(typeof(TitleBar), "titlebar.bmp")]
    public class TitleBar : System.Windows.Forms.UserControl
    {
        #region Variables Locali
        private string m_Title;
        private Color m_StartColor;
        private Color m_EndColor;
        /// <summary>
        /// Stored as StringAlignment rather than the public enum type; HTextAlign and VTextAlign
        /// convert on each get and set.
        /// </summary>
        private StringAlignment m_HTextAlign;
        private StringAlignment m_VTextAlign;
        private bool m_Border;
        private Color m_BorderColor;	
		private System.ComponentModel.Container components;
        #endregion

        #region Costruzione

        public TitleBar()
        {

            // Called before the property defaults below, so they are applied on top of the font
            // and size it sets.
            InitializeComponent();

            //Necessario per far si che OnPaint venga chiamata ad ogni ridimensionamento
            SetStyle(ControlStyles.ResizeRedraw, true);
            //Necessario per la gestione di OnPaint
            SetStyle(ControlStyles.UserPaint, true);

            this.Resize += new EventHandler(Title_Resize);
            this.StartColor = Color.DarkBlue ;
            this.EndColor = Color.LightBlue;
            this.HTextAlign = HorizontalAlignment.Left;
            this.VTextAlign = VerticalAlignment.Center;
            this.ForeColor = Color.White;
            // Set through the field rather than the Border property, so unlike the lines above it
            // does not invalidate. BorderColor is not assigned and keeps the default Color value.
            this.m_Border = true;

        }

        /// <summary>
        /// Pulisce le risorse in uso
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		#region Component Designer generated code

        /// <summary>
        /// Sets the default bold 11.25-point font, the control name and a 312x24 pixel size.
        /// </summary>
        private void InitializeComponent()
        {
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));

            this.Name = "Title";
            this.Size = new System.Drawing.Size(312, 24);
        }
		#endregion

        #endregion

        #region Proprieta Pubbliche
        /// <summary>
        /// Testo da disegnare sul controllo
        /// </summary>
        [Description("Testo da disegnare sul controllo")]
        [Browsable(true)]
        public string Title
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
                Invalidate(ClientRectangle);
            }
        }

        /// <summary>
        /// Tipologia di bordo
        /// </summary>
        [Description("Tipologia di bordo")]
        [Browsable(true)]
        public Boolean Border
        {
            get { return m_Border; }
            set
            {
                m_Border = value;
                Invalidate(ClientRectangle);
            }
        }

        /// <summary>
        /// Colore del bordo
        /// </summary>
        [Description("Colore del bordo")]
        [Browsable(true)]
        public Color BorderColor
        {
            get { return m_BorderColor; }
            set
            {
                m_BorderColor = value;
                Invalidate(ClientRectangle);
            }
        }

        /// <summary>
        /// Allineamento orizzontale del testo sul controllo
        /// </summary>
        [Description("Allineamento orizzontale del testo sul controllo")]
        [Browsable(true)]
        public HorizontalAlignment HTextAlign
        {
            get
            {
                // Near maps to Left and Center to Center. Far, and any other stored value, falls
                // to the default branch and reads as Right.
                switch (m_HTextAlign)
                {
                    case StringAlignment.Near :
                        return HorizontalAlignment.Left;
                    case StringAlignment.Center :
                        return HorizontalAlignment.Center;
                    default :
                        return HorizontalAlignment.Right;
                }
            }
            set
            {
                // Only Left, Right and Center change the stored value; any other
                // HorizontalAlignment value leaves it as it was, yet the control still repaints.
                switch (value)
                {
                    case HorizontalAlignment.Left :
                        m_HTextAlign = StringAlignment.Near;
                        break;
                    case HorizontalAlignment.Right :
                        m_HTextAlign = StringAlignment.Far;
                        break;
                    case HorizontalAlignment.Center :
                        m_HTextAlign = StringAlignment.Center;
                        break;
                }
                Invalidate(this.ClientRectangle);
            }
        }

        /// <summary>
        /// Allineamento verticale del testo sul controllo
        /// </summary>
        [Description("Allineamento verticale del testo sul controllo")]
        [Browsable(true)]
        public VerticalAlignment VTextAlign
        {
            get
            {
                // Near reads as Top and Center as Center; everything else, including Far, reads as
                // Bottom.
                switch (m_VTextAlign)
                {
                    case StringAlignment.Near :
                        return VerticalAlignment.Top;
                    case StringAlignment.Center :
                        return VerticalAlignment.Center;
                    default :
                        return VerticalAlignment.Bottom;
                }
            }
            set
            {
                switch (value)
                {
                    case VerticalAlignment.Top :
                        m_VTextAlign = StringAlignment.Near;
                        break;
                    case VerticalAlignment.Bottom :
                        m_VTextAlign = StringAlignment.Far;
                        break;
                    case VerticalAlignment.Center :
                        m_VTextAlign = StringAlignment.Center;
                        break;
                }
                Invalidate(ClientRectangle);
            }
        }

        /// <summary>
        /// Colore di partenza della sfumatura
        /// </summary>
        [Description("Colore di partenza della sfumatura")]
        [Browsable(true)]
        public Color StartColor
        {
            get { return m_StartColor; }
            set
            {
                m_StartColor = value;
                Invalidate(ClientRectangle);
            }
        }

        /// <summary>
        /// Colore di arrivo della sfumatura
        /// </summary>
        [Description("Colore di arrivo della sfumatura")]
        [Browsable(true)]
        public Color EndColor
        {
            get { return m_EndColor; }
            set
            {
                m_EndColor = value;
                Invalidate(ClientRectangle);
            }
        }

        #endregion

        #region Eventi

        /// <summary>
        /// Forza la ridisegnatura del testo
        /// </summary>
        private void Title_Resize(object Sender, EventArgs e)
        {
            // Invalidate with a rectangle marks only the bar itself, so each child control is
            // invalidated separately in the loop that follows.
            Invalidate(ClientRectangle);

            //Evento per evitare lo sfalfamento dei controlli
            //all'interno di uno splitpanel
            foreach (Control ctl in Controls)
                ctl.Invalidate();
        }


        /// <summary>
        /// Ridisegna il controllo a runtime
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Paints the normal background first; the gradient fill below then covers the whole
            // client area.
            this.OnPaintBackground(e);
            StringFormat sFormat = new StringFormat();
            Pen pnBordo = new Pen(BorderColor);
	        

			// The stored values go directly into the format, horizontal as Alignment and vertical
			// as LineAlignment. EllipsisCharacter cuts an overlong title with an ellipsis.
			sFormat.Alignment = this.m_HTextAlign;
            sFormat.LineAlignment = this.m_VTextAlign;
            sFormat.Trimming = StringTrimming.EllipsisCharacter;
            SolidBrush TextBrush = new SolidBrush(this.ForeColor);

            // Raises the Paint event before the gradient is drawn, so anything Paint handlers draw
            // is covered by the fill.
            base.OnPaint(e);

            // The gradient runs at 45 degrees across the client rectangle from StartColor toward
            // EndColor; false means the angle is not scaled to the rectangle's shape.
            LinearGradientBrush lgBrush = new LinearGradientBrush(ClientRectangle,
                                            m_StartColor, m_EndColor, 45f, false);

            e.Graphics.FillRectangle(lgBrush, ClientRectangle);

            if (Border)
            {
                // Width - 1 and Height - 1 keep the right and bottom edges of the one-pixel pen
                // inside the control; at 312x24 the border runs from (0,0) to (311,23).
                e.Graphics.DrawRectangle(pnBordo,
                        new Rectangle(0, 0, Width - 1, Height - 1));

            }
            // Insets the text area by one pixel on each side so text stays clear of the border; a
            // 312x24 client area gives a 310x22 rectangle at (1,1).
            Rectangle txtRectangle = new Rectangle(ClientRectangle.Left + 1, this.ClientRectangle.Top + 1, this.ClientRectangle.Width - 2, this.ClientRectangle.Height - 2);
            e.Graphics.DrawString(m_Title, this.Font, TextBrush, txtRectangle, sFormat);
            // The brushes, pen and format are created on every paint and released here after
            // drawing.
            lgBrush.Dispose();
            pnBordo.Dispose();
            TextBrush.Dispose();
            sFormat.Dispose();

        }
        #endregion
    }
}
