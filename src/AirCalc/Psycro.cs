using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace AirCalc
{
	/// <summary>
	/// Summary description for Psycro.
	/// </summary>
	public class Psycro : System.Windows.Forms.UserControl
	{
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Outline of the chart area (the 100 % curve, the top at X = 35, the right edge at MaxT,
        /// the X = 0 floor and the left edge at MinT), rebuilt on every PaintMe call; it is filled
        /// as the background, used as the clip for grid lines and transformations, and stroked as
        /// the border.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath m_clip;
        public event DoubleClickPointDelegate DoubleClickPoint;
        /// <summary>
        /// Raised after a left click or left-button drag has run Fill on the selected point,
        /// whether or not Fill accepted the position.
        /// </summary>
        public event ChangePointDelegate ChangePoint;
        /// <summary>
        /// Raised on mouse moves with no button held, with the cursor's T, X, UR and H, or with
        /// four zeros when Fill rejects the position.
        /// </summary>
        public event MoveMouseOnChartDelegate MoveMouseOnChart;

        //constants
        public float MinT = -5;
        /// <summary>
        /// MinT and MaxT are also used through IndexT as positions in the whole-degree table T, so
        /// they must stay within -20..70; the painted width is MaxT - MinT + 6 degrees. MaxX bounds
        /// points in Fill and in drawing, but the chart top is the literal 35 in PaintMe, so
        /// changing MaxX alone does not move it.
        /// </summary>
        public float MaxT = 45;
        /// <summary>
        /// Fill rejects X below MinX, and marks whose X falls outside MinX..MaxX are not drawn.
        /// </summary>
        public float MinX = 0.1F;
        public float MaxX = 35;
        /// <summary>
        /// Enthalpy limits in kJ/kg; Fill accepts a point only when its H lies strictly between
        /// them.
        /// </summary>
        public float MinH = -20;
        public float MaxH = 160;

        //array delle coordinate e variabili globali//
        public Image logo;
        /// <summary>
        /// The four Current* arrays are parallel: index i holds one air state (T in °C, X in g/kg,
        /// UR in %, H in kJ/kg), and the same index selects Chart.AirPoints[i]. A slot whose T and
        /// X are both 0 is treated as empty throughout, so the state T = 0, X = 0 cannot be shown
        /// as a point.
        /// </summary>
        public float[] CurrentTs = new float[15]; 
        public float[] CurrentXs = new float[15];
        public float[] CurrentURs = new float[15];
        public float[] CurrentHs = new float[15];
        /// <summary>
        /// Air flow for the step from point i to point i + 1 (shown as Q in mc/h by CreateBitmap),
        /// so it has one entry fewer than the point arrays.
        /// </summary>
        public float[] Qs = new float[14];
        /// <summary>
        /// Total pressure read by every humidity conversion; 101.325 is what the Altitude setter
        /// gives for altitude 0, and it shares units with the ps table because the formulas
        /// subtract one from the other.
        /// </summary>
        public float P = 101.325F;
        public float m_Q;
        /// <summary>
        /// Flipped on every timer tick; PaintMe uses it to alternate the selected point between
        /// full and faded colour.
        /// </summary>
        public bool m_toggle;

       

        //array ps interpolazione
        private float[] ps = new float[] { 0.10326F, 0.11362F, 0.12492F, 0.13725F, 0.15068F, 0.16530F, 0.18122F, 0.19852F, 0.21732F, 0.23775F, 0.25991F, 0.28395F, 0.30999F, 0.33821F, 0.36874F, 0.40178F, 0.43748F, 0.47606F, 0.51773F, 0.56268F, 0.61117F, 0.65710F, 0.70600F, 0.75810F, 0.81350F, 0.87230F, 0.93530F, 1.00200F, 1.07290F, 1.14810F, 1.22800F, 1.31280F, 1.40260F, 1.49790F, 1.59870F, 1.70550F, 1.81850F, 1.93800F, 2.06430F, 2.19790F, 2.33890F, 2.48780F, 2.64480F, 2.81050F, 2.98520F, 3.16930F, 3.36610F, 3.56740F, 3.78230F, 4.00840F, 4.24620F, 4.49610F, 4.75850F, 5.03450F, 5.32420F, 5.62800F, 5.94680F, 6.28120F, 6.63150F, 6.99880F, 7.38380F, 7.78660F, 8.20810F, 8.64950F, 9.11100F, 9.59350F, 10.09820F, 10.62460F, 11.17540F, 11.75020F, 12.35030F, 12.97640F, 13.62930F, 14.31080F, 15.02050F, 15.76020F, 16.53110F, 17.33370F, 18.16910F, 19.03930F, 19.94390F, 20.88580F, 21.86510F, 22.88260F, 23.94050F, 25.03970F, 26.18100F, 27.36640F, 28.59670F, 29.87410F, 31.19860F };
      
        //array temperature
        private float[] T;

		public float Altitude
		{
			get
			{
				return m_altitude;
			}
            // Linear pressure drop with altitude: 1000 gives P = 101.325 - 11.18 = 90.145. Each
            // stored point keeps its T and UR; its X is recomputed at the new P and its H (kJ/kg)
            // from T and the new X.
            set
            {
                P = 101.325F - (0.01118F * value);
                m_altitude = value;
                for (int i = 0; i < this.CurrentTs.Length; i++)
                {
                    // Only occupied slots are recomputed; empty ones keep their zeros and stay
                    // empty.
                    if (this.CurrentTs[i] != 0F || this.CurrentXs[i] != 0F)
                    {
                        // With UR held fixed, a lower P makes the denominator of Xabs smaller, so
                        // the same point moves to a larger X.
                        CurrentXs[i] = Xabs(CurrentURs[i], Calcps(CurrentTs[i]), P);
                        CurrentHs[i] = H(CurrentTs[i], CurrentXs[i]) / 1000;
                    }
                }
            }
		}

        /// <summary>
        /// SelectedT, SelectedX, SelectedH and SelectedUR read and write slot SelectedPoint of
        /// their array, so SelectedPoint must be between 0 and 14 when they are used; writing one
        /// does not update the other three, which Fill sets together.
        /// </summary>
        public float SelectedT
        {
            get
            {
                return this.CurrentTs[SelectedPoint];
            }
            set
            {

                this.CurrentTs[SelectedPoint] = value;
            }
        }

        /// <summary>
        /// Returns null when SelectedPoint is -1; otherwise the styling entry at the same index as
        /// the point's values.
        /// </summary>
        public AirPoint SelectedAirPoint
        {
            get
            {
                if (this.SelectedPoint == -1) return null;
                return (AirPoint)Chart.AirPoints[SelectedPoint];
            }
        }
        /// <summary>
        /// Styling entry at SelectedTrans; transformation k is drawn between points k and k + 1.
        /// </summary>
        public AirTrans SelectedAirTrans 
        {
            get 
            {
                return (AirTrans)Chart.AirTransformations[SelectedTrans];
            }
        }
        public float SelectedX
        {
            get
            {
                return this.CurrentXs[SelectedPoint];
            }
            set
            {
                this.CurrentXs[SelectedPoint] = value;
            }
        }
        public float SelectedH
        {
            get
            {
                return this.CurrentHs[SelectedPoint];
            }
            set
            {
                this.CurrentHs[SelectedPoint] = value;
            }
        }
        public float SelectedUR
        {
            get
            {
                return this.CurrentURs[SelectedPoint];
            }
            set
            {
                this.CurrentURs[SelectedPoint] = value;
            }
        }
        /// <summary>
        /// Mixes two air streams by flow: both T and X move from stream 1 toward stream 2 by the
        /// share Q2 / (Q1 + Q2). Example: t1 = 20, t2 = 30, Q1 = 1000, Q2 = 3000 gives a share of
        /// 0.75 and tmix = 27.5; equal flows give the plain average.
        /// </summary>
        public void CalcMix(out float tmix, out float xmix, float t1, float x1, float t2, float x2, float Q1, float Q2)
        {
            float rapporto = Q2 / (Q2 + Q1);
            tmix = t1 + (t2 - t1) * rapporto;
            xmix = x1 + (x2 - x1) * rapporto;
        }
        /// <summary>
        /// Linear interpolation in the ps table over whole degrees: T[i] is i - 20, so t = 20.5
        /// falls in i = 40 (20 to 21) and returns the value halfway between ps[40] and ps[41]. A
        /// whole-degree t matches the first interval it ends, which gives the same table value.
        /// Outside -20..70 no interval matches and the result is 0.
        /// </summary>
        public float Calcps(float t)
        {
            for (int i = 0; i < 90; i++)
            {
                if (t >= T[i] && t <= T[i + 1])
                {
                    return (((ps[i + 1] - ps[i]) / (T[i + 1] - T[i])) * (t - T[i])) + ps[i];
                }
            }
            return 0;
        }
        /// <summary>
        /// Computes 287.055 · (273.15 + t) divided by P minus pa, where pa = UR · Calcps(t) / 100,
        /// then divides by 1000. Example: t = 20, UR = 0, P = 101.325 gives 287.055 · 293.15 /
        /// 101.325 ≈ 830.5, so about 0.83. The t = 0, UR = 0 pair is the empty-slot marker and gets
        /// a fixed 0.8333333 instead.
        /// </summary>
        public float v(float t, float UR)
        {
            if (t == 0 && UR == 0)
            {
                return 0.8333333F;
            }
            float pa = ((UR * Calcps(t)) / 100);
            float R_specifico_aria = 287.055F;//J/kg-K
            float temperaturaK = 273.15F + t;
            float v = (R_specifico_aria * temperaturaK) / (P - pa);
            return v / 1000;
        }
        /// <summary>
        /// Walks down from t in 0.01 °C steps with x fixed until UR reaches 99.99 %, and returns
        /// that temperature; a start already at or above 99.99 % returns t itself. It returns 0 for
        /// the empty-slot pair, for x below 0.5 g/kg, and when the walk passes -19 °C or exceeds
        /// 5000 steps; a start at 30 °C reaches the -19 limit after about 4900 steps.
        /// </summary>
        public float tdew(float t, float x)
        {
            if (t == 0 && x == 0)
            {
                return 0;
            }
            int nStart = 0;
            bool Founded = true;
            if (x < 0.5)
            {
                return 0;
            }
            float index = t;
            float res = this.UR(x, index, this.P);
            while (res < 99.99)
            {
                index += -0.01F;
                res = this.UR(x, index, this.P);
                nStart++;
                if (nStart > 5000 || index < -19)
                {
                    Founded = false;
                    break;
                }
            }
            if (Founded)
            {
                return index;
            }
            return 0.0F;

        }
        /// <summary>
        /// Same downward 0.01 °C walk as tdew, but X is recomputed at each step from the fixed
        /// enthalpy h (kJ/kg) with XabsTH, so the walk follows the constant-enthalpy line and stops
        /// where UR reaches 99.99 %. Returns 0 for the (0, 0) pair, or when the walk passes -19 °C
        /// or exceeds 5000 steps.
        /// </summary>
        public float tbu(float t, float h)
        {
            if (t == 0 && h == 0)
            {
                return 0;
            }
            int nStart = 0;
            bool Founded = true;
            float index = t;
            float xVal = this.XabsTH(index, h);
            float res = this.UR(xVal, index, this.P);
            while (res < 99.99)
            {
                index += -0.01F;
                xVal = this.XabsTH(index, h);
                res = this.UR(xVal, index, this.P);
                nStart++;
                if (nStart > 5000 || index < -19)
                {
                    Founded = false;
                    break;
                }
            }
            if (Founded)
            {
                return index;
            }
            return 0.0F;
        }
        /// <summary>
        /// Q in mc/h times 1/v of the first state gives kg/h; times |H2 - H1| in kJ/kg gives kJ/h,
        /// and dividing by 3600 gives kW. Example: Q = 1000, H1 = 40, H2 = 50, v = 0.83 gives 10 ·
        /// 1.2048 / 3600 · 1000 ≈ 3.35. The sign of the change is dropped, so a rise and a fall of
        /// the same size give the same value.
        /// </summary>
        public float Power(float Q, float H1, float T1, float UR1, float H2, float T2, float UR2)
        {
            return ((System.Math.Abs(H2 - H1) * (1 / v(T1, UR1))) / 3600) * Q;
        }
        /// <summary>
        /// Inverse of Xabs: x is turned from g/kg into kg/kg, x · P / (0.62128 + x) is divided by
        /// Calcps(T), and the ratio is scaled to %. Above 100 means the state lies beyond the 100 %
        /// curve, which callers use to reject positions. It reads the P argument, and every caller
        /// passes the field P.
        /// </summary>
        public float UR(float x, float T, float P)
        {
            return ((x / 1000) * P) / ((0.62128F + (x / 1000)) * this.Calcps(T)) * 100;
        }
        /// <summary>
        /// UR in % becomes the fraction e, and X = 0.62128 · e · psat / (P - e · psat), times 1000
        /// for g/kg. UR = 100 gives the top boundary used by PaintMe, and UR = 0 gives 0.
        /// </summary>
        public float Xabs(float UR, float psat, float P)
        {
            float e = UR / 100;
            return (0.62128F * e) * psat / (P - psat * e) * 1000;
        }
        /// <summary>
        /// Xabs at 100 % for temperature T and the field P.
        /// </summary>
        public float Xsat(float T)
        {
            float UR = 100;
            float psat = this.Calcps(T);
            return 0.62128F * UR / 100 * psat / (P - psat * UR / 100) * 1000;
        }
        /// <summary>
        /// Returns J/kg, so callers divide by 1000 for kJ/kg: 1.007 · T - 0.026 plus x / 1000 ·
        /// (2501 + 1.805 · T), all times 1000. Example: T = 20, X = 10 gives (20.114 + 25.371) ·
        /// 1000 = 45485.
        /// </summary>
        public float H(float T, float xabs)
        {
            return (1000 * (1.007F * T - 0.026F + xabs / 1000 * (2501 + 1.805F * T)));
        }
        /// <summary>
        /// Solves the H formula for X, with H already in kJ/kg (no factor 1000 here). Example: T =
        /// 20, H = 45.485 gives (45.485 - 20.114) / 2537.1 · 1000 = 10 g/kg. PaintMe uses it to
        /// trace constant-enthalpy lines.
        /// </summary>
        public float XabsTH(float T, float H)
        {
            return (H - (1.007F * T - 0.026F)) / (2501 + 1.805F * T) * 1000;
        }
        /// <summary>
        /// Solves the same formula for T with H in kJ/kg and x in g/kg. Example: H = 45.485, x = 10
        /// gives (45.511 - 25.01) / 1.02505 ≈ 20.
        /// </summary>
        public float THx(float H, float x)
        {
            return (H + 0.026F - 2501 * x / 1000) / (1.007F + 1.805F * x / 1000);
        }
        /// <summary>
        /// X on the constant-h line at the temperature tbu returns, that is, the X where that line
        /// meets the 100 % curve.
        /// </summary>
        public float xbu(float t, float h)
        {
            return this.XabsTH(this.tbu(t, h), h);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null) components.Dispose();
			}

			base.Dispose( disposing );
		}

#region Components Designer generated code
        /// <summary>
        /// Supplies colours, visibility flags and the AirPoints and AirTransformations lists, read
        /// by index alongside the Current* arrays.
        /// </summary>
        public Chart Chart;
        /// <summary>
        /// Slot that the Selected* properties and Fill write to. As an int field it starts at 0;
        /// the left-click handler only ever sets it to a slot it hit, while SelectedAirPoint and
        /// the click handler treat -1 as no selection.
        /// </summary>
        public int SelectedPoint;
        /// <summary>
        /// When true, PaintMe draws a segment for each transformation between two occupied
        /// consecutive points.
        /// </summary>
        public bool DrawTrasformation = false;
        public int SelectedTrans;

        /// <summary>
        /// Builds the whole-degree temperature table and wires the handlers; the timer starts at
        /// once, so periodic repaints begin as soon as the control exists.
        /// </summary>
        public Psycro()
        {
            InitializeComponent();
            Chart = new Chart();
            // Double buffering with UserPaint, AllPaintingInWmPaint and Opaque leaves all drawing
            // to OnPaint, and ResizeRedraw repaints on size changes.
            this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Opaque, true);
            this.m_Q = 1000;

            // 91 entries with T[k] = k - 20 for -20..70; IndexT relies on this offset and Calcps
            // on the one-degree step.
            T = new float[91];
            int k = 0;
            for (int i = -20; i <= 70; i++)
            {
                T[k] = i;
                k++;
            }
            // MouseMove goes to the same handler as MouseDown: moves with no button report
            // readings, and moves with the left button held keep calling Fill, which is how a
            // point is dragged.
            MouseDown += new MouseEventHandler(Diagram_MouseDown);
            MouseMove += new MouseEventHandler(Diagram_MouseDown);
            Resize += new EventHandler(this.Psycro_Resize);
            // The timer interval is set in InitializeComponent; each tick triggers a full repaint.
            tmrtoggle.Tick += new EventHandler(this.tmrtoggle_Tick);
            tmrtoggle.Start();
            
        }
       
        /// <summary>
        /// 15 colours, one per slot index; the tooltip builds its brush from the entry at the
        /// tooltip's slot.
        /// </summary>
        public static Color [] TransfColors = new Color[] {
            Color.Orange, Color.LightBlue, Color.Red, Color.DarkGreen, Color.Brown,
            Color.Blue, Color.Coral, Color.LightGreen, Color.DarkOrange,Color.DimGray,
            Color.Aquamarine, Color.DarkRed, Color.DarkSalmon, Color.DeepPink, Color.DarkCyan};

        /// <summary>
        /// Renders an export image at a fixed 1180 × 850: the chart inset by 10 and 15 pixels, a
        /// title, a table with one row per occupied slot, a 2-pixel frame and a footer. PaintMe
        /// runs with selectedpoint false, so neither blinking nor a tooltip appears, and it
        /// replaces sx and sy with this bitmap's scale until the next screen paint.
        /// </summary>
        public Bitmap CreateBitmap(bool TrialString)
        {
            Bitmap bmp = new Bitmap(1180, 850, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            Font bigfont = new Font(this.Font, FontStyle.Bold);
            
            Graphics gc = Graphics.FromImage(bmp);

            int w = (int)(gc.VisibleClipBounds.Width);
            int h = (int)(gc.VisibleClipBounds.Height);
            // PaintMe must run first: it clears the bitmap to white and ends with ResetTransform,
            // so the title and table drawn afterwards are in plain pixel coordinates on top of the
            // chart.
            PaintMe(gc,10,15, w-20, h-30, false,TrialString);
            StringFormat sm = new StringFormat();
            sm.Alignment = StringAlignment.Near;
            sm.LineAlignment = StringAlignment.Center;
            sm.Trimming = StringTrimming.EllipsisCharacter;         
            sm.FormatFlags = StringFormatFlags.NoWrap;
            Font TitleFont = new Font("Arial", 16, FontStyle.Bold);
            gc.DrawString(App.String("PSYCHROMETRIC_CHARTA"), TitleFont, Brushes.Black, 25, 33, sm);
    
            int Y = 55;
            int X = 20;
            int H = 15;
            
            
            SolidBrush Brush1 = new SolidBrush(Color.White);
            SolidBrush Brush2 = new SolidBrush(Color.CornflowerBlue);
            Pen Pen = new Pen(Color.Black);
            // Nine header cells laid side by side, each starting at the previous one's Right; the
            // data rows reuse them by offsetting each by its own 15-pixel height.
            Rectangle P1 = new Rectangle(X, Y, 110, H);
            Rectangle P2 = new Rectangle(P1.Right, Y, 40, H);
            Rectangle P3 = new Rectangle(P2.Right, Y, 45, H);
            Rectangle P4 = new Rectangle(P3.Right, Y, 55, H);
            Rectangle P5 = new Rectangle(P4.Right, Y, 50, H);
            Rectangle P6 = new Rectangle(P5.Right, Y, 55, H);
            Rectangle P7 = new Rectangle(P6.Right, Y, 45, H);
            Rectangle P8 = new Rectangle(P7.Right, Y, 50, H);
            Rectangle P9 = new Rectangle(P8.Right, Y, 60, H);

                gc.FillRectangle(Brush2, P1);
                gc.DrawRectangle(Pen, P1);     // draw rectangle outline
                gc.DrawString(App.String("POINT"), bigfont, Brushes.White, P1, sm);
                gc.FillRectangle(Brush2, P2);
                gc.DrawRectangle(Pen, P2);     // draw rectangle outline
                gc.DrawString("T(°C)", bigfont, Brushes.White, P2, sm);
                gc.FillRectangle(Brush2, P3);
                gc.DrawRectangle(Pen, P3);     // draw rectangle outline
                gc.DrawString("UR(%)", bigfont, Brushes.White, P3, sm);
                gc.FillRectangle(Brush2, P4);
                gc.DrawRectangle(Pen, P4);     // draw rectangle outline
                gc.DrawString("H(kJ/kg)", bigfont, Brushes.White, P4, sm);
                gc.FillRectangle(Brush2, P5);
                gc.DrawRectangle(Pen, P5);     // draw rectangle outline
                gc.DrawString("X(g/kg)", bigfont, Brushes.White, P5, sm);
                gc.FillRectangle(Brush2, P6);
                gc.DrawRectangle(Pen, P6);     // draw rectangle outline
                gc.DrawString("Q(mc/h)", bigfont, Brushes.White, P6, sm);
                gc.FillRectangle(Brush2, P7);
                gc.DrawRectangle(Pen, P7);     // draw rectangle outline
                gc.DrawString("P(kW)", bigfont, Brushes.White, P7, sm);
                gc.FillRectangle(Brush2, P8);
                gc.DrawRectangle(Pen, P8);     // draw rectangle outline
                gc.DrawString("dX(g/kg)", bigfont, Brushes.White, P8, sm);
                gc.FillRectangle(Brush2, P9);
                gc.DrawRectangle(Pen, P9);     // draw rectangle outline
                gc.DrawString("dH(kJ/kg)", bigfont, Brushes.White, P9, sm);
                Y += 20;

                Brush1.Color = Color.Black;
                bool odd = false;
                // One row per occupied slot, alternating white and light yellow; empty slots
                // produce no row, so rows stay contiguous.
                for (int i = 0; i < CurrentTs.Length; i++)
                {
                    if (CurrentTs[i] != 0 || CurrentXs[i] != 0)
                    {
                        if (odd)
                        {
                            Brush2.Color = Color.LightYellow;
                        }
                        else
                        {
                            Brush2.Color = Color.White;
                        }
                        odd = !odd;
                        P1.Offset(0, P1.Height);
                        gc.FillRectangle(Brush2, P1);
                        gc.DrawRectangle(Pen, P1);     // draw rectangle outline
                        gc.DrawString(((AirPoint)Chart.AirPoints[i]).CleanDescription(), Font, Brushes.Black, P1, sm);
                        P2.Offset(0, P2.Height);
                        gc.FillRectangle(Brush2, P2);
                        gc.DrawRectangle(Pen, P2);     // draw rectangle outline
                        gc.DrawString(String.Format("{0:#0.0}", CurrentTs[i]), Font, Brushes.Black, P2, sm);
                        P3.Offset(0, P3.Height);
                        gc.FillRectangle(Brush2, P3);
                        gc.DrawRectangle(Pen, P3);     // draw rectangle outline
                        gc.DrawString(String.Format("{0:#0.0}", CurrentURs[i]), Font, Brushes.Black, P3, sm);
                        P4.Offset(0, P4.Height);
                        gc.FillRectangle(Brush2, P4);
                        gc.DrawRectangle(Pen, P4);     // draw rectangle outline
                        gc.DrawString(String.Format("{0:#0.0}", CurrentHs[i]), Font, Brushes.Black, P4, sm);
                        P5.Offset(0, P5.Height);
                        gc.FillRectangle(Brush2, P5);
                        gc.DrawRectangle(Pen, P5);     // draw rectangle outline
                        gc.DrawString(String.Format("{0:#0.00}", CurrentXs[i]), Font, Brushes.Black, P5, sm);
                        P6.Offset(0, P6.Height);
                        gc.FillRectangle(Brush2, P6);
                        gc.DrawRectangle(Pen, P6);     // draw rectangle outline
                        P7.Offset(0, P7.Height);
                        gc.FillRectangle(Brush2, P7);
                        gc.DrawRectangle(Pen, P7);     // draw rectangle outline
                        P8.Offset(0, P8.Height);
                        gc.FillRectangle(Brush2, P8);
                        gc.DrawRectangle(Pen, P8);     // draw rectangle outline
                        P9.Offset(0, P9.Height);
                        gc.FillRectangle(Brush2, P9);
                        gc.DrawRectangle(Pen, P9);     // draw rectangle outline
                        // The Q, P, dX and dH cells describe the step to the next slot, so they
                        // are filled only when a next slot exists with both T and X non-zero;
                        // otherwise they stay blank. Example: occupied slots 0 and 1 put dX = X1 -
                        // X0 on the row of slot 0.
                        if (i < CurrentTs.Length - 1)
                        {
                            if (CurrentTs[i + 1] != 0 && CurrentXs[i + 1] != 0)
                            {
                                gc.DrawString(String.Format("{0:#0}", Qs[i]), Font, Brushes.Black, P6, sm);
                                gc.DrawString(String.Format("{0:#0.00}", Power(Qs[i], CurrentHs[i], CurrentTs[i], CurrentURs[i], CurrentHs[i + 1], CurrentTs[i + 1], CurrentURs[i + 1])), Font, Brushes.Black, P7, sm);
                                gc.DrawString(String.Format("{0:#0.0}", CurrentXs[i + 1] - CurrentXs[i]), Font, Brushes.Black, P8, sm);
                                gc.DrawString(String.Format("{0:#0.0}", CurrentHs[i + 1] - CurrentHs[i]), Font, Brushes.Black, P9, sm);
                            }
                        }
                        Y += 20;
                    }

                }
                Brush1.Dispose();
                Pen.Dispose();
                Brush2.Dispose();
                bigfont.Dispose();
                sm.LineAlignment = StringAlignment.Near;
                Pen BlackoutPen = new Pen(Color.Black); 
                gc.ResetTransform();
                BlackoutPen.Width = 2;
				// The frame is drawn after the transform reset, in bitmap pixels around the same
				// inset as the chart.
				gc.DrawRectangle(BlackoutPen,10,15,bmp.Width-20,bmp.Height-30);
                Font bf = new Font("Arial", 8, FontStyle.Italic);
                gc.DrawString("Powered by Contoso Engineering - " + App.Name, bf, Brushes.DarkGray, bmp.Width - 200, bmp.Height - 15); 
                gc.Dispose();
                TitleFont.Dispose();
                bf.Dispose();
                BlackoutPen.Dispose();
                sm.Dispose();
                return bmp;
        }


        /// <summary>
        /// Paints over the whole bitmap with no offset and with the selected point's blinking and
        /// the tooltip enabled; OnPaint uses this overload.
        /// </summary>
        protected void PaintMe(Bitmap bp, bool TrialString)
        {
            Graphics gc = Graphics.FromImage(bp);
            int width = (int)(gc.VisibleClipBounds.Width);
            int height = (int)(gc.VisibleClipBounds.Height);
            PaintMe(gc,0, 0, width, height, true,TrialString);
            gc.Dispose();
        }

        /// <summary>
        /// Draws in chart units: after the transforms below, one unit across is 1 °C and one unit
        /// up is 1 g/kg of X, with the top-left pixel at T = MinT - 1, X = 37. The order is
        /// background area, optional watermark, clipped grid and transformations, border and point
        /// marks, then axis ticks and labels with y flipped back, then titles in pixels; temporary
        /// flips and rotations are undone right after use so later steps see the same transform.
        /// </summary>
        public void PaintMe(Graphics gc, int offsetX, int offsetY, int w, int h, bool selectedpoint ,bool TrialString)
        {
            //definizione colori
            SolidBrush Brush = new SolidBrush(this.Chart.AbsHumidityColor);
            StringFormat ctrs = new StringFormat();
            SolidBrush BackBrush = new SolidBrush(this.Chart.BackColor);
            gc.Clear(Color.White);

            gc.TranslateTransform(offsetX, offsetY);
            ctrs.Alignment = StringAlignment.Center;
            // The horizontal range is MaxT - MinT + 6 degrees and the vertical range 40 units of
            // X. Example: the 536 × 312 size from InitializeComponent with default limits gives sx
            // = 536 / 56 ≈ 9.57 and sy = 312 / 40 = 7.8 pixels per unit; the mouse handler divides
            // by these same fields.
            this.sx = ((float)w) / (this.MaxT - this.MinT + 6);
            this.sy = ((float)h) / 40;
            // Pen widths are divided by the scale so that, once scaled, lines come out about the
            // given number of pixels wide.
            Pen Pen = new Pen(Color.Black, 1 / this.sy);
            // The negative y scale makes X grow upward; the translation then puts world point
            // (MinT - 1, 37) at the offset origin, leaving one degree left of MinT, five right of
            // MaxT and three units below X = 0 for labels.
            gc.ScaleTransform(this.sx, -this.sy);
            gc.TranslateTransform(-(this.MinT - 1), -37);
            RectangleF Rectangle;
            // Upper bound on table indices for the 100 % curve (T[74] = 54); the loop lowers it to
            // where the curve leaves the top of the chart.
            int PointToGo = 75;
            if (m_clip != null) m_clip.Dispose();
            m_clip = new GraphicsPath();
            Pen.Width = 2 / this.sy;
            float LastT = 0;
            // Builds the curved edge of m_clip segment by segment from MinT, using table values
            // directly instead of Calcps. When the next table point reaches X ≥ 35, LastT steps up
            // from the previous whole degree in 0.01 °C steps until UR at X = 35 drops below 100,
            // the curve ends at (LastT, 35), and the remaining edges start there.
            for (int i = IndexT(this.MinT) + 1; i < PointToGo; i++)
            {
                if (Xabs(100, this.ps[i], this.P) >= 35)
                {
                    LastT = this.T[i - 1];
                    while (UR(35, LastT, this.P) >= 100)
                    {
                        LastT += 0.01F;
                    }
                    m_clip.AddLine(this.T[i - 1], Xabs(100, this.ps[i - 1], this.P), LastT, 35);
                    PointToGo = i;
                    break;
                }
                m_clip.AddLine(this.T[i - 1], Xabs(100, this.ps[i - 1], this.P), this.T[i], Xabs(100, this.ps[i], this.P));
            }

            float TValue = Xabs(100, this.ps[PointToGo - 1], this.P);

            Pen.Width = 2 / this.sy;

            // Each AddLine on an open figure connects to the previous end point, so these four
            // calls close the outline: along the top to MaxT, down the right edge to X = 0, along
            // the bottom back to MinT, and up to the 100 % point at MinT.
            m_clip.AddLine(LastT, 35, this.T[IndexT(this.MaxT)], 35);
            m_clip.AddLine(this.T[IndexT(this.MaxT)], TValue, this.T[IndexT(this.MaxT)], 0);
            m_clip.AddLine(this.T[IndexT(this.MaxT)], 0,this.MinT, 0);
            m_clip.AddLine(this.MinT, 0,this.MinT, Xabs(100, Calcps(this.MinT),this.P));
            gc.FillPath(BackBrush, m_clip);

            // The text is drawn with y flipped back so it is not mirrored and rotated 45°; the
            // undo calls run in reverse order because the transforms compose.
            if (TrialString)
            {
                gc.ScaleTransform(1, -1);
                gc.RotateTransform(-45);
                Font TrialVersionFont = new Font("Arial", 3);
                SolidBrush TrialVersionbrush = new SolidBrush(Color.FromArgb(225, 225, 225));
                gc.DrawString(App.String("TRIAL_VERSIONA"), TrialVersionFont, TrialVersionbrush, 11, 7);
                TrialVersionbrush.Dispose();
                TrialVersionFont.Dispose();
                gc.RotateTransform(45);
                gc.ScaleTransform(1, -1);
            }

            //set clip area for path drawn
            gc.SetClip(m_clip);

            Pen.Width = 1 / this.sy;

            Font AbsFont = new Font("Arial", 0.8F);
            if (this.Chart.ShowAbsHumidity)
            {
                // Horizontal lines at each whole g/kg from 1 to 35, with every fifth one in a
                // stronger colour; the clip keeps them inside the chart outline.
                for (int i = 1; i <= 35; i++)
                {
                    if (i % 5 == 0)
                    {
                        Pen.Color = Color.CornflowerBlue;
                        gc.DrawLine(Pen, this.T[0], i, this.T[IndexT(this.MaxT)], i);
                    }
                    else
                    {
                        Pen.Color = Color.LightGray;
                        gc.DrawLine(Pen, this.T[0], i, this.T[IndexT(this.MaxT)], i);
                    }
                }
            }
            Pen.Color = Color.LightGray;
            if (this.Chart.ShowHumidity)
            {
                // Relative-humidity curves at 0, 10 … 90 %, each a polyline through the
                // whole-degree table points from MinT to MaxT; 0 % lies on X = 0, and 100 % is the
                // clip edge itself.
                for (int i = 0; i <= 90; i += 10)
                {
                    for (int j = IndexT(this.MinT); j < IndexT(this.MaxT); j++)
                    {
                        gc.DrawLine(Pen, this.T[j], Xabs(i, this.ps[j], this.P), this.T[j + 1], Xabs(i, this.ps[j + 1], this.P));
                    }
                }
            }

            if (this.Chart.ShowTemperature)
            {
                // Vertical lines every 5 °C from X = 0 up to the 100 % curve. With the defaults z
                // runs 15, 20 … 60, i.e. -5 to 40 °C; z stays below IndexT(MaxT) - 2, so the MaxT
                // edge is left to the border.
                for (int z = IndexT(this.MinT); z < IndexT(this.MaxT) - 2; z += 5)
                {
                    gc.DrawLine(Pen, this.T[z], 0, this.T[z], Xabs(100, this.ps[z], this.P));
                }
            }

            Pen.Color = Color.Gray;
            if (this.Chart.ShowEnthalpy)
            {
                // Constant-enthalpy lines every 10 kJ/kg from 0 to 160, each a polyline over whole
                // degrees; LastT holds the previous X here, so the first segment starts at (T[0],
                // 0), and the clip removes whatever falls outside the chart.
                for (int i = 0; i <= 160; i += 10)
                {
                    LastT = 0;
                    for (int j = 1; j < IndexT(this.MaxT) + 1; j++)
                    {
                        TValue = XabsTH(this.T[j], i);
                        gc.DrawLine(Pen, this.T[j - 1], LastT, this.T[j], TValue);
                        LastT = TValue;
                    }
                }
            }

            Pen.Color = Color.Blue;
            AbsFont.Dispose();
            AbsFont = new Font("Arial", 0.7F);
            Brush.Color = this.Chart.HumidityColor;
            Pen.Color = Color.LightGray;
            if (this.Chart.ShowHumidity)
            {
                for (int i = 10; i <= 90; i += 10)
                {
                    for (int j = IndexT(this.MinT); j < IndexT(this.MaxT); j++)
                    {
                        // The labels sit on the line 10 °C left of MaxT, where the 90 % curve is
                        // still below X = 35 in the default range.
                        if (j == IndexT(this.MaxT) - 10)
                        {
                            // The y flip is undone around the text so it reads upright, which is
                            // why the y coordinate is negated; half the measured size centres the
                            // label on its curve.
                            string text = String.Format("{0:#0}%", i);
                            SizeF size = gc.MeasureString(text, AbsFont);
                            gc.ScaleTransform(1, -1);
                            gc.DrawString(text, AbsFont, Brush, T[j] - size.Width / 2, -Xabs(i, this.ps[j], this.P) - size.Height / 2);
                            gc.ScaleTransform(1, -1);

                        }
                    }
                }
            }

            SolidBrush AirTransBrushBg = new SolidBrush(Color.White);

            if (DrawTrasformation)
            {
                Pen AirTrPen = new Pen(Color.Black);
                PointF[] ArrowPoints = new PointF[3];
                // Transformation ti - 1 joins slot ti - 1 to slot ti, so with 15 slots this loop
                // can only take up to 14 transformations; a segment is drawn only when both slots
                // are occupied.
                for (int ti = 1; ti <= Chart.AirTransformations.Count; ti++)
                {
                    AirTrans at = (AirTrans)Chart.AirTransformations[ti - 1];
                    float LineWidth = 3;
                    // Line width in pixels: 1, 2 or 3, and 3 for any other size value.
                    if (at.LineSize == AirTrans.Sizes.SMALL) LineWidth = 1;
                    else if (at.LineSize == AirTrans.Sizes.MEDIUM) LineWidth = 2;
                    else if (at.LineSize == AirTrans.Sizes.LARGE) LineWidth = 3;
                    string description = at.Description;
                    AirTrPen.Width = LineWidth / sy;
                    if (CurrentTs[ti] != 0 || CurrentXs[ti] != 0)
                    {
                        if (CurrentTs[ti - 1] != 0 || CurrentXs[ti - 1] != 0)
                        {
                            AirTrPen.Color = at.TransColor;
                            // PI here is 30°, the angle between each arrow wing and the segment;
                            // wings are 1.2 units long and start at the segment midpoint (MedT,
                            // MedX).
                            float PI = (float)(System.Math.PI / 6);
                            float HeadDimension = 1.2F;
                            float MedT = CurrentTs[ti - 1] + (CurrentTs[ti] - CurrentTs[ti - 1]) / 2;
                            float MedX = CurrentXs[ti - 1] + (CurrentXs[ti] - CurrentXs[ti - 1]) / 2;
                           gc.DrawLine(AirTrPen, CurrentTs[ti - 1], CurrentXs[ti - 1], CurrentTs[ti], CurrentXs[ti]);
                            if (at.LineArrow == AirTrans.Arrows.START)
                            {
                                // Atan only returns angles between -90° and 90°, so the segment's
                                // direction comes from the sign of the T change: the two branches
                                // flip the wings so that for START they extend from the midpoint
                                // toward the start point. A vertical segment gives an infinite
                                // slope, which Atan turns into ±90°, and the second branch handles
                                // it.
                                float slope = ((CurrentXs[ti] - CurrentXs[ti - 1]) / (CurrentTs[ti] - CurrentTs[ti - 1]));

                                if (CurrentTs[ti] - CurrentTs[ti - 1] < 0)
                                {
                                    ArrowPoints[0] = new PointF(MedT, MedX);
                                    ArrowPoints[1] = new PointF(MedT + HeadDimension * (float)System.Math.Cos(System.Math.Atan(slope) + PI), MedX + HeadDimension * (float)System.Math.Sin(System.Math.Atan(slope) + PI));
                                    ArrowPoints[2] = new PointF(MedT + HeadDimension * (float)System.Math.Cos(System.Math.Atan(slope) - PI), MedX + HeadDimension * (float)System.Math.Sin(System.Math.Atan(slope) - PI));

                                }
                                else
                                {
                                    ArrowPoints[0] = new PointF(MedT, MedX);
                                    ArrowPoints[1] = new PointF(MedT - HeadDimension * (float)System.Math.Cos(System.Math.Atan(slope) + PI), MedX - HeadDimension * (float)System.Math.Sin(System.Math.Atan(slope) + PI));
                                    ArrowPoints[2] = new PointF(MedT - HeadDimension * (float)System.Math.Cos(System.Math.Atan(slope) - PI), MedX - HeadDimension * (float)System.Math.Sin(System.Math.Atan(slope) - PI));

                                }
                                Brush.Color = at.TransColor;
                                gc.DrawLine(AirTrPen, ArrowPoints[0], ArrowPoints[1]);
                                gc.DrawLine(AirTrPen, ArrowPoints[0], ArrowPoints[2]);
                            }
                            if (at.LineArrow == AirTrans.Arrows.END)
                            {
                                // Mirrors the START case: here the wings extend from the midpoint
                                // toward the end point.
                                float slope = ((CurrentXs[ti] - CurrentXs[ti - 1]) / (CurrentTs[ti] - CurrentTs[ti - 1]));
                                if (CurrentTs[ti] - CurrentTs[ti - 1] < 0)
                                {
                                    ArrowPoints[0] = new PointF(MedT, MedX);
                                    ArrowPoints[1] = new PointF(MedT - HeadDimension * (float)System.Math.Cos(System.Math.Atan(slope) + PI), MedX - HeadDimension * (float)System.Math.Sin(System.Math.Atan(slope) + PI));
                                    ArrowPoints[2] = new PointF(MedT - HeadDimension * (float)System.Math.Cos(System.Math.Atan(slope) - PI), MedX - HeadDimension * (float)System.Math.Sin(System.Math.Atan(slope) - PI));
                                }
                                else
                                {
                                    ArrowPoints[0] = new PointF(MedT, MedX);
                                    ArrowPoints[1] = new PointF(MedT + HeadDimension * (float)System.Math.Cos(System.Math.Atan(slope) + PI), MedX + HeadDimension * (float)System.Math.Sin(System.Math.Atan(slope) + PI));
                                    ArrowPoints[2] = new PointF(MedT + HeadDimension * (float)System.Math.Cos(System.Math.Atan(slope) - PI), MedX + HeadDimension * (float)System.Math.Sin(System.Math.Atan(slope) - PI));
                                }

                                Brush.Color = at.TransColor;
                                gc.DrawLine(AirTrPen, ArrowPoints[0], ArrowPoints[1]);
                                gc.DrawLine(AirTrPen, ArrowPoints[0], ArrowPoints[2]);
                            }

                            // Flips y so the description reads upright; its box sits 1 unit below,
                            // above, left or right of the midpoint as the position asks, and
                            // MeasureString wraps the text within a width of 50 units.
                            gc.ScaleTransform(1, -1);
                            Rectangle = RectangleF.Empty;
                            if (at.ShowDescription)
                            {

                                SizeF size = gc.MeasureString(description, AbsFont, 50, ctrs);
                                AirTransBrushBg.Color = at.DescriptionColor;
                                //descrizione sotto
                                if (at.DescritpionPosition == AirTrans.Positions.DOWN)
                                {
                                    Rectangle = new RectangleF(MedT - size.Width / 2, -MedX + 1, size.Width, size.Height);
                                }
                                //descrizione sopra
                                if (at.DescritpionPosition == AirTrans.Positions.UP)
                                {
                                    Rectangle = new RectangleF(MedT - size.Width / 2, -MedX - 1 - size.Height, size.Width, size.Height);
                                }
                                //descrizione sx
                                if (at.DescritpionPosition == AirTrans.Positions.LEFT)
                                {
                                    Rectangle = new RectangleF(MedT - size.Width - 1, -MedX - size.Height / 2, size.Width, size.Height);
                                }
                                //descrizione dx
                                if (at.DescritpionPosition == AirTrans.Positions.RIGHT)
                                {
                                    Rectangle = new RectangleF(MedT + 1, -MedX - size.Height / 2, size.Width, size.Height);
                                }
                                gc.DrawString(description, AbsFont, AirTransBrushBg, Rectangle, ctrs);
                            }
                            // Undoes the flip above in every case, since that flip runs whether or
                            // not a description is shown.
                            gc.ScaleTransform(1, -1);
                        }
                    }
                }
                AirTrPen.Dispose();
            }
            // The border and point marks are drawn without the clip, so marks at the edge are not
            // cut off.
            gc.ResetClip();
            Pen.Color = this.Chart.BorderColor;
            Pen.Width = 2 / this.sy;
            gc.DrawPath(Pen, m_clip);
            Pen.Color = Color.Black;
            if (this.SelectedPoint == 1)
            {
                Pen.Width = 1.4F / this.sy;
            }
            else
            {
                Pen.Width = 1 / this.sy;
            }
            SolidBrush pointBrush = new SolidBrush(Color.White); 
            // Marks are drawn only for occupied slots inside MinT..MaxT and MinX..MaxX, each with
            // the styling of the AirPoints entry at the same index.
            for (int i = 0; i < this.CurrentTs.Length; i++)
            {
                if (this.CurrentTs[i] != 0 || this.CurrentXs[i] != 0)
                {
                    if (this.CurrentTs[i] >= MinT && this.CurrentTs[i] <= MaxT && this.CurrentXs[i] >= MinX && this.CurrentXs[i] <= MaxX)
                    {
                        AirPoint ap = (AirPoint)Chart.AirPoints[i];
                        pointBrush.Color = ap.PointColor;
                        // Only paints with selectedpoint true make the selected slot blink:
                        // m_toggle alternates its full colour with alpha 85 on each timer tick.
                        if (selectedpoint && i == SelectedPoint)
                        {
                            if (this.m_toggle)
                            {
                                pointBrush.Color = ap.PointColor;
                            }
                            else
                            {
                                pointBrush.Color = Color.FromArgb(85, ap.PointColor);
                            }
                        }
                        // Mark sizes are in pixels turned into chart units by dividing by the
                        // scale: 10 px by default, 5, 9 or 13 for SMALL, MEDIUM and LARGE.
                        float lar = 10 / this.sx;
                        float alt = 10 / sy;

                        if (ap.MarkSize == AirPoint.Sizes.SMALL)
                        {
                            lar = 5 / this.sx;
                            alt = 5 / sy;
                        }
                        else if (ap.MarkSize == AirPoint.Sizes.MEDIUM)
                        {
                            lar = 9 / this.sx;
                            alt = 9 / sy;
                        }
                        else if (ap.MarkSize == AirPoint.Sizes.LARGE)
                        {
                            lar = 13 / this.sx;
                            alt = 13 / sy;
                        }


                        if (ap.MarkShape == AirPoint.Shapes.CIRCLE)
                        {
                            gc.FillEllipse(pointBrush, CurrentTs[i] - lar / 2, CurrentXs[i] - alt / 2, lar + 1 / sx, alt + 1 / sy);
                            Pen.Color = Color.Black;
                            gc.DrawEllipse(Pen, CurrentTs[i] - lar / 2, CurrentXs[i] - alt / 2, lar + 1 / sx, alt + 1 / sy);

                        }
                        else if (ap.MarkShape == AirPoint.Shapes.SQUARE)
                        {
                            gc.FillRectangle(pointBrush, CurrentTs[i] - lar / 2, CurrentXs[i] - alt / 2, lar, alt);
                            Pen.Color = Color.Black;
                            gc.DrawRectangle(Pen, CurrentTs[i] - lar / 2, CurrentXs[i] - alt / 2, lar, alt);

                        }
                        else if (ap.MarkShape == AirPoint.Shapes.TRIANGLE)
                        {
                            PointF[] points = new PointF[3];
                            points[0] = new PointF(CurrentTs[i], CurrentXs[i] + alt / 2);
                            points[1] = new PointF(CurrentTs[i] + lar / 2, CurrentXs[i] - alt / 2);
                            points[2] = new PointF(CurrentTs[i] - lar / 2, CurrentXs[i] - alt / 2);
                            gc.FillPolygon(pointBrush, points, System.Drawing.Drawing2D.FillMode.Winding);
                            Pen.Color = Color.Black;
                            gc.DrawPolygon(Pen, points);
                        }
                        else if (ap.MarkShape == AirPoint.Shapes.DIAMOND)
                        {
                            PointF[] points = new PointF[4];
                            points[0] = new PointF(CurrentTs[i], CurrentXs[i] + alt / 2);
                            points[1] = new PointF(CurrentTs[i] - lar / 2, CurrentXs[i]);
                            points[2] = new PointF(CurrentTs[i], CurrentXs[i] - alt / 2);
                            points[3] = new PointF(CurrentTs[i] + lar / 2, CurrentXs[i]);
                            gc.FillPolygon(pointBrush, points, System.Drawing.Drawing2D.FillMode.Winding);
                            Pen.Color = Color.Black;
                            gc.DrawPolygon(Pen, points);
                        }
                        else if (ap.MarkShape == AirPoint.Shapes.CROSS)
                        {
                            // The cross is two filled bars, each a fifth as thick as the mark is
                            // wide, made 2 pixels longer and drawn without an outline.
                            lar = lar + 2 / sx;
                            alt = alt + 2 / sy;
                            gc.FillRectangle(pointBrush, CurrentTs[i] - lar / 10, CurrentXs[i] - alt / 2, lar / 5, alt);
                            gc.FillRectangle(pointBrush, CurrentTs[i] - lar / 2, CurrentXs[i] - alt / 10, lar, alt / 5);
                        }
                        // Point descriptions are placed like transformation descriptions, 1 unit
                        // off the point on the chosen side, with y flipped for upright text.
                        gc.ScaleTransform(1, -1);
                        Rectangle = RectangleF.Empty;
                        if (ap.ShowDescription)
                        {
                            string galla = ap.Description;
                            SizeF gallasize = gc.MeasureString(galla, AbsFont, 50, ctrs);
                            pointBrush.Color = ap.DescriptionColor;
                            //descrizione sotto
                            if (ap.DescritpionPosition == AirPoint.Positions.DOWN)
                            {
                                Rectangle = new RectangleF(CurrentTs[i] - gallasize.Width / 2, -CurrentXs[i] + 1, gallasize.Width, gallasize.Height);
                            }
                            //descrizione sopra
                            if (ap.DescritpionPosition == AirPoint.Positions.UP)
                            {
                                Rectangle = new RectangleF(CurrentTs[i] - gallasize.Width / 2, -CurrentXs[i] - 1 - gallasize.Height, gallasize.Width, gallasize.Height);
                            }
                            //descrizione sx
                            if (ap.DescritpionPosition == AirPoint.Positions.LEFT)
                            {
                                Rectangle = new RectangleF(CurrentTs[i] - gallasize.Width - 1, -CurrentXs[i] - gallasize.Height / 2, gallasize.Width, gallasize.Height);
                            }
                            //descrizione dx
                            if (ap.DescritpionPosition == AirPoint.Positions.RIGHT)
                            {
                                Rectangle = new RectangleF(CurrentTs[i] + 1, -CurrentXs[i] - gallasize.Height / 2, gallasize.Width, gallasize.Height);
                            }
                            gc.DrawString(galla, AbsFont, pointBrush, Rectangle, ctrs);
                        }
                        gc.ScaleTransform(1, -1);
                    }

                }
            }
            pointBrush.Dispose();
            

            Pen.Color = Color.CornflowerBlue;

            // From here on the y flip stays in place until ResetTransform, so every y below is the
            // negated X.
            gc.ResetClip();
            gc.ScaleTransform(1, -1);
            // Seed X for the first enthalpy tick search; each pass replaces it with the X where
            // that level met the 100 % curve.
            float LastX = 2;
            Brush.Color = this.Chart.EnthalpyColor;
            if (this.Chart.ShowEnthalpy)
            {
                Pen.Color = this.Chart.EnthalpyColor;
                // For each whole kJ/kg from 0 to 120, THx finds the temperature on that level's
                // line at the previous crossing X, tbu walks down from there to the 100 % curve,
                // and xbu gives the new crossing X. A tick is drawn along the enthalpy line just
                // left of the crossing, from 0.3 to 0.6 °C away, or to 1 °C with a number every 10
                // kJ/kg, and only when the crossing lies inside the T and X limits.
                for (int i = 0; i <= 120; i++)
                {
                    float StartT = this.THx(i, LastX);
                    float ActT = this.tbu(StartT, i);
                    LastX = this.xbu(StartT, i);
                    if (ActT > MinT & ActT < MaxT & LastX > MinX & LastX < MaxX)
                    {
                        if (i < 100)
                        {
                            if (i % 10 == 0)
                            {
                                gc.DrawLine(Pen, (ActT - 0.3F), (-this.XabsTH((ActT - 0.3F), i)), (ActT - 1), (-this.XabsTH((ActT - 1), i)));
                                gc.DrawString(i.ToString(), AbsFont, Brush, ActT - 2.7F, -this.XabsTH((ActT - 1), i) - 0.9F);
                            }
                            else
                            {
                                gc.DrawLine(Pen, ActT - 0.3F, -this.XabsTH(ActT - 0.3F, i), ActT - 0.6F, -this.XabsTH(ActT - 0.6F, i));
                            }
                        }
                        else if (i % 10 == 0)
                        {
                            gc.DrawLine(Pen, (ActT - 0.3F), (-this.XabsTH((ActT - 0.3F), i)), (ActT - 1), (-this.XabsTH((ActT - 1), i)));
                            gc.DrawString(i.ToString(), AbsFont, Brush, ActT - 2.7F, -this.XabsTH((ActT - 1), i) - 0.9F);
                        }
                        else
                        {
                            gc.DrawLine(Pen, ActT - 0.3F, -this.XabsTH(ActT - 0.3F, i), ActT - 0.6F, -this.XabsTH(ActT - 0.6F, i));
                        }
                    }
                }
                // The enthalpy caption is rotated -40° and placed relative to the 100 % X at 15
                // °C; the rotation is undone right after.
                gc.RotateTransform(-40);
                Font Hfont = new Font("Arial", 0.9F);
                gc.DrawString(App.String("ENTHALPY"), Hfont, Brush, 15, -Xabs(100, Calcps(15), P) + 7.6F);
                Hfont.Dispose();
                gc.RotateTransform(40);
            }
            Brush.Color = this.Chart.AbsHumidityColor;
            Pen.Width = 1 / this.sx;
            Pen.Color = this.Chart.AbsHumidityColor;
            if (this.Chart.ShowAbsHumidity)
            {
                // Ticks just right of MaxT at each whole X from 0 to 35, with a number every 5; y
                // is negated because of the flip.
                for (int i = 0; i <= 35; i++)
                {
                    if (i % 5 == 0)
                    {
                        string text = String.Format("{0:#0}", i);
                        SizeF size = gc.MeasureString(text, AbsFont);
                        Rectangle = new RectangleF(this.MaxT + 0.9F, -i - size.Height / 2, size.Width, size.Height);
                        gc.DrawLine(Pen, this.MaxT + 0.2F, -i, this.MaxT + 0.8F, -i);
                        gc.DrawString(text, AbsFont, Brush, Rectangle, ctrs);
                    }
                    else
                    {
                        gc.DrawLine(Pen, this.MaxT + 0.2F, -i, this.MaxT + 0.5F, -i);
                    }
                }
            }
           
            gc.ScaleTransform(1, 1);
            Brush.Color = this.Chart.TemperatureColor;
            Pen.Width = 1 / this.sx;
            Pen.Color = this.Chart.TemperatureColor;
            if (this.Chart.ShowTemperature)
            {
                // Bottom ticks at each whole degree from MinT to MaxT; i % 5 == 0 picks multiples
                // of 5 °C because T[i] = i - 20. With y flipped, positive y here lies below X = 0,
                // and negative labels start 0.2 units further right than positive ones.
                for (int i = IndexT(MinT); i < IndexT(MaxT)+1; i++)
                {
                    if (i % 5 == 0)
                    {
                        if (T[i] < 0)
                        {
                            Rectangle = new RectangleF(T[i] - 2.6F, 1 / sy + 0.55F, 6, AbsFont.Height);
                        }
                        else
                        {
                            Rectangle = new RectangleF(T[i] - 2.8F, 1 / sy + 0.55F, 6, AbsFont.Height);
                        }
                        
                        gc.DrawLine(Pen, this.T[i], 0.2F, this.T[i], 0.7F);
                        gc.DrawString(String.Format("{0:#0}°C", this.T[i]), AbsFont, Brush, Rectangle, ctrs);
                    }
                    else
                    {
                        gc.DrawLine(Pen, this.T[i], 0.2F, this.T[i], 0.4F);
                    }
                }
            }

            // Drawn only on screen paints, after a right click has hit an occupied slot.
            if (selectedpoint && m_tooltipindex != -1)
            {
                ctrs.Alignment = StringAlignment.Near;
       
                Font ToolFont = new Font("Arial", 0.65F, FontStyle.Bold);
                Pen.Color = Color.Black;
                SolidBrush br = new SolidBrush(TransfColors[m_tooltipindex]);
                RectangleF ToolRect;
                RectangleF ToolHeaderRect;
                // The 10 × 6.5 box goes right of the point unless it would reach MaxT, then left.
                // Example: T = 38 with MaxT = 45 gives 38 + 11 = 49, so the box spans 27 to 37.
                if (CurrentTs[m_tooltipindex] + 1 + 10 < MaxT)
                {
                    ToolRect = new RectangleF(CurrentTs[m_tooltipindex] + 1, -CurrentXs[m_tooltipindex] - 2.5F, 10F, 6.5F);
                    ToolHeaderRect = new RectangleF(CurrentTs[m_tooltipindex] + 1, -CurrentXs[m_tooltipindex] - 2.5F, 10F, 1.2F);
                }
                else
                {
                    ToolRect = new RectangleF(CurrentTs[m_tooltipindex] - 1 - 10, -CurrentXs[m_tooltipindex] - 2.5F, 10F, 6.5F);
                    ToolHeaderRect = new RectangleF(CurrentTs[m_tooltipindex] - 1 - 10, -CurrentXs[m_tooltipindex] - 2.5F, 10F, 1.2F);
                }

                gc.FillRectangle(Brushes.LightYellow, ToolRect.Left, ToolRect.Top, ToolRect.Width, ToolRect.Height);
                gc.DrawRectangle(Pen, ToolRect.Left, ToolRect.Top, ToolRect.Width, ToolRect.Height);

                gc.FillRectangle(Brushes.Blue, ToolHeaderRect.Left, ToolHeaderRect.Top, ToolHeaderRect.Width, ToolHeaderRect.Height);
                gc.DrawRectangle(Pen, ToolHeaderRect.Left, ToolHeaderRect.Top, ToolHeaderRect.Width, ToolHeaderRect.Height);

                br.Color = Color.White;

                ctrs.Trimming = StringTrimming.EllipsisCharacter;
                ctrs.LineAlignment = StringAlignment.Center;
                gc.DrawString(((AirPoint)this.Chart.AirPoints[m_tooltipindex]).CleanDescription(), ToolFont, br, ToolHeaderRect, ctrs);
                ctrs.LineAlignment = StringAlignment.Near;
                // Labels go in a bold column at left + 0.2 and values in a regular column at left
                // + 2.1, one unit apart per line, below the 1.2-unit header.
                gc.DrawString(String.Format("T:", CurrentTs[m_tooltipindex]), ToolFont, Brushes.Black, ToolRect.Left + 0.2F, ToolRect.Top + 1.2F, ctrs);
                gc.DrawString(String.Format("X:", CurrentXs[m_tooltipindex]), ToolFont, Brushes.Black, ToolRect.Left + 0.2F, ToolRect.Top + 2.2F, ctrs);
                gc.DrawString(String.Format(App.String("RH")+":", CurrentURs[m_tooltipindex]), ToolFont, Brushes.Black, ToolRect.Left + 0.2F, ToolRect.Top + 3.2F, ctrs);
                gc.DrawString(String.Format("H:", CurrentHs[m_tooltipindex]), ToolFont, Brushes.Black, ToolRect.Left + 0.2F, ToolRect.Top + 4.2F, ctrs);
                gc.DrawString(String.Format("v:", CurrentHs[m_tooltipindex]), ToolFont, Brushes.Black, ToolRect.Left + 0.2F, ToolRect.Top + 5.2F, ctrs);

                ToolFont.Dispose();

                ToolFont = new Font("Arial", 0.65F, FontStyle.Regular);

                gc.DrawString(String.Format("{0:#0.0} °C", CurrentTs[m_tooltipindex]), ToolFont, Brushes.Black, ToolRect.Left + 2.1F, ToolRect.Top + 1.2F, ctrs);
                gc.DrawString(String.Format("{0:#0.00} g/kg", CurrentXs[m_tooltipindex]), ToolFont, Brushes.Black, ToolRect.Left + 2.1F, ToolRect.Top + 2.2F, ctrs);
                gc.DrawString(String.Format("{0:#0.0} %", CurrentURs[m_tooltipindex]), ToolFont, Brushes.Black, ToolRect.Left + 2.1F, ToolRect.Top + 3.2F, ctrs);
                gc.DrawString(String.Format("{0:#0.00} kJ/kg", CurrentHs[m_tooltipindex]), ToolFont, Brushes.Black, ToolRect.Left + 2.1F, ToolRect.Top + 4.2F, ctrs);
                // The v line is computed on the spot from the slot's T and UR rather than stored.
                gc.DrawString(String.Format("{0:#0.000} mc/kg", v(CurrentTs[m_tooltipindex], CurrentURs[m_tooltipindex])), ToolFont, Brushes.Black, ToolRect.Left + 2.1F, ToolRect.Top + 5.2F, ctrs);

                ctrs.Alignment = StringAlignment.Center;
                ToolFont.Dispose();
                br.Dispose();
            }
            // Back to pixel coordinates for the axis titles, so their font size is scaled by sy to
            // match the chart.
            gc.ResetTransform();
            AbsFont.Dispose();
            AbsFont = new Font("Arial", 0.8F * sy);
            if (this.Chart.ShowTemperature)
            {
                Rectangle = new RectangleF(offsetX, h + offsetY - 2 - 1.3F * sy, w, 1.3F * sy);
                Brush.Color = this.Chart.TemperatureColor;
                gc.DrawString(App.String("TEMPERATURE"), AbsFont, Brush, Rectangle, ctrs);
            }
            // Translating to the bottom and rotating -90° makes the rectangle's x run up the
            // control and its y run right, placing the X title vertically near the right edge,
            // reading bottom to top.
            gc.TranslateTransform(0, h);
            gc.RotateTransform(-90);
            
            if (this.Chart.ShowAbsHumidity)
            {
                Rectangle = new RectangleF(offsetX, w + offsetY + -2.6F * sx, h,20 +  1.3F * sx);
                Brush.Color = this.Chart.AbsHumidityColor;
                gc.DrawString(App.String("X"), AbsFont, Brush, Rectangle, ctrs);
            }
            
            gc.ResetTransform();

            Brush.Dispose();
            BackBrush.Dispose();
            AbsFont.Dispose();
            Pen.Dispose();
            ctrs.Dispose();
        }

        /// <summary>
        /// Maps a temperature to its index in T by truncation toward zero: 25.7 gives 45 (T[45] =
        /// 25) and -5.5 gives 15 (T[15] = -5), not 14; only -20..70 give valid indices.
        /// </summary>
        private int IndexT(float T)
        {
            return (int)T + 20;
        }

        #endregion
        /// <summary>
        /// Paints into a new bitmap of the client size on each call, copies it to the screen,
        /// frames it with one black pixel and releases it; blinking and the tooltip are on, the
        /// watermark off.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Bitmap myBitmap;
            Rectangle r = this.ClientRectangle;
            myBitmap = new Bitmap(r.Width, this.ClientRectangle.Height);
            PaintMe(myBitmap, false);
            e.Graphics.DrawImage(myBitmap, 0, 0);
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, myBitmap.Width - 1, myBitmap.Height - 1);
            myBitmap.Dispose();

        }
        /// <summary>
        /// Checks a candidate T, X against the limits and the 100 % curve and, when fillpoints is
        /// true, writes it into the selected slot. It returns false, writing nothing, when X is
        /// outside MinX..MaxX, T outside MinT..MaxT, UR above 100, or H not strictly between MinH
        /// and MaxH.
        /// </summary>
        public bool Fill(float CurrentT, float CurrentX, bool fillpoints)
        {
            float X;
            float CurrentUR;
            float T;
            float H;
            //check for X Max
            if (CurrentX < MinX)
            {
                return false;
            }
            else if (CurrentX > MaxX)
            {
                return false;
            }
            else
            {
                X = CurrentX;
            }
            if (CurrentT < MinT)
            {
                return false;
            }
            else if (CurrentT > MaxT)
            {
                return false;
            }
            else
            {
                T = CurrentT;
            }

            // H and UR come from the unrounded T and X, so the stored H and UR can differ slightly
            // from values recomputed from the rounded T and X stored below.
            H = this.H(T, X) / 1000;
           CurrentUR = this.UR(X, T, this.P);
           if (CurrentUR <= 100 && X >= 0 && H > MinH && H < MaxH)
            {
                if (fillpoints)
                {
                    try
                    {

                        // Each value is rounded by formatting and parsing with the invariant
                        // culture, so the decimal separator is always a point whatever the user's
                        // locale: T = 21.347 becomes 21.3. T and UR keep one decimal, X and H two.
                        SelectedT = Convert.ToSingle(
                            String.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
                            "{0:0.0}", T), System.Globalization.NumberFormatInfo.InvariantInfo);
                        SelectedX = Convert.ToSingle(
                            String.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
                            "{0:0.00}", X), System.Globalization.NumberFormatInfo.InvariantInfo);
                        SelectedH = Convert.ToSingle(
                            String.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
                            "{0:0.00}", H), System.Globalization.NumberFormatInfo.InvariantInfo);

                        SelectedUR = Convert.ToSingle(
                            String.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
                            "{0:0.0}", CurrentUR), System.Globalization.NumberFormatInfo.InvariantInfo);

                  
                    }
                    catch
                    {
                        // If the round trip throws, the unrounded values are stored instead.
                        SelectedT = T;
                        SelectedX = X;
                        SelectedH = H;
                        SelectedUR = CurrentUR;
                    }
                    // Queues a repaint so the moved point shows at once.
                    Invalidate();
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Handles both MouseDown and MouseMove. Every branch inverts PaintMe's transform, T = e.X
        /// / sx + MinT - 1 and X = 37 - e.Y / sy, using the scale from the latest PaintMe call.
        /// Example: with sx = 9.57 and sy = 7.8, pixel (100, 78) gives T ≈ 4.4 and X = 27.
        /// </summary>
        public void Diagram_MouseDown(object sender, MouseEventArgs e)
        {

            //if not pressured then positive x and positive y
            float cursorT;
            float cursorX;
            // No button means a plain move: the tooltip index is cleared and the reading is
            // reported, with Fill called with fillpoints false only as a range check.
            if (e.Button == MouseButtons.None)
            {
                float tx = e.X / sx;
                float ty = e.Y / sy;
                cursorT = tx + MinT - 1;
                cursorX = 37 - ty;
                m_tooltipindex = -1;
                if (MoveMouseOnChart != null)
                {
                    if (Fill(cursorT, cursorX, false))
                    {
                        // H goes out in J/kg here because it is not divided by 1000, unlike the
                        // stored values.
                        MoveMouseOnChart.Invoke(cursorT, cursorX, this.UR(cursorX, cursorT, P), this.H(cursorT, cursorX));
                    }
                    else
                    {
                        MoveMouseOnChart.Invoke(0, 0, 0, 0);
                    }
                }

            }
            // Opens a tooltip on the first occupied slot within 0.35 units of the cursor in both T
            // and X; if none is that close, the index stays -1.
            if (e.Button == MouseButtons.Right)
            {
                float tx = e.X / sx;
                float ty = e.Y / sy;
                cursorT = tx + MinT - 1;
                cursorX = 37 - ty;
                m_tooltipindex = -1;
                for (int i = 0; i < this.CurrentTs.Length; i++)
                {
                    if (CurrentTs[i] != 0 || CurrentXs[i] != 0)
                    {
                        if (System.Math.Abs(cursorT - CurrentTs[i]) < 0.35F && System.Math.Abs(cursorX - CurrentXs[i]) < 0.35F)
                        {
                            m_tooltipindex = i;
                            this.Invalidate();
                            break;
                        }
                    }
                }
               
            }
            // Positions with UR outside 0..100 are ignored. Otherwise the first occupied slot
            // within 0.35 units becomes selected; if none is hit, SelectedPoint keeps its previous
            // value, so the click or drag moves the already selected point to the cursor.
            if (e.Button == MouseButtons.Left)
            {
                if (e != null)
                {
                    float tx = e.X / sx;
                    float ty = e.Y / sy;
                    float ur = this.UR(37 - ty, tx + MinT - 1, this.P);
                    if (ur > 100 || ur < 0)
                    {

                        return;
                    }
                    cursorT = tx + MinT - 1;
                    cursorX = 37 - ty;
                    for (int i = 0; i < this.CurrentTs.Length; i++)
                    {
                        if (CurrentTs[i] != 0 || CurrentXs[i] != 0)
                        {
                            if (System.Math.Abs(cursorT - CurrentTs[i]) < 0.35F && System.Math.Abs(cursorX - CurrentXs[i]) < 0.35F)
                            {
                                SelectedPoint = i;
                                break;
                            }
                        }
                    }
                    // ChangePoint is raised after this Fill whatever Fill returned.
                    if (SelectedPoint != -1)
                    {
                        Fill(cursorT, cursorX, true);
                        if (ChangePoint != null) ChangePoint.Invoke();
                    }
                }
            }
            else
            {
                // Runs for every event other than the left button, including plain moves and right
                // clicks; the cursor becomes a hand within 0.5 units of any slot, and this loop
                // checks every slot.
                Cursor cur = this.Cursor;
                if (e != null)
                {
                    float tx = e.X / sx;
                    float ty = e.Y / sy;
                    float ur = this.UR(37 - ty, tx + MinT - 1, this.P);
                    if (ur > 100 || ur < 0)
                    {
                        return;
                    }
                    cursorT = tx + MinT - 1;
                    cursorX = 37 - ty;
                    for (int i = 0; i < this.CurrentTs.Length; i++)
                    {
                        if (System.Math.Abs(cursorT - CurrentTs[i]) < 0.5F && Math.Abs(cursorX - CurrentXs[i]) < 0.5F)
                        {
                            cur = Cursors.Hand;
                            
                        }
                    }
                 this.Cursor = cur;
                }
            }
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrtoggle = new System.Windows.Forms.Timer(this.components);
            // 
            // tmrtoggle
            // 
            this.tmrtoggle.Interval = 400;
            // 
            // Psycro
            // 
            this.Name = "Psycro";
            this.Size = new System.Drawing.Size(536, 312);
        }
        #endregion



        private void Psycro_Resize(object sender, System.EventArgs e)
        {
            this.Invalidate();
        }
        /// <summary>
        /// Every 400 ms, the interval set in InitializeComponent, flips m_toggle and repaints the
        /// whole control, which makes the selected point blink.
        /// </summary>
        private void tmrtoggle_Tick(object sender, System.EventArgs e)
        {
            m_toggle = !m_toggle;
            this.Invalidate();
        }

        #region ChangePointDelegate
        public delegate void ChangePointDelegate();

        #endregion
        #region MoveMouseOnChartDelegate
        /// <summary>
        /// Receives t in °C, x in g/kg, ur in % and h in J/kg from the mouse handler, or four zeros
        /// outside the accepted range.
        /// </summary>
        public delegate void MoveMouseOnChartDelegate(float t, float x,float ur,float h);

        #endregion
        #region DoubleClickPointDelegate
        public delegate void DoubleClickPointDelegate();

        #endregion
        private System.Windows.Forms.Timer tmrtoggle;
        /// <summary>
        /// Slot shown in the tooltip, -1 for none; set by a right click on a point and cleared by
        /// plain moves and by right clicks.
        /// </summary>
        private int m_tooltipindex = -1;
        /// <summary>
        /// Pixels per °C and per g/kg from the latest PaintMe call; the mouse handler divides by
        /// them, so they are 0 until the first paint.
        /// </summary>
        private float sx, sy;
        /// <summary>
        /// Last value given to Altitude; the formulas read P, not this field.
        /// </summary>
        private float m_altitude = 0;


	}
    

}
