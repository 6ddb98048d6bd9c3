using System;
using System.Linq;
using System.Data;
using Datos.WTNT.Util;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Represents WTLight workstation - it Workstations table
    /// </summary>
    [DBTable("Workstations", KeyName = "WorkstationId")]
    [ComVisible(false)]
    public class Workstation : WTDataBoundWithNumNoAutoKey
    {
        [DBFieldInt(Autonumber = true)]
        public int WorkstationId { get; set; }        // Autonumber

        [DBFieldString]
        public string Name { get { return _Name; } set { if (value != _Name) { _Name = value; OnPropertyChanged("Name"); } } }
        private string _Name;

        [DBFieldString]
        public string Comment { get { return _Comment; } set { if (value != _Comment) { _Comment = value; OnPropertyChanged("Comment"); } } }
        private string _Comment;

        [DBFieldShort]
        public short FontSize { get { return _FontSize; } set { if (value != _FontSize) { _FontSize = value; OnPropertyChanged("FontSize"); } } }
        private short _FontSize;

        public override WTDataProvider WTDP { get { return WTDataProvider.GetDefaultInstance(); } set { base.WTDP = value; } }
        public const String NewGenericNamePrefix = "PC-";
        private static string _CurrentWorkstationName;

        public override string ToString()
        {
            return String.Format("{0} instance: WorkstationId={1}( Name='{2}', Comment='{3}', FontSize={4} )",
                GetType().Name, WorkstationId, Name, Comment, FontSize);
        }

        public Workstation()
        {
        }

        public Workstation(WTDataProvider _wtdp, int wsId)
            : base(_wtdp)
        {
            WorkstationId = wsId;
        }

        /// <summary>
        /// Creates new Workstation
        /// </summary>
        public static Workstation GetNewInstance(Workstation sourceWorkstation = null, bool generateNewName = true)
        {
            Workstation ws = new Workstation();
            if (generateNewName)
                ws.Name = String.Format("{0}{1:000}", NewGenericNamePrefix, GetLastGenericWSIndex() + 1);        // first generic [PC-nnn ]. 
            if (sourceWorkstation != null)
            {
                ws.FontSize = sourceWorkstation.FontSize;
                ws.Comment = sourceWorkstation.Comment;
            }
            else
            {
                // With no source workstation, the font size falls back to 8.
                ws.FontSize = 8;
            }
            return ws;
        }

        /// <summary>
        /// Returns Workstation by given machine name.
        /// </summary>
        /// <param name="wtdp">datal provider session to use</param>
        /// <param name="workstationName">name of workstation to look for.</param>
        /// <returns>Workstation object. If no workstation matches the name, null object is returned.</returns>
        public static Workstation GetWorkstationByName(WTDataProvider wtdp, string workstationName)
        {
            // Single quotes are doubled so the name stays one SQL literal; a null name is searched
            // as an empty string.
            using (WTDataSet w = wtdp.OpenDataset("SELECT WorkstationId, [Name] FROM Workstations WHERE [Name] = '" + (workstationName ?? "").Replace("'", "''") + "'"))
            {
                // No match returns null. If several rows share the name, only the first row's key
                // is used.
                if (w.IsEmpty())
                    return null;
                Workstation ws = new Workstation(wtdp, w.GetFieldValueAsInt("WorkstationId"));
                // The query supplies only the key; FillData(true) fills the entity from that key.
                ws.FillData(true);
                return ws;
            }
        }

        /// <summary>
        /// Returns current workstation Name. 
        /// It is computer name, but it can be overwritten by given name in WTLight.ini file as [WorkstationName]
        /// </summary>
        public static string CurrentWorkstationName
        {
            get
            {
                // Read once and cached for the life of the process, so later ini or user changes
                // are not picked up.
                if (_CurrentWorkstationName == null)
                    _CurrentWorkstationName = GetCurrentWorkstationName();
                return _CurrentWorkstationName;
            }
        }

        /// <summary>
        /// Reads the current workstation name from the ini file, falls back to the computer name.
        /// </summary>
        public static string GetCurrentWorkstationName()
        {
            const string wtUserNameID = "%WTUSERNAME%";
            // special name
            string workstationName = WTApplication.IniFile.ReadValue("WorkstationName").Trim().ToUpper();
            if (workstationName.Length == 0)
                workstationName = SystemInformation.ComputerName;                   // take it from Windows
            else
            {
                if (workstationName == wtUserNameID)
                    workstationName = ZendaViaApplication.appUser.Name.Trim().ToUpper();
            }
            return workstationName;
        }

        /// <summary>
        /// Returns the highest generic counter among Workstations with names shaped like [PC-nnn]. 
        /// If no such name found, 0 is returned (first WS will be PC-001)
        /// </summary>
        /// <returns>The highest number found, 0 when no PC-nnn workstation found.</returns>
        public static int GetLastGenericWSIndex()
        {
            int lastIndex = 0;
            // Mid(Name,4) skips the three prefix characters and Val reads the number, e.g. PC-012
            // gives 12. Descending order puts the highest first. Both 3 and 4 depend on the prefix
            // length.
            DataTable tbl = WTDataBound.GetWTDataProvider().OpenDataTable(String.Format("SELECT Val(Mid(Name,4)) AS WSCounter FROM Workstations " +
                "WHERE LEFT(Name,3) = '{0}' ORDER BY Val(Mid(Name,4)) DESC", NewGenericNamePrefix));
            // An empty result leaves 0, so the first generic name is PC-001.
            if (tbl.Rows.Count > 0)
                lastIndex = WTDataProvider.GetFieldValueAsInt(tbl.Rows[0], "WSCounter");
            return lastIndex;
        }
    }
}
