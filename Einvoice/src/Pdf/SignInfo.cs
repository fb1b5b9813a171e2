using System;
using Einvoice.Util;
using iTextSharp.text;

namespace Einvoice.Pdf
{
    /// <summary>Digital signature information</summary>
    public sealed class SignInfo
    {
        /// <summary>Gets or sets reason for signing</summary>
        public string Reason { get; set; }

        /// <summary>Gets or sets location of signing act</summary>
        public string Location { get; set; }

        /// <summary>Gets or sets position on page</summary>
        public Rect<double> PositionOnPage { get; set; }

        /// <summary>Gets or sets number of page for signing - counted from 1</summary>
        public int PageToSign { get; set; }

        /// <summary>Gets or sets file path of signature picture (*.bmp, *.gif, *.jpeg, *.png...)</summary>
        public string SignatureImageFilePath { get; set; }

        /// <summary>
        /// Rect stores Top before Bottom, but iTextSharp's Rectangle takes (llx, lly, urx, ury), so
        /// bottom is passed second and top fourth; swapping them would flip the box.
        /// </summary>
        internal Rectangle PositionOnPageAsITextRect()
        {
            var left = Convert.ToSingle(this.PositionOnPage.Left);
            var top = Convert.ToSingle(this.PositionOnPage.Top);
            var right = Convert.ToSingle(this.PositionOnPage.Right);
            var bottom = Convert.ToSingle(this.PositionOnPage.Bottom);

            // In PDF user space the y axis grows upward, so Top is expected to be the larger y
            // value.
            return new Rectangle(left, bottom, right, top);
        }
    }
}
