/*
 * Shared helpers for the WPF front end: the output path of a signed PDF, image loading, and
 * placement of the signature on an on-screen page preview. They also render one PDF page to a PNG
 * temp file, show message boxes captioned with the product name, and let WPF windows own WinForms
 * dialogs. Several helpers read App.Settings directly, so settings must be loaded before they are
 * called. The signed file name uses the signing prefix and suffix, and rendering always uses the
 * configured PdfFilePath and render quality.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Einvoice;
using Einvoice.Util;
using EinvoiceUI.Properties;
using EinvoiceUI.WpfInterface;
using MessageBox = System.Windows.MessageBox;
using Point = Einvoice.Util.Point<double>;
using Rect = Einvoice.Util.Rect<double>;
using Size = Einvoice.Util.Size<double>;
using System.Reflection;

namespace EinvoiceUI
{
  static class UIUtil
  {
    /// <summary>
    /// Example: with an empty prefix and the suffix _signed, C:\Docs\inv.pdf gives
    /// C:\Docs\inv_signed.pdf, in the same folder as the source.
    /// </summary>
    public static string GetSignedPdfFilePath(string filePath) {
      return Path.Combine(UIUtil.GetPdfFolderPath(filePath), UIUtil.BuildPdfFileName(filePath));
    }

    static string GetPdfFolderPath(string filePath) {
      var pdfFolderPath = Path.GetDirectoryName(filePath);
      // Path.GetDirectoryName returns null for a null path or a root such as C:\, which ends here
      // as an exception instead of a bad path.
      if (pdfFolderPath == null)
        throw new InvalidOperationException("App setting PdfFilePath not yet initialized");
      return pdfFolderPath;
    }

    static string BuildPdfFileName(string filePath) {
      var basenameWithoutExt = Path.GetFileNameWithoutExtension(filePath);
      var ext = Path.GetExtension(filePath);
      return App.Settings.Signing.SignedFilePrefix + basenameWithoutExt + App.Settings.Signing.SignedFileSuffix + ext;
    }

    public static BitmapImage LoadBitmapImage(string uri) {
      var bitmap = new BitmapImage();
      bitmap.BeginInit();
      // OnLoad reads the whole image at EndInit, so the source file is not held open after
      // loading.
      bitmap.CacheOption = BitmapCacheOption.OnLoad;
      // new Uri needs an absolute path or URI; a relative string throws.
      bitmap.UriSource = new Uri(uri);
      bitmap.EndInit();
      return bitmap;
    }

    /// <summary>
    /// Fits the page into the view, keeping its aspect ratio, then sizes and places the signature
    /// in view pixels. signPos holds fractions of the page from 0.0 to 1.0. signScale scales the
    /// signature against the page side chosen by comparing aspect ratios. The resulting rectangle
    /// is then shifted, never resized, to stay inside the page.
    /// </summary>
    public static void CalcViewSize(double signScale, Point signPos, Size pageSize, Size signSize, Size viewSize, out Rect signViewRect, out Size pageViewSize) {
      var pageSizeRatio = pageSize.Width/pageSize.Height;
      var viewSizeRatio = viewSize.Width/viewSize.Height;
      // A page relatively wider than the view fills the view width; otherwise it fills the height.
      // Example: a 600x800 page (0.75) in a 300x300 view (1.0) fills the height, giving a 225x300
      // page view.
      var isPageFittedToViewWidth = pageSizeRatio > viewSizeRatio;

      if (isPageFittedToViewWidth) {
        pageViewSize.Width = viewSize.Width;
        pageViewSize.Height = viewSize.Width/pageSizeRatio;
      } else {
        pageViewSize.Width = viewSize.Height*pageSizeRatio;
        pageViewSize.Height = viewSize.Height;
      }

      var signSizeRatio = signSize.Width/signSize.Height;
      var signViewSizeRatio = 0.0d;
      // View pixels per page unit, 225/600 = 0.375 in the example. Both branches give the same
      // factor because the aspect ratio is kept.
      var viewSizeFactor = isPageFittedToViewWidth
                             ? pageViewSize.Height/pageSize.Height
                             : pageViewSize.Width/pageSize.Width;

      // A signature relatively wider than the page is scaled by width, otherwise by height.
      // Example: a 200x100 image (2.0) at scale 0.15 gives 0.375*(0.15*600/200) = 0.16875, so it
      // is 33.75x16.875 view pixels.
      if (signSizeRatio > pageSizeRatio) {
        signViewSizeRatio = viewSizeFactor*(signScale*pageSize.Width/signSize.Width);
      } else {
        signViewSizeRatio = viewSizeFactor*(signScale*pageSize.Height/signSize.Height);
      }
      // Arguments are left, top, right, bottom; at position 0.75, 0.8 the example gives (168.75,
      // 240, 202.5, 256.875).
      signViewRect = new Rect(signPos.Left*pageViewSize.Width,
                                 signPos.Top*pageViewSize.Height,
                                 signPos.Left*pageViewSize.Width + signSize.Width*signViewSizeRatio,
                                 signPos.Top*pageViewSize.Height + signSize.Height*signViewSizeRatio);

      // Largest left and top that keep the whole signature on the page view: 225 - 33.75 = 191.25
      // and 300 - 16.875 = 283.125 in the example. A left position of 0.9 (202.5) is pulled back
      // to 191.25.
      var validatedWidth = pageViewSize.Width - (signViewRect.Right - signViewRect.Left);
      var validatedHeight = pageViewSize.Height - (signViewRect.Bottom - signViewRect.Top);

      var left = signViewRect.Left;
      var top = signViewRect.Top;
      if (signViewRect.Left > validatedWidth) {
        left = validatedWidth;
      }
      if (signViewRect.Top > validatedHeight) {
        top = validatedHeight;
      }
      // The zero checks run last, so a signature larger than the page, whose limit is negative, is
      // pinned to the top-left corner.
      if (signViewRect.Left < 0) {
        left = 0d;
      }
      if (signViewRect.Top < 0) {
        top = 0d;
      }
      // Rebuilt from the clamped corner with the original width and height.
      signViewRect = new Rect(left,
                                 top,
                                 signViewRect.Right - signViewRect.Left + left,
                                 signViewRect.Bottom - signViewRect.Top + top);
    }

    public static void OpenAndSelectFileInExplorer(String filePath) {
      try {
        // /select, opens the containing folder with the file highlighted, and the quotes keep
        // paths with spaces intact. A failure to start is shown in a message box, not rethrown.
        Process.Start("explorer.exe", "/select,\"" + filePath + "\"");
      } catch (Exception exception) {
        ShowErrorMessage(Resources.UnexpectedErrorHasOccurred, exception);
      }
    }
    
    public static bool ShowQuestionMessage(String text, MessageBoxImage image = MessageBoxImage.Question) {
      // True only when Yes is clicked.
      return MessageBoxResult.Yes == MessageBox.Show(text, Util.GetAssemblyProductName(Assembly.GetEntryAssembly()), MessageBoxButton.YesNo, image);
    }

    public static void ShowInfoMessage(String text) {
      MessageBox.Show(text, Util.GetAssemblyProductName(Assembly.GetEntryAssembly()), MessageBoxButton.OK, MessageBoxImage.Asterisk);
    }

    public static void ShowWarningMessage(String text) {
      MessageBox.Show(text, Util.GetAssemblyProductName(Assembly.GetEntryAssembly()), MessageBoxButton.OK, MessageBoxImage.Exclamation);
    }

    public static void ShowErrorMessage(String text) {
      MessageBox.Show(text, Util.GetAssemblyProductName(Assembly.GetEntryAssembly()), MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public static void ShowErrorMessage(String text, Exception exception) {
      // The exception text follows a blank line.
      ShowErrorMessage(text + Environment.NewLine + Environment.NewLine + Util.BuildExceptionText(exception));
    }

    public static void DoEvents() {
      // Runs an empty delegate synchronously at Background priority, so the dispatcher first
      // handles pending higher-priority work such as rendering and input. This lets the UI repaint
      // before a long blocking call.
      System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
    }

    /// <summary>
    /// Renders only page pageNumber of the configured PdfFilePath, not of a given path, as a 24-bit
    /// PNG at 96 dpi fitted to width x height. The output goes to a new temp file whose path is
    /// returned, and nothing here deletes it. password is handed to the renderer for protected
    /// PDFs.
    /// </summary>
    public static string RenderToFile(int pageNumber, int width, int height, string password) {
      var tempFile = Path.GetTempFileName();

      var renderer = new PdfGsConvert {
        RenderingThreads = 2,
        TextAlphaBit = App.Settings.RenderQuality,

        FirstPageToConvert = pageNumber,
        LastPageToConvert = pageNumber,
        OutputFormat = "png16m",
        ResolutionX = 96,
        ResolutionY = 96,
        Password = password,
        Width = width,
        Height = height,
        ForcePageSize = true,
        FitPage = true
      };
      renderer.Convert(App.Settings.Signing.PdfFilePath, tempFile);

      return tempFile;
    }

    public static string GetLicenseExpirationLocalizationValue() {
      // One day gets its own text; 2 to 4, and also 0 or less, get the second; 5 or more get the
      // third. Example: 3 remaining days picks LicenseExpirationMessage2Days.
      if (ActivationService.RemainingLicenseDays == 1) {
        return Resources.LicenseExpirationMessage1Day;
      }

      if (ActivationService.RemainingLicenseDays <= 4) {
        return Resources.LicenseExpirationMessage2Days;
      }

      return Resources.LicenseExpirationMessage5Days;
    }

    /// <summary>
    /// Wraps the HWND of the window hosting visual so a WPF window can own a WinForms dialog. The
    /// visual must be shown in an HWND-backed window, or source is null.
    /// </summary>
    public static System.Windows.Forms.IWin32Window GetIWin32Window(this System.Windows.Media.Visual visual) {
      var source = PresentationSource.FromVisual(visual) as HwndSource;
      return new OldWindow(source.Handle);
    }

    // Class needed for dialog positioning
    sealed class OldWindow : System.Windows.Forms.IWin32Window {
      private readonly IntPtr _handle;
      public OldWindow(IntPtr handle) {
        _handle = handle;
      }

      #region IWin32Window Members
      /// <summary>
      /// Implemented explicitly, so Handle is reachable only through IWin32Window.
      /// </summary>
      IntPtr System.Windows.Forms.IWin32Window.Handle {
        get { return _handle; }
      }
      #endregion
    }
  }
}
