/*
 * NCPort maps a row of the NCPorts table, keyed by Nr, to properties that raise a change
 * notification only when a new value differs from the stored one. The command handling column is
 * stored as a short and exposed both raw and as the COMM_HANDLING enum. A static helper checks
 * whether a workstation has any port, and NCPortsByWksMachineObjectType loads the ports that match
 * a workstation, machine and object type together.
 */
namespace Datos.ZendaVia.WTEntities
{
	using System;

	using Datos.WTNT.Util;

    [DBTable("NCPorts", KeyName = "Nr")]
    public class NCPort : WTEntity
    {
        #region ATTRIBUTES

		private int _WorkstationId;

		private int _NCMachineNr;

		private int _NCObjectTypeNr;

		private string _Caption;

		private string _Descript;

		private byte[] _CommSettings;

		private short _CommHandlingAsShort;

		private bool _UseCmdLineIn;

		private bool _UseCmdLineOut;

		private string _CommandExeIn;

		private string _CommandParamsIn;

		private string _CommandExeOut;

		private string _CommandParamsOut;

        #endregion ATTRIBUTES

        #region PROPERTIES

		[DBFieldInt]
		public int WorkstationId { 
			get { return _WorkstationId; }
            set { if (value != _WorkstationId) { _WorkstationId = value; OnPropertyChanged("WorkstationId"); } }
		}
		
		[DBFieldInt]
		public int NCMachineNr { 
			get { return _NCMachineNr; }
            set { if (value != _NCMachineNr) { _NCMachineNr = value; OnPropertyChanged("NCMachineNr"); } }
		}
		
		[DBFieldInt]
		public int NCObjectTypeNr { 
			get { return _NCObjectTypeNr; }
            set { if (value != _NCObjectTypeNr) { _NCObjectTypeNr = value; OnPropertyChanged("NCObjectTypeNr"); } }
		}
		
		[DBFieldString]
		public string Caption { 
			get { return _Caption; }
            // String != compares by value, so assigning the same text again raises no
            // notification.
            set { if (value != _Caption) { _Caption = value; OnPropertyChanged("Caption"); } }
		}
		
		[DBFieldString]
		public string Descript { 
			get { return _Descript; }
            set { if (value != _Descript) { _Descript = value; OnPropertyChanged("Descript"); } }
		}
		
		[DBFieldBLOB]
		public byte[] CommSettings { 
			get { return _CommSettings; }
            // byte[] is compared by reference, so assigning a new array with the same bytes still
            // stores it and raises the notification.
            set { if (value != _CommSettings) { _CommSettings = value; OnPropertyChanged("CommSettings"); } }
		}
		
		/// <summary>
		/// This property is bound to the column named CommHandling; the enum property of that name
		/// below has no field attribute and reads and writes through this one.
		/// </summary>
		[DBFieldShort(DBFieldName = "CommHandling")]
		public short CommHandlingAsShort { 
			get { return _CommHandlingAsShort; }
            set { if (value != _CommHandlingAsShort) { _CommHandlingAsShort = value; OnPropertyChanged("CommHandlingAsShort"); } }
		}
        public COMM_HANDLING CommHandling
        {
            get { return (COMM_HANDLING)CommHandlingAsShort; }
            // The value goes through CommHandlingAsShort, so the change check and the notification
            // use the name "CommHandlingAsShort", not "CommHandling".
            set { CommHandlingAsShort = (short)value; }
        }

		[DBFieldBool]
		public bool UseCmdLineIn { 
			get { return _UseCmdLineIn; }
            set { if (value != _UseCmdLineIn) { _UseCmdLineIn = value; OnPropertyChanged("UseCmdLineIn"); } }
		}
		
		[DBFieldBool]
		public bool UseCmdLineOut { 
			get { return _UseCmdLineOut; }
            set { if (value != _UseCmdLineOut) { _UseCmdLineOut = value; OnPropertyChanged("UseCmdLineOut"); } }
		}
		
		[DBFieldString]
		public string CommandExeIn { 
			get { return _CommandExeIn; }
            set { if (value != _CommandExeIn) { _CommandExeIn = value; OnPropertyChanged("CommandExeIn"); } }
		}
		
		[DBFieldString]
		public string CommandParamsIn { 
			get { return _CommandParamsIn; }
            set { if (value != _CommandParamsIn) { _CommandParamsIn = value; OnPropertyChanged("CommandParamsIn"); } }
		}
		
		[DBFieldString]
		public string CommandExeOut { 
			get { return _CommandExeOut; }
            set { if (value != _CommandExeOut) { _CommandExeOut = value; OnPropertyChanged("CommandExeOut"); } }
		}
		
		[DBFieldString]
		public string CommandParamsOut { 
			get { return _CommandParamsOut; }
            set { if (value != _CommandParamsOut) { _CommandParamsOut = value; OnPropertyChanged("CommandParamsOut"); } }
		}

        #endregion PROPERTIES

        #region CONSTRUCTORS

        public NCPort(WTDataProvider _wtdp, long activeNr) : base(_wtdp, activeNr)
		{
		}

        public NCPort()
        {}

        #endregion CONSTRUCTORS

		#region CLASS METHODS

        public static bool HasPortsForWorkstation(Object intWorkstationId)
        {
            // TOP 1 returns at most one row, which is enough to tell whether any port exists, so
            // the count here is only ever 0 or 1.
            return WTDataBound.GetWTDataProvider().OpenDataTable("SELECT TOP 1 Nr FROM NCPorts WHERE WorkstationId = {0}", intWorkstationId).Rows.Count > 0;
        }

		#endregion CLASS METHODS
	}

    /// <summary>
    /// List of NCPort rows filtered by three ids at once.
    /// </summary>
    public class NCPortsByWksMachineObjectType : Foreign3XEntitiesList<NCPort>
    {
        #region CONSTRUCTORS

        public NCPortsByWksMachineObjectType(WTDataProvider wtdp, int WorkstationId, int NCMachineNr, int NCObjectTypeNr)
            : base(wtdp, WorkstationId, NCMachineNr, NCObjectTypeNr)
        {
        }

        #endregion CONSTRUCTORS

        #region METHODS

        public override void Load(int WorkstationId, int NCMachineNr, int NCObjectTypeNr)
        {
            base.Load(WorkstationId, NCMachineNr, NCObjectTypeNr);
        }

        protected override string GetQuery()
        {
			// A fresh item instance supplies the field list and table name, and Nr is selected in
			// front of those fields. The three parent ids fill the workstation, machine and object
			// type conditions in that order, which is the same argument order as the constructor
			// and Load.
			NCPort p = (NCPort)GetItemInstance();
			return String.Format("SELECT Nr, {0} FROM {1} WHERE WorkstationId = {2} AND NCMachineNr = {3} AND NCObjectTypeNr = {4}",
				p.DBMeta.GetFieldsAsString("", false, false), p.TableName, ParentId, ParentId2, ParentId3);
        }

        #endregion METHODS
	}
}
