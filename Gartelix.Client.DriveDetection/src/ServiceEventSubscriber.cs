/*
 * Callback object that the remote server calls when drives are inserted or removed. It writes
 * those events to the console in green or red and ignores progress and periodic updates. As a
 * MarshalByRefObject it stays in this process, and Attach hands the server a reference to it.
 */
using System;
using System.Runtime.Remoting;
using Gartelix.Dashboard.Remote;
using Gartelix.Dashboard.Remote.Domain_Model;

namespace Gartelix.Client.DriveDetection
{
    internal class ServiceEventSubscriber : MarshalByRefObject, IEventsSubscriber
    {
        private string mClientID = "";

        public ServiceEventSubscriber(string clientID)
        {
            mClientID = clientID;
        }

        /// <summary>
        /// A null lease means the remoting lifetime service never expires this object while the
        /// server still holds it.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        public void Attach(IRemoteServer eventPublisher)
        {
            eventPublisher.AddEventsObserver(this);
        }

        public string SubscriberID
        {
            get { return mClientID; }
        }

        public void DeviceInserted(ExternalDriveEventArgs e)
        {
            // The console color stays set after the line is written.
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("Device inserted. {0}", e.DeviceName);
        }

        public void DeviceRemoved(ExternalDriveEventArgs e)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("Device removed. {0}", e.DeviceName);
        }

        public void ReportDriveTestProgress(int bytesTested, int totalBytes)
        {
        }

        public void PeriodicUpdate()
        {
        }
    }
}
