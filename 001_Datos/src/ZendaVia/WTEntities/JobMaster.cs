/*
 * Entity for a row of the JobMaster table, with properties mapped to columns through the DB field
 * attributes and a list of job steps tied to the job's number. Loading the entity from a data set
 * also loads its steps, and deleting it removes all of its steps before the base delete runs.
 */
namespace Datos.ZendaVia.WTEntities
{
	using System;

	using Datos.WTNT.Util;

    [DBTable("JobMaster")]
    public class JobMaster : WTEntity
    {
		#region FIELDS

        private string _Name;
        private JTNr _JobType;
        private string _ToolListReport;
		private string _ToolListPrinter;
		private bool _UseDefaultPrinter;
		private bool _Preset;
		private bool _DelPresetFile;
        private string _UnloadReport;
        private bool _AutoUnload;
        /// <summary>
        /// Set only by the constructor that takes a data provider; the parameterless constructor
        /// leaves it null, yet FillDataFromWTDataSet, DBDelete and ToString all dereference it.
        /// </summary>
        public SimplestJobStepsList JobSteps;

		#endregion FIELDS

		#region PROPERTIES

		[DBFieldLong(Autonumber = true)]
		public long ID
		{
			get { return Nr; }
			set 
			{ 
				Nr = value; 
				// Keeps the steps list pointing at the new number; Convert.ToInt32 throws
				// OverflowException for values above int.MaxValue.
				if( JobSteps != null ) 
					JobSteps.ParentId = Convert.ToInt32(value); 
			}
		}

		[DBFieldString]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		[DBFieldInt(DefaultValue=JTNr.easy)]
		public JTNr JobType
		{
			get { return _JobType; }
			set { _JobType  = value; }
		}

		[DBFieldString]
		public string ToolListReport
		{
			get { return _ToolListReport; }
			set { _ToolListReport = value; }
		}

		[DBFieldString]
		public string ToolListPrinter
		{
			get { return _ToolListPrinter; }
			set { _ToolListPrinter = value; }
		}

		[DBFieldBool(DefaultValue=true)]
		public bool UseDefaultPrinter
		{
			get { return _UseDefaultPrinter; }
			set { _UseDefaultPrinter = value; }
		}

		[DBFieldBool(DefaultValue=false)]
		public bool Preset
		{
			get { return _Preset; }
			set { _Preset = value; }
		}

		[DBFieldBool(DefaultValue=false)]
		public bool DelPresetFile
		{
			get { return _DelPresetFile; }
			set { _DelPresetFile = value; }
		}

		[DBFieldString]
		public string UnloadReport
		{
			get { return _UnloadReport; }
			set { _UnloadReport = value; }
		}

		[DBFieldBool(DefaultValue=true)]
		public bool AutoUnload
		{
			get { return _AutoUnload; }
			set { _AutoUnload = value; }
		}

		#endregion PROPERTIES

		#region CONSTRUCTORS

		public JobMaster() 
		{			
		}

		public JobMaster(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr)
		{
			JobSteps = new SimplestJobStepsList(WTDP, _activeNr);
		}

		#endregion CONSTRUCTORS

		#region MEMBERS

		protected override void FillDataFromWTDataSet(WTDataSet wtds)
		{			
			base.FillDataFromWTDataSet(wtds);
			this.JobSteps.Load();
		}

        public override int DBDelete()
        {
            // The steps are removed first, so none are left pointing at a job that has already
            // been deleted.
            this.JobSteps.DBRemoveAll();
            return base.DBDelete();
        }

		public override string ToString()
		{
			return String.Format("{0} instance: Id={1}, Name='{2}', JobType={3}, Preset={4}, JobSteps=array[{5}] of JobStepsType...",
								  GetType().Name, ID, Name, JobType, Preset, JobSteps.Count);
		}
		
		#endregion MEMBERS
	}
}
