/*
 * Exposes language lookups to COM callers: Initialize opens a provider for a database file and
 * loads the texts for an application, and GetEntry flattens an entry into a string array.
 */
using System.Runtime.InteropServices;
using System.IO;

namespace Datos.WTNT.Util.COMInterop {

	[ClassInterface(ClassInterfaceType.None)]
	[Guid("4CAAB9E7-8140-4a87-B837-AE7155F92F91")]
	[ComVisible(false)]
	public class WTLanguageDotNet : WTLanguage, IComInteropWTLanguage {
		public bool Initialize(string dbpath, string user, string appName) {
			try {
				// The workgroup file system.mdw is expected in the database's own folder.
				WTDataProvider wtdp = new WTDataProvider(dbpath, Path.GetDirectoryName(dbpath) + System.IO.Path.DirectorySeparatorChar + @"system.mdw");
				if (!wtdp.IsConnectionActive()) wtdp.OpenConnection(user);
				Initialize(wtdp, appName);
			} catch {
				return false;
			}
			return true;
		}

		public string GetMsg(int msgNo) {
			return base.GetMsg(msgNo);
		}


		#region IComInteropWTLanguage Members

		string[] IComInteropWTLanguage.GetEntry(string application, string obj, string name) {
			WTLanguageEntry entry = GetEntry(application, obj, name);
			// Order is caption, tooltip, then help context id as text.
			string[] result = new string[3];
			result[0] = entry.Caption;
			result[1] = entry.ToolTip;
			result[2] = entry.HelpContextId.ToString();
			return result;
		}

		#endregion
	}
}
