/*
 * Holds the five values a user enters in the registration form. The constructor copies them into
 * private fields, and read-only properties return them unchanged. No member changes a value after
 * construction. Nothing is validated here, so null or empty strings pass through as given.
 */
namespace SelnoRia.Activation
{
    /// <summary>
    /// The values the user put in the registration form.
    /// </summary>
    public class SUserFilledParams
    {
        private string m_name;
        private string m_organization;
        private string m_email;
        private string m_phone;
        /// <summary>
        /// Arrives already parsed, so a malformed key string is rejected by ProductKey before it
        /// can reach this object.
        /// </summary>
        private ProductKey m_productKey;

        public SUserFilledParams(string name, string organization, string email, string phone, ProductKey productKey)
        {
            m_name = name;
            m_organization = organization;
            m_email = email;
            m_phone = phone;
            m_productKey = productKey;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Organization
        {
            get { return m_organization; }
        }

        public string Email
        {
            get { return m_email; }
        }

        public string Phone
        {
            get { return m_phone; }
        }

        public ProductKey ProductKey
        {
            get { return m_productKey; }
        }
    }
}
