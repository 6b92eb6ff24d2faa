/*
 * Builds the settings panel for language, product and drive connection, and keeps the shared
 * settings store and other listeners in step with what is picked. SetInitializeInfo fills the
 * lists from the saved configuration, the language table and the serial ports. Picking a language
 * or product pushes the culture, settings values and notices through InfoCenter and the
 * ProductSelected event. A connection attempt runs on one of two BackgroundWorkers: DoWork stores
 * a drive list in m_lDriveInfo, and the completed handler, back on the UI thread, saves and checks
 * the connection and calls refreshSystemInfo to load the drive's model into the settings. After a
 * lost connection, the one-second reconnect timer polls until a drive of the same model answers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Forms;
using static ServoAPI.app.models.DataStructure;
using System.Threading;
using System.Globalization;
using System.Data;

namespace ServoUI.app.views
{
    /// <summary>
    /// Its child controls are created in InitializeComponent, and m_comResMgr reads the same
    /// resource set again later so texts and layout can be reapplied after a culture change.
    /// </summary>
    public class ConfigUserControl : UserControl
    {

        #region Private member variables
        // Private member variables
        private Dictionary<string, int> _langDict;
        /// <summary>
        /// Set true only after a completed connect handler sees DefaultConnectionExist succeed;
        /// cleared when going offline or on a lost-connection notice, and read by RefreshLanguage
        /// to decide whether to show the connected text.
        /// </summary>
        private bool m_isConfigConnected;
        /// <summary>
        /// Written by whichever worker's DoWork ran last and read by its RunWorkerCompleted handler
        /// on the UI thread; each DoWork sets it to null first, so a failed query leaves no result
        /// from an earlier run.
        /// </summary>
        private List<DriveInfo> m_lDriveInfo;
        /// <summary>
        /// Backing value for IsUSBCommunication; it starts false, so the serial layout applies
        /// until a product choice or refreshSystemInfo sets it.
        /// </summary>
        private bool _isUsbComm = false;
        #endregion

        #region Form UI event
        public ConfigUserControl()
        {
            // Must run first, because every control touched below is created there.
            InitializeComponent();

            // Port and serial labels start disabled, which matches the serial layout that
            // refreshConnectionLayout gives with the manual box unchecked.
            this.portNumLabel.Enabled = false;
            this.baudLabel.Enabled = false;
            this.stopBitLabel.Enabled = false;
            this.DataLabel.Enabled = false;
            this.parityLabel.Enabled = false;

            // A second resource manager for this control's type, kept so RefreshLanguage can
            // reread texts, positions and sizes for whatever culture is in effect at that time.
            m_comResMgr = new ComponentResourceManager(typeof(ConfigUserControl));
            m_isConfigConnected = false;

            // Maps each language name shown in the list to its cid from the language table; filled
            // by initLangListBox and read when the selection changes.
            _langDict = new Dictionary<string, int>();

            //disable the connectionSettingGroupBox view at offline mode.
            connectionSettingGroupBox.BackColor = System.Drawing.SystemColors.ControlDark;
            // No status text until a connect attempt finishes.
            connectStatusLabel.Text = string.Empty;
        }

        // Description: Initialize data
        public void SetInitializeInfo(object info)
        {
            // The info argument is not read; the stored configuration supplies the default
            // language and product, and a null configuration gives null defaults.
            ConfigurationOption config = ServiceAPI.GetInst().LoadConfiguration(null);
            this.initLangListBox(config?.Language);

            ConnectionOption connection = ServiceAPI.GetInst().LoadConnectionSetting("123");
            // With no saved connection the station defaults to 0x7F, shown as "7F"; otherwise the
            // saved StationNo, converted to a byte, picks the matching two-digit hex entry.
            byte defaultStationID = connection != null ? Convert.ToByte(connection.myComPort.StationNo) : (byte)0x7F;
            this.initStationList(defaultStationID);

            // The product list is filled last because its selection handler may set the station
            // combo to "7F" and re-lay the port and serial controls, so those lists must already
            // be populated.
            this.initComPortList();
            this.initBaudList();
            this.initExtraList();
            this.initProductListBox(config?.Product);
        }

        // Description: Public 'get' function
        public bool IsUSBCommunication
        {
            get
            {
                return _isUsbComm;
            }
            set
            {
                _isUsbComm = value;
                // Each set reapplies refreshConnectionLayout with the manual checkbox's current
                // state, even when the value does not change.
                refreshConnectionLayout(this._isUsbComm, this.manualCheckBox.Checked);
            }
        }

        /// <summary>
        /// Get the current language ID
        /// </summary>/
        public string LangSelected
        {
            get
            {
                // The cast gives null when nothing is selected.
                return (string)this.SetupLangComboBox.SelectedItem;
            }
        }

        /// <summary>
        /// Get the current productID ID
        /// </summary>/
        public string ProdSelected
        {
            get
            {
                return (string)this.SetupProductComboBox.SelectedItem;
            }
        }

        #endregion

        #region Language
        /// <summary>
        /// Loads table 3 from the database service as rows of cid, language and font, fills the
        /// combo and _langDict, registers each language's font with PageManager, then selects the
        /// default.
        /// </summary>
        private void initLangListBox(string defaultLang = null)
        {
            DataTable table = ServiceAPI.GetInst().DBE_getTableData(3);
            // A null or empty table leaves the combo untouched and no language selected.
            if (table != null)
            {
                if (table.Rows.Count > 0)
                {
                    this.SetupLangComboBox.Items.Clear();
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        int cid = Convert.ToInt32(table.Rows[i]["cid"]);
                        string language = table.Rows[i]["language"].ToString();
                        this._langDict.Add(language, cid);

                        string font = table.Rows[i]["font"].ToString();
                        if (PageManager.GetInst() != null)
                        {
                            // The font text must hold a comma and the size must contain "pt": for
                            // example "Arial,9pt" gives name "Arial" and, from the text before
                            // "pt", size 9.
                            string[] keyValue = font.Split(',');
                            float fontSize = float.Parse(keyValue[1].Substring(0, keyValue[1].IndexOf("pt")));
                            PageManager.GetInst().AddLanguage(language, keyValue[0], fontSize);
                        }

                        this.SetupLangComboBox.Items.Add(language);
                    }

                    // Setting the selection raises SetupLangComboBox_SelectedIndexChanged, which
                    // applies the culture and language ID right away, so _langDict must already be
                    // filled.
                    if (defaultLang != null)
                        this.SetupLangComboBox.SelectedItem = defaultLang;
                    else
                        this.SetupLangComboBox.SelectedIndex = 0;

                    if (PageManager.GetInst() != null)
                        PageManager.GetInst().SetCurrentLanguage(this.SetupLangComboBox.SelectedItem.ToString());
                }

            }
        }

        /// <summary>
        /// Marking the wheel event handled keeps scrolling over the closed list from changing the
        /// language; WinForms raises MouseWheel with HandledMouseEventArgs, which makes the cast
        /// hold.
        /// </summary>
        private void SetupLangComboBox_MouseWheel(object sender, MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;
        }

        /// <summary>
        /// Maps the shown text to a UI culture, sends the language's cid to the command layer,
        /// reapplies this control's texts and tells other listeners with a TYPE_LANGUAGE notice.
        /// </summary>
        private void SetupLangComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedText = this.SetupLangComboBox.Text;
            // Exact text match; any text other than the two named ones falls through to zh-Hans.
            if (selectedText.Equals("ENGLISH"))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            }
            else if (selectedText.Equals("繁體中文"))//Traditional Chinese
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-TW");
            }
            else //Simplified Chinese
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-Hans");
            }
            // The language notice reaches the main window and the pages from other threads, which
            // take this culture too.
            CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            // The text must be a key loaded by initLangListBox; the cid is sent as a string.
            CommandManager.CmdInst.CommandConfig.SetLanguageID(_langDict[selectedText].ToString()); //current drive's language related to database
            if(PageManager.GetInst() != null)
                PageManager.GetInst().SetCurrentLanguage(selectedText);

            // Runs after the culture is set, so m_comResMgr reads resources for the new culture.
            this.RefreshLanguage();
            InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_LANGUAGE, selectedText, PageType.NONE);
        }

        #endregion

        #region Product select ComboBox

        /// <summary>
        /// Fills the product combo from the command layer's list and selects the saved product, or
        /// index 1 when none is saved; a null or empty list leaves a single disabled "---" entry.
        /// </summary>
        private void initProductListBox(string defaultProduct = null)
        {
            List<string> productList = CommandManager.CmdInst.CommandConfig.GetProductList();
            if (productList != null && productList.Count != 0)
            {
                this.SetupProductComboBox.Items.Clear();
                for (int i = 0; i < productList.Count; i++)
                {
                    this.SetupProductComboBox.Items.Add(productList[i]);
                }

                // Either selection raises SetupProductComboBox_SelectedIndexChanged, which sets
                // sampling frequency, resolution and the USB layout for that product.
                if (defaultProduct != null)
                    this.SetupProductComboBox.SelectedItem = defaultProduct;
                else
                    this.SetupProductComboBox.SelectedIndex = 1;
            }
            else
            {
                // Selecting "---" still runs the selection handler, which takes its last branch:
                // 10000, Bit20 and no MSC.
                this.SetupProductComboBox.Items.Add("---");
                this.SetupProductComboBox.SelectedIndex = 0;
                this.SetupProductComboBox.Enabled = false;
            }

            // Sent after the selection handler, so listeners see TYPE_MSC_MODE true last, whatever
            // the handler announced.
            InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_MSC_MODE, true, PageType.NONE);
        }

        /// <summary>
        /// Picks per-family defaults by substring of the product name: "ISA-7" is serial with MSC,
        /// using 8000 and Bit17 when the name also contains "X" and 10000 and Bit20 otherwise;
        /// "ISA-8" is USB with 16000, Bit23 and the station fixed at 0x7F; anything else gets 10000
        /// and Bit20 without MSC. It then stores the product, raises notices and fires
        /// ProductSelected.
        /// </summary>
        private void SetupProductComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ProductSelectEventArgs args = new ProductSelectEventArgs();
            bool supportMsc = true;
            // Re-enabled for every choice; only the ISA-8 branch locks it again.
            this.stationComboBox.Enabled = true;

            // Contains, not equality: a name such as "ISA-7X" matches this branch and then the "X"
            // check.
            if (this.SetupProductComboBox.SelectedItem.ToString().Contains("ISA-7"))
            {
                supportMsc = true;
                this.IsUSBCommunication = false;
                if (this.SetupProductComboBox.SelectedItem.ToString().Contains("X"))
                {
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY, 8000);
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_ENCODER_RESOLUTION, DriveProductResolution.Bit17);
                }
                else
                {
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY, 10000);
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_ENCODER_RESOLUTION, DriveProductResolution.Bit20);
                }
            }
            else if (this.SetupProductComboBox.SelectedItem.ToString().Contains("ISA-8"))
            {
                supportMsc = false;
                // USB disables the baud, data, parity and stop fields; the port combo then follows
                // the manual checkbox.
                this.IsUSBCommunication = true;
                InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY, 16000);
                InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_ENCODER_RESOLUTION, DriveProductResolution.Bit23);
                // The ID goes straight to the command layer, and the combo is then set to "7F",
                // whose own handler sends the same value (index 126 + 1 = 0x7F).
                CommandManager.CmdInst.CommandConfig.SetDriveStationID(0x7F);
                this.stationComboBox.SelectedItem = "7F";
                stationComboBox.Enabled = false;
            }
            else
            {
                // IsUSBCommunication keeps its earlier value in this branch.
                supportMsc = false;
                InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY, 10000);
                InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_ENCODER_RESOLUTION, DriveProductResolution.Bit20);
            }
            
            // The command layer and the settings store are updated before any notice is raised.
            CommandManager.CmdInst.CommandConfig.SetCurrentProduct(this.SetupProductComboBox.SelectedItem.ToString());
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_PRODUCT_NAME, this.SetupProductComboBox.Text);
            InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_PRODUCT_CHANGED, null);
            InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_MSC_MODE, supportMsc, PageType.NONE);
            
            // prodNo is the combo index, so its meaning depends on the order GetProductList
            // returned.
            args.prodNo = this.SetupProductComboBox.SelectedIndex;
            args.prodName = this.SetupProductComboBox.SelectedItem.ToString();
            args.supportMsc = supportMsc;

            ProductSelected?.Invoke(this, args);
        }

        /// <summary>
        /// Raised by the product selection handler and again by refreshSystemInfo when a connected
        /// drive reports its model.
        /// </summary>
        public event EventHandler<ProductSelectEventArgs> ProductSelected;

        #endregion

        #region Online/offline RadioButton select event
        /// <summary>
        /// Both radio buttons share this handler, and each fires on being checked and unchecked, so
        /// only the one turning checked acts. Going offline after a connect stops monitoring and
        /// announces TYPE_CONNECTION false.
        /// </summary>
        private void onlineOfflineRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if ((sender as RadioButton).Checked)
            {
                if ((sender as RadioButton).Name.Equals("onlineRadioButton"))
                {
                    // Online only unlocks the connection group; no connection is made until the
                    // connect button is pressed.
                    this.connectionSettingGroupBox.Enabled = true;
                    this.connectionSettingGroupBox.BackColor = System.Drawing.Color.LightBlue;
                }
                else
                {
                    if (m_isConfigConnected)
                    {
                        m_isConfigConnected = false;
                        // Monitoring stops before the disconnected notice goes out.
                        PageManager.GetInst().StopMonitor();
                        InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_CONNECTION, false);
                    }

                    // Restores the pre-connect controls: a successful connect hides the connect
                    // button and locks the product combo, and this undoes both.
                    this.autoDetectButton.Visible = true;
                    this.connectionSettingGroupBox.Enabled = false;
                    this.connectionSettingGroupBox.BackColor = System.Drawing.SystemColors.ControlDark;
                    this.connectStatusLabel.Text = string.Empty;
                    this.SetupProductComboBox.Enabled = true;
                }
            }
            this.Cursor = Cursors.Default;
        }
        #endregion

        #region COM port manual connection
        /// <summary>
        /// Lists the system's serial port names, or a single "None" entry when there are none, and
        /// selects the first; the refresh button calls it as well.
        /// </summary>
        private void initComPortList()
        {
            string[] COMPorts = SerialPort.GetPortNames();
            this.portComboBox.Items.Clear();
            if (COMPorts.Length != 0)
            {
                foreach (string str in COMPorts)
                {
                    this.portComboBox.Items.Add(str);
                }
            }
            else
            {
                this.portComboBox.Items.Add("None");
            }

            this.portComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds "01" to "7F" (127 entries) so that index i-1 holds station i, which
        /// stationComboBox_SelectedIndexChanged relies on when it adds one to the index.
        /// </summary>
        private void initStationList(byte defaultStationID)
        {
            List<string> stationList = new List<string>();
            // i runs from 1 to 127, and the loop ends when i reaches 128.
            for (int i = 1; (Byte)i <= 0x7F; i++)
            {
                stationList.Add(i.ToString("X2"));
            }

            this.stationComboBox.Items.AddRange(stationList.ToArray());
            // The selection raises the station handler, which sends the ID to the command layer; a
            // default outside 1..0x7F matches no entry.
            this.stationComboBox.SelectedItem = defaultStationID.ToString("X2");
        }

        private void initBaudList()
        {
            List<string> baud = new List<string>();
            string[] baudRateType = new string[] { "4800", "9600", "19200", "38400", "57600", "115200", "450000" };
            baud.AddRange(baudRateType);

            this.baudComboBox.Items.AddRange(baud.ToArray());
            // Exact text match; if "38400" were missing, findMatch would return 0 and the first
            // rate would be chosen.
            this.baudComboBox.SelectedIndex = findMatch(this.baudComboBox, "38400");
        }

        /// <summary>
        /// Defaults use first-character matching: "8" picks "8 bits", "N" picks "None", "2" picks
        /// "2 bits". These are the same one-letter codes the connect button builds and the
        /// auto-detect handler reads back.
        /// </summary>
        private void initExtraList()
        {
            string[] data = new string[] { "7 bits", "8 bits" };
            this.dataComboBox.Items.AddRange(data);
            this.dataComboBox.SelectedIndex = findMatch(this.dataComboBox, "8", false);

            string[] parity = new string[] { "None", "Odd", "Even" };
            this.parityComboBox.Items.AddRange(parity);
            this.parityComboBox.SelectedIndex = findMatch(this.parityComboBox, "N", false);

            string[] stop = new string[] { "1 bit", "2 bits" };
            this.stopComboBox.Items.AddRange(stop);
            this.stopComboBox.SelectedIndex = findMatch(this.stopComboBox, "2", false);
        }

        #endregion

        #region Auto detect & Manual connect button event
        /// <summary>
        /// With the manual box checked, starts bwManualConnect with the chosen port, baud and a
        /// settings code. Otherwise it rebuilds the port list and starts bwAutoDetect, or reports
        /// no connection when no ports exist. The button stays disabled until a completed handler
        /// enables it again.
        /// </summary>
        private void autoDetectButton_Click(object sender, EventArgs e)
        {
            this.autoDetectButton.Enabled = false;
            this.connectStatusLabel.Text = string.Empty;
            if (manualCheckBox.Checked)
            {
                //manual connection
                Application.UseWaitCursor = true;
                
                // Each combo gives its first character, and "R" is appended: for example 8 bits,
                // None and 2 bits give "8N2R".
                string dataBit = this.dataComboBox.Text.Substring(0, 1);
                string parityBit = this.parityComboBox.Text.Substring(0, 1);
                string stopBit = this.stopComboBox.Text.Substring(0, 1);
                string settingBits = dataBit + parityBit + stopBit + "R";

                // The ComPort reaches bwManualConnect_DoWork as e.Argument; the disabled button
                // keeps a second RunWorkerAsync from being issued while this worker is busy.
                bwManualConnect.RunWorkerAsync(new ComPort(null, this.portComboBox.Text, this.baudComboBox.Text, settingBits, "1"));
            }
            else
            {
                //auto detect connection
                string[] COMPorts = SerialPort.GetPortNames();
                if (COMPorts.Length != 0)
                {
                    // The list is rebuilt with nothing selected; the completed handler selects the
                    // detected port.
                    this.portComboBox.Items.Clear();
                    foreach (string str in COMPorts)
                    {
                        this.portComboBox.Items.Add(str);
                    }

                    Application.UseWaitCursor = true;
   
                    // Cancel is offered only for auto detection.
                    this.cancelDetectButton.Enabled = true;
                    this.cancelDetectButton.Visible = true;
                    this.bwAutoDetect.RunWorkerAsync();
                }
                else
                {
                    this.portComboBox.Items.Clear();
                    this.portComboBox.Items.Add("None");
                    this.portComboBox.SelectedIndex = 0;

                    this.connectStatusLabel.ForeColor = System.Drawing.Color.Red;
                    this.connectStatusLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_NO_CONNECTION");
                    this.autoDetectButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Passes true to stop the detection that DoWork started with false; the worker still
        /// completes, and its handler reports the outcome.
        /// </summary>
        private void cancelDetectButton_Click(object sender, EventArgs e)
        {
            CommandManager.CmdInst.CommandConfig.StartStopAutoDetection(true);
            (sender as Button).Enabled = false;
        }

        #endregion

        #region COM port Comboboxes event
        private void refreshPortButton_Click(object sender, EventArgs e)
        {
            this.initComPortList();
        }

        /// <summary>
        /// Station ID is index + 1: index 0 ("01") sends 1 and index 126 ("7F") sends 0x7F, which
        /// holds only while the list order from initStationList is kept.
        /// </summary>
        private void stationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommandManager.CmdInst.CommandConfig.SetDriveStationID(Convert.ToByte((sender as ComboBox).SelectedIndex + 1));

        }

        /// <summary>
        /// Switches the button between the connect text from PageManager and the auto-detect text
        /// from this control's resources, then re-lays the connection fields for the new mode.
        /// </summary>
        private void manualCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool bChecked = (sender as CheckBox).Checked;
            if (bChecked)
            {
                this.autoDetectButton.Text = PageManager.GetInst().GetMultiLanguageString("STRING_CONNECT");
            }
            else
            {
                this.autoDetectButton.Text = m_comResMgr.GetString("autoDetectButton.Text");
                
            }
            this.refreshConnectionLayout(this._isUsbComm, bChecked);
        }

      

        private void saveConnButton_Click(object sender, EventArgs e)
        {
            // Saves under the same key that SetInitializeInfo loads and the completed handlers
            // save to.
            CommandManager.CmdInst.CommandConfig.SaveConnection("123");
        }

        #endregion

        #region Auto&Manual connect thread event

        /// <summary>
        /// Runs on a worker thread, so it touches no controls, only the command layer and
        /// m_lDriveInfo.
        /// </summary>
        private void bwAutoDetect_DoWork(object sender, DoWorkEventArgs e)
        {
            CommandManager.CmdInst.CommandConfig.StartStopAutoDetection(false);

            m_lDriveInfo = null;
            m_lDriveInfo = CommandManager.CmdInst.CommandConfig.GetDriveOption(ConnectMethod.Auto);
        }

        /// <summary>
        /// Runs on the UI thread. It looks for a "COM port" entry whose DetectResult names a listed
        /// port, saves and checks that connection, loads the drive's model, copies the detected
        /// settings into the combos and locks the panel. Any other outcome falls through to a
        /// Retry/Cancel prompt.
        /// </summary>
        private void bwAutoDetect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_lDriveInfo != null)
            {
                // Clears the selection so a failed detect shows no port.
                portComboBox.SelectedIndex = -1;
                foreach (DriveInfo info in m_lDriveInfo)
                {
                    if (info.item.Equals("COM port"))
                    {
                        // Counts items in the port combo so the matched one can be selected after
                        // connecting.
                        int index = 0;
                        foreach (object oItem in portComboBox.Items)
                        {
                            if (Convert.ToString(oItem) == info.DetectResult)
                            {
                                // Saved first, then checked with DefaultConnectionExist; a failed
                                // check moves on to the next port item.
                                CommandManager.CmdInst.CommandConfig.SaveConnection("123");

                                if (CommandManager.CmdInst.CommandConfig.DefaultConnectionExist() == ConnectStatus.ConnectSuccess)
                                {
                                    CommandManager.CmdInst.CommandConfig.SetLatencyTimerOfDongle(1);
                                    // Reads the model from the drive and updates the product combo
                                    // and settings store before the status is shown.
                                    refreshSystemInfo();

                                    m_isConfigConnected = true;
                                
                                    this.connectStatusLabel.ForeColor = System.Drawing.Color.Green;
                                    this.connectStatusLabel.Text = Convert.ToString(oItem) + PageManager.GetInst().GetMultiLanguageString("STRING_ISCONNECTED");
                                    this.portComboBox.SelectedIndex = index;
                                    // DetectList[0] holds the baud text and DetectList[1] a code
                                    // of at least three characters read by position: for example
                                    // "8N2" sets 8 bits, None and 2 bits through first-character
                                    // matching.
                                    this.baudComboBox.SelectedIndex = findMatch(baudComboBox, info.DetectList[0]);
                                    this.dataComboBox.SelectedIndex = findMatch(this.dataComboBox, info.DetectList[1].Substring(0, 1), false);
                                    this.parityComboBox.SelectedIndex = findMatch(this.parityComboBox, info.DetectList[1].Substring(1, 1), false);
                                    this.stopComboBox.SelectedIndex = findMatch(this.stopComboBox, info.DetectList[1].Substring(2, 1), false);

                                    this.autoDetectButton.Enabled = true;
                                    // Hiding the connect button and locking the group and product
                                    // combo keep the settings fixed while connected; choosing
                                    // offline restores them.
                                    this.autoDetectButton.Visible = false;
                                    this.connectionSettingGroupBox.Enabled = false;
                                    this.cancelDetectButton.Visible = false;
                                    this.SetupProductComboBox.Enabled = false;

                                    Application.UseWaitCursor = false;
                                    // Returning here skips the failure prompt below.
                                    return;
                                }
                            }

                            index++;
                        }
                    }
                }
            }

            //fail, return 
            if (MessageBox.Show(this, PageManager.GetInst().GetMultiLanguageString("STRING_NO_USABLE_CONNECTION"), string.Empty, MessageBoxButtons.RetryCancel) == DialogResult.Retry)
            {
                // Retry restarts detection from this completed handler, where the worker no longer
                // counts as busy; the wait cursor stays on and the connect button stays disabled.
                this.cancelDetectButton.Enabled = true;
                this.bwAutoDetect.RunWorkerAsync();
            }
            else
            {
                // Cancel returns the panel to its pre-connect state with a red no-connection
                // message.
                this.connectStatusLabel.ForeColor = System.Drawing.Color.Red;
                this.connectStatusLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_NO_CONNECTION");

                this.autoDetectButton.Enabled = true;
                this.autoDetectButton.Visible = true;
                this.cancelDetectButton.Visible = false;
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Passes the ComPort built by the connect button to the command layer; runs off the UI
        /// thread.
        /// </summary>
        private void bwManualConnect_DoWork(object sender, DoWorkEventArgs e)
        {
            m_lDriveInfo = null;
            m_lDriveInfo = CommandManager.CmdInst.CommandConfig.GetDriveOption(ConnectMethod.Manual, e.Argument);
        }

        /// <summary>
        /// Matches ports the same way as the auto-detect handler, but an "ERROR" entry shows its
        /// DetectResult in a message box, and a failure gives no retry prompt. The combos keep what
        /// the user chose.
        /// </summary>
        private void bwManualConnect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_lDriveInfo != null)
            {
                foreach (DriveInfo info in m_lDriveInfo)
                {
                    if (info.item.Equals("ERROR"))
                    {
                        MessageBox.Show(info.DetectResult);
                    }
                    else if (info.item.Equals("COM port"))
                    {
                        // No index is kept here, because the user already picked the port.
                        foreach (object oItem in portComboBox.Items)
                        {
                            if (Convert.ToString(oItem) == info.DetectResult)
                            {
                                CommandManager.CmdInst.CommandConfig.SaveConnection("123");

                                if (CommandManager.CmdInst.CommandConfig.DefaultConnectionExist() == ConnectStatus.ConnectSuccess)
                                {
                                    CommandManager.CmdInst.CommandConfig.SetLatencyTimerOfDongle(1);
                                    refreshSystemInfo();

                                    m_isConfigConnected = true;

                                    this.connectStatusLabel.ForeColor = System.Drawing.Color.Green;
                                    this.connectStatusLabel.Text = Convert.ToString(oItem) + PageManager.GetInst().GetMultiLanguageString("STRING_ISCONNECTED");

                                    this.autoDetectButton.Enabled = true;
                                    this.autoDetectButton.Visible = false;
                                    this.connectionSettingGroupBox.Enabled = false;
                                    this.SetupProductComboBox.Enabled = false; //IF use manual, that productComboBox will be locked. 

                                    Application.UseWaitCursor = false;
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // Reached on any failure: a null list, no matching port, or a failed connection check.
            this.connectStatusLabel.ForeColor = System.Drawing.Color.Red;
            this.connectStatusLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_NO_CONNECTION");

            this.autoDetectButton.Enabled = true;
            Application.UseWaitCursor = false;
        }

        #endregion

        #region Support function

        /// <summary>
        /// Returns the index of the first item whose text equals obj or, with allMatched false, the
        /// first item whose first character equals it. Null or no match gives 0, so the first item
        /// is chosen rather than none: for example "N" against None/Odd/Even gives 0, and "E" gives
        /// 2.
        /// </summary>
        private int findMatch(ComboBox cb, object obj, bool allMatched = true)
        {
            if (obj == null)
                return 0;

            int index = 0;
            foreach (object oItem in cb.Items)
            {
                if (allMatched)
                {
                    if (Convert.ToString(oItem).Equals(Convert.ToString(obj)))
                        return index;
                }
                else
                {
                    if (Convert.ToString(oItem).Substring(0, 1).Equals(Convert.ToString(obj)))
                        return index;
                }

                index++;
            }

            return 0;
        }

        /// <summary>
        /// For USB, baud, data, parity and stop are disabled whatever the mode, and only the port
        /// combo and label follow the manual flag. For serial every field and label follows the
        /// manual flag, so auto-detect mode shows them all disabled.
        /// </summary>
        private void refreshConnectionLayout(bool isUSB, bool isManualConnect)
        {
            if (isUSB)
            {
                this.baudComboBox.Enabled = false;
                this.dataComboBox.Enabled = false;
                this.parityComboBox.Enabled = false;
                this.stopComboBox.Enabled = false;

                this.baudLabel.Enabled = false;
                this.stopBitLabel.Enabled = false;
                this.DataLabel.Enabled = false;
                this.parityLabel.Enabled = false;

                if (isManualConnect)
                {
                    this.portComboBox.Enabled = true;
                    this.portNumLabel.Enabled = true;
                }
                else
                {
                    this.portComboBox.Enabled = false;
                    this.portNumLabel.Enabled = false;
                }
            }
            else
            {
                this.portComboBox.Enabled = isManualConnect;
                this.baudComboBox.Enabled = isManualConnect;
                this.dataComboBox.Enabled = isManualConnect;
                this.parityComboBox.Enabled = isManualConnect;
                this.stopComboBox.Enabled = isManualConnect;

                this.portNumLabel.Enabled = isManualConnect;
                this.baudLabel.Enabled = isManualConnect;
                this.stopBitLabel.Enabled = isManualConnect;
                this.DataLabel.Enabled = isManualConnect;
                this.parityLabel.Enabled = isManualConnect;
            }
        }

        //try to connect automatically
        public void TryToReconnect()
        {
            // Starts the one-second timer; each tick polls the default connection.
            this.timerReconnect.Enabled = true;
        }

        //stop reconnecting timer
        public void StopReconnect()
        {
            this.timerReconnect.Enabled = false;
        }

        // 取得驅動器型號 
        private bool refreshSystemInfo(bool isReconnection = false)
        {
            // Defaults used when the drive reports no model are MSC true, 10000 and Bit20;
            // eSystemModel starts from the stored model so the reconnection check can compare
            // against it.
            bool bMSCFlag = true;
            string sProduct = string.Empty;
            int iSamplingFrq = 10000;
            DriveProductModel eSystemModel = (DriveProductModel)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_PRODUCT_MODEL);
            DriveProductResolution eEncoderRes = DriveProductResolution.Bit20;

            DriveProductInfo prodInfo = CommandManager.CmdInst.CommandConfig.GetProductCode();
            // On reconnection only the model is checked: a null product or a different model
            // returns false and changes no settings, while a match clears the disconnected flag
            // and announces the connection.
            if (isReconnection)
            {
                if(prodInfo == null || prodInfo.Model != (int)eSystemModel)
                {
                    Console.WriteLine("refreshSystemInfo: cannot get product model or inconsistent model");
                    return false;
                }
                else
                {
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED, false);
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_CONNECTION, true);
                    return true;
                }
            }

            if (prodInfo != null && prodInfo.Model != 0)
            {
                // Bit 0x02 of Function becomes the MSC flag: Function 3 gives true, 1 gives false.
                bMSCFlag = ((prodInfo.Function & 0x02) == 0x02);
                // The enum name with underscores turned into hyphens becomes the product text, for
                // example ISA_7 becomes "ISA-7", which must equal an item in the product combo to
                // be selected.
                sProduct = Enum.GetName(typeof(DriveProductModel), prodInfo.Model).Replace('_', '-');
                iSamplingFrq = prodInfo.SamplingFreq;
                eSystemModel = (DriveProductModel)prodInfo.Model;
                eEncoderRes = (DriveProductResolution)prodInfo.Resolution;
            }
            else
            {
                // With model 0 or no product, an error from the command layer returns false; with
                // no error, the drive is treated as ISA-7 with defaults, and MSC support is asked
                // from the service.
                int errCode = 0;
                string errMsg = string.Empty;
                CommandManager.CmdInst.CommandAll.GetErrorMessage(ref errCode, ref errMsg);
                if (errCode != 0)
                    return false;

                bMSCFlag = ServiceAPI.GetInst().IsMSCSupported();
                sProduct = "ISA-7";
                iSamplingFrq = 10000;
                eSystemModel = DriveProductModel.ISA_7;
                eEncoderRes = DriveProductResolution.Bit20;
            }

            // Any product text containing "8" counts as USB: "ISA-8" gives true, "ISA-7" gives
            // false.
            IsUSBCommunication = sProduct.Contains("8");
            CommandManager.CmdInst.CommandConfig.SetCurrentProduct(sProduct);
            // The selection handler is detached while the combo follows the drive, so it neither
            // overwrites the drive-reported frequency and resolution with its per-family defaults
            // nor raises its own notices; it is attached again right after.
            this.SetupProductComboBox.SelectedIndexChanged -= this.SetupProductComboBox_SelectedIndexChanged;
            this.SetupProductComboBox.SelectedItem = sProduct;
            this.SetupProductComboBox.SelectedIndexChanged += this.SetupProductComboBox_SelectedIndexChanged;

            // Every settings value is written before any notice below is raised.
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED, false);
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_PRODUCT_NAME, sProduct);
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_PRODUCT_MODEL, eSystemModel);
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY, iSamplingFrq);
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_ENCODER_RESOLUTION, eEncoderRes);
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_MSC_SUPPORTED, bMSCFlag);
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_HSC_SUPPORTED, CommandManager.CmdInst.CommandHsc.IsHscSupported());
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_TIMEOUT_FLAG, false);
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_SON_SUPPORTED, ServiceAPI.GetInst().IsSONSupported());
            InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_MSIGNAL_SUPPORTED, ServiceAPI.GetInst().IsMultipleSignalsReadSupported());

            InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_PRODUCT_CHANGED, null);
            InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_MSC_MODE, bMSCFlag, PageType.NONE);
            InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_CONNECTION, true);

            // prodNo is the combo's index after the silent selection above.
            ProductSelected?.Invoke(this, new ProductSelectEventArgs()
            {
                prodName = sProduct,
                prodNo = SetupProductComboBox.SelectedIndex,
                supportMsc = bMSCFlag
            });

            return true;
        }

        /// <summary>
        /// Runs on the UI thread. If the default connection answers, the timer stops and the model
        /// is checked, and a mismatch or an exception starts the timer again. If it does not
        /// answer, the main page is told to update and TYPE_DISCONNECTED is set.
        /// </summary>
        private void timerReconnect_Tick(object sender, EventArgs e)
        {
            if (CommandManager.CmdInst.CommandConfig.DefaultConnectionExist() == ConnectStatus.ConnectSuccess)
            {
                try
                {
                    // Stopped first; the branches below start it again when needed.
                    StopReconnect();
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_RECONNECT, false);

                    //check if system info (model) match 
                    if (!refreshSystemInfo(true))
                    {
                        //reconnect successfully but product model mismatch
                        InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_DISPLAY_CHANGED, null, PageType.MAIN);
                        TryToReconnect();
                    }
                }
                catch
                {
                    Console.WriteLine("# Exception!! TryToReconnect");
                    // An exception reports TYPE_RECONNECT true, whereas a model mismatch leaves
                    // the earlier false notice standing.
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_RECONNECT, true);
                    TryToReconnect();
                }
            }
            else
            {
                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_DISPLAY_CHANGED, null, PageType.MAIN);
                // Written only when not yet set, so repeated failing ticks do not rewrite it.
                if(!(bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED))
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED, true);
            }
        }
        #endregion

        #region UI change event
        /// <summary>
        /// Reapplies each control's Location and Size from the resources for the current culture,
        /// then does the same for its children depth-first; the keys are the control's Name plus
        /// ".Location" or ".Size".
        /// </summary>
        private void RefreshLocation(Control control)
        {
            if (control != null)
            {
                System.Drawing.Point point = (System.Drawing.Point)m_comResMgr.GetObject(control.Name + ".Location");
                if (point != null)
                    control.Location = point;

                System.Drawing.Size size = (System.Drawing.Size)m_comResMgr.GetObject(control.Name + ".Size");
                if (size != null)
                    control.Size = size;

                foreach (Control c in control.Controls)
                {
                    RefreshLocation(c);
                }
            }
        }

        /// <summary>
        /// Reapplies font, layout and texts after a culture change; the font comes from PageManager
        /// when it exists and from this control's resources otherwise.
        /// </summary>
        private void RefreshLanguage()
        {
            if (PageManager.GetInst() != null)
                 this.Font = PageManager.GetInst().GetCurrentFont();
            else
                this.Font = (System.Drawing.Font)m_comResMgr.GetObject("$this.Font");

            foreach (Control ctrl in this.Controls)
            {
                RefreshLocation(ctrl);
            }

            // Only the controls listed here get new text; combo contents such as "None", "7 bits"
            // and the port names stay as they were.
            this.LabelLanguage.Text = m_comResMgr.GetString("LabelLanguage.Text");
            this.offlineRadioButton.Text = m_comResMgr.GetString("offlineRadioButton.Text");
            this.onlineRadioButton.Text = m_comResMgr.GetString("onlineRadioButton.Text");
            this.manualCheckBox.Text = m_comResMgr.GetString("manualCheckBox.Text");
            this.groupBox1.Text = m_comResMgr.GetString("groupBox1.Text");
            this.portNumLabel.Text = m_comResMgr.GetString("portNumLabel.Text");
            this.label2.Text = m_comResMgr.GetString("label2.Text");
            this.connectionSettingGroupBox.Text = m_comResMgr.GetString("connectionSettingGroupBox.Text");
            this.cancelDetectButton.Text = m_comResMgr.GetString("cancelDetectButton.Text");
            this.saveConnButton.Text = m_comResMgr.GetString("saveConnButton.Text");
            this.parityLabel.Text = m_comResMgr.GetString("parityLabel.Text");
            this.DataLabel.Text = m_comResMgr.GetString("DataLabel.Text");
            this.baudLabel.Text = m_comResMgr.GetString("baudLabel.Text");
            this.stopBitLabel.Text = m_comResMgr.GetString("stopBitLabel.Text");
            this.groupBox2.Text = m_comResMgr.GetString("groupBox2.Text");
            this.LabelProduct.Text = m_comResMgr.GetString("LabelProduct.Text");

            // Chooses the connect button text by the manual box, as manualCheckBox_CheckedChanged
            // does.
            if (this.manualCheckBox.Checked)
                this.autoDetectButton.Text = PageManager.GetInst().GetMultiLanguageString("STRING_CONNECT");
            else
                this.autoDetectButton.Text = m_comResMgr.GetString("autoDetectButton.Text");

            // The connected status is rebuilt from the selected port item; otherwise any old
            // status, including a no-connection message, is cleared.
            if (this.m_isConfigConnected)
                this.connectStatusLabel.Text = Convert.ToString(this.portComboBox.SelectedItem) + PageManager.GetInst().GetMultiLanguageString("STRING_ISCONNECTED");
            else
                this.connectStatusLabel.Text = string.Empty;
        }
        #endregion

        #region Process system notification
        /// <summary>
        /// This method is used to receive notify info from Main form.
        /// </summary>
        public void NotifyFromMain(NotifyInfo info)
        {
            // Only TYPE_CONNECTION carrying false is acted on; other notices are ignored.
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                if (!(bool)info.Data)
                {
                    if (m_isConfigConnected)
                    {
                        m_isConfigConnected = false;

                        // Invoke runs the radio change on the control's thread. Checking offline
                        // raises onlineOfflineRadioButton_CheckedChanged, which by then sees
                        // m_isConfigConnected false and so does not stop the monitor or announce
                        // the disconnect again.
                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (!this.offlineRadioButton.Checked)
                            {
                                this.offlineRadioButton.Checked = true;
                            }
                        }));
                    }
                    // Reconnection stops, the connection closes and the disconnected flag is set
                    // even when this panel was not the one that connected.
                    StopReconnect();
                    CommandManager.CmdInst.CommandConfig.CloseConnection();
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED, true);
                }
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Holds components that need disposing, here timerReconnect; Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.ComponentModel.ComponentResourceManager m_comResMgr;
        private System.Windows.Forms.Label connectStatusLabel;
        private System.Windows.Forms.Label LabelLanguage;
        private System.Windows.Forms.RadioButton offlineRadioButton;
        private System.Windows.Forms.Button saveConnButton;
        private System.Windows.Forms.RadioButton onlineRadioButton;
        private System.Windows.Forms.CheckBox manualCheckBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button autoDetectButton;
        private System.Windows.Forms.Button refreshPortButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox SetupLangComboBox;
        private System.Windows.Forms.ComboBox stationComboBox;
        private System.Windows.Forms.Label portNumLabel;
        private System.Windows.Forms.ComboBox SetupProductComboBox;
        private System.Windows.Forms.GroupBox connectionSettingGroupBox;
        private System.Windows.Forms.ComboBox portComboBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label LabelProduct;
        private BackgroundWorker bwAutoDetect;
        private System.Windows.Forms.Label baudLabel;
        private System.Windows.Forms.Label DataLabel;
        private System.Windows.Forms.ComboBox baudComboBox;
        private System.Windows.Forms.ComboBox stopComboBox;
        private System.Windows.Forms.Label stopBitLabel;
        private System.Windows.Forms.ComboBox parityComboBox;
        private System.Windows.Forms.Label parityLabel;
        private System.Windows.Forms.ComboBox dataComboBox;
        private BackgroundWorker bwManualConnect;
        private System.Windows.Forms.Button cancelDetectButton;
        /// <summary>
        /// Ticks every 1000 ms while TryToReconnect has it enabled.
        /// </summary>
        private System.Windows.Forms.Timer timerReconnect;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Creates the child controls, applies positions and texts from the resources and wires
        /// each event to its handler; offlineRadioButton starts checked, so the panel opens
        /// offline.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigUserControl));
            this.connectStatusLabel = new System.Windows.Forms.Label();
            this.LabelLanguage = new System.Windows.Forms.Label();
            this.offlineRadioButton = new System.Windows.Forms.RadioButton();
            this.saveConnButton = new System.Windows.Forms.Button();
            this.onlineRadioButton = new System.Windows.Forms.RadioButton();
            this.manualCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.autoDetectButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.SetupLangComboBox = new System.Windows.Forms.ComboBox();
            this.stationComboBox = new System.Windows.Forms.ComboBox();
            this.portNumLabel = new System.Windows.Forms.Label();
            this.SetupProductComboBox = new System.Windows.Forms.ComboBox();
            this.connectionSettingGroupBox = new System.Windows.Forms.GroupBox();
            this.cancelDetectButton = new System.Windows.Forms.Button();
            this.stopComboBox = new System.Windows.Forms.ComboBox();
            this.stopBitLabel = new System.Windows.Forms.Label();
            this.parityComboBox = new System.Windows.Forms.ComboBox();
            this.parityLabel = new System.Windows.Forms.Label();
            this.dataComboBox = new System.Windows.Forms.ComboBox();
            this.DataLabel = new System.Windows.Forms.Label();
            this.baudComboBox = new System.Windows.Forms.ComboBox();
            this.baudLabel = new System.Windows.Forms.Label();
            this.refreshPortButton = new System.Windows.Forms.Button();
            this.portComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.LabelProduct = new System.Windows.Forms.Label();
            this.bwAutoDetect = new System.ComponentModel.BackgroundWorker();
            this.bwManualConnect = new System.ComponentModel.BackgroundWorker();
            this.timerReconnect = new System.Windows.Forms.Timer(this.components);
            this.groupBox1.SuspendLayout();
            this.connectionSettingGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // connectStatusLabel
            // 
            resources.ApplyResources(this.connectStatusLabel, "connectStatusLabel");
            this.connectStatusLabel.BackColor = System.Drawing.Color.Yellow;
            this.connectStatusLabel.ForeColor = System.Drawing.Color.Red;
            this.connectStatusLabel.Name = "connectStatusLabel";
            // 
            // LabelLanguage
            // 
            resources.ApplyResources(this.LabelLanguage, "LabelLanguage");
            this.LabelLanguage.Name = "LabelLanguage";
            // 
            // offlineRadioButton
            // 
            resources.ApplyResources(this.offlineRadioButton, "offlineRadioButton");
            this.offlineRadioButton.Checked = true;
            this.offlineRadioButton.Name = "offlineRadioButton";
            this.offlineRadioButton.TabStop = true;
            this.offlineRadioButton.UseVisualStyleBackColor = true;
            this.offlineRadioButton.CheckedChanged += new System.EventHandler(this.onlineOfflineRadioButton_CheckedChanged);
            // 
            // saveConnButton
            // 
            resources.ApplyResources(this.saveConnButton, "saveConnButton");
            this.saveConnButton.Name = "saveConnButton";
            this.saveConnButton.UseVisualStyleBackColor = true;
            this.saveConnButton.Click += new System.EventHandler(this.saveConnButton_Click);
            // 
            // onlineRadioButton
            // 
            resources.ApplyResources(this.onlineRadioButton, "onlineRadioButton");
            this.onlineRadioButton.Name = "onlineRadioButton";
            this.onlineRadioButton.UseVisualStyleBackColor = true;
            this.onlineRadioButton.CheckedChanged += new System.EventHandler(this.onlineOfflineRadioButton_CheckedChanged);
            // 
            // manualCheckBox
            // 
            resources.ApplyResources(this.manualCheckBox, "manualCheckBox");
            this.manualCheckBox.Name = "manualCheckBox";
            this.manualCheckBox.UseVisualStyleBackColor = true;
            this.manualCheckBox.CheckedChanged += new System.EventHandler(this.manualCheckBox_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.onlineRadioButton);
            this.groupBox1.Controls.Add(this.offlineRadioButton);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // autoDetectButton
            // 
            this.autoDetectButton.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.autoDetectButton, "autoDetectButton");
            this.autoDetectButton.Name = "autoDetectButton";
            this.autoDetectButton.UseVisualStyleBackColor = true;
            this.autoDetectButton.Click += new System.EventHandler(this.autoDetectButton_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // SetupLangComboBox
            // 
            this.SetupLangComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SetupLangComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.SetupLangComboBox, "SetupLangComboBox");
            this.SetupLangComboBox.Name = "SetupLangComboBox";
            this.SetupLangComboBox.SelectedIndexChanged += new System.EventHandler(this.SetupLangComboBox_SelectedIndexChanged);
            this.SetupLangComboBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.SetupLangComboBox_MouseWheel);
            // 
            // stationComboBox
            // 
            this.stationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stationComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.stationComboBox, "stationComboBox");
            this.stationComboBox.Name = "stationComboBox";
            this.stationComboBox.SelectedIndexChanged += new System.EventHandler(this.stationComboBox_SelectedIndexChanged);
            // 
            // portNumLabel
            // 
            resources.ApplyResources(this.portNumLabel, "portNumLabel");
            this.portNumLabel.Name = "portNumLabel";
            // 
            // SetupProductComboBox
            // 
            this.SetupProductComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SetupProductComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.SetupProductComboBox, "SetupProductComboBox");
            this.SetupProductComboBox.Name = "SetupProductComboBox";
            this.SetupProductComboBox.SelectedIndexChanged += new System.EventHandler(this.SetupProductComboBox_SelectedIndexChanged);
            // 
            // connectionSettingGroupBox
            // 
            this.connectionSettingGroupBox.Controls.Add(this.cancelDetectButton);
            this.connectionSettingGroupBox.Controls.Add(this.stopComboBox);
            this.connectionSettingGroupBox.Controls.Add(this.stopBitLabel);
            this.connectionSettingGroupBox.Controls.Add(this.parityComboBox);
            this.connectionSettingGroupBox.Controls.Add(this.parityLabel);
            this.connectionSettingGroupBox.Controls.Add(this.dataComboBox);
            this.connectionSettingGroupBox.Controls.Add(this.DataLabel);
            this.connectionSettingGroupBox.Controls.Add(this.baudComboBox);
            this.connectionSettingGroupBox.Controls.Add(this.baudLabel);
            this.connectionSettingGroupBox.Controls.Add(this.connectStatusLabel);
            this.connectionSettingGroupBox.Controls.Add(this.saveConnButton);
            this.connectionSettingGroupBox.Controls.Add(this.manualCheckBox);
            this.connectionSettingGroupBox.Controls.Add(this.refreshPortButton);
            this.connectionSettingGroupBox.Controls.Add(this.autoDetectButton);
            this.connectionSettingGroupBox.Controls.Add(this.label2);
            this.connectionSettingGroupBox.Controls.Add(this.stationComboBox);
            this.connectionSettingGroupBox.Controls.Add(this.portNumLabel);
            this.connectionSettingGroupBox.Controls.Add(this.portComboBox);
            resources.ApplyResources(this.connectionSettingGroupBox, "connectionSettingGroupBox");
            this.connectionSettingGroupBox.Name = "connectionSettingGroupBox";
            this.connectionSettingGroupBox.TabStop = false;
            // 
            // cancelDetectButton
            // 
            resources.ApplyResources(this.cancelDetectButton, "cancelDetectButton");
            this.cancelDetectButton.Name = "cancelDetectButton";
            this.cancelDetectButton.UseVisualStyleBackColor = true;
            this.cancelDetectButton.Click += new System.EventHandler(this.cancelDetectButton_Click);
            // 
            // stopComboBox
            // 
            this.stopComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.stopComboBox, "stopComboBox");
            this.stopComboBox.FormattingEnabled = true;
            this.stopComboBox.Name = "stopComboBox";
            // 
            // stopBitLabel
            // 
            resources.ApplyResources(this.stopBitLabel, "stopBitLabel");
            this.stopBitLabel.Name = "stopBitLabel";
            // 
            // parityComboBox
            // 
            this.parityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.parityComboBox, "parityComboBox");
            this.parityComboBox.FormattingEnabled = true;
            this.parityComboBox.Name = "parityComboBox";
            // 
            // parityLabel
            // 
            resources.ApplyResources(this.parityLabel, "parityLabel");
            this.parityLabel.Name = "parityLabel";
            // 
            // dataComboBox
            // 
            this.dataComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.dataComboBox, "dataComboBox");
            this.dataComboBox.FormattingEnabled = true;
            this.dataComboBox.Name = "dataComboBox";
            // 
            // DataLabel
            // 
            resources.ApplyResources(this.DataLabel, "DataLabel");
            this.DataLabel.Name = "DataLabel";
            // 
            // baudComboBox
            // 
            this.baudComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.baudComboBox, "baudComboBox");
            this.baudComboBox.FormattingEnabled = true;
            this.baudComboBox.Name = "baudComboBox";
            // 
            // baudLabel
            // 
            resources.ApplyResources(this.baudLabel, "baudLabel");
            this.baudLabel.Name = "baudLabel";
            // 
            // refreshPortButton
            // 
            this.refreshPortButton.BackgroundImage = global::ServoUI.Properties.Resources.Settings_Refresh;
            resources.ApplyResources(this.refreshPortButton, "refreshPortButton");
            this.refreshPortButton.Name = "refreshPortButton";
            this.refreshPortButton.UseVisualStyleBackColor = true;
            this.refreshPortButton.Click += new System.EventHandler(this.refreshPortButton_Click);
            // 
            // portComboBox
            // 
            this.portComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.portComboBox, "portComboBox");
            this.portComboBox.FormattingEnabled = true;
            this.portComboBox.Name = "portComboBox";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.LabelProduct);
            this.groupBox2.Controls.Add(this.SetupProductComboBox);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // LabelProduct
            // 
            resources.ApplyResources(this.LabelProduct, "LabelProduct");
            this.LabelProduct.Name = "LabelProduct";
            // 
            // bwAutoDetect
            // 
            this.bwAutoDetect.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwAutoDetect_DoWork);
            this.bwAutoDetect.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwAutoDetect_RunWorkerCompleted);
            // 
            // bwManualConnect
            // 
            this.bwManualConnect.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwManualConnect_DoWork);
            this.bwManualConnect.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwManualConnect_RunWorkerCompleted);
            // 
            // timerReconnect
            // 
            this.timerReconnect.Interval = 1000;
            this.timerReconnect.Tick += new System.EventHandler(this.timerReconnect_Tick);
            // 
            // ConfigUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.LabelLanguage);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.SetupLangComboBox);
            this.Controls.Add(this.connectionSettingGroupBox);
            this.Controls.Add(this.groupBox2);
            resources.ApplyResources(this, "$this");
            this.Name = "ConfigUserControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.connectionSettingGroupBox.ResumeLayout(false);
            this.connectionSettingGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
