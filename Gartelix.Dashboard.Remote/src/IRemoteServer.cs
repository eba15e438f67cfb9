/*
 * Remote operations on external drives, each selecting its drive by a disk ID string: listing
 * drives, LED and capacity LED control, power state, drive tests and device selection. Observers
 * that implement IEventsSubscriber can be added and removed to receive notifications.
 */
using System.Collections.Generic;
using Gartelix.Dashboard.Remote.Domain_Model;
using Gartelix.Common;

namespace Gartelix.Dashboard.Remote
{
    public interface IRemoteServer
    {
        List<DiskInfo> GetAllExternalDrives();
        bool SetLedState(bool ledOn, string diskID);
        bool SetCapacityLedState(bool ledOn, string diskID, int percentage);
        bool TestDrive(string diskID);
        /// <summary>
        /// The LED state comes back through the ref argument, and the bool return value is a
        /// separate result.
        /// </summary>
        bool GetLedState(ref bool ledOn, string diskID);
        bool GetCapacityLedState(ref bool ledOn, string diskID);
        bool SetPowerState(DiskPowerState state, string diskID);
        DiskPowerState GetPowerState(string diskID);
        DiskPowerState GetPowerStateDefault(string diskID);

        bool SetSelectedDevice(string diskID);

        // Event notifications
        void AddEventsObserver(IEventsSubscriber observer);
        void RemoveEventsObserver(IEventsSubscriber observer);
    }
}
