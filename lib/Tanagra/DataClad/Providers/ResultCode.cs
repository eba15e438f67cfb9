namespace Tanagra.DataClad.Providers.ResultCodes
{
    /// <summary>
    /// The result of processing one file or of a run. Spellings that mean the same are aliases.
    /// </summary>
    public enum ResultCode
    {
        Success = 0,
        ok = Success,
        nothing_to_do = 1,
        file_in_use = 2,
        DestinationNotPresent = 3,
        TemporaryStoreFull = 4,
        CancelBackup = 5,
        Error = 6
    }
}

namespace Tanagra.Utility
{
    using Code = Tanagra.DataClad.Providers.ResultCodes.ResultCode;

    /// <summary>
    /// Texts of the result codes. Its nested ResultCode holds the codes under the spelling
    /// "ResultCodes.ResultCode.x" that callers without the ResultCodes namespace use; they are the
    /// values of Tanagra.DataClad.Providers.ResultCodes.ResultCode.
    /// </summary>
    public static class ResultCodes
    {
        public static class ResultCode
        {
            public const Code ok = Code.ok;
            public const Code file_in_use = Code.file_in_use;
            public const Code nothing_to_do = Code.nothing_to_do;
        }

        public static string ResultCodeText(Code code)
        {
            switch (code)
            {
                case Code.Success: return "Success";
                case Code.nothing_to_do: return "Nothing to do";
                case Code.file_in_use: return "The file is in use";
                case Code.DestinationNotPresent: return "The destination is not present";
                case Code.TemporaryStoreFull: return "The temporary store is full";
                case Code.CancelBackup: return "Cancelled";
                default: return "Error";
            }
        }
    }
}
