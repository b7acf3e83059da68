/*
 * Carries a success flag, an optional key and a message, all fixed at construction. The
 * constructor is private, so the four static factories are the only way to build one.
 */
using System;

namespace UI.Core.Communication.Events.Notification
{
    /// <summary>
    /// A success or failure message for the user; the key, when there is one, names its translation.
    /// </summary>
    public class MessageNotificationEventArgs : EventArgs
    {
        private MessageNotificationEventArgs(bool isSuccess, string key, string message)
        {
            IsSuccess = isSuccess;
            Key = key;
            Message = message;
        }

        public bool IsSuccess { get; }

        public string Key { get; }

        public string Message { get; }

        /// <summary>
        /// The one-argument overloads pass a null key, so such a notification has no translation
        /// key.
        /// </summary>
        public static MessageNotificationEventArgs Success(string message)
        {
            return Success(null, message);
        }

        public static MessageNotificationEventArgs Success(string key, string message)
        {
            return new MessageNotificationEventArgs(true, key, message);
        }

        public static MessageNotificationEventArgs Failure(string message)
        {
            return Failure(null, message);
        }

        public static MessageNotificationEventArgs Failure(string key, string message)
        {
            return new MessageNotificationEventArgs(false, key, message);
        }
    }
}
