namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// The request a button sends: ids in hex, the payload in hex or plain text, the timeout in ms.
    /// </summary>
    public class ButtonConfiguration
    {
        public string ReqestId { get; set; }

        public string ResponseAckId { get; set; }

        public string ResponseNackId { get; set; }

        public string Payload { get; set; }

        public int Timeout { get; set; }
    }
}
