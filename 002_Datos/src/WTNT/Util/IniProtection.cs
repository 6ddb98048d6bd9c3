/*
 * Each subclass fills in the IniProtection settings for one license: an INI file name, a key name
 * and a code, given through overridden properties. The database file path passed to each
 * constructor goes unchanged to the base class.
 */
using System.Management;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
	/// <summary>
	///  Base calss to protect one site license of RCTool
	/// </summary>
	[ComVisible(false)]
	public class RCToolIniProtection : IniProtection 
	{
		public RCToolIniProtection(string dbFilePath):base(dbFilePath) { }

        /// <summary>
        /// The RevisionTracking key is shared by the subclasses below, except Presetting, which
        /// replaces it. This class does not override IniFileName or Code.
        /// </summary>
        protected override string KeyName { 
            get {
                return "RevisionTracking";
            }
        }
	}

	/// <summary>
	/// RCTool site license
	/// </summary>
	[ComVisible(false)]
	public class WTRCToolIniProtection : RCToolIniProtection 
	{
        public WTRCToolIniProtection(string dbFilePath) : base(dbFilePath) { }

        protected override string IniFileName { get { return "WTCFG.INI"; } }

        protected override string Code { get { return "2591"; } }
	}


	/// <summary>
	/// Preset tool site license
	/// </summary>
	[ComVisible(false)]
	public class PresettingIniProtection : RCToolIniProtection
	{
        public PresettingIniProtection(string dbFilePath):base(dbFilePath) { }

        protected override string IniFileName { get { return "WTCFG.INI"; } }

        /// <summary>
        /// Replaces the RevisionTracking key from RCToolIniProtection, while still reading the same
        /// WTCFG.INI file as WTRCToolIniProtection.
        /// </summary>
        protected override string KeyName { 
            get{
                return "Presetting";
            }
        }

		protected override string Code { get { return "7408"; } }
	}

    [ComVisible(false)]
    public class WNCRCToolIniProtection : RCToolIniProtection
    {
        public WNCRCToolIniProtection(string dbFilePath) : base(dbFilePath) { }
        /// <summary>
        /// It keeps the RevisionTracking key but reads NCCFG.INI instead of WTCFG.INI.
        /// </summary>
        protected override string IniFileName { get { return "NCCFG.INI"; } }
        protected override string Code { get { return "3602"; } }
    }

    [ComVisible(false)]
    public class WTLogisticsIniProtection : IniProtection
    {
        public WTLogisticsIniProtection(string dbFilePath) : base(dbFilePath) { }
        protected override string IniFileName { get { return "WTCFG.INI"; } }
        protected override string KeyName { get { return "Logistics"; } }
        protected override string Code { get { return "2008"; } }
    }
}
