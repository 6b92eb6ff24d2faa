/*
 * Collects one file path per import category and tells listeners which categories were chosen once
 * OK is pressed. The constructor seeds a dictionary with an empty path for every ImportType value,
 * the shared button handler fills entries from a file dialog, and the OK handler hides the control
 * and raises FilePathCallbackEvent for each category with a non-empty path. Listeners get only the
 * type and must read the path from m_dictImportPath.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    public class ProductSelectEventArgs : EventArgs
    {
        public int prodNo { get; set; }
        public string prodName { get; set; }
        public bool supportMsc { get; set; }
    }

    public partial class ImportFilePathSelection : UserControl
    {
        public delegate void FilePathCallback(ImportType type);
        public event FilePathCallback FilePathCallbackEvent;

        /// <summary>
        /// Holds a key for every ImportType value; an empty string means no file was chosen for
        /// that category.
        /// </summary>
        public Dictionary<ImportType, string> m_dictImportPath;

        public ImportFilePathSelection()
        {
            InitializeComponent();

            m_dictImportPath = new Dictionary<ImportType, string>();
            // Adding every key up front lets the click handler assign through the indexer and lets
            // the OK loop read any key without a missing-key failure.
            foreach (var type in Enum.GetValues(typeof(ImportType)))
            {
                m_dictImportPath.Add((ImportType)type, string.Empty);
            }
        }

        private void FileOpenButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDlg = new OpenFileDialog();
            DialogResult rtnResult = openDlg.ShowDialog();
            if (rtnResult == DialogResult.OK)
            {
                // Dispatches on the Name set in the designer, so each case string must match a
                // button's Name exactly; a name with no case stores nothing. Cancelling the dialog
                // leaves earlier choices unchanged.
                switch ((sender as Button).Name)
                {
                    case "m_btnParameters":
                        m_tbParameters.Text = openDlg.FileName;
                        m_dictImportPath[ImportType.Parameters] = openDlg.FileName;
                        break;
                    case "m_btnGroups":
                        m_tbGroups.Text = openDlg.FileName;
                        m_dictImportPath[ImportType.Groups] = openDlg.FileName;
                        break;
                    case "m_btnAlarm":
                        m_tbAlarm.Text = openDlg.FileName;
                        m_dictImportPath[ImportType.Alarm] = openDlg.FileName;
                        break;
                    case "m_btnMonitor":
                        m_tbMonitor.Text = openDlg.FileName;
                        m_dictImportPath[ImportType.Monitor] = openDlg.FileName;
                        break;
                    case "m_btnDI":
                        m_tbDI.Text = openDlg.FileName;
                        m_dictImportPath[ImportType.DI] = openDlg.FileName;
                        break;
                    case "m_btnDO":
                        m_tbDO.Text = openDlg.FileName;
                        m_dictImportPath[ImportType.DO] = openDlg.FileName;
                        break;
                    case "m_btnParamMask":
                        m_tbParamMask.Text = openDlg.FileName;
                        m_dictImportPath[ImportType.ParametersMask] = openDlg.FileName;
                        break;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Hide();

            // Only paths picked through the dialog are stored here; text typed into a box is not
            // read. For example, if only Alarm and DI were picked, the event fires twice.
            foreach (var type in m_dictImportPath.Keys)
            {
                if (FilePathCallbackEvent != null && m_dictImportPath[type] != string.Empty)
                {
                    FilePathCallbackEvent(type);
                }
            }
        }
    }
}
