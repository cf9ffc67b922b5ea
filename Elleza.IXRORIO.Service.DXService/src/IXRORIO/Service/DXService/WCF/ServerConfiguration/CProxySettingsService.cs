/*
 * Keeps an editable view of the system.net defaultProxy settings: for each attribute, an include
 * flag plus a selected list index or a text value, mirrored into a ProxySettings object. Each
 * property setter that changes a value runs onProxySettingsChanged, which rebuilds
 * m_currentProxySettings from the flags and indices. setDefaults seeds the state either from
 * UserConfiguration.Current.ProxySettings or from fixed defaults. GetProxySettingsXml renders the
 * object as a defaultProxy XML fragment. IsProxySettingValid reads the defaultProxy section of the
 * running application's configuration file, compares it with m_currentProxySettings through a
 * normalized name=value| string, and rewrites that section when they differ. Indices follow two
 * small lists where 1 is true and 2 is false; in the three-valued list 0 is unspecified.
 */
using Elleza.IXRORIO.Service.DXCommon;
using System;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Elleza.IXRORIO.Service.DXService.WCF.ServerConfiguration
{
    /// <summary>
    /// An instance is usable right after construction: the constructor has already applied the
    /// defaults or the stored user configuration and built CurrentProxySettings.
    /// </summary>
    public class CProxySettingsService
    {
        /// <summary>
        /// Reference string in the format produced by getProxySettingDataString: all five switch
        /// attributes set to true, and no bypass list, address or script location.
        /// IsDefaultProxySettings compares against it ignoring case, so the attribute order here
        /// must match the order in which getProxySettingDataString appends them.
        /// </summary>
        readonly string DEFAULT_PROXY_SETTINGS_STRING = "enabled=true|useDefaultCredentials=true|usesystemdefault=true|bypassonlocal=true|autoDetect=true|";

        /// <summary>
        /// The ProxySettings object built from the fields below. setCurrentProxySettings refills it
        /// after every property change, and IsProxySettingValid writes it to the configuration
        /// file.
        /// </summary>
        private Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings m_currentProxySettings;
        /// <summary>
        /// Include flags. When a flag is false, setCurrentProxySettings sets the matching attribute
        /// to null, so it is left out rather than written with a value.
        /// </summary>
        private bool m_proxyEnabledCheck = false;
        private bool m_proxyAutoDetectCheck = false;
        private bool m_proxyUseDefaultCredentialsCheck = false;
        private bool m_proxyUseSystemDefaultCheck = false;
        private bool m_proxyByPassOnLocalCheck = false;
        private bool m_proxyAddressCheck = false;
        private bool m_proxyScriptLocationCheck = false;

        /// <summary>
        /// Selected indices. SelectedProxyEnabled uses the two-value list (1 true, 2 false,
        /// anything else gives no value). The others use the three-value list (0 unspecified, 1
        /// true, 2 false).
        /// </summary>
        private int m_selectedProxyEnabled = 0;
        private int m_selectedProxyAutoDetect = 0;
        private int m_selectedProxyUseDefaultCredentials = 0;
        private int m_selectedProxyUseSystemDefault = 0;
        private int m_selectedProxyByPassOnLocal = 0;

        /// <summary>
        /// The proxy address split into a host part and port text. setDefaults splits the stored
        /// address into them, and ProxyAddress joins them back.
        /// </summary>
        private string m_proxyAddressUrl;
        private string m_proxyAddressPort;
        private string m_proxyScriptLocation;

        /// <summary>
        /// Returns the object itself, so changes a caller makes to it are seen by
        /// IsProxySettingValid until the next property change overwrites its fields.
        /// </summary>
        public Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings CurrentProxySettings
        {
            get { return m_currentProxySettings; }
        }

        /// <summary>
        /// Like every setter below, this one runs onProxySettingsChanged only when the value
        /// actually changes, so assigning the same value again leaves CurrentProxySettings
        /// untouched.
        /// </summary>
        public bool ProxyEnabledCheck
        {
            get { return this.m_proxyEnabledCheck; }
            set
            {
                if (this.m_proxyEnabledCheck != value)
                {
                    this.m_proxyEnabledCheck = value;
                    onProxySettingsChanged();
                }
            }
        }

        public bool ProxyAutoDetectCheck
        {
            get { return this.m_proxyAutoDetectCheck; }
            set
            {
                if (this.m_proxyAutoDetectCheck != value)
                {
                    this.m_proxyAutoDetectCheck = value;
                    onProxySettingsChanged();
                }
            }

        }

        public bool ProxyUseDefaultCredentialsCheck
        {
            get { return this.m_proxyUseDefaultCredentialsCheck; }
            set
            {
                if (this.m_proxyUseDefaultCredentialsCheck != value)
                {
                    this.m_proxyUseDefaultCredentialsCheck = value;
                    onProxySettingsChanged();
                }
            }
        }

        public bool ProxyUseSystemDefaultCheck
        {
            get { return this.m_proxyUseSystemDefaultCheck; }
            set
            {
                if (this.m_proxyUseSystemDefaultCheck != value)
                {
                    this.m_proxyUseSystemDefaultCheck = value;
                    onProxySettingsChanged();
                }
            }
        }

        public bool ProxyByPassOnLocalCheck
        {
            get { return this.m_proxyByPassOnLocalCheck; }
            set
            {
                if (this.m_proxyByPassOnLocalCheck != value)
                {
                    this.m_proxyByPassOnLocalCheck = value;
                    onProxySettingsChanged();
                }
            }
        }

        public bool ProxyAddressCheck
        {
            get { return this.m_proxyAddressCheck; }
            set
            {
                if (this.m_proxyAddressCheck != value)
                {
                    this.m_proxyAddressCheck = value;
                    onProxySettingsChanged();
                }
            }
        }

        public bool ProxyScriptLocationCheck
        {
            get { return this.m_proxyScriptLocationCheck; }
            set
            {
                if (this.m_proxyScriptLocationCheck != value)
                {
                    this.m_proxyScriptLocationCheck = value;
                    onProxySettingsChanged();
                }
            }
        }

        /// <summary>
        /// A value outside the list, for example 3, is stored as is and becomes a null, omitted
        /// attribute when CurrentProxySettings is rebuilt.
        /// </summary>
        public int SelectedProxyEnabled
        {
            get { return this.m_selectedProxyEnabled; }
            set
            {
                if (this.m_selectedProxyEnabled != value)
                {
                    this.m_selectedProxyEnabled = value;
                    onProxySettingsChanged();
                }
            }
        }

        public int SelectedProxyAutoDetect
        {
            get { return this.m_selectedProxyAutoDetect; }
            set
            {
                if (this.m_selectedProxyAutoDetect != value)
                {
                    this.m_selectedProxyAutoDetect = value;
                    onProxySettingsChanged();
                }
            }
        }

        public int SelectedProxyUseDefaultCredentials
        {
            get { return this.m_selectedProxyUseDefaultCredentials; }
            set
            {
                if (this.m_selectedProxyUseDefaultCredentials != value)
                {
                    this.m_selectedProxyUseDefaultCredentials = value;
                    onProxySettingsChanged();
                }
            }
        }

        public int SelectedProxyUseSystemDefault
        {
            get { return this.m_selectedProxyUseSystemDefault; }
            set
            {
                if (this.m_selectedProxyUseSystemDefault != value)
                {
                    this.m_selectedProxyUseSystemDefault = value;
                    onProxySettingsChanged();
                }
            }
        }

        public int SelectedProxyByPassOnLocal
        {
            get { return this.m_selectedProxyByPassOnLocal; }
            set
            {
                if (this.m_selectedProxyByPassOnLocal != value)
                {
                    this.m_selectedProxyByPassOnLocal = value;
                    onProxySettingsChanged();
                }
            }
        }

       /// <summary>
       /// Strings are compared by value here, so assigning an equal string triggers no rebuild;
       /// null and empty count as different values.
       /// </summary>
       public string ProxyAddressUrl
        {
            get { return this.m_proxyAddressUrl; }
            set
            {
                if (this.m_proxyAddressUrl != value)
                {
                    this.m_proxyAddressUrl = value;
                    onProxySettingsChanged();

                }
            }
        }

        public string ProxyAddressPort
        {
            get { return this.m_proxyAddressPort; }
            set
            {
                if (this.m_proxyAddressPort != value)
                {
                    this.m_proxyAddressPort = value;
                    onProxySettingsChanged();
                }
            }
        }

        public string ProxyScriptLocation
        {
            get { return this.m_proxyScriptLocation; }
            set
            {
                if (this.m_proxyScriptLocation != value)
                {
                    this.m_proxyScriptLocation = value;
                    onProxySettingsChanged();
                }
            }
        }

        /// <summary>
        /// Joins the trimmed host part and the trimmed port with a colon: "host" and "8080" give
        /// "host:8080". A port with no host gives ":8080", and both empty or null give an empty
        /// string.
        /// </summary>
        public string ProxyAddress
        {
            get
            {
                string proxyAddress = string.Empty;
                if (!string.IsNullOrEmpty(m_proxyAddressUrl))
                {
                    proxyAddress = m_proxyAddressUrl.Trim().ToString();
                }

                if (!string.IsNullOrEmpty(m_proxyAddressPort))
                {
                    proxyAddress = proxyAddress + ":" + m_proxyAddressPort.Trim().ToString();
                }

                return proxyAddress;
            }
        }

        /// <summary>
        /// True only when CurrentProxySettings exists and its data string equals
        /// DEFAULT_PROXY_SETTINGS_STRING ignoring case. Any missing switch attribute, any value
        /// other than true, or any bypass list, proxy address or script location makes it false.
        /// </summary>
        public bool IsDefaultProxySettings
        {
            get
            {
                bool isDefaultSettings = false;
                if (m_currentProxySettings != null)
                {
                    string dataStringCurrentSettings = getProxySettingDataString(m_currentProxySettings);
                    isDefaultSettings = DEFAULT_PROXY_SETTINGS_STRING.ToLowerInvariant().Equals(dataStringCurrentSettings.ToLowerInvariant());
                }

                return isDefaultSettings;
            }
        }

        /// <summary>
        /// With no stored user settings, setDefaults goes through the setters, each of which
        /// rebuilds the settings. With stored settings it writes the backing fields directly, so
        /// the explicit onProxySettingsChanged call that follows is what builds
        /// CurrentProxySettings in that case.
        /// </summary>
        public CProxySettingsService()
        {
            setDefaults(false);
            onProxySettingsChanged();
        }

        /// <summary>
        /// Set the default setting for proxy settings for webform and appconfig values
        /// </summary>
        /// <param name="p_bForceDefaults">force to load default settings</param>
        private void setDefaults(bool p_bForceDefaults)
        {
            // p_bForceDefaults is true when called from LoadDefaults; it ignores the user
            // configuration and applies the fixed defaults. These go through the setters, so each
            // changed value rebuilds CurrentProxySettings, and setters whose value is already
            // equal do nothing.
            if (Elleza.IXRORIO.Service.DXCommon.UserConfiguration.Current.ProxySettings == null || p_bForceDefaults == true)
            {
                ProxyEnabledCheck = true;
                SelectedProxyEnabled = 1;
                ProxyAutoDetectCheck = true;
                SelectedProxyAutoDetect = 1;
                ProxyUseDefaultCredentialsCheck = true;
                SelectedProxyUseDefaultCredentials = 1;
                ProxyUseSystemDefaultCheck = true;
                SelectedProxyUseSystemDefault = 1;
                ProxyByPassOnLocalCheck = true;
                SelectedProxyByPassOnLocal = 1;
                ProxyAddressCheck = false;
                ProxyAddressUrl = string.Empty;
                ProxyAddressPort = string.Empty;
                ProxyScriptLocationCheck = false;
                ProxyScriptLocation = string.Empty;
            }
            else
            {
                // This branch writes the backing fields directly and skips the setters, so no
                // rebuild happens here. The caller must run onProxySettingsChanged afterwards, as
                // the constructor does.
                m_currentProxySettings = Elleza.IXRORIO.Service.DXCommon.UserConfiguration.Current.ProxySettings;

                // An attribute counts as included when it is present at all, whatever its text.
                // SetValueTrueFalseList then maps it with "true" as the fallback, so an
                // unrecognized value selects index 1.
                m_proxyEnabledCheck = (m_currentProxySettings.enabled != null ? true : false);
                m_selectedProxyEnabled = SetValueTrueFalseList(m_currentProxySettings.enabled, "true");

                m_proxyUseDefaultCredentialsCheck = (m_currentProxySettings.useDefaultCredentials != null ? true : false);
                m_selectedProxyUseDefaultCredentials = SetValueTrueFalseList(m_currentProxySettings.useDefaultCredentials, "true");

                //set default for proxy settings
                m_proxyUseSystemDefaultCheck = false;
                // Proxy-level attributes start excluded, with index 1 ready in case they are
                // switched on. They are replaced below only when the stored settings carry a Proxy
                // object.
                m_selectedProxyUseSystemDefault = 1;

                m_proxyByPassOnLocalCheck = false;
                m_selectedProxyByPassOnLocal = 1;

                m_proxyAutoDetectCheck = false;
                m_selectedProxyAutoDetect = 1;

                m_proxyAddressCheck = false;
                m_proxyAddressUrl = string.Empty;
                m_proxyAddressPort = string.Empty;

                m_proxyScriptLocationCheck = false;
                m_proxyScriptLocation = string.Empty;

                // Without a Proxy object, the excluded proxy-level values set above stay in place.
                if (m_currentProxySettings.Proxy != null)
                {
                    m_proxyUseSystemDefaultCheck = (m_currentProxySettings.Proxy.usesystemdefault != null ? true : false);
                    m_selectedProxyUseSystemDefault = SetValueTrueFalseUnspecifiedList(m_currentProxySettings.Proxy.usesystemdefault, "true");

                    m_proxyByPassOnLocalCheck = (m_currentProxySettings.Proxy.bypassonlocal != null ? true : false);
                    m_selectedProxyByPassOnLocal = SetValueTrueFalseUnspecifiedList(m_currentProxySettings.Proxy.bypassonlocal, "true");

                    m_proxyAutoDetectCheck = (m_currentProxySettings.Proxy.autoDetect != null ? true : false);
                    m_selectedProxyAutoDetect = SetValueTrueFalseUnspecifiedList(m_currentProxySettings.Proxy.autoDetect, "true");

                    // Address inclusion follows the presence of proxyaddress even when it is
                    // empty, while the split below runs only for a non-empty value.
                    m_proxyAddressCheck = (m_currentProxySettings.Proxy.proxyaddress != null ? true : false);

                    // For an empty or missing address both parts stay null, which ProxyAddress
                    // turns into an empty string.
                    m_proxyAddressUrl = null;
                    m_proxyAddressPort = null;

                    if (!string.IsNullOrEmpty(m_currentProxySettings.Proxy.proxyaddress))
                    {
                        // The stored address must be an absolute URI, otherwise the Uri
                        // constructor throws and setDefaults, and with it the constructor, throws
                        // as well. Uri.Port gives the explicit port or the scheme default, for
                        // example 80 for http.
                        Uri proxyAddressUri = new Uri(m_currentProxySettings.Proxy.proxyaddress);

                        m_proxyAddressUrl = m_currentProxySettings.Proxy.proxyaddress;
                        m_proxyAddressPort = proxyAddressUri.Port.ToString();

                        if (!string.IsNullOrEmpty(m_proxyAddressPort))
                        {
                            m_proxyAddressUrl = m_proxyAddressUrl.Replace(":" + m_proxyAddressPort, string.Empty);
                        }

                        if (!m_currentProxySettings.Proxy.proxyaddress.Contains(m_proxyAddressPort.ToString()))
                        {
                            m_proxyAddressPort = string.Empty;
                        }
                    }

                    // scriptLocation is copied as is, including null, and its inclusion flag
                    // follows its presence.
                    m_proxyScriptLocationCheck = (m_currentProxySettings.Proxy.scriptLocation != null ? true : false);
                    m_proxyScriptLocation = m_currentProxySettings.Proxy.scriptLocation;
                }
            }
        }

        /// <summary>
        /// Fills m_currentProxySettings from the include flags and returns it as a defaultProxy XML
        /// fragment. It only sets attributes whose flag is on and never clears the others, so
        /// values from earlier states stay in the object and in the XML. onProxySettingsChanged
        /// calls it before setCurrentProxySettings, which then nulls the excluded attributes.
        /// </summary>
        public string GetProxySettingsXml()
        {
            string proxySettingsXml = string.Empty;

            if (m_currentProxySettings == null)
            {
                m_currentProxySettings = new Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings();
            }

            if (ProxyEnabledCheck == true)
            {
                m_currentProxySettings.enabled = GetValueTrueFalseList(m_selectedProxyEnabled);
            }

            if (ProxyUseDefaultCredentialsCheck == true)
            {
                // useDefaultCredentials is written through the three-value list, although
                // setDefaults reads it through the two-value list.
                m_currentProxySettings.useDefaultCredentials = GetValueTrueFalseUnspecifiedList(m_selectedProxyUseDefaultCredentials);
            }

            // A Proxy object is created only when at least one proxy-level flag is on. When all of
            // them are off, an existing Proxy is left in place here.
            if (ProxyAutoDetectCheck == true ||
                ProxyUseSystemDefaultCheck == true ||
                ProxyByPassOnLocalCheck == true ||
                ProxyAddressCheck == true ||
                ProxyScriptLocationCheck == true)
            {
                // Creating it here also gives setCurrentProxySettings a Proxy object to work on
                // when onProxySettingsChanged runs the two methods in order.
                if (m_currentProxySettings.Proxy == null)
                {
                    m_currentProxySettings.Proxy = new Elleza.IXRORIO.Core.DataContracts.Generic.Proxy();
                }

                if (ProxyUseSystemDefaultCheck == true)
                {
                    m_currentProxySettings.Proxy.usesystemdefault = GetValueTrueFalseUnspecifiedList(m_selectedProxyUseSystemDefault);
                }

                if (ProxyByPassOnLocalCheck == true)
                {
                    m_currentProxySettings.Proxy.bypassonlocal = GetValueTrueFalseUnspecifiedList(m_selectedProxyByPassOnLocal);
                }

                if (ProxyAutoDetectCheck == true)
                {
                    m_currentProxySettings.Proxy.autoDetect = GetValueTrueFalseUnspecifiedList(m_selectedProxyAutoDetect);
                }

                if (ProxyAddressCheck == true)
                {
                    // The address and script location are overwritten only when the object already
                    // holds a non-empty value for them. setCurrentProxySettings is where they are
                    // set from the fields.
                    if (!string.IsNullOrEmpty(m_currentProxySettings.Proxy.proxyaddress))
                    {
                        m_currentProxySettings.Proxy.proxyaddress = ProxyAddress;
                    }
                }

                if (ProxyScriptLocationCheck == true)
                {
                    if (!string.IsNullOrEmpty(m_currentProxySettings.Proxy.scriptLocation))
                    {
                        m_currentProxySettings.Proxy.scriptLocation = ProxyScriptLocation;
                    }
                }
            }

            proxySettingsXml = convertToXml(m_currentProxySettings);
            return proxySettingsXml;
        }

        /// <summary>
        /// convert proxy settings to an xml string
        /// </summary>
        /// <param name="proxySettings">configuration as Object of ProxySettings</param>
        private string convertToXml(Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings proxySettings)
        {
            // Builds one defaultProxy element with an optional proxy child. Switch attributes are
            // written whenever they are non-null, even when empty, while proxyaddress and
            // scriptLocation are skipped when empty.
            string settingXml = string.Empty;

            XmlDocument xdom = new XmlDocument();
            XmlNode defaultProxyElement = xdom.CreateElement("defaultProxy");
            xdom.AppendChild(defaultProxyElement);

            if (proxySettings.enabled != null)
            {
                XmlAttribute enabledElement = xdom.CreateAttribute("enabled");
                enabledElement.Value = proxySettings.enabled;
                defaultProxyElement.Attributes.Append(enabledElement);
            }

            if (proxySettings.useDefaultCredentials != null)
            {
                XmlAttribute useDefaultCredentialElement = xdom.CreateAttribute("useDefaultCredentials");
                useDefaultCredentialElement.Value = proxySettings.useDefaultCredentials;
                defaultProxyElement.Attributes.Append(useDefaultCredentialElement);
            }

            if (proxySettings.Proxy != null)
            {
                XmlNode proxyElement = xdom.CreateElement("proxy");
                defaultProxyElement.AppendChild(proxyElement);

                if (proxySettings.Proxy.usesystemdefault != null)
                {
                    XmlAttribute usesystemdefaultElement = xdom.CreateAttribute("usesystemdefault");
                    usesystemdefaultElement.Value = proxySettings.Proxy.usesystemdefault;
                    proxyElement.Attributes.Append(usesystemdefaultElement);
                }

                if (proxySettings.Proxy.bypassonlocal != null)
                {
                    XmlAttribute bypassonlocalElement = xdom.CreateAttribute("bypassonlocal");
                    bypassonlocalElement.Value = proxySettings.Proxy.bypassonlocal;
                    proxyElement.Attributes.Append(bypassonlocalElement);
                }

                if (proxySettings.Proxy.autoDetect != null)
                {
                    XmlAttribute autoDetectElement = xdom.CreateAttribute("autoDetect");
                    autoDetectElement.Value = proxySettings.Proxy.autoDetect;
                    proxyElement.Attributes.Append(autoDetectElement);
                }

                if (!string.IsNullOrEmpty(proxySettings.Proxy.proxyaddress))
                {
                    XmlAttribute proxyAddressElement = xdom.CreateAttribute("proxyaddress");
                    proxyAddressElement.Value = proxySettings.Proxy.proxyaddress;
                    proxyElement.Attributes.Append(proxyAddressElement);
                }

                if (!string.IsNullOrEmpty(proxySettings.Proxy.scriptLocation))
                {
                    XmlAttribute scriptLocationElement = xdom.CreateAttribute("scriptLocation");
                    scriptLocationElement.Value = proxySettings.Proxy.scriptLocation;
                    proxyElement.Attributes.Append(scriptLocationElement);
                }
            }

            // The output has no XML declaration and puts each attribute on its own line, indented
            // by three spaces, with CRLF line breaks.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineOnAttributes = true;
            settings.OmitXmlDeclaration = true;
            settings.IndentChars = "   ";
            settings.NewLineChars = "\r\n";
            settings.NewLineHandling = NewLineHandling.Replace;

            StringBuilder settigXmlBuilder = new StringBuilder();
            // Disposing the writer flushes it, so the builder is read only after the using block
            // has ended.
            using (XmlWriter writer = XmlWriter.Create(settigXmlBuilder, settings))
            {
                xdom.Save(writer);
            }

            settingXml = settigXmlBuilder.ToString();
            return settingXml;
        }

        /// <summary>
        /// returns the xml string representing the given value
        /// </summary>
        /// <param name="p_nSelectedValue">selected true false list value</param>
        private string GetValueTrueFalseList(int p_nSelectedValue)
        {
            // Maps 1 to "true" and 2 to "false". Any other index, including 0, gives null, which
            // the callers treat as an omitted attribute.
            string value = null;
            switch (p_nSelectedValue)
            {
                case 1:
                    value = "true";
                    break;
                case 2:
                    value = "false";
                    break;
            }

            return value;
        }

        /// <summary>
        ///  get the selection value form the xml string
        /// </summary>
        /// <param name="value">xml string value</param>
        /// <param name="def">default value</param>
        /// <returns></returns>
        private int SetValueTrueFalseList(string value, string def)
        {
            // Only the exact lowercase texts "true" and "false" are accepted; anything else,
            // including null or "True", falls back to def. With def "true" such input always gives
            // 1, so 0 is returned only when def itself is not recognized.
            string result = def;
            if (value != null)
            {
                if (value.Equals("true") || value.Equals("false"))
                {
                    result = value;
                }
            }

            int index = 0; // 0 = not found
            switch (result)
            {
                case "true":
                    index = 1;
                    break;
                case "false":
                    index = 2;
                    break;
            }

            return index;
        }



        /// <summary>
        /// returns the xml string representing the given value
        /// </summary>
        /// <param name="p_nSelectedValue">selected true false list value</param>
        private string GetValueTrueFalseUnspecifiedList(int p_nSelectedValue)
        {
            // Maps 0 to "unspecified", 1 to "true" and 2 to "false". Other indices, such as the -1
            // from SetValueTrueFalseUnspecifiedList, give null.
            string value = null;
            switch (p_nSelectedValue)
            {
                case 0:
                    value = "unspecified";
                    break;
                case 1:
                    value = "true";
                    break;
                case 2:
                    value = "false";
                    break;
            }

            return value;
        }

        /// <summary>
        ///  get the selection value form the xml string
        /// </summary>
        /// <param name="value">xml string value</param>
        /// <param name="def">default value</param>
        /// <returns></returns>
        private int SetValueTrueFalseUnspecifiedList(string value, string def)
        {
            // Accepts "true", "false" and "unspecified" in exact lowercase, and uses def
            // otherwise. For example, "unspecified" gives 0, and "TRUE" with def "true" gives 1.
            // -1 comes back only when def is unrecognized too.
            string result = def;
            if (value != null)
            {
                if (value.Equals("true") || 
                    value.Equals("false") || 
                    value.Equals("unspecified"))
                {
                    result = value;
                }
            }

            int index = -1; // -1 = not found
            switch (result)
            {
                case "unspecified":
                    index = 0;
                    break;
                case "true":
                    index = 1;
                    break;
                case "false":
                    index = 2;
                    break;
            }

            return index;
        }

        /// <summary>
        /// Runs GetProxySettingsXml only for its effects on m_currentProxySettings and discards the
        /// XML. That call must come first, because it creates the Proxy object that
        /// setCurrentProxySettings fills when a proxy-level flag is on.
        /// </summary>
        private void onProxySettingsChanged()
        {
            GetProxySettingsXml();
            m_currentProxySettings = setCurrentProxySettings();
        }

        /// <summary>
        /// Rewrites every attribute from the flags: an included attribute gets the text for its
        /// selected index, and an excluded one is set to null. Unlike GetProxySettingsXml, no older
        /// value survives. The whole Proxy is removed when no proxy-level flag is on.
        /// </summary>
        private Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings setCurrentProxySettings()
        {
            if (m_currentProxySettings == null)
            {
                m_currentProxySettings = new Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings();
            }

            if (ProxyEnabledCheck == true)
            {
                m_currentProxySettings.enabled = GetValueTrueFalseList(m_selectedProxyEnabled);
            }
            else
            {
                m_currentProxySettings.enabled = null;
            }

            if (ProxyUseDefaultCredentialsCheck == true)
            {
                m_currentProxySettings.useDefaultCredentials = GetValueTrueFalseUnspecifiedList(m_selectedProxyUseDefaultCredentials);
            }
            else
            {
                m_currentProxySettings.useDefaultCredentials = null;
            }

            // When any proxy-level flag is on, an existing Proxy is replaced by a new empty object
            // before its attributes are set, so none of its earlier values carry over.
            if (ProxyAutoDetectCheck == true ||
                ProxyUseSystemDefaultCheck == true ||
                ProxyByPassOnLocalCheck == true ||
                ProxyAddressCheck == true ||
                ProxyScriptLocationCheck == true)
            {
                if (m_currentProxySettings.Proxy != null)
                {
                    m_currentProxySettings.Proxy = new Elleza.IXRORIO.Core.DataContracts.Generic.Proxy();
                }

                if (ProxyUseSystemDefaultCheck == true)
                {
                    m_currentProxySettings.Proxy.usesystemdefault = GetValueTrueFalseUnspecifiedList(m_selectedProxyUseSystemDefault);
                }
                else
                {
                    m_currentProxySettings.Proxy.usesystemdefault = null;
                }

                if (ProxyByPassOnLocalCheck == true)
                {
                    m_currentProxySettings.Proxy.bypassonlocal = GetValueTrueFalseUnspecifiedList(m_selectedProxyByPassOnLocal);
                }
                else
                {
                    m_currentProxySettings.Proxy.bypassonlocal = null;
                }

                if (ProxyAutoDetectCheck == true)
                {
                    m_currentProxySettings.Proxy.autoDetect = GetValueTrueFalseUnspecifiedList(m_selectedProxyAutoDetect);
                }
                else
                {
                    m_currentProxySettings.Proxy.autoDetect = null;
                }

                // The address is kept only when its flag is on and ProxyAddress is not empty: host
                // "host" and port "8080" write "host:8080". An included address with both parts
                // empty writes null.
                if (ProxyAddressCheck == true && !string.IsNullOrEmpty(ProxyAddress))
                {
                    m_currentProxySettings.Proxy.proxyaddress = ProxyAddress;
                }
                else
                {
                    m_currentProxySettings.Proxy.proxyaddress = null;
                }

                // Tests the backing field and writes through the property; both hold the same
                // string.
                if (ProxyScriptLocationCheck == true && !string.IsNullOrEmpty(m_proxyScriptLocation))
                {
                    m_currentProxySettings.Proxy.scriptLocation = ProxyScriptLocation;
                }
                else
                {
                    m_currentProxySettings.Proxy.scriptLocation = null;
                }
            }
            else
            {
                // With no proxy-level flag on, the whole Proxy child is dropped, so nothing about
                // it is written or compared.
                m_currentProxySettings.Proxy = null;
            }

            return m_currentProxySettings;
        }

        /// <summary>
        /// compare the current proxy settings with the AppConfig file and save them there if they differ
        /// </summary>
        public bool IsProxySettingValid()
        {
            // Returns true only when the first system.net element in the configuration file
            // already matches m_currentProxySettings. A false result means either that no
            // system.net element exists, so nothing is read or written, or that the section
            // differed and has been rewritten from m_currentProxySettings.
            bool isProxySettingValid = false;

            Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings currentApplicationSetting = new Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings();
            //read current proxy settings from xml file
            //get current saved proxy settings     
            XDocument appSettings = loadAppConfigSettings();

            // Elements are matched by local name, so a namespace on them does not prevent a match.
            var sysNetElements = from sn in appSettings.Descendants()
                                 where sn.Name.LocalName == "system.net"
                                 select sn;
            // Only the first system.net element is handled, because the loop body ends with break.
            foreach (var sysNetElement in sysNetElements.ToList())
            {
                //read default proxy element
                var defaultProxyElements = from dp in sysNetElement.Descendants()
                                           where dp.Name.LocalName == "defaultProxy"
                                           select dp;
                // When several defaultProxy elements exist, each one overwrites the values read
                // from the previous one, so the last one decides enabled, useDefaultCredentials,
                // Proxy and BypassList.
                foreach (var defaultProxyElement in defaultProxyElements.ToList())
                {
                    currentApplicationSetting.enabled = getAttributeFromAppSetting(defaultProxyElement, "enabled");
                    currentApplicationSetting.useDefaultCredentials = getAttributeFromAppSetting(defaultProxyElement, "useDefaultCredentials");

                    var proxyElements = from p in defaultProxyElement.Descendants()
                                        where p.Name.LocalName == "proxy"
                                        select p;
                    // Proxy is reset so that a defaultProxy without a proxy element that has
                    // attributes reads as having no Proxy. This matches how
                    // setCurrentProxySettings drops a Proxy with no flags on.
                    currentApplicationSetting.Proxy = null;
                    foreach (var proxyElement in proxyElements.ToList())
                    {
                        // A proxy element with no attributes is treated as absent; among several
                        // proxy elements, the last one with attributes wins.
                        if (proxyElement.Attributes().Count() == 0)
                        {
                            continue;
                        }
                        currentApplicationSetting.Proxy = new Elleza.IXRORIO.Core.DataContracts.Generic.Proxy();

                        currentApplicationSetting.Proxy.usesystemdefault = getAttributeFromAppSetting(proxyElement, "usesystemdefault");
                        currentApplicationSetting.Proxy.bypassonlocal = getAttributeFromAppSetting(proxyElement, "bypassonlocal");
                        currentApplicationSetting.Proxy.autoDetect = getAttributeFromAppSetting(proxyElement, "autoDetect");
                        currentApplicationSetting.Proxy.proxyaddress = getAttributeFromAppSetting(proxyElement, "autoDetect");
                        currentApplicationSetting.Proxy.proxyaddress = getAttributeFromAppSetting(proxyElement, "proxyaddress");
                        currentApplicationSetting.Proxy.scriptLocation = getAttributeFromAppSetting(proxyElement, "scriptLocation");
                    }

                    var bypassListElements = from bpl in defaultProxyElement.Descendants()
                                             where bpl.Name.LocalName == "bypasslist"
                                             select bpl;
                    // Bypass addresses are joined with ';' and the trailing separator is removed,
                    // so add elements "a" and "b" give "a;b". An add element without an address
                    // contributes an empty entry.
                    string sAppSetBypassList = string.Empty;
                    string sAPPValue = string.Empty;
                    foreach (var bpe in bypassListElements.ToList())
                    {
                        foreach (var bpl in (from ba in bpe.Descendants()
                                             where ba.Name.LocalName == "add"
                                             select ba).ToList())
                        {
                            sAPPValue = getAttributeFromAppSetting(bpl, "address");
                            sAppSetBypassList = sAppSetBypassList + sAPPValue + ";";
                        }
                    }
                    sAppSetBypassList = sAppSetBypassList.TrimEnd(';');
                    currentApplicationSetting.BypassList = sAppSetBypassList;
                }

                //compare current proxy application settings and m_proxysettings
                isProxySettingValid = EqualProxySettings(m_currentProxySettings, currentApplicationSetting);

                // Comparison goes through getProxySettingDataString on both sides, so it ignores
                // case and the order of attributes in the file.
                if (isProxySettingValid == false)
                {
                    //save the new setting on appconfig
                    XElement dp = null;
                    if (defaultProxyElements != null)
                    {
                        // RemoveAll strips the attributes and children of each existing
                        // defaultProxy. The first of these now-empty elements is reused below, so
                        // its position inside system.net is kept.
                        foreach (var xeDp in defaultProxyElements.ToList())
                        {
                            xeDp.RemoveAll();
                        }

                        // There is nothing to write only when all four parts are null or empty. In
                        // that case the emptied defaultProxy elements are removed, dp stays null,
                        // and none of the writing steps below runs, since each checks the same
                        // part.
                        if (m_currentProxySettings.enabled != null || m_currentProxySettings.useDefaultCredentials != null ||
                            m_currentProxySettings.Proxy != null || !string.IsNullOrEmpty(m_currentProxySettings.BypassList))
                        {
                            dp = (from defaultProxyElement in sysNetElement.Descendants()
                                  where defaultProxyElement.Name.LocalName == "defaultProxy"
                                  select defaultProxyElement).FirstOrDefault();
                            // A new defaultProxy is appended only when system.net had none.
                            if (dp == null)
                            {
                                dp = new XElement("defaultProxy");
                                sysNetElement.Add(dp);
                            }
                        }
                        else
                        {
                            // When there is nothing to write, the defaultProxy elements are
                            // removed from system.net and its other content is kept.
                            foreach (var xeEmptyDp in defaultProxyElements.ToList())
                            {
                                xeEmptyDp.Remove();
                            }
                        }
                    }

                    if (m_currentProxySettings.enabled != null)
                    {
                        dp.Add(new XAttribute("enabled", m_currentProxySettings.enabled.ToString()));
                    }
                    if (m_currentProxySettings.useDefaultCredentials != null)
                    {
                        dp.Add(new XAttribute("useDefaultCredentials", m_currentProxySettings.useDefaultCredentials.ToString()));
                    }

                    if (!string.IsNullOrEmpty(m_currentProxySettings.BypassList))
                    {
                        XElement byPassList = new XElement("bypasslist");

                        // Splits on ';' and skips empty entries, so "a;;b" writes two add
                        // elements.
                        string[] arrayOfProxyServers = m_currentProxySettings.BypassList.Split(';');
                        foreach (string sProxyServer in arrayOfProxyServers)
                        {
                            if (!string.IsNullOrEmpty(sProxyServer))
                            {
                                XElement add = new XElement("add");
                                add.Add(new XAttribute("address", sProxyServer));
                                byPassList.Add(add);
                            }
                        }

                        dp.Add(byPassList);
                    }

                    // Proxy attributes follow the same rules as convertToXml: switch attributes
                    // are written whenever non-null, and the address and script location only when
                    // non-empty.
                    if (m_currentProxySettings.Proxy != null)
                    {
                        XElement proxy = new XElement("proxy");
                        if (m_currentProxySettings.Proxy.usesystemdefault != null)
                        {
                            proxy.Add(new XAttribute("usesystemdefault", m_currentProxySettings.Proxy.usesystemdefault.ToString()));
                        }
                        if (m_currentProxySettings.Proxy.bypassonlocal != null)
                        {
                            proxy.Add(new XAttribute("bypassonlocal", m_currentProxySettings.Proxy.bypassonlocal.ToString()));
                        }
                        if (m_currentProxySettings.Proxy.autoDetect != null)
                        {
                            proxy.Add(new XAttribute("autoDetect", m_currentProxySettings.Proxy.autoDetect.ToString()));
                        }
                        if (!string.IsNullOrEmpty(m_currentProxySettings.Proxy.proxyaddress))
                        {
                            proxy.Add(new XAttribute("proxyaddress", m_currentProxySettings.Proxy.proxyaddress.ToString()));
                        }
                        if (!string.IsNullOrEmpty(m_currentProxySettings.Proxy.scriptLocation))
                        {
                            proxy.Add(new XAttribute("scriptLocation", m_currentProxySettings.Proxy.scriptLocation.ToString()));
                        }

                        dp.Add(proxy);
                    }

                    // The whole loaded document is saved back over the current application
                    // domain's configuration file, so every other section is written back with the
                    // content it was loaded with.
                    appSettings.Save(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                }

                break;
            }

            return isProxySettingValid;
        }

        /// <summary>
        /// The parameter named m_currentProxySettings hides the field of the same name, so inside
        /// this method it means the first argument. Two nulls are equal. A single null side
        /// compares as an empty data string, so a null object equals one with no attributes set.
        /// </summary>
        private bool EqualProxySettings(Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings m_currentProxySettings,
            Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings p_appConfigProxySettings)
        {
            bool isEqualSettings = true;

            if (m_currentProxySettings != null || p_appConfigProxySettings != null)
            {
                string dataStringCurrentSettings = getProxySettingDataString(m_currentProxySettings);
                string dataStringAppConfigSettings = getProxySettingDataString(p_appConfigProxySettings);

                isEqualSettings = dataStringCurrentSettings.ToLowerInvariant().Equals(dataStringAppConfigSettings.ToLowerInvariant());
            }
            return isEqualSettings;
        }

        /// <summary>
        /// Appends each set attribute as name=value| in a fixed order: enabled,
        /// useDefaultCredentials, bypassList, usesystemdefault, bypassonlocal, autoDetect,
        /// proxyaddress, scriptLocation. For example, enabled "true" plus a Proxy with only
        /// autoDetect "false" gives "enabled=true|autoDetect=false|". A null object gives an empty
        /// string.
        /// </summary>
        private string getProxySettingDataString(Elleza.IXRORIO.Core.DataContracts.Generic.ProxySettings p_oProxySettings)
        {
            StringBuilder sbProxySetting = new StringBuilder();
            if (p_oProxySettings != null)
            {
                if (p_oProxySettings.enabled != null)
                {
                    sbProxySetting.Append("enabled=" + p_oProxySettings.enabled.ToString() + "|");
                }
                if (p_oProxySettings.useDefaultCredentials != null)
                {
                    sbProxySetting.Append("useDefaultCredentials=" + p_oProxySettings.useDefaultCredentials.ToString() + "|");
                }

                // The bypass list goes through Regex.Unescape, so an escaped and a plain form of
                // the same list compare equal; for example, "a\.b" becomes "a.b".
                if (!string.IsNullOrEmpty(p_oProxySettings.BypassList))
                {
                    sbProxySetting.Append("bypassList=" + formatbypassListToDisplay(p_oProxySettings.BypassList.ToString()) + "|");
                }

                if (p_oProxySettings.Proxy != null)
                {
                    if (p_oProxySettings.Proxy.usesystemdefault != null)
                    {
                        sbProxySetting.Append("usesystemdefault=" + p_oProxySettings.Proxy.usesystemdefault.ToString() + "|");
                    }

                    if (p_oProxySettings.Proxy.bypassonlocal != null)
                    {
                        sbProxySetting.Append("bypassonlocal=" + p_oProxySettings.Proxy.bypassonlocal.ToString() + "|");
                    }
                    if (p_oProxySettings.Proxy.autoDetect != null)
                    {
                        sbProxySetting.Append("autoDetect=" + p_oProxySettings.Proxy.autoDetect.ToString() + "|");
                    }
                    if (!string.IsNullOrEmpty(p_oProxySettings.Proxy.proxyaddress))
                    {
                        sbProxySetting.Append("proxyaddress=" + p_oProxySettings.Proxy.proxyaddress.ToString() + "|");
                    }
                    if (!string.IsNullOrEmpty(p_oProxySettings.Proxy.scriptLocation))
                    {
                        sbProxySetting.Append("scriptLocation=" + p_oProxySettings.Proxy.scriptLocation.ToString() + "|");
                    }
                }
            }

            return sbProxySetting.ToString();
        }

        /// <summary>
        /// Returns null when the element or the attribute is missing, and the attribute text
        /// otherwise, even an empty one, so callers can tell an absent attribute from an empty one.
        /// Attributes are matched by local name, ignoring namespace.
        /// </summary>
        private string getAttributeFromAppSetting(XElement p_subElement, string p_sAttributeName)
        {
            string attributeValue = null;
            if (p_subElement != null)
            {
                if (p_subElement.Attributes() != null)
                {
                    var attribute = (from ae in p_subElement.Attributes()
                                     where ae.Name.LocalName == p_sAttributeName
                                     select ae).FirstOrDefault();
                    if (attribute != null)
                    {
                        attributeValue = attribute.Value;
                    }
                }
            }
            return attributeValue;
        }

        /// <summary>
        /// Reads the current application domain's configuration file on every call. A missing or
        /// malformed file makes XDocument.Load throw, and the exception leaves IsProxySettingValid.
        /// </summary>
        private XDocument loadAppConfigSettings()
        {
            XDocument appSettings = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            return appSettings;
        }

        /// <summary>
        /// Goes through the setters, so CurrentProxySettings is rebuilt to the fixed defaults. The
        /// configuration file is not touched until IsProxySettingValid runs.
        /// </summary>
        public void LoadDefaults()
        {
            setDefaults(true);
        }

        /// <summary>
        /// unescape proxybypasslist to display in ui. 
        /// </summary>
        /// <param name="p_proxyBypassList">server proxy bypass list</param>
        /// <returns>unescaped string</returns>
        private string formatbypassListToDisplay(string p_proxyBypassList)
        {
            // Null or empty input gives an empty string without calling Regex.Unescape.
            string unEscapedString = string.Empty;
            if (!string.IsNullOrEmpty(p_proxyBypassList))
            {
                unEscapedString = Regex.Unescape(p_proxyBypassList);
            }
            return unEscapedString;
        }
    }
}
