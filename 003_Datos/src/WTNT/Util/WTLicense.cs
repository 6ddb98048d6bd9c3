/*
 * Works out the license level of two products, WT and NC, from hardware protection and keeps
 * WTLicenseMode and NCLicenseMode current. CheckAppPermissions runs under a static lock, usually
 * from BackgroundLicenseCheck. It releases and re-queries the hardware protection, times the WT
 * query, checks the driver version once and may reset MasterOwnerNr. It then stores the hardware
 * serial number and raises SentinelHardwareChecked. Setting a mode invalidates or rewrites that
 * product's registry hash and raises its changed event. SetHWProtRights and SetHWProtSWLic change
 * input flags and ask LicenseChecker for an immediate recheck.
 */
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
namespace Datos.WTNT.Util
{
    public class WTLicense
    {
        /// <summary>
        /// In seconds; compared with the whole seconds taken by the WT hardware query.
        /// </summary>
        private const int SentinelCheckSlowThreshold = 30;
        private static WTLicense Instance;
        /// <summary>
        /// The rights flags start false, so both modes stay Compact until SetHWProtRights enables
        /// them.
        /// </summary>
        private static bool WTHWProtRight = false;
        private static bool NCHWProtRight = false;
        /// <summary>
        /// The software-license flags start true; a WT query needs both the WT right and this flag.
        /// </summary>
        private static bool WTHWProtSWLic = true;
        private static bool NCHWProtSWLic = true;
        /// <summary>
        /// Filled on the first read of CWList and kept for the rest of the process.
        /// </summary>
        private static List<string> _CWList = null;
        private AppUserSettings AppUserSettings = AppUserSettings.GetInstance();
        /// <summary>
        /// Must be assigned before SetHWProtRights or SetHWProtSWLic changes a flag, because both
        /// call ToggleRefresh on it.
        /// </summary>
        public static BackgroundLicenseCheck LicenseChecker;

        #region Static Methods

        public static void SetHWProtRights(bool WT, bool NC)
        {
            // Only an actual change requests a recheck; repeated calls with the same values do
            // nothing.
            if (WTHWProtRight != WT || NCHWProtRight != NC)
            {
                WTHWProtRight = WT;
                NCHWProtRight = NC;
                LicenseChecker.ToggleRefresh();
            }
        }

        public static void SetHWProtSWLic(bool WT, bool NC)
        {
            if (WTHWProtSWLic != WT || NCHWProtSWLic != NC)
            {
                WTHWProtSWLic = WT;
                NCHWProtSWLic = NC;
                LicenseChecker.ToggleRefresh();
            }
        }

        public static WTKeyLicense BestLicense
        {
            get
            {
                // Picks whichever of the two modes has the larger underlying integer value.
                return (WTKeyLicense)Math.Max((int)WTLicenseMode, (int)NCLicenseMode);
            }
        }

        public static WTLicense GetInstance()
        {
            if (Instance == null)
            {
                Instance = new WTLicense();
            }
            return Instance;
        }
        #endregion

        private bool IsDATOSIdentCode
        {
            get
            {
                // Compares the upper-cased MasterIdent with entry 0 of the generated list.
                return AppUserSettings.MasterIdent.ToUpper() == CWList[0];
            }
        }



        private static List<string> CWList {
            get {
                if (_CWList == null)
                {
                    // Generated once; later reads return the same list.
                    _CWList = GenCWList();
                }
                return _CWList;
            }
        }

        /// <summary>
        /// Builds 100 strings by flipping every bit of each byte array and reading the result as
        /// ASCII. Entry 0 has six bytes and every other entry has five, so CWList can be indexed
        /// from 0 to 99.
        /// </summary>
        private static List<string> GenCWList()
        {
            byte[][] bytearray = new byte[100][];
            bytearray[0] = new byte[] { 199, 207, 203,
                    200, 188, 183 };
            bytearray[1] = new byte[] { 201, 201, 203, 199, 200 };
            bytearray[2] = new byte[] { 202, 204, 200, 204, 205 };
            bytearray[3] = new byte[] { 201, 207, 198, 205, 204 };
            bytearray[4] = new byte[] { 200, 205, 203, 199, 206 };
            bytearray[5] = new byte[] { 199, 206, 198, 203, 200 };
            bytearray[6] = new byte[] { 203, 205, 198, 202, 205 };
            bytearray[7] = new byte[] { 199, 205, 207, 199, 201 };
            bytearray[8] = new byte[] { 204, 202, 206, 205, 206 };
            bytearray[9] = new byte[] { 198, 203, 207, 200, 203 };
            bytearray[10] = new byte[] { 203, 203, 198, 206, 202 };
            bytearray[11] = new byte[] { 200, 204, 201, 201, 199 };
            bytearray[12] = new byte[] { 198, 207, 203, 202, 201 };
            bytearray[13] = new byte[] { 203, 207, 204, 205, 199 };
            bytearray[14] = new byte[] { 200, 206, 199, 200, 199 };
            bytearray[15] = new byte[] { 202, 199, 206, 207, 205 };
            bytearray[16] = new byte[] { 202, 204, 201, 200, 198 };
            bytearray[17] = new byte[] { 201, 204, 202, 199, 206 };
            bytearray[18] = new byte[] { 206, 202, 199, 202, 205 };
            bytearray[19] = new byte[] { 205, 200, 203, 199, 203 };
            bytearray[20] = new byte[] { 203, 203, 206, 205, 198 };
            bytearray[21] = new byte[] { 202, 199, 198, 203, 205 };
            bytearray[22] = new byte[] { 201, 205, 206, 204, 202 };
            bytearray[23] = new byte[] { 199, 203, 207, 204, 201 };
            bytearray[24] = new byte[] { 204, 207, 200, 201, 202 };
            bytearray[25] = new byte[] { 206, 205, 201, 201, 206 };
            bytearray[26] = new byte[] { 204, 205, 201, 207, 204 };
            bytearray[27] = new byte[] { 200, 207, 205, 201, 204 };
            bytearray[28] = new byte[] { 203, 206, 201, 198, 203 };
            bytearray[29] = new byte[] { 198, 204, 202, 204, 201 };
            bytearray[30] = new byte[] { 206, 206, 203, 199, 206 };
            bytearray[31] = new byte[] { 204, 206, 201, 206, 205 };
            bytearray[32] = new byte[] { 204, 201, 205, 207, 199 };
            bytearray[33] = new byte[] { 203, 201, 199, 205, 202 };
            bytearray[34] = new byte[] { 198, 204, 201, 205, 198 };
            bytearray[35] = new byte[] { 200, 206, 201, 205, 207 };
            bytearray[36] = new byte[] { 201, 198, 204, 207, 199 };
            bytearray[37] = new byte[] { 202, 207, 201, 203, 206 };
            bytearray[38] = new byte[] { 201, 202, 204, 205, 198 };
            bytearray[39] = new byte[] { 203, 198, 202, 199, 204 };
            bytearray[40] = new byte[] { 205, 199, 200, 203, 204 };
            bytearray[41] = new byte[] { 201, 203, 199, 201, 199 };
            bytearray[42] = new byte[] { 198, 200, 202, 202, 206 };
            bytearray[43] = new byte[] { 205, 207, 200, 207, 206 };
            bytearray[44] = new byte[] { 205, 203, 202, 204, 202 };
            bytearray[45] = new byte[] { 206, 205, 202, 201, 202 };
            bytearray[46] = new byte[] { 205, 206, 200, 202, 205 };
            bytearray[47] = new byte[] { 201, 199, 200, 204, 200 };
            bytearray[48] = new byte[] { 199, 206, 207, 206, 205 };
            bytearray[49] = new byte[] { 200, 204, 199, 201, 201 };
            bytearray[50] = new byte[] { 201, 199, 206, 203, 205 };
            bytearray[51] = new byte[] { 205, 203, 202, 202, 201 };
            bytearray[52] = new byte[] { 199, 205, 200, 207, 207 };
            bytearray[53] = new byte[] { 205, 199, 205, 204, 202 };
            bytearray[54] = new byte[] { 198, 201, 206, 207, 199 };
            bytearray[55] = new byte[] { 206, 202, 198, 205, 201 };
            bytearray[56] = new byte[] { 206, 202, 202, 204, 200 };
            bytearray[57] = new byte[] { 199, 206, 204, 199, 200 };
            bytearray[58] = new byte[] { 203, 203, 206, 201, 203 };
            bytearray[59] = new byte[] { 202, 206, 200, 205, 205 };
            bytearray[60] = new byte[] { 205, 207, 200, 202, 199 };
            bytearray[61] = new byte[] { 205, 207, 204, 198, 205 };
            bytearray[62] = new byte[] { 205, 202, 201, 204, 198 };
            bytearray[63] = new byte[] { 206, 203, 204, 204, 207 };
            bytearray[64] = new byte[] { 200, 203, 204, 204, 204 };
            bytearray[65] = new byte[] { 202, 200, 198, 200, 205 };
            bytearray[66] = new byte[] { 201, 207, 203, 198, 207 };
            bytearray[67] = new byte[] { 205, 198, 202, 207, 201 };
            bytearray[68] = new byte[] { 202, 205, 206, 205, 207 };
            bytearray[69] = new byte[] { 200, 200, 206, 200, 206 };
            bytearray[70] = new byte[] { 203, 202, 198, 207, 204 };
            bytearray[71] = new byte[] { 198, 206, 205, 200, 199 };
            bytearray[72] = new byte[] { 200, 200, 206, 203, 207 };
            bytearray[73] = new byte[] { 206, 200, 198, 200, 207 };
            bytearray[74] = new byte[] { 201, 200, 206, 206, 206 };
            bytearray[75] = new byte[] { 203, 199, 199, 207, 205 };
            bytearray[76] = new byte[] { 203, 201, 206, 200, 199 };
            bytearray[77] = new byte[] { 204, 203, 200, 200, 201 };
            bytearray[78] = new byte[] { 198, 199, 201, 199, 204 };
            bytearray[79] = new byte[] { 199, 205, 205, 204, 205 };
            bytearray[80] = new byte[] { 200, 205, 201, 203, 198 };
            bytearray[81] = new byte[] { 203, 200, 202, 199, 204 };
            bytearray[82] = new byte[] { 200, 201, 206, 207, 204 };
            bytearray[83] = new byte[] { 204, 203, 198, 203, 202 };
            bytearray[84] = new byte[] { 203, 205, 207, 198, 205 };
            bytearray[85] = new byte[] { 203, 198, 207, 206, 206 };
            bytearray[86] = new byte[] { 198, 202, 207, 203, 200 };
            bytearray[87] = new byte[] { 205, 207, 198, 204, 198 };
            bytearray[88] = new byte[] { 201, 199, 206, 204, 202 };
            bytearray[89] = new byte[] { 203, 206, 204, 207, 203 };
            bytearray[90] = new byte[] { 206, 198, 204, 198, 199 };
            bytearray[91] = new byte[] { 205, 201, 201, 199, 201 };
            bytearray[92] = new byte[] { 206, 201, 198, 198, 206 };
            bytearray[93] = new byte[] { 203, 199, 198, 203, 199 };
            bytearray[94] = new byte[] { 198, 201, 204, 204, 203 };
            bytearray[95] = new byte[] { 202, 199, 200, 199, 205 };
            bytearray[96] = new byte[] { 202, 203, 203, 198, 204 };
            bytearray[97] = new byte[] { 198, 200, 202, 201, 200 };
            bytearray[98] = new byte[] { 205, 198, 201, 207, 206 };
            bytearray[99] = new byte[] { 203, 203, 206, 207, 198 };

            List<string> ListOfStrings = new List<string>(100);
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            for (int i = 0; i < 100; i++)
            {
                for (int j = 0; j < bytearray[i].Length; j++)
                {
                    // XOR with 0xFF inverts all eight bits in place; the arrays are local, so each
                    // call starts from the same input.
                    bytearray[i][j] ^= 0xFF;
                }
                ListOfStrings.Add(asciiEncoding.GetString(bytearray[i]));
            }
            return ListOfStrings;

        }

        public static string LicenseServer()
        {
            // Reads from HKEY_LOCAL_MACHINE; a missing key gives null, which becomes "", and a
            // missing value gives the "" default.
            return (Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\DATOS\\", "LicenseServer", "") ?? "").ToString();
        }

        public static bool IsLicenseServer()
        {
            // Any non-empty LicenseServer value counts as a license server.
            return !string.IsNullOrEmpty(LicenseServer());
        }

        public delegate void SentinelCheckTooSlowEventHandler();

        private static SentinelCheckTooSlowEventHandler SentinelCheckTooSlowEvent;

        /// <summary>
        /// Measures only the WT hardware query in each CheckAppPermissions call.
        /// </summary>
        private Stopwatch SentinelCheckAppTimer;
        private static bool SentinelCheckIsTooSlow = false;
        public static event SentinelCheckTooSlowEventHandler SentinelCheckTooSlow
        {
            // Lock-free add: combine with the current delegate and publish with CompareExchange,
            // retrying if another thread replaced the field in between. The remove accessor and
            // the other events below use the same pattern.
            add
            {
                SentinelCheckTooSlowEventHandler handler = SentinelCheckTooSlowEvent;
                SentinelCheckTooSlowEventHandler xHandler = default(SentinelCheckTooSlowEventHandler);
                do
                {
                    xHandler = handler;
                    SentinelCheckTooSlowEventHandler tmpHandler = (SentinelCheckTooSlowEventHandler)System.Delegate.Combine(xHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref SentinelCheckTooSlowEvent, tmpHandler, xHandler);
                } while ((object)handler != xHandler);
            }
            remove
            {
                SentinelCheckTooSlowEventHandler handler = SentinelCheckTooSlowEvent;
                SentinelCheckTooSlowEventHandler xHandler;
                do
                {
                    xHandler = handler;
                    SentinelCheckTooSlowEventHandler tmpHandler = (SentinelCheckTooSlowEventHandler)System.Delegate.Remove(xHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref SentinelCheckTooSlowEvent, tmpHandler, xHandler);
                } while ((object)handler != xHandler);
            }
        }

        private static void NotifySentinelCheckSlow()
        {
            // Raised when the WT query took more than 30 seconds while a license server is
            // configured.
            if (SentinelCheckTooSlowEvent != null)
            {
                SentinelCheckTooSlowEvent();
            }
        }

        public delegate void SentinelDriverTooOldEventHandler();

        private static SentinelDriverTooOldEventHandler SentinelDriverTooOldEvent;


        /// <summary>
        /// Raised by CheckDriverVersion when a driver with a non-zero revision is older than 7.5.
        /// </summary>
        public static event SentinelDriverTooOldEventHandler SentinelDriverTooOld
        {
            add
            {
                SentinelDriverTooOldEventHandler handler = SentinelDriverTooOldEvent;
                SentinelDriverTooOldEventHandler xHandler = default(SentinelDriverTooOldEventHandler);
                do
                {
                    xHandler = handler;
                    SentinelDriverTooOldEventHandler tmpHandler = (SentinelDriverTooOldEventHandler)System.Delegate.Combine(xHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref SentinelDriverTooOldEvent, tmpHandler, xHandler);
                } while ((object)handler != xHandler);
            }
            remove
            {
                SentinelDriverTooOldEventHandler handler = SentinelDriverTooOldEvent;
                SentinelDriverTooOldEventHandler xHandler;
                do
                {
                    xHandler = handler;
                    SentinelDriverTooOldEventHandler tmpHandler = (SentinelDriverTooOldEventHandler)System.Delegate.Remove(xHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref SentinelDriverTooOldEvent, tmpHandler, xHandler);
                } while ((object)handler != xHandler);
            }
        }


        private static void NotifySentinelCheckTooOld()
        {
            if (SentinelDriverTooOldEvent != null)
            {
                SentinelDriverTooOldEvent();
            }
        }

        public delegate void SentinelHardwareCheckedEventHandler();

        private static SentinelHardwareCheckedEventHandler SentinelHardwareCheckedEvent;

        /// <summary>
        /// Raised at the end of every CheckAppPermissions call, after the serial number has been
        /// stored.
        /// </summary>
        public static event SentinelHardwareCheckedEventHandler SentinelHardwareChecked
        {
            add
            {
                SentinelHardwareCheckedEventHandler handler = SentinelHardwareCheckedEvent;
                SentinelHardwareCheckedEventHandler xHandler = default(SentinelHardwareCheckedEventHandler);
                do
                {
                    xHandler = handler;
                    SentinelHardwareCheckedEventHandler tmpHandler = (SentinelHardwareCheckedEventHandler)System.Delegate.Combine(xHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref SentinelHardwareCheckedEvent, tmpHandler, xHandler);
                } while ((object)handler != xHandler);
            }
            remove
            {
                SentinelHardwareCheckedEventHandler handler = SentinelHardwareCheckedEvent;
                SentinelHardwareCheckedEventHandler xHandler;
                do
                {
                    xHandler = handler;
                    SentinelHardwareCheckedEventHandler tmpHandler = (SentinelHardwareCheckedEventHandler)System.Delegate.Remove(xHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref SentinelHardwareCheckedEvent, tmpHandler, xHandler);
                } while ((object)handler != xHandler);
            }
        }
        private static void NotifySentinelHardwareChecked()
        {
            if (SentinelHardwareCheckedEvent != null)
            {
                SentinelHardwareCheckedEvent();
            }
        }


        /// <summary>
        /// Serializes CheckAppPermissions between timer callbacks and any other callers.
        /// </summary>
        private static object lockObj = new object();
        /// <summary>
        /// Static, so the driver version is checked at most once per process.
        /// </summary>
        private static bool DriverVersionWasChecked = false;
        public void CheckAppPermissions()
        {
            lock (lockObj)
            {
                // Both products' hardware licenses are released before re-querying, so each call
                // starts from a fresh query.
                WTHardwareProtection.GetInstance().ReleaseLicense();
                NCHardwareProtection.GetInstance().ReleaseLicense();

                SentinelCheckAppTimer = new Stopwatch();
                SentinelCheckAppTimer.Start();
                // Queries WT hardware only when both the right and the software-license flag are
                // set; otherwise it is Compact. The setter raises WTLicenseChanged if the mode
                // changes.
                WTLicenseMode = (WTHWProtRight && WTHWProtSWLic
                    ? WTHardwareProtection.GetInstance().GetLicense()
                    : WTKeyLicense.Compact);
                SentinelCheckAppTimer.Stop();
                // Whole seconds: 31.2 s gives 31 > 30 and counts as slow, 30.9 s gives 30 and does
                // not. Without a license server the check is never slow.
                SentinelCheckIsTooSlow = (IsLicenseServer() && (SentinelCheckAppTimer.ElapsedMilliseconds / 1000) > SentinelCheckSlowThreshold);

                if (SentinelCheckIsTooSlow)
                {
                    NotifySentinelCheckSlow();
                }
                // While the query is slow the driver check is postponed; it runs on a later call
                // that is fast enough.
                if (!DriverVersionWasChecked && !SentinelCheckIsTooSlow)
                {
                    CheckDriverVersion();
                }

                // MasterOwnerNr is reset to 0 when WT is not Professional. It is also reset when
                // it is non-zero, MasterIdent is not entry 0, and the entry at that owner number
                // differs from the upper-cased MasterIdent. The index must lie in 0–99, the range
                // of the list.
                if (WTLicenseMode != WTKeyLicense.Professional || (AppUserSettings.MasterOwnerNr != 0 && !IsDATOSIdentCode && CWList[AppUserSettings.MasterOwnerNr] != AppUserSettings.MasterIdent.ToUpper()))
                {
                    AppUserSettings.MasterOwnerNr = 0;
                }


                if (NCHWProtRight)
                {
                    // In module mode NC copies the WT mode just found. Otherwise NC hardware is
                    // queried only if the NC software-license flag is set, and the result is
                    // Compact if it is not.
                    NCLicenseMode = (NCHardwareProtection.ModuleMode
                        ? WTLicenseMode
                        : (NCHWProtSWLic
                            ? NCHardwareProtection.GetInstance().GetLicense()
                            : WTKeyLicense.Compact));
                }
                else
                {
                    // Without the NC right, NC is Compact whatever the hardware reports.
                    NCLicenseMode = WTKeyLicense.Compact;
                }

                string SerialNo;

                // Stored before SentinelHardwareChecked is raised, so its handlers can read the
                // new serial number.
                HardwareProtection.GetSerialNo(out SerialNo);
                TempSettings.GetInstance().SentinelSerial = SerialNo;
                NotifySentinelHardwareChecked();
            }
        }

        private void CheckDriverVersion()
        {
            System.Version version;
            HardwareProtection.SentinelDriverVersion(out version);
            if (version.Revision > 0)
            {
                if (version.Major < 7 || (version.Major == 7 && version.Minor < 5))
                {
                    NotifySentinelCheckTooOld();
                }
            }
            // Set even when the comparison was skipped, so no later call checks again.
            DriverVersionWasChecked = true;
        }

        /// <summary>
        /// Backing field; starts as Compact, so no event fires until a check yields another mode.
        /// </summary>
        private static WTKeyLicense _WTLicenseMode = WTKeyLicense.Compact;
        public delegate void WTLicenseChangedEventHandler(WTKeyLicense newLicenseStatus);


        /// <summary>
        /// Occurs when the returned LicenseStatus is changed by a refresh using CheckAppPermissions
        /// </summary>
        public static event WTLicenseChangedEventHandler WTLicenseChanged
        {
            add
            {
                WTLicenseChangedEventHandler handler = WTLicenseChangedEvent;
                WTLicenseChangedEventHandler xHandler = default(WTLicenseChangedEventHandler);
                do
                {
                    xHandler = handler;
                    WTLicenseChangedEventHandler tmpHandler = (WTLicenseChangedEventHandler)System.Delegate.Combine(xHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref WTLicenseChangedEvent, tmpHandler, xHandler);
                } while ((object)handler != xHandler);
            }
            remove
            {
                WTLicenseChangedEventHandler handler = WTLicenseChangedEvent;
                WTLicenseChangedEventHandler xHandler;
                do
                {
                    xHandler = handler;
                    WTLicenseChangedEventHandler tmpHandler = (WTLicenseChangedEventHandler)System.Delegate.Remove(xHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref WTLicenseChangedEvent, tmpHandler, xHandler);
                } while ((object)handler != xHandler);
            }
        }

        private static WTLicenseChangedEventHandler WTLicenseChangedEvent;


        /// <summary>
        /// Handlers run on the thread that set the mode, usually the timer thread through
        /// CheckAppPermissions.
        /// </summary>
        private static void NotifyWTLicenseChanged(WTKeyLicense newLicenseStatus)
        {
            if (WTLicenseChangedEvent != null)
            {
                WTLicenseChangedEvent(newLicenseStatus);
            }
        }

        public delegate void NCLicenseChangedEventHandler(WTKeyLicense newLicenseStatus);

        private static NCLicenseChangedEventHandler NCLicenseChangedEvent;


        public static event NCLicenseChangedEventHandler NCLicenseChanged
        {
            add
            {
                NCLicenseChangedEventHandler handler = NCLicenseChangedEvent;
                NCLicenseChangedEventHandler xHandler = default(NCLicenseChangedEventHandler);
                do
                {
                    xHandler = handler;
                    NCLicenseChangedEventHandler tmpHandler = (NCLicenseChangedEventHandler)System.Delegate.Combine(xHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref NCLicenseChangedEvent, tmpHandler, xHandler);
                } while ((object)handler != xHandler);
            }
            remove
            {
                NCLicenseChangedEventHandler handler = NCLicenseChangedEvent;
                NCLicenseChangedEventHandler xHandler;
                do
                {
                    xHandler = handler;
                    NCLicenseChangedEventHandler tmpHandler = (NCLicenseChangedEventHandler)System.Delegate.Remove(xHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref NCLicenseChangedEvent, tmpHandler, xHandler);
                } while ((object)handler != xHandler);
            }
        }


        private static void NotifyNCLicenseChanged(WTKeyLicense newLicenseStatus)
        {
            if (NCLicenseChangedEvent != null)
            {
                NCLicenseChangedEvent(newLicenseStatus);
            }
        }

        /// <summary>
        /// Only assembly-internal code can set the mode, and only a change to a new value has side
        /// effects.
        /// </summary>
        public static WTKeyLicense WTLicenseMode
        {
            get
            {
                return _WTLicenseMode;
            }
            internal set
            {
                if (_WTLicenseMode != value)
                {
                    _WTLicenseMode = value;
                    // Leaving Professional invalidates the WT registry hash and entering it
                    // rewrites the hash; listeners are notified only after the hash is updated.
                    if (value != WTKeyLicense.Professional)
                    {
                        WTRegistryProtection.GetInstance().Invalidate();
                    }
                    else
                    {
                        WTRegistryProtection.GetInstance().WriteHash();
                    }

                    NotifyWTLicenseChanged(value);
                }
            }
        }

        /// <summary>
        /// Backing field for the NC mode; it starts as Compact, like the WT mode.
        /// </summary>
        private static WTKeyLicense _NCLicenseMode = WTKeyLicense.Compact;
        public static WTKeyLicense NCLicenseMode
        {
            get
            {
                return _NCLicenseMode;
            }
            internal set
            {
                if (_NCLicenseMode != value)
                {
                    _NCLicenseMode = value;
                    // Same rule as WTLicenseMode, applied to the NC registry protection and the
                    // NCLicenseChanged event.
                    if (value != WTKeyLicense.Professional)
                    {
                        NCRegistryProtection.GetInstance().Invalidate();
                    }
                    else
                    {
                        NCRegistryProtection.GetInstance().WriteHash();
                    }

                    NotifyNCLicenseChanged(value);
                }
            }
        }
    }
}
