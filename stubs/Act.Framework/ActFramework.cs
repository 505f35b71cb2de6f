// Stand-in for the CRM SDK's Act.Framework library, which no registry serves: see README.md.
using System;
using System.IO;
using System.Linq;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Opportunities;
using Act.Framework.PickLists;
using Act.Framework.ProdServ;

namespace Act.Framework
{
    public enum RecordType { All, Contact, Company, Opportunity, ProductServices }

    public enum FieldDataType { Blob, Char, CharUnicode, Currency, Date, DateTime, Decimal, Memo, Text, YesNo }

    public enum DatabaseLockReason { Unknown, SchemaChange, SchemaChanges = SchemaChange, SchemaUtility, AdministrativeLockedOut }

    public enum ParentEntity { Contact }

    /// <summary>
    /// The entry point: opens a database file for a user and hands out its managers.
    /// </summary>
    public class ActFramework
    {
        private string path;

        public DatabaseManager Database { get; private set; }
        public FieldDescriptorManager Fields { get; private set; }
        public ContactManager Contacts { get; private set; }
        public CompanyManager Companies { get; private set; }
        public OpportunityManager Opportunities { get; private set; }
        public ProductManager Products { get; private set; }
        public CustomEntityManager CustomEntities { get; private set; }
        public PickListManager PickLists { get; private set; }

        /// <summary>The folder that holds the open database file.</summary>
        public string ServerName { get { return Path.GetDirectoryName(path); } }
        public string CurrentHost { get { return ServerName; } }
        /// <summary>The open database file's name.</summary>
        public string DatabaseName { get { return Path.GetFileName(path); } }
        public string CurrentDatabase { get { return DatabaseName; } }

        public void Open(string path, string userName, string password)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The database file '" + path + "' does not exist.", path);
            }
            DatabaseManager database = new DatabaseManager(path);
            string[] user = database.Records("user").FirstOrDefault(u => u[1] == userName);
            if (user == null)
            {
                throw new UnauthorizedAccessException("The database has no user '" + userName + "'.");
            }
            if (user[2] != password)
            {
                throw new UnauthorizedAccessException("The password of user '" + userName + "' is wrong.");
            }
            this.path = Path.GetFullPath(path);
            Database = database;
            Fields = new FieldDescriptorManager { Database = database };
            Contacts = new ContactManager { Database = database, RecordType = RecordType.Contact };
            Companies = new CompanyManager { Database = database, RecordType = RecordType.Company };
            Opportunities = new OpportunityManager { Database = database, RecordType = RecordType.Opportunity };
            Products = new ProductManager { OpportunityProductManager = new OpportunityProductManager { Database = database, RecordType = RecordType.ProductServices } };
            CustomEntities = new CustomEntityManager { Database = database };
            PickLists = new PickListManager { Database = database };
        }

        public void LogOn(string userName, string password, string path)
        {
            Open(path, userName, password);
        }

        public void LogOn(string userName, string password, string host, string database)
        {
            Open(Path.Combine(host, database), userName, password);
        }

        /// <summary>
        /// Every change is already in the file, so ending the logon leaves nothing to write; the
        /// open database stays usable.
        /// </summary>
        public void LogOff()
        {
        }
    }
}
