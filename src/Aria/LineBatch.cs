/*
 * Queues line and triangle vertices in two lists between Begin and End, then submits each list as
 * one draw call. The BasicEffect has identity world and view, so the matrix given to SetProjection
 * alone maps coordinates. Only Begin clears the lists, so it must come before each frame's
 * drawing. End sets non-premultiplied blending, no depth test and no culling, and draws triangles
 * before lines so outlines land on top of fills.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aria
{
    /// <summary>
    /// Collects coloured lines and filled polygons between Begin and End and draws them in one
    /// go with the projection given (world units in, screen out). Colours are not
    /// premultiplied: alpha fades a line.
    /// </summary>
    class LineBatch : IDisposable
    {
        readonly GraphicsDevice graphicsDevice;
        readonly BasicEffect effect;
        readonly List<VertexPositionColor> lines = new List<VertexPositionColor>();
        readonly List<VertexPositionColor> triangles = new List<VertexPositionColor>();

        public LineBatch(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
            effect = new BasicEffect(graphicsDevice);
            // Without vertex colours the effect would ignore the colour stored in each vertex.
            effect.VertexColorEnabled = true;
            effect.World = Matrix.Identity;
            effect.View = Matrix.Identity;
        }

        public void SetProjection(Matrix projection)
        {
            effect.Projection = projection;
        }

        public void Begin()
        {
            lines.Clear();
            triangles.Clear();
        }

        public void DrawLine(Vector2 start, Vector2 end, Color color)
        {
            lines.Add(new VertexPositionColor(new Vector3(start, 0), color));
            lines.Add(new VertexPositionColor(new Vector3(end, 0), color));
        }

        public void DrawPolygon(VectorPolygon polygon, Color color)
        {
            DrawPolygon(polygon, color, false);
        }

        /// <summary>Outline, or with filled set a fan of triangles from the first point.</summary>
        public void DrawPolygon(VectorPolygon polygon, Color color, bool filled)
        {
            // TransformedPoints reflects the polygon's last Transform call, so callers transform
            // before drawing, as PowerUp does with its inner circle.
            Vector2[] points = polygon.TransformedPoints;
            for (int i = 0; i < points.Length; i++)
            {
                // Each point from the third on closes a triangle with the first and previous
                // points. A square a, b, c, d gives a-b-c and a-c-d, which fills convex shapes
                // correctly.
                if (filled && i >= 2)
                {
                    triangles.Add(new VertexPositionColor(new Vector3(points[0], 0), color));
                    triangles.Add(new VertexPositionColor(new Vector3(points[i - 1], 0), color));
                    triangles.Add(new VertexPositionColor(new Vector3(points[i], 0), color));
                }
                // The modulo joins the last point back to the first, closing the outline.
                DrawLine(points[i], points[(i + 1) % points.Length], color);
            }
        }

        public void End()
        {
            graphicsDevice.BlendState = BlendState.NonPremultiplied;
            graphicsDevice.DepthStencilState = DepthStencilState.None;
            // Culling is off so fan triangles draw whatever their winding.
            graphicsDevice.RasterizerState = RasterizerState.CullNone;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                if (triangles.Count > 0)
                    graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, triangles.ToArray(), 0, triangles.Count / 3);
                if (lines.Count > 0)
                    graphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, lines.ToArray(), 0, lines.Count / 2);
            }
        }

        public void Dispose()
        {
            effect.Dispose();
        }
    }
}
