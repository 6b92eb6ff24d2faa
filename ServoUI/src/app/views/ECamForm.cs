using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    /// <summary>
    /// Reads the electronic cam table of the drive (point count, X and Y curves), lets the user
    /// edit it in a grid and writes it back. X is the master position of a point (one unsigned
    /// word), Y the slave position (a signed double word, high word first); both are big-endian
    /// as the drive sends them.
    /// </summary>
    public partial class ECamForm : BaseForm
    {
        /// <summary>
        /// The Y curve starts at EEPROM word 0xA000 with two words per point and the X curve at
        /// 0xA800, so the Y area holds (0xA800 - 0xA000) / 2 points.
        /// </summary>
        public const int MAX_POINTS = (0xA800 - 0xA000) / 2;
        /// <summary>
        /// A cam needs a start and an end point.
        /// </summary>
        public const int MIN_POINTS = 2;

        private const ushort Y_CURVE_ADDRESS = 0xA000;

        /// <summary>
        /// Flag of the point-info write that makes the drive take the new table.
        /// </summary>
        private const byte FLAG_APPLY_TABLE = 1;

        /// <summary>
        /// Result word of the drive after a table was sent: 0 while it is still processing, 1
        /// when the table is taken, any other value is an error at the point reported with it.
        /// PageManager gives 0xFFFF when no answer came.
        /// </summary>
        private const ushort PROCESS_BUSY = 0;
        private const ushort PROCESS_DONE = 1;
        private const ushort PROCESS_NO_ANSWER = ushort.MaxValue;

        public enum TableError
        {
            NONE,
            POINT_COUNT,
            X_VALUE,
            X_ORDER,
            Y_VALUE
        }

        public ECamForm(IMainWindow parent)
            : base(parent, PageType.ECAM)
        {
            InitializeComponent();

            if (PageManager.GetInst() != null)
            {
                this.Font = PageManager.GetInst().GetCurrentFont();
                toolStrip1.Font = this.Font;
            }

            nudPointCount.Minimum = MIN_POINTS;
            nudPointCount.Maximum = MAX_POINTS;
            setRowCount((int)nudPointCount.Value);

            setConnected(PageManager.GetInst().IsConnected());
        }

        private void setConnected(bool isConnected)
        {
            btnRead.Enabled = isConnected;
            btnWrite.Enabled = isConnected;
        }

        private void setStatus(string text)
        {
            statusLabel.Text = text ?? string.Empty;
        }

        #region Table
        /// <summary>
        /// Checks a table typed by the user: MIN_POINTS to MAX_POINTS rows, X an unsigned word in
        /// strictly rising order, Y a signed double word. errorRow is the first bad row, -1 when
        /// the count is wrong.
        /// </summary>
        public static TableError CheckTable(IList<string> xTexts, IList<string> yTexts, out ushort[] xValues, out int[] yValues, out int errorRow)
        {
            xValues = null;
            yValues = null;
            errorRow = -1;

            int count = xTexts.Count;
            if (count < MIN_POINTS || count > MAX_POINTS || yTexts.Count != count)
                return TableError.POINT_COUNT;

            ushort[] x = new ushort[count];
            int[] y = new int[count];
            for (int i = 0; i < count; i++)
            {
                errorRow = i;
                if (!ushort.TryParse((xTexts[i] ?? string.Empty).Trim(), out x[i]))
                    return TableError.X_VALUE;
                if (i > 0 && x[i] <= x[i - 1])
                    return TableError.X_ORDER;
                if (!int.TryParse((yTexts[i] ?? string.Empty).Trim(), out y[i]))
                    return TableError.Y_VALUE;
            }

            errorRow = -1;
            xValues = x;
            yValues = y;
            return TableError.NONE;
        }

        /// <summary>
        /// The point count is the third word of the point-info reply (after a spare word and the
        /// result word); 0 when the reply is too short.
        /// </summary>
        public static int GetPointCount(byte[] pointInfo)
        {
            if (pointInfo == null || pointInfo.Length < 6)
                return 0;
            return (pointInfo[4] << 8) | pointInfo[5];
        }

        private static byte[] toBytes(ushort[] xValues)
        {
            byte[] data = new byte[xValues.Length * 2];
            for (int i = 0; i < xValues.Length; i++)
            {
                data[2 * i] = (byte)(xValues[i] >> 8);
                data[2 * i + 1] = (byte)(xValues[i] & 0xFF);
            }
            return data;
        }

        private static byte[] toBytes(int[] yValues)
        {
            byte[] data = new byte[yValues.Length * 4];
            for (int i = 0; i < yValues.Length; i++)
            {
                data[4 * i] = (byte)(yValues[i] >> 24);
                data[4 * i + 1] = (byte)(yValues[i] >> 16);
                data[4 * i + 2] = (byte)(yValues[i] >> 8);
                data[4 * i + 3] = (byte)(yValues[i] & 0xFF);
            }
            return data;
        }

        /// <summary>
        /// New rows continue the X spacing of the last two rows (or steps of 100) with Y 0; fewer
        /// rows drop the last ones.
        /// </summary>
        private void setRowCount(int count)
        {
            while (ecamDataGridView.Rows.Count > count)
                ecamDataGridView.Rows.RemoveAt(ecamDataGridView.Rows.Count - 1);

            while (ecamDataGridView.Rows.Count < count)
            {
                int rows = ecamDataGridView.Rows.Count;
                int x = 0;
                if (rows > 0)
                {
                    int last, previous;
                    int.TryParse(Convert.ToString(ecamDataGridView.Rows[rows - 1].Cells[1].Value), out last);
                    int step = 100;
                    if (rows > 1 && int.TryParse(Convert.ToString(ecamDataGridView.Rows[rows - 2].Cells[1].Value), out previous) && last > previous)
                        step = last - previous;
                    x = Math.Min(ushort.MaxValue, last + step);
                }
                ecamDataGridView.Rows.Add(new object[] { rows + 1, x.ToString(), "0" });
            }
        }

        private void showTable(ushort[] xValues, int[] yValues)
        {
            ecamDataGridView.Rows.Clear();
            for (int i = 0; i < xValues.Length; i++)
                ecamDataGridView.Rows.Add(new object[] { i + 1, xValues[i].ToString(), yValues[i].ToString() });

            // The grid is filled first so this change adds or drops no row.
            nudPointCount.Value = xValues.Length;
        }
        #endregion

        #region Drive
        private void btnRead_Click(object sender, EventArgs e)
        {
            setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_ECAM_LOAD_DATA"));
            Cursor.Current = Cursors.WaitCursor;

            int count = GetPointCount(PageManager.GetInst().GeteCam_PntNum());
            if (count == 0)
            {
                setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_NO_DATA"));
            }
            else if (count < MIN_POINTS || count > MAX_POINTS)
            {
                // A count past the table area would read beyond the Y curve.
                setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_EXCEEDING_LIMITATION") + " (" + count + ")");
            }
            else
            {
                byte[] xData = PageManager.GetInst().GeteCurve_X((ushort)count);
                byte[] yData = PageManager.GetInst().GeteCurve_Y((ushort)count, Y_CURVE_ADDRESS);
                if (xData == null || yData == null || xData.Length < count * 2 || yData.Length < count * 4)
                {
                    setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_LOAD_DATA_FAIL"));
                }
                else
                {
                    ushort[] xValues = new ushort[count];
                    int[] yValues = new int[count];
                    for (int i = 0; i < count; i++)
                    {
                        xValues[i] = (ushort)((xData[2 * i] << 8) | xData[2 * i + 1]);
                        yValues[i] = (yData[4 * i] << 24) | (yData[4 * i + 1] << 16) | (yData[4 * i + 2] << 8) | yData[4 * i + 3];
                    }
                    showTable(xValues, yValues);
                    setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_LOADED"));
                }
            }

            Cursor.Current = Cursors.Default;
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            if (ecamDataGridView.IsCurrentCellInEditMode)
                ecamDataGridView.EndEdit();

            List<string> xTexts = new List<string>();
            List<string> yTexts = new List<string>();
            foreach (DataGridViewRow row in ecamDataGridView.Rows)
            {
                xTexts.Add(Convert.ToString(row.Cells[1].Value));
                yTexts.Add(Convert.ToString(row.Cells[2].Value));
            }

            ushort[] xValues;
            int[] yValues;
            int errorRow;
            TableError error = CheckTable(xTexts, yTexts, out xValues, out yValues, out errorRow);
            if (error != TableError.NONE)
            {
                string message = (error == TableError.POINT_COUNT) ?
                    PageManager.GetInst().GetMultiLanguageString("STRING_EXCEEDING_LIMITATION") :
                    PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE") + " (" + (errorRow + 1) + ")";
                setStatus(message);
                MessageBox.Show(message);
                if (errorRow >= 0)
                    ecamDataGridView.CurrentCell = ecamDataGridView.Rows[errorRow].Cells[error == TableError.Y_VALUE ? 2 : 1];
                return;
            }

            setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_WRITING"));
            Cursor.Current = Cursors.WaitCursor;

            // Both curves go to the EEPROM first; the flag then makes the drive take them.
            bool isWritten = PageManager.GetInst().SeteCurve_X(toBytes(xValues)) &&
                             PageManager.GetInst().SeteCurve_Y(toBytes(yValues)) &&
                             PageManager.GetInst().SeteCam_Flag((ushort)xValues.Length, FLAG_APPLY_TABLE);

            if (!isWritten)
            {
                setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_FAIL_TO_WRITE"));
            }
            else
            {
                ushort result, pointNumber;
                waitForProcess(out result, out pointNumber);
                if (result == PROCESS_DONE)
                    setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_SUCCESS") + " (" + pointNumber + ")");
                else if (result == PROCESS_BUSY || result == PROCESS_NO_ANSWER)
                    setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_ERROR_TIMEOUT"));
                else
                    setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_FAIL_TO_WRITE") + " (" + pointNumber + ")");
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Polls the drive for up to 3 s while it reports the table as still being processed.
        /// </summary>
        private void waitForProcess(out ushort result, out ushort pointNumber)
        {
            result = PROCESS_BUSY;
            pointNumber = 0;
            for (int i = 0; i < 30; i++)
            {
                PageManager.GetInst().CheckeCam_Process(out result, out pointNumber);
                if (result != PROCESS_BUSY)
                    return;
                Thread.Sleep(100);
            }
        }
        #endregion

        private void nudPointCount_ValueChanged(object sender, EventArgs e)
        {
            setRowCount((int)nudPointCount.Value);
            setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_ECAM_EDIT_DATA"));
        }

        private void ecamDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            setStatus(PageManager.GetInst().GetMultiLanguageString("STRING_ECAM_EDIT_DATA"));
        }

        public override void Notify(object sender, NotifyInfo info)
        {
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                setConnected((bool)info.Data);
            }
            else if (info.Type == NotificationInfoType.TYPE_HSC_MODE)
            {
                toolStrip1.Enabled = !(bool)info.Data;
            }
        }

        public override void RefreshLanguage()
        {
            List<object> controlList = new List<object>()
            {
                this,
                btnRead, btnWrite, lblPointCount,
                columnNo, columnX, columnY
            };
            List<Control> controlListText = new List<Control>() { this, toolStrip1, ecamDataGridView };

            RefreshLanguage(controlList, controlListText);
        }

        public override void ControlMouseClick(Object sender, MouseEventArgs e)
        {
            base.ControlMouseClick(sender, e);
        }
    }
}
