using Einvoice.Util;

namespace EinvoiceUI.ConsoleInterface
{
    /// <summary>
    /// Holder for data parsed from command line arguments.
    /// </summary>
    internal sealed class CommandLineParams
    {
        /// <summary>
        /// True iff some Help switch was specified.
        /// </summary>
        public bool HelpSwitchSpecified
        {
            // False by default, so a help switch that was not given reads as false.
            get;
            set;
        }

        /// <summary>
        /// True iff Lang switch was specified.
        /// </summary>
        public bool LangSwitchSpecified
        {
            // Same default as the help flag: false unless the Lang switch was seen.
            get;
            set;
        }

        /// <summary>
        /// Data for sign this document.
        /// </summary>
        public string CertName
        {
            // Null until set; the other signing values likewise default to null, 0 or 0.0 when
            // their options are absent.
            get;
            set;
        }

        /// <summary>
        /// Data for sign this document.
        /// </summary>
        public string ReasonText
        {
            get;
            set;
        }

        /// <summary>
        /// Data for sign this document.
        /// </summary>
        public string LocationText
        {
            get;
            set;
        }

        /// <summary>
        /// Data for sign this document.
        /// </summary>
        public int SignaturePage
        {
            // Zero until set; no range check happens here.
            get;
            set;
        }

        /// <summary>
        /// Data for sign this document.
        /// </summary>
        public double SignatureScale
        {
            get;
            set;
        }

        /// <summary>
        /// Data for sign this document.
        /// </summary>
        public Point<double> SignaturePosition
        {
            get;
            set;
        }

        /// <summary>
        /// Data for sign this document.
        /// </summary>
        public string SignatureFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Data for sign this document.
        /// </summary>
        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// True iff Sign switch was specified.
        /// </summary>
        public bool SignSwitchSpecified
        {
            get;
            set;
        }

        /// <summary>
        /// Path of document to sign.
        /// </summary>
        public string DocumentFilePath
        {
            // Null until set; whether the Sign switch was given is tracked separately from this
            // path.
            get;
            set;
        }
    }
}
