/*
 * A minimal JobSteps entity holding only the id, the job master id and the step number, with the
 * base class's data hooks filled in. Select parameters are taken from JobMasterId and JobStep.
 * FillDataFromWTDataSet copies those same two columns from a row, and a JobStepTypeMetaDescriptor
 * supplies the table metadata.
 */
using System.Data;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;


namespace Datos.ZendaVia.WTEntities
{
	[ComVisible(false)]
	[DBTable("JobSteps")]
	public class SimplestJobStepType : WTEntity
	{
		private int _JobMasterId;
		private int _JobStep;
		/// <summary>
		/// ID has no field of its own and reads and writes the base class's Nr.
		/// </summary>
		[DBFieldLong(Autonumber=true)]
		public long ID
		{
			get
			{
				return Nr;
			}
			set
			{
				Nr = value;
			}
		}
		
		[DBFieldInt()]
		public int JobMasterId
		{
			get
			{
				return _JobMasterId;
			}
			set
			{
				_JobMasterId = value;
			}
		}		
		[DBFieldInt()]
		public int JobStep
		{
			get
			{
				return _JobStep;
			}
			set
			{
				_JobStep = value;
			}
		}

		//
		// Constructors
		//
		public SimplestJobStepType() { }

		public SimplestJobStepType(WTDataProvider _wtdp) : base(_wtdp)
		{
		}
		public SimplestJobStepType(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr)
		{
		}
		public SimplestJobStepType(WTDataProvider _wtdp, int jobMasterId, int jobStep) : base(_wtdp)
		{
			JobMasterId = jobMasterId;
			JobStep = jobStep;
		}
		protected override void AssignValuesToSelectParameters()
		{
			AssignValueToCommandParameter(SelectCommand, "JobMasterId");
			AssignValueToCommandParameter(SelectCommand, "JobStep");
		}
		public string JobStepStr
		{
			get
			{
				// Pads to at least two digits, so 0 gives "00" and 5 gives "05", while 100 keeps
				// all three digits.
				return JobStep.ToString("00");
			}
		}
		public override string ToString()
		{
			return string.Format("{0} instance: Id={1}, JobMasterID='{2}', JobStep='{3}'...", this.GetType().Name, this.ID, this.JobMasterId, this.JobStep);
		}
		public override void FillDataFromWTDataSet(DataRow dr)
		{
			JobMasterId = WTDataProvider.GetFieldValueAsInt(dr, "JobMasterId");
			JobStep = WTDataProvider.GetFieldValueAsInt(dr, "JobStep");
		}
		protected override WTDataBoundMetaDescriptor GetDBMetaInstance(WTDataProvider wtdp)
		{
			return new JobStepTypeMetaDescriptor(wtdp);
		}
	}
}
