using System;
using System.Xml.Serialization;

namespace Einvoice.Util
{
    /// <summary>Represents position of box.</summary>
    /// <typeparam name="T">Type of the position informations for example integer or double</typeparam>
    public struct Rect<T>
    {
        /// <summary>Gets or sets left position of box</summary>
        [XmlAttribute]
        public T Left;

        /// <summary>Gets or sets top position of box</summary>
        [XmlAttribute]
        public T Top;

        /// <summary>Gets or sets right position of box</summary>
        [XmlAttribute]
        public T Right;

        /// <summary>Gets or sets bottom position of box</summary>
        [XmlAttribute]
        public T Bottom;

        /// <summary>Initializes a new instance of the Rect&lt;T&gt; struct.</summary>
        /// <param name="left">The left side point of the rectangle</param>
        /// <param name="top">The top side point of the rectangle</param>
        /// <param name="right">The right side point of the rectangle</param>
        /// <param name="bottom">The bottom side point of the rectangle</param>
        public Rect(T left, T top, T right, T bottom)
        {
            // Argument order is left, top, right, bottom, which differs from iTextSharp's left,
            // bottom, right, top order.
            this.Left = left;
            // Top is not checked against Bottom, so any pair of values is accepted.
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
    }
}
