using System;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;
using System.Threading;

namespace SelnoRia.Activation
{
    public class Skin
    {
        private const string ResourceSkinsRoot = "SelnoRia.Activation.Skins";
        /// <summary>
        /// An absolute path in the application base directory; the file's whole trimmed text is
        /// taken as the skin name.
        /// </summary>
        public static readonly string ConfigFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelnoRia.Activation.skin.ini");

        #region Properties

        public Bitmap StepOne
        {
            get { return m_stepOne; }
            set { m_stepOne = value; }
        }

        public Bitmap StepTwo
        {
            get { return m_stepTwo; }
            set { m_stepTwo = value; }
        }

        public Bitmap StepThree
        {
            get { return m_stepThree; }
            set { m_stepThree = value; }
        }

        public Bitmap StepFour
        {
            get { return m_stepFour; }
            set { m_stepFour = value; }
        }

        public Bitmap StepFive
        {
            get { return m_stepFive; }
            set { m_stepFive = value; }
        }

        public Bitmap LeftPanel
        {
            get { return m_leftPanel; }
            set { m_leftPanel = value; }
        }

        public Bitmap BottomPanel
        {
            get { return m_bottomPanel; }
            set { m_bottomPanel = value; }
        }

        public Icon Icon
        {
            get { return m_icon; }
            set { m_icon = value; }
        }

        public Color BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        public Color TopPanelColor
        {
            get { return m_topPanelColor; }
            set { m_topPanelColor = value; }
        }

        public String Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// InitFromResources does not set colors, so each factory sets BackColor and TopPanelColor
        /// after loading the resources.
        /// </summary>
        public static Skin CreateDefaultEn()
        {
            Skin skin = new Skin();

            skin.InitFromResources("DefaultEn");
            skin.BackColor = Color.FromArgb(238, 238, 238);
            skin.TopPanelColor = Color.FromArgb(225, 225, 225);

            return skin;
        }

        public static Skin CreateDefaultSk()
        {
            Skin skin = new Skin();

            skin.InitFromResources("DefaultSk");
            skin.BackColor = Color.FromArgb(238, 238, 238);
            skin.TopPanelColor = Color.FromArgb(225, 225, 225);

            return skin;
        }

        /// <summary>
        /// Follows the same pattern as the default factories, with the PDMarkEn resources and its
        /// own two colors.
        /// </summary>
        public static Skin CreatePDMarkEn()
        {
            Skin skin = new Skin();

            skin.InitFromResources("PDMarkEn");
            skin.BackColor = Color.FromArgb(245, 244, 235);
            skin.TopPanelColor = Color.FromArgb(236, 233, 216);

            return skin;
        }

        /// <summary>
        /// Chooses a skin from the config file when it exists, otherwise from the UI culture. The
        /// text is trimmed and lower-cased, so "  PDMarkEn\r\n" becomes "pdmarken" and selects
        /// CreatePDMarkEn. An unknown name is traced as an error and falls through to the culture
        /// default.
        /// </summary>
        public static Skin CreateSkinConfigOrCulture()
        {
            Skin skin = null;

            if (File.Exists(Skin.ConfigFileName))
            {
                string skinName = File.ReadAllText(Skin.ConfigFileName);

                // Trim everything including \n
                skinName = skinName.Trim();

                switch (skinName.ToLower())
                {
                    case "defaultsk":
                        skin = Skin.CreateDefaultSk();
                        break;
                    case "defaulten":
                        skin = Skin.CreateDefaultEn();
                        break;
                    case "pdmarken":
                        skin = Skin.CreatePDMarkEn();
                        break;
                    default:
                        Trace.TraceError("Invalid skin name: " + skinName);
                        break;
                }
            }

            if (skin == null)
            {
                // Defaults
                if (Thread.CurrentThread.CurrentUICulture.Name == "sk")
                {
                    // Only a culture named exactly "sk" selects DefaultSk; "sk-SK" and every other
                    // name get DefaultEn.
                    skin = Skin.CreateDefaultSk();
                }
                else
                {
                    skin = Skin.CreateDefaultEn();
                }
            }

            return skin;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Loads all seven bitmaps and the icon for one skin from this assembly and records the
        /// name. Each resource must exist, or loading fails.
        /// </summary>
        void InitFromResources(string skinName)
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            m_name = skinName;

            m_stepOne = GetSkinBitmap(myAssembly, skinName, "step1.png");
            m_stepTwo = GetSkinBitmap(myAssembly, skinName, "step2.png");
            m_stepThree = GetSkinBitmap(myAssembly, skinName, "step3.png");
            m_stepFour = GetSkinBitmap(myAssembly, skinName, "step4.png");
            m_stepFive = GetSkinBitmap(myAssembly, skinName, "step5.png");
            m_leftPanel = GetSkinBitmap(myAssembly, skinName, "leftpanel.png");
            m_bottomPanel = GetSkinBitmap(myAssembly, skinName, "bottompanel.png");
            m_icon = GetSkinIcon(myAssembly, skinName, "form.ico");
        }

        /// <summary>
        /// Image.FromStream needs its stream open for the image's lifetime, so the image is copied
        /// into a new Bitmap and both the original and the stream are disposed. A missing resource
        /// gives a null stream, and loading then fails.
        /// </summary>
        private static Bitmap GetSkinBitmap(Assembly myAssembly, string skinName, string bitmapName)
        {
            Stream myStream = 
                myAssembly.GetManifestResourceStream(ResourceSkinsRoot + "." + skinName + "." + bitmapName);
            Bitmap myBitmap = (Bitmap)Image.FromStream(myStream);
            Bitmap bmp = new Bitmap(myBitmap);
            myBitmap.Dispose();
            myStream.Dispose();
            return bmp;
        }

        /// <summary>
        /// For skin DefaultEn this reads SelnoRia.Activation.Skins.DefaultEn.form.ico and disposes
        /// the stream once the icon is built.
        /// </summary>
        private static Icon GetSkinIcon(Assembly myAssembly, string skinName, string iconName)
        {
            Stream myStream = myAssembly.GetManifestResourceStream(ResourceSkinsRoot + "." + skinName + "." + iconName);
            Icon icon = new Icon(myStream);
            myStream.Dispose();
            return icon;
        }

        #endregion

        #region Member variables

        /// <summary>
        /// Backing fields for the properties above, filled by InitFromResources and the factory
        /// methods and replaceable through the setters.
        /// </summary>
        Bitmap m_stepOne;
        Bitmap m_stepTwo;
        Bitmap m_stepThree;
        Bitmap m_stepFour;
        Bitmap m_stepFive;
        Bitmap m_leftPanel;
        Bitmap m_bottomPanel;
        Icon m_icon;
        Color m_backColor;
        Color m_topPanelColor;
        String m_name;

        #endregion
    }
}
