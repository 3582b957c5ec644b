/*
 * Holds how one point mark is displayed: its description text, whether and where that text
 * appears, the mark's shape and size, and the colors of the text and the mark. Seven public fields
 * carry BinSerializable indices 0 to 6. The constructor supplies defaults, and CleanDescription
 * gives a one-line form of the description.
 */
using System;
using System.Drawing;

namespace AirCalc
{
    [FileVersion("SYS_V01")]
    public class AirPoint
    {
        [BinSerializable(0)]
        public String Description;
        [BinSerializable(1)]
        public bool ShowDescription;
        [BinSerializable(2)]
        public Positions DescritpionPosition;
        [BinSerializable(3)]
        public Shapes MarkShape;
        [BinSerializable(4)]
        public Sizes MarkSize;
        [BinSerializable(5)]
        public Color DescriptionColor;
        [BinSerializable(6)]
        public Color PointColor;

        /// <summary>
        /// Copies every character except CR and LF. Only the first line-break character becomes a
        /// space and all later ones are dropped, so "A\r\nB\nC" yields "A BC". Throws if
        /// Description is null.
        /// </summary>
        public String CleanDescription()
        {            
            bool HasReturn = false;
            String ret = "";
            for (int i = 0; i < Description.Length; i++)
            {
                if(Description[i]!='\r' && Description[i] != '\n')
                    ret+= Description[i];
                else
                {
                    if (!HasReturn )
                    {
                        HasReturn = true;
                        ret += " ";
                    }
                }
            }
            return ret;
        }

        public enum Positions
        {
            UP,
            DOWN,
            LEFT,
            RIGHT,
        }
        public enum Shapes
        {
            CIRCLE,
            SQUARE,
            TRIANGLE,
            CROSS,
            DIAMOND,
        }
        public enum Sizes
        {
            SMALL,
            MEDIUM,
            LARGE
        }
        
        public AirPoint()
        {
            Description = "";
            ShowDescription = true;
            DescritpionPosition = Positions.DOWN;
            DescriptionColor =  Color.Black ;
            PointColor = Color.Blue;
            MarkShape = Shapes.CIRCLE;
            MarkSize = Sizes.MEDIUM;
        }



    }
}
