/*
 * Callback contract for observers registered through IRemoteServer, one method per notification
 * kind, plus drive test progress.
 */
using Gartelix.Dashboard.Remote.Domain_Model;

namespace Gartelix.Dashboard.Remote
{
    public interface IEventsSubscriber
    {
        string SubscriberID
        {
            get;
        }

        void DeviceInserted(ExternalDriveEventArgs e);

        void DeviceRemoved(ExternalDriveEventArgs e);

        void ReportDriveTestProgress(int percent, int status);

        void PeriodicUpdate();
    }
}
