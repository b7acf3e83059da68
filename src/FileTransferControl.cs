using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using log4net;
using Microsoft.Win32;
using Teltonika.Functional;
using Teltonika.WPF.Base;
using Teltonika.WPF.Base.Extras;
using UI.Core.Communication;
using UI.Core.Communication.Events.Notification;
using UI.Core.Conventions;
using UI.Core.Device;
using UI.Core.EventMessenger;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    /// <inheritdoc />
    /// <summary>
    /// Download, Upload and Delete file from device
    /// </summary>
    public class FileTransferControl : ControlBase, ILocalizable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly CurrentDevice _currentDevice = ResourceLocator.Find<CurrentDevice>(nameof(CurrentDevice));
        private readonly ICommunication _commandExecutor;
        private readonly string _extension;
        private readonly string _fileInDevicePath;
        private readonly string _label;

        private bool _deleteAllowed;
        private DeviceFileInfo _deviceFileInfo;
        private TransferType _fileTransferType;

        /// <summary>
        /// Built only through Create, which copies the transfer type and delete flag from the UI
        /// description after construction.
        /// </summary>
        private FileTransferControl(string label, string path)
        {
            UploadCommand = new AsyncCommand(OnFileUpload);
            DownloadCommand = new AsyncCommand(OnFileDownload);
            FileInfoCommand = new AsyncCommand(OnGetFileInfo);
            DeleteCommand = new AsyncCommand(OnFileDelete);
            _commandExecutor = ResourceLocator.Find<CommandExecutor>(nameof(CommandExecutor));
            _label = label ?? string.Empty;
            _fileInDevicePath = path;
            // The extension of the device path drives the file dialog filters, so a path with no
            // extension yields a filter of "*" with an empty suffix.
            _extension = Path.GetExtension(_fileInDevicePath);
        }

        public TransferType FileTransferType
        {
            get { return _fileTransferType; }
            set { SetProperty(ref _fileTransferType, value); }
        }

        public bool DeleteAllowed
        {
            get { return _deleteAllowed; }
            set { SetProperty(ref _deleteAllowed, value); }
        }

        public DeviceFileInfo DeviceFileInfo
        {
            get { return _deviceFileInfo; }
            set { SetProperty(ref _deviceFileInfo, value); }
        }

        public override ControlType ControlType => ControlType.FileTransfer;

        public AsyncCommand UploadCommand { get; }

        public AsyncCommand DownloadCommand { get; }

        public AsyncCommand FileInfoCommand { get; }

        public AsyncCommand DeleteCommand { get; }

        public string PropertyId { get; }

        /// <summary>
        /// Slashes and spaces become underscores so the label forms a single key segment, e.g.
        /// "Log/Data File" gives "fileTransfer.log_data_file".
        /// </summary>
        public string LocalizationKey => "fileTransfer." + _label.ToLowerInvariant().Replace("/", "_").Replace(" ", "_");

        public string TooltipLocalizationKey => LocalizationKey + ".tooltip";

        public string UnlocalizedValue { get; }

        public object[] Params { get; }

        public string ParameterGroupName { get; set; }

        private async Task OnFileUpload(CancellationToken cancellationToken)
        {
            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure("connect_for_upload", "Connect to device in order to perform file upload"));

                return;
            }

            // Upload, download and delete are all gated on the same FileUploadByPathSupported
            // flag; only the info request checks its own flag.
            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileUploadByPathSupported))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure("firmware_not_support_upload", "Firmware does not support file upload"));

                return;
            }

            Log.Info("Will be uploading file to device");
            var dialog = OpenFileDialogAdapter.Create(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                      $"Files (*{_extension})|*{_extension}",
                                                      "Select file that will be uploaded to device");

            // A null result from the dialog is not equal to false, so only an explicit cancel
            // stops here.
            if (dialog.ShowDialog() == false)
            {
                return;
            }

            Result result = await _commandExecutor.UploadFileToDevice(dialog.FileName, _fileInDevicePath, cancellationToken);
            if (result.IsFailure)
            {
                Log.Error($"Failed to upload file. {result.Error}");
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(result.Error));

                return;
            }

            Log.Info("Finished uploading file");
            Messenger.Instance.Send(MessageNotificationEventArgs.Success("file_uploaded", "File was successfully uploaded to the device"));
            // Refreshes the shown size and timestamp so they reflect the file just written to the
            // device.
            await OnGetFileInfo(cancellationToken);
        }

        private async Task OnFileDownload(CancellationToken cancellationToken)
        {
            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure("connect_for_download", "Connect to device in order to perform file download"));

                return;
            }

            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileUploadByPathSupported))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure("firmware_not_support_download", "Firmware does not support file download"));

                return;
            }

            Log.Info("Will be downloading file from device");
            SaveFileDialog dialog = new SaveFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Filter = $"Files (*{_extension})|*{_extension}"
            };

            bool? result = dialog.ShowDialog();
            // Null and false both mean the user did not pick a target, so nothing is requested
            // from the device.
            if (result == null || result == false)
            {
                return;
            }

            Result downloadResult = await _commandExecutor.DownloadFileFromDevice(dialog.FileName, _fileInDevicePath, cancellationToken);
            if (downloadResult.IsFailure)
            {
                Log.Error($"Failed to download file. {downloadResult.Error}");
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(downloadResult.Error));

                return;
            }

            Log.Info("Finished downloading file");
            Messenger.Instance.Send(MessageNotificationEventArgs.Success("file_downloaded", "File was successfully downloaded"));
        }

        private async Task OnGetFileInfo(CancellationToken cancellationToken)
        {
            // Cleared first so that an offline device, missing firmware support or a failed
            // request all leave a zeroed size and timestamp rather than stale values.
            DeviceFileInfo = new DeviceFileInfo(0, 0);
            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                return;
            }

            // Failure here is only logged, not shown to the user, because this also runs
            // automatically after upload and delete.
            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileInfoRequestSupported))
            {
                Log.Error("Firmware does not support sending file info request by path.");

                return;
            }

            Log.Info($"Will be requesting file info of file: {_fileInDevicePath}");
            Result<DeviceFileInfo> result = await _commandExecutor.RequestFileInfo(_fileInDevicePath, cancellationToken);
            if (result.IsFailure)
            {
                Log.Error($"Failed to get file info of file: {_fileInDevicePath}. Reason: {result.Error}");

                return;
            }

            DeviceFileInfo = result.Value;
            Log.Info($"Received file info: TimeStamp[{DeviceFileInfo.TimeStamp}], FileSize[{DeviceFileInfo.FileSize}].");
        }

        private async Task OnFileDelete(CancellationToken cancellationToken)
        {
            if (_currentDevice.ConfigurationType == ConfigurationType.Offline)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure("connect_for_delete", "Connect to device in order to delete a file"));

                return;
            }

            if (!_currentDevice.StatusProtocolFeatures.HasFlag(StatusProtocolFeatures.FileUploadByPathSupported))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure("firmware_not_support_delete", "Firmware does not support deleting a file"));

                return;
            }

            Log.Info($"Will be requesting to delete a file: {_fileInDevicePath}");
            // The executor takes a list of paths; this control always sends exactly one.
            Result result = await _commandExecutor.DeleteFilesFromDevice(new[] { _fileInDevicePath }, cancellationToken);

            if (result.IsFailure)
            {
                Log.Error($"Failed to delete file: {_fileInDevicePath}. Reason: {result.Error}");
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(result.Error));

                return;
            }

            Log.Info("Finished deleting file");
            Messenger.Instance.Send(MessageNotificationEventArgs.Success("file_deleted", "File was successfully deleted"));
            // After a delete the refresh is expected to report the file as absent or empty.
            await OnGetFileInfo(cancellationToken);
        }

        public static FileTransferControl Create(UiControl uiControl)
        {
            return new FileTransferControl(uiControl.Label, uiControl.Path)
            {
                FileTransferType = uiControl.TransferType,
                DeleteAllowed = uiControl.AllowDelete
            };
        }
    }
}
