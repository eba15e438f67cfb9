/*
 * Wraps a ServiceController for one named Windows service: it checks that the service is
 * installed, starts it where the process token allows, and waits until it reports Running. Both
 * waits read the StartupTimeout app setting in seconds and fall back to 60 when it is missing or
 * not an integer. The public and internal methods catch and log exceptions and report failure as
 * false. The private polling wait does not catch; its exceptions reach TryStartService's handler.
 */
using System;
using System.Configuration;
using System.ServiceProcess;
using System.Threading;
using Tanagra.Utility;

namespace Gartelix.Client.DriveDetection
{
    internal class ServiceManager
    {
        /// <summary>
        /// Stays null if construction throws. WaitForServiceStart() then returns false, and
        /// TryStartService ends in its catch and returns false.
        /// </summary>
        private ServiceController mController;
        private string mServiceName;

        public ServiceManager(string serviceName)
        {
            try
            {
                mServiceName = serviceName;
                mController = new ServiceController(mServiceName);
            }
            catch (Exception e)
            {
                DBG.ERROR("ServiceManager::ServiceManager() - " + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Enumerates every installed service and compares ServiceName with ==, so the match is
        /// exact and case-sensitive. A failure to enumerate is logged and counted as not installed.
        /// </summary>
        public bool IsServiceInstalled()
        {
            try
            {
                ServiceController[] controllers = ServiceController.GetServices();
                foreach (ServiceController controller in controllers)
                {
                    if (controller.ServiceName == mServiceName)
                    {
                        DBG.INFO("ServiceManager::IsServiceInstalled() - Service is installed.");
                        return true;
                    }
                }

                DBG.INFO("ServiceManager::IsServiceInstalled() - Service is NOT installed.");
                return false;
            }
            catch (Exception e)
            {
                DBG.ERROR("ServiceManager::IsServiceInstalled() - " + e.Message + e.StackTrace);
                DBG.ERROR("Most probably the service does not exit...");
                return false;
            }
        }

        public bool TryStartService()
        {
            int maxStartupTimeout = 60;
            if (!int.TryParse(ConfigurationManager.AppSettings["StartupTimeout"], out maxStartupTimeout)) maxStartupTimeout = 60;
            // Converts seconds to milliseconds: the default of 60 becomes 60000.
            int newServiceStartTimeout = maxStartupTimeout * 1000;

            try
            {
                mController.Refresh();
                // Returns true at once when the service is already Running.
                if (mController.Status != ServiceControllerStatus.Running)
                {
                    bool okToStart = true;

                    // The elevation type is consulted only when VistaTools.IsReallyVista() is
                    // true. A limited token skips Start, while the default and full tokens allow
                    // it; on other systems the service is always started.
                    bool reallyVista = VistaTools.IsReallyVista();

                    if (reallyVista)
                    {
                        VistaTools.TOKEN_ELEVATION_TYPE elevType = VistaTools.TOKEN_ELEVATION_TYPE.DEFAULT_TOKEN;
                        bool elevated = VistaTools.IsElevated();
                        elevType = VistaTools.GetElevationType();

                        if (elevType == VistaTools.TOKEN_ELEVATION_TYPE.DEFAULT_TOKEN)
                        {
                            okToStart = true;
                        }
                        else if (elevType == VistaTools.TOKEN_ELEVATION_TYPE.FULL_TOKEN)
                        {
                            okToStart = true;
                        }
                        else if (elevType == VistaTools.TOKEN_ELEVATION_TYPE.LIMITED_TOKEN)
                        {
                            okToStart = false;
                        }
                    }

                    if (okToStart)
                    {
                        mController.Refresh();
                        // Status is read again just before Start, so a service that is already
                        // running or starting is not started a second time; Start on such a
                        // service throws.
                        if (mController.Status != ServiceControllerStatus.Running && mController.Status != ServiceControllerStatus.StartPending)
                        {
                            DBG.INFO("ServiceManager::TryStartService() - Starting service...");
                            mController.Start();
                        }
                    }
                    else
                    {
                        DBG.INFO("ServiceManager::TryStartService() - On Vista/Seven but not elevated. Will bypass service start. It should have been started anyway at installtime. Or the user must start manually the service.");
                    }

                    // All three branches wait the same way, so the service gets the full timeout
                    // to come up whether or not Start was called.
                    if (!reallyVista) // NOT Vista Not Seven
                    {
                        WaitForServiceStart(200, newServiceStartTimeout);
                    }
                    else if (okToStart)
                    {
                        DBG.INFO("ServiceManager::TryStartService() - Running on Vista/Seven for the first time OR we are elevated.");
                        // ensure that the service is started
                        WaitForServiceStart(200, newServiceStartTimeout);
                    }
                    else
                    {
                        DBG.INFO("ServiceManager::TryStartService() - Running on Vista/Seven without trying to start the service. If is not started then wait until started automatically by system or until timeout.");
                        WaitForServiceStart(200, newServiceStartTimeout);
                    }

                    // The result depends only on this final status, not on whether the wait timed
                    // out.
                    mController.Refresh();
                    if (mController.Status == ServiceControllerStatus.Running)
                    {
                        DBG.INFO("ServiceManager::TryStartService() - Service is running.");
                    }
                    else
                    {
                        DBG.ERROR("ServiceManager::TryStartService() - Service is NOT running.");
                        return false;
                    }
                }
                else
                {
                    DBG.INFO("ServiceManager::TryStartService() - Service is already up and running.");
                }

                return true;
            }
            catch (Exception e)
            {
                DBG.ERROR("ServiceManager::TryStartService() - " + e.Message + e.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Polls every granularity milliseconds until Running, or until the summed sleep time
        /// reaches timeout; with 200 and 60000 that is at most 300 sleeps. It returns nothing, so
        /// callers must read the status again. Time spent in Refresh is not counted.
        /// </summary>
        private void WaitForServiceStart(int granularity, int timeout)
        {
            DBG.INFO("ServiceManager::WaitForServiceStart() - Waiting for the service to start...");

            bool serviceRunning = false;

            int totalMilisecs = 0;
            do
            {
                mController.Refresh();
                if (mController.Status != ServiceControllerStatus.Running)
                {
                    Thread.Sleep(granularity);
                    totalMilisecs += granularity;
                    DBG.INFO(string.Format("ServiceManager::WaitForServiceStart() - Waited {0} milisecs.", granularity));
                    if (totalMilisecs >= timeout)
                    {
                        DBG.INFO(string.Format("ServiceManager::WaitForServiceStart() - Timout of {0} milisecs has been reached. Abort waiting.", timeout));
                        break;
                    }
                }
                else
                {
                    serviceRunning = true;

                    break;
                }
            } while (!serviceRunning);
        }

        /// <summary>
        /// Only waits and never starts the service. Returns true once Running is reached within
        /// StartupTimeout seconds; for example, a setting of "30" gives a 30000 ms TimeSpan.
        /// </summary>
        internal bool WaitForServiceStart()
        {
            int serviceStartTimeout = 5000;
            try
            {
                if (mController != null)
                {
                    int maxStartupTimeout = 60;
                    if (!int.TryParse(ConfigurationManager.AppSettings["StartupTimeout"], out maxStartupTimeout)) maxStartupTimeout = 60;
                    serviceStartTimeout = maxStartupTimeout * 1000;

                    DBG.INFO("ServiceManager::bool WaitForServiceStart() - Waiting for service to start (WinVerWait)...");

                    mController.Refresh();

                    DBG.INFO("ServiceManager::bool WaitForServiceStart() - Start wait: " + DateTime.Now.ToLongTimeString());
                    // WaitForStatus throws System.ServiceProcess.TimeoutException when the time
                    // runs out, and the first catch below turns that into false.
                    mController.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 0, 0, serviceStartTimeout));
                    DBG.INFO("ServiceManager::bool WaitForServiceStart() - End wait: " + DateTime.Now.ToLongTimeString());

                    return true;
                }
                else
                {
                    DBG.INFO("ServiceManager::bool WaitForServiceStart() - NULL controller!");
                    return false;
                }
            }
            catch (System.ServiceProcess.TimeoutException e)
            {
                DBG.ERROR("ServiceManager::bool WaitForServiceStart() - Timeout expired - " + serviceStartTimeout + " ms!" + e.Message + e.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                DBG.ERROR("ServiceManager::bool WaitForServiceStart() -" + e.Message + e.StackTrace);
                return false;
            }
        }

    }
}
