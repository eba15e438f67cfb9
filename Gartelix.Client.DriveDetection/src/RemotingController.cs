/*
 * Creates and caches, in static fields, a single .NET remoting proxy to a server reached over an
 * IPC channel, and can later unregister that channel. GetRemote(uri) builds the channel and proxy
 * on its first successful call, then returns the cached proxy whatever uri is passed. GetRemote()
 * only returns the cache, which is null before that first success.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using Gartelix.Dashboard.Remote;
using Gartelix.Dashboard.Remote.Domain_Model;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Security.Principal;
using Tanagra.Utility;

namespace Gartelix.Client.DriveDetection
{
    public class RemotingController
    {
        static private IRemoteServer remote;
        static private IpcChannel chn;

        public RemotingController()
        {
        }

        static public IRemoteServer GetRemote(string uri)
        {
            if (remote == null)
            {
                try
                {
                    // On failure the cache stays null and the exception propagates, so the next
                    // call tries again.
                    remote = Remote(uri);
                    return remote;
                }
                catch (Exception e)
                {
                    remote = null;
                    throw e;
                }
            }
            else return remote;
        }

        static public IRemoteServer GetRemote()
        {
            return remote;
        }

        static public void CleanupRemote()
        {
            try
            {
                // If no channel was ever created, or it was already removed, the exception is
                // caught and only logged.
                chn.StopListening(null);
                ChannelServices.UnregisterChannel(chn);
            }
            catch
            {
                DBG.ERROR("RemotingController::CleanupRemote() - Channel probably already removed.");
            }
        }

        static private IRemoteServer Remote(string uri)
        {
            try
            {
                BinaryServerFormatterSinkProvider binaryProv = new BinaryServerFormatterSinkProvider();
                // The server-side sink handles calls coming into this process's channel, such as
                // callbacks to the subscriber. Low limits the types it will deserialize.
                binaryProv.TypeFilterLevel = TypeFilterLevel.Low;
                BinaryClientFormatterSinkProvider clientProv = new BinaryClientFormatterSinkProvider();
                IDictionary props = new Hashtable();

                SecurityIdentifier securityId =
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // The world SID is translated to its account name instead of hard-coding the name,
                // because that name differs between system languages. This group is the one
                // allowed to connect to the channel.
                string authGroup = securityId.Translate(typeof(NTAccount)).ToString();
                props["authorizedGroup"] = authGroup;
                props["exclusiveAddressUse"] = false;

                // A fresh GUID as both the channel name and the port name keeps each process's
                // channel name unique.
                string portName = Guid.NewGuid().ToString();

                props["name"] = portName;
                props["portName"] = portName;

                DBG.INFO("RemotingController::Remote() - Remoting port name = " + props["portName"].ToString() + ", Account name = " + authGroup);

                chn = new IpcChannel(props, clientProv, binaryProv);
                ChannelServices.RegisterChannel(chn, false);
                // Activator.GetObject only builds a proxy. The server is first contacted on the
                // first method call, so a wrong uri shows up there, not here.
                IRemoteServer remote = (IRemoteServer)Activator.GetObject(typeof(IRemoteServer), uri);
                return remote;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
