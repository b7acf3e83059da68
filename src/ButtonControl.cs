using System;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using Teltonika.Functional;
using Teltonika.WPF.Base;
using UI.Core.Communication;
using UI.Core.Communication.Events.Notification;
using UI.Core.Communication.Models;
using UI.Core.EventMessenger;
using UI.Core.Helpers;
using UI.Core.Helpers.Enums.AdvancedCommand;
using UI.Core.Localization;
using UI.Core.ValidationRules;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Sends a request with a configured id and payload to the device and reports the response as a
    /// notification.
    /// </summary>
    public class ButtonControl : ControlBase, ILocalizable
    {
        private const string OkMessage = "Command sent successfully\n";

        private readonly CommandId _requestId;
        private readonly ResponseId _responseAckId;
        private readonly ResponseId _responseNackId;
        private readonly byte[] _payload;
        private readonly int _timeout;
        private readonly string _label;

        public AsyncCommand PushButtonAsync { get; }

        public string ParameterGroupName { get; set; }

        private readonly ICommunication _commandExecutor = ResourceLocator.Find<CommandExecutor>(nameof(CommandExecutor));

        public ButtonControl(UiControl uiControl)
        {
            HexValidationRule hexValidationRule = new HexValidationRule();

            // Ids that are empty or not valid hex stay at zero rather than throwing.
            if (!string.IsNullOrEmpty(uiControl.Button.ReqestId) &&
                hexValidationRule.Validate(uiControl.Button.ReqestId, CultureInfo.CurrentCulture).IsValid)
            {
                _requestId = (CommandId)ushort.Parse(uiControl.Button.ReqestId, NumberStyles.AllowHexSpecifier);
            }

            if (!string.IsNullOrEmpty(uiControl.Button.ResponseAckId) &&
                hexValidationRule.Validate(uiControl.Button.ResponseAckId, CultureInfo.CurrentCulture).IsValid)
            {
                _responseAckId = (ResponseId)ushort.Parse(uiControl.Button.ResponseAckId, NumberStyles.AllowHexSpecifier);
            }

            if (!string.IsNullOrEmpty(uiControl.Button.ResponseNackId) &&
                hexValidationRule.Validate(uiControl.Button.ResponseNackId, CultureInfo.CurrentCulture).IsValid)
            {
                _responseNackId = (ResponseId)ushort.Parse(uiControl.Button.ResponseNackId, NumberStyles.AllowHexSpecifier);
            }

            if (string.IsNullOrEmpty(uiControl.Button.Payload))
            {
                _payload = new byte[] { };
            }
            else if (hexValidationRule.Validate(uiControl.Button.Payload, CultureInfo.CurrentCulture).IsValid)
            {
                _payload = Converters.StringToByteArray(uiControl.Button.Payload);
            }
            else
            {
                _payload = Encoding.ASCII.GetBytes(uiControl.Button.Payload);
            }

            _timeout = uiControl.Button.Timeout;
            _label = uiControl.Label ?? string.Empty;

            PushButtonAsync = new AsyncCommand(OnPushButtonAsync);
        }

        public override ControlType ControlType => ControlType.Button;

        public string PropertyId { get; }

        public string LocalizationKey => "button." + _label.ToLowerInvariant().Replace("/", "_").Replace(" ", "_");

        public string TooltipLocalizationKey => LocalizationKey + ".tooltip";

        public string UnlocalizedValue { get; }

        public object[] Params { get; }

        public static ButtonControl Create(UiControl uiControl)
        {
            return new ButtonControl(uiControl);
        }

        private async Task OnPushButtonAsync(CancellationToken cancellationToken)
        {
            // When no ack id is configured the ack is taken to be the request id plus one, e.g.
            // request 0x0010 expects ack 0x0011; the ushort cast wraps 0xFFFF to 0.
            StatusTransferArgs args = new StatusTransferArgs
            {
                RequestId = _requestId,
                PayloadBytes = _payload,
                ResponseAckId = _responseAckId == 0
                    ? (ResponseId)(ushort)((ushort)_requestId + 1)
                    : _responseAckId,
                ResponseNackId = _responseNackId,
                ResponseTimeout = _timeout
            };

            Result<string> result = await _commandExecutor.OnExecuteDynamicCommand(cancellationToken, args);
            if (result.IsFailure)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(result.Error));
            }
            else
            {
                // A response text, when present, is appended in brackets after the fixed success
                // message.
                Messenger.Instance.Send(MessageNotificationEventArgs.Success(string.IsNullOrEmpty(result.Value)
                    ? OkMessage
                    : $"{OkMessage}({result.Value})"));
            }
        }
    }
}
