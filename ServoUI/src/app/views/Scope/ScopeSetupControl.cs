/*
 * Hosts the oscilloscope setup tabs and passes work between those panels and the owning form.
 * After construction, initialize must run once. It maps each TabPageType to its page, hides three
 * pages, applies the language text and wires the signal page's SignalInfoChanged event to the
 * other four panels. Pages are hidden and shown by detaching and reattaching them, and
 * _dictTabPageIndex keeps every page so that RefreshLanguage, SpecifyTabPage and
 * CheckTabPageVisible can find them. Mouse clicks and Y-axis range requests go to InstMainForm
 * only when it is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace ServoUI.app.views.Scope
{
    public partial class ScopeSetupControl : UserControl
    {
        #region public component
        /// <summary>
        /// It can only be set from outside. While it is null, clicks are dropped and GetScaleRange
        /// returns null.
        /// </summary>
        public OscilloscopeForm InstMainForm { private get; set; }//使用者為OscilloscopeForm
        public SignalSelectionPageControl SignalSelectionObj { get { return SignalSelectionPageControl1; } }
        public TriggerUserControl TriggerObj { get { return triggerUserControl1; } }
        public CursorUserControl CursorObj { get { return cursorUserControl1; } }
        public ZoomUserControl ZoomObj { get { return zoomUserControl1; } }
        public DataUserControl DataObj { get { return dataUserControl1; } }

        /// <summary>
        /// The values follow the designer order of the pages, but tab indexes count only attached
        /// pages, so the numbers match tab indexes only while every page is attached.
        /// </summary>
        public enum TabPageType
        {
            SETTINGS = 0,
            TRIGGER = 1,
            CURSORS = 2,
            ZOOM = 3,
            MEASUREMENT = 4
        }

        /// <summary>
        /// Holds each page whether or not it is attached. It stays empty until initialize, so any
        /// indexer lookup before then throws KeyNotFoundException.
        /// </summary>
        private Dictionary<TabPageType, TabPage> _dictTabPageIndex = new Dictionary<TabPageType, TabPage>();

#endregion

        #region + [Constructor/Dispose]
        public ScopeSetupControl()
        {
            InitializeComponent();
            // The signal page is created inside InitializeComponent, so its parent link can only
            // be set after that call.
            SignalSelectionPageControl1.InstParent = this;
        }

        #endregion

        #region YAxisRange

        /// <summary>
        /// Plain holder for one channel's vertical axis bounds, as returned by the main form.
        /// </summary>
        public class YAxisRange
        {
            public int ChannelNo;
            public double Minimum;
            public double Maximum;
        }

        #endregion

        #region + [InitKernel, Initialize]
        /// <summary>
        /// A second call throws, because Dictionary.Add rejects keys that are already present. The
        /// child panels are initialized before the pages are mapped.
        /// </summary>
        public void initialize()
        {
            TriggerObj.initialize();
            SignalSelectionObj.initialize();
            _dictTabPageIndex.Add(TabPageType.SETTINGS, tabPage1);
            _dictTabPageIndex.Add(TabPageType.TRIGGER, tabPage2);
            _dictTabPageIndex.Add(TabPageType.CURSORS, tabPage3);
            _dictTabPageIndex.Add(TabPageType.ZOOM, tabPage4);
            _dictTabPageIndex.Add(TabPageType.MEASUREMENT, tabPage5);
            // Afterwards only Settings and Trigger stay attached; the other pages return through
            // SetTabPageVisible.
            SetTabPageVisible(TabPageType.CURSORS, false);
            SetTabPageVisible(TabPageType.ZOOM, false);
            SetTabPageVisible(TabPageType.MEASUREMENT, false);
            RefreshLanguage();
            // The height follows the signal page, not the client area. The Resize handler instead
            // fills the whole client area.
            SetupTabControl.Size = new System.Drawing.Size(ClientSize.Width, SignalSelectionObj.Size.Height);
            // One change on the signal page fans out to the trigger, cursor, zoom and data panels,
            // in that order.
            SignalSelectionObj.SignalInfoChanged += new EventHandler<SignalInfoChangedEventArgs>(TriggerObj.UpdateSignalInfo);
            SignalSelectionObj.SignalInfoChanged += new EventHandler<SignalInfoChangedEventArgs>(CursorObj.UpdateSignalInfo);
            SignalSelectionObj.SignalInfoChanged += new EventHandler<SignalInfoChangedEventArgs>(ZoomObj.UpdateSignalInfo);
            SignalSelectionObj.SignalInfoChanged += new EventHandler<SignalInfoChangedEventArgs>(DataObj.UpdateSignalInfo);
        }

        #endregion

        #region View-Graph Size Control

        void ScopeSetupControl_Resize(object sender, EventArgs e)
        {
            // Each panel is sized from the tab control's client area. For example, a client area
            // 300 pixels high gives the zoom panel 280 pixels and the others 300. The trigger
            // panel's scroll minimum is set to its new size.
            SetupTabControl.Size = ClientSize;
            SignalSelectionObj.Size = new Size(SetupTabControl.ClientSize.Width, SetupTabControl.ClientSize.Height);
            triggerUserControl1.Size = new Size(SetupTabControl.ClientSize.Width, SetupTabControl.ClientSize.Height);
            triggerUserControl1.AutoScrollMinSize = triggerUserControl1.Size;
            CursorObj.Size = new Size(SetupTabControl.ClientRectangle.Width, SetupTabControl.ClientRectangle.Height);
            ZoomObj.Size = new Size(SetupTabControl.ClientRectangle.Width, SetupTabControl.ClientRectangle.Height - 20);//為tablePage中的Tab頭部21個pixel
            DataObj.Size = new Size(SetupTabControl.ClientRectangle.Width, SetupTabControl.ClientRectangle.Height);//for 子page之間，count dx
        }

        #endregion

        #region Draw Method

        /// <summary>
        /// Returns the tab control's current height. initialize and RefreshLanguage set it to the
        /// signal page's height, while Resize sets it to the full client height.
        /// </summary>
        public int GetFixedScopeHeight()
        {
            return SetupTabControl.Height;
        }

        #endregion

        #region GetterSetter Method for View-Handler Accessing
        /// <summary>
        /// Returns null when no main form is set, so callers must handle a missing range.
        /// </summary>
        public YAxisRange GetScaleRange(int channelNo)//10/28新增(在Cursor中按Fit垂直軸的按鈕,需要改變主畫面的垂直軸)
        {
            if (InstMainForm != null)
            {
                return InstMainForm.GetYAxisRange(channelNo);
            }
            else
                return null;
        }

        #endregion

        #region Language Control Method

        /// <summary>
        /// Reads the dictionary by indexer, so initialize must have run first. Hidden pages also
        /// get their text and font, so they are ready when reattached.
        /// </summary>
        public void RefreshLanguage()
        {

            _dictTabPageIndex[TabPageType.SETTINGS].Text = PageManager.GetInst().GetMultiLanguageString("STRING_SETTINGS");
            _dictTabPageIndex[TabPageType.SETTINGS].Font = PageManager.GetInst().GetCurrentFont();

            _dictTabPageIndex[TabPageType.TRIGGER].Text = PageManager.GetInst().GetMultiLanguageString("STRING_TRIGGER");
            _dictTabPageIndex[TabPageType.TRIGGER].Font = PageManager.GetInst().GetCurrentFont();

            _dictTabPageIndex[TabPageType.CURSORS].Text = PageManager.GetInst().GetMultiLanguageString("STRING_CURSOR_CURSOR");
            _dictTabPageIndex[TabPageType.CURSORS].Font = PageManager.GetInst().GetCurrentFont();

            _dictTabPageIndex[TabPageType.ZOOM].Text = PageManager.GetInst().GetMultiLanguageString("STRING_ZOOM");
            _dictTabPageIndex[TabPageType.ZOOM].Font = PageManager.GetInst().GetCurrentFont();

            _dictTabPageIndex[TabPageType.MEASUREMENT].Text = PageManager.GetInst().GetMultiLanguageString("STRING_STATISTICS");
            _dictTabPageIndex[TabPageType.MEASUREMENT].Font = PageManager.GetInst().GetCurrentFont();

            SignalSelectionPageControl1.RefreshLanguage();
            triggerUserControl1.RefreshLanguage();
            CursorObj.RefreshLanguage();
            DataObj.RefreshLanguage();
            ZoomObj.RefreshLanguage();
            // The height is reset after the child panels have refreshed, as in initialize.
            SetupTabControl.Size = new System.Drawing.Size(ClientSize.Width, SignalSelectionObj.Size.Height);
        }

        #endregion

        #region util
        /// <summary>
        /// Only forwards to the signal page.
        /// </summary>
        public void ValidateHsc()
        {
            SignalSelectionPageControl1.ValidateSettings();
        }

        /// <summary>
        /// Only forwards to the signal page.
        /// </summary>
        public void ValidateEngMode()
        {
            SignalSelectionPageControl1.EngineeringModeChanged();
        }
        #endregion

        #region Control方法繼承

        private void tabPage1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Shared by the tab control, the first page, the signal page and the trigger panel, which
        /// are all wired in the designer.
        /// </summary>
        public void ControlMouseClick(object sender, MouseEventArgs e)
        {
            if (InstMainForm != null)
            {
                InstMainForm.ControlMouseClick(sender, e);
            }
        }

        #endregion

        private void SetupTabControl_DrawItem(object sender, DrawItemEventArgs e)
        {

        }

        #region For BasePage Scope命令自動選頁用

        /// <summary>
        /// The index counts attached pages only. With Cursors, Zoom and Statistics hidden, index 1
        /// is Trigger, and a page shown again takes the next index at the end.
        /// </summary>
        public void SpecifyTabPage(int tabNo)
        {
            SetupTabControl.SelectedIndex = tabNo;
        }

        /// <summary>
        /// Selects by page object, so the result does not depend on which other pages are attached.
        /// Needs initialize to have run first.
        /// </summary>
        public void SpecifyTabPage(TabPageType type)
        {
            SetupTabControl.SelectedTab = _dictTabPageIndex[type];
        }

        /// <summary>
        /// Reports the position among attached pages, not a TabPageType value.
        /// </summary>
        public void SpecifyTabPageNO(out int tabNo)
        {
            tabNo = SetupTabControl.SelectedIndex;
        }

        /// <summary>
        /// Unknown types, and any call before initialize, are ignored. Showing a page sets its
        /// Parent, which appends it after the attached pages, so tab order follows the order in
        /// which pages are shown again.
        /// </summary>
        public void SetTabPageVisible(TabPageType tabType, bool visible)
        {
            if (_dictTabPageIndex.ContainsKey(tabType))
            {
                if (visible)
                    _dictTabPageIndex[tabType].Parent = SetupTabControl;
                else
                {
                    // Mono shows no page when the selected one is removed, so the selection moves off it first.
                    if (SetupTabControl.SelectedTab == _dictTabPageIndex[tabType])
                        SetupTabControl.SelectedTab = _dictTabPageIndex[TabPageType.SETTINGS];
                    // Detaching removes the page from the tab strip, while the dictionary keeps it
                    // for later reattachment.
                    _dictTabPageIndex[tabType].Parent = null;//關鍵點
                }
            }
        }

        /// <summary>
        /// A page counts as visible when it is attached to any parent.
        /// </summary>
        public bool CheckTabPageVisible(TabPageType tabType)
        {
            return _dictTabPageIndex[tabType].Parent == null ? false : true;
        }

        #endregion
    }
}
