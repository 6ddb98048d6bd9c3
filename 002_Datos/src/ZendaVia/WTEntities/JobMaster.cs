/*
 * Maps one row of the JobMaster table to an entity that holds a job template's name, type and
 * report, printer and presetting flags, and owns a list of job steps. ID has no field of its own:
 * it reads and writes the base Nr and copies each new value into the steps list's ParentId, so the
 * steps stay tied to this master. Only the constructor taking a provider and a number creates
 * JobSteps; a load fills the steps after the base fields, and a delete removes every step before
 * the master row. An instance made with the parameterless constructor has no JobSteps, so loading,
 * deleting or printing it needs the other constructor.
 */
using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Summary description for JobMaster.
    /// </summary>
    [DBTable("JobMaster"), ComVisible(false)]
    public class JobMaster : WTEntity
    {
        private string _Name;
        /// <summary>
        /// JTNr value, defaulting to easy through the DBFieldInt attribute on JobType.
        /// </summary>
        private JTNr _JobType; // 0=Manual / 1=NCStepList / 2=Easy
        private string _ToolListReport;  // Report-Programs for Toollist f
        private string _ToolListPrinter; // Printer for Toollist
        private bool _UseDefaultPrinter; // use default printer for Toollist
        private bool _Preset; // Presetting
        private bool _DelPresetFile; // Delete Presetting
        private string _UnloadReport; //  Report-Programs for UnloadList f

        private bool _AutoUnload; // Auto Unload

        /// <summary>
        /// Autonumbered Field
        /// </summary>
        [DBFieldLong(Autonumber = true)]
        public long ID
        {
            get { return Nr; }
            set
            {
                Nr = value;
                // Keeps the steps' ParentId equal to the new key; Convert.ToInt32 throws
                // OverflowException for keys beyond the int range.
                if (JobSteps != null)
                    JobSteps.ParentId = System.Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// </summary>
        [DBFieldString]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 0=Manual / 1=NCStepList / 2=Easy
        /// </summary>		
        [DBFieldInt(DefaultValue = JTNr.easy)]
        public JTNr JobType
        {
            get { return _JobType; }
            set { _JobType = value; }
        }

        /// <summary>
        /// Report-Programs for Toollist
        /// </summary>
        [DBFieldString]        
        public string ToolListReport
        {
            get { return _ToolListReport; }
            set { _ToolListReport = value; }
        }

        /// <summary>
        /// Printer for Toollist
        /// </summary>
        [DBFieldString]
        public string ToolListPrinter
        {
            get { return _ToolListPrinter; }
            set { _ToolListPrinter = value; }
        }

        /// <summary>
        /// use default printer for Toollist
        /// </summary>
        [DBFieldBool(DefaultValue = true)]
        public bool UseDefaultPrinter
        {
            get { return _UseDefaultPrinter; }
            set { _UseDefaultPrinter = value; }
        }

        /// <summary>
        /// Presetting
        /// </summary>
        [DBFieldBool(DefaultValue = false)]
        public bool Preset
        {
            get { return _Preset; }
            set { _Preset = value; }
        }

        /// <summary>
        /// Delete Presetting
        /// </summary>
        [DBFieldBool(DefaultValue = false)]
        public bool DelPresetFile
        {
            get { return _DelPresetFile; }
            set { _DelPresetFile = value; }
        }

        /// <summary>
        /// Report-Programs for UnloadList
        /// </summary>
        [DBFieldString]
        public string UnloadReport
        {
            get { return _UnloadReport; }
            set { _UnloadReport = value; }
        }

        /// <summary>
        /// Auto Unload
        /// </summary>
        [DBFieldBool(DefaultValue = true)]
        public bool AutoUnload
        {
            get { return _AutoUnload; }
            set { _AutoUnload = value; }
        }

        #region NavigationProperties
        /// <summary>
        /// Public field, set only by the two-argument constructor.
        /// </summary>
        public SimplestJobStepsList JobSteps;
        #endregion NavigationProperties

        public JobMaster()
        {
        }

        public JobMaster(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr)
        {
            // Built for the same number as the master but not loaded until FillDataFromWTDataSet
            // runs.
            JobSteps = new SimplestJobStepsList(this.WTDP, _activeNr);
        }


        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            base.FillDataFromWTDataSet(wtds);
            // Steps load after the base fields, so they are read for the key just filled.
            JobSteps.Load();
        }

        public override int DBDelete()
        {
            // Steps go first, so no step rows are left pointing at a deleted master.
            JobSteps.DBRemoveAll();
            return base.DBDelete();
        }

        public override string ToString()
        {
            // JobSteps.Count gives the number of steps loaded in the list.
            return string.Format("{0} instance: Id={1}, Name='{2}', JobType={3}, Preset={4}, JobSteps=array[{5}] of JobStepsType...",
                                    GetType().Name, ID, Name, JobType, Preset, JobSteps.Count);
        }
    }
}
