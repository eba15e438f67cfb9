using System;
using System.Data;

namespace Tanagra.DataClad
{
    /// <summary>
    /// The kinds of error a plan's file error log holds (its ErrorID column) and their texts: a
    /// table with the columns id (the code as text), Image (index in the error log's image list:
    /// 0 error, 1 warning, 2 information), short_text and long_text ({0} is the file).
    /// </summary>
    public class ErrorDefinitions
    {
        #region Enums

        /// <summary>
        /// The error of one file; the values are those of the result code the engine got for it
        /// (Tanagra.DataClad.Providers.ResultCodes.ResultCode).
        /// </summary>
        public enum FileErrorResultCode
        {
            FileInUse = 2,
            DestinationNotPresent = 3,
            TemporaryStoreFull = 4,
            BackupCancelled = 5,
            Error = 6
        }

        #endregion

        #region Members

        private static readonly ErrorDefinitions mInstance = new ErrorDefinitions();

        private readonly DataTable mTable = new DataTable("ErrorDefinitions");

        #endregion

        #region Construction

        private ErrorDefinitions()
        {
            DataColumn id = mTable.Columns.Add("id", typeof(string));
            mTable.Columns.Add("Image", typeof(int));
            mTable.Columns.Add("short_text", typeof(string));
            mTable.Columns.Add("long_text", typeof(string));
            mTable.PrimaryKey = new DataColumn[] { id };

            Add(FileErrorResultCode.FileInUse, 1, "File in use",
                "{0} was open in another program and could not be read. It is backed up when it is closed.");
            Add(FileErrorResultCode.DestinationNotPresent, 1, "Destination not present",
                "{0} was not backed up because the backup destination could not be reached. Connect the destination; the file is backed up then.");
            Add(FileErrorResultCode.TemporaryStoreFull, 1, "Destination full",
                "{0} was not backed up because there is not enough free space at the backup destination.");
            Add(FileErrorResultCode.BackupCancelled, 2, "Cancelled",
                "The backup of {0} was cancelled before it finished.");
            Add(FileErrorResultCode.Error, 0, "Error",
                "{0} could not be backed up.");
        }

        private void Add(FileErrorResultCode code, int image, string shortText, string longText)
        {
            mTable.Rows.Add(((int)code).ToString(), image, shortText, longText);
        }

        #endregion

        #region Lookup

        public static ErrorDefinitions Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// The definition of an error code ("2"), or null for a code it does not know.
        /// </summary>
        public DataRow Select(string id)
        {
            return mTable.Rows.Find(id);
        }

        /// <summary>
        /// What went wrong with the file and what to do about it; empty for an unknown code.
        /// </summary>
        public string GetLongDescription(FileErrorResultCode code, string fileName)
        {
            DataRow row = Select(((int)code).ToString());
            return row == null ? String.Empty : String.Format((string)row["long_text"], fileName);
        }

        #endregion
    }
}
