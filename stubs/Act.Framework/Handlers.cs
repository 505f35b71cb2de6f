// Stand-in for the CRM SDK's Act.Framework library, which no registry serves: see README.md.
using Act.Framework.Database;

namespace Act.Framework.Handlers
{
    /// <summary>Adds the database's own tables and columns, under the lock it takes.</summary>
    public class TableHandler
    {
        private DatabaseManager database;

        /// <summary>Takes the database's lock for the reason; Unknown releases it.</summary>
        public void LockDatabase(DatabaseManager database, DatabaseLockReason reason)
        {
            this.database = database;
            if (reason == DatabaseLockReason.Unknown)
            {
                database.UnlockDatabase();
            }
            else
            {
                database.LockDatabase(reason);
            }
        }

        public void CreateTable(string name)
        {
            database.Change("table", name);
        }

        public void CreateField(string table, string column, string sqlType, string defaultValue, string state)
        {
            database.Change("column", table, column, sqlType, defaultValue, state);
        }
    }
}
