/*
 * Shows statistics for one selected signal in a fixed two-column list with Maximum, Minimum, Vp-p
 * and RMS rows, computed from a CurveList handed in by the host. The host sets the curves with
 * InitialCurveGraph and the X window with InitialCurveGraphX. The window either recomputes at once
 * or shows the refresh button so the user recomputes later. Max, Min and Vp-p use only points
 * whose X falls inside the window, while RMS uses every point of the curve. The combo box's
 * SelectedIndex picks the curve, so the combo entries must follow the same order as the CurveList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;

using LitGraph;
using ServoUI.Custom;

namespace ServoUI.app.views.Scope
{
    public partial class DataUserControl : UserControl
    {
        /// <summary>
        /// Member names are the language-string keys for the column headers; RefreshLanguage maps
        /// them by declaration order, so the first names column 0 and the second column 1.
        /// </summary>
        private enum enumColumnName
        {
            STRING_OSC_STATISTICAL_METHOD,
            STRING_OSC_STATISTICAL_DATA
        };

        /// <summary>
        /// X window for Max/Min/Vp-p; while _maxX is 0, CalcMaxMin reports no result, so nothing is
        /// computed before InitialCurveGraphX sets a window.
        /// </summary>
        private double _minX = 0;
        private double _maxX = 0;
        /// <summary>
        /// Checked signal names in reported order; SetupCurveIndex indexes this list by cursor-flag
        /// position.
        /// </summary>
        private List<string> _lSignalNames = new List<string>();
        private CurveList _curveList = null;

        public DataUserControl()
        {
            InitializeComponent();
            InitializeListView();

            // Stays hidden until a deferred window arrives through InitialCurveGraphX.
            btnRefreshData.Visible = false;
        }

        /// <summary>
        /// The list is not scrollable, so the list and the control are sized to fit the columns and
        /// the four fixed rows; two 230-pixel columns make the list 465 wide and the control 475.
        /// </summary>
        private void InitializeListView()
        {
            int w = 0, h = 0;

            DataListView.SetColumnHeaderColor(Color.FromArgb(70, 112, 130), Color.White);
            DataListView.Columns.Add("Mathods", 230, HorizontalAlignment.Left);
            DataListView.Columns.Add("Value", 230, HorizontalAlignment.Center);

            foreach (ColumnHeader ch in DataListView.Columns)
            {
                w += ch.Width;
            }
            DataListView.Width = w + 5;
            this.Width = DataListView.Width + 10;

            List<string> lItems = new List<string> { "Maximum", "Minimum", "Vp-p", "RMS" };
            for (int i = 0; i < lItems.Count; i++)
            {
                ListViewItem lviItem = new ListViewItem(lItems[i]);
                lviItem.ForeColor = Color.Black;
                lviItem.SubItems.Add("---");
                DataListView.Items.Add(lviItem);
                h += DataListView.Items[i].Bounds.Height;
            }
            // The top of the first row accounts for the header, so adding it to the summed row
            // heights plus a margin shows every row.
            DataListView.Height = h + DataListView.TopItem.Bounds.Top + 5;
        }

        /// <summary>
        /// Keeps only checked signals that are not the placeholder name. Selecting index 0 raises
        /// SelectedIndexChanged, which recomputes the statistics; with no qualifying signal the
        /// combo box stays empty.
        /// </summary>
        public void UpdateSignalInfo(object sender, SignalInfoChangedEventArgs e)
        {
            _lSignalNames.Clear();
            cbSignalNames.Items.Clear();

            for (int i = 0; i < e.lSignalChecked.Count; i++)
            {
                if (e.lSignalChecked[i] && !e.lSignalName[i].Equals("No Signal Selected"))
                {
                    _lSignalNames.Add(e.lSignalName[i]);
                }
            }

            if(_lSignalNames.Count>0)
            {
                cbSignalNames.Items.AddRange(_lSignalNames.ToArray());
                cbSignalNames.SelectedIndex = 0;
            }
        }

        public void RefreshLanguage()
        {
            string[] cName = Enum.GetNames(typeof(enumColumnName));
            for (int i = 0; i < cName.Length; i++)
            {
                DataListView.Columns[i].Text = PageManager.GetInst().GetMultiLanguageString(cName[i]);
            }
        }

        /// <summary>
        /// Fills column 1 of rows 0 to 3 and blanks any row whose calculation fails, then hides the
        /// refresh button because the values are current. Example: max 2.5 and min -1.25 give Vp-p
        /// 3.75, each rounded to five decimals.
        /// </summary>
        void refreshStatisticalData()
        {
            double maxValue, minValue;
            if (CalcMaxMin(out maxValue, out minValue))
            {
                DataListView.Items[0].SubItems[1].Text = Math.Round(maxValue, 5).ToString();
                DataListView.Items[1].SubItems[1].Text = Math.Round(minValue, 5).ToString();
                DataListView.Items[2].SubItems[1].Text = Math.Round((maxValue - minValue), 5).ToString();
            }
            else
            {
                DataListView.Items[0].SubItems[1].Text = string.Empty;
                DataListView.Items[1].SubItems[1].Text = string.Empty;
                DataListView.Items[2].SubItems[1].Text = string.Empty;
            }

            double rmsResult;
            if (CalcRMS(out rmsResult))
                DataListView.Items[3].SubItems[1].Text = Math.Round(rmsResult, 5).ToString();
            else
                DataListView.Items[3].SubItems[1].Text = string.Empty;

            btnRefreshData.Visible = false;
        }

        /// <summary>
        /// Scans forward for the first point with X at or above _minX and backward for the last
        /// with X at or below _maxX, then takes Y extremes over that span. Example: X values 0, 10,
        /// 20, 30 with window 5..25 give indices 1..2. Returns false when either scan finds nothing
        /// or the indices cross.
        /// </summary>
        bool CalcMaxMin(out double maxValue, out double minValue)
        {
            List<PointD> lResultLst = new List<PointD>();
            int? iMinIdx = null;
            int? iMaxIdx = null;
            maxValue = 0;
            minValue = 0;

            if (_maxX == 0 || _curveList == null || _curveList.Count == 0)
                return false;

            for (int i = 0; i < _curveList[cbSignalNames.SelectedIndex].Points.Count; i++)
            {
                if (_curveList[cbSignalNames.SelectedIndex].Points[i].X >= _minX)
                {
                    iMinIdx = i;
                    break;
                }
            }

            if (!iMinIdx.HasValue)
                return false;

            for (int i = _curveList[cbSignalNames.SelectedIndex].Points.Count-1; i >= 0; i--)
            {
                if (_curveList[cbSignalNames.SelectedIndex].Points[i].X <= _maxX)
                {
                    iMaxIdx = i;
                    break;
                }
            }

            if (!iMaxIdx.HasValue || iMaxIdx.Value < iMinIdx.Value)
                return false;

            for (int i = iMinIdx.Value; i <= iMaxIdx; i++)
            {
                lResultLst.Add(new PointD(_curveList[cbSignalNames.SelectedIndex].Points[i].X, _curveList[cbSignalNames.SelectedIndex].Points[i].Y));
            }

            maxValue = lResultLst.Max(k => k.Y);
            minValue = lResultLst.Min(k => k.Y);
            return true;
        }

        /// <summary>
        /// Averages the squares of Y over the whole curve, ignoring the X window: Y values 3 and 4
        /// give sqrt((9+16)/2), about 3.536. An index past the list end, an empty curve or any
        /// exception in the loop yields false.
        /// </summary>
        bool CalcRMS(out double rmsResult)
        {
            double sum = 0;
            rmsResult = 0;

            if (_curveList == null || _curveList.Count == 0 || cbSignalNames.SelectedIndex >= _curveList.Count)
                return false;

            try
            {
                if (_curveList[cbSignalNames.SelectedIndex].Points.Count == 0) return false;

                for (int i = 0; i < _curveList[cbSignalNames.SelectedIndex].Points.Count; i++)
                {
                    sum += Math.Pow(_curveList[cbSignalNames.SelectedIndex].Points[i].Y, 2);
                }
                rmsResult = Math.Sqrt(sum / _curveList[cbSignalNames.SelectedIndex].Points.Count);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only stores the reference; values refresh when the window or the selection next changes.
        /// </summary>
        public void InitialCurveGraph(CurveList curve)
        {
            _curveList = curve;
        }

        public void InitialCurveGraphX(double min, double max, bool immediately = true)
        {
            _minX = min;
            _maxX = max;

            // With immediately false the old values stay on screen until the refresh button is
            // clicked.
            if (immediately)
                refreshStatisticalData();
            else
                btnRefreshData.Visible = true;
        }

        private void cbSignalNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            refreshStatisticalData();
        }

        /// <summary>
        /// Blanks only the value column; the row labels remain.
        /// </summary>
        public void ClearStatisticalData()
        {
            foreach(ListViewItem lvi in DataListView.Items)
            {
                lvi.SubItems[1].Text = string.Empty;
            }
        }

        private void btnRefreshData_Click(object sender, EventArgs e)
        {
            refreshStatisticalData();
        }

        /// <summary>
        /// Rebuilds the combo box from the signals whose cursor flag is checked, taking flag
        /// position i to _lSignalNames[i]. An index equal to byte.MaxValue or an empty flag list
        /// leaves the box unchanged. Selecting index 0 triggers a recompute.
        /// </summary>
        public void SetupCurveIndex(int? index, SlidingZoomDataEventArgs e)
        {
            if(index != byte.MaxValue && e.CursorCheckedList.Count>0)
            {
                cbSignalNames.Items.Clear();
                for (int i = 0; i < e.CursorCheckedList.Count;i++ )
                {
                    if(e.CursorCheckedList[i])
                    {
                        cbSignalNames.Items.Add(_lSignalNames[i]);
                    }
                }
                cbSignalNames.SelectedIndex = 0;
            }
        }
    }
}
