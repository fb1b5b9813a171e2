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

    public void LoadDocument(string filePath) {
      string password = null;
      if (!withPassword(ref password, p => DocInfo = PdfService.GetDocInfo(filePath, p), view.DocumentPasswordToOpenNeeded, view.DocumentLoadFailed)) return;
      documentFilePath = filePath;
      PasswordToView = password;
      view.DocumentLoaded();
    }

    /// <summary>
    /// Signs on the view's page (the last one when a batch view asks for it). Signing needs the
    /// owner password: when the password the document was opened with is not enough, the view is
    /// asked for another.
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
      if (view.ShowSignature && signatureFilePath != null) {
        signInfo.SignatureImageFilePath = signatureFilePath;
        signInfo.PositionOnPage = GetPositionOnPage(DocInfo.PageSizes[page - 1]);
      }

      var password = PasswordToView;
      if (!withPassword(ref password, p => PdfService.Sign(documentFilePath, signedFilePath, p, certificate, signInfo), view.DocumentPasswordToEditNeeded, view.DocumentSignFailed)) return;
      view.DocumentSigned();
    }

    /// <summary>
    /// Runs the step with the password; a password error asks the view until it gives up with null,
    /// and the same wrong password given again counts as a failure. False when the step did not run.
    /// </summary>
    static bool withPassword(ref string password, Action<string> step, Func<string> askPassword, Action<Exception> failed) {
      while (true) {
        try {
          step(password);
          return true;
        } catch (BadPasswordException exception) {
          var answer = askPassword();
          if (answer == null) return false;
          if (answer == password) {
            failed(exception);
            return false;
          }
          password = answer;
        } catch (Exception exception) {
          failed(exception);
          return false;
        }
      }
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
