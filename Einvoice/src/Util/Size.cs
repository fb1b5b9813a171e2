using System;
using System.Xml.Serialization;

namespace Einvoice.Util
{
    /// <summary>Represents size of object.</summary>
    /// <typeparam name="T">Type of the size informations for example integer or double</typeparam>
    public struct Size<T>
    {
        /// <summary>Gets or sets width of object</summary>
        [XmlAttribute]
        public T Width;

        /// <summary>Gets or sets height of object</summary>
        [XmlAttribute]
        public T Height;

        /// <summary>Initializes a new instance of the Size&lt;T&gt; struct.</summary>
        /// <param name="width">Represents the width of a object.</param>
        /// <param name="height">Represents the height of a object.</param>
        public Size(T width, T height)
        {
            // Plain field holder; generic T lets the same struct carry integer or double sizes.
            this.Width = width;
            this.Height = height;
        }
    }
}
