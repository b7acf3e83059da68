/*
 * Exercises FileTransferControl against a device that already holds one file. The constructor
 * registers an online CurrentDevice that supports upload by path and file info, collects every
 * Messenger notification, uploads a 1234-byte file to DevicePath, and only then creates the
 * control. xUnit builds a new instance for each test, so each test starts with the file present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator.Shared.XmlModels;
using Teltonika.WPF.Base;
using UI.Core.Communication.Events.Notification;
using UI.Core.Conventions;
using UI.Core.Device;
using UI.Core.EventMessenger;
using UI.Core.Factory.Controls;
using Xunit;

namespace UI.Core.Tests
{
    public class FileTransferControlTests : DeviceTestBase
    {
        private const string DevicePath = "/sd/log.bin";

        /// <summary>
        /// The feature flags combine with a bitwise OR, so both the upload-by-path and the
        /// file-info features are on.
        /// </summary>
        private readonly CurrentDevice _currentDevice = new CurrentDevice
        {
            ConfigurationType = ConfigurationType.Online,
            StatusProtocolFeatures = StatusProtocolFeatures.FileUploadByPathSupported | StatusProtocolFeatures.FileInfoRequestSupported
        };

        private readonly List<MessageNotificationEventArgs> _notifications = new List<MessageNotificationEventArgs>();
        private readonly FileTransferControl _control;

        public FileTransferControlTests()
        {
            ResourceLocator.Register(nameof(CurrentDevice), _currentDevice);
            // Each notification the control sends is appended here, so tests can check its key and
            // whether it succeeded.
            Messenger.Instance.Register<MessageNotificationEventArgs>(_notifications.Add);
            string local = Path.GetTempFileName();
            File.WriteAllBytes(local, new byte[1234]);
            // A constructor cannot await, so .Result blocks until the upload has finished, before
            // the control exists.
            Assert.True(Executor.UploadFileToDevice(local, DevicePath, CancellationToken.None).Result.IsSuccess);
            // AllowDelete is set so the delete tests can reach the device.
            _control = FileTransferControl.Create(new UiControl { Label = "Log", Path = DevicePath, AllowDelete = true });
        }

        [Fact]
        public async Task FileInfoShowsUploadedFilesSizeAndTime()
        {
            await _control.FileInfoCommand.ExecuteAsync(null);

            // The size must equal the 1234 bytes uploaded in the constructor.
            Assert.Equal(1234u, _control.DeviceFileInfo.FileSize);
            // The timestamp is in Unix seconds and must fall within a minute after the upload.
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - _control.DeviceFileInfo.TimeStamp, 0, 60);
        }

        [Fact]
        public void LocalizationKeyOfControlWithNoLabelHasEmptySegment()
        {
            // With no Label, the key is "fileTransfer." with an empty part after the dot.
            Assert.Equal("fileTransfer.", FileTransferControl.Create(new UiControl { Path = DevicePath }).LocalizationKey);
        }

        [Fact]
        public async Task DeleteNotifiesSuccessAndClearsFileInfo()
        {
            await _control.DeleteCommand.ExecuteAsync(null);

            Assert.Contains(_notifications, n => n.IsSuccess && n.Key == "file_deleted");
            Assert.False(Device.Files.ContainsKey(DevicePath));
            // Clearing the file info zeroes both its size and its timestamp.
            Assert.Equal(0u, _control.DeviceFileInfo.FileSize);
            Assert.Equal(0u, _control.DeviceFileInfo.TimeStamp);
        }

        [Fact]
        public async Task DeleteWhileOfflineFailsAndDeviceKeepsFile()
        {
            // The registered object itself is changed, so the control sees Offline when the
            // command runs.
            _currentDevice.ConfigurationType = ConfigurationType.Offline;

            await _control.DeleteCommand.ExecuteAsync(null);

            Assert.Contains(_notifications, n => !n.IsSuccess && n.Key == "connect_for_delete");
            // The offline delete reports "connect_for_delete" and leaves the file on the device.
            Assert.True(Device.Files.ContainsKey(DevicePath));
        }
    }
}
