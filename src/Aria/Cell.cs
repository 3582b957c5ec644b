/*
 * Describes one rectangular grid cell by its position and integer height and width, fixed at
 * construction, plus a public actor list that callers fill and empty directly.
 */
#region Using directives

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace Aria
{
    /// <summary>
    /// Represents a grid cell.
    /// </summary>

    class Cell
    {

        private int height;
        private int width;
        private Vector2 position;

        public List<Actor> actors;

        public int Height { get { return height; } }
        public int Width { get { return width; } }

        public Vector2 Position { get { return position; } }

        public Cell(Vector2 position, int height, int width)
        {
            this.position = position;
            this.height = height;
            this.width = width;

            // Created empty here so the list is never null, even for a cell that no actor has
            // entered.
            actors = new List<Actor>(); 

        }
    }
}
