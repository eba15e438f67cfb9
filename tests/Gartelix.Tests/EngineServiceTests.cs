/*
 * Tests the backup engine both in process and over a .NET remoting IPC channel. The first test
 * registers the client's channel and starts the service. It writes a plan's settings file,
 * configures the plan, and checks that the plan is added once and is reachable both directly and
 * through a remote proxy. The second test builds an EngineController over a plan saved beforehand.
 * It drives pause, device removal, resume and verify, checks the exact order of status and
 * destination events, and then deletes the plan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using Tanagra.BMU;
using Tanagra.BMU.Service;
using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.Utility;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    public class EngineServiceTests
    {
        [Fact]
        public void TheServiceStartedInTheClientListsAPlanOnceItIsConfigured()
        {
            // The client's channel, as ClientShell registers it, on the port of app.config's URL.
            IDictionary properties = new Hashtable();
            properties["name"] = "GartelixEngineTest";
            properties["portName"] = "GartelixEngineTest";
            // exclusiveAddressUse false lets other channels share the same pipe name.
            properties["exclusiveAddressUse"] = false;
            BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
            // Full lets the binary formatter deserialize any serializable type sent over the
            // channel, such as the event arguments.
            server.TypeFilterLevel = TypeFilterLevel.Full;
            IpcChannel channel = new IpcChannel(properties, new BinaryClientFormatterSinkProvider(), server);
            ChannelServices.RegisterChannel(channel, false);
            Guid id = Guid.NewGuid();
            string file = ConfigManager.Instance.PathToInstanceSettings(id.ToString());
            BMUService service = new BMUService("GartelixBackupService");
            try
            {
                service.DoOnStart();
                string url = ConfigurationManager.AppSettings["Gartelix Service Url"].Replace("{user}", Environment.UserName);
                IEngineController engine = ProxyEngineControllerFactory.Instance.GetEngineController(url);
                // The handler's object can't be remoted (as the facade's): it is reached in-process.
                List<Guid> added = new List<Guid>();
                engine.OnMessageSinkAdded += (sender, args) => added.Add(args.MessageSinkId);
                // The GUID is new, so the plan must be absent before its settings file exists.
                Assert.DoesNotContain(engine.EnumMessageSinkControllers(), plan => plan.GetMessageSinkId() == id);

                new XMLSettings.Settings(string.Empty, file).SaveSettingStr("ProviderSettings", "usermachine", "Test plan");
                engine.ConfigMessageSink(id);
                // Configuring the same plan twice must raise OnMessageSinkAdded only once, as the
                // single-element list below shows.
                engine.ConfigMessageSink(id);

                Assert.Equal(new[] { id }, added);
                IMessageSinkController added1 = engine.GetMessageSinkControllerById(id);
                Assert.Contains(added1, engine.EnumMessageSinkControllers());
                Assert.Equal("Test plan", added1.GetName());
                Assert.Equal(StatusCode.Idle, added1.GetStatus());
                // Only the name was saved, so the plan has no provider.
                Assert.Null(added1.GetProvider());
                // A client of another process reaches the same engine over the channel.
                IEngineController remote = (IEngineController)Activator.GetObject(typeof(IEngineController),
                    "ipc://GartelixEngineTest/EngineController_" + Environment.UserName);
                Assert.Equal("Test plan", remote.GetMessageSinkControllerById(id).GetName());
            }
            finally
            {
                service.Dispose();
                // The channel is unregistered after the service is disposed, and the settings file
                // is deleted last.
                ChannelServices.UnregisterChannel(channel);
                File.Delete(file);
            }
        }

        [Fact]
        public void PauseDeviceRemovalAndDeletionReachThePlan()
        {
            Guid id = Guid.NewGuid();
            string file = ConfigManager.Instance.PathToInstanceSettings(id.ToString());
            string dest = Path.Combine(Path.GetTempPath(), "GartelixDest" + id.ToString("N"));
            try
            {
                Directory.CreateDirectory(Path.Combine(dest, "docs"));
                // Ten bytes on the destination explain the used space of 10 checked below.
                File.WriteAllText(Path.Combine(dest, Path.Combine("docs", "a.txt")), "0123456789");
                new XMLSettings.Settings(string.Empty, file).SaveSettingStr("ProviderSettings", "dest", dest);
                // A plan saved before the start is loaded with the engine.
                EngineController engine = new EngineController();
                IMessageSinkController plan = engine.GetMessageSinkControllerById(id);
                // A GUID with no saved settings file is rejected with ArgumentException.
                Assert.Throws<ArgumentException>(() => engine.ConfigMessageSink(Guid.NewGuid()));
                engine.Pause();
                List<StatusCode> statuses = new List<StatusCode>();
                plan.OnStatusChanged += (sender, args) => statuses.Add(args.Status);
                List<NotifyDestinationStatusEventArgs.State> states = new List<NotifyDestinationStatusEventArgs.State>();
                plan.OnNotifyDestinationStatus += (sender, args) => states.Add(args.Status);

                Assert.Equal(StatusCode.Paused, engine.GetStatus());
                Assert.True(plan.IsPaused());
                Assert.Equal(10UL, plan.GetUsedSpace());
                Assert.True(plan.GetFreeSpace() > 0);
                // Two removal events: the temp folder, which contains dest, and a sibling path
                // that only starts with dest's name.
                engine.HandleDeviceEvent(new DeviceEventArgs(DeviceEventArgs.EventType.DBT_DEVICEREMOVECOMPLETE, Path.GetTempPath()));
                engine.HandleDeviceEvent(new DeviceEventArgs(DeviceEventArgs.EventType.DBT_DEVICEREMOVECOMPLETE, dest + "x"));
                engine.Resume();
                plan.SetIdle(false);
                // Verify reports the destination, then the plan's status for the main window to show again.
                engine.VerifyMessageSink(id, false);
                // The expected lists pin the exact order of events across pause, the removals,
                // resume, SetIdle(false) and verify.
                Assert.Equal(new List<StatusCode> { StatusCode.Idle, StatusCode.Waiting, StatusCode.Waiting }, statuses);
                Assert.Equal(new List<NotifyDestinationStatusEventArgs.State> { NotifyDestinationStatusEventArgs.State.NotAvailable,
                    NotifyDestinationStatusEventArgs.State.Available }, states);

                List<Guid> deleted = new List<Guid>();
                engine.OnMessageSinkDeleted += (sender, args) => deleted.Add(args.MessageSinkId);
                engine.DeleteMessageSink(id);
                // Deleting twice raises OnMessageSinkDeleted once, and the plan can no longer be
                // looked up.
                engine.DeleteMessageSink(id);
                Assert.Equal(new[] { id }, deleted);
                Assert.Null(engine.GetMessageSinkControllerById(id));
            }
            finally
            {
                File.Delete(file);
                Directory.Delete(dest, true);
            }
        }
    }
}
