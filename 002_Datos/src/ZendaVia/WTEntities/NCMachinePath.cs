/*
 * Maps the NCMachinePath table, which pairs an NC machine number and an object type number with a
 * file path, path group and template name, and offers a lookup that loads the row for one such
 * pair. NCMachinePathsAll is a plain list of these entities with no query of its own.
 */
using System;
using Datos.WTNT.Util;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// represents entity NC Machines Path in DB
    /// </summary>
    [DBTable("NCMachinePath", KeyName = "Nr")]
    [ComVisible(false)]
    public class NCMachinePath : WTEntity
    {
        [DBFieldInt]
        public int NCMachineNr { get; set; }
        [DBFieldInt]
        public int NCObjectTypeNr { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string FilePath { get { return _FilePath; } set { if (value != _FilePath) { _FilePath = value; OnPropertyChanged("FilePath"); } } }
        private string _FilePath;
        [DBFieldString(DefaultValue = null)]
        public string FilePathGroup { get { return _FilePathGroup; } set { if (value != _FilePathGroup) { _FilePathGroup = value; OnPropertyChanged("FilePathGroup"); } } }
        private string _FilePathGroup;
        [DBFieldString(DefaultValue = null)]
        public string TemplateName { get { return _TemplateName; } set { if (value != _TemplateName) { _TemplateName = value; OnPropertyChanged("TemplateName"); } } }
        private string _TemplateName;

        public NCMachinePath()
        {
        }

        /// <summary>
        /// Sets only the key; no data is loaded until FillData is called.
        /// </summary>
        public NCMachinePath(WTDataProvider _wtdp, int mpID) : base(_wtdp)
        {
            Nr = mpID;
        }


        public static NCMachinePath GetMachinePathByMachineAndObjectType(WTDataProvider wtdp, Object NCMachineNr, Object NCObjectTypeNr)
        {
            // Both keys pass through Convert.ToInt64 before being placed in the query text, so
            // only numeric values reach the SQL; a value that cannot convert throws instead.
            using (WTDataSet wtds = wtdp.OpenDataset(String.Format("SELECT Nr FROM NCMachinePath WHERE NCMachineNr={0} AND NCObjectTypeNr={1}",
                Convert.ToInt64(NCMachineNr), Convert.ToInt64(NCObjectTypeNr))))
            {
                // No matching row returns null rather than an empty entity.
                if (wtds.IsEmpty())
                    return null;
                NCMachinePath mPath = new NCMachinePath(wtdp, wtds.GetFieldValueAsInt("Nr"));
                // Loads the remaining columns for the Nr just read before handing the entity back.
                mPath.FillData(true);
                return mPath;
            }
        }
    }

    [ComVisible(false)]
    public class NCMachinePathsAll : EntitiesList<NCMachinePath>
    {
        public NCMachinePathsAll(WTDataProvider wtdp) : base(wtdp) {}
    }
}
