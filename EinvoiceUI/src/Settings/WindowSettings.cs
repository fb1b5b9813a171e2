using Einvoice.Util;

namespace EinvoiceUI.Settings {
  /// <summary>
  /// Place and size of the main window, in device independent pixels.
  /// </summary>
  public sealed class WindowSettings {
    public Rect<int> Location { get; set; }
  }
}
