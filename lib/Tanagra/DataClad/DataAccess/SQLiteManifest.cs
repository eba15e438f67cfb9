using System;
using System.Collections;
using System.IO;
using Mono.Data.Sqlite;
using Tanagra.Utility;

namespace Tanagra.DataClad.DataAccess
{
    /// <summary>
    /// The manifest of a plan in a SQLite file (&lt;AppData&gt;\instances\&lt;id&gt;\manifest.db3), kept by
    /// the engine as it backs up: table Directories (Id, Path, Parent: the folder above, "" for a
    /// root), Files (Id, DirectoryId, Name, Deleted = UTC FILETIME the source was found gone, 0
    /// while it is there) and Instances (one row a backed-up version: FileId, Length, LastWriteTime
    /// = UTC FILETIME). Paths are this host's. A manifest not written yet reads as empty.
    /// </summary>
    public class SQLiteManifest : IManifest
    {
        #region Members

        private static readonly string[] CREATE_TABLES =
        {
            "CREATE TABLE IF NOT EXISTS Directories (Id INTEGER PRIMARY KEY, Path TEXT UNIQUE NOT NULL, Parent TEXT NOT NULL)",
            "CREATE TABLE IF NOT EXISTS Files (Id INTEGER PRIMARY KEY, DirectoryId INTEGER NOT NULL, Name TEXT NOT NULL, " +
                "Deleted INTEGER NOT NULL DEFAULT 0, UNIQUE (DirectoryId, Name))",
            "CREATE TABLE IF NOT EXISTS Instances (Id INTEGER PRIMARY KEY, FileId INTEGER NOT NULL, Length INTEGER NOT NULL, " +
                "LastWriteTime INTEGER NOT NULL)"
        };

        private const string FILE_OF_PATH = " FROM Files f JOIN Directories d ON f.DirectoryId = d.Id WHERE d.Path = @dir";

        private string mPath;
        private bool mCreate;

        #endregion

        /// <param name="path">The manifest file; '\' separators are read as this system's.</param>
        /// <param name="create">Make the file (and its folder) on the first backed-up version.</param>
        public SQLiteManifest(string path, bool create)
        {
            mPath = Native(path);
            mCreate = create;
        }

        #region Reading

        public bool FileExists(string path)
        {
            long count = 0;
            Query("SELECT COUNT(*)" + FILE_OF_PATH + " AND f.Name = @name", delegate(SqliteDataReader reader) { count = reader.GetInt64(0); },
                "@dir", Folder(Path.GetDirectoryName(Native(path))), "@name", Path.GetFileName(Native(path)));
            return count > 0;
        }

        /// <summary>
        /// The newest backed-up version as the store names it (InstanceID 0), null when the file
        /// was never backed up.
        /// </summary>
        public FileInstance GetLatestInstance(string path)
        {
            string file = Native(path);
            FileInstance latest = null;
            Query("SELECT i.Length, i.LastWriteTime, f.Deleted FROM Instances i JOIN Files f ON i.FileId = f.Id " +
                "JOIN Directories d ON f.DirectoryId = d.Id WHERE d.Path = @dir AND f.Name = @name ORDER BY i.Id DESC LIMIT 1",
                delegate(SqliteDataReader reader)
                {
                    latest = new FileInstance(0, file, reader.GetInt64(2) != 0, reader.GetInt64(0), DateTime.FromFileTimeUtc(reader.GetInt64(1)));
                }, "@dir", Folder(Path.GetDirectoryName(file)), "@name", Path.GetFileName(file));
            return latest;
        }

        /// <summary>
        /// The id of a folder that holds or held backed-up files (or their folders), -1 for another.
        /// </summary>
        public long GetDirectoryId(string directory)
        {
            long id = -1;
            Query("SELECT Id FROM Directories WHERE Path = @dir", delegate(SqliteDataReader reader) { id = reader.GetInt64(0); },
                "@dir", Folder(directory));
            return id;
        }

        /// <summary>
        /// The names of the folders known in directory.
        /// </summary>
        public string[] EnumDirectoriesForDirectory(string directory)
        {
            ArrayList names = new ArrayList();
            Query("SELECT Path FROM Directories WHERE Parent = @dir ORDER BY Path",
                delegate(SqliteDataReader reader) { names.Add(Path.GetFileName(reader.GetString(0))); }, "@dir", Folder(directory));
            return (string[])names.ToArray(typeof(string));
        }

        /// <summary>
        /// The times (UTC FILETIME numbers) at which files of directory were found deleted.
        /// </summary>
        public string[] EnumDeletedDatesForDirectory(string directory)
        {
            ArrayList dates = new ArrayList();
            Query("SELECT DISTINCT f.Deleted" + FILE_OF_PATH + " AND f.Deleted <> 0",
                delegate(SqliteDataReader reader) { dates.Add(reader.GetInt64(0).ToString()); }, "@dir", Folder(directory));
            return (string[])dates.ToArray(typeof(string));
        }

        /// <summary>
        /// The files of directory found deleted from one FILETIME up to (not with) another: their
        /// names, with the deletion time as ParentId.
        /// </summary>
        public FSItem[] EnumDeletedFileItemsForDirectory(string directory, long from, long to)
        {
            ArrayList items = new ArrayList();
            Query("SELECT f.Id, f.Deleted, f.Name" + FILE_OF_PATH + " AND f.Deleted >= @from AND f.Deleted < @to",
                delegate(SqliteDataReader reader) { items.Add(new FSItem(reader.GetInt64(0), reader.GetInt64(1), reader.GetString(2))); },
                "@dir", Folder(directory), "@from", from, "@to", to);
            return (FSItem[])items.ToArray(typeof(FSItem));
        }

        #endregion

        #region Writing

        /// <summary>
        /// Notes a backed-up version of a file (there again, if it had been deleted).
        /// </summary>
        public void AddInstance(string path, long length, DateTime lastWriteTimeUtc)
        {
            string file = Native(path);
            string dir = Folder(Path.GetDirectoryName(file));
            using (SqliteConnection connection = Open())
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                for (string folder = dir; folder != null; folder = Path.GetDirectoryName(folder))
                {
                    Execute(connection, "INSERT OR IGNORE INTO Directories (Path, Parent) VALUES (@dir, @parent)",
                        "@dir", folder, "@parent", Path.GetDirectoryName(folder) ?? string.Empty);
                }
                Execute(connection, "INSERT OR IGNORE INTO Files (DirectoryId, Name) SELECT Id, @name FROM Directories WHERE Path = @dir",
                    "@dir", dir, "@name", Path.GetFileName(file));
                Execute(connection, "UPDATE Files SET Deleted = 0 WHERE Id = (SELECT f.Id" + FILE_OF_PATH + " AND f.Name = @name)",
                    "@dir", dir, "@name", Path.GetFileName(file));
                Execute(connection, "INSERT INTO Instances (FileId, Length, LastWriteTime) SELECT f.Id, @length, @time" + FILE_OF_PATH +
                    " AND f.Name = @name", "@dir", dir, "@name", Path.GetFileName(file), "@length", length, "@time", lastWriteTimeUtc.ToFileTimeUtc());
                transaction.Commit();
            }
        }

        /// <summary>
        /// Notes now as the deletion time of the files whose source is gone.
        /// </summary>
        public void UpdateDeleted()
        {
            if (!File.Exists(mPath))
            {
                return;
            }
            ArrayList gone = new ArrayList();
            Query("SELECT f.Id, d.Path, f.Name FROM Files f JOIN Directories d ON f.DirectoryId = d.Id WHERE f.Deleted = 0",
                delegate(SqliteDataReader reader)
                {
                    if (!File.Exists(Path.Combine(reader.GetString(1), reader.GetString(2))))
                    {
                        gone.Add(reader.GetInt64(0));
                    }
                });
            if (gone.Count == 0)
            {
                return;
            }
            long now = DateTime.UtcNow.ToFileTimeUtc();
            using (SqliteConnection connection = Open())
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                foreach (long id in gone)
                {
                    Execute(connection, "UPDATE Files SET Deleted = @time WHERE Id = @id", "@time", now, "@id", id);
                }
                transaction.Commit();
            }
            DBG.INFO("SQLiteManifest::UpdateDeleted() - " + gone.Count + " files deleted, " + mPath);
        }

        #endregion

        #region Helpers

        private delegate void RowHandler(SqliteDataReader reader);

        /// <summary>
        /// Runs a query, with its values given as parameter name and value pairs, row by row;
        /// nothing when the manifest is not written yet.
        /// </summary>
        private void Query(string sql, RowHandler row, params object[] parameters)
        {
            if (!File.Exists(mPath))
            {
                return;
            }
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, parameters))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    row(reader);
                }
            }
        }

        private static void Execute(SqliteConnection connection, string sql, params object[] parameters)
        {
            using (SqliteCommand command = Command(connection, sql, parameters))
            {
                command.ExecuteNonQuery();
            }
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] parameters)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; i < parameters.Length; i += 2)
            {
                command.Parameters.Add(new SqliteParameter((string)parameters[i], parameters[i + 1]));
            }
            return command;
        }

        private SqliteConnection Open()
        {
            if (mCreate)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(mPath));
            }
            SqliteConnection connection = new SqliteConnection("Data Source=" + mPath + ";Version=3;Default Timeout=30");
            connection.Open();
            foreach (string sql in CREATE_TABLES)
            {
                Execute(connection, sql);
            }
            return connection;
        }

        private static string Native(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// A folder path without a closing separator (a root keeps its own).
        /// </summary>
        private static string Folder(string path)
        {
            string folder = Native(path ?? string.Empty);
            string trimmed = folder.TrimEnd(Path.DirectorySeparatorChar);
            return trimmed.Length == 0 || trimmed.EndsWith(":") ? folder : trimmed;
        }

        #endregion
    }
}
