/*
 * Sends a registration code for activation by handing its Base64-encoded XML form to a newly
 * created WebActivation.Activation object.
 */
using System.Windows.Forms;
using SelnoRia.Activation.WebActivation;

namespace SelnoRia.Activation
{
    public class ActivationManager
    {
        RegistrationCode m_regCode;
        
        public ActivationManager(RegistrationCode regCode)
        {
            m_regCode = regCode;
        }

        public void Activate()
        {
            WebActivation.Activation act = new WebActivation.Activation();
            act.Activate(m_regCode.ToBase64XmlString());
        }
    }
}
