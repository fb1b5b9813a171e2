/*
 * Wraps a product key string as a ProductKey without checking its format; ToString returns it
 * unchanged, including null.
 */
namespace SelnoRia.Activation
{
    public class MobileProductKey : ProductKey
    {
        private string m_productKey;

        public MobileProductKey(string productKeyStr)
        {
            m_productKey = productKeyStr;
        }

        public static ProductKey FromString( string productKeyStr )
        {
            return new MobileProductKey(productKeyStr);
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
