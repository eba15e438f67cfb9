using System;
using System.Configuration;
using Tanagra.BMU.Service;
using Tanagra.DataClad;
using Tanagra.Utility;

namespace Tanagra.BMU
{
    /// <summary>
    /// The backup engine service, run inside the client: DoOnStart is the service's start. It
    /// publishes the engine controller at the "Gartelix Service Url" ("{user}" = the user name),
    /// on the IPC channel that the client registered for that URL's port; Dispose stops it.
    /// </summary>
    public class BMUService : IDisposable
    {
        #region Members

        private string mServiceName;
        private string mUrl;
        private EngineController mController;

        #endregion

        public BMUService(string serviceName)
        {
            mServiceName = serviceName;
        }

        /// <summary>
        /// Starts the engine with the saved plans and publishes its controller.
        /// </summary>
        public void DoOnStart()
        {
            string url = ConfigurationManager.AppSettings["Gartelix Service Url"];
            if (url == null)
            {
                throw new ConfigurationErrorsException("Missing required setting in app.config: 'Gartelix Service Url'");
            }
            mUrl = url.Replace("{user}", Environment.UserName);
            DBG.INFO("BMUService::DoOnStart() - " + mServiceName + " at " + mUrl);
            mController = new EngineController();
            ProxyEngineControllerFactory.Instance.Publish(mUrl, mController);
        }

        /// <summary>
        /// Stops the service: the controller is taken off the channel.
        /// </summary>
        public void Dispose()
        {
            if (mController != null)
            {
                DBG.INFO("BMUService::Dispose() - " + mServiceName);
                ProxyEngineControllerFactory.Instance.Withdraw(mUrl);
                mController = null;
            }
        }
    }
}
