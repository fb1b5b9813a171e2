using System.Security;

namespace SelnoRia.CryptWizard
{
    /// <summary>
    /// Makes text safe to place inside an XML element.
    /// </summary>
    public static class XmlStringFormater
    {
        /// <summary>
        /// Replaces the XML special characters (&amp; &lt; &gt; &quot; &apos;) by their entities.
        /// </summary>
        public static string ReplaceSymbols(string text)
        {
            return SecurityElement.Escape(text);
        }
    }
}
