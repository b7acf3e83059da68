using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator;
using Configuration.Generator.Shared.XmlModels;
using Teltonika.Functional;
using Teltonika.WPF.Base;
using UI.Core.Communication;
using UI.Core.Communication.Models;
using UI.Core.Factory.Controls.Models;
using UI.Core.Helpers.Enums.AdvancedCommand;

namespace UI.Core.Utils
{
    /// <summary>
    /// Makes a row for each IO item and keeps the scanned rows' values up to date from the device.
    /// </summary>
    public class IoGenerator
    {
        private const int ScanInterval = 500;
        private const int IoReadTimeout = 1000;

        private readonly ICommunication _commandExecutor = ResourceLocator.Find<CommandExecutor>(nameof(CommandExecutor));
        private readonly IoModel _model;
        private readonly List<IoRow> _scannedRows = new List<IoRow>();

        public IoGenerator(IoModel model, IConfigurationProvider configurationProvider)
        {
            _model = model;
        }

        /// <summary>
        /// Adds the rows to ioModel, or to the generator's own model when it is null.
        /// </summary>
        public void CreateControls(IoConfiguration ioConfiguration, IoModel ioModel, bool allowScan)
        {
            foreach (IoItem ioItem in ioConfiguration.IoItems)
            {
                IoRow row = new IoRow(ioItem);
                (ioModel ?? _model).Rows.Add(row);
                if (allowScan)
                {
                    _scannedRows.Add(row);
                }
            }
        }

        /// <summary>
        /// Reads the scanned rows' values until the token is cancelled, which ends it with an
        /// OperationCanceledException.
        /// </summary>
        public async Task InfiniteScan(CancellationToken cancellationToken)
        {
            while (true)
            {
                foreach (IoRow row in _scannedRows)
                {
                    Result<string> result = await _commandExecutor.OnExecuteDynamicCommand(cancellationToken, new StatusTransferArgs
                    {
                        RequestId = CommandId.IoRead,
                        PayloadBytes = BitConverter.GetBytes((ushort)row.Item.IoId),
                        ResponseAckId = (ResponseId)(CommandId.IoRead + 1),
                        ResponseNackId = ResponseId.Nack,
                        ResponseTimeout = IoReadTimeout
                    });

                    // An IO the device lacks keeps its last value.
                    if (result.IsSuccess)
                    {
                        row.Value = result.Value;
                    }
                }

                await Task.Delay(ScanInterval, cancellationToken);
            }
        }
    }
}
