using System;
using System.Data;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Encaphulate access control for application users in terms of rights assigned to roles.
    /// </summary>
    [DBTable("AppUserRights", KeyName = "AppRightId")]
    [ComVisible(false)]
    public class AppUserRight : WTEntity
    {
        /// <summary>Name of Approleuser this right belongs to</summary>
        public string UserRole;

        /// <summary>Right id</summary>
        [DBFieldInt(Autonumber = true)]
        public int AppRightId
        {
            get { return NrAsInt; }
            set { NrAsInt = value; }
        }

        /// <summary>Right name</summary>
        [DBFieldString]
        public string Name { get; set; }

        /// <summary>Right description</summary>
        [DBFieldString]
        public string Description { get; set; }

        /// <summary>
        /// Standard constructor
        /// </summary>
        public AppUserRight()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        public AppUserRight(WTDataProvider wtdp, int nr)
            : base(wtdp, nr)
        { }

        /// <summary>
        /// Initialization
        /// </summary>
        protected void Initialize(int rightId, string name, string descr)
        {
            // Nr is the same key that AppRightId exposes.
            Nr = rightId;
            Name = name;
            Description = descr;
        }

        /// <summary>
        /// Set private class data by evaluating given DataRow object
        /// </summary>
        /// <param name="dr">DataRow object</param>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            Name = WTDataProvider.GetFieldValueAsString(dr, "Name");
            Description = WTDataProvider.GetFieldValueAsString(dr, "Description");
        }

        /// <summary>
        /// Find a right by name
        /// </summary>
        public static AppUserRight GetRightByName(WTDataProvider wtdp, string rightName)
        {
            using (WTDataSet wtds = wtdp.OpenDataset("SELECT AppRightId FROM AppUserRights WHERE Name = '" + (rightName ?? "").Replace("'", "''") + "'"))
            {
                if (wtds.IsEmpty())
                    return null;

                // The id is set before FillData so the fill reads the row that was found.
                AppUserRight aRight = new AppUserRight(wtdp, 0);
                aRight.AppRightId = wtds.GetFieldValueAsInt("AppRightId");
                aRight.FillData(true);
                return aRight;
            }
        }

        /// <summary>
        /// Check if the right is for JobCard and return the JobCard status right set
        /// </summary>
        /// <param name="appCode">application code</param>
        /// <param name="JCStatus">JobCard status right set</param>
        /// <returns>true if the right is for JobCard</returns>
        public bool IsJCRight(string appCode, ref string JCStatus)
        {
            if (Name.StartsWith(appCode + "_JC"))
            {
                // With appCode "AB" and Name "AB_JC12", Split('_')[1] is "JC12" and Substring(2)
                // gives "12". This assumes appCode has no underscore. On false, JCStatus is left
                // unchanged.
                JCStatus = Name.Split('_')[1].Substring(2);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if the right is a read RightName
        /// </summary>
        public bool IsR()
        {
            // Case-sensitive and only the last character counts: "AB_JC12R" is a read right,
            // "AB_JC12r" is not.
            return Name.EndsWith("R");
        }
    }
}
