using System;
using System.Collections;
using System.IO;
using Mono.Data.Sqlite;
using Tanagra.Utility;

namespace Tanagra.DataClad
{
    /// <summary>
    /// One file a plan failed to back up: when, which file, and the error (an
    /// ErrorDefinitions.FileErrorResultCode value).
    /// </summary>
    public class AutoBackupErrorItem
    {
        private string mFileName;
        private int mErrorID;
        private DateTime mFileTimeStamp;

        public AutoBackupErrorItem(string fileName, int errorId, DateTime fileTimeStamp)
        {
            mFileName = fileName;
            mErrorID = errorId;
            mFileTimeStamp = fileTimeStamp;
        }

        public string FileName
        {
            get { return mFileName; }
        }

        public int ErrorID
        {
            get { return mErrorID; }
        }

        /// <summary>Local time of the error.</summary>
        public DateTime FileTimeStamp
        {
            get { return mFileTimeStamp; }
        }
    }

    /// <summary>
    /// The file error log of a plan: the SQLite database
    /// &lt;AppData&gt;\instances\&lt;jobId&gt;\&lt;jobId&gt;-errors.db3, table FileErrors (FileName TEXT
    /// PRIMARY KEY, ErrorID INTEGER, FileTimeStamp INTEGER = UTC FILETIME), which the engine fills
    /// and the error log screen reads and clears. A log that does not exist yet reads as empty.
    /// </summary>
    public class SQLiteFileError
    {
        #region Members

        private const string CREATE_TABLE = "CREATE TABLE IF NOT EXISTS FileErrors " +
            "(FileName TEXT PRIMARY KEY, ErrorID INTEGER NOT NULL, FileTimeStamp INTEGER NOT NULL)";

        private string mPath;

        #endregion

        /// <param name="path">The log file; '\' separators are read as this system's.</param>
        public SQLiteFileError(string path)
        {
            mPath = path.Replace('\\', Path.DirectorySeparatorChar);
        }

        #region Writing, reading and clearing

        /// <summary>
        /// Every entry, as AutoBackupErrorItems.
        /// </summary>
        public ArrayList GetAll()
        {
            ArrayList items = new ArrayList();
            using (SqliteConnection connection = Open())
            {
                if (connection == null)
                {
                    return items;
                }
                using (SqliteCommand command = new SqliteCommand("SELECT FileName, ErrorID, FileTimeStamp FROM FileErrors", connection))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        items.Add(new AutoBackupErrorItem(reader.GetString(0), Convert.ToInt32(reader.GetValue(1)),
                            DateTime.FromFileTime(Convert.ToInt64(reader.GetValue(2)))));
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Notes that a file failed now with the error (an ErrorDefinitions.FileErrorResultCode),
        /// in place of its earlier entry; the log is made when it does not exist yet.
        /// </summary>
        public void Add(string fileName, int errorId)
        {
            if (!File.Exists(mPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(mPath));
                File.WriteAllBytes(mPath, new byte[0]);
            }
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = new SqliteCommand(
                "INSERT OR REPLACE INTO FileErrors (FileName, ErrorID, FileTimeStamp) VALUES (@name, @id, @time)", connection))
            {
                command.Parameters.Add(new SqliteParameter("@name", fileName));
                command.Parameters.Add(new SqliteParameter("@id", errorId));
                command.Parameters.Add(new SqliteParameter("@time", DateTime.Now.ToFileTime()));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the entry of one file.
        /// </summary>
        public void Remove(string fileName)
        {
            Execute("DELETE FROM FileErrors WHERE FileName = @name", fileName);
        }

        /// <summary>
        /// Removes every entry.
        /// </summary>
        public void Purge()
        {
            Execute("DELETE FROM FileErrors", null);
        }

        #endregion

        #region Helpers

        private void Execute(string sql, string name)
        {
            using (SqliteConnection connection = Open())
            {
                if (connection == null)
                {
                    return;
                }
                using (SqliteCommand command = new SqliteCommand(sql, connection))
                {
                    if (name != null)
                    {
                        command.Parameters.Add(new SqliteParameter("@name", name));
                    }
                    command.ExecuteNonQuery();
                }
            }
        }

        private SqliteConnection Open()
        {
            if (!File.Exists(mPath))
            {
                DBG.INFO("SQLiteFileError::Open() - no error log at " + mPath);
                return null;
            }
            SqliteConnection connection = new SqliteConnection("Data Source=" + mPath + ";Version=3");
            connection.Open();
            using (SqliteCommand command = new SqliteCommand(CREATE_TABLE, connection))
            {
                command.ExecuteNonQuery();
            }
            return connection;
        }

        #endregion
    }
}
