using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevComponents.DotNetBar;

namespace Tanagra.Utility
{
    /// <summary>
    /// The OEM branding of the product, read from Branding.xml beside the program:
    /// <c>&lt;Branding&gt;&lt;Language/&gt;&lt;Font/&gt;&lt;Names/&gt;&lt;Providers/&gt;&lt;Colors/&gt;&lt;Images/&gt;&lt;Icons/&gt;&lt;Config/&gt;&lt;Text/&gt;&lt;Custom/&gt;&lt;/Branding&gt;</c>.
    /// Each group holds one element per enum member, e.g. <c>&lt;Names&gt;&lt;ProductName&gt;..&lt;/ProductName&gt;&lt;/Names&gt;</c>;
    /// any spelling of an aliased member finds the entry. Colours are HTML colours (#RRGGBB or a
    /// name), images and icons file paths relative to the program folder.
    /// </summary>
    public class Branding
    {
        #region Enums

        /// <summary>Product, company and label names.</summary>
        public enum NameType
        {
            ProductName, Product = ProductName, PRODUCT = ProductName,
            Company, CompanyOemName = Company, ShortCompanyContractedName = Company, DetectProductByManufacturer = Company,
            Copyright, AboutCopyright = Copyright,
            Gartelix, BackupLite, Application, Av, NAKED, WITH_C, Name1, PlainBrandName, Short,
            ProductNameEditionMcom, ONLINE_PLUS_SHORT, ServiceDisplay, DeviceName, MobilityType,
            AdvancedConfig, AutoSyncCurrent, GartelixSend, Dashboard, WindowSyncTitleCloud, WindowSyncTitleSearch
        }

        /// <summary>Names of the backup destinations.</summary>
        public enum ProviderType
        {
            Online, ONLINE = Online, MOZY = Online,
            CDDrive, NetworkDrive, FlashDrive, AutomatedBackup, NasServerBox, UsbKey, NetworkShare, FtpServer
        }

        /// <summary>Branded colours; a colour missing from the file is Color.Empty.</summary>
        public enum ColorType
        {
            ProgressBar, PROGRESS_BAR = ProgressBar,
            ActionLinkText, AdvancedConfigurationFormColor, Blue1, ColorControl, CornFlowerBlue, DarkColor,
            HYPERLINK_BLUE, HotText, LINK_NORMAL, Lavender, LavenderBlush, LightColor, LinkText1,
            OverlayBackgroundColor, OverlayTextColor, PSF_CONTAINER_TAB, RegInfoLink, RegInfoProgress,
            RestoreToLocationLinkColor, SECONDARY_COLOR, SplashFormBackground, TextLinkColor, Title, URL,
            hilightBackColor, hilightForeColor, ONLINE_PLUS_BACKUP_INFO_HIGHLIGHT_BOX, ONLINE_PLUS_BACKUP_INFO_HIGHLIGHT_TEXT
        }

        /// <summary>Branded images; a missing one is a blank placeholder.</summary>
        public enum ImageType
        {
            AppImagePNG, AboutBackground, AboutPoweredByGARTELIX, BackupSmall_LocalDrive, BackupSmall_NetworkDrive,
            BackupSmall_USBDrive, Backup_LocalDrive, Backup_NetworkDrive, Backup_USBDrive, BottomPanel, DriveLocal,
            DriveLocalSmall, DriveNAS, DriveNASSmall, DriveUSB, DriveUSBSmall, HeaderImage, Loading_AppLogo,
            Loading_PictureBox, LoginBanner, MenuBackground, Menu_Actions, Menu_Help, Menu_Products, Menu_Settings,
            PSF_CONTAINER_TAB, ProductSmall, REGISTRATIONINFO, SelectDestinationHighlight, ShortLogo,
            SmallMenu_Account, SmallMenu_Alerts, SmallMenu_AutoSync, SmallMenu_CheckForUpdates, SmallMenu_Close,
            SmallMenu_GartelixSend, SmallMenu_Pause, SmallMenu_ProtectMultipleComputers, SmallMenu_Purchase,
            SmallMenu_QuickStartGuide, SmallMenu_ReactivateBackup, SmallMenu_RegisterComputer, SmallMenu_RemoveBackup,
            SmallMenu_Restore, SmallMenu_Resume, SmallMenu_SendFeedback, SmallMenu_Verify, SmallMenu_ViewHelp,
            Splash, TopPanel, WindowSyncLogo
        }

        /// <summary>Window icons.</summary>
        public enum IconType
        {
            Product
        }

        /// <summary>On/off switches of the brand.</summary>
        public enum Config
        {
            ALLOW_SELECT_FILES_TO_RESTORE, AdvancedOptionsEnabled, BackupErrorTab, DestinationCds, DestinationNas,
            DestinationNetworkShare, DestinationUnc, DestinationUsb, DestinationWan, DisplayAutoSync,
            DisplayGartelixSend, DisplayProtectMultipleComputers, Options, ShowFileContentOnDoubleClick, UseDashboard
        }

        /// <summary>Branded texts; a missing one is String.Empty.</summary>
        public enum TextType
        {
            ActivationLabel, HowToRegister
        }

        /// <summary>Branded custom values; a missing one is String.Empty.</summary>
        public enum Custom
        {
            SelectBackup_Destination
        }

        #endregion

        #region Members

        private static readonly object mLock = new object();
        private static Branding mInstance = null;
        private readonly XmlElement mRoot;
        private readonly string mBaseDir;

        #endregion

        #region Constructor

        /// <summary>
        /// Reads the branding file; a missing or broken file throws.
        /// </summary>
        private Branding(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            mRoot = doc.DocumentElement;
            mBaseDir = Path.GetDirectoryName(path);
        }

        /// <summary>
        /// The branding of the program, read from Branding.xml in the program folder on first use.
        /// </summary>
        public static Branding Instance
        {
            get
            {
                lock (mLock)
                {
                    if (mInstance == null)
                    {
                        mInstance = new Branding(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Branding.xml"));
                    }
                    return mInstance;
                }
            }
        }

        #endregion

        #region Paths

        /// <summary>
        /// Folder of the product's data (instances, logs, settings) in the user's application data.
        /// </summary>
        public static string GetProductDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Gartelix");
        }

        #endregion

        #region Names and values

        /// <summary>
        /// UI culture of the brand, e.g. "en-US".
        /// </summary>
        public string Language
        {
            get { return Text(mRoot["Language"]) ?? "en-US"; }
        }

        /// <summary>
        /// A name of the brand; a name the file lacks is the product name.
        /// </summary>
        public string GetName(NameType type)
        {
            return Find("Names", type) ?? Find("Names", NameType.ProductName) ?? String.Empty;
        }

        /// <summary>
        /// The name of a destination type; one the file lacks is the member's name.
        /// </summary>
        public string GetName(ProviderType type)
        {
            return Find("Providers", type) ?? type.ToString();
        }

        /// <summary>
        /// A switch of the brand, or the default when the file lacks it.
        /// </summary>
        public bool GetValue(Config type, bool defaultValue)
        {
            bool value;
            return Boolean.TryParse(Find("Config", type), out value) ? value : defaultValue;
        }

        public string GetValue(TextType type)
        {
            return Find("Text", type) ?? String.Empty;
        }

        public string GetValue(Custom type)
        {
            return Find("Custom", type) ?? String.Empty;
        }

        /// <summary>
        /// Sets the window title to a name of the brand.
        /// </summary>
        public void SetWindowName(Form form, NameType type)
        {
            form.Text = GetName(type);
        }

        #endregion

        #region Fonts and colours

        /// <summary>
        /// Gives the control the brand's font family, keeping its size and style.
        /// </summary>
        public void SetFont(Control control)
        {
            string family = Text(mRoot["Font"]);
            if (!String.IsNullOrEmpty(family))
            {
                control.Font = new Font(family, control.Font.Size, control.Font.Style);
            }
        }

        public Color GetColor(ColorType type)
        {
            return ToColor(Find("Colors", type));
        }

        /// <summary>
        /// Sets the fore colour; false (and no change) when the brand has no such colour.
        /// </summary>
        public bool SetTextColor(Control control, ColorType type)
        {
            Color c = GetColor(type);
            if (c != Color.Empty)
            {
                control.ForeColor = c;
            }
            return c != Color.Empty;
        }

        /// <summary>
        /// Sets the back colour; false (and no change) when the brand has no such colour.
        /// </summary>
        public bool SetBackColor(Control control, ColorType type)
        {
            Color c = GetColor(type);
            if (c != Color.Empty)
            {
                control.BackColor = c;
            }
            return c != Color.Empty;
        }

        /// <summary>
        /// Sets the link colours of a link label to a branded colour.
        /// </summary>
        public void SetLinkColor(LinkLabel link, ColorType type)
        {
            Color c = GetColor(type);
            if (c != Color.Empty)
            {
                link.LinkColor = link.ActiveLinkColor = link.VisitedLinkColor = c;
            }
        }

        /// <summary>
        /// Sets the brand's text colour for text on a branded window background (Colors/RegularText).
        /// </summary>
        public void SetRegularTextColor(Control control)
        {
            Color c = ToColor(Find("Colors", "RegularText"));
            if (c != Color.Empty)
            {
                control.ForeColor = c;
            }
        }

        #endregion

        #region Menu bars

        /// <summary>
        /// Gives a menu bar the branded background image; returns the image, or null when the
        /// brand names none and the bar keeps its look.
        /// </summary>
        public object SetBarBackgroundImage(Bar bar, ImageType type)
        {
            Image img = LoadImage(Find("Images", type));
            if (img != null)
            {
                bar.BackgroundImage = img;
            }
            return img;
        }

        /// <summary>
        /// Puts the branded menu text colour (Colors/MenuText) into a bar's colour scheme;
        /// returns the scheme, or null when the brand names no such colour.
        /// </summary>
        public ColorScheme SetBarColorScheme(ColorScheme scheme)
        {
            Color c = ToColor(Find("Colors", "MenuText"));
            if (c == Color.Empty)
            {
                return null;
            }
            scheme.ItemText = c;
            return scheme;
        }

        /// <summary>
        /// Gives every item of a menu bar, and their sub-items, the branded menu text colour.
        /// </summary>
        public void SetMenuTextColor(Bar bar)
        {
            Color c = ToColor(Find("Colors", "MenuText"));
            if (c != Color.Empty)
            {
                SetMenuTextColor(bar.Items, c);
            }
        }

        private void SetMenuTextColor(SubItemsCollection items, Color c)
        {
            foreach (BaseItem item in items)
            {
                ButtonItem button = item as ButtonItem;
                if (button != null)
                {
                    button.ForeColor = c;
                    SetMenuTextColor(button.SubItems, c);
                }
            }
        }

        /// <summary>
        /// Shows a branded image on a menu item; without one the item keeps its image.
        /// </summary>
        public void SetImage(ButtonItem item, ImageType type)
        {
            Image img = LoadImage(Find("Images", type));
            if (img != null)
            {
                item.Image = img;
            }
        }

        #endregion

        #region Images

        /// <summary>
        /// A branded image, or a blank placeholder when the file names none or it cannot be read.
        /// </summary>
        public Image GetImage(ImageType type)
        {
            return LoadImage(Find("Images", type)) ?? new Bitmap(16, 16);
        }

        /// <summary>
        /// Shows a branded image in a picture box (the product logo when no type is given);
        /// without one the box keeps its image.
        /// </summary>
        public void SetImage(PictureBox box, ImageType type = ImageType.AppImagePNG)
        {
            Image img = LoadImage(Find("Images", type));
            if (img != null)
            {
                box.Image = img;
            }
        }

        /// <summary>
        /// A branded image named by any spelling of a value plus a suffix (e.g. "OK_Hover"),
        /// or null when the file names none.
        /// </summary>
        internal Image FindImage(Enum value, string suffix)
        {
            return LoadImage(Find("Images", value, suffix));
        }

        /// <summary>
        /// Gives a control a branded background image; without one it keeps its own.
        /// </summary>
        public void SetImage(Control control, ImageType type)
        {
            Image img = LoadImage(Find("Images", type));
            if (img != null)
            {
                control.BackgroundImage = img;
            }
        }

        public void SetAppLogo(PictureBox box, ImageType type)
        {
            SetImage(box, type);
        }

        /// <summary>
        /// Gives a control the branded background image, else the branded colour.
        /// </summary>
        public void SetBackgroundImage(Control control, ImageType image, ColorType color)
        {
            Image img = LoadImage(Find("Images", image));
            if (img != null)
            {
                control.BackgroundImage = img;
            }
            else
            {
                SetBackColor(control, color);
            }
        }

        public void SetPanelBackground(Control control, ImageType image, ColorType color)
        {
            SetBackgroundImage(control, image, color);
        }

        /// <summary>
        /// Gives a window the brand's background (Images/WindowBackground or Colors/WindowBackground);
        /// true when one was applied, so the caller switches its text to the regular text colour.
        /// </summary>
        public bool SetWindowBackground(Form form)
        {
            Image img = LoadImage(Find("Images", "WindowBackground"));
            Color c = ToColor(Find("Colors", "WindowBackground"));
            if (img != null)
            {
                form.BackgroundImage = img;
            }
            if (c != Color.Empty)
            {
                form.BackColor = c;
            }
            return img != null || c != Color.Empty;
        }

        /// <summary>
        /// Gives a window the brand's icon; without one the window keeps its icon.
        /// </summary>
        public void SetWindowIcon(Form form, IconType type = IconType.Product)
        {
            string file = Find("Icons", type);
            try
            {
                if (file != null)
                {
                    form.Icon = new Icon(Path.Combine(mBaseDir, file));
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### Branding::SetWindowIcon() - " + ex.Message);
            }
        }

        #endregion

        #region Helpers

        private string Find(string group, Enum value, string suffix = "")
        {
            foreach (string name in Enum.GetNames(value.GetType()))
            {
                if (Enum.Parse(value.GetType(), name).Equals(value))
                {
                    string text = Find(group, name + suffix);
                    if (text != null)
                    {
                        return text;
                    }
                }
            }
            return null;
        }

        private string Find(string group, string name)
        {
            XmlElement g = mRoot[group];
            return g == null ? null : Text(g[name]);
        }

        private static string Text(XmlElement e)
        {
            return e == null ? null : e.InnerText.Trim();
        }

        private static Color ToColor(string text)
        {
            try
            {
                return String.IsNullOrEmpty(text) ? Color.Empty : ColorTranslator.FromHtml(text);
            }
            catch (Exception)
            {
                DBG.ERROR("### Branding::ToColor() - bad colour " + text);
                return Color.Empty;
            }
        }

        private Image LoadImage(string file)
        {
            if (String.IsNullOrEmpty(file))
            {
                return null;
            }
            try
            {
                using (Image img = Image.FromFile(Path.Combine(mBaseDir, file)))
                {
                    return new Bitmap(img);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### Branding::LoadImage() - " + file + " - " + ex.Message);
                return null;
            }
        }

        #endregion
    }
}
