using System;
using System.Xml.Serialization;

namespace Einvoice.Util
{
    /// <summary>Represents position of object.</summary>
    /// <typeparam name="T">Type of the position informations for example integer or double</typeparam>
    public struct Point<T>
    {
        /// <summary>Gets or sets left position of object</summary>
        [XmlAttribute]
        public T Left;

        /// <summary>Gets or sets top position of object</summary>
        [XmlAttribute]
        public T Top;

        /// <summary>Initializes a new instance of the Point&lt;T&gt; struct.</summary>
        /// <param name="left">The left position of the object</param>
        /// <param name="top">The top position of the object</param>
        public Point(T left, T top)
        {
            this.Left = left;
            this.Top = top;
        }
    }
}
