/*
 * Lists the requests that controls send to the device. CommandExecutor implements them over a
 * stream, and IoGenerator reaches the executor only through this interface.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Teltonika.Functional;
using UI.Core.Communication.Models;
using UI.Core.Device;

namespace UI.Core.Communication
{
    /// <summary>
    /// The requests the controls send to the device.
    /// </summary>
    public interface ICommunication
    {
        /// <summary>
        /// Unlike the other members, this one takes its cancellation token as the first argument.
        /// </summary>
        Task<Result<string>> OnExecuteDynamicCommand(CancellationToken cancellationToken, StatusTransferArgs args);

        Task<Result> UploadFileToDevice(string filePath, string devicePath, CancellationToken cancellationToken);

        Task<Result> DownloadFileFromDevice(string filePath, string devicePath, CancellationToken cancellationToken);

        Task<Result<DeviceFileInfo>> RequestFileInfo(string devicePath, CancellationToken cancellationToken);

        Task<Result> DeleteFilesFromDevice(IEnumerable<string> devicePaths, CancellationToken cancellationToken);
    }
}
