/*
 * Device details laid out field by field in declaration order so they can be marshalled to and
 * from native code. Each string is an inline fixed buffer of its limit plus one character. With
 * CharSet.Auto, that buffer is Unicode on current Windows.
 */
using System;
using System.Runtime.InteropServices;


namespace Gartelix.Dashboard.Remote.Domain_Model
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct DEVICE_INFO
    {
        /// <summary>
        /// ByValTStr keeps a terminator in the buffer, so at most SizeConst minus one characters
        /// are stored. A longer string is truncated when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ArrayConstants.MAX_DRIVE_LETTER + 1)]
        public string cDriveLetter;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ArrayConstants.MAX_PRODUCT_CHAR+1)]
        public string cProductID;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ArrayConstants.MAX_SERIAL_CHAR + 1)]
        public string cSerialNo;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ArrayConstants.MAX_REVISION_CHAR + 1)]
        public string cRevision;

        public byte bPowerSupported;
        public byte bLedSupported;
        public byte bCapacityLedSupported;
        public byte bSMARTSupported;
        public byte bSAT;
        public byte bMini;
        public byte bRaid0Supported;
        public byte bRaid01Supported;

        /// <summary>
        /// AllPID values are ints but are held here in 16 bits.
        /// </summary>
        public short PID;
        public short VID;
        public byte bVSPID;
    }
}
