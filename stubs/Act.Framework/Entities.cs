// Stand-in for the CRM SDK's Act.Framework library, which no registry serves: see README.md.
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Entities;
using Act.Framework.MutableEntities;

namespace Act.Framework.Entities
{
    /// <summary>The saved fields of one record type.</summary>
    public class EntityManager
    {
        internal DatabaseManager Database;
        internal RecordType RecordType;

        public MutableEntityFieldDescriptor[] GetFieldDescriptors()
        {
            return Database.Fields<MutableEntityFieldDescriptor>(RecordType);
        }
    }

    public class EntityDescriptor
    {
        public string Name { get; internal set; }
    }
}

namespace Act.Framework.MutableEntities
{
    public class MutableEntityManager : EntityManager
    {
        public MutableEntityFieldDescriptor[] GetMutableEntityFieldDescriptors()
        {
            return GetFieldDescriptors();
        }
    }

    /// <summary>A saved field: Alias is the name users see, Name and FieldName the column's.</summary>
    public class MutableEntityFieldDescriptor
    {
        public string Name { get; internal set; }
        public string Alias { get; internal set; }
        public string FieldName { get { return Name; } }
    }
}

namespace Act.Framework.Contacts
{
    public class ContactManager : EntityManager
    {
        public ContactFieldDescriptor[] GetContactFieldDescriptors()
        {
            return Database.Fields<ContactFieldDescriptor>(RecordType);
        }
    }

    public class ContactFieldDescriptor : MutableEntityFieldDescriptor
    {
    }
}

namespace Act.Framework.Companies
{
    public class CompanyManager : EntityManager
    {
        public CompanyFieldDescriptor[] GetCompanyFieldDescriptors()
        {
            return Database.Fields<CompanyFieldDescriptor>(RecordType);
        }
    }

    public class CompanyFieldDescriptor : MutableEntityFieldDescriptor
    {
    }
}

namespace Act.Framework.Opportunities
{
    public class OpportunityManager : MutableEntityManager
    {
        public MutableEntityFieldDescriptor[] GetOpportunityFieldDescriptors()
        {
            return GetFieldDescriptors();
        }
    }
}

namespace Act.Framework.ProdServ
{
    public class ProductManager
    {
        public OpportunityProductManager OpportunityProductManager { get; internal set; }
    }

    /// <summary>The product/service fields of opportunities.</summary>
    public class OpportunityProductManager : EntityManager
    {
        public CustomEntityFieldDescriptor[] GetCustomEntityFieldDescriptors()
        {
            return Database.Fields<CustomEntityFieldDescriptor>(RecordType);
        }
    }
}
