using UI.Core.Helpers.Enums.AdvancedCommand;

namespace UI.Core.Communication.Models
{
    /// <summary>
    /// A request to the device, the answers that mean success and failure, and how long to wait in ms.
    /// </summary>
    public class StatusTransferArgs
    {
        public CommandId RequestId { get; set; }

        public byte[] PayloadBytes { get; set; }

        public ResponseId ResponseAckId { get; set; }

        public ResponseId ResponseNackId { get; set; }

        public int ResponseTimeout { get; set; }
    }
}
