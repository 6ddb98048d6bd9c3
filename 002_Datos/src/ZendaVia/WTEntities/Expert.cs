using System;
using System.Drawing;
using System.Data.Common;
using Datos.WTNT.Util;
using System.IO;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.WTEntities
{
    [ComVisible(false)]
    public class Expert : WTReadOnlyEntity
    {
        public string FullFilePath;   // SEt by FindFile or by constructors
        private string DBPath;        // SEt by FindFile

        public byte[] Bitmap;       // filled by FillData

        public string ToolOrPartEntityName;       // Name identifier of parent source entity

        private DbCommand _SelectCommand;

        public override DbCommand SelectCommand
        {
            get
            {
                // The command is built on first use and reused afterwards.
                if (_SelectCommand == null)
                    _SelectCommand = InitializeSelectCommand();
                return _SelectCommand;
            }
        }

        private Expert() { }

        public Expert(WTDataProvider wtdp, long activeNr) : 
            base(wtdp, activeNr)
        {
            this.FullFilePath = "";
        }

        public Expert(WTDataProvider wtdp, long activeNr, string entity) : this(wtdp, activeNr)
        {
            this.ToolOrPartEntityName = entity;
        }

        [Obsolete ("Moved to WTDataBoundMetaDescriptor")]
        public override string GetSelectQuery()
        {
            // The picture column is named after Nr, e.g. Nr 3 reads column pic3 of LanriNor.
            return "SELECT DISTINCTROW pic" + this.Nr + " FROM LanriNor";
        }

        protected override void AssignValuesToSelectParameters()
        {
        
        }

        [Obsolete("Moved to WTDataBoundMetaDescriptor")]
        protected override string[] GetSelectParamNames()
        {
            return new string[0];
        }

        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            // This must read the same pic<Nr> column that the select query names.
            Bitmap = wtds.GetFieldValueAsByteArray("pic" + this.Nr);
        }

        public override string GetTableName()
        {
            return "LanriNor";
        }

        public override void ClearContent()
        {
            this.FullFilePath = "";
            // Cleared content is an empty array, not null.
            this.Bitmap = new byte[0];
        }

        public void Run()
        {
            // Nothing runs unless FindFile has found a file, since an empty path skips the launch.
            if (this.FullFilePath != "")
            {
                WTExpertAppLauncher wtu = new WTExpertAppLauncher(this.DBPath, this.FullFilePath);
                // A null entity name yields just "/entity:", because string.Format prints null as
                // empty.
                wtu.LaunchWTApp(string.Format("/entity:{0}", this.ToolOrPartEntityName), "", "");
            }
        }

/// <summary>
        ///    FindFile. Uses pic<entityID> attribute to construct the filename and tries known variations 
        ///    of extension, i.e. exe, mde, mdb. Once it finds it, it stores this attribute for further use 
        ///    by Run.
        /// </summary>
        /// <param name="dbpath">the path to broker db</param>
        /// <returns>true when the file was found</returns>
        public bool FindFile(string dbpath)
        {
            // The order matters: the first existing file wins, so .exe beats .mde and .mdb.
            string[] filetype =  {".exe", ".mde", ".mdb"};
            foreach (string ext in filetype){
                // The file sits next to the broker db, e.g. C:\Data\wt.mdb with Nr 4 tries
                // C:\Data\WTE4.exe first.
                string filename = System.IO.Path.GetDirectoryName(dbpath) + System.IO.Path.DirectorySeparatorChar + "WTE" + this.Nr + ext;
            if (System.IO.File.Exists(filename))
            {
                this.FullFilePath = filename;
                this.DBPath = dbpath;
                return true;
            }
            }
            // On failure only the path is cleared; DBPath keeps any value from an earlier
            // successful search.
            this.FullFilePath = "";
            return false;
        }
    }
    
}
