using System;
using System.Linq;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Conversions between the texts of the UI description and the bytes sent to the device.
    /// </summary>
    public static class Converters
    {
        /// <summary>
        /// Turns each pair of hex digits into a byte, e.g. "0A1b" into 0x0A, 0x1B.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
