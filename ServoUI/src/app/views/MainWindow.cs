/*
 * Runs the application's main MDI window: a menu strip that opens tool pages, a Window menu
 * listing the open pages, a status strip showing connection, alarm, product and language, and a
 * hideable configuration panel on the left. Menu clicks go through mainWinToolStripMenuItem_Click,
 * which matches the clicked caption against resource strings, asks PageManager for a new page,
 * stores the page type in the item's Tag and shows the page. AddWindowList and RemoveWindowList
 * receive a page as sender and keep dictWindowList and the Window drop-down in step. Once the
 * window is shown, InfoCenter notifications arrive on other threads and are marshalled to the UI
 * thread to update the status strip, background image and menu enable states. Closing saves the
 * configuration, stops PageManager's timer and thread, switches off running drive modes and stops
 * InfoCenter last.
 */
using ServoUI.app.views;
using ServoUI.app.views.Tool;
using ServoUI.Custom;
using ServoUI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    /// <summary>
    /// MDI container (IsMdiContainer is set in InitializeComponent) whose own state is the designer
    /// fields plus two dictionaries, dictWindowList for Window-menu entries and dictImport for
    /// import pages; everything else is read from or sent to the PageManager, InfoCenter,
    /// CommandManager and ServiceAPI singletons.
    /// </summary>
    public class MainWindow : Form, IMainWindow
    {
        #region Private Members

        /// <summary>
        /// Main menu strip; it is also the form's MainMenuStrip, and the constructor replaces its
        /// renderer and whitens the text of its top-level menu items.
        /// </summary>
        private MenuStrip paramEditMenuStrip;
        /// <summary>
        /// Top-level menu holding show panel, create new, connection info and the engineering-code
        /// toggle.
        /// </summary>
        private ToolStripMenuItem SetupStripMenuItem;
        private ToolStripMenuItem parameterToolStripMenuItem;
        private ToolStripMenuItem listAllToolStripMenuItem;
        /// <summary>
        /// Check-on-click item that starts checked; its CheckedChanged handler shows or hides the
        /// configuration panel and the hide button.
        /// </summary>
        private ToolStripMenuItem showToolStripMenuItem;
        private ToolStripMenuItem importToolStripMenuItem;
        /// <summary>
        /// Status strip along the bottom of the window; its labels are updated only from
        /// changeStatusStripItem, RefreshLanguage, Shown and ProductSelected.
        /// </summary>
        private StatusStrip paramEditStatusStrip;
        /// <summary>
        /// Holds the selected language name; its text is passed to SaveConfiguration when the
        /// window closes.
        /// </summary>
        private ToolStripStatusLabel lanStripStatusLabel;
        /// <summary>
        /// Holds the selected product name; its text is passed to SaveConfiguration twice when the
        /// window closes.
        /// </summary>
        private ToolStripStatusLabel prodStripStatusLabel;
        /// <summary>
        /// Its drop-down begins with exactly two fixed entries, the auto-hide item and
        /// toolStripSeparator1; AddWindowList appends one entry per open page after them, and
        /// RemoveWindowList counts on those two being the only fixed ones.
        /// </summary>
        private ToolStripMenuItem windowToolStripMenuItem;
        /// <summary>
        /// Disabled after it minimises every page, and re-enabled only when
        /// windowToolStripMenuItem_Click finds a page that is not minimised.
        /// </summary>
        private ToolStripMenuItem autoHideAllToolStripMenuItem;
        /// <summary>
        /// Hidden while the Window menu lists no pages; AddWindowList shows it and RemoveWindowList
        /// hides it again.
        /// </summary>
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem createNewToolStripMenuItem;
        private ToolStripMenuItem monitorToolStripMenuItem;
        private ToolStripMenuItem displayAllToolStripMenuItem;
        private ToolStripMenuItem alarmInformationToolStripMenuItem;
        private ToolStripMenuItem scopeToolStripMenuItem;
        /// <summary>
        /// Hidden in the constructor, together with its communication test, high-speed and
        /// scope-test sub-items.
        /// </summary>
        private ToolStripMenuItem engineeringToolToolStripMenuItem;
        private ToolStripMenuItem communicationTestToolStripMenuItem;
        private ToolStripMenuItem testModeToolStripMenuItem;
        private ToolStripMenuItem jogModeToolStripMenuItem;
        private ToolStripMenuItem positionModeToolStripMenuItem;
        /// <summary>
        /// Disabled on disconnect and in HSC mode; enabled on connect and when HSC mode is switched
        /// off.
        /// </summary>
        private ToolStripMenuItem dOForceOnToolStripMenuItem;
        private ToolStripMenuItem iOMonitorToolStripMenuItem;
        /// <summary>
        /// Red label shown with the alarm text. Its resource caption is also accepted by
        /// mainWinToolStripMenuItem_Click as a way to open the alarm page.
        /// </summary>
        private ToolStripStatusLabel alarmToolStripStatusLabel;
        private ToolStripMenuItem highSpeedToolStripMenuItem;

        /// <summary>
        /// Dictionary of added page in panel2
        /// </summary>
        private Dictionary<BaseForm, string> dictWindowList = new Dictionary<BaseForm, string>();
        /// <summary>
        /// Maps "ImportForm[n]" to the import page with that number. Entries are never removed one
        /// by one; the whole dictionary is cleared only when the Window menu lists no pages, so
        /// numbers keep rising while any page stays open.
        /// </summary>
        private Dictionary<string, ImportForm> dictImport = new Dictionary<string, ImportForm>();


        /// <summary>
        /// Commponent Resource Management
        /// </summary>
        private ComponentResourceManager m_comResMgr = new ComponentResourceManager(typeof(MainWindow));
        /// <summary>
        /// Opens ConnectionInfoForm as a modal dialog.
        /// </summary>
        private ToolStripMenuItem connectionInfoToolStripMenuItem;
        private ToolStripMenuItem scopeTestToolStripMenuItem;
        /// <summary>
        /// Visible only in engineering mode, and disabled while HSC mode is on.
        /// </summary>
        private ToolStripMenuItem fRAToolStripMenuItem;

        #endregion Private Members

        #region Constructor/Destructor
        /// <summary>
        /// Order matters: the splash thread starts first, InitializeComponent must run before any
        /// designer field is touched, and the splash is closed only at the very end. Closing it
        /// with _splash.BeginInvoke assumes the splash thread has created the splash form during
        /// the 3000 ms wait.
        /// </summary>
        public MainWindow()
        {
            // The splash screen runs its own message loop on a separate thread, so it keeps
            // painting while the main window is built on this thread.
            System.Threading.Thread t = new System.Threading.Thread(SplashStart);
            // _splash is assigned inside SplashStart on the new thread. The field is volatile so
            // that this thread sees the assignment when it closes the splash at the end of the
            // constructor.
            t.Start();
            // The splash stays up for at least this fixed 3000 ms before the designer
            // initialisation starts.
            System.Threading.Thread.Sleep(3000);
            // Creates every control and wires the Resize, Shown and FormClosing handlers, so none
            // of the field accesses below can come before it.
            InitializeComponent();
            // Forces the initial layout of the config panel and the background image before the
            // first Resize event arrives.
            MainWindow_Resize(null, null);
            // The item is already Unchecked, so setting it raises no CheckStateChanged: the handler
            // is called here to hide the FRA, import and machine-analysis items unless engineering
            // mode is already set in InfoCenter.
            engineeringCodeToolStripMenuItem.CheckState = CheckState.Unchecked;
            engineeringCodeToolStripMenuItem_CheckStateChanged(engineeringCodeToolStripMenuItem, EventArgs.Empty);
            // Unlike the engineering-tool menu, the advanced menu is forced visible whatever the
            // resources say.
            advancedToolStripMenuItem.Visible = true;
            this.Text = this.Text + " " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            engineeringToolToolStripMenuItem.Visible = false;
            // Only the menu strip gets the custom renderer; the status strip keeps the default
            // look.
            paramEditMenuStrip.Renderer = new CustToolStripRender();
            // Only ToolStripMenuItem entries are recoloured, so the combo box on the right of the
            // menu strip keeps its own colours.
            foreach (var item in paramEditMenuStrip.Items)
            {
                if (item is ToolStripMenuItem)
                (item as ToolStripMenuItem).ForeColor = Color.White;
            }
            // Attached in the constructor, before Shown calls
            // configUserControl1.SetInitializeInfo, so the handler is already in place when the
            // config control is first initialised.
            configUserControl1.ProductSelected += new EventHandler<ProductSelectEventArgs>(ProductSelected);
            // Ends the splash thread once the main window is fully set up: closing the splash ends
            // its message loop (an aborted thread leaves the window on screen under Mono).
            _splash.BeginInvoke(new MethodInvoker(_splash.Close));
        }
        /// <summary>
        /// Written on the splash thread in SplashStart and read on the UI thread at the end of the
        /// constructor.
        /// </summary>
        private volatile Splash _splash;
        /// <summary>
        /// Runs on the splash thread. Application.Run returns only after the splash form closes,
        /// and the thread ends with it.
        /// </summary>
        public void SplashStart()
        {
            // The assignment happens inside the Run argument, so _splash is set before the
            // splash's message loop starts.
            Application.Run(_splash = new Splash
            {
                StartPosition = FormStartPosition.CenterScreen
            });
        }
        #endregion Constructor/Destructor


        #region Public Members
        /// <summary>
        /// Returns this form so that callers holding only IMainWindow can use it as a Form.
        /// </summary>
        public Form GetInstance()
        {
            return this;
        }

        /// <summary>
        /// Scope, I/O and I/O-monitor pages are initialised with null, parameter-category pages
        /// with the category info from PageManager, and every other type is shown as it is. A null
        /// form is ignored.
        /// </summary>
        public void addFormToPanel2AndShow(BaseForm form)
        {
            if (form != null)
            {
                // Parameter-category pages need PageManager's category info before they are shown;
                // the other page types set no initialise info here.
                if (form.PageTypeID == PageType.PARAMETER_CATEGORY)
                {
                    form.SetInitializeInfo(PageManager.GetInst().GetParameterCategoryInfo());
                }
                else if ((form.PageTypeID == PageType.SCOPE) || (form.PageTypeID == PageType.IO) ||
                        (form.PageTypeID == PageType.IO_MONITOR))
                {
                    form.SetInitializeInfo(null);
                }

                // Raising the page before Show puts an already visible page on top; Show then
                // makes a new or hidden page visible.
                form.BringToFront();
                form.Show();
            }

        }
        #endregion Public Members

        #region Private Members


        #region Window List

        /// <summary>
        /// PageType Window Show Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainWinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The sender must be a ToolStripMenuItem, or item is null and the Tag check throws.
            // Window-list entries built by AddWindowList meet this, and
            // alarmToolStripStatusLabel_Click passes alarmInformationToolStripMenuItem rather than
            // the label.
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            // Stays null when no branch below matches or when the user cancels in
            // askForAddingPage, and then nothing is shown.
            BaseForm form = null;
            if (item.Tag != null)
            {
                // A Tag holding a PageType name means a page may already be open. In that case the
                // existing page is restored and raised instead of creating a second one.
                if ((form = PageManager.GetInst().GetPage(item.Tag.ToString())) != null)
                {
                    // Through Maximized: under Mono a minimized page set straight to Normal keeps
                    // its icon's bounds.
                    if (form.WindowState == FormWindowState.Minimized)
                        form.WindowState = FormWindowState.Maximized;
                    form.WindowState = FormWindowState.Normal;
                    form.BringToFront();
                    return;
                }
            }

            // The menu item's caption is matched against resource strings to pick the page type,
            // so a page only opens if its caption equals the resource text. "Setup" and "MSC" are
            // matched as literal captions instead.
            String buttonName = Convert.ToString(sender);
            // Convert.ToString on a ToolStripItem yields its Text, so every branch compares the
            // caption the user clicked. "Setup" is the text AddWindowList gives the setup page's
            // Window-menu entry.
            if (buttonName.Equals("Setup"))
            {
                // The setup page is the only one forced to Normal state and docked to the left
                // edge.
                form = PageManager.GetInst().addNewPage(PageType.SETUP, new EventHandler(mainWinToolStripMenuItem_Click), false);

                form.WindowState = FormWindowState.Normal;
                form.Dock = DockStyle.Left;

            }
            else if (buttonName.Equals(m_comResMgr.GetString("displayAllToolStripMenuItem.Text")))
            {
                // Captions are compared with the same resource keys that RefreshLanguage uses to
                // set them, so the lookups stay in step after a language change.
                form = PageManager.GetInst().addNewPage(PageType.MONITOR, new EventHandler(mainWinToolStripMenuItem_Click), true);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("listAllToolStripMenuItem.Text")))
            {
                form = PageManager.GetInst().addNewPage(PageType.PARAMETER, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("alarmInformationToolStripMenuItem.Text")) ||
                    buttonName.Equals(m_comResMgr.GetString("alarmToolStripStatusLabel.Text")))
            {
                form = PageManager.GetInst().addNewPage(PageType.ALARM, new EventHandler(mainWinToolStripMenuItem_Click), true);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("scopeToolStripMenuItem.Text")))
            {
                // Scope pages are initialised with null in addFormToPanel2AndShow.
                form = PageManager.GetInst().addNewPage(PageType.SCOPE, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("dOForceOnToolStripMenuItem.Text")))
            {
                // DO force-on opens the IO page, which addFormToPanel2AndShow also initialises
                // with null.
                form = PageManager.GetInst().addNewPage(PageType.IO, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("iOMonitorToolStripMenuItem.Text")))
            {
                // I/O monitor pages are initialised with null in addFormToPanel2AndShow.
                form = PageManager.GetInst().addNewPage(PageType.IO_MONITOR, new EventHandler(mainWinToolStripMenuItem_Click), true);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("jogModeToolStripMenuItem.Text")))
            {
                // Jog, position and auto-tuning pages are mutually exclusive. The new page is
                // created only if the user agrees to close whichever one is open.
                if (askForAddingPage())
                    form = PageManager.GetInst().addNewPage(PageType.JOG, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("positionModeToolStripMenuItem.Text")))
            {
                // Same exclusivity check as jog: the position page replaces an open jog or
                // auto-tuning page only after the user confirms.
                if (askForAddingPage())
                    form = PageManager.GetInst().addNewPage(PageType.POSITION, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }

            else if (buttonName.Equals(m_comResMgr.GetString("fRAToolStripMenuItem.Text")))
            {
                // FRA, eCAM, regeneration, machine analysis, parameter category and MSC pages skip
                // the jog, position and auto-tuning exclusivity check.
                form = PageManager.GetInst().addNewPage(PageType.FRA, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("autoTuneToolStripMenuItem.Text")))
            {
                // Auto-tuning is the third member of the mutually exclusive group.
                if (askForAddingPage())
                    form = PageManager.GetInst().addNewPage(PageType.AUTOTUNE, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("eCAMToolStripMenuItem.Text")))
            {
                form = PageManager.GetInst().addNewPage(PageType.ECAM, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("regenerationToolStripMenuItem.Text")))
            {
                form = PageManager.GetInst().addNewPage(PageType.REGENERATION, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("machineAnalysisToolStripMenuItem.Text")))
            {
                form = PageManager.GetInst().addNewPage(PageType.MACHINE_ANALYSIS, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }
            else if (buttonName.Equals(m_comResMgr.GetString("listByFunctionToolStripMenuItem.Text")))
            {
                // Parameter-category pages receive the category info in addFormToPanel2AndShow.
                form = PageManager.GetInst().addNewPage(PageType.PARAMETER_CATEGORY, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }
            else if (buttonName.Equals("MSC"))
            {
                // Matched as a literal caption, so this branch runs only when the clicked item's
                // text is exactly "MSC".
                form = PageManager.GetInst().addNewPage(PageType.MSC, new EventHandler(mainWinToolStripMenuItem_Click), false);
            }

            // A new page is tagged and shown only here; a page that already existed was handled by
            // the early return above.
            if (form != null)
            {
                // The PageType name is stored in the Tag so the next click on this item finds the
                // open page through PageManager.GetPage and does not create another.
                item.Tag = Enum.GetName(typeof(PageType), form.PageTypeID);
                addFormToPanel2AndShow(form);
            }


        }

        /// <summary>
        /// Returns true when none of the position, auto-tuning or jog pages is open, or when the
        /// user confirmed closing the open one and it has gone. Returns false only when the user
        /// cancels. Only the first open page found is checked, in the order position, auto-tuning,
        /// jog.
        /// </summary>
        private bool askForAddingPage()
        {
            // The dialog text is the localised one-page notice, a blank line, then the localised
            // request to close the open page.
            string showMsg = PageManager.GetInst().GetMultiLanguageString("STRING_MAIN_JUST_ONE_PAGE") + "\n\n";

            // Stays NONE when none of the three pages is open, and the method then returns true
            // without asking.
            PageType pageType = PageType.NONE;
            if (PageManager.GetInst().IsPageExist(PageType.POSITION))
            {
                showMsg += PageManager.GetInst().GetMultiLanguageString("STRING_MAIN_CLOSE_POSITION");
                pageType = PageType.POSITION;
            }
            else if (PageManager.GetInst().IsPageExist(PageType.AUTOTUNE))
            {
                showMsg += PageManager.GetInst().GetMultiLanguageString("STRING_MAIN_CLOSE_AUTO_TUNING");
                pageType = PageType.AUTOTUNE;
            }
            else if (PageManager.GetInst().IsPageExist(PageType.JOG))
            {
                showMsg += PageManager.GetInst().GetMultiLanguageString("STRING_MAIN_CLOSE_JOG");
                pageType = PageType.JOG;
            }

            if (pageType != PageType.NONE)
            {
                // Button2 is the default, so pressing Enter cancels rather than force-closing the
                // running page.
                if (System.Windows.Forms.DialogResult.OK == MessageBox.Show(this, showMsg, "Lorveza Servo Studio", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2))
                {
                    // The force-close request is handled elsewhere. DoEvents keeps the UI thread
                    // pumping messages while polling, so that cleanup can finish and the page can
                    // drop out of PageManager before the new page is created.
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_FORCE_CLOSE, pageType, PageType.NONE);

                    // Wait until the cleanup is done
                    while (PageManager.GetInst().IsPageExist(pageType))
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1);
                    }
                }
                else
                {
                    // Cancelling leaves the open page running, and the caller creates no new page.
                    return false;
                }
            }
            // Reached either with no conflicting page or once the closed page has left
            // PageManager.
            return true;
        }
        #endregion Windows List

        #region Import

        /// <summary>
        /// Each click opens a new, separately numbered import page; no existing import page is
        /// reused.
        /// </summary>
        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The main window is passed as the first constructor argument.
            ImportForm form = new ImportForm(this, null);
            // The key and the window title are both "ImportForm[n]", where n is the count before
            // adding. For example, the third import opened gets "ImportForm[2]". The dictionary is
            // cleared when the window list empties, so numbering restarts at 0.
            form.Text = "ImportForm[" + dictImport.Count.ToString() + "]";
            String key = "ImportForm[" + dictImport.Count.ToString() + "]";
            // Keys never collide: the count grows by one with each add and nothing is removed
            // until Clear, so the next n is always unused.
            dictImport.Add(key, form);
            // Goes through the shared show path; its page type does not match the three types that
            // addFormToPanel2AndShow initialises with null.
            addFormToPanel2AndShow((BaseForm)form);
        }

        private void importToolStripMenuItem_ShowFront(object sender, EventArgs e)
        {
            // The sender is a Window-menu entry created in AddWindowList, whose Text is
            // "ImportForm[n]".
            ToolStripItem item = sender as ToolStripItem;
            // The menu item's text must match a key in dictImport, because the indexer throws when
            // the key is missing. AddWindowList builds that text in the same "ImportForm[n]" form.
            ImportForm form = dictImport[item.Text];

            if (form != null)
            {
                // Restores a minimised import page before raising it.
                form.WindowState = FormWindowState.Normal;
                form.BringToFront();
            }
        }
        #endregion Import

        #region Auto Hide
        /// <summary>
        /// Minimises every page PageManager lists and then greys out this item.
        /// </summary>
        private void autoHideAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<BaseForm> list = PageManager.GetInst().GetPages();
            if (list != null)
            {
                foreach (BaseForm f in list)
                {
                    f.WindowState = FormWindowState.Minimized;
                }
                // Left disabled until windowToolStripMenuItem_Click runs on the next opening of
                // the Window menu.
                autoHideAllToolStripMenuItem.Enabled = false;
            }
        }
        #endregion Auto Hide

        /// <summary>
        /// Enables "auto hide all" only while at least one page is not minimised. With no pages it
        /// stays disabled.
        /// </summary>
        private void windowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs each time the Window menu is clicked, so the auto-hide state is recalculated
            // just before the menu opens.
            List<BaseForm> list = PageManager.GetInst().GetPages();

            if (list.Count != 0)
            {
                foreach (BaseForm f in list)
                {
                    // The first page that is not minimised is enough to enable auto-hide, and the
                    // loop stops there.
                    if (!(f.WindowState == FormWindowState.Minimized))
                    {
                        autoHideAllToolStripMenuItem.Enabled = true;
                        return;
                    }
                }
                // Every page is minimised, so there is nothing left to hide.
                autoHideAllToolStripMenuItem.Enabled = false;
            }
            else
            {
                autoHideAllToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Page Added Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AddWindowList(Object sender, EventArgs e)
        {
            // The sender must be a BaseForm; its Name chooses the case, and an unknown Name
            // returns before anything is recorded.
            BaseForm form = sender as BaseForm;

            String newItemName;
            EventHandler itemEventHandler;

            switch (form.Name)
            {
                case "ImportForm":
                    // The import title must contain "[" before "]", or Substring gets a bad range
                    // and throws.
                    int indexBegin = form.Text.IndexOf("[");
                    int indexEnd = form.Text.IndexOf("]");
                    // For example, a text of "ImportForm[2] x" yields "[2]", giving the item name
                    // "ImportForm[2]".
                    String index = form.Text.Substring(indexBegin, indexEnd - indexBegin + 1);

                    newItemName = form.Name + index;
                    itemEventHandler = new EventHandler(importToolStripMenuItem_ShowFront);
                    break;
                case "SetupWindow":
                    // The setup entry is named "Setup", the literal caption that
                    // mainWinToolStripMenuItem_Click matches for the setup page.
                    itemEventHandler = new EventHandler(mainWinToolStripMenuItem_Click);
                    newItemName = "Setup";
                    break;
                case "OverviewForm":
                case "AlarmForm":
                case "MonitorDisplayAllForm":
                case "TrendForm":
                case "JOGForm":
                case "DigitalIOForm":
                case "PositionForm":
                case "OscilloscopeForm":
                case "AnalyzerForm":
                case "MonitorIOForm":
                case "AutoTuneForm":
                case "ECamForm":
                case "MachineAnalysisForm":
                case "ParameterCategoryForm":
                case "MSCForm":
                case "RegenerationPowerCalculationForm":
                    // These entries carry the page title, and clicking them finds the open page
                    // through the Tag set below.
                    itemEventHandler = new EventHandler(mainWinToolStripMenuItem_Click);
                    newItemName = form.Text;
                    break;
                default: return;

            }

            // Records the title under which the entry was added, so refreshWindowList can find the
            // entry again after a language change alters the title.
            dictWindowList.Add(form, form.Text);
            // The first page added makes the separator below auto-hide visible.
            if (!toolStripSeparator1.Visible)
                toolStripSeparator1.Visible = true;
            // Creates a menu entry with no image that calls the chosen handler when clicked.
            ToolStripItem item = windowToolStripMenuItem.DropDownItems.Add(newItemName, null, itemEventHandler);
            // The Name equals the caption so that RemoveByKey in RemoveWindowList can find the
            // entry.
            item.Name = newItemName;

            // The Tag lets mainWinToolStripMenuItem_Click bring the existing page forward instead
            // of opening a new one.
            item.Tag = Enum.GetName(typeof(PageType), form.PageTypeID);
        }

        /// <summary>
        /// For each tracked page, finds the menu entry by its old title, then reloads the page's
        /// language and renames the entry and the stored title to the new text. Entries whose text
        /// no longer matches are skipped.
        /// </summary>
        private void refreshWindowList()
        {
            // The keys are copied to a list first, so the loop does not enumerate the dictionary
            // it writes back to.
            List<BaseForm> keyList = dictWindowList.Keys.ToList<BaseForm>();
            foreach (BaseForm key in keyList)
            {
                foreach (ToolStripItem item in windowToolStripMenuItem.DropDownItems)
                {
                    // Matches the entry by the title stored when it was added or last renamed.
                    if (item.Text.Equals(dictWindowList[key]))
                    {
                        // A page reloads its language only when its entry is found, and its new
                        // Text is taken only after that reload.
                        key.RefreshLanguage();
                        item.Text = key.Text;
                        item.Name = key.Text;
                        dictWindowList[key] = key.Text;
                        // Stops at the first match, so at most one entry is renamed for each page.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Removal is by item Name, which for import pages is the text up to and including "]",
        /// matching the name given in AddWindowList.
        /// </summary>
        public void RemoveWindowList(Object sender, EventArgs e)
        {
            // The sender must be the BaseForm that AddWindowList recorded.
            BaseForm form = sender as BaseForm;

            // For other pages the current title is the entry name, which matches as long as
            // refreshWindowList renamed both together.
            String removeItemName = form.Text;
            if (form.Name == "ImportForm")
                removeItemName = form.Text.Substring(0, form.Text.IndexOf("]") + 1);

            // Removing a form that was never added, or an entry name that matches nothing, does
            // nothing and raises no error.
            dictWindowList.Remove(form);
            windowToolStripMenuItem.DropDownItems.RemoveByKey(removeItemName);
            // The two fixed entries are "auto hide all" and the separator. Once only these remain,
            // no page entries are left, so the separator is hidden and import numbering is reset.
            if (windowToolStripMenuItem.DropDownItems.Count <= 2)
            {
                autoHideAllToolStripMenuItem.Enabled = false;
                toolStripSeparator1.Visible = false;
                dictImport.Clear();
            }
        }

        /// <summary>
        /// Saves the configuration and stops the timer and the page thread before any drive
        /// commands are sent. Jog, position, DIO write, FRA, scope and machine-analysis modes are
        /// switched off only while connected, and only for pages hosted directly in this form's
        /// Controls.
        /// </summary>
        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The wait cursor covers the blocking save and drive commands below and is reset at
            // the end.
            Cursor.Current = Cursors.WaitCursor;

            // The product label text is passed in both the first and third arguments.
            ServiceAPI.GetInst().SaveConfiguration(prodStripStatusLabel.Text, lanStripStatusLabel.Text, prodStripStatusLabel.Text);
            PageManager.GetInst().SetTimerState(false);
            PageManager.GetInst().terminateThread();
            // The disconnected setting is stored as an object and unboxed to bool, so it must hold
            // a bool.
            if (!((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED)))
            {
                foreach (var f in this.Controls)
                {
                    if (f is JOGForm)
                    {
                        // The jog page's mode is switched off through CommandManager, with MAIN
                        // given as the requesting page.
                        CommandManager.CmdInst.DisableJOG(PageType.MAIN);
                    }
                    else if (f is DigitalIOForm)
                    {
                        PageManager.GetInst().DisableDIOWriteMode();
                    }
                    else if (f is PositionForm)
                    {
                        CommandManager.CmdInst.DisablePositionMode(PageType.MAIN);
                    }
                    else if (f is AnalyzerForm)
                    {
                        PageManager.GetInst().DisableFRA();
                    }
                    else if (f is OscilloscopeForm)
                    {
                        PageManager.GetInst().CloseOscilloscopePage();
                    }
                    else if (f is AutoTuneForm)
                    {
                        // An auto-tuning page is shut down with the same DisablePositionMode
                        // command as a position page.
                        CommandManager.CmdInst.DisablePositionMode(PageType.MAIN);
                    }
                    else if (f is MachineAnalysisForm)
                    {
                        PageManager.GetInst().DisableMachineAnalysis();
                    }
                }
            }

            // InfoCenter is stopped last, so the notifications sent while disabling the modes
            // above can still be delivered.
            InfoCenter.GetInst().Stop();

            Cursor.Current = Cursors.Default;
        }

        private void communicationTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modally, so the main window waits until the test dialog closes.
            CommunicationTest form = new CommunicationTest();
            form.ShowDialog();
        }

        /// <summary>
        /// Width 0 happens while minimised, and layout is skipped then. The config panel has a
        /// fixed width of 300 and fills the client height. The hide button sits 2 px inside its
        /// top-right corner.
        /// </summary>
        private void MainWindow_Resize(object sender, EventArgs e)
        {
            if (this.Width == 0)
                return;
            // Sizes the panel and then its user control to the same dimensions; the panel's own
            // Show and Hide is left to showToolStripMenuItem.
            configPanel.Width = 300;
            configPanel.Height = this.ClientSize.Height;
            configUserControl1.Width = configPanel.Width;
            configUserControl1.Height = configPanel.Height;
            // With the panel's Right at 300 and a 24 px wide button, the button's X is 300 - 24 -
            // 2 = 274, and its Y is the panel top plus 2.
            btnHide.Location = new Point(configPanel.Right - btnHide.Width - 2, configPanel.Top + 2);
            // The background shows the connected or disconnected image according to InfoCenter's
            // disconnected setting.
            BackgroundImage = (bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED) ?
                                Resources.Disconnected_128 : Resources.Connected_128;
        }

        /// <summary>
        /// alarm text click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void alarmToolStripStatusLabel_Click(object sender, EventArgs e)
        {
            // Pages are matched by Name "AlarmForm", and the first match is restored and raised.
            List<BaseForm> list = PageManager.GetInst().GetPages();
            if (list != null)
            {
                foreach (BaseForm f in list)
                {
                    if (f.Name.Equals("AlarmForm"))
                    {
                        f.WindowState = FormWindowState.Normal;
                        f.BringToFront();
                        return;
                    }
                }
            }
            // Without an open alarm page, the alarm menu item is passed as sender so that its
            // caption selects the alarm branch and its Tag is set.
            mainWinToolStripMenuItem_Click(alarmInformationToolStripMenuItem, e);
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread, the call re-posts itself
        /// asynchronously with BeginInvoke and returns at once.
        /// </summary>
        private void changeStatusStripItem(NotificationInfoType type, object info)
        {
            if (InvokeRequired)
            {
                // The lambda calls this method again on the UI thread, where InvokeRequired is
                // false and the switch runs.
                Action<NotificationInfoType, object> a = (x, y) => this.changeStatusStripItem(x, y);
                BeginInvoke(a, type, info);
                return;
            }

            switch (type)
            {
                case NotificationInfoType.TYPE_CONNECTION:

                    // info is cast to bool for connection and reconnect notifications, and to
                    // string for alarm notifications. Another payload type throws here.
                    if ((bool)info)
                    {
                        connToolStripStatusLabel.Image = Resources.Connected;
                        // Opaque light grey, the same value used elsewhere to restore the label
                        // after it turned red.
                        connToolStripStatusLabel.BackColor = Color.FromArgb(255, 240, 240, 240);
                        connToolStripStatusLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_CONNECTED");
                        iOMonitorToolStripMenuItem.Enabled = true;
                        dOForceOnToolStripMenuItem.Enabled = true;
                    }
                    else
                    {
                        connToolStripStatusLabel.Image = Resources.Disconnected;
                        connToolStripStatusLabel.BackColor = Color.FromArgb(255, 240, 240, 240);
                        connToolStripStatusLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_DISCONNECTED");
                        // I/O monitor is not disabled on disconnect, only DO force-on.
                        dOForceOnToolStripMenuItem.Enabled = false;
                        alarmToolStripStatusLabel.Visible = false;
                        firstAlarmInfoToolStripStatusLabe.Visible = false;
                        // Only a disconnection is passed on to the config control from here.
                        configUserControl1.NotifyFromMain(new NotifyInfo(NotificationInfoType.TYPE_CONNECTION, false));

                    }
                    break;
                case NotificationInfoType.TYPE_ALARM:
                    // While disconnected, both alarm labels stay hidden whatever alarm text
                    // arrives.
                    if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED))
                    {
                        alarmToolStripStatusLabel.Visible = false;
                        firstAlarmInfoToolStripStatusLabe.Visible = false;

                    }
                    else
                    {
                        // An empty alarm string hides both alarm labels. Any other text shows them
                        // with that text.
                        alarmToolStripStatusLabel.Visible = !((string)info).Equals(string.Empty);
                        firstAlarmInfoToolStripStatusLabe.Visible = !((string)info).Equals(string.Empty);
                        // The text is set even when empty, and the empty value also hides the
                        // labels.
                        firstAlarmInfoToolStripStatusLabe.Text = (string)info;

                    }
                    break;
                case NotificationInfoType.TYPE_LANGUAGE:
                    // Convert.ToString turns a null payload into an empty string instead of
                    // throwing.
                    if (lanStripStatusLabel != null)
                        lanStripStatusLabel.Text = Convert.ToString(info);
                    // Menu captions are reloaded before the Window-menu entries, whose titles come
                    // from each page's own RefreshLanguage.
                    this.RefreshLanguage();
                    this.refreshWindowList();
                    break;
                case NotificationInfoType.TYPE_RECONNECT:
                    if ((bool)info)
                    {
                        // Starting a reconnect turns the connection label red and hides any alarm
                        // display.
                        configUserControl1.TryToReconnect();
                        connToolStripStatusLabel.BackColor = Color.Red;
                        connToolStripStatusLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_RECONNECT");
                        alarmToolStripStatusLabel.Visible = false;
                        firstAlarmInfoToolStripStatusLabe.Visible = false;
                    }
                    else
                    {
                        // A finished reconnect stops the config control's retries and shows the
                        // connected text on the default grey.
                        configUserControl1.StopReconnect();
                        connToolStripStatusLabel.BackColor = Color.FromArgb(255, 240, 240, 240);
                        connToolStripStatusLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_CONNECTED");
                    }
                    break;
                case NotificationInfoType.TYPE_VERSION:
                    // Version notifications are accepted but change nothing here.
                    break;
            }
        }
        /// <summary>
        /// Handles broadcast notifications from InfoCenter. Notifications sent by this window
        /// itself are ignored to avoid feedback.
        /// </summary>
        private void StatusChanged(Object sender, NotificationInfoType type, Object info)
        {
            // The sender must be non-null, because Equals is called on it.
            if (sender.Equals(this))
                return;

            switch (type)
            {
                case NotificationInfoType.TYPE_CONNECTION:
                    // The status strip is updated through the asynchronous path, while the
                    // background is changed synchronously below.
                    changeStatusStripItem(NotificationInfoType.TYPE_CONNECTION, info);
                    // The background image follows the connection flag carried in info, which
                    // therefore must be a bool.
                    Action<Boolean> a1 = x => this.BackgroundImage = x ? Resources.Connected_128 : Resources.Disconnected_128;
                    // Invoke blocks the sender until the UI thread has swapped the background
                    // image, unlike the BeginInvoke used for the status strip.
                    Invoke(a1, info);
                    break;
                case NotificationInfoType.TYPE_ALARM:
                case NotificationInfoType.TYPE_LANGUAGE:
                case NotificationInfoType.TYPE_RECONNECT:
                    changeStatusStripItem(type, info);
                    break;
                case NotificationInfoType.TYPE_HSC_MODE:
                    // Sets the same enable state on twelve menu items in one UI-thread call.
                    Action<Boolean> a = x =>
                        {
                            listAllToolStripMenuItem.Enabled = x;
                            listByFunctionToolStripMenuItem.Enabled = x;
                            displayAllToolStripMenuItem.Enabled = x;
                            iOMonitorToolStripMenuItem.Enabled = x;
                            fRAToolStripMenuItem.Enabled = x;
                            machineAnalysisToolStripMenuItem.Enabled = x;
                            jogModeToolStripMenuItem.Enabled = x;
                            positionModeToolStripMenuItem.Enabled = x;
                            dOForceOnToolStripMenuItem.Enabled = x;
                            autoTuneToolStripMenuItem.Enabled = x;
                            eCAMToolStripMenuItem.Enabled = x;
                            mscToolStripMenuItem.Enabled = x;
                        };
                    // HSC mode on means most pages are disabled. The items are enabled with the
                    // inverse of info.
                    Invoke(a, !(bool)info);
                    break;
            }
        }
        
        
        /// <summary>
        /// Only notifications addressed to MAIN are handled. Each TYPE_DISPLAY_CHANGED toggles the
        /// connection label between red and the default grey, so repeated notifications make it
        /// blink.
        /// </summary>
        private void DisplayChanged(Object sender, PageType receiver, NotificationInfoType type, Object info)
        {
            // Notifications this window sent itself are dropped, as in StatusChanged.
            if (sender.Equals(this))
                return;
            if (receiver != PageType.MAIN)
                return;
            switch (type)
            {
                case NotificationInfoType.TYPE_DISPLAY_CHANGED:
                    // Red switches back to the default grey, and any other colour switches to red.
                    Action a = () => this.connToolStripStatusLabel.BackColor = connToolStripStatusLabel.BackColor != Color.Red ? Color.Red : Color.FromArgb(255, 240, 240, 240);
                    BeginInvoke(a);
                    break;
                default:
                    // Any other notification type addressed to MAIN is only written to the
                    // console.
                    Console.WriteLine(String.Format("Unhandled notification {0}", type));
                    break;

            }

        }
        /// <summary>
        /// Reapplies captions from the resource manager. Window-list entries are renamed separately
        /// by refreshWindowList.
        /// </summary>
        public void RefreshLanguage()
        {
            // The resource manager is created when the field is declared, so this branch runs in
            // normal use.
            if (m_comResMgr != null)
            {
                // The menu strip takes the form's own font resource, which is reapplied on each
                // language refresh.
                this.paramEditMenuStrip.Font = ((System.Drawing.Font)(m_comResMgr.GetObject("$this.Font")));
                this.SetupStripMenuItem.Text = m_comResMgr.GetString("SetupStripMenuItem.Text");
                this.createNewToolStripMenuItem.Text = m_comResMgr.GetString("createNewToolStripMenuItem.Text");
                this.connectionInfoToolStripMenuItem.Text = m_comResMgr.GetString("connectionInfoToolStripMenuItem.Text");
                this.parameterToolStripMenuItem.Text = m_comResMgr.GetString("parameterToolStripMenuItem.Text");
                this.windowToolStripMenuItem.Text = m_comResMgr.GetString("windowToolStripMenuItem.Text");
                this.listAllToolStripMenuItem.Text = m_comResMgr.GetString("listAllToolStripMenuItem.Text");
                this.importToolStripMenuItem.Text = m_comResMgr.GetString("importToolStripMenuItem.Text");
                this.monitorToolStripMenuItem.Text = m_comResMgr.GetString("monitorToolStripMenuItem.Text");
                this.displayAllToolStripMenuItem.Text = m_comResMgr.GetString("displayAllToolStripMenuItem.Text");
                this.alarmInformationToolStripMenuItem.Text = m_comResMgr.GetString("alarmInformationToolStripMenuItem.Text");
                this.scopeToolStripMenuItem.Text = m_comResMgr.GetString("scopeToolStripMenuItem.Text");
                this.iOMonitorToolStripMenuItem.Text = m_comResMgr.GetString("iOMonitorToolStripMenuItem.Text");
                this.testModeToolStripMenuItem.Text = m_comResMgr.GetString("testModeToolStripMenuItem.Text");
                this.jogModeToolStripMenuItem.Text = m_comResMgr.GetString("jogModeToolStripMenuItem.Text");
                this.positionModeToolStripMenuItem.Text = m_comResMgr.GetString("positionModeToolStripMenuItem.Text");
                this.dOForceOnToolStripMenuItem.Text = m_comResMgr.GetString("dOForceOnToolStripMenuItem.Text");
                this.autoHideAllToolStripMenuItem.Text = m_comResMgr.GetString("autoHideAllToolStripMenuItem.Text");
                this.alarmToolStripStatusLabel.Text = m_comResMgr.GetString("alarmToolStripStatusLabel.Text");
                this.showToolStripMenuItem.Text = m_comResMgr.GetString("showToolStripMenuItem.Text");
                this.fRAToolStripMenuItem.Text = m_comResMgr.GetString("fRAToolStripMenuItem.Text");
                this.autoTuneToolStripMenuItem.Text = m_comResMgr.GetString("autoTuneToolStripMenuItem.Text");
                this.adjustmentToolStripMenuItem.Text = m_comResMgr.GetString("adjustmentToolStripMenuItem.Text");
                this.engineeringCodeToolStripMenuItem.Text = m_comResMgr.GetString("engineeringCodeToolStripMenuItem.Text");
                this.machineAnalysisToolStripMenuItem.Text = m_comResMgr.GetString("machineAnalysisToolStripMenuItem.Text");
                this.listByFunctionToolStripMenuItem.Text = m_comResMgr.GetString("listByFunctionToolStripMenuItem.Text");
                this.advancedToolStripMenuItem.Text = m_comResMgr.GetString("advancedToolStripMenuItem.Text");
                this.eCAMToolStripMenuItem.Text = m_comResMgr.GetString("eCAMToolStripMenuItem.Text");
                this.regenerationToolStripMenuItem.Text = m_comResMgr.GetString("regenerationToolStripMenuItem.Text");
                this.helpToolStripMenuItem.Text = m_comResMgr.GetString("helpToolStripMenuItem.Text");
                this.viewHelpToolStripMenuItem.Text = m_comResMgr.GetString("viewHelpToolStripMenuItem.Text");
                this.aboutISAProToolStripMenuItem.Text = m_comResMgr.GetString("aboutISAProToolStripMenuItem.Text");
                // The connection label follows PageManager.IsConnected here, not the InfoCenter
                // disconnected setting used by the resize and alarm code.
                if (PageManager.GetInst().IsConnected())
                    this.connToolStripStatusLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_CONNECTED");
                else
                    this.connToolStripStatusLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_DISCONNECTED");
            }
        }

        private void connectionInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modally until the user closes it.
            ConnectionInfoForm form = new ConnectionInfoForm();
            form.ShowDialog();
        }

        private void scopeTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A checked item means engineering mode is on, and clicking it asks whether to leave. An
        /// unchecked item prompts for the passcode. A wrong code leaves the mode off, and
        /// cancelling the dialog changes nothing.
        /// </summary>
        private void engineeringCodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick is not set on this item, so a click never toggles it; the state is read
            // here and changed only by the code below.
            if ((sender as ToolStripMenuItem).CheckState == CheckState.Checked)
            {
                if (MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_EXIT_ENGINEERING_MODE"),
                                    PageManager.GetInst().GetMultiLanguageString("STRING_CONFIRMATION"),
                                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The setting is written before CheckState changes, because the
                    // CheckStateChanged handler reads the setting to decide which items to show.
                    InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_ENGINEERING_MODE, false);
                    // Broadcasts the engineering flag with no specific receiver; this window's own
                    // handlers ignore it because it is the sender.
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_ENGINEERING, false, PageType.NONE);
                    (sender as ToolStripMenuItem).CheckState = CheckState.Unchecked;

                    (sender as ToolStripMenuItem).TextImageRelation = TextImageRelation.TextBeforeImage;
                }
            }
            else
            {
                 // The dialog only collects a passcode, which is compared after it closes with OK.
                 EngineeringCodeForm form = new EngineeringCodeForm();
                 if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                 {
                     // Engineering mode turns on only when the entered code equals PageManager's
                     // EngineeringCode.
                     if(form.PassCode == PageManager.GetInst().EngineeringCode)
                     {
                         InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_ENGINEERING_MODE, true);
                         InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_ENGINEERING, true, PageType.NONE);
                         (sender as ToolStripMenuItem).CheckState = CheckState.Checked;
                     }
                     else
                     {
                         // A wrong code writes false and broadcasts it even when engineering mode
                         // was already off.
                         InfoCenter.GetInst().SetSettingsValue(SystemSettingsType.TYPE_ENGINEERING_MODE, false);
                         InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_ENGINEERING, false, PageType.NONE);
                         (sender as ToolStripMenuItem).CheckState = CheckState.Unchecked;
                     }                         
                 }
            }
        }

        /// <summary>
        /// Visibility follows the InfoCenter setting, not the check state. The setting must
        /// therefore be updated before CheckState changes, as the click handler does.
        /// </summary>
        private void engineeringCodeToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // The setting is unboxed to bool, so it must hold a bool even before engineering mode
            // is first set.
            bool isEnable = (bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_ENGINEERING_MODE);

            // FRA, import and machine analysis appear and disappear together.
            fRAToolStripMenuItem.Visible = isEnable;
            importToolStripMenuItem.Visible = isEnable;
            machineAnalysisToolStripMenuItem.Visible = isEnable;
        }

        /// <summary>
        /// Unchecking the menu item raises CheckedChanged, which hides the panel and the button.
        /// </summary>
        private void btnHide_Click(object sender, EventArgs e)
        {
            showToolStripMenuItem.Checked = false;
        }

        private void showToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Called from the designer wiring when the item's Checked changes, including when
            // btnHide_Click clears it.
            if ((sender as ToolStripMenuItem).Checked)
            {
                btnHide.Show();
                configPanel.Show();
            }
            else
            {
                btnHide.Hide();
                configPanel.Hide();
            }
            // Refreshes the background from PageManager.IsConnected after the panel is shown or
            // hidden.
            BackgroundImage = PageManager.GetInst().IsConnected() ? Resources.Connected_128 : Resources.Disconnected_128;
        }


        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both the help menu entry and its view-help child reach this handler only through the
            // view-help item's Click.
            PageManager.GetInst().LaunchChm();
        }

        /// <summary>
        /// Subscribes to InfoCenter only once the window is shown, so handlers that call Invoke
        /// never run before the window handle exists.
        /// </summary>
        private void MainWindow2_Shown(object sender, EventArgs e)
        {
            InfoCenter.GetInst().Notify += new Action<Object, NotificationInfoType, object>(StatusChanged);
            InfoCenter.GetInst().SpecificNotify += new Action<Object, PageType, NotificationInfoType, object>(DisplayChanged);
            // The config control is initialised here, after the window handle exists, and the
            // labels below then copy its selected language and product.
            configUserControl1.SetInitializeInfo(null);
            lanStripStatusLabel.Text = configUserControl1.LangSelected;
            prodStripStatusLabel.Text = configUserControl1.ProdSelected;
        }

        private void ProductSelected(object sender, ProductSelectEventArgs e)
        {
            // MSC is visible only for products that report MSC support.
            if (e.supportMsc)
            {
                mscToolStripMenuItem.Visible = true;
            }
            else 
            {
                mscToolStripMenuItem.Visible = false;
            }

            // Any product name containing the character "8" hides the by-function parameter list
            // and eCAM.
            if (e.prodName.Contains("8"))
            {
                listByFunctionToolStripMenuItem.Visible = false;
                eCAMToolStripMenuItem.Visible = false;
            }
            else 
            {
                listByFunctionToolStripMenuItem.Visible = true;
                eCAMToolStripMenuItem.Visible = true;
            }
            // The status label keeps the selected product name, which is saved on close.
            prodStripStatusLabel.Text = e.prodName;
        }

        private void aboutISAProToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modally until the user closes it.
            ISAProAboutBox isaproAboutBox = new ISAProAboutBox();
            isaproAboutBox.ShowDialog();
        }

        #endregion Private Members

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form disposes its child controls and their handles.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.paramEditMenuStrip = new System.Windows.Forms.MenuStrip();
            this.SetupStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectionInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.engineeringCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.parameterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listByFunctionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mscToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.monitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iOMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jogModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.positionModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dOForceOnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fRAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.machineAnalysisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.adjustmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoTuneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.advancedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eCAMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.regenerationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.engineeringToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.communicationTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.highSpeedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scopeTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoHideAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutISAProToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.paramEditStatusStrip = new System.Windows.Forms.StatusStrip();
            this.connToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.alarmToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.firstAlarmInfoToolStripStatusLabe = new System.Windows.Forms.ToolStripStatusLabel();
            this.prodStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lanStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.configPanel = new System.Windows.Forms.Panel();
            this.configUserControl1 = new ServoUI.app.views.ConfigUserControl();
            this.btnHide = new System.Windows.Forms.Button();
            this.paramEditMenuStrip.SuspendLayout();
            this.paramEditStatusStrip.SuspendLayout();
            this.configPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // paramEditMenuStrip
            // 
            resources.ApplyResources(this.paramEditMenuStrip, "paramEditMenuStrip");
            this.paramEditMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SetupStripMenuItem,
            this.parameterToolStripMenuItem,
            this.monitorToolStripMenuItem,
            this.testModeToolStripMenuItem,
            this.adjustmentToolStripMenuItem,
            this.advancedToolStripMenuItem,
            this.engineeringToolToolStripMenuItem,
            this.windowToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.toolStripComboBox1});
            this.paramEditMenuStrip.Name = "paramEditMenuStrip";
            // 
            // SetupStripMenuItem
            // 
            this.SetupStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showToolStripMenuItem,
            this.createNewToolStripMenuItem,
            this.connectionInfoToolStripMenuItem,
            this.engineeringCodeToolStripMenuItem});
            this.SetupStripMenuItem.Name = "SetupStripMenuItem";
            resources.ApplyResources(this.SetupStripMenuItem, "SetupStripMenuItem");
            // 
            // showToolStripMenuItem
            // 
            this.showToolStripMenuItem.Checked = true;
            this.showToolStripMenuItem.CheckOnClick = true;
            this.showToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showToolStripMenuItem.Name = "showToolStripMenuItem";
            resources.ApplyResources(this.showToolStripMenuItem, "showToolStripMenuItem");
            this.showToolStripMenuItem.CheckedChanged += new System.EventHandler(this.showToolStripMenuItem_CheckedChanged);
            // 
            // createNewToolStripMenuItem
            // 
            this.createNewToolStripMenuItem.Name = "createNewToolStripMenuItem";
            resources.ApplyResources(this.createNewToolStripMenuItem, "createNewToolStripMenuItem");
            // 
            // connectionInfoToolStripMenuItem
            // 
            this.connectionInfoToolStripMenuItem.Name = "connectionInfoToolStripMenuItem";
            resources.ApplyResources(this.connectionInfoToolStripMenuItem, "connectionInfoToolStripMenuItem");
            this.connectionInfoToolStripMenuItem.Click += new System.EventHandler(this.connectionInfoToolStripMenuItem_Click);
            // 
            // engineeringCodeToolStripMenuItem
            // 
            this.engineeringCodeToolStripMenuItem.Name = "engineeringCodeToolStripMenuItem";
            resources.ApplyResources(this.engineeringCodeToolStripMenuItem, "engineeringCodeToolStripMenuItem");
            this.engineeringCodeToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.engineeringCodeToolStripMenuItem_CheckStateChanged);
            this.engineeringCodeToolStripMenuItem.Click += new System.EventHandler(this.engineeringCodeToolStripMenuItem_Click);
            // 
            // parameterToolStripMenuItem
            // 
            this.parameterToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.listAllToolStripMenuItem,
            this.listByFunctionToolStripMenuItem,
            this.mscToolStripMenuItem,
            this.importToolStripMenuItem});
            resources.ApplyResources(this.parameterToolStripMenuItem, "parameterToolStripMenuItem");
            this.parameterToolStripMenuItem.Name = "parameterToolStripMenuItem";
            // 
            // listAllToolStripMenuItem
            // 
            resources.ApplyResources(this.listAllToolStripMenuItem, "listAllToolStripMenuItem");
            this.listAllToolStripMenuItem.Name = "listAllToolStripMenuItem";
            this.listAllToolStripMenuItem.Tag = "";
            this.listAllToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // listByFunctionToolStripMenuItem
            // 
            resources.ApplyResources(this.listByFunctionToolStripMenuItem, "listByFunctionToolStripMenuItem");
            this.listByFunctionToolStripMenuItem.Name = "listByFunctionToolStripMenuItem";
            this.listByFunctionToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // mscToolStripMenuItem
            // 
            resources.ApplyResources(this.mscToolStripMenuItem, "mscToolStripMenuItem");
            this.mscToolStripMenuItem.Name = "mscToolStripMenuItem";
            this.mscToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // monitorToolStripMenuItem
            // 
            this.monitorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.displayAllToolStripMenuItem,
            this.alarmInformationToolStripMenuItem,
            this.scopeToolStripMenuItem,
            this.iOMonitorToolStripMenuItem});
            this.monitorToolStripMenuItem.Name = "monitorToolStripMenuItem";
            resources.ApplyResources(this.monitorToolStripMenuItem, "monitorToolStripMenuItem");
            // 
            // displayAllToolStripMenuItem
            // 
            resources.ApplyResources(this.displayAllToolStripMenuItem, "displayAllToolStripMenuItem");
            this.displayAllToolStripMenuItem.Name = "displayAllToolStripMenuItem";
            this.displayAllToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // alarmInformationToolStripMenuItem
            // 
            resources.ApplyResources(this.alarmInformationToolStripMenuItem, "alarmInformationToolStripMenuItem");
            this.alarmInformationToolStripMenuItem.Name = "alarmInformationToolStripMenuItem";
            this.alarmInformationToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // scopeToolStripMenuItem
            // 
            resources.ApplyResources(this.scopeToolStripMenuItem, "scopeToolStripMenuItem");
            this.scopeToolStripMenuItem.Name = "scopeToolStripMenuItem";
            this.scopeToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // iOMonitorToolStripMenuItem
            // 
            resources.ApplyResources(this.iOMonitorToolStripMenuItem, "iOMonitorToolStripMenuItem");
            this.iOMonitorToolStripMenuItem.Name = "iOMonitorToolStripMenuItem";
            this.iOMonitorToolStripMenuItem.Tag = "";
            this.iOMonitorToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // testModeToolStripMenuItem
            // 
            this.testModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jogModeToolStripMenuItem,
            this.positionModeToolStripMenuItem,
            this.dOForceOnToolStripMenuItem,
            this.fRAToolStripMenuItem,
            this.machineAnalysisToolStripMenuItem});
            this.testModeToolStripMenuItem.Name = "testModeToolStripMenuItem";
            resources.ApplyResources(this.testModeToolStripMenuItem, "testModeToolStripMenuItem");
            // 
            // jogModeToolStripMenuItem
            // 
            resources.ApplyResources(this.jogModeToolStripMenuItem, "jogModeToolStripMenuItem");
            this.jogModeToolStripMenuItem.Name = "jogModeToolStripMenuItem";
            this.jogModeToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // positionModeToolStripMenuItem
            // 
            resources.ApplyResources(this.positionModeToolStripMenuItem, "positionModeToolStripMenuItem");
            this.positionModeToolStripMenuItem.Name = "positionModeToolStripMenuItem";
            this.positionModeToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // dOForceOnToolStripMenuItem
            // 
            resources.ApplyResources(this.dOForceOnToolStripMenuItem, "dOForceOnToolStripMenuItem");
            this.dOForceOnToolStripMenuItem.Name = "dOForceOnToolStripMenuItem";
            this.dOForceOnToolStripMenuItem.Tag = "";
            this.dOForceOnToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // fRAToolStripMenuItem
            // 
            resources.ApplyResources(this.fRAToolStripMenuItem, "fRAToolStripMenuItem");
            this.fRAToolStripMenuItem.ForeColor = System.Drawing.Color.Brown;
            this.fRAToolStripMenuItem.Name = "fRAToolStripMenuItem";
            this.fRAToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // machineAnalysisToolStripMenuItem
            // 
            this.machineAnalysisToolStripMenuItem.ForeColor = System.Drawing.Color.Brown;
            resources.ApplyResources(this.machineAnalysisToolStripMenuItem, "machineAnalysisToolStripMenuItem");
            this.machineAnalysisToolStripMenuItem.Name = "machineAnalysisToolStripMenuItem";
            this.machineAnalysisToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // adjustmentToolStripMenuItem
            // 
            this.adjustmentToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoTuneToolStripMenuItem});
            this.adjustmentToolStripMenuItem.Name = "adjustmentToolStripMenuItem";
            resources.ApplyResources(this.adjustmentToolStripMenuItem, "adjustmentToolStripMenuItem");
            // 
            // autoTuneToolStripMenuItem
            // 
            resources.ApplyResources(this.autoTuneToolStripMenuItem, "autoTuneToolStripMenuItem");
            this.autoTuneToolStripMenuItem.Name = "autoTuneToolStripMenuItem";
            this.autoTuneToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // advancedToolStripMenuItem
            // 
            this.advancedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.eCAMToolStripMenuItem,
            this.regenerationToolStripMenuItem});
            this.advancedToolStripMenuItem.Name = "advancedToolStripMenuItem";
            resources.ApplyResources(this.advancedToolStripMenuItem, "advancedToolStripMenuItem");
            // 
            // eCAMToolStripMenuItem
            // 
            resources.ApplyResources(this.eCAMToolStripMenuItem, "eCAMToolStripMenuItem");
            this.eCAMToolStripMenuItem.Name = "eCAMToolStripMenuItem";
            this.eCAMToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // regenerationToolStripMenuItem
            // 
            resources.ApplyResources(this.regenerationToolStripMenuItem, "regenerationToolStripMenuItem");
            this.regenerationToolStripMenuItem.Name = "regenerationToolStripMenuItem";
            this.regenerationToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // engineeringToolToolStripMenuItem
            // 
            this.engineeringToolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.communicationTestToolStripMenuItem,
            this.highSpeedToolStripMenuItem,
            this.scopeTestToolStripMenuItem});
            this.engineeringToolToolStripMenuItem.Name = "engineeringToolToolStripMenuItem";
            resources.ApplyResources(this.engineeringToolToolStripMenuItem, "engineeringToolToolStripMenuItem");
            // 
            // communicationTestToolStripMenuItem
            // 
            this.communicationTestToolStripMenuItem.Name = "communicationTestToolStripMenuItem";
            resources.ApplyResources(this.communicationTestToolStripMenuItem, "communicationTestToolStripMenuItem");
            this.communicationTestToolStripMenuItem.Click += new System.EventHandler(this.communicationTestToolStripMenuItem_Click);
            // 
            // highSpeedToolStripMenuItem
            // 
            this.highSpeedToolStripMenuItem.Name = "highSpeedToolStripMenuItem";
            resources.ApplyResources(this.highSpeedToolStripMenuItem, "highSpeedToolStripMenuItem");
            this.highSpeedToolStripMenuItem.Click += new System.EventHandler(this.mainWinToolStripMenuItem_Click);
            // 
            // scopeTestToolStripMenuItem
            // 
            this.scopeTestToolStripMenuItem.Name = "scopeTestToolStripMenuItem";
            resources.ApplyResources(this.scopeTestToolStripMenuItem, "scopeTestToolStripMenuItem");
            this.scopeTestToolStripMenuItem.Click += new System.EventHandler(this.scopeTestToolStripMenuItem_Click);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoHideAllToolStripMenuItem,
            this.toolStripSeparator1});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            resources.ApplyResources(this.windowToolStripMenuItem, "windowToolStripMenuItem");
            this.windowToolStripMenuItem.Click += new System.EventHandler(this.windowToolStripMenuItem_Click);
            // 
            // autoHideAllToolStripMenuItem
            // 
            this.autoHideAllToolStripMenuItem.Name = "autoHideAllToolStripMenuItem";
            resources.ApplyResources(this.autoHideAllToolStripMenuItem, "autoHideAllToolStripMenuItem");
            this.autoHideAllToolStripMenuItem.Click += new System.EventHandler(this.autoHideAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewHelpToolStripMenuItem,
            this.toolStripSeparator2,
            this.aboutISAProToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // viewHelpToolStripMenuItem
            // 
            resources.ApplyResources(this.viewHelpToolStripMenuItem, "viewHelpToolStripMenuItem");
            this.viewHelpToolStripMenuItem.Name = "viewHelpToolStripMenuItem";
            this.viewHelpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // aboutISAProToolStripMenuItem
            // 
            this.aboutISAProToolStripMenuItem.Name = "aboutISAProToolStripMenuItem";
            resources.ApplyResources(this.aboutISAProToolStripMenuItem, "aboutISAProToolStripMenuItem");
            this.aboutISAProToolStripMenuItem.Click += new System.EventHandler(this.aboutISAProToolStripMenuItem_Click);
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            resources.ApplyResources(this.toolStripComboBox1, "toolStripComboBox1");
            // 
            // paramEditStatusStrip
            // 
            this.paramEditStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connToolStripStatusLabel,
            this.alarmToolStripStatusLabel,
            this.firstAlarmInfoToolStripStatusLabe,
            this.prodStripStatusLabel,
            this.toolStripStatusLabel1,
            this.lanStripStatusLabel});
            resources.ApplyResources(this.paramEditStatusStrip, "paramEditStatusStrip");
            this.paramEditStatusStrip.Name = "paramEditStatusStrip";
            // 
            // connToolStripStatusLabel
            // 
            this.connToolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            resources.ApplyResources(this.connToolStripStatusLabel, "connToolStripStatusLabel");
            this.connToolStripStatusLabel.Name = "connToolStripStatusLabel";
            // 
            // alarmToolStripStatusLabel
            // 
            this.alarmToolStripStatusLabel.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.alarmToolStripStatusLabel, "alarmToolStripStatusLabel");
            this.alarmToolStripStatusLabel.ForeColor = System.Drawing.SystemColors.Control;
            this.alarmToolStripStatusLabel.Name = "alarmToolStripStatusLabel";
            this.alarmToolStripStatusLabel.Click += new System.EventHandler(this.alarmToolStripStatusLabel_Click);
            // 
            // firstAlarmInfoToolStripStatusLabe
            // 
            this.firstAlarmInfoToolStripStatusLabe.BackColor = System.Drawing.Color.Red;
            this.firstAlarmInfoToolStripStatusLabe.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.firstAlarmInfoToolStripStatusLabe.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.firstAlarmInfoToolStripStatusLabe, "firstAlarmInfoToolStripStatusLabe");
            this.firstAlarmInfoToolStripStatusLabe.ForeColor = System.Drawing.SystemColors.Control;
            this.firstAlarmInfoToolStripStatusLabe.Name = "firstAlarmInfoToolStripStatusLabe";
            this.firstAlarmInfoToolStripStatusLabe.Click += new System.EventHandler(this.alarmToolStripStatusLabel_Click);
            // 
            // prodStripStatusLabel
            // 
            this.prodStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.prodStripStatusLabel.Name = "prodStripStatusLabel";
            resources.ApplyResources(this.prodStripStatusLabel, "prodStripStatusLabel");
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Spring = true;
            // 
            // lanStripStatusLabel
            // 
            this.lanStripStatusLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.lanStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.lanStripStatusLabel.Name = "lanStripStatusLabel";
            resources.ApplyResources(this.lanStripStatusLabel, "lanStripStatusLabel");
            // 
            // configPanel
            // 
            this.configPanel.Controls.Add(this.configUserControl1);
            resources.ApplyResources(this.configPanel, "configPanel");
            this.configPanel.Name = "configPanel";
            // 
            // configUserControl1
            // 
            this.configUserControl1.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.configUserControl1, "configUserControl1");
            this.configUserControl1.IsUSBCommunication = false;
            this.configUserControl1.Name = "configUserControl1";
            // 
            // btnHide
            // 
            this.btnHide.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnHide, "btnHide");
            this.btnHide.FlatAppearance.BorderSize = 0;
            this.btnHide.Name = "btnHide";
            this.btnHide.UseVisualStyleBackColor = false;
            this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // MainWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnHide);
            this.Controls.Add(this.configPanel);
            this.Controls.Add(this.paramEditStatusStrip);
            this.Controls.Add(this.paramEditMenuStrip);
            this.DoubleBuffered = true;
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.paramEditMenuStrip;
            this.Name = "MainWindow";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            this.Shown += new System.EventHandler(this.MainWindow2_Shown);
            this.Resize += new System.EventHandler(this.MainWindow_Resize);
            this.paramEditMenuStrip.ResumeLayout(false);
            this.paramEditMenuStrip.PerformLayout();
            this.paramEditStatusStrip.ResumeLayout(false);
            this.paramEditStatusStrip.PerformLayout();
            this.configPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private ToolStripMenuItem engineeringCodeToolStripMenuItem;
        private ToolStripMenuItem adjustmentToolStripMenuItem;
        private ToolStripMenuItem autoTuneToolStripMenuItem;
        /// <summary>
        /// Left-hand panel holding the config control; MainWindow_Resize fixes its width at 300 and
        /// fills the client height.
        /// </summary>
        private Panel configPanel;
        /// <summary>
        /// Raises ProductSelected, and receives connection and reconnect calls from
        /// changeStatusStripItem.
        /// </summary>
        private ConfigUserControl configUserControl1;
        private ToolStripMenuItem advancedToolStripMenuItem;
        /// <summary>
        /// Hidden for any product name containing "8", and disabled while HSC mode is on.
        /// </summary>
        private ToolStripMenuItem eCAMToolStripMenuItem;
        /// <summary>
        /// Red label that shows the alarm text; its visibility always changes together with
        /// alarmToolStripStatusLabel.
        /// </summary>
        private ToolStripStatusLabel firstAlarmInfoToolStripStatusLabe;
        private ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>
        /// Kept 2 px inside the top-right corner of the config panel by MainWindow_Resize; clicking
        /// it unchecks the show item.
        /// </summary>
        private Button btnHide;
        private ToolStripMenuItem machineAnalysisToolStripMenuItem;
        /// <summary>
        /// Hidden for any product name containing "8"; it opens the parameter-category page.
        /// </summary>
        private ToolStripMenuItem listByFunctionToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        /// <summary>
        /// Its text and image follow connection and reconnect notifications, and DisplayChanged
        /// toggles its background colour.
        /// </summary>
        private ToolStripStatusLabel connToolStripStatusLabel;
        /// <summary>
        /// Right-aligned combo box on the menu strip; the constructor's white-text loop skips it.
        /// </summary>
        private ToolStripComboBox toolStripComboBox1;
        private ToolStripMenuItem viewHelpToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem aboutISAProToolStripMenuItem;
        /// <summary>
        /// Visible only for products that report MSC support; it is disabled while HSC mode is on.
        /// </summary>
        private ToolStripMenuItem mscToolStripMenuItem;
        private ToolStripMenuItem regenerationToolStripMenuItem;
    }
}
