using System;
using Einvoice.Pdf;
using Einvoice.Util;
using EinvoiceUI.Concepts;
using iTextSharp.text.pdf;

namespace EinvoiceUI
{
  /// <summary>
  /// Loads the signature image and the PDF document and signs it with PdfService, asking its view
  /// for passwords and reporting each result to it.
  /// </summary>
  internal sealed class SignerController : ISignerController {
    readonly ISignerView view;
    string documentFilePath;
    string signatureFilePath;

    public SignerController(ISignerView signerView) {
      view = signerView;
    }

    public string PasswordToView { get; private set; }

    /// <summary>Gets page count and page sizes of the loaded document.</summary>
    public DocInfo<double> DocInfo { get; private set; }

    /// <summary>Gets size of the loaded signature image in pixels.</summary>
    public Size<double> SignatureSize { get; private set; }

    public void LoadSignature(string filePath) {
      try {
        using (var image = System.Drawing.Image.FromFile(filePath)) {
          SignatureSize = new Size<double>(image.Width, image.Height);
        }
        signatureFilePath = filePath;
      } catch (Exception exception) {
        view.SignatureLoadFailed(exception);
        return;
      }
      view.SignatureLoaded();
    }

    /// <summary>
    /// A password error asks the view until it gives up with null; the same wrong password given
    /// again counts as a failure to load.
    /// </summary>
    public void LoadDocument(string filePath) {
      string password = null;
      while (true) {
        try {
          DocInfo = PdfService.GetDocInfo(filePath, password);
          break;
        } catch (BadPasswordException exception) {
          var answer = view.DocumentPasswordToOpenNeeded();
          if (answer == null) return;
          if (answer == password) {
            view.DocumentLoadFailed(exception);
            return;
          }
          password = answer;
        } catch (Exception exception) {
          view.DocumentLoadFailed(exception);
          return;
        }
      }
      documentFilePath = filePath;
      PasswordToView = password;
      view.DocumentLoaded();
    }

    /// <summary>
    /// Signs on the view's page (the last one when a batch view asks for it). Signing needs the
    /// owner password: when the password the document was opened with is not enough, the view is
    /// asked as in LoadDocument.
    /// </summary>
    public void SignDocument(string signedFilePath) {
      var certificate = view.Certificate;
      if (certificate == null) return;

      var batchView = view as IBatchSignerView;
      var page = batchView != null && batchView.ShowSignatureOnLastPage ? DocInfo.PageCount : view.CurrentPageNumber;
      page = Util.GetValueInRange(page, 1, DocInfo.PageCount);
      var signInfo = new SignInfo {
        PageToSign = page,
        Reason = view.Reason,
        Location = view.Location,
        PositionOnPage = new Rect<double>(0, 0, 0, 0)
      };
      if (view.ShowSignature) {
        signInfo.SignatureImageFilePath = signatureFilePath;
        signInfo.PositionOnPage = GetPositionOnPage(DocInfo.PageSizes[page - 1]);
      }

      var password = PasswordToView;
      while (true) {
        try {
          PdfService.Sign(documentFilePath, signedFilePath, password, certificate, signInfo);
          break;
        } catch (BadPasswordException exception) {
          var answer = view.DocumentPasswordToEditNeeded();
          if (answer == null) return;
          if (answer == password) {
            view.DocumentSignFailed(exception);
            return;
          }
          password = answer;
        } catch (Exception exception) {
          view.DocumentSignFailed(exception);
          return;
        }
      }
      view.DocumentSigned();
    }

    /// <summary>
    /// The signature rectangle that the preview shows, on the page itself: CalcViewSize measures
    /// from the top of the page, PDF from its bottom, so Top is the larger value.
    /// </summary>
    Rect<double> GetPositionOnPage(Size<double> pageSize) {
      Rect<double> rect;
      Size<double> pageViewSize;
      UIUtil.CalcViewSize(view.SignatureScale, view.SignaturePosition, pageSize, SignatureSize, pageSize, out rect, out pageViewSize);
      return new Rect<double>(rect.Left, pageSize.Height - rect.Top, rect.Right, pageSize.Height - rect.Bottom);
    }
  }
}
