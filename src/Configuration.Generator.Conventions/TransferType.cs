namespace Configuration.Generator.Conventions
{
    /// <summary>
    /// Which of upload and download a file transfer control offers.
    /// </summary>
    public enum TransferType
    {
        UploadAndDownload,
        Upload,
        Download
    }
}
