using System.Text.RegularExpressions;

namespace SelnoRia.Activation
{
    /// <summary>
    /// Product key of four groups of four letters or digits joined by '-', e.g. "AB12-CD34-EF56-GH78".
    /// </summary>
    public class ProductKey
    {
        private static readonly Regex KeyFormat = new Regex("^[A-Za-z0-9]{4}(-[A-Za-z0-9]{4}){3}$");

        private string m_productKey;

        protected ProductKey()
        {
        }

        /// <summary>
        /// Throws ProductKeyFormatException for null or for text of another form.
        /// </summary>
        public static ProductKey FromString(string productKeyStr)
        {
            if (productKeyStr == null || !KeyFormat.IsMatch(productKeyStr))
            {
                throw new ProductKeyFormatException();
            }

            ProductKey productKey = new ProductKey();
            productKey.m_productKey = productKeyStr;
            return productKey;
        }

        /// <summary>
        /// Return content of the productKey as a string.
        /// </summary>
        public override string ToString()
        {
            return m_productKey;
        }
    }
}
