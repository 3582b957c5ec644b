/*
 * Static GDI+ helpers that trace a GraphicsPath inside a caller's rectangle, fill it with a solid
 * or diagonal gradient brush and outline it with a pen. DrawArrow builds a downward-pointing
 * triangle centered across the rectangle's width, and DrawRoundedButton builds a rectangle with
 * optional rounded corners. No state is kept between calls. Each method ends by setting the
 * Graphics SmoothingMode to Default rather than restoring the caller's earlier setting.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RalroVio.Controls
{
	/// <summary>
	/// Drawing helpers.
	/// </summary>
	public class DrawUtility
	{
		public DrawUtility()
		{
		}


		public static void DrawArrow(Graphics gc, Rectangle rect, Color startColor, Color endColor)
		{
			GraphicsPath path = new GraphicsPath();

			// Size depends only on rect.Width. For a width of 20, 20 / 6 * 3 = 9 (integer division
			// first), 9 is already odd, height is (int)(9 * 0.86) = 7, halfWidth is 5, baseLeft is
			// (20 - 9) / 2 = 5 and baseTop is 7.
			int arrowWidth = rect.Width / 6 * 3;
			if ((arrowWidth % 2) == 0) arrowWidth++;
			int arrowHeight = (int)(arrowWidth * 0.86f);
			int halfWidth = 1 + (arrowWidth - 1)/2;

			int baseLeft = (rect.Width - arrowWidth)/2;
			int baseTop = baseLeft + 2;

			// The base edge runs left to right at baseTop, then the path goes down to the apex at
			// baseTop + arrowHeight and back, so the tip points down.
			path.AddLine(rect.Left + baseLeft, rect.Top + baseTop, rect.Left + baseLeft + arrowWidth, rect.Top + baseTop);
			path.AddLine(rect.Left + baseLeft + arrowWidth, rect.Top + baseTop, rect.Left + baseLeft + halfWidth, rect.Top + baseTop + arrowHeight);
			path.AddLine(rect.Left + baseLeft + halfWidth, rect.Top + baseTop + arrowHeight, rect.Left + baseLeft, rect.Top + baseTop);
		
			gc.SmoothingMode = SmoothingMode.AntiAlias;
			if (startColor == endColor)
			{
				using (SolidBrush brush = new SolidBrush(startColor))
				{
					gc.FillPath(brush, path);
					using (Pen pen = new Pen(startColor))
					{
						gc.DrawPath(pen, path);
					}
				}
			}
			else
			{
				// The gradient spans the whole rect, not just the triangle, and the outline stays
				// startColor.
				using (LinearGradientBrush brush = new LinearGradientBrush(rect, startColor, endColor, LinearGradientMode.BackwardDiagonal))
				{
					gc.FillPath(brush, path);
					using (Pen pen = new Pen(startColor))
					{
						gc.DrawPath(pen, path);
					}
				}
			}
			gc.SmoothingMode = SmoothingMode.Default;
			path.Dispose();
		}


		public static void DrawRoundedButton(Graphics gc, Rectangle rect, int radius, Color startColor, Color endColor, Color borderColor)
		{
			GraphicsPath path = new GraphicsPath();

			// Each corner is an arc of diameter radius * 2 joined by straight edges, traced
			// clockwise from the top-left; a radius of 0 gives a plain rectangle.
			if (radius != 0)
			{
				path.AddLine(rect.Left + radius, rect.Top, rect.Right - radius, rect.Top);
				path.AddArc(rect.Right - radius * 2, rect.Top, radius * 2, radius * 2, 270, 90);
				path.AddLine(rect.Right, rect.Top + radius, rect.Right, rect.Bottom - radius - 1);
				path.AddArc(rect.Right - radius * 2, rect.Bottom - radius * 2, radius * 2, radius * 2, 0, 90);
				path.AddLine(rect.Right - radius, rect.Bottom, rect.Left + radius, rect.Bottom);
				path.AddArc(rect.Left, rect.Bottom - radius * 2, radius * 2, radius * 2, 90, 90);
				path.AddLine(rect.Left, rect.Bottom - radius, rect.Left, rect.Top + radius);
				path.AddArc(rect.Left, rect.Top, radius * 2, radius * 2, 180, 90);
			}
			else
				path.AddRectangle(rect);
			using (LinearGradientBrush brush = new LinearGradientBrush(rect, startColor, endColor, LinearGradientMode.BackwardDiagonal))
			{
				gc.FillPath(brush, path);
				// Passing Color.Transparent skips the outline and leaves only the gradient fill.
				if (borderColor != Color.Transparent)
				{
					using (Pen pen = new Pen(borderColor))
					{
						gc.DrawPath(pen, path);
					}
				}
			}

			gc.SmoothingMode = SmoothingMode.Default;
			path.Dispose();
		}
	}
}
