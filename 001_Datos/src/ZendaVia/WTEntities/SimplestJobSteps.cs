/*
 * Describes rows of the JobSteps table at two levels: SimplestJobStepType carries only the job
 * master id and the step number, and JobStepType adds the pre and post command settings of a step.
 * Loading a single step goes through JobStepTypeMetaDescriptor, whose query selects by JobMasterId
 * and JobStep rather than by key, with both parameters bound in AssignValuesToSelectParameters.
 * JobStepType also holds the fixed step sequence for each JTNr job type, and it answers which step
 * follows another and whether a move is allowed. SimplestJobStepsList loads, clears and searches
 * all steps of one job master.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.Collections;

using Datos.WTNT.Util;


namespace Datos.ZendaVia.WTEntities
{
    [DBTable("JobSteps")]
    public class SimplestJobStepType : WTEntity
    {
        private int _JobMasterId;
        [DBFieldInt()]
        public int JobMasterId
        {
            get { return _JobMasterId; }
            set { _JobMasterId = value; }
        }

        private int _JobStep;
        [DBFieldInt()]
        public int JobStep
        {
            get { return _JobStep; }
            set { _JobStep = value; }
        }

        /// <summary>
        /// ID exposes the inherited Nr under the autonumber column, so reading or writing either
        /// one uses the same value.
        /// </summary>
        [DBFieldLong(Autonumber = true)]
        public long ID { get { return Nr; } set { this.Nr = value; } }

        public SimplestJobStepType() : base() { }
        public SimplestJobStepType(WTDataProvider _wtdp) : base(_wtdp) { }
        public SimplestJobStepType(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
        public SimplestJobStepType(WTDataProvider _wtdp, int jobMasterId, int jobStep) : base(_wtdp)
        {
            this.JobMasterId = jobMasterId;
            this.JobStep = jobStep;
        }

        /// <summary>
        /// Both select parameters are bound from this step's JobMasterId and JobStep.
        /// </summary>
        protected override void AssignValuesToSelectParameters()
        {
            // The names passed here must match the @ parameters in JobStepTypeMetaDescriptor's
            // query and the names that GetSelectParamNames returns.
            AssignValueToCommandParameter(SelectCommand, "JobMasterId");
            AssignValueToCommandParameter(SelectCommand, "JobStep");
        }

		public string JobStepStr
		{
			// Zero-padded to two digits: step 0 gives 00 and step 50 gives 50.
			get { return this.JobStep.ToString("00"); }
		}

		public override string ToString()
		{
			return string.Format("{0} instance: Id={1}, JobMasterID='{2}', JobStep='{3}'...",
				this.GetType().Name,
				this.ID,
				this.JobMasterId,
				this.JobStep);
		}

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            // Only the two identifying fields are read from the row here.
            JobMasterId = WTDataProvider.GetFieldValueAsInt(dr, "JobMasterId");
            JobStep = WTDataProvider.GetFieldValueAsInt(dr, "JobStep");
        }

        protected override WTDataBoundMetaDescriptor GetDBMetaInstance(WTDataProvider wtdp)
        {
            // Supplies the descriptor whose query selects the step by its master id and step
            // number.
            return new JobStepTypeMetaDescriptor(wtdp);
        }
    }

    public class JobStepTypeMetaDescriptor : WTDataBoundMetaDescriptor
    {
        public JobStepTypeMetaDescriptor(WTDataProvider wtdp) : base(wtdp) {}
        public override string GetSelectQuery()
        {
            // Results are ordered by the key column, so rows that share the same master and step
            // come back in key order.
            return 
                string.Format("SELECT {0} FROM {1} WHERE ((JobMasterId=@JobMasterId) AND (JobStep=@JobStep)) ORDER BY {2};",
                GetFieldsAsString(),
                TableName,
                KeyName);
        }
        protected internal override string[] GetSelectParamNames()
        {
            return GetFieldsAsArray("JobMasterId, JobStep");
        }
    }


    /// <summary>
    /// Extending the JobStepsType entity ...
    /// </summary>
    [DBTable("JobSteps")]
    public class JobStepType : SimplestJobStepType
    {
        private bool _AutoNext;
        private string _PreCmd;
        private string _PreParam;
        private bool _PreHalt;
        private bool _PreHidden;
        private string _PostCmd;
        private string _PostParam;
        private bool _PostErr;
        private bool _PostHidden;

        /// <summary>
        /// Built once, when the class is first used; each JTNr maps to its allowed steps in
        /// ascending order, and GetList hands out these shared list instances themselves.
        /// </summary>
        public static Dictionary<JTNr, List<int>> JobStepLists = InitializeJobStepLists();

        /// <summary>
        /// Holds every step number from 0 to 80 in steps of ten, the same sequence the full job
        /// type uses.
        /// </summary>
        public static List<int> AllJobStepsList = new List<int>(new int[] {0, 
                                                                          10, 
                                                                          20, 
                                                                          30, 
                                                                          40, 
                                                                          50, 
                                                                          60, 
                                                                          70, 
                                                                          80
                                                                         });

        private static Dictionary<JTNr, List<int>> InitializeJobStepLists()
        {
            // Capacity is set to the number of JTNr names, and exactly four types are added below.
            Dictionary<JTNr, List<int>> result = new Dictionary<JTNr, List<int>>(Enum.GetNames(typeof(JTNr)).Length);

            result.Add(JTNr.easy, new List<int>(new int[] { 0, 10, 50, 60, 80 }));
            result.Add(JTNr.brutto, new List<int>(new int[] { 0, 10, 30, 40, 50, 60, 70, 80 }));
            result.Add(JTNr.netto, new List<int>(new int[] { 0, 10, 30, 40, 50, 60, 70, 80 }));
            result.Add(JTNr.full, new List<int>(new int[] { 0, 10, 20, 30, 40, 50, 60, 70, 80 }));

            return result;
        }

        [DBFieldBool(DefaultValue=false)]
        public bool AutoNext
		{
			get { return _AutoNext; }
			set { _AutoNext = value; }
		}

		[DBFieldString()]
		public string PreCmd
		{
			get { return _PreCmd; }
			set { _PreCmd = value; }
		}

		[DBFieldString()]
		public string PreParam
		{
			get { return _PreParam; }
			set { _PreParam = value; }
		}

		[DBFieldBool(DefaultValue = true)]
		public bool PreHalt
		{
			get { return _PreHalt; }
			set { _PreHalt = value; }
		}

		[DBFieldBool(DefaultValue=false)]
		public bool PreHidden
		{
			get { return _PreHidden; }
			set { _PreHidden = value; }
		}

		[DBFieldString()]
		public string PostCmd
		{
			get { return _PostCmd; }
			set { _PostCmd = value; }
		}

		[DBFieldString()]
		public string PostParam
		{
			get { return _PostParam; }
			set { _PostParam = value; }
		}

		[DBFieldBool(DefaultValue = true)]
		public bool PostErr
		{
			get { return _PostErr; }
			set { _PostErr = value; }
		}

		[DBFieldBool(DefaultValue=false)]
		public bool PostHidden
		{
			get { return _PostHidden; }
			set { _PostHidden = value; }
		}

		public JobStepType() : base() { }
		public JobStepType(WTDataProvider _wtdp) : base(_wtdp) { }
		public JobStepType(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
		public JobStepType(WTDataProvider _wtdp, int jobMasterId, int jobStep) : base(_wtdp)
		{
			this.JobMasterId = jobMasterId;
			this.JobStep = jobStep;
		}

		public override string ToString()
		{
			return string.Format("{0} instance: Id={1}, JobMasterID='{2}', JobStep='{3}'...",
				this.GetType().Name,
				this.ID,
				this.JobMasterId,
				this.JobStep);
		}

        public int GetNextStep()
        {
            // Reads the job type from this step's JobMaster; a stored value that is not a defined
            // JTNr falls back to easy.
            JobMaster jobMas = new JobMaster(WTDP, JobMasterId);
            jobMas.FillData(true);

            JTNr jobtype = JTNr.easy;
            if (Enum.IsDefined(typeof(JTNr), jobMas.JobType))
            {
                jobtype = (JTNr)jobMas.JobType;
            }
            return GetNextStep((int)jobtype, JobStep);
        }

        /// <summary>
        /// Returns the step after aktStep in the type's list, or -1 when aktStep is the last entry
        /// or is not in the list. For brutto, 10 gives 30 and 80 gives -1; for easy, 20 gives -1
        /// because easy has no step 20.
        /// </summary>
        public static int GetNextStep(int forJobType, int aktStep)
        {
            IList list = GetList(forJobType);

            // The Contains check matters when aktStep is missing: IndexOf then gives -1, which
            // differs from Count - 1, so the first test alone would pass.
            if ((list.IndexOf(aktStep) != list.Count - 1) && (list.Contains(aktStep)))
                return (int)list[list.IndexOf(aktStep) + 1];
            else
                return -1;
        }

        public static IList GetList(int forJobType)
        {
            // Unknown type numbers map to the easy sequence instead of failing the dictionary
            // lookup.
            JTNr jobtype = JTNr.easy;
            if (Enum.IsDefined(typeof(JTNr), forJobType))
            {
                jobtype = (JTNr)forJobType;
            }
            return JobStepLists[jobtype];
        }

        /// <summary>
        /// Checks if a job may shift to a new step, depending on its jobtype
        /// </summary>
        /// <param name="forJobType">job type</param>
        /// <param name="fromStep"></param>
        /// <param name="StepId"></param>
        /// <returns></returns>
        public static bool IsLegal(int forJobType, int fromStep, int StepId)
        {
            IList list = GetList(forJobType);

            if (list.Contains(StepId) == false) { return false; }

            // A move is legal only to the immediate next step: for full, 10 to 20 is true, while
            // 10 to 30, 20 to 10 and staying on 20 are all false.
            if (StepId == GetNextStep(forJobType, fromStep)) { return true; }

            return false;
        }
      
    }

    /// <summary>
    /// ...and the appropriate list type
    /// </summary>
    public class SimplestJobStepsList : ForeignEntitiesList<SimplestJobStepType>
    {

		/// <summary>
		/// The long JobMasterId is cast to int before the base list receives it as ParentId.
		/// </summary>
		public SimplestJobStepsList(WTDataProvider wtdp, long JobMasterId) :
			base(wtdp, (int)JobMasterId)
		{
		}

		protected override string GetQuery ()
		{
			// JobStepType is used here only for its table name, which is JobSteps by its DBTable
			// attribute, the same table the listed type maps to.
			return string.Format (
				"SELECT * FROM {0} WHERE (JobMasterId={1});",
				new JobStepType ().GetTableName (),
				ParentId);
		}

		public override void DBRemoveAll()
		{
			// Empties the in-memory list first, then deletes all of this master's rows in one
			// parameterized statement rather than item by item.
			Clear();
			WTDP.ExecuteNonQuery("DELETE FROM JobSteps WHERE JobMasterId=@JobMasterId;",
				new string[] { "JobMasterId" }, new object[] { ParentId });
		}

        /// <summary>
        /// Retrieves a specific job step of this list by its step id.
        /// </summary>
        /// <param name="jobStepId"></param>
        /// <returns></returns>
		public SimplestJobStepType GetJobStepByJSId(int jobStepId)
		{
            // Linear search over the loaded items; it returns the first step with that number, or
            // null when none matches.
            foreach (SimplestJobStepType jst in this)
            {
                if (jst.JobStep == jobStepId) { return jst; }
            }

            return null;
		}
    }

}
