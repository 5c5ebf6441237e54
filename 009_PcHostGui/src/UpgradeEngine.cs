/*
 * Runs the Upgrade function of an OLT or ONU template with a file and reports a time-based
 * progress estimate. The estimate uses the upgrade duration that Settings stores for the device's
 * product id. After a successful run, the measured duration is written back to Settings, so the
 * next estimate for that product uses it. Run returns null on success; otherwise it returns a
 * message, which is also kept in LastResult.
 */
using System;
using System.Threading;

using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates.ONU_Templates;
using PcHostGui.Localization;

namespace PcHostGui
{
    public class UpgradeEngine
    {
        FirstClassDeviceTemplate device;
        DateTime startTime;
        DateTime projectedFinishTime;
        string fileName;

        bool running = false;
        string lastResult = null;
        bool unstarted = true;

        public bool Running
        {
            get
            {
                return running;
            }
        }

        public bool Unstarted
        {
            get
            {
                return this.unstarted;
            }
        }

        public double Progress
        {
            get
            {
                DateTime dt = DateTime.Now;
                // The value is the elapsed share of the projected duration, clamped to between 0
                // and 1. For example, with 60000 ms projected and 15000 ms elapsed it returns
                // 0.25. When no run is active it returns 0.
                if (!running)
                    return 0;
                else if (dt > projectedFinishTime)
                    return 1;
                else if (dt < startTime)
                    return 0;
                else
                {
                    double threshold = (projectedFinishTime - startTime).TotalMilliseconds;
                    double distance = (dt - startTime).TotalMilliseconds;
                    return distance / threshold;
                }
            }
        }

        public string LastResult
        {
            get
            {
                return lastResult;
            }
        }

        public UpgradeEngine(OltTemplate olt, string fileName)
        {
            if (olt == null)
                throw new ArgumentNullException("olt");

            device = olt;
            this.fileName = fileName;
        }

        public UpgradeEngine(OnuTemplate onu, string fileName)
        {
            if (onu == null)
                throw new ArgumentNullException("onu");

            device = onu;
            this.fileName = fileName;
        }

        /// <summary>
        /// Method is safe to call on its own thread
        /// </summary>
        public string Run()
        {
            lastResult = RunInner();
            return lastResult;
        }

        public string RunInner()
        {
            // This check sits outside the try, so the "Already running" exception reaches the
            // caller instead of being turned into a result message.
            if (running)
                throw new ApplicationException("Already running");

            try
            {
                // Unstarted becomes false as soon as the first run begins, and it never turns true
                // again.
                unstarted = false;
                this.running = true;
                this.startTime = DateTime.Now;
                int upgradeMs = Settings.Current.GetUpgradeTime(GetProductId());
                this.projectedFinishTime = this.startTime.AddMilliseconds((double)upgradeMs);
                string result = DoUpgrade();
                // A null result counts as success. Only then is the actual duration stored as the
                // new estimate.
                if (result == null)
                {
                    int totalDurationMs = (int)(DateTime.Now - startTime).TotalMilliseconds;
                    Settings.Current.SetUpgradeTime(GetProductId(), totalDurationMs);
                }

                return result;
            }
            catch (ThreadAbortException)
            {
                // ResetAbort cancels the abort, so the thread goes on to return the localized
                // cancel message. The finally block then clears running.
                Thread.ResetAbort();
                return Loc.Str("strUpgMsgCancel");
            }
            catch (Exception e)
            {
                // Any other failure is reported through its message, as if it were a result.
                return e.Message;
            }
            finally
            {
                this.running = false;
            }
        }

        private UInt16 GetProductId()
        {
            if (device is OltTemplate)
                return ((OltTemplate)this.device).Info.ProductCode;
            else if (device is OnuTemplate)
                return ((OnuTemplate)device).Info.Info.ProductCode;
            else
                throw new ApplicationException("Device cannot be null");
        }

        private string DoUpgrade()
        {
            if (device is OltTemplate)
                return ((OltTemplate)device).Functions.Upgrade(fileName);
            else if (device is OnuTemplate)
                return ((OnuTemplate)device).Functions.Upgrade(fileName);
            else
                throw new ApplicationException("Device cannot be null");

        }
    }
}
