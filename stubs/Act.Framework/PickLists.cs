// Stand-in for the CRM SDK's Act.Framework library, which no registry serves: see README.md.
using System.Collections.Generic;
using System.Linq;
using Act.Framework.Database;

namespace Act.Framework.PickLists
{
    public enum PickListType { Select }

    public class PickListManager
    {
        internal DatabaseManager Database;

        public PickList[] GetPickLists()
        {
            return Database.Records("picklist").Select(p => new PickList(p)).ToArray();
        }

        public PickList CreatePickList(PickListType type, string name)
        {
            return new PickList(new[] { "picklist", name, type.ToString() });
        }

        /// <summary>Saves the list with its items, in place of any saved list of its name.</summary>
        public void UpdatePickList(PickList list)
        {
            Database.Change(new[] { "picklist", list.Name, list.Type }.Concat(list.Items.SelectMany(i => new[] { i.Text, i.Description })).ToArray());
        }
    }

    public class PickList
    {
        internal readonly string Type;

        internal PickList(string[] record)
        {
            Name = record[1];
            Type = record[2];
            for (int i = 3; i + 1 < record.Length; i += 2)
            {
                Items.Add(new PickListItem(record[i], record[i + 1]));
            }
        }

        public string Name { get; private set; }
        public List<PickListItem> Items { get; } = new List<PickListItem>();
    }

    public class PickListItem
    {
        internal readonly string Text;
        internal readonly string Description;

        public PickListItem(string text, string description)
        {
            Text = text;
            Description = description;
        }
    }

    /// <summary>Ties a field to a pick list; the database file does not keep the tie.</summary>
    public class PickListAttribute : FieldDescriptorAttribute
    {
        public PickListAttribute(PickList list, bool first, bool second, bool third, bool fourth)
        {
        }
    }
}
