/*
 * Holds a product identifier and tests it against a regular-expression pattern. The identifier is
 * either passed in directly or taken as the entry assembly's full name. The Assembly constructor
 * also ends up with the entry assembly, because LoadProductAttributes replaces its argument.
 */
using System.Reflection;
using System.Text.RegularExpressions;

namespace SelnoRia.Activation {
    /// <summary>
    /// Enable loadin product attributes from assembly.<br />
    /// </summary>
    public class ProductParameters {
        #region members

        private string m_productId = "";

        #endregion

        #region constructors

        public ProductParameters() {
            LoadProductAttributes(Assembly.GetEntryAssembly());
        }

        public ProductParameters(Assembly assembly) {
            LoadProductAttributes(assembly);
        }

        public ProductParameters(string productId) {
            m_productId = productId;
        }
        #endregion
        #region public methods

        /// <summary>
        /// Compare Product Name with pattern
        /// </summary>
        public bool CompareTo(string productPattern) {
            // The pattern is unanchored, so it matches anywhere in the identifier, and an invalid
            // pattern throws ArgumentException.
            Regex patternRegex = new Regex(productPattern);
            return patternRegex.IsMatch(m_productId);
        }
        #endregion

        #region private methods

        private void LoadProductAttributes(Assembly assembly) {
            if(m_productId == "") {
                // GetEntryAssembly returns null when managed code is hosted by an unmanaged
                // process, which leaves the identifier empty.
                assembly = Assembly.GetEntryAssembly();
                if(assembly != null)
                    m_productId = assembly.FullName;
                else
                    m_productId = "";
            }
        }
        #endregion
        #region properties

        public string ProductId {
            get {
                return m_productId;
            }
        }

        #endregion
    }
}
