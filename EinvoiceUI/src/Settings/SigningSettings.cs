/*
 * Holds the signing options that are stored with the application settings through XmlSerializer.
 * Each simple value is marked XmlAttribute and is written as an attribute. SignaturePosition has
 * no such mark and is written as a child element. UIUtil reads PdfFilePath, SignedFilePrefix and
 * SignedFileSuffix from here.
 */
using System.Xml.Serialization;
using Einvoice.Util;
using EinvoiceUI.WpfInterface;

namespace EinvoiceUI.Settings {
  public sealed class SigningSettings {
    [XmlAttribute]
    public string PdfFilePath { get; set; }

    [XmlAttribute]
    public bool ShowSignature { get; set; }

    [XmlAttribute]
    public string SignatureFilePath { get; set; }

    [XmlAttribute]
    public double SignatureScale { get; set; }

    public Point<double> SignaturePosition { get; set; }

    [XmlAttribute]
    public int SigningReasonIndex { get; set; }

    [XmlAttribute]
    public int SigningLocationIndex { get; set; }

    [XmlAttribute]
    public string SignCertificateHash { get; set; }

    [XmlAttribute]
    public string SignedFilePrefix { get; set; }

    [XmlAttribute]
    public string SignedFileSuffix { get; set; }

    [XmlAttribute]
    public bool OnLastPage { get; set; } 

  }
}
