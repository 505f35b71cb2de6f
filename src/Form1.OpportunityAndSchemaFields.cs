/*
 * Adds any missing custom fields to the Act database schema: opportunity, product/service, contact
 * and company fields, plus one field on a matching custom entity. BuildOp and EnsureSchemaFields
 * each take an administrative database lock, look up each required field by alias, and create only
 * those not found. Before each creation they update the status label and pump the message loop so
 * the form repaints. The lookup helpers and both build methods read the shared static
 * actFramework, which must be set and connected before any of them is called.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Database;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using Act.Framework.CustomEntities;

namespace CalviVex.SchemaUtility
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Each of the four checks sits in its own try with an empty catch, so a failure on one
        /// field is dropped silently and the remaining fields are still attempted.
        /// </summary>
        public void BuildOp()
        {
            lbl_status.Text = DecodeString(0x2704);
            Application.DoEvents();
            // The lock is taken before the first lookup, so every check and creation below runs
            // under the same administrative lock.
            actFramework.Database.LockDatabase(DatabaseLockReason.AdministrativeLockedOut);


            //add FED to op
            try
            {
                // The lookup matches the alias exactly, so only a field with this alias counts
                // as present and no field is created.
                if (this.FindOpportunityFieldName("BILL_TO_CONTACT", actFramework) == null)
                {
                    CreateOppCharField("BILL_TO_CONTACT", actFramework);
                }
            }
            catch { }
            try
            {
                if (this.FindOpportunityFieldName("SHIP_TO_CONTACT", actFramework) == null)
                {
                    CreateOppCharField("SHIP_TO_CONTACT", actFramework);
                }
            }
            catch { }
            try
            {
                if (this.FindOpportunityFieldName("ACCOUNT_COMMENT", actFramework) == null)
                {
                    CreateOppCharField("ACCOUNT_COMMENT", actFramework);
                }
            }
            catch { }

            try
            {
                // This field is checked through its own lookup rather than the opportunity one,
                // and its create call takes an extra first argument ahead of the alias.
                if (FindProdServFieldName("PROD_SERVICE_COMMENT", actFramework) == null)
                {
                    CreateProdServCharField("PROD_SERVICE", "PROD_SERVICE_COMMENT", actFramework);
                }
            }
            catch { }

            // Reached after all four attempts, because every exception inside them is caught and
            // discarded.
            actFramework.Database.UnlockDatabase();
        }

        /// <summary>
        /// A single outer try wraps all the contact and company steps. Unlike BuildOp, the first
        /// exception skips every later step, its message is shown, and the finally block still
        /// unlocks the database.
        /// </summary>
        public void EnsureSchemaFields()
        {
            lbl_status.Text = DecodeString(0x232);
            Application.DoEvents();
            actFramework.Database.LockDatabase(DatabaseLockReason.AdministrativeLockedOut);


            try
            {
                // Each step has the same shape: look the alias up, and only when it is absent set
                // the status text, repaint, and create the field. The second argument is the
                // character length: 50 here, 253 and 60 further down.
                if (FindContactField(DecodeString(0x27a2)) == null)
                {
                    lbl_status.Text = DecodeString(0x27be);
                    Application.DoEvents();
                    this.CreateCharField(DecodeString(0x27a2), 50);
                }
                if (FindContactField(DecodeString(0x27f0)) == null)
                {
                    lbl_status.Text = DecodeString(0x280c);
                    Application.DoEvents();
                    this.CreateCharField(DecodeString(0x27f0), 50);
                }
                if (FindContactField(DecodeString(0x283e)) == null)
                {
                    lbl_status.Text = DecodeString(0x2856);
                    Application.DoEvents();
                    this.CreateCharField(DecodeString(0x283e), 253);
                }
                if (FindContactField(DecodeString(0x2884)) == null)
                {
                    lbl_status.Text = DecodeString(0x289c);
                    Application.DoEvents();
                    this.CreateCharField(DecodeString(0x2884), 50);
                }
                if (FindContactField(DecodeString(0xede)) == null)
                {
                    lbl_status.Text = DecodeString(0x28ca);
                    Application.DoEvents();
                    this.CreateCharField(DecodeString(0xede), 50);
                }
                if (FindContactField(DecodeString(0x28f8)) == null)
                {
                    lbl_status.Text = DecodeString(0x2910);
                    Application.DoEvents();
                    this.CreateCharField(DecodeString(0x28f8), 50);
                }
                if (FindContactField(DecodeString(0x293e)) == null)
                {
                    lbl_status.Text = DecodeString(0x2960);
                    Application.DoEvents();
                    this.CreateFieldDate(DecodeString(0x293e));
                }
                if (FindContactField(DecodeString(0x2998)) == null)
                {
                    lbl_status.Text = DecodeString(0x29be);
                    Application.DoEvents();
                    this.CreateFieldDate(DecodeString(0x2998));
                }
                if (FindContactField(DecodeString(0x29fa)) == null)
                {
                    lbl_status.Text = DecodeString(0x2a18);
                    Application.DoEvents();
                    this.CreateFieldDate(DecodeString(0x29fa));
                }
                // The company steps repeat the contact aliases and status texts, so each of these
                // fields ends up on both record types. Some calls here omit the length and use
                // whatever the create overload supplies.
                if (FindCompanyField(DecodeString(0x27a2)) == null)
                {
                    lbl_status.Text = DecodeString(0x27be);
                    Application.DoEvents();
                    this.CreateCompCharField(DecodeString(0x27a2));
                }
                if (FindCompanyField(DecodeString(0x27f0)) == null)
                {
                    lbl_status.Text = DecodeString(0x280c);
                    Application.DoEvents();
                    this.CreateCompCharField(DecodeString(0x27f0));
                }
                if (FindCompanyField(DecodeString(0xede)) == null)
                {
                    lbl_status.Text = DecodeString(0x28ca);
                    Application.DoEvents();
                    this.CreateCompCharField(DecodeString(0xede), 50);
                }
                if (FindCompanyField(DecodeString(0x28f8)) == null)
                {
                    lbl_status.Text = DecodeString(0x2910);
                    Application.DoEvents();
                    this.CreateCompCharField(DecodeString(0x28f8), 50);
                }
                if (FindCompanyField(DecodeString(0x283e)) == null)
                {
                    lbl_status.Text = DecodeString(0x2856);
                    Application.DoEvents();
                    this.CreateCompCharField(DecodeString(0x283e), 253);
                }
                if (FindCompanyField(DecodeString(0x2884)) == null)
                {
                    lbl_status.Text = DecodeString(0x289c);
                    Application.DoEvents();
                    this.CreateCompCharField(DecodeString(0x2884));
                }
                if (FindCompanyField(DecodeString(0x293e)) == null)
                {
                    lbl_status.Text = DecodeString(0x2960);
                    Application.DoEvents();
                    this.CreateCompFieldDate(DecodeString(0x293e));
                }
                if (FindCompanyField(DecodeString(0x2998)) == null)
                {
                    lbl_status.Text = DecodeString(0x29be);
                    Application.DoEvents();
                    this.CreateCompFieldDate(DecodeString(0x2998));
                }
                if (FindCompanyField(DecodeString(0x29fa)) == null)
                {
                    lbl_status.Text = DecodeString(0x2a18);
                    Application.DoEvents();
                    this.CreateCompFieldDate(DecodeString(0x29fa));
                }
                // Memo fields are paired the same way: the contact field is checked and created
                // first, then the company field with the same alias.
                if (FindContactField(DecodeString(0x2a4c)) == null)
                {
                    lbl_status.Text = DecodeString(0x2a60);
                    Application.DoEvents();
                    this.CreateMemoField(DecodeString(0x2a4c));
                }
                if (FindCompanyField(DecodeString(0x2a4c)) == null)
                {
                    lbl_status.Text = DecodeString(0x2a60);
                    Application.DoEvents();
                    this.CreateCompMemoField(DecodeString(0x2a4c));
                }
                if (FindContactField(DecodeString(0x2a8a)) == null)
                {
                    lbl_status.Text = DecodeString(0x2aae);
                    Application.DoEvents();
                    this.CreateMemoField(DecodeString(0x2a8a));
                }
                if (FindCompanyField(DecodeString(0x2a8a)) == null)
                {
                    lbl_status.Text = DecodeString(0x2aae);
                    Application.DoEvents();
                    this.CreateCompMemoField(DecodeString(0x2a8a));
                }
                if (FindContactField(DecodeString(0x2ae8)) == null)
                {
                    lbl_status.Text = DecodeString(0x2b00);
                    Application.DoEvents();
                    this.CreateCharField(DecodeString(0x2ae8), 60);
                }
                // If enumeration throws, entity stays null and the custom-entity step is skipped
                // without any message.
                CustomEntityDescriptor entity = null;
                try
                {
                    CustomEntityDescriptor[] entities = actFramework.CustomEntities.GetCustomEntities(RecordType.All);

                    // The loop has no break. When several entity names contain the text, the last
                    // one in array order wins; for example, with matches at indexes 1 and 4, index
                    // 4 is used.
                    for (int i = 0; i < entities.Length; i++)
                    {
                        if (entities[i].Name.Contains(DecodeString(0x1ccc)))
                        {
                            entity = entities[i];
                        }
                    }
                }
                catch
                {
                }
                if (entity != null)
                {
                    try
                    {
                        lbl_status.Text = DecodeString(0x2b2e);
                        Application.DoEvents();

                        // No existence check comes before this add. Any exception from building or
                        // adding the field is swallowed by the inner catch, so the closing status
                        // text below is still shown.
                        FieldDescriptor newField = new FieldDescriptor(DecodeString(0x2b58), DecodeString(0x2b6e), entity, FieldDataType.CharUnicode);
                        // The field is marked mandatory before it is added, so it is registered as
                        // required from the start.
                        newField.Mandatory = true;
                        actFramework.Fields.Add(newField);
                    }
                    catch
                    {
                    }
                    lbl_status.Text = DecodeString(0x2b88);
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                // Only failures from the contact and company steps reach here. Errors in the
                // entity search and the entity field add are caught inside.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Released whether or not an entity matched and whether or not a step threw.
                actFramework.Database.UnlockDatabase();
            }
        }

        /// <summary>
        /// Returns the field's Name rather than its descriptor, for the first field whose alias
        /// contains the given text. Because this is a substring test, searching "ACCOUNT" would
        /// match a field aliased "ACCOUNT_COMMENT". Returns null when no alias contains the text.
        /// </summary>
        public static string FindOpportunityField(string OppAlias)
        {
            MutableEntityFieldDescriptor[] fields = actFramework.Opportunities.GetOpportunityFieldDescriptors();
            for (int i = 0; i < fields.Length; i++)
            {
                if (fields[i].Alias.Contains(OppAlias))
                {
                    return fields[i].Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans the contact field descriptors in array order and returns the first whose alias
        /// contains the given text, so a longer alias that embeds it also counts as present.
        /// Returns null when nothing matches, and EnsureSchemaFields treats that null as the signal
        /// to create the field.
        /// </summary>
        public static ContactFieldDescriptor FindContactField(string alias)
        {
            ContactFieldDescriptor[] fields = actFramework.Contacts.GetContactFieldDescriptors();
            for (int i = 0; i < fields.Length; i++)
            {
                if (fields[i].Alias.Contains(alias))
                {
                    return fields[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Same substring scan as the contact lookup, run over company field descriptors; returns
        /// the first match or null.
        /// </summary>
        public static CompanyFieldDescriptor FindCompanyField(string alias)
        {
            CompanyFieldDescriptor[] fields = actFramework.Companies.GetCompanyFieldDescriptors();
            for (int i = 0; i < fields.Length; i++)
            {
                if (fields[i].Alias.Contains(alias))
                {
                    return fields[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Every status text, field alias and entity name in this file comes through here, keyed by
        /// an integer id and resolved by GetString.
        /// </summary>
        private static string DecodeString(int id)
        {
            return GetString(id);
        }

        /// <summary>
        /// Disposes the designer's components container only during explicit disposal, then lets
        /// the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
