using System.Collections.ObjectModel;
using Einvoice.Util;

namespace Einvoice.Pdf
{
    /// <summary>Structure for exporting basic document information from PDF libraery client to another code.</summary>
    public sealed class DocInfo<T>
    {
        /// <summary>Gets total page count of PDF docuemnt</summary>
        public int PageCount { get; internal set; }

        /// <summary>Gets size of each page of PDF docuemnt</summary>
        public ReadOnlyCollection<Size<T>> PageSizes { get; internal set; }
    }
}
