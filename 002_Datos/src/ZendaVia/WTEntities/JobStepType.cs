/*
 * A JobSteps record that adds pre-command and post-command settings to the master id and step
 * number held by the base class. It also holds static rules for which step numbers each job type
 * uses. Each job type maps to an ascending list of step numbers. GetNextStep finds the step after
 * a given one in that list, and IsLegal accepts a move only to exactly that next step. Job types
 * outside JTNr fall back to the easy list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;


namespace Datos.ZendaVia.WTEntities
{
	[ComVisible(false)]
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
		/// Step lists per job type: easy skips 20, 30, 40 and 70, while brutto and netto skip only
		/// 20.
		/// </summary>
		public static Dictionary<JTNr, List<int>> JobStepLists = InitializeJobStepLists();
		public static List<int> AllJobStepsList = new List<int>() { 0, 10, 20, 30, 40, 50, 60, 70, 80};
		private static Dictionary<JTNr, List<int>> InitializeJobStepLists()
		{
			var res = new Dictionary<JTNr, List<int>>(Enum.GetNames(typeof(JTNr)).Length);
			res.Add(JTNr.easy, new List<int>(new int[] { 0, 10, 50, 60, 80 }));
			res.Add(JTNr.brutto, new List<int>(new int[] { 0, 10, 30, 40, 50, 60, 70, 80 }));
			res.Add(JTNr.netto, new List<int>(new int[] { 0, 10, 30, 40, 50, 60, 70, 80 }));
			res.Add(JTNr.full, new List<int>(new int[] { 0, 10, 20, 30, 40, 50, 60, 70, 80 }));
			return res;
		}

		[DBFieldBool(DefaultValue=false)]
		public bool AutoNext
		{
			get
			{
				return _AutoNext;
			}
			set
			{
				_AutoNext = value;
			}
		}
		[DBFieldString()]
		public string PreCmd
		{
			get
			{
				return _PreCmd;
			}
			set
			{
				_PreCmd = value;
			}
		}
		[DBFieldString()]
		public string PreParam
		{
			get
			{
				return _PreParam;
			}
			set
			{
				_PreParam = value;
			}
		}
		[DBFieldBool(DefaultValue=true)]
		public bool PreHalt
		{
			get
			{
				return _PreHalt;
			}
			set
			{
				_PreHalt = value;
			}
		}
		[DBFieldBool(DefaultValue=false)]
		public bool PreHidden
		{
			get
			{
				return _PreHidden;
			}
			set
			{
				_PreHidden = value;
			}
		}
		[DBFieldString()]
		public string PostCmd
		{
			get
			{
				return _PostCmd;
			}
			set
			{
				_PostCmd = value;
			}
		}
		[DBFieldString()]
		public string PostParam
		{
			get
			{
				return _PostParam;
			}
			set
			{
				_PostParam = value;
			}
		}
		[DBFieldBool(DefaultValue=true)]
		public bool PostErr
		{
			get
			{
				return _PostErr;
			}
			set
			{
				_PostErr = value;
			}
		}
		[DBFieldBool(DefaultValue=false)]
		public bool PostHidden
		{
			get
			{
				return _PostHidden;
			}
			set
			{
				_PostHidden = value;
			}
		}

		//
		// Constructors
		//
		public JobStepType() { }

		public JobStepType(WTDataProvider _wtdp) : base(_wtdp)
		{
		}
		public JobStepType(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr)
		{
		}
		public JobStepType(WTDataProvider _wtdp, int jobMasterId, int jobStep) : base(_wtdp)
		{
			JobMasterId = jobMasterId;
			JobStep = jobStep;
		}

		public override string ToString()
		{
			return string.Format("{0} instance: Id={1}, JobMasterID='{2}', JobStep='{3}'...", this.GetType().Name, this.ID, this.JobMasterId, this.JobStep);
		}
		//
		// Program logics
		// 
		public int GetNextStep()
		{
			JobMaster jm = new JobMaster(this.WTDP, JobMasterId);
			JTNr jobTypeNr = JTNr.easy;
			// A stored job type that is not a JTNr value falls back to easy instead of failing the
			// list lookup.
			if (Enum.IsDefined(typeof(JTNr), jm.JobType)) {
				jobTypeNr = jm.JobType;
			}
			return GetNextStep((int)jobTypeNr, JobStep);
		}
		/// <summary>
		/// With easy (0, 10, 50, 60, 80), step 10 gives 50 and step 80 is last, so it gives -1.
		/// Step 20 is not in the list, so IndexOf returns -1; that differs from Count - 1, and the
		/// Contains check then yields -1.
		/// </summary>
		public static int GetNextStep(int forJobType, int aktStep)
		{
			var jsLstr = GetList(forJobType);

			if (jsLstr.IndexOf(aktStep) == jsLstr.Count - 1)
				return -1;

			if (jsLstr.Contains(aktStep))
			{
				return (int) jsLstr[jsLstr.IndexOf(aktStep) + 1];
			}
			return -1;
		}
		/// <summary>
		/// Returns the shared list itself, not a copy, so changing it changes the step rules for
		/// every caller.
		/// </summary>
		public static IList GetList(int forJobType)
		{
			JTNr jobTypeNr = JTNr.easy;
			if (Enum.IsDefined(typeof(JTNr), forJobType))
			{
				jobTypeNr = (JTNr)forJobType;
			}
			return JobStepLists[jobTypeNr];
		}
		/// <summary>
		/// A step is legal only as the immediate successor of fromStep, so repeating a step or
		/// jumping back or ahead is rejected. For example, netto from 10 allows only 30.
		/// </summary>
		public static bool IsLegal(int forJobType, int fromStep, int StepId)
		{
			var jsLstr = GetList(forJobType);

			if (!jsLstr.Contains(StepId))
				return false;
			
			if (StepId == GetNextStep(forJobType, fromStep))
				return true;

			return false;
		}
	}
}
