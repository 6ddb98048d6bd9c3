/*
 * An OLE DB data provider that keeps an ADO connection wrapper in step with its own settings.
 * Setting Datasource, UserId or Password writes the value to the wrapper first and then to the
 * base. SysDBPath reaches the wrapper only when it is an MSJetADOConnectionWrapper. Every
 * constructor funnels into the four-argument form, which passes everything to the
 * WTOleDbDataProvider constructor.
 */
using Microsoft.Win32;
using System.Data.Common;
using System.Data.OleDb;

namespace Datos.WTNT.Util
{
    public class WTADODataProvider : WTOleDbDataProvider
    {
        public virtual WTADOConnectionWrapper ADOConnWrapper { 
            get => _ADOConnWrapper;
            set
            {
                // Assigning a new wrapper copies no earlier settings into it; only property sets
                // made afterwards reach it.
                _ADOConnWrapper = value;
            } 
        }

        /// <summary>
        /// C# runs this initializer before the base constructor. The base constructor assigns
        /// SysDBPath, UserId and Password, which dispatch to the overrides below, so they need a
        /// non-null wrapper.
        /// </summary>
        private WTADOConnectionWrapper _ADOConnWrapper= new MSJetADOConnectionWrapper("", "");

        public override string Datasource
        {
            get => base.Datasource;
            set
            {
                ADOConnWrapper.Datasource = value;
                base.Datasource = value;

            }
        }

        public override string SysDBPath
        {
            get => base.SysDBPath;
            set
            {
                if(ADOConnWrapper is MSJetADOConnectionWrapper msjet)
                    msjet.SystemDB = value;

                base.SysDBPath = value;
            }
        }

        public override string UserId
        {
            get => base.UserId;
            set
            {
                ADOConnWrapper.UserId = value;
                base.UserId = value;
            }
        }

        public override string Password
        {
            get => base.Password;
            set
            {
                ADOConnWrapper.Password = value;
                base.Password = value;
            }
        }

        /// <summary>
        /// The system database is system.mdw beside serverPath.
        /// </summary>
        public WTADODataProvider(string serverPath) : this(serverPath, null) { }
        public WTADODataProvider(string serverPath, string sysDBPath) : this(serverPath, sysDBPath, "", "") { }
        public WTADODataProvider(string serverPath, string sysDBPath, string wtUser) : this(serverPath, sysDBPath, wtUser, "") { }

        public WTADODataProvider(string serverPath, string sysDBPath, string wtUser, string password) : base(serverPath, sysDBPath, wtUser, password)
        {
        }

        public WTADODataProvider(WTOleDbDataProvider wtdp) : this(wtdp.ServerPath, wtdp.SysDBPath, wtdp.WTUser, wtdp.Password)
        {
        }

    }
}
