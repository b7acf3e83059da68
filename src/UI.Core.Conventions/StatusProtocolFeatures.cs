using System;

namespace UI.Core.Conventions
{
    /// <summary>
    /// What the connected device's firmware supports.
    /// </summary>
    [Flags]
    public enum StatusProtocolFeatures
    {
        FileUploadByPathSupported = 1,
        FileInfoRequestSupported = 2
    }
}
