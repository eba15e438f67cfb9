/*
 * Builds by hand a typed DataSet of three tables, ProcessingRule, Path and Exception, joined by
 * nested relations on a hidden integer key, so that reading and writing XML gives each rule its
 * paths and exceptions as child elements. The constructor adds the tables before the relations
 * that look them up. Each table overrides CreateInstance, GetRowType and NewRowFromBuilder so that
 * new rows, row arrays and copies keep the typed classes. To add a rule, call
 * AddProcessingRuleRow, then AddPathRow or AddExceptionRow with the returned row as parent.
 */
using System;
using System.Collections;
using System.Data;

/// <summary>
/// The backup rule set: one ProcessingRule row per rule (a category, a folder or a tag of one
/// backup plan, told apart by ProviderID = the plan's instance id), its Path rows (folders with
/// the extension and tag filters) and its Exception rows (extensions left out of the rule).
/// Stored as XML (BackupRules.xml, DefaultRules.xml):
/// &lt;ProcessingRules&gt;&lt;ProcessingRule ID=".." ProviderID=".." Description=".." Action="Include"
/// Enabled="true" RuleType=".."&gt;&lt;Path SubFolders="true" Name="" IncludeExt="*.jpg;*.png"
/// ExcludeExt="" Tags=""&gt;C:\Folder&lt;/Path&gt;&lt;Exception&gt;*.gif&lt;/Exception&gt;&lt;/ProcessingRule&gt;...
/// </summary>
public class ProcessingRules : DataSet
{
    #region Constructor

    public ProcessingRules()
    {
        // The DataSet name becomes the root element name in XML.
        DataSetName = "ProcessingRules";
        Tables.Add(new ProcessingRuleDataTable());
        Tables.Add(new PathDataTable());
        Tables.Add(new ExceptionDataTable());
        // The relations come last because AddChild reads the tables by name; adding them earlier
        // would fail on a missing table.
        AddChild("Path");
        AddChild("Exception");
    }

    private void AddChild(string child)
    {
        // The name, for example ProcessingRule_Path, is what GetPathRows and the PathRow parent
        // lookup pass; parent and child share the Key column.
        DataRelation relation = new DataRelation("ProcessingRule_" + child, ProcessingRule.Columns[Key],
            Tables[child].Columns[Key]);
        // Nested writes each Path and Exception inside its ProcessingRule element and, when
        // reading, links them to the rule they sit in.
        relation.Nested = true;
        Relations.Add(relation);
    }

    #endregion

    #region Tables

    public ProcessingRuleDataTable ProcessingRule
    {
        get { return (ProcessingRuleDataTable)Tables["ProcessingRule"]; }
    }

    public PathDataTable Path
    {
        get { return (PathDataTable)Tables["Path"]; }
    }

    public ExceptionDataTable Exception
    {
        get { return (ExceptionDataTable)Tables["Exception"]; }
    }

    /// <summary>
    /// The rule rows, for callers that take a rule set as rows (ProcessingRulesHelper.IsRuleItemExist).
    /// </summary>
    public static implicit operator DataRow[](ProcessingRules rules)
    {
        // Select with no filter returns every current row; a null set gives an empty array instead
        // of failing.
        return rules == null ? new DataRow[0] : rules.ProcessingRule.Select();
    }

    /// <summary>Hidden key joining a rule to its paths and exceptions (rule IDs repeat across plans).</summary>
    private const string Key = "ProcessingRule_Id";

    private static DataColumn AddColumn(DataTable table, string name, Type type, MappingType mapping)
    {
        // The null expression makes a plain stored column; the mapping decides whether it is
        // written as an attribute, as the element's text, or not at all.
        DataColumn column = new DataColumn(name, type, null, mapping);
        table.Columns.Add(column);
        return column;
    }

    #endregion

    #region ProcessingRule

    public class ProcessingRuleDataTable : DataTable, IEnumerable
    {
        public ProcessingRuleDataTable() : base("ProcessingRule")
        {
            // AutoIncrement gives each new row its own key when NewRow creates it, and child rows
            // copy that key through SetParentRow.
            DataColumn key = AddColumn(this, Key, typeof(int), MappingType.Hidden);
            key.AutoIncrement = true;
            PrimaryKey = new DataColumn[] { key };
            AddColumn(this, "ID", typeof(string), MappingType.Attribute);
            AddColumn(this, "ProviderID", typeof(string), MappingType.Attribute);
            AddColumn(this, "Description", typeof(string), MappingType.Attribute);
            AddColumn(this, "Action", typeof(string), MappingType.Attribute);
            DataColumn enabled = AddColumn(this, "Enabled", typeof(bool), MappingType.Attribute);
            // New rows start enabled.
            enabled.DefaultValue = true;
            AddColumn(this, "Hidden", typeof(bool), MappingType.Attribute);
            AddColumn(this, "ApplicationID", typeof(string), MappingType.Attribute);
            AddColumn(this, "RuleType", typeof(string), MappingType.Attribute);
        }

        public ProcessingRuleRow AddProcessingRuleRow(string id, string providerId, string description, string action,
            bool enabled, string ruleType)
        {
            // NewRow goes through NewRowFromBuilder, which is why the cast to ProcessingRuleRow
            // holds.
            ProcessingRuleRow row = (ProcessingRuleRow)NewRow();
            row.ID = id;
            row.ProviderID = providerId;
            row.Description = description;
            row.Action = action;
            row.Enabled = enabled;
            row.RuleType = ruleType;
            // Hidden and ApplicationID stay null until set; the Hidden getter reads that null as
            // false.
            Rows.Add(row);
            return row;
        }

        public void RemoveProcessingRuleRow(ProcessingRuleRow row)
        {
            // Rows.Remove takes the row out at once rather than leaving it marked deleted.
            Rows.Remove(row);
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerating the table walks Rows, so foreach can name the typed row class.
            return Rows.GetEnumerator();
        }

        protected override DataTable CreateInstance()
        {
            // Clone and Copy call this, so copies of the table stay typed.
            return new ProcessingRuleDataTable();
        }

        protected override Type GetRowType()
        {
            // Typed row arrays, such as those Select returns, are created with this type.
            return typeof(ProcessingRuleRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            // Every row the table creates is built here.
            return new ProcessingRuleRow(builder);
        }
    }

    public class ProcessingRuleRow : DataRow
    {
        internal ProcessingRuleRow(DataRowBuilder builder) : base(builder)
        {
        }

        public string ID
        {
            get { return this["ID"] as string; }
            set { this["ID"] = value; }
        }

        public string ProviderID
        {
            get { return this["ProviderID"] as string; }
            set { this["ProviderID"] = value; }
        }

        public string Description
        {
            get { return this["Description"] as string; }
            set { this["Description"] = value; }
        }

        /// <summary>"Include" or "Exclude".</summary>
        public string Action
        {
            get { return this["Action"] as string; }
            set { this["Action"] = value; }
        }

        public bool Enabled
        {
            // DBNull reads as false; without the check the cast would throw.
            get { return !IsNull("Enabled") && (bool)this["Enabled"]; }
            set { this["Enabled"] = value; }
        }

        public bool Hidden
        {
            get { return !IsHiddenNull() && (bool)this["Hidden"]; }
            set { this["Hidden"] = value; }
        }

        public bool IsHiddenNull()
        {
            return IsNull("Hidden");
        }

        /// <summary>Set on rules tied to an application (mail, ...) rather than a location; null otherwise.</summary>
        public string ApplicationID
        {
            get { return this["ApplicationID"] as string; }
            // A null is stored as DBNull, so IsApplicationIDNull reports it and the getter's
            // as-cast gives null back.
            set { this["ApplicationID"] = (object)value ?? DBNull.Value; }
        }

        public bool IsApplicationIDNull()
        {
            return IsNull("ApplicationID");
        }

        public string RuleType
        {
            get { return this["RuleType"] as string; }
            set { this["RuleType"] = (object)value ?? DBNull.Value; }
        }

        public PathRow[] GetPathRows()
        {
            // A rule with no linked paths gives an empty array.
            return (PathRow[])GetChildRows("ProcessingRule_Path");
        }

        public ExceptionRow[] GetExceptionRows()
        {
            // Works like GetPathRows, for the Exception table.
            return (ExceptionRow[])GetChildRows("ProcessingRule_Exception");
        }
    }

    #endregion

    #region Path

    public class PathDataTable : DataTable, IEnumerable
    {
        public PathDataTable() : base("Path")
        {
            // SubFolders defaults to true, and the getter also reads a null as true, so a path row
            // without a value includes its subfolders.
            DataColumn subFolders = AddColumn(this, "SubFolders", typeof(bool), MappingType.Attribute);
            subFolders.DefaultValue = true;
            AddColumn(this, "Name", typeof(string), MappingType.Attribute);
            AddColumn(this, "IncludeExt", typeof(string), MappingType.Attribute);
            AddColumn(this, "ExcludeExt", typeof(string), MappingType.Attribute);
            AddColumn(this, "Tags", typeof(string), MappingType.Attribute);
            // SimpleContent makes the folder the text of the Path element, for example C:\Folder.
            AddColumn(this, "Path_text", typeof(string), MappingType.SimpleContent);
            // The child's copy of the rule key, filled in by SetParentRow.
            AddColumn(this, Key, typeof(int), MappingType.Hidden);
        }

        public PathRow AddPathRow(string path, bool subFolders, string name, string includeExt, string excludeExt,
            string tags, ProcessingRuleRow parent)
        {
            PathRow row = (PathRow)NewRow();
            row.Path_text = path;
            // Written through the indexer because SubFolders and the filter properties have no
            // setters.
            row["SubFolders"] = subFolders;
            row["Name"] = name;
            row["IncludeExt"] = includeExt;
            row["ExcludeExt"] = excludeExt;
            row["Tags"] = tags;
            // Copies the parent's key into the Key column; the parent already has its key, because
            // NewRow in AddProcessingRuleRow assigned it.
            row.SetParentRow(parent);
            Rows.Add(row);
            return row;
        }

        public IEnumerator GetEnumerator()
        {
            return Rows.GetEnumerator();
        }

        protected override DataTable CreateInstance()
        {
            return new PathDataTable();
        }

        protected override Type GetRowType()
        {
            // Child-row arrays are built with this type, which lets GetPathRows cast its result to
            // PathRow[].
            return typeof(PathRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new PathRow(builder);
        }
    }

    public class PathRow : DataRow
    {
        internal PathRow(DataRowBuilder builder) : base(builder)
        {
        }

        public string Path_text
        {
            get { return this["Path_text"] as string; }
            set { this["Path_text"] = value; }
        }

        public bool SubFolders
        {
            get { return IsNull("SubFolders") || (bool)this["SubFolders"]; }
        }

        public string Name
        {
            // Null reads as an empty string here and in the filter getters, so callers can split
            // the value without a null check.
            get { return this["Name"] as string ?? string.Empty; }
        }

        /// <summary>Extensions ("*.jpg") separated by ';'.</summary>
        public string IncludeExt
        {
            get { return this["IncludeExt"] as string ?? string.Empty; }
        }

        public string ExcludeExt
        {
            get { return this["ExcludeExt"] as string ?? string.Empty; }
        }

        public string Tags
        {
            get { return this["Tags"] as string ?? string.Empty; }
        }

        public ProcessingRuleRow ProcessingRuleRow
        {
            // The rule that owns this path, or null when the row has no parent.
            get { return (ProcessingRuleRow)GetParentRow("ProcessingRule_Path"); }
        }
    }

    #endregion

    #region Exception

    public class ExceptionDataTable : DataTable, IEnumerable
    {
        public ExceptionDataTable() : base("Exception")
        {
            // SimpleContent makes the extension the element's text, for example *.gif.
            AddColumn(this, "Exception_text", typeof(string), MappingType.SimpleContent);
            AddColumn(this, Key, typeof(int), MappingType.Hidden);
        }

        /// <summary>
        /// Leaves the extension (e.g. "*.gif") out of the rule.
        /// </summary>
        public ExceptionRow AddExceptionRow(string exception, ProcessingRuleRow parent)
        {
            ExceptionRow row = (ExceptionRow)NewRow();
            row.Exception_text = exception;
            // As in AddPathRow, the parent's key links the exception to its rule.
            row.SetParentRow(parent);
            Rows.Add(row);
            return row;
        }

        public void RemoveExceptionRow(ExceptionRow row)
        {
            Rows.Remove(row);
        }

        public IEnumerator GetEnumerator()
        {
            return Rows.GetEnumerator();
        }

        protected override DataTable CreateInstance()
        {
            return new ExceptionDataTable();
        }

        protected override Type GetRowType()
        {
            return typeof(ExceptionRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new ExceptionRow(builder);
        }
    }

    public class ExceptionRow : DataRow
    {
        internal ExceptionRow(DataRowBuilder builder) : base(builder)
        {
        }

        public string Exception_text
        {
            get { return this["Exception_text"] as string; }
            set { this["Exception_text"] = value; }
        }
    }

    #endregion
}
