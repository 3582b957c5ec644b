/*
 * Holds display settings for a line: its description text with visibility and placement, line
 * thickness, an optional arrow at the start or end, and colors. Fields carry BinSerializable
 * indices 0 to 6, following the same layout pattern as AirPoint.
 */
using System;
using System.Drawing;

namespace AirCalc
{
    [FileVersion("SYS_V01")]
    public class AirTrans
    {

        [BinSerializable(0)]
        public String Description;
        [BinSerializable(1)]
        public bool ShowDescription;
        [BinSerializable(2)]
        public Positions DescritpionPosition;
        [BinSerializable(3)]
        public Sizes LineSize;
        [BinSerializable(4)]
        public Arrows LineArrow;
        [BinSerializable(5)]
        public Color DescriptionColor;
        [BinSerializable(6)]
        public Color TransColor;

        


        public enum Positions
        {
            UP,
            DOWN,
            LEFT,
            RIGHT,
        }
        public enum Arrows
        {
            NONE,
            START,
            END,
        }
        public enum Sizes
        {
            SMALL,
            MEDIUM,
            LARGE
        }

        /// <summary>
        /// TransColor is not set here, so a new instance keeps the default Color value.
        /// </summary>
        public AirTrans()
        {
            LineSize = Sizes.MEDIUM;
            Description = "";
            ShowDescription =  true;
            DescritpionPosition = Positions.DOWN;
            DescriptionColor = Color.Black;
            LineArrow = Arrows.NONE;
        }
        /// <summary>
        /// Flattens the description the same way AirPoint does: the first CR or LF becomes one
        /// space and later ones vanish, so "X\nY\r\nZ" gives "X YZ".
        /// </summary>
        public String CleanDescription()
        {
            bool HasReturn = false;
            String ret = "";
            for (int i = 0; i < Description.Length; i++)
            {
                if (Description[i] != '\r' && Description[i] != '\n')
                    ret += Description[i];
                else
                {
                    if (!HasReturn)
                    {
                        HasReturn = true;
                        ret += " ";
                    }
                }
            }
            return ret;
        }
               
    }


}
