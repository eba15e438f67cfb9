namespace Tanagra.Interop
{
    /// <summary>
    /// Window messages sent through <see cref="Win32Util.SendMessage"/>.
    /// </summary>
    public enum MessageType
    {
        WM_NCLBUTTONDOWN = 0x00A1
    }
}
