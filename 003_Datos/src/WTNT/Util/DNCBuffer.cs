using System;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// NC program operation class.
    /// </summary>
    public class DNCBuffer
    {
        private int id;
        /// <summary>
        /// DNC id number.
        /// </summary>
        public int Id{
            get {return id;}
            // Setting Id also stamps Date with the local current time. So the constructor sets
            // both, and assigning an id again, even the same one, refreshes the date.
            set { id = value; Date = DateTime.Now;}
        }
        /// <summary>
        /// Date of download or upload of the nc storage.
        /// </summary>
        public DateTime Date;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="BufferId">The buffer identity for operation of nc file.</param>
        public DNCBuffer(int BufferId)
        {
           Id = BufferId;
        }
    }
}
