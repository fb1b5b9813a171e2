using System;
using System.Windows.Forms;

namespace SelnoRia.Activation
{
    /// <summary>
    /// Serves as parameter for <see cref="SelnoRia.Activation.RegistrationManager"/> constructor.
    /// </summary>
    public class SRegFormParams
    {
        private Control m_parent;
        private string m_formTitle;
        /// <summary>
        /// Defaults to false, so the form is kept out of the taskbar unless the three-argument
        /// constructor says otherwise.
        /// </summary>
        private bool m_showInTaskbar;

        /// <summary>
        /// Constructs information to pass later to the <see cref="SelnoRia.Activation.RegistrationManager"/>.
        /// </summary>
        /// <param name="formTitle">String display in the caption of the registration form.</param>
        public SRegFormParams( string formTitle )
        {
            m_formTitle = formTitle;
        }

        /// <summary>
        /// Constructs information to pass later to the <see cref="SelnoRia.Activation.RegistrationManager"/>.
        /// </summary>
        /// <param name="parent"><see cref="System.Windows.Forms.Control"/> object that will be a parent for the registration form.
        /// Registration form will be center align to the parent.</param>
        /// <param name="formTitle">String display in the caption of the registration form.</param>
        public SRegFormParams( Control parent, string formTitle )
        {
            m_parent = parent;
            m_formTitle = formTitle;
        }

        /// <summary>
        /// Constructs information to pass later to the <see cref="SelnoRia.Activation.RegistrationManager"/>.
        /// </summary>
        /// <param name="parent"><see cref="System.Windows.Forms.Control"/> object that will be a parent for the registration form.
        /// Registration form will be center align to the parent.</param>
        /// <param name="formTitle">String display in the caption of the registration form.</param>
        /// <param name="showInTaskbar">Indicates wheter to show the form in Windows taskbar or not.</param>
        public SRegFormParams( Control parent, string formTitle, bool showInTaskbar )
        {
            m_parent = parent;
            m_formTitle = formTitle;
            m_showInTaskbar = showInTaskbar;
        }

        /// <summary>
        /// Gets the parent <see cref="System.Windows.Forms.Control"/>.
        /// </summary>
        public Control Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// Gets the title of the registration form.
        /// </summary>
        public string FormTitle
        {
            get { return m_formTitle; }
        }

        /// <summary>
        /// Gets whether or not the registration form should be displayed in taskbar.
        /// </summary>
        public bool ShowInTaskbar
        {
            get { return m_showInTaskbar; }
        }
    }
}
