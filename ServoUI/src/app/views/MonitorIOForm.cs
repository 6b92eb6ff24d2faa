/*
 * Shows a table of digital input and output pins and keeps it up to date. SetInitializeInfo builds
 * one row per DI and DO pin, using pin counts from ServiceAPI, and sizes the list views and the
 * window to fit. RefreshDisplay then fills each row's value, function and ON/OFF status, reading
 * either a fresh query or the cached monitor info on PageManager. Two flags connect the buttons,
 * notifications and RefreshDisplay: m_isMonitorRunning allows routine updates, and
 * m_isForceRefresh makes the next RefreshDisplay read directly. The force flag clears itself after
 * that pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServoAPI.app.models;

namespace ServoUI.app.views
{
    public partial class MonitorIOForm : BaseForm
    {
        /// <summary>
        /// Starts true so that cached updates appear as soon as the form opens; Stop and any
        /// connection notification set it to false.
        /// </summary>
        private bool m_isMonitorRunning = true;
        /// <summary>
        /// One-shot flag: set it before calling RefreshDisplay to make that pass query the data
        /// directly and run even while monitoring is stopped.
        /// </summary>
        private bool m_isForceRefresh = false;

        /// <summary>
        /// Created lazily on the first RefreshDisplay call and used to keep RefreshDisplay passes
        /// from overlapping.
        /// </summary>
        private object m_lock;
        /// <summary>
        /// Bold italic font used for ON status cells.
        /// </summary>
        private Font m_fontHighlight;

        public MonitorIOForm(IMainWindow parent) : base(parent, PageType.IO_MONITOR)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Set the font to the current context font
            //
            if (PageManager.GetInst() != null)
            {
                // The ToolStrip is given the same font explicitly, next to the form.
                this.Font = PageManager.GetInst().GetCurrentFont();
                toolStrip1.Font = this.Font;
            }

            // Built after the font swap so the highlight matches the context font's family and
            // size.
            m_fontHighlight = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Bold | FontStyle.Italic);

            //
            // Set parameter name depend on servo type
            //
            String pnDIStatus, pnDOStatus;
            // The status parameter names depend on the servo type; a colon is appended to each to
            // form the label text.
            ServiceAPI.GetInst().GetDIOStatusParameter(out pnDIStatus, out pnDOStatus);
            this.labelDIStatus.Text = pnDIStatus + ":";
            this.labelDOStatus.Text = pnDOStatus + ":";
        }

        /// <summary>
        /// Called by the form container to set the initialize info for the
        /// content of the form.
        /// </summary>
        /// <param name="info">The additional info to be passed to the form.</param>
        public override void SetInitializeInfo(Object info)
        {
            // A 1x20 image list assigned as SmallImageList forces a 20-pixel row height, and the
            // list view heights below are computed from it.
            ImageList imageList = new ImageList();
            imageList.ImageSize = new Size(1, 20);

            //Get the number of DI/DO I/O on this servo type
            int totalWidth = 0;
            int diRowQty = 0;
            int doRowQty = 0;
            // These counts fix how many rows exist; RefreshDisplay indexes Items[i] for every
            // entry in its info lists, so those lists must not be longer than the counts.
            ServiceAPI.GetInst().GetNumberOfDIOPin(out diRowQty, out doRowQty);

            //Adding the correct number of empty rows to the DI Status List View
            DIListView.Items.Clear();
            // Rows are labelled from 1 (DI1..DIn) and odd-numbered rows are shaded. DI1 has index
            // 0, which matches RefreshDisplay's (i % 2) == 0 test on zero-based indexes.
            for (int i = 1; i <= diRowQty; i++)
            {
                String text = "DI" + i.ToString();
                ListViewItem item = new ListViewItem(text);
                // Without this, the per-cell colors and fonts set in RefreshDisplay would be
                // overridden by the item style.
                item.UseItemStyleForSubItems = false;

                if ((i % 2) != 0)
                {
                    item.BackColor = Color.SkyBlue;
                }

                // Each row holds only its label for now; RefreshDisplay adds the other three cells
                // on its first pass.
                DIListView.Items.Add(item);
            }

            //Adjust the width so that the ListView can accommodate
            for (int i = 0; i < DIListView.Columns.Count; i++)
            {
                totalWidth += DIListView.Columns[i].Width;
            }
            DIListView.SmallImageList = imageList;
            // Width is the sum of the column widths plus 5; height allows 20 pixels per row plus
            // two rows for the header. For example, 8 pins give 20 * 10 = 200 pixels.
            DIListView.Size = new Size(totalWidth + 5, 20 * (diRowQty + 2));

            
            //Adding the correct number of empty rows to the DO Status List View
            DOListView.Items.Clear();
            for (int i = 1; i <= doRowQty; i++)
            {
                String text = "DO" + i.ToString();
                ListViewItem item = new ListViewItem(text);
                item.UseItemStyleForSubItems = false;
                
                if ((i % 2) != 0)
                {
                    item.BackColor = Color.LightGreen;
                }

                DOListView.Items.Add(item);
            }

            //Adjust the width so that the ListView can accommodate
            totalWidth = 0;
            for (int i = 0; i < DOListView.Columns.Count; i++)
            {
                totalWidth += DOListView.Columns[i].Width;
            }
            DOListView.SmallImageList = imageList;
            // The DO list gets the same layout but is 5 pixels shorter; 8 pins give 195.
            DOListView.Size = new Size((totalWidth + 5), 20 * (doRowQty + 2) - 5);

            //
            // Adjust the window size to accommodate the constructed List Views
            //
            this.MinimumSize = new Size(DOListView.Location.X + DOListView.Width + 30, DIListView.Location.Y + DIListView.Height + 45);
            // Setting the maximum equal to the minimum fixes the window size. It is measured from
            // the DO list's right edge plus 30 and the DI list's bottom plus 45.
            this.MaximumSize = this.MinimumSize;

            //
            // Enable/disable button depends on connection status
            //
            btnStart.Enabled = false;
            // Monitoring counts as running on open, so only Stop is offered when connected.
            btnRefresh.Enabled = false;
            if (PageManager.GetInst().IsConnected())
            {
                DIListView.Enabled = true;
                DOListView.Enabled = true;
                btnStop.Enabled = true;

                // Fills the new rows straight away by reading directly instead of waiting for
                // cached monitor data.
                m_isForceRefresh = true;
                RefreshDisplay();
            }
            else
            {
                // When disconnected, every button is already disabled, so the tables are greyed
                // out too.
                DIListView.Enabled = false;
                DOListView.Enabled = false;
                btnStop.Enabled = false;
            }            
        }

        public override void RefreshDisplay()
        {
            // Lazy creation of the lock object.
            if (m_lock == null) m_lock = new Object();

            lock (m_lock)
            {
                ServoAPI.app.models.DataStructure.DigitalIOInfo info = null;

                // A forced pass queries GetDigitalIOInfo and shows the wait cursor; a normal pass
                // reads the cached m_digitalIOMonitorInfo field.
                if (m_isForceRefresh)
                {
                    info = PageManager.GetInst().GetDigitalIOInfo();

                    Application.UseWaitCursor = true;
                }
                else
                {
                    info = PageManager.GetInst().m_digitalIOMonitorInfo;
                }
                
                // A forced pass runs this block even when monitoring is stopped. The wait cursor
                // is reset and the flag cleared only inside this block.
                if (((info != null) && m_isMonitorRunning) || m_isForceRefresh)
                {
                    // X8 gives eight hex digits, so 26 shows as 0x0000001A; lblPD32 shows the
                    // input value and lblPD31 the output value.
                    lblPD32.Text = "0x" + info.ActiveInputValue.ToString("X8");
                    lblPD31.Text = "0x" + info.ActiveOutputValue.ToString("X8");

                    for (int i = 0; i < info.DiFuncValueList.Count; i++)
                    {
                        // Same shading as the odd-numbered rows created in SetInitializeInfo.
                        Color bgColor = ((i % 2) == 0) ? Color.SkyBlue : SystemColors.Window;
                        
                        // First fill: the row holds only its label, so the value (X4, e.g. 5
                        // becomes 0x0005), the description and the status cell are appended in
                        // column order.
                        if (DIListView.Items[i].SubItems.Count <= 1)
                        {
                            DIListView.Items[i].SubItems.Add("0x" + info.DiFuncValueList[i].ToString("X4")).BackColor = bgColor;
                            DIListView.Items[i].SubItems.Add(info.DiFuncDescList[i]).BackColor = bgColor;
                            
                            ListViewItem.ListViewSubItem statusSubItem = DIListView.Items[i].SubItems.Add(info.DiStatusList[i] ? "ON" : "OFF");
                            statusSubItem.BackColor = bgColor;

                            // ON is drawn red in the highlight font; OFF is drawn black in the
                            // normal font.
                            statusSubItem.ForeColor = (info.DiStatusList[i]) ? Color.Red : Color.Black;
                            statusSubItem.Font = (info.DiStatusList[i]) ? m_fontHighlight : this.Font;
                        }
                        else
                        {
                            // On later passes, text is written only when it changed, and status
                            // color and font are updated only when the ON/OFF text flips.
                            if (!DIListView.Items[i].SubItems[1].Text.Equals("0x" + info.DiFuncValueList[i].ToString("X4")))
                                DIListView.Items[i].SubItems[1].Text = "0x" + info.DiFuncValueList[i].ToString("X4");

                            if (!DIListView.Items[i].SubItems[2].Text.Equals(info.DiFuncDescList[i]))
                                DIListView.Items[i].SubItems[2].Text = info.DiFuncDescList[i];

                            if (!DIListView.Items[i].SubItems[3].Text.Equals(info.DiStatusList[i] ? "ON" : "OFF"))
                            {
                                DIListView.Items[i].SubItems[3].Text = info.DiStatusList[i] ? "ON" : "OFF";
                                DIListView.Items[i].SubItems[3].ForeColor = (info.DiStatusList[i]) ? Color.Red : Color.Black;
                                DIListView.Items[i].SubItems[3].Font = (info.DiStatusList[i]) ? m_fontHighlight : this.Font;
                            }
                        }
                    }

                    // The DO table mirrors the DI logic, with LightGreen shading.
                    for (int i = 0; i < info.DoFuncValueList.Count; i++)
                    {
                        Color bgColor = ((i % 2) == 0) ? Color.LightGreen : SystemColors.Window;
                        
                        if (DOListView.Items[i].SubItems.Count <= 1)
                        {
                            DOListView.Items[i].SubItems.Add("0x" + info.DoFuncValueList[i].ToString("X4")).BackColor = bgColor;
                            DOListView.Items[i].SubItems.Add(info.DoFuncDescList[i]).BackColor = bgColor;

                            ListViewItem.ListViewSubItem statusSubItem = DOListView.Items[i].SubItems.Add(info.DoStatusList[i] ? "ON" : "OFF");
                            statusSubItem.BackColor = bgColor;

                            statusSubItem.ForeColor = (info.DoStatusList[i]) ? Color.Red : Color.Black;
                            statusSubItem.Font = (info.DoStatusList[i]) ? m_fontHighlight : this.Font;
                        }
                        else
                        {
                            if (!DOListView.Items[i].SubItems[1].Text.Equals("0x" + info.DoFuncValueList[i].ToString("X4")))
                                DOListView.Items[i].SubItems[1].Text = "0x" + info.DoFuncValueList[i].ToString("X4");

                            if (!DOListView.Items[i].SubItems[2].Text.Equals(info.DoFuncDescList[i]))
                                DOListView.Items[i].SubItems[2].Text = info.DoFuncDescList[i];

                            if (!DOListView.Items[i].SubItems[3].Text.Equals(info.DoStatusList[i] ? "ON" : "OFF"))
                            {
                                DOListView.Items[i].SubItems[3].Text = info.DoStatusList[i] ? "ON" : "OFF";
                                DOListView.Items[i].SubItems[3].ForeColor = (info.DoStatusList[i]) ? Color.Red : Color.Black;
                                DOListView.Items[i].SubItems[3].Font = (info.DoStatusList[i]) ? m_fontHighlight : this.Font;
                            }
                        }
                    }

                    // Cleared only after both tables are updated, so a forced pass covers all
                    // rows.
                    if (m_isForceRefresh)
                    {
                        Application.UseWaitCursor = false;
                        m_isForceRefresh = false;
                    }
                }
            }
        }

        /// <summary>
        /// Resumes routine updates; Refresh is disabled while they run.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            m_isMonitorRunning = true;

            btnStart.Enabled = false;
            btnStop.Enabled = true;
            btnRefresh.Enabled = false;
        }

        /// <summary>
        /// Freezes the display; Refresh becomes available for one-off direct reads.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            m_isMonitorRunning = false;

            btnStart.Enabled = true;
            btnStop.Enabled = false;
            btnRefresh.Enabled = true;
        }

        /// <summary>
        /// The force flag lets this read go through even though monitoring is stopped.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            m_isForceRefresh = true;
            RefreshDisplay();
        }


        public override void RefreshLanguage()
        {
            // Objects handed to the base RefreshLanguage, together with the second list below.
            List<Object> controlList = new List<Object>()
            {
                this,
                btnStart,
                btnStop,
                btnRefresh,
                columnInput,
                columnInputFunction,
                columnOutput,
                columnOutputStatus,
                columnInputValue,
                columnOutputValue,
                columnInputStatus,
                columnOutputFunction
            };

            List<Control> controlListText = new List<Control>()
            {
                this,
                toolStrip1
            };

            RefreshLanguage(controlList, controlListText);

            // Redraws the rows with a direct read after the language change.
            m_isForceRefresh = true;
            RefreshDisplay();
        }

        public override void Notify(Object sender, NotifyInfo info)
        {
            // Any connection change stops monitoring. On disconnect all buttons are disabled; on
            // connect only Start is enabled.
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                m_isMonitorRunning = false;

                if (!(bool)info.Data)
                {
                    btnStart.Enabled = false;
                    btnStop.Enabled = false;
                    btnRefresh.Enabled = false;
                }
                else
                {
                    btnStart.Enabled = true;
                    btnStop.Enabled = false;
                    btnRefresh.Enabled = false;

                    // Nothing is redrawn here; the next RefreshDisplay call does the direct read.
                    m_isForceRefresh = true;
                }

                DIListView.Enabled = (bool)info.Data;
                DOListView.Enabled = (bool)info.Data;
            }
            else if (info.Type == NotificationInfoType.TYPE_HSC_MODE)
            {
                // The whole tool strip is disabled while Data is true.
                toolStrip1.Enabled = !(bool)info.Data;
            }
            else if (info.Type == NotificationInfoType.TYPE_PRODUCT_CHANGED)
            {
                // Rebuilds the rows, since the new product may report different pin counts.
                this.SetInitializeInfo(null);
            }
        }

        public override void ControlMouseClick(Object sender, MouseEventArgs e)
        {
            // Only forwards the click to the base form.
            base.ControlMouseClick(sender, e);            
        }
    }
}
