using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

namespace Datos.Tests.Licence
{
	/// <summary>
	/// The licence code on this machine, which has no dongle: the checks run and find no licence. The registry values
	/// a check writes (the WT/NC hashes, the dongle serial, the master owner) are put back afterwards.
	/// </summary>
	[Collection("WTAppPath")]
	public class LicenceTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "licence-" + Guid.NewGuid().ToString("N"));
		private readonly WTDataProvider formerDP = WTApplication.WTDP;
		private readonly string[][] touched;
		private readonly object[] before;

		public LicenceTests()
		{
			touched = new[] {
				new[] { WTConst.LanriNor_RegistryRoot, WTConst.WTLicenseMode_RegistryKey },
				new[] { WTConst.WinNC_RegistryRoot, WTConst.WTLicenseMode_RegistryKey },
				new[] { WTConst.WTTemp_RegistryRoot, "SentinelSerial" },
				new[] { string.Format(WTConst.WTUserSettings_RegistryRoot, TempSettings.GetInstance().UserName), "MasterOwnerNr" } };
			before = touched.Select(t => Registry.GetValue(t[0], t[1], null)).ToArray();
			foreach (var t in touched.Take(2))
				WTDataExchange.RemoveRegistryValue(t[0], t[1]);
			WTLicense.LicenseChecker = new BackgroundLicenseCheck();
		}

		public void Dispose()
		{
			WTLicense.SetHWProtRights(false, false);
			WTApplication.WTDP = formerDP;
			for (int i = 0; i < touched.Length; i++)
				if (before[i] == null) WTDataExchange.RemoveRegistryValue(touched[i][0], touched[i][1]);
				else Registry.SetValue(touched[i][0], touched[i][1], before[i]);
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}

		/// <summary>With the rights to ask the dongle, the check asks it, finds no key and stays Compact: no hash is written.</summary>
		[Fact]
		public void CheckAppPermissionsWithoutDongleEndsCompact()
		{
			int checks = 0;
			WTLicense.SentinelHardwareCheckedEventHandler counted = () => checks++;
			WTLicense.SentinelHardwareChecked += counted;
			WTLicense.SetHWProtRights(true, true);
			WTLicense.GetInstance().CheckAppPermissions();
			WTLicense.SentinelHardwareChecked -= counted;

			Assert.Equal(1, checks);
			Assert.Equal(WTKeyLicense.Compact, WTLicense.WTLicenseMode);
			Assert.Equal(WTKeyLicense.Compact, WTLicense.NCLicenseMode);
			Assert.Equal(0, AppUserSettings.GetInstance().MasterOwnerNr);
			Assert.Equal("", TempSettings.GetInstance().SentinelSerial);
			Assert.Null(Registry.GetValue(WTConst.LanriNor_RegistryRoot, WTConst.WTLicenseMode_RegistryKey, null));
			Assert.Null(Registry.GetValue(WTConst.WinNC_RegistryRoot, WTConst.WTLicenseMode_RegistryKey, null));
		}

		/// <summary>After the check the registry holds no valid hash: what JalroBex's start asks (modmain.cs:111) is not Professional, also with a value of another kind there.</summary>
		[Fact]
		public void RegistryLicenceIsNotProfessionalSoJalroBexRefuses()
		{
			WTLicense.GetInstance().CheckAppPermissions();
			Assert.NotEqual(WTKeyLicense.Professional, WTRegistryProtection.GetInstance().GetLicense());
			Registry.SetValue(WTConst.LanriNor_RegistryRoot, WTConst.WTLicenseMode_RegistryKey, Hashing.ComputeMD5ForString("another machine"));
			Assert.NotEqual(WTKeyLicense.Professional, WTRegistryProtection.GetInstance().GetLicense());
			Assert.NotEqual(WTKeyLicense.Professional, NCRegistryProtection.GetInstance().GetLicense());
		}

		/// <summary>A Licenses row under a module's name whose code is not that module's code does not make the module available.</summary>
		[Fact]
		public void ModuleWithInvalidCodeIsNotAvailable()
		{
			Directory.CreateDirectory(dir);
			string db = Path.Combine(dir, "LanriNor.mde");
			using (var c = new SqliteConnection("Data Source=" + db))
			{
				c.Open();
				new SqliteCommand(File.ReadAllText(Path.Combine(Root(), "..", "..", "db", "LanriNor.sql")) +
					"INSERT INTO Licenses (DisplayName, HLID, Lic) VALUES ('LanriNor 2012', '00000000', 'DA205-NOT-A-CODE');", c).ExecuteNonQuery();
			}
			File.WriteAllText(Path.Combine(dir, "system.mdw"), "");
			WTApplication.WTDP = WTDataProvider.GetInstance(db, Path.Combine(dir, "system.mdw"), "Admin", string.Empty);
			ModuleLicense.Refresh();

			Assert.Equal(1, ModuleLicense.GetAllAvailableDT().Rows.Count);
			Assert.False(ModuleLicense.IsAvailable(ModuleLicense.licType.LanriNor_2012));
			Assert.False(ModuleLicense.IsAvailable(ModuleLicense.licType.RCTool));
		}

		/// <summary>A pasted licence block with a code of no known module throws; with ignoreIllegals the code is taken without a module name.</summary>
		[Fact]
		public void LicenceBlockWithUnknownCodeThrows()
		{
			string nl = Environment.NewLine;
			Clipboard.SetText("Dear customer," + nl + ModuleLicense.PasteHeader + nl + "> " + ModuleLicense.PastePreTxt + "UNKNOWN1" + nl + ModuleLicense.PasteFooter + nl);
			Assert.Throws<WTIllegalLicenseException>(() => ModuleLicense.GetClipboardLicenses());
			Assert.Equal("", ModuleLicense.GetClipboardLicenses(true)["UNKNOWN1"]);
		}

		/// <summary>The background check checks on its first tick, then only again when asked (ToggleRefresh) or a minute is over.</summary>
		[Fact]
		public void BackgroundCheckRechecksOnToggleRefresh()
		{
			if (DateTime.Now.Second > 50) Thread.Sleep((61 - DateTime.Now.Second) * 1000);
			int checks = 0;
			WTLicense.SentinelHardwareCheckedEventHandler counted = () => Interlocked.Increment(ref checks);
			WTLicense.SentinelHardwareChecked += counted;
			var background = WTLicense.LicenseChecker;
			background.InitAndStart();
			try
			{
				Assert.True(SpinWait.SpinUntil(() => checks == 1, 5000));
				Thread.Sleep(300);
				Assert.Equal(1, checks);
				background.ToggleRefresh();
				Assert.True(SpinWait.SpinUntil(() => checks == 2, 5000));
				Thread.Sleep(300);
				Assert.Equal(2, checks);
				Assert.Equal(WTKeyLicense.Compact, WTLicense.WTLicenseMode);
			}
			finally
			{
				background.Stop();
				WTLicense.SentinelHardwareChecked -= counted;
			}
		}

		private static string Root([CallerFilePath] string file = null) => Path.GetDirectoryName(file);
	}
}
