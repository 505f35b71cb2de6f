// Stand-in for the CRM SDK's Act.Framework library, which no registry serves: see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;

namespace Act.Framework.Database
{
    public enum FieldProperty { Length, MaximumLength = Length, Decimals, DecimalPrecision = Decimals, PickList }

    /// <summary>
    /// One database file: a text file with a record a line, its values separated by tabs (README.md
    /// gives the kinds). Schema changes need the lock and are written to the file at once.
    /// </summary>
    public class DatabaseManager
    {
        private readonly string path;
        private List<string[]> records;
        private bool locked;

        internal DatabaseManager(string path)
        {
            this.path = path;
            Reload();
        }

        public string Name { get { return Path.GetFileName(path); } }

        /// <summary>Open cursors by table name; the stand-in opens none.</summary>
        public Hashtable Cursors { get; } = new Hashtable();

        public void LockDatabase(DatabaseLockReason reason)
        {
            locked = true;
        }

        public void UnlockDatabase()
        {
            if (!locked)
            {
                throw new InvalidOperationException("The database is not locked.");
            }
            locked = false;
        }

        public int ExecuteCommand(string sql)
        {
            throw new NotSupportedException("Raw SQL needs the SQL Server back end, which the stand-in does not have.");
        }

        internal void Reload()
        {
            records = new List<string[]>();
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length > 0 && !line.StartsWith("#"))
                {
                    Apply(line.Split('\t'));
                }
            }
        }

        internal IEnumerable<string[]> Records(string kind)
        {
            return records.Where(r => r[0] == kind);
        }

        internal T[] Fields<T>(RecordType recordType) where T : MutableEntityFieldDescriptor, new()
        {
            return Records("field").Where(f => f[1] == recordType.ToString()).Select(f => new T { Name = f[2], Alias = f[3] }).ToArray();
        }

        internal void Change(params string[] record)
        {
            if (!locked)
            {
                throw new InvalidOperationException("Schema changes need the database locked.");
            }
            record = record.Select(v => v ?? "").ToArray();
            Apply(record);
            File.AppendAllText(path, string.Join("\t", record) + Environment.NewLine);
        }

        private void Apply(string[] record)
        {
            switch (record[0])
            {
                case "field":
                    if (record[2].Length == 0)
                    {
                        throw new ArgumentException("A field needs a name.");
                    }
                    if (Records("field").Any(f => f[1] == record[1] && new[] { f[2], f[3] }.Intersect(new[] { record[2], record[3] }).Any()))
                    {
                        throw new ArgumentException(record[1] + " already has a field named " + record[2] + " or " + record[3] + ".");
                    }
                    break;
                case "entity":
                case "table":
                    if (Records(record[0]).Any(r => r[1] == record[1]))
                    {
                        throw new ArgumentException("The " + record[0] + " " + record[1] + " already exists.");
                    }
                    break;
                case "column":
                    if (!Records("table").Any(t => t[1] == record[1]))
                    {
                        throw new ArgumentException("There is no table " + record[1] + ".");
                    }
                    if (Records("column").Any(c => c[1] == record[1] && c[2] == record[2]))
                    {
                        throw new ArgumentException("The table " + record[1] + " already has a column " + record[2] + ".");
                    }
                    break;
                case "picklist":
                    records.RemoveAll(p => p[0] == "picklist" && p[1] == record[1]);
                    break;
            }
            records.Add(record);
        }
    }

    public class FieldDescriptorManager
    {
        internal DatabaseManager Database;

        public void Save(FieldDescriptor field)
        {
            Add(field);
        }

        public void Update(FieldDescriptor field)
        {
            Add(field);
        }

        public void Add(FieldDescriptor field)
        {
            Database.Change("field", field.Owner, field.Name, field.Alias, field.DataType.ToString(), Value(field, FieldProperty.Length),
                Value(field, FieldProperty.Decimals), field.Mandatory.ToString(), (field.AddToPrimaryKey || field.IsPrimary).ToString());
        }

        public void Refresh()
        {
            Database.Reload();
        }

        public FieldCollection GetFields(RecordType recordType)
        {
            FieldCollection fields = new FieldCollection();
            fields.AddRange(Database.Fields<MutableEntityFieldDescriptor>(recordType));
            return fields;
        }

        /// <summary>The stand-in sends no schema change notifications.</summary>
        public void SuspendSchemaChangeNotification()
        {
        }

        private static string Value(FieldDescriptor field, FieldProperty property)
        {
            FieldDescriptorAttribute attribute;
            return field.Attributes.TryGetValue(property, out attribute) ? attribute.ToString() : "";
        }
    }

    public class FieldCollection : List<MutableEntityFieldDescriptor>
    {
        /// <summary>The field with this name or alias, else null.</summary>
        public MutableEntityFieldDescriptor Find(string name)
        {
            return Find(f => f.Name == name || f.Alias == name);
        }
    }

    /// <summary>
    /// A new field: its alias is the name users see, its name the column's.
    /// </summary>
    public class FieldDescriptor
    {
        internal readonly string Alias;
        internal readonly string Name;
        internal readonly string Owner;
        internal readonly FieldDataType DataType;

        public FieldDescriptor(string name, RecordType recordType, FieldDataType dataType)
            : this(name, name, recordType, dataType)
        {
        }

        public FieldDescriptor(string alias, string name, RecordType recordType, FieldDataType dataType)
            : this(alias, name, recordType.ToString(), dataType)
        {
        }

        public FieldDescriptor(string alias, string name, CustomEntityDescriptor customEntity, FieldDataType dataType)
            : this(alias, name, customEntity.Name, dataType)
        {
        }

        private FieldDescriptor(string alias, string name, string owner, FieldDataType dataType)
        {
            Alias = alias;
            Name = name;
            Owner = owner;
            DataType = dataType;
        }

        public bool AllowNull { get; set; }
        public bool AllowEmpty { get; set; }
        public bool GenerateHistory { get; set; }
        public bool AddToPrimaryKey { get; set; }
        public bool IsPrimary { get; set; }
        public bool Mandatory { get; set; }
        public bool IsTracked { get; set; }

        public FieldDescriptorAttributeCollection Attributes { get; } = new FieldDescriptorAttributeCollection();
        public FieldDescriptorAttributeCollection Properties { get { return Attributes; } }

        public class FieldDescriptorAttributeCollection : Dictionary<FieldProperty, FieldDescriptorAttribute>
        {
        }
    }

    public class FieldDescriptorAttribute
    {
    }

    public class LengthAttribute : FieldDescriptorAttribute
    {
        private readonly int length;

        public LengthAttribute(int length)
        {
            this.length = length;
        }

        public override string ToString()
        {
            return length.ToString();
        }
    }

    public class DecimalPrecisionAttribute : FieldDescriptorAttribute
    {
        private readonly int precision;
        private readonly int scale;

        public DecimalPrecisionAttribute(int precision, int scale)
        {
            this.precision = precision;
            this.scale = scale;
        }

        public override string ToString()
        {
            return precision + "," + scale;
        }
    }
}
