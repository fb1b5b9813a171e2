/*
 * Holds the application's persistent settings and maps them to an XML file through the Util
 * serialization helpers. Scalar values marked XmlAttribute become attributes, and list entries
 * become elements named Reason or Location. CreateDefault builds a complete starting
 * configuration, and GetDefaultSigningSettings supplies its signing part.
 */
using Einvoice.Util;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EinvoiceUI.Settings {
    public sealed class EinvoiceSettings {
        public SigningSettings Signing { get; set; }

        /// <summary>
        /// Each list entry is written as its own Reason element inside the list element.
        /// </summary>
        [XmlArrayItem( "Reason" )]
        public List<string> SigningReasons { get; set; }

        [XmlArrayItem( "Location" )]
        public List<string> SigningLocations { get; set; }

        [XmlAttribute]
        public int RenderQuality { get; set; }

        [XmlAttribute]
        public string Language { get; set; }

        [XmlAttribute]
        public string AutoSetLanguageAtNextStartupTo { get; set; }

        [XmlAttribute]
        public string ActivationServerUrl { get; set; }

        public WindowSettings Window { get; set; }


        /// <summary>
        /// Save and Load are symmetric, so a saved file round-trips through the same XML mapping.
        /// </summary>
        internal void Save( string filePath ) {
            Util.SerializeToXmlFile( this, filePath );
        }


        internal static EinvoiceSettings Load( string filePath ) {
            return Util.DeserializeFromXmlFile<EinvoiceSettings>( filePath );
        }


        /// <summary>
        /// Both lists start empty rather than null, so callers can Add, Remove and Contains on them
        /// at once.
        /// </summary>
        internal static EinvoiceSettings CreateDefault() {
            return new EinvoiceSettings {
                Signing = GetDefaultSigningSettings(),
                Window = new WindowSettings { Location = new Rect<int>( 100, 50, 770, 715) },
                SigningLocations = new List<string>(),
                SigningReasons = new List<string>(),
                RenderQuality = 4,
                ActivationServerUrl = SelnoRia.Activation.Properties.Settings.Default.SelnoRia_Activation_WebActivation1_Activation
            };
        }


        /// <summary>
        /// The prefix and suffix are read from resources in whatever culture Properties.Resources
        /// currently uses.
        /// </summary>
        internal static SigningSettings GetDefaultSigningSettings() {
            return new SigningSettings {
                SignatureFilePath = App.GenericSignatureFilePath,
                PdfFilePath=  "",
                ShowSignature = true,
                SignaturePosition = new Point<double>(0.65, 0.75),
                SignatureScale = 0.2,
                SignedFilePrefix = Properties.Resources.SignedFilePrefix,
                SignedFileSuffix = Properties.Resources.SignedFileSuffix,
                OnLastPage = true
            };
        }
    }
}
