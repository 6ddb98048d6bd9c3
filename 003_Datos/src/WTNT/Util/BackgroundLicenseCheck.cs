/*
 * Re-evaluates the license in the background on a thread-pool timer. InitAndStart starts a timer
 * that fires every 10 ms. A tick does real work only when more than 60 seconds have passed, the
 * wall-clock minute has changed, or ToggleRefresh was called. It then rewrites the registry hash
 * of each product currently in Professional mode and calls WTLicense.CheckAppPermissions, which
 * may change those modes. Stop disposes the timer, so InitAndStart must have run first.
 */
using Datos.WTNT.Util;
using System;
using System.Diagnostics;
using System.Threading;

namespace Datos.WTNT.Util
{
    public class BackgroundLicenseCheck
    {
        /// <summary>
        /// Created in InitAndStart; it is null until then, so Stop requires InitAndStart to have
        /// been called.
        /// </summary>
        Timer timer;
        /// <summary>
        /// Minute of the hour (0–59) at which the last check ran; a tick compares it with the
        /// current minute.
        /// </summary>
        int hashDoneIn;
        Stopwatch stopWatch;
        /// <summary>
        /// Set from other threads through ToggleRefresh and cleared by the next tick that runs a
        /// check.
        /// </summary>
        bool refresh;

        public void ToggleRefresh()
        {
            // Makes the next tick run a full check even if neither the 60-second nor the minute
            // condition holds.
            refresh = true;
        }

        public BackgroundLicenseCheck()
        {
            // 255 can never equal DateTime.Now.Minute, so the first tick always runs a check.
            hashDoneIn = 255; //--> first time 
        }

        public void InitAndStart()
        {
            stopWatch = new Stopwatch();
            stopWatch.Start();
            // The state object "tick" is not read by CheckLicense; due time 0 fires immediately,
            // then every 10 ms.
            timer = new Timer(CheckLicense, "tick", 0, 10);
        }

        private void CheckLicense(Object stateInfo)
        {
            // Integer seconds: 61500 ms gives 61 > 60 and triggers, 60999 ms gives 60 and does
            // not. In practice the minute change usually triggers first.
            if (stopWatch.ElapsedMilliseconds / 1000 > 60 || DateTime.Now.Minute != hashDoneIn || refresh)
            {
                refresh = false;
                if (Datos.WTNT.Util.WTLicense.WTLicenseMode == WTKeyLicense.Professional)
                {
                    WTRegistryProtection.GetInstance().WriteHash();
                }
                if (Datos.WTNT.Util.WTLicense.NCLicenseMode == WTKeyLicense.Professional)
                {
                    NCRegistryProtection.GetInstance().WriteHash();
                }
                hashDoneIn = DateTime.Now.Minute;

                // Runs after the hash writes, so hashes reflect the modes from before this check;
                // changed modes rewrite or invalidate hashes themselves through the WTLicense
                // setters.
                WTLicense.GetInstance().CheckAppPermissions();
                // Restarts the 60-second window from the end of this check.
                stopWatch.Reset();
                stopWatch.Start();
            }
        }

        public void Stop()
        {
            timer.Dispose();
        }

    }
}
