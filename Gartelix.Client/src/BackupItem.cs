/*
 * Declares an empty sealed class with only a parameterless constructor.
 */
using FileConstants = Tanagra.DataClad.DataAccess.FileEntryConstants;
using Tanagra.DataClad.DataAccess;

namespace Gartelix.Client
{
    public sealed class BackupItem
    {
        public BackupItem()
        {
        }
    }
}
