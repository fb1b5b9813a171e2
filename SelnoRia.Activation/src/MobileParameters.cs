/*
 * Holds a product key, mobile device identifiers and product and key ids, all set once by the
 * constructor and read through getters only. The empty-string field defaults are always
 * overwritten, so null arguments stay null.
 */
namespace SelnoRia.Activation
{
    public class MobileParameters
    {
        // Member variables
        private ProductKey m_productKey;
        private string m_productId;
        private string m_keyId;
        private string m_PTTAddress = "";
        private string m_IMEI = "";
        private string m_IMSI = "";
        private string m_voiceNum = "";
        private string m_dataNum = "";

        // Construction
        public MobileParameters( ProductKey productKey, string PTTAddress,
            string IMEI, string IMSI, string voiceNum, string dataNum, string productId, string keyId )
        {
            m_productKey = productKey;
            m_PTTAddress = PTTAddress;
            m_IMEI = IMEI;
            m_IMSI = IMSI;
            m_voiceNum = voiceNum;
            m_dataNum = dataNum;
            m_productId = productId;
            m_keyId = keyId;
        }

        /// <summary>
        /// PTT walkie-talkie (mobile push to talk) address.
        /// </summary>
        public string PTTAddress
        {
            get { return m_PTTAddress; }
        }

        public string IMEI
        {
            get { return m_IMEI; }
        }

        public string IMSI
        {
            get { return m_IMSI; }
        }

        public string VoiceNum
        {
            get { return m_voiceNum; }
        }

        public string DataNum
        {
            get { return m_dataNum; }
        }

        public ProductKey ProductKey
        {
            get { return m_productKey; }
        }

        public string ProductId
        {
            get { return m_productId; }
        }

        public string KeyId
        {
            get { return m_keyId; }
        }
    }
}
