/*
 * Runs the library end to end against a DeviceStandIn on loopback: Main connects a TcpClient to
 * it, builds a CommandExecutor over that stream, and registers the executor and a CurrentDevice in
 * ResourceLocator before it creates any control. It then uploads the file named by the first
 * argument, then queries and deletes that file through a FileTransferControl. Next it sends a
 * dynamic command whose payload the device echoes. Last, it scans IO items through a
 * CustomIoControl that gets this class as its configuration provider, printing results and
 * Messenger notifications to the console.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator;
using Configuration.Generator.Shared.XmlModels;
using Stubs;
using Teltonika.Functional;
using Teltonika.WPF.Base;
using UI.Core.Communication;
using UI.Core.Communication.Events.Notification;
using UI.Core.Communication.Models;
using UI.Core.Conventions;
using UI.Core.Device;
using UI.Core.EventMessenger;
using UI.Core.Factory.Controls;
using UI.Core.Helpers.Enums.AdvancedCommand;
using DeviceConfiguration = Configuration.Generator.Shared.XmlModels.Configuration;

namespace Example
{
    /// <summary>
    /// Does the program's part for the library against the device stand-in: usage is
    /// Example.exe FILE [PAYLOAD].
    /// </summary>
    public class Program : IConfigurationProvider
    {
        /// <summary>
        /// Gives one IO configuration of three items: IoIds 1 and 2 share the custom name "Fuel",
        /// and IoId 3 has "Doors".
        /// </summary>
        public Result<DeviceConfiguration> Provide()
        {
            return Result.Ok(new DeviceConfiguration
            {
                IoConfigurations =
                {
                    new IoConfiguration
                    {
                        IoItems =
                        {
                            new IoItem { Name = "Fuel level", IoId = 1, CustomIoItemName = "Fuel" },
                            new IoItem { Name = "Fuel rate", IoId = 2, CustomIoItemName = "Fuel" },
                            new IoItem { Name = "Door 1", IoId = 3, CustomIoItemName = "Doors" }
                        }
                    }
                }
            });
        }

        public static async Task Main(string[] args)
        {
            using (var device = new DeviceStandIn())
            using (var client = new TcpClient("127.0.0.1", device.Port))
            {
                var executor = new CommandExecutor(client.GetStream());
                // Registration has to come first, because IoGenerator, for one, looks the executor
                // up by this name when it is constructed.
                ResourceLocator.Register(nameof(CommandExecutor), executor);
                ResourceLocator.Register(nameof(CurrentDevice), new CurrentDevice
                {
                    ConfigurationType = ConfigurationType.Online,
                    StatusProtocolFeatures = StatusProtocolFeatures.FileUploadByPathSupported | StatusProtocolFeatures.FileInfoRequestSupported
                });
                // The handler goes on the shared Messenger.Instance, so notifications sent from
                // anywhere in the library reach the console.
                Messenger.Instance.Register<MessageNotificationEventArgs>(n =>
                    Console.WriteLine($"{(n.IsSuccess ? "Success" : "Failure")}: {n.Message.Trim()}"));

                // args[0] must be given, and only its file name is kept, so "C:\logs\trip.bin"
                // goes to "/sd/trip.bin".
                string devicePath = "/sd/" + Path.GetFileName(args[0]);
                // DeviceStandIn splits the payload at its first zero byte and keeps the rest under
                // that path, stamped with the current Unix time.
                Result upload = await executor.UploadFileToDevice(args[0], devicePath, CancellationToken.None);
                Console.WriteLine($"Upload to {devicePath}: {(upload.IsSuccess ? "done" : upload.Error)}");
                var fileTransfer = FileTransferControl.Create(new UiControl { Label = "Example", Path = devicePath, AllowDelete = true });
                await fileTransfer.FileInfoCommand.ExecuteAsync(null);
                Console.WriteLine($"File info: {fileTransfer.DeviceFileInfo.FileSize} bytes, time {fileTransfer.DeviceFileInfo.TimeStamp}");
                await fileTransfer.DeleteCommand.ExecuteAsync(null);
                Console.WriteLine($"File info: {fileTransfer.DeviceFileInfo.FileSize} bytes, time {fileTransfer.DeviceFileInfo.TimeStamp}");

                // Id 0x0010 is none of DeviceStandIn's cases, so it sends the payload back
                // unchanged under 0x0011, which matches ResponseAckId; with no second argument the
                // result is "hello".
                Result<string> echo = await executor.OnExecuteDynamicCommand(CancellationToken.None, new StatusTransferArgs
                {
                    RequestId = (CommandId)0x0010,
                    PayloadBytes = Encoding.ASCII.GetBytes(args.Length > 1 ? args[1] : "hello"),
                    ResponseAckId = (ResponseId)0x0011,
                    ResponseNackId = ResponseId.Nack,
                    ResponseTimeout = 2000
                });
                Console.WriteLine($"Dynamic command: {(echo.IsSuccess ? echo.Value : echo.Error)}");

                // The table is keyed by IoId: 1 and 2 are the Fuel items from Provide, while IoId
                // 3 gets no value, so DeviceStandIn would answer a read of it with Nack.
                device.IoValues[1] = "57";
                device.IoValues[2] = "3";
                var customIo = new CustomIoControl(new UiControl { CustomIoItemName = "Fuel" }, new Program());
                try
                {
                    // The token cancels after 2000 ms, and the OperationCanceledException that
                    // ends the scan is caught so that Main goes on to print the rows.
                    await customIo.CustomControlScan(new CancellationTokenSource(2000).Token);
                }
                catch (OperationCanceledException)
                {
                }

                customIo.Model.Rows.ToList().ForEach(row => Console.WriteLine($"{row.Item.Name}: {row.Value}"));

                var tabs = new TabControl(null) { TabItems = new ObservableCollection<TabItem> { new TabItem { Header = "Custom IO" } } };
                Console.WriteLine("Tabs: " + string.Join(", ", tabs.TabItems.Select(tab => $"\"{tab.Header}\"")));
            }
        }
    }
}
