// Stand-in for the CRM SDK's Act.Framework library, which no registry serves: see README.md.
using System.Linq;
using Act.Framework.Database;
using Act.Framework.Entities;
using Act.Framework.MutableEntities;

namespace Act.Framework.CustomEntities
{
    /// <summary>The custom entities (record types of the database's own) under a parent record type.</summary>
    public class CustomEntityManager
    {
        internal DatabaseManager Database;

        public CustomEntityDescriptor CreateCustomEntity(string name, string tableName, ParentEntity parent, bool flag, string alias)
        {
            Database.Change("entity", name, tableName, parent.ToString(), alias);
            return new CustomEntityDescriptor { Name = name, Alias = alias };
        }

        public CustomEntityDescriptor CreateCustomSubEntity(string name, string displayName, ParentEntity parent, bool flag, string description)
        {
            return CreateCustomEntity(name, name, parent, flag, displayName);
        }

        public CustomEntityDescriptor[] GetAll(RecordType parent)
        {
            return Database.Records("entity").Where(e => parent == RecordType.All || e[3] == parent.ToString())
                .Select(e => new CustomEntityDescriptor { Name = e[1], Alias = e[4] }).ToArray();
        }

        public CustomEntityDescriptor[] GetCustomEntities(RecordType parent)
        {
            return GetAll(parent);
        }

        public CustomEntityDescriptor[] GetCustomSubEntities(RecordType parent)
        {
            return GetAll(parent);
        }
    }

    public class CustomEntityDescriptor
    {
        public string Name { get; internal set; }
        public string Alias { get; internal set; }
        public string DisplayName { get { return Alias; } }
        public EntityDescriptor Descriptor { get { return new EntityDescriptor { Name = Alias }; } }
    }

    public class CustomEntityFieldDescriptor : MutableEntityFieldDescriptor
    {
    }
}
