/*
 * Character limits for the fixed-length strings in DEVICE_INFO, which adds one character to each.
 */
using Gartelix.Common;

namespace Gartelix.Dashboard.Remote.Domain_Model
{
    public struct ArrayConstants
    {
        public const int MAX_PRODUCT_CHAR = 16;
        public const int MAX_SERIAL_CHAR = 20;
        public const int MAX_REVISION_CHAR = 6;
        public const int MAX_DRIVE_LETTER = 100;
    }
}
