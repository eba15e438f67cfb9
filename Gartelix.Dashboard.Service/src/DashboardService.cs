/*
 * Hosts one RemoteServerImpl instance over .NET Remoting on a named IPC channel and keeps the
 * process running until a SIGTERM or SIGINT arrives. Main registers the channel first, then
 * publishes the object, blocks on the signals, and finally tears everything down in reverse order:
 * the object first, then the channel.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using Mono.Unix;
using Mono.Unix.Native;
using Gartelix.Dashboard.Remote;
using Tanagra.Utility;

namespace Gartelix.Dashboard.Service
{
    /// <summary>
    /// The dashboard service: publishes the drive server at ipc://GartelixDashRChannel/RemotableUri
    /// until it is told to stop (SIGTERM, or Ctrl+C).
    /// </summary>
    public static class DashboardService
    {
        #region Constants

        private const string CHANNEL_NAME = "GartelixDashRChannel";
        private const string OBJECT_URI = "RemotableUri";

        #endregion

        public static void Main()
        {
            DBG.AddListener("GartelixDashboardService.exe.log");
            DBG.INFO("DashboardService::Main() - Starting the dashboard service...");

            // The clients pass their observers (MarshalByRefObject) in, so the full filter level.
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
            IDictionary props = new Hashtable();
            // portName is the pipe name that clients connect to, so it must match the host part of
            // the URL they use.
            props["portName"] = CHANNEL_NAME;
            IpcChannel channel = new IpcChannel(props, new BinaryClientFormatterSinkProvider(), serverProvider);
            ChannelServices.RegisterChannel(channel, false);

            RemoteServerImpl server = new RemoteServerImpl();
            // Marshal publishes this one instance under the URI, so every client call reaches the
            // same server object rather than a new one for each call.
            RemotingServices.Marshal(server, OBJECT_URI);
            DBG.INFO("DashboardService::Main() - Serving at ipc://" + CHANNEL_NAME + "/" + OBJECT_URI);

            // WaitAny blocks the main thread; without it Main would return and the process would
            // end right after publishing.
            UnixSignal.WaitAny(new UnixSignal[] { new UnixSignal(Signum.SIGTERM), new UnixSignal(Signum.SIGINT) });

            // Disconnect stops the URI from reaching the server object; unregistering the channel
            // afterwards releases the IPC port name.
            RemotingServices.Disconnect(server);
            ChannelServices.UnregisterChannel(channel);
            DBG.INFO("DashboardService::Main() - Stopped.");
        }
    }
}
