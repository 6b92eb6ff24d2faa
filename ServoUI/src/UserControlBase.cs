using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ServoUI
{
    /// <summary>
    /// Base type of user control, create for multi lingual.
    /// </summary>
    public class UserControlBase : UserControl
    {

        public System.ComponentModel.ComponentResourceManager m_comResMgr;
        private IContainer components = null;

        public bool IsFixedLocation = false;
       
        /// <summary>
        /// The resource manager is built from the runtime type so derived controls read their own
        /// resources.
        /// </summary>
        public UserControlBase()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();
            m_comResMgr = new System.ComponentModel.ComponentResourceManager(this.GetType());

        }


        /// <summary>
        /// Refresh the language to current version of control.
        /// </summary>
        public virtual void RefreshLanguage()
        {
            foreach (Control item in this.Controls)
            {
                // Text and combo boxes keep their content, since it is user data and not a label.
                if (item is TextBox || item is ComboBox) continue;

                item.Text = m_comResMgr.GetString(item.Name + ".Text");
                if (!IsFixedLocation)
                {
                    // Unboxing throws if the resource has no location entry for this control name.
                    Point location = (Point)(m_comResMgr.GetObject(item.Name + ".Location"));
                    item.Location = location;
                }

                if (item is ListView)
                {
                    ListView lv = item as ListView;
                    foreach (ColumnHeader colHeader in lv.Columns)
                    {
                        colHeader.Text = m_comResMgr.GetString(colHeader.Name + ".Text");
                    }
                }
            }
        }

        
        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion 
    }
}
