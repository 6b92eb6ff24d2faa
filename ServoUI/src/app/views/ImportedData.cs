/*
 * Holds the rows read from tab-separated import files, one class per kind of row, all sharing the
 * name and three description fields of ImportInfo. Each subclass constructor calls its ResetAll
 * override. The override first clears the shared fields through base.ResetAll, then stamps its
 * ImportType tag and resets its own fields, so a reused instance carries the right tag after every
 * reset. ParametersMask, ParametersMaskDesc and ParametersMaskItemDesc form a three-level tree
 * through their lists.
 */
using System.Collections.Generic;

namespace ServoUI.app.views
{
    public class ImportInfo
    {
        /// <summary>
        /// Lets a receiver of a plain ImportInfo tell which subclass it holds. The base ResetAll
        /// leaves it untouched, so each override shown sets it.
        /// </summary>
        public ImportType type;
        public string name;
        public string description_1028;
        public string description_1033;
        public string description_2052;

        /// <summary>
        /// Virtual so subclasses can extend it. Every override shown calls this first and then sets
        /// its own tag and fields.
        /// </summary>
        public virtual void ResetAll()
        {
            name = string.Empty;
            description_1028 = string.Empty;
            description_1033 = string.Empty;
            description_2052 = string.Empty;
        }
    }

    public class ParametersInfo : ImportInfo
    {
        public string group;
        public int itemNo;
        public bool isReserved;
        public int addr;
        public string unit;
        public string unit_convert;
        public int valueMin;
        public int valueMax;
        public string valueRange;
        public string valueDefault;
        public string abbrString;
        public string mode;
        public string category;

        /// <summary>
        /// Calling ResetAll here sets the tag and starts the reset fields at empty strings or zero
        /// rather than null.
        /// </summary>
        public ParametersInfo()
        {
            ResetAll();
        }

        public override void ResetAll()
        {
            base.ResetAll();

            type = ImportType.Parameters;
            itemNo = 0;
            isReserved = false;
            addr = 0;
            unit = string.Empty;
            unit_convert = string.Empty;
            valueMin = 0;
            valueMax = 0;
            valueDefault = string.Empty;
            abbrString = string.Empty;
            mode = string.Empty;
            category = string.Empty;
        }
    }

    public class ParameterGroupInfo : ImportInfo
    {
        public string address;
        public ParameterGroupInfo()
        {
            ResetAll();
        }
        public override void ResetAll()
        {
            base.ResetAll();

            type = ImportType.Groups;
            // Text default kept until a parser fills the field, as ParseGroup does from a row's
            // second column.
            address = "0x0000";
        }
    }
    public class AlarmInfo : ImportInfo {
        public int reserved;
        public string priority;
        public string indicationDO;

        public AlarmInfo() {
            ResetAll();
        }
        public override void ResetAll() {
            base.ResetAll();

            type = ImportType.Alarm;
            // Starts at 1. ParseAlarm overwrites it with the integer in the row's second column.
            reserved = 1;
            indicationDO = string.Empty;
            priority = string.Empty;
        }
    }

    public class DigitalInputInfo : ImportInfo{
        public string diCode;
        
        public DigitalInputInfo()
        {
            ResetAll();
        }

        public override void ResetAll()
        {
            base.ResetAll();

            type = ImportType.DI;
            diCode = string.Empty;
        }
    }
    public class DigitalOutputInfo : ImportInfo {
        public string doCode;

        public DigitalOutputInfo() {
            ResetAll();
        }

        public override void ResetAll() {
            base.ResetAll();

            type = ImportType.DO;
            doCode = string.Empty;
        }
    }

    public class MonitorInfo : ImportInfo {
        public string reserved;
        public string address;
        public string abbr;
        public string brief;
        public string unitConvert;
        public string unit;
        public string range;

        public MonitorInfo() {
            ResetAll();
        }

        public override void ResetAll() {
            base.ResetAll();

            type = ImportType.Monitor;
            reserved = string.Empty;
            address = string.Empty;
            abbr = string.Empty;
            brief = string.Empty;
        }
    }

    public class ParametersMask : ImportInfo {
        /// <summary>
        /// Initialised at its declaration because field initialisers run before the constructor
        /// body, so the list already exists when ResetAll calls Clear on it.
        /// </summary>
        public List<ParametersMaskDesc> ListMaskDesc = new List<ParametersMaskDesc>();

        public ParametersMask() {
            ResetAll();
        }

        public override void ResetAll() {
            base.ResetAll();

            type = ImportType.ParametersMask;
            // Only empties this list. Child ParametersMaskDesc objects keep their own item lists.
            ListMaskDesc.Clear();
        }

        public void AddMaskDesc(ParametersMaskDesc maskDesc)
        {
            ListMaskDesc.Add(maskDesc);
        }
    }

    public class ParametersMaskDesc : ImportInfo {
        /// <summary>
        /// Initialised inline for the same reason as ListMaskDesc, since the constructor's ResetAll
        /// clears it.
        /// </summary>
        public List<ParametersMaskItemDesc> ListItemDesc = new List<ParametersMaskItemDesc>();

        public ParametersMaskDesc() {
            ResetAll();
        }

        public override void ResetAll() {
            base.ResetAll();
            ListItemDesc.Clear();

            type = ImportType.ParametersMaskDesc;
        }
        
        public void AddMaskItemDesc(ParametersMaskItemDesc item)
        {
            ListItemDesc.Add(item);
        }
    }


    public class ParametersMaskItemDesc : ImportInfo
    {

        public ParametersMaskItemDesc() {
            ResetAll();
        }

        public override void ResetAll() {
            base.ResetAll();

            // These items add no fields, so the tag is all that tells them apart from other rows.
            type = ImportType.ParametersMaskItemDesc;
        }
    }

}
