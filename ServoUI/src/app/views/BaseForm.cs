/*
 * Common base for the application's MDI child pages. Both constructors attach the page to the main
 * window, register its load and close with the window list, and on close remove it from
 * PageManager. RefreshDelegate and NotifyDelegate are bound to the virtual RefreshDisplay and
 * Notify, so callers holding the delegates run the subclass overrides. RefreshLanguage reloads
 * fonts and texts from the subclass's resources, with keys built from each component's Name.
 */
#region Refrences
using static ServoAPI.app.models.DataStructure;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
#endregion

namespace ServoUI.app.views
{
    public class BaseForm : Form
    {
        public bool HasRefreshMode = false;

        public PageType PageTypeID { get; private set; }
        /// <summary>
        /// Read from system settings on every access rather than cached, so it follows setting
        /// changes.
        /// </summary>
        protected DriveProductModel TargetDriveModel
        {
            get
            {
                return (DriveProductModel)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_PRODUCT_MODEL);
            }
        }
        /// <summary>
        /// Bound in the constructors to RefreshDisplay; because that method is virtual, invoking
        /// the delegate runs the derived page's override.
        /// </summary>
        public Action RefreshDelegate;
        public Action<object, NotifyInfo> NotifyDelegate;

        /// <summary>
        /// Created for this.GetType(), so lookups go to the derived page's resources, for example
        /// AlarmForm's, not BaseForm's.
        /// </summary>
        public System.ComponentModel.ComponentResourceManager m_comResMgr = null;

        protected string _currentProductName = string.Empty;

        /// <summary>
        /// Private, so every page must be built through a constructor that sets the parent and page
        /// type.
        /// </summary>
        private BaseForm()
        {
        }

        /// <summary>
        /// The parent is cast with "as" to IMainWindow for the load and close hooks, so it is
        /// expected to implement that interface.
        /// </summary>
        public BaseForm(Form parent, PageType type)
        {
            MdiParent = parent;
            this.PageTypeID = type;
            // A subclass's InitializeComponent runs after this line and may set its own scale
            // mode, as AlarmForm does with Font.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Load += (parent as IMainWindow).AddWindowList;
            this.FormClosed += (sender, e) =>
            {
                // Closing unregisters the page from PageManager under the same type it was created
                // with, then drops it from the main window's list.
                PageManager.GetInst().removePage(type, this);
                (parent as IMainWindow).RemoveWindowList(sender, e);
            };
            this.MouseClick += this.BaseForm_MouseClick;
            this.RefreshDelegate = this.RefreshDisplay;
            this.NotifyDelegate = this.Notify;
            m_comResMgr = new System.ComponentModel.ComponentResourceManager(this.GetType());

        }

        public BaseForm(IMainWindow parent, PageType type)
        {
            this.MdiParent = parent.GetInstance();
            this.PageTypeID = type;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.RefreshDelegate = this.RefreshDisplay;
            this.NotifyDelegate = this.Notify;
            this.Load += parent.AddWindowList;
            this.MouseClick += this.BaseForm_MouseClick;
            this.FormClosed += (sender, e) =>
            {
                PageManager.GetInst().removePage(type, this);
                parent.RemoveWindowList(sender, e);
            };
            m_comResMgr = new System.ComponentModel.ComponentResourceManager(this.GetType());

        }

        #region Action
        public virtual void RefreshDisplay() { }
        public virtual void Notify(object sender, NotifyInfo info) { }
        /// <summary>
        /// Clicking a page raises it above the other MDI children.
        /// </summary>
        public void BaseForm_MouseClick(Object sender, MouseEventArgs e)
        {
            this.BringToFront();
        }
        public virtual void ControlMouseClick(Object sender, MouseEventArgs e)
        {
        }

        #endregion

        public virtual void RefreshLanguage()
        {
        }

        public virtual void SetInitializeInfo(object info){}

        /// <summary>
        /// Reapplies localised fonts and texts. A control gets the resource font
        /// "&lt;Name&gt;.Font" if one exists; otherwise it gets the default family at its current
        /// size, so a 12pt control stays 12pt in the new family.
        /// </summary>
        public void RefreshLanguage(List<object> objList, List<Control> ctrlList = null)
        {
            if (ctrlList != null)
            {
                Font fontDefault;
                // The current font from PageManager is preferred; the form's own resource font is
                // the fallback.
                if (PageManager.GetInst() != null)
                    fontDefault = PageManager.GetInst().GetCurrentFont();
                else
                    fontDefault = (Font)m_comResMgr.GetObject("$this.Font");
                foreach (Control ctrl in ctrlList)
                {
                    if (ctrl == null)
                        continue;
                    Font fontToSet = (Font)m_comResMgr.GetObject(ctrl.Name + ".Font");
                    if (fontToSet != null)
                        ctrl.Font = fontToSet;
                    else
                        ctrl.Font = new Font(fontDefault.Name, ctrl.Font.Size);

                }
            }

            foreach (object obj in objList)
            {
                if (obj is Control)
                {
                    Control control = obj as Control;
                    // The form's own entry is stored under "$this" rather than under its Name.
                    if (control.Name.Equals(this.Name))//setting form text, is a special case
                        control.Text = m_comResMgr.GetString("$this.Text");
                    else
                    {
                        control.Text = m_comResMgr.GetString(control.Name + ".Text");
                        try
                        {
                            // A missing Location or Size entry makes the unboxing cast throw, and
                            // the catch leaves the rest as it was; Location is applied before Size
                            // is read.
                            Point loc = (Point)m_comResMgr.GetObject(control.Name + ".Location");
                            control.Location = loc;
                            Size sz = (Size)m_comResMgr.GetObject(control.Name + ".Size");
                            control.Size = sz;
                        }
                        catch { }
                       
                    }
                }
                else if (obj is ColumnHeader)
                {
                    ColumnHeader header = obj as ColumnHeader;
                    header.Text = m_comResMgr.GetString(header.Name + ".Text");
                }
                else if (obj is ToolStripItem)
                {
                    ToolStripItem menuItem = obj as ToolStripItem;
                    menuItem.Text = m_comResMgr.GetString(menuItem.Name + ".Text");
                    // Menu items also take their tooltip from "<Name>.ToolTipText".
                    menuItem.ToolTipText = m_comResMgr.GetString(menuItem.Name + ".ToolTipText");
                }
                else if (obj is DataGridViewTextBoxColumn)
                {
                    (obj as DataGridViewTextBoxColumn).HeaderText = m_comResMgr.GetString((obj as DataGridViewTextBoxColumn).Name + ".HeaderText");
                }
                else
                {
                    Console.WriteLine("!!!");
                }
            }
        }
    }
   
}
