/*
 * Switches the window's UI language, restores saved settings at startup, and scans the local
 * network and nearby Bluetooth devices. Language_SelectionChanged calls LoadLanguage to swap the
 * merged resource dictionary. It then re-applies every margin and string that was set from the old
 * dictionary and stores the choice through setRegistry. Each setDefault method reads one string
 * value from the shared HKLM key through its get method. When that value is empty it builds a
 * default and writes it back, then applies the value to the UI. startPingThread finds an IPv4
 * gateway and pings every last-octet address from 255 down to 1 under it on a background thread,
 * while getBTDevice runs a blocking Bluetooth discovery.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.ComponentModel;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using Microsoft.Win32;
using System.Security.Cryptography.X509Certificates;
namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// The SelectedIndex cases must match setDefaultLanguage: 0 is zh-TW, 1 is zh-CN and 2 is
        /// en-US. Any other index skips the switch but still writes the current CurrentLanguage to the
        /// registry below.
        /// </summary>
        private void Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Cases 0 and 1 are identical apart from the culture name, and both Chinese options
            // use the wider left margins. Switching between the two Chinese variants therefore
            // leaves the layout as it was, while en-US narrows the margins.
            switch (language.SelectedIndex)
            {
                case 0:
                    // LoadLanguage runs before setLabelUnitType and UHFUI, so any resource they
                    // look up comes from the newly merged dictionary.
                    LoadLanguage("zh-TW");
                    CurrentLanguage = "zh-TW";
                    setLabelUnitType(unitType);
                    ModuleVersionLab.Margin = new Thickness(21, 13, 0, 5);
                    ModuleNumberLab.Margin = new Thickness(21, 13, 0, 5);
                    RFIDRegulationsLab.Margin = new Thickness(21, 13, 0, 5);
                    ModuleVersionTxt.Margin = new Thickness(10, 10, 0, 7);
                    ModuleNumberTxt.Margin = new Thickness(10, 5, 0, 7);
                    RFRegulationsCom.Margin = new Thickness(10, 6, 0, 6);
                    // AutoSeeLevelCom is repositioned only while the manual label is hidden; when
                    // the manual controls are shown its margin is left as it is.
                    if (ManSeeReadLevelLab.Visibility != Visibility.Visible)
                        AutoSeeLevelCom.Margin = new Thickness(54, 5, 0, 5);
                    if (ManRefReadLevelLab.Visibility != Visibility.Visible)
                        AutoRefLevelCom.Margin = new Thickness(54, 5, 0, 5);
                    RibbonSilverTailCom.Margin = new Thickness(42, -40, 0, 5);
                    ShiftRWPositionCom.Margin = new Thickness(-2.5, 5, 0, 5);
                    UHFUI("zh-TW");
                    // Only a result box holding exactly "Success" is converted, so blank boxes and
                    // any other message keep their text. zh-TW and zh-CN use the same two
                    // characters, so a result translated under one Chinese option stays correct
                    // under the other.
                    if (WriteDataUnlockResultTxt.Text == "Success")
                        WriteDataUnlockResultTxt.Text = "成功";
                    if (WriteDataResultTxt.Text == "Success")
                        WriteDataResultTxt.Text = "成功";
                    if (WriteDataLockResultTxt.Text == "Success")
                        WriteDataLockResultTxt.Text = "成功";
                    if (ReadDataResultGen2Txt.Text == "Success")
                        ReadDataResultGen2Txt.Text = "成功";
                    if (UnlockResultTxt1.Text == "Success")
                        UnlockResultTxt1.Text = "成功";
                    if (WriteAccessPwdResultTxt.Text == "Success")
                        WriteAccessPwdResultTxt.Text = "成功";
                    if (LockResultTxt1.Text == "Success")
                        LockResultTxt1.Text = "成功";
                    if (ReadAccessPwdResultTxt.Text == "Success")
                        ReadAccessPwdResultTxt.Text = "成功";
                    if (KillUnlockResultTxt.Text == "Success")
                        KillUnlockResultTxt.Text = "成功";
                    if (WriteKillPwdResultTxt.Text == "Success")
                        WriteKillPwdResultTxt.Text = "成功";
                    if (KillLockResultTxt.Text == "Success")
                        KillLockResultTxt.Text = "成功";
                    if (KillResultTxt.Text == "Success")
                        KillResultTxt.Text = "成功";
                    if (KillResultTxt1.Text == "Success")
                        KillResultTxt1.Text = "成功";
                    break;
                case 1:
                    LoadLanguage("zh-CN");
                    CurrentLanguage = "zh-CN";
                    setLabelUnitType(unitType);
                    ModuleVersionLab.Margin = new Thickness(21, 13, 0, 5);
                    ModuleNumberLab.Margin = new Thickness(21, 13, 0, 5);
                    RFIDRegulationsLab.Margin = new Thickness(21, 13, 0, 5);
                    ModuleVersionTxt.Margin = new Thickness(10, 10, 0, 7);
                    ModuleNumberTxt.Margin = new Thickness(10, 5, 0, 7);
                    RFRegulationsCom.Margin = new Thickness(10, 6, 0, 6);
                    if (ManSeeReadLevelLab.Visibility != Visibility.Visible)
                        AutoSeeLevelCom.Margin = new Thickness(54, 5, 0, 5);
                    if (ManRefReadLevelLab.Visibility != Visibility.Visible)
                        AutoRefLevelCom.Margin = new Thickness(54, 5, 0, 5);
                    RibbonSilverTailCom.Margin = new Thickness(42, -40, 0, 5);
                    ShiftRWPositionCom.Margin = new Thickness(-2.5, 5, 0, 5);
                    UHFUI("zh-CN");
                    if (WriteDataUnlockResultTxt.Text == "Success")
                        WriteDataUnlockResultTxt.Text = "成功";
                    if (WriteDataResultTxt.Text == "Success")
                        WriteDataResultTxt.Text = "成功";
                    if (WriteDataLockResultTxt.Text == "Success")
                        WriteDataLockResultTxt.Text = "成功";
                    if (ReadDataResultGen2Txt.Text == "Success")
                        ReadDataResultGen2Txt.Text = "成功";
                    if (UnlockResultTxt1.Text == "Success")
                        UnlockResultTxt1.Text = "成功";
                    if (WriteAccessPwdResultTxt.Text == "Success")
                        WriteAccessPwdResultTxt.Text = "成功";
                    if (LockResultTxt1.Text == "Success")
                        LockResultTxt1.Text = "成功";
                    if (ReadAccessPwdResultTxt.Text == "Success")
                        ReadAccessPwdResultTxt.Text = "成功";
                    if (KillUnlockResultTxt.Text == "Success")
                        KillUnlockResultTxt.Text = "成功";
                    if (WriteKillPwdResultTxt.Text == "Success")
                        WriteKillPwdResultTxt.Text = "成功";
                    if (KillLockResultTxt.Text == "Success")
                        KillLockResultTxt.Text = "成功";
                    if (KillResultTxt.Text == "Success")
                        KillResultTxt.Text = "成功";
                    if (KillResultTxt1.Text == "Success")
                        KillResultTxt1.Text = "成功";
                    break;
                case 2:
                    LoadLanguage("en-US");
                    CurrentLanguage = "en-US";
                    setLabelUnitType(unitType);
                    ModuleVersionLab.Margin = new Thickness(9, 13, 0, 5);
                    ModuleNumberLab.Margin = new Thickness(9, 13, 0, 5);
                    RFIDRegulationsLab.Margin = new Thickness(9, 13, 0, 5);
                    ModuleVersionTxt.Margin = new Thickness(8, 10, 0, 7);
                    ModuleNumberTxt.Margin = new Thickness(8, 5, 0, 7);
                    RFRegulationsCom.Margin = new Thickness(8, 6, 0, 6);
                    if (ManSeeReadLevelLab.Visibility != Visibility.Visible)
                        AutoSeeLevelCom.Margin = new Thickness(11, 5, 0, 5);
                    if (ManRefReadLevelLab.Visibility != Visibility.Visible)
                        AutoRefLevelCom.Margin = new Thickness(11, 5, 0, 5);
                    RibbonSilverTailCom.Margin = new Thickness(29, -40, 0, 5);
                    ShiftRWPositionCom.Margin = new Thickness(9, 5, 0, 5);
                    UHFUI("en-US");
                    // This is the reverse mapping: only an exact "成功" becomes "Success", and
                    // result text in any other wording stays in the language it was produced in.
                    if (WriteDataUnlockResultTxt.Text == "成功")
                        WriteDataUnlockResultTxt.Text = "Success";
                    if (WriteDataResultTxt.Text == "成功")
                        WriteDataResultTxt.Text = "Success";
                    if (WriteDataLockResultTxt.Text == "成功")
                        WriteDataLockResultTxt.Text = "Success";
                    if (ReadDataResultGen2Txt.Text == "成功")
                        ReadDataResultGen2Txt.Text = "Success";
                    if (UnlockResultTxt1.Text == "成功")
                        UnlockResultTxt1.Text = "Success";
                    if (WriteAccessPwdResultTxt.Text == "成功")
                        WriteAccessPwdResultTxt.Text = "Success";
                    if (LockResultTxt1.Text == "成功")
                        LockResultTxt1.Text = "Success";
                    if (ReadAccessPwdResultTxt.Text == "成功")
                        ReadAccessPwdResultTxt.Text = "Success";
                    if (KillUnlockResultTxt.Text == "成功")
                        KillUnlockResultTxt.Text = "Success";
                    if (WriteKillPwdResultTxt.Text == "成功")
                        WriteKillPwdResultTxt.Text = "Success";
                    if (KillLockResultTxt.Text == "成功")
                        KillLockResultTxt.Text = "Success";
                    if (KillResultTxt.Text == "成功")
                        KillResultTxt.Text = "Success";
                    if (KillResultTxt1.Text == "成功")
                        KillResultTxt1.Text = "Success";
                    break;

            }
            // The unit labels hold a string copied from the dictionary when it was assigned, so
            // they do not follow the dictionary swap on their own. Condition index 4 gets the
            // "GPISheet" text and index 6 gets "dot", and any other index leaves the label
            // untouched.
            if (ConditionGPI1Com.SelectedIndex == 4 || ConditionGPI1Com.SelectedIndex == 6)
            {
                if (ConditionGPI1Com.SelectedIndex == 4)
                {
                    GPI1UnitLab.Content = FindResource("GPISheet") as string;
                }
                else
                {
                    GPI1UnitLab.Content = FindResource("dot") as string;
                }
            }
            // GPI2 to GPI4 repeat the same 4/6 rule, each with its own combo box and unit label.
            if (ConditionGPI2Com.SelectedIndex == 4 || ConditionGPI2Com.SelectedIndex == 6)
            {
                if (ConditionGPI2Com.SelectedIndex == 4)
                {
                    GPI2UnitLab.Content = FindResource("GPISheet") as string;
                }
                else
                {
                    GPI2UnitLab.Content = FindResource("dot") as string;
                }
            }
            if (ConditionGPI3Com.SelectedIndex == 4 || ConditionGPI3Com.SelectedIndex == 6)
            {
                if (ConditionGPI3Com.SelectedIndex == 4)
                {
                    GPI3UnitLab.Content = FindResource("GPISheet") as string;
                }
                else
                {
                    GPI3UnitLab.Content = FindResource("dot") as string;
                }
            }
            if (ConditionGPI4Com.SelectedIndex == 4 || ConditionGPI4Com.SelectedIndex == 6)
            {
                if (ConditionGPI4Com.SelectedIndex == 4)
                {
                    GPI4UnitLab.Content = FindResource("GPISheet") as string;
                }
                else
                {
                    GPI4UnitLab.Content = FindResource("dot") as string;
                }
            }
            setRegistry(CurrentLanguage);

            // The caption is read after LoadLanguage, so the shared message box helper gets the OK
            // text of the newly chosen language.
            PrinterUtility.Tool.MessageBoxManager.OK = FindResource("OK") as string;
        }

        /// <summary>
        /// Loads Language\&lt;name&gt;.xaml as a ResourceDictionary and merges it last, and WPF
        /// lookups give the last merged dictionary precedence for a duplicate key. A load failure
        /// is swallowed, leaving dict null and the merged dictionaries untouched. The title is
        /// still refreshed from whatever dictionary is current.
        /// </summary>
        private void LoadLanguage(string name)
        {
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            ResourceDictionary dict = null;
            try
            {
                dict = Application.LoadComponent(new Uri(@"Language\" + name + ".xaml ", UriKind.Relative)) as ResourceDictionary;
            }
            catch { }
            if (dict != null)
            {
                int MergedDictionariesCount = this.Resources.MergedDictionaries.Count;
                // If nothing was merged yet, the first language added lands at index 0. Because
                // the loop below never removes index 0, that dictionary then stays merged under
                // every later language.
                if (MergedDictionariesCount > 0)
                {
                    // The loop stops at 1, so the dictionary at index 0 is always kept. It runs
                    // from the end, so removing an entry shifts none that are still to go.
                    for (int i = MergedDictionariesCount - 1; i >= 1; i--)
                    {
                        this.Resources.MergedDictionaries.RemoveAt(i);
                    }
                }
                this.Resources.MergedDictionaries.Add(dict);
            }

            // The title follows this precedence: IsIxvenor, then IsRelease, then IsNoBrand. When
            // none of them is set, no lookup is made and the title keeps its current value.
            if (IsIxvenor)
            {
                WindowTitle.Title = FindResource("WindowTitleIxvenor") as string;
            }
            else
            {
                if (IsRelease)
                {
                    WindowTitle.Title =  FindResource("WindowTitleRelease") as string;
                }
                else
                {
                    if (IsNoBrand)
                    {
                        WindowTitle.Title = FindResource("WindowTitleNoBrand") as string;
                    }
                
                }
            }
            
        }

        private void setDefaultLanguage()
        {
            // getRegistry returns "" when no Lan value has been stored yet, and that is the only
            // case treated as having no saved choice.
            string sLAN = getRegistry();
            if (sLAN == "")
            {
                // The OS UI culture name is saved as it is, even when it is not one of the three
                // supported names. For example, "fr-FR" is written, falls to the default case and
                // shows English, and every later start reads "fr-FR" and lands in the same
                // default.
                sLAN = System.Globalization.CultureInfo.CurrentUICulture.Name;
                setRegistry(sLAN);
            }
            switch (sLAN)
            {
                case "zh-TW":
                    // Assigning SelectedIndex raises SelectionChanged when the index actually
                    // changes, which runs Language_SelectionChanged and loads the dictionary. If
                    // the combo box already shows that index, no event fires and only
                    // CurrentLanguage is set here.
                    language.SelectedIndex = 0;
                    CurrentLanguage = sLAN;
                    break;
                case "zh-CN":
                    language.SelectedIndex = 1;
                    CurrentLanguage = sLAN;
                    break;
                case "en-US":
                    language.SelectedIndex = 2;
                    CurrentLanguage = sLAN;
                    break;
                default:
                    // Any unsupported name falls back to English, and CurrentLanguage is set to
                    // "en-US" rather than to the unsupported name.
                    language.SelectedIndex = 2;
                    CurrentLanguage = "en-US";
                    break;
            }
        }

        private void setDefaultTheme()
        {
            // getRegistryTheme yields "" when no Theme value is stored.
            string sTheme = getRegistryTheme();
            switch (sTheme)
            {
                case "Dark":
                    themeCombobox.SelectedIndex = 0;
                    CurrentTheme = sTheme;
                    ThemeFile = "Styles";
                    break;
                case "Light":
                    themeCombobox.SelectedIndex = 1;
                    CurrentTheme = sTheme;
                    ThemeFile = "Styles1";
                    break;
                // An unknown or empty value gets the Dark index and the "Styles" file, but
                // CurrentTheme keeps the raw registry string. On a first run that string is "", so
                // CurrentTheme can differ from the style actually applied.
                default:
                    themeCombobox.SelectedIndex = 0;
                    CurrentTheme = sTheme;
                    ThemeFile = "Styles";
                    break;
            }
        }

        private void setDefaultUI()
        {
            // UIVisibility holds one '1' or '0' character per entry. When nothing is stored, the
            // default built below is written back before use, so later starts read it from the
            // registry.
            UIVisibility = getRegistryUIVisibility();
            if (UIVisibility == "")
            {
                // The default is 100 characters: 12 ones, 18 zeros, 17 ones and 13 zeros, then
                // three runs of 3 ones plus 7 zeros, then 2 ones and 8 zeros. The runs add up in
                // blocks of 30, 30, 10, 10, 10 and 10.
                for (int n = 0; n < 12; n++)
                {
                    UIVisibility = UIVisibility + "1";
                }
                for (int n = 0; n < 18; n++)
                {
                    UIVisibility = UIVisibility + "0";
                }
                for (int n = 0; n < 17; n++)
                {
                    UIVisibility = UIVisibility + "1";
                }
                for (int n = 0; n < 13; n++)
                {
                    UIVisibility = UIVisibility + "0";
                }
                for (int n = 0; n < 3; n++)
                {
                    UIVisibility = UIVisibility + "1";
                }
                for (int n = 0; n < 7; n++)
                {
                    UIVisibility = UIVisibility + "0";
                }
                for (int n = 0; n < 3; n++)
                {
                    UIVisibility = UIVisibility + "1";
                }
                for (int n = 0; n < 7; n++)
                {
                    UIVisibility = UIVisibility + "0";
                }
                for (int n = 0; n < 3; n++)
                {
                    UIVisibility = UIVisibility + "1";
                }
                for (int n = 0; n < 7; n++)
                {
                    UIVisibility = UIVisibility + "0";
                }
                for (int n = 0; n < 2; n++)
                {
                    UIVisibility = UIVisibility + "1";
                }
                for (int n = 0; n < 8; n++)
                {
                    UIVisibility = UIVisibility + "0";
                }

                // This runs only on the default path, so a string already in the registry is never
                // rewritten here.
                setRegistryUIVisibility();
            }

            // It is called on both paths, so AllUISetVisibility sees either the stored string or
            // the freshly written default.
            AllUISetVisibility();
        }

        private void setDefaultPrinterConfigExpand()
        {
            PrinterConfigExpand = getRegistryPrinterConfigExpand();
            if (PrinterConfigExpand == "")
            {
                // The default is 30 characters: one '1' followed by 29 '0's.
                for (int n = 0; n < 1; n++)
                {
                    PrinterConfigExpand = PrinterConfigExpand + "1";
                }
                for (int n = 0; n < 29; n++)
                {
                    PrinterConfigExpand = PrinterConfigExpand + "0";
                }

                setRegistryPrinterConfigExpand();
            }

            // At this point the field and the registry hold the same string, whether it was stored
            // before or just created.
            PrinterConfigExpanderSetIsExpand(PrinterConfigExpand);
        }

        private void setRegistry(string lan)
        {
            // Every setting is stored under HKLM\SOFTWARE\FentaTro. Creating or writing keys under
            // HKLM usually needs administrator rights, and CreateSubKey throws if access is
            // denied.
            Microsoft.Win32.RegistryKey Hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\FentaTro");
            // SetValue with a string argument stores a string registry value, which is the type
            // the get methods cast back to.
            Hkey.SetValue("Lan", lan);
        }

        private string getRegistry()
        {
            // OpenSubKey returns null when the key does not exist. The key is then created, which
            // needs the same rights as writing it, and all four get methods follow this pattern.
            Microsoft.Win32.RegistryKey Hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\FentaTro");
            string sResult = null;
            if (Hkey == null)
            {
                Hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\FentaTro");
            }
            // A missing value maps to "", the value every setDefault method treats as having no
            // saved setting.
            if (Hkey.GetValue("Lan") == null)
            {
                sResult = "";
            }
            else
            {
                // The key is opened a second time for the read. The cast throws
                // InvalidCastException if Lan was stored as a non-string value.
                sResult = ((System.String)Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\FentaTro").GetValue("Lan"));
            }
            return sResult;
        }

        private void setRegistryTheme(string theme)
        {
            Microsoft.Win32.RegistryKey Hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\FentaTro");
            // Any string is stored, but setDefaultTheme recognizes only "Dark" and "Light".
            Hkey.SetValue("Theme", theme);
        }

        public string getRegistryTheme()
        {
            Microsoft.Win32.RegistryKey Hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\FentaTro");
            string sResult = null;
            if (Hkey == null)
            {
                Hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\FentaTro");
            }
            // It follows the same pattern as getRegistry: the key is created if missing, and an
            // absent Theme value comes back as "".
            if (Hkey.GetValue("Theme") == null)
            {
                sResult = "";
            }
            else
            {
                sResult = ((System.String)Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\FentaTro").GetValue("Theme"));
            }
            return sResult;
        }

        private void setRegistryUIVisibility()
        {
            Microsoft.Win32.RegistryKey Hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\FentaTro");
            // Writes the current UIVisibility field rather than a parameter, so the field must be
            // set before the call, as setDefaultUI does.
            Hkey.SetValue("UIVisibility", UIVisibility);
        }

        public string getRegistryUIVisibility()
        {
            Microsoft.Win32.RegistryKey Hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\FentaTro");
            string sResult = null;
            if (Hkey == null)
            {
                Hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\FentaTro");
            }
            // An absent value returns "", which makes setDefaultUI build and save its
            // 100-character default.
            if (Hkey.GetValue("UIVisibility") == null)
            {
                sResult = "";
            }
            else
            {
                sResult = ((System.String)Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\FentaTro").GetValue("UIVisibility"));
            }
            return sResult;
        }

        private void setRegistryPrinterConfigExpand()
        {
            Microsoft.Win32.RegistryKey Hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\FentaTro");
            // Like setRegistryUIVisibility, this stores the field's current value, so the field
            // must be updated before the call.
            Hkey.SetValue("PrinterConfigExpand", PrinterConfigExpand);
        }

        public string getRegistryPrinterConfigExpand()
        {
            Microsoft.Win32.RegistryKey Hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\FentaTro");
            string sResult = null;
            if (Hkey == null)
            {
                Hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\FentaTro");
            }
            // An absent value returns "", which triggers the 30-character default in
            // setDefaultPrinterConfigExpand.
            if (Hkey.GetValue("PrinterConfigExpand") == null)
            {
                sResult = "";
            }
            else
            {
                sResult = ((System.String)Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\FentaTro").GetValue("PrinterConfigExpand"));
            }
            return sResult;
        }

        public void startPingThread()
        {
            // The thread starts only when gateway is non-null after the scan. As a background
            // thread, it does not keep the process alive when the window closes.
            DisplayGatewayAddresses();
            if (gateway != null)
            {
                ThreadPingIP = new Thread(new ThreadStart(ping));
                ThreadPingIP.IsBackground = true;
                ThreadPingIP.Start();
            }
        }

        /// <summary>
        /// Walks every interface and each of its gateway addresses, overwriting gateway with each
        /// IPv4 one. Interfaces are not filtered by their state, so with several gateways the last
        /// IPv4 match wins, and IPv6-only gateways never set the field.
        /// </summary>
        public void DisplayGatewayAddresses()
        {
            // Get a list of all network interfaces (usually one per network card, dialup, and VPN connection)
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface network in networkInterfaces)
            {
                // Read the IP configuration for each network
                IPInterfaceProperties properties = network.GetIPProperties();

                // Each network interface may have multiple gateway addresses
                // Most it will have only one gateway address, 
                // but there is typically no gateway for the VPN or loopback interfaces
                if (properties.GatewayAddresses.Count > 0)
                {
                    // Only the interface description is written to the console; the chosen address
                    // is not.
                    Console.WriteLine(network.Description);


                    foreach (GatewayIPAddressInformation address in properties.GatewayAddresses)
                    {
                        // Compares the enum's name, and AddressFamily.InterNetwork is IPv4, so
                        // IPv6 gateway addresses are skipped.
                        if (address.Address.AddressFamily.ToString().Equals("InterNetwork"))
                        {
                            gateway = address.Address.ToString();
                        }
                    }
                }
            }


        }

        public void ping()
        {

            // Sweeps the gateway's range synchronously on the ping thread, one address at a time,
            // with each send waiting up to the timeout for a reply.
            Ping pingSender = new Ping();
            PingOptions options = new PingOptions();

            // Use the default Ttl value which is 128,
            // but change the fragmentation behavior.
            options.DontFragment = true;

            // This two-byte ASCII payload is sent with every echo request.
            string data = "aa";
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            int timeout = 50;

            int index = gateway.LastIndexOf(".");
            string ipPrefix = gateway.Substring(0, index + 1);
            // Any exception from Send ends the rest of the sweep in the empty catch, without
            // reporting it.
            try
            {
                // The loop counts down from .255 to .1, so it makes 255 sends. With the 50 ms
                // timeout and no replies, the sweep takes about 255 × 50 ms, roughly 12.75
                // seconds.
                for (int i = 255; i > 0; i--)
                {
                    PingReply reply = pingSender.Send(ipPrefix + i.ToString(), timeout, buffer, options);

                    // This is reached only after the .1 send, when the sweep is finished, and only
                    // while the thread field is set.
                    if (i == 1 && ThreadPingIP != null)
                    {
                        Console.WriteLine("end");
                        ThreadPingIP.Abort();
                    }
                }

            }
            catch (Exception)
            {
            }

        }

        public BluetoothDeviceInfo[] getBTDevice()
        {
            // Switching the primary radio to Connectable and showing the message box both happen
            // before discovery. MessageBox.Show blocks until the user dismisses it, and
            // DiscoverDevices then runs synchronously on the calling thread, so a UI-thread caller
            // stays blocked until the array is returned.
            BluetoothClient bluetoothClient = new BluetoothClient();
            BluetoothRadio.PrimaryRadio.Mode = RadioMode.Connectable;
            System.Windows.MessageBox.Show(FindResource("BTSearch") as string);
            return bluetoothClient.DiscoverDevices();

        }
    }
}
