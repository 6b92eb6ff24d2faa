/*
 * Reads tab-separated import files line by line and hands each row to the ShowParamFunc callback
 * as an ImportInfo subclass, together with its ImportType. Each Parse method opens its own file
 * into the shared _sr reader; when opening throws, it shows the exception message and returns. Row
 * objects are reused: _parameterInfo for parameters and m_importData for the other kinds are reset
 * and refilled per row. The callback therefore receives the same instance each time and must copy
 * what it keeps before returning. Parameter files pass through a small state machine, and mask
 * files build a three-level tree.
 */
using System;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    class ParameterParser
    {
        /// <summary>
        /// Called synchronously inside each read loop, once per finished row.
        /// </summary>
        private ImportShowAllParameter ShowParamFunc;
        private ParametersInfo _parameterInfo;
        /// <summary>
        /// Holds whichever row kind was parsed last. A Parse method resets and reuses it when the
        /// type matches, and replaces it otherwise.
        /// </summary>
        private object m_importData;

        string _fpath = null;
        private StreamReader _sr = null;
        /// <summary>
        /// Only ParseParameter changes it and nothing sets it back to START. Once a file has
        /// reached "// DataEnd", later ParseParameter calls on the same instance break out before
        /// reading a line.
        /// </summary>
        PARAM_PARSE_STATE _pp_state = PARAM_PARSE_STATE.PARAM_PARSE_START;

        public ParameterParser(string filePath, ImportShowAllParameter showFunc) {
            _fpath = filePath;
            ShowParamFunc = showFunc;
            _parameterInfo = new ParametersInfo();
        }

        public void ParseGroup(string fpath) {
            FileInfo fInfo = new FileInfo(fpath);
            try
            {
                _sr = fInfo.OpenText();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            // The first line is a header and is discarded.
            string temp = _sr.ReadLine();

            while (_sr.Peek() >= 0)
            {
                temp = _sr.ReadLine();
                char[] delimiter = new char[] { '\t' };
                string[] splitTemp = temp.Split(delimiter);

                if (m_importData is ParameterGroupInfo)
                    (m_importData as ParameterGroupInfo).ResetAll();
                else
                    m_importData = new ParameterGroupInfo();

                ParameterGroupInfo item = (m_importData as ParameterGroupInfo);
                // Columns are name, address, then the three descriptions. A row with fewer than
                // five fields throws IndexOutOfRangeException, which is not caught here.
                item.name = splitTemp[0];
                item.address = splitTemp[1];
                item.description_1033 = splitTemp[2];
                item.description_1028 = splitTemp[3];
                item.description_2052 = splitTemp[4];
                ShowParamFunc(ImportType.Groups, m_importData);
            }
            _sr.Close();
        }

        /// <summary>
        /// Returns false only when the file cannot be opened. Malformed rows throw from
        /// addParameterItem instead.
        /// </summary>
        public bool ParseParameter(string fpath, bool isISA8 = false) {
            FileInfo fInfo = new FileInfo(fpath);
            try
            {
                _sr = fInfo.OpenText();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

            while (_sr.Peek() >= 0)
            {
                if (_pp_state == PARAM_PARSE_STATE.PARAM_PARSE_END) break;
                string line = _sr.ReadLine();
                string pattern;
                switch (_pp_state)
                {
                    case PARAM_PARSE_STATE.PARAM_PARSE_START:
                        pattern = @"No";
                        // The first line containing "no" in any letter case counts as the header.
                        // It and every line before it are skipped.
                        if (Regex.IsMatch(line, pattern, RegexOptions.IgnoreCase))
                        {
                            _pp_state = PARAM_PARSE_STATE.PARAM_PARSE_FOUND;
                        }
                        break;
                    case PARAM_PARSE_STATE.PARAM_PARSE_FOUND:
                        pattern = @"// DataEnd";
                        // The parameter rows are the lines after the header up to, but not
                        // including, one starting with "// DataEnd". Nothing after that marker is
                        // read.
                        if (line.StartsWith(pattern))
                        {
                            _pp_state = PARAM_PARSE_STATE.PARAM_PARSE_END;
                            break;
                        }

                        addParameterItem(line, isISA8);
                        break;
                }
            }
            _sr.Close();
            return true;
        }

        /// <summary>
        /// Column layout: 0 id, 1 mode, 2 abbreviation, 3 unit, 4 unit conversion, 5 min, 6 max, 7
        /// range suffix, 8 default, 9 reserved flag, 10 category, 11 to 13 descriptions.
        /// </summary>
        private bool addParameterItem(string param_line, bool isISA8 = false)
        {
            char[] delimiter = new char[] { '\t' };
            string[] splitLine = param_line.Split(delimiter);

            // Clears the previous row's values, since the same object goes to the callback for
            // every row.
            _parameterInfo.ResetAll();

            // Without isISA8, the item number is the two characters after the first '-', e.g.
            // "PB-05" gives 5. With isISA8, it is the three after the first '.', e.g. "PC.012"
            // gives 12. A failed parse leaves 0.
            if (!isISA8)
                int.TryParse(splitLine[0].Substring(splitLine[0].IndexOf("-") + 1, 2), out _parameterInfo.itemNo);
            else
                int.TryParse(splitLine[0].Substring(splitLine[0].IndexOf(".") + 1, 3), out _parameterInfo.itemNo);

            // The group is the first two characters of the line.
            _parameterInfo.group = param_line.Substring(0, 2);
            if (!isISA8)
            {
                // Base address per group, 0x100 apart with gaps. Any unlisted group falls to
                // 0x0D00.
                _parameterInfo.addr =
                    _parameterInfo.group.Equals("PA") ? 0x0000 :
                    _parameterInfo.group.Equals("PB") ? 0x0100 :
                    _parameterInfo.group.Equals("PC") ? 0x0200 :
                    _parameterInfo.group.Equals("PD") ? 0x0300 :
                    _parameterInfo.group.Equals("PG") ? 0x0600 :
                    _parameterInfo.group.Equals("PH") ? 0x0700 :
                    _parameterInfo.group.Equals("PJ") ? 0x0800 :
                    _parameterInfo.group.Equals("PL") ? 0x0900 :
                    _parameterInfo.group.Equals("PP") ? 0x0C00 : 0x0D00;
            }
            else
            {
                // With isISA8 the groups are 0x800 apart, and every group other than PA, PB and PC
                // gets 0x1800.
                _parameterInfo.addr =
                    _parameterInfo.group.Equals("PA") ? 0x00000 :
                    _parameterInfo.group.Equals("PB") ? 0x0800 :
                    _parameterInfo.group.Equals("PC") ? 0x1000 :
                    0x1800;
            }
            // Each item takes two address units: "PB-05" gives 0x0100 + 10 = 0x010A, and with
            // isISA8 "PC.012" gives 0x1000 + 24 = 0x1018.
            _parameterInfo.addr += _parameterInfo.itemNo * 2;

            // A "1" in column 9 marks a reserved row. Only its number, group and address are
            // filled, and it still reaches the callback. Rows need at least ten columns, and
            // non-reserved rows fourteen.
            if (splitLine[9].Equals("1"))
            {
                _parameterInfo.isReserved = true;
            }
            else
            {
                _parameterInfo.isReserved = false;
                // Slashes in the mode and dots in the category become commas.
                _parameterInfo.mode = splitLine[1].Replace('/', ',');
                _parameterInfo.abbrString = splitLine[2].Replace(" ", string.Empty);
                _parameterInfo.unit = splitLine[3];
                _parameterInfo.unit_convert = splitLine[4];

                if (splitLine[5].Length != 0)
                {
                    // A value containing "0x" is parsed as hex after dropping its first two
                    // characters, e.g. "0x7FFF" gives 32767. An empty or unparsable value leaves
                    // 0.
                    if (splitLine[5].Contains("0x"))
                        int.TryParse(splitLine[5].Substring(2), System.Globalization.NumberStyles.HexNumber, null, out _parameterInfo.valueMin);
                    else
                        int.TryParse(splitLine[5], out _parameterInfo.valueMin);
                }

                if (splitLine[6].Length != 0)
                {
                    if (splitLine[6].Contains("0x"))
                        int.TryParse(splitLine[6].Substring(2), System.Globalization.NumberStyles.HexNumber, null, out _parameterInfo.valueMax);
                    else
                        int.TryParse(splitLine[6], out _parameterInfo.valueMax);
                    // Columns "0", "100" and "1" give the text "0"..."100":1, with the quotes
                    // kept.
                    _parameterInfo.valueRange = "\"" + splitLine[5] + "\"..." + "\"" + splitLine[6] + "\"" + ":" + splitLine[7];
                }
                else
                    _parameterInfo.valueRange = "N/A" + ":" + splitLine[7];

                _parameterInfo.valueDefault = splitLine[8];
                _parameterInfo.category = splitLine[10].Replace('.', ',');

                // An empty description column keeps the empty string set by ResetAll.
                if (splitLine[11].Length > 0)
                {
                    splitLine[11].Replace(" ", string.Empty);
                    _parameterInfo.description_1028 = splitLine[11];
                }

                if (splitLine[12].Length > 0)
                {
                    splitLine[12].Replace(" ", string.Empty);
                    _parameterInfo.description_1033 = splitLine[12];
                }

                if (splitLine[13].Length > 0)
                {
                    splitLine[13].Replace(" ", string.Empty);
                    _parameterInfo.description_2052 = splitLine[13];
                }
            }

            ShowParamFunc(ImportType.Parameters, _parameterInfo);
            return true;
        }

        /// <summary>
        /// With isISA8 the rows carry an extra priority column.
        /// </summary>
        public void ParseAlarm(string fpath, bool isISA8 = false) {
            FileInfo fInfo = new FileInfo(fpath);
            try
            {
                _sr = fInfo.OpenText();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            string temp = _sr.ReadLine();

            while (_sr.Peek() >= 0)
            {
                temp = _sr.ReadLine();
                char[] delimiter = new char[] { '\t' };
                string[] splitTemp = temp.Split(delimiter);

                if (m_importData is AlarmInfo)
                    (m_importData as AlarmInfo).ResetAll();
                else
                    m_importData = new AlarmInfo();
                int cnt = 0;
                AlarmInfo item = (m_importData as AlarmInfo);
                item.name = splitTemp[cnt++];
                // Convert.ToInt32 throws FormatException on a non-numeric second column, which is
                // not caught here.
                item.reserved = Convert.ToInt32(splitTemp[cnt++]);
                // The priority column is third, so the DO indication and descriptions move one
                // column right.
                if(isISA8)
                    item.priority = splitTemp[cnt++];
                item.indicationDO = splitTemp[cnt++];
                item.description_1033 = splitTemp[cnt++];
                item.description_1028 = splitTemp[cnt++];
                item.description_2052 = splitTemp[cnt++];
                ShowParamFunc(ImportType.Alarm, m_importData);
            }
            _sr.Close();
        }

        /// <summary>
        /// Same layout as group files, with the DI code in the second column.
        /// </summary>
        public void ParseDI(string fpath)
        {
            FileInfo fInfo = new FileInfo(fpath);
            try
            {
                _sr = fInfo.OpenText();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            string temp = _sr.ReadLine();

            while (_sr.Peek() >= 0)
            {
                temp = _sr.ReadLine();
                char[] delimiter = new char[] { '\t' };
                string[] splitTemp = temp.Split(delimiter);

                if (m_importData is DigitalInputInfo)
                    (m_importData as DigitalInputInfo).ResetAll();
                else
                    m_importData = new DigitalInputInfo();

                DigitalInputInfo item = (m_importData as DigitalInputInfo);
                item.name = splitTemp[0];
                item.diCode = splitTemp[1];
                item.description_1033 = splitTemp[2];
                item.description_1028 = splitTemp[3];
                item.description_2052 = splitTemp[4];
                ShowParamFunc(ImportType.DI, m_importData);
            }
            _sr.Close();
        }

        /// <summary>
        /// Same layout as group files, with the DO code in the second column.
        /// </summary>
        public void ParseDO(string fpath)
        {
            FileInfo fInfo = new FileInfo(fpath);
            try
            {
                _sr = fInfo.OpenText();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            string temp = _sr.ReadLine();

            while (_sr.Peek() >= 0)
            {
                temp = _sr.ReadLine();
                char[] delimiter = new char[] { '\t' };
                string[] splitTemp = temp.Split(delimiter);

                if (m_importData is DigitalOutputInfo)
                    (m_importData as DigitalOutputInfo).ResetAll();
                else
                    m_importData = new DigitalOutputInfo();

                DigitalOutputInfo item = (m_importData as DigitalOutputInfo);
                item.name = splitTemp[0];
                item.doCode = splitTemp[1];
                item.description_1033 = splitTemp[2];
                item.description_1028 = splitTemp[3];
                item.description_2052 = splitTemp[4];
                ShowParamFunc(ImportType.DO, m_importData);
            }
            _sr.Close();
        }

        /// <summary>
        /// Rows need eleven columns in the fixed order read below.
        /// </summary>
        public void ParseMonitor(string fpath)
        {
            FileInfo fInfo = new FileInfo(fpath);
            try {
                _sr = fInfo.OpenText();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
                return;
            }

            string temp = _sr.ReadLine();

            while (_sr.Peek() >= 0) {
                temp = _sr.ReadLine();
                char[] delimiter = new char[] { '\t' };
                string[] splitTemp = temp.Split(delimiter);

                if (m_importData is MonitorInfo)
                    (m_importData as MonitorInfo).ResetAll();
                else
                    m_importData = new MonitorInfo();
                int cnt = 0;
                MonitorInfo item = (m_importData as MonitorInfo);
                item.name = splitTemp[cnt++];
                item.reserved = splitTemp[cnt++];
                item.address = splitTemp[cnt++];
                item.abbr = splitTemp[cnt++];
                item.brief = splitTemp[cnt++];
                item.unitConvert = splitTemp[cnt++];
                item.unit = splitTemp[cnt++];
                item.range = splitTemp[cnt++];
                item.description_1033 = splitTemp[cnt++];
                item.description_1028 = splitTemp[cnt++];
                item.description_2052 = splitTemp[cnt++];
                ShowParamFunc(ImportType.Monitor, m_importData);
            }
            _sr.Close();
        }

        /// <summary>
        /// Rows with a first column starting with "P" open a mask. Rows with only a second column
        /// add a description under it, and rows with both empty add an item under the latest
        /// description. A mask is emitted when the next one starts, and the last one after the
        /// loop.
        /// </summary>
        public void ParseParametersMask(string fpath)
        {
            FileInfo fInfo = new FileInfo(fpath);
            try
            {
                _sr = fInfo.OpenText();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            string temp = _sr.ReadLine();
            // The most recent second-level description. Third-level rows attach to it.
            ParametersMaskDesc item = null;
            // Starts true so continuation rows before the first "P" row are dropped.
            bool skipMaskRows = true;

            while (_sr.Peek() >= 0)
            {
                temp = _sr.ReadLine();

                char[] delimiter = new char[] { '\t' };
                string[] splitTemp = temp.Split(delimiter);

                if (!splitTemp[0].Equals(string.Empty))
                {
                    // A non-"P" first column opens a block whose continuation rows are all skipped
                    // until the next "P" row.
                    if (!splitTemp[0].StartsWith("P")) { skipMaskRows = true; continue; }
                    skipMaskRows = false;

                    if (m_importData is ParametersMask)
                    {
                        // The previous mask is emitted before the reset. ResetAll then clears its
                        // list, so the callback must finish with the whole tree during this call.
                        ShowParamFunc(ImportType.ParametersMask, m_importData);
                        (m_importData as ParametersMask).ResetAll();
                    }
                    else
                    {
                        m_importData = new ParametersMask();
                    }

                    ParametersMask itemParent = (m_importData as ParametersMask);
                    itemParent.name = splitTemp[0];
                    itemParent.description_1033 = splitTemp[3];
                    itemParent.description_1028 = splitTemp[4];
                    itemParent.description_2052 = splitTemp[5];
                }
                else if (skipMaskRows)
                {
                    continue;
                }
                else if (!splitTemp[1].Equals(string.Empty))
                {
                    // A new object each time, so descriptions already added to the mask keep their
                    // own items.
                    item = new ParametersMaskDesc();
                    item.name = splitTemp[1];
                    item.description_1033 = splitTemp[3];
                    item.description_1028 = splitTemp[4];
                    item.description_2052 = splitTemp[5];

                    (m_importData as ParametersMask).AddMaskDesc(item);
                }
                else
                {
                    if (item == null) Console.WriteLine("Something wrong!");
                    ParametersMaskItemDesc itemChild = new ParametersMaskItemDesc();
                    itemChild.name = splitTemp[2];
                    itemChild.description_1033 = splitTemp[3];
                    itemChild.description_1028 = splitTemp[4];
                    itemChild.description_2052 = splitTemp[5];

                    item.AddMaskItemDesc(itemChild);
                }

            }

            // The last mask has no following "P" row to trigger its emit, so it is emitted here if
            // it was named.
            if ((m_importData is ParametersMask) && (!(m_importData as ParametersMask).name.Equals(string.Empty)))
                ShowParamFunc(ImportType.ParametersMask, m_importData);

            _sr.Close();
        }
    }
}
