/*
 * Adds a contact-level custom entity and its fields to the connected database through the
 * Act.Framework API, driven from the form and reporting progress in lbl_status. BuildTable logs on
 * and takes a schema-change lock. It then either reuses an existing entity, found by alias or
 * display name, or creates a new one. If an entity is available, it adds eighteen fields, closes
 * and reopens the session and the lock, looks the entity up again, and adds eleven more fields.
 * Each field is attempted in its own try block, and the method ends by unlocking the database and
 * logging off.
 */
using System;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Database;
using Act.Framework.CustomEntities;

namespace CalviVex.SchemaUtility
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// It writes to lbl_status directly and pumps messages with Application.DoEvents, so it
        /// expects to run on the form's UI thread, which it blocks until the whole schema build is
        /// done.
        /// </summary>
        public void BuildTable()
        {
            lbl_status.Text = "Connecting to database...";
            // Pumping messages here lets the new label text repaint before LogOn blocks the
            // thread.
            Application.DoEvents();
            // Only the first two arguments come from the form's input boxes. The server and
            // database names are read back from actFramework itself, so it must already hold them
            // before this call.
            actFramework.LogOn(MiddleInputBox.Text, BottomInputBox.Text, actFramework.ServerName, actFramework.DatabaseName);
            // This lock covers the entity lookup, the entity creation and the first batch of
            // fields. The same LockDatabase and UnlockDatabase pair is repeated between the two
            // batches.
            actFramework.Database.LockDatabase(DatabaseLockReason.SchemaChange);

            // Build CalviVexIntegration schema
            CustomEntityDescriptor entity = null;
            // Any exception from GetAll or the loop is swallowed and leaves entity null. That
            // sends the method into the creation branch below instead of aborting.
            try
            {
                CustomEntityDescriptor[] entities = actFramework.CustomEntities.GetAll(RecordType.Contact);
                // There is no break, so when several descriptors match, the last match in the
                // array is the one used.
                for (int i = 0; i < entities.Length; i++)
                {
                    // A descriptor matches on either its alias or its display name. An entity that
                    // has the expected name but a different alias is therefore reused rather than
                    // created again.
                    if (entities[i].Alias == "CalviVex_Integration_Log" || entities[i].Descriptor.Name == "CalviVex Integration Log")
                    {
                        entity = entities[i];
                    }
                }
            }
            catch
            {
            }
            // A new entity is created only when the lookup found nothing. When one already exists,
            // the field steps below run against it unchanged.
            if (entity == null)
            {
                try
                {
                    // The parent is Contact, which matches the RecordType.Contact lookup above, so
                    // a later run of this method finds this entity again by its alias.
                    entity = actFramework.CustomEntities.CreateCustomEntity("CalviVex_Integration_Log", "CalviVex_Integration_Log", ParentEntity.Contact, true, "CalviVex_Integration_Log");
                }
                catch (Exception ex)
                {
                    // A creation failure is shown to the user; entity stays null, every field step
                    // is skipped, and the method goes straight to unlocking and logging off.
                    MessageBox.Show(ex.Message);
                }
            }

            if (entity != null)
            {
                try
                {
                    // Every field step follows one pattern: set the status label, build a
                    // FieldDescriptor bound to entity, allow empty values, add any type-specific
                    // property, then call Fields.Update. An exception anywhere in a step is
                    // swallowed and the next step still runs, so the schema can end up with only
                    // some of the fields.
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Message";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Message", "CalviVex Integration Log Message", entity, FieldDataType.Text);
                    field.AllowEmpty = true;
                    // Text fields carry a MaximumLength property. This one allows 250 characters,
                    // while every other text field in the method is capped at 50.
                    field.Properties.Add(FieldProperty.MaximumLength, new LengthAttribute(250));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Source";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Source", "CalviVex Integration Log Source", entity, FieldDataType.Text);
                    field.AllowEmpty = true;
                    field.Properties.Add(FieldProperty.MaximumLength, new LengthAttribute(50));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_DurationMs";
                    // Each Decimal field gets the same DecimalPrecisionAttribute(16, 2) and no
                    // other property. The same setup repeats for HttpStatusCode and Value.
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_DurationMs", "CalviVex Integration Log DurationMs", entity, FieldDataType.Decimal);
                    field.AllowEmpty = true;
                    field.Properties.Add(FieldProperty.DecimalPrecision, new DecimalPrecisionAttribute(16, 2));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_HttpStatusCode";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_HttpStatusCode", "CalviVex Integration Log HttpStatusCode", entity, FieldDataType.Decimal);
                    field.AllowEmpty = true;
                    field.Properties.Add(FieldProperty.DecimalPrecision, new DecimalPrecisionAttribute(16, 2));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_ExceptionMessage";
                    // Blob fields set no length or precision property, only AllowEmpty. Details
                    // and the field named after the entity alias are built the same way.
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_ExceptionMessage", "CalviVex Integration Log ExceptionMessage", entity, FieldDataType.Blob);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Value";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Value", "CalviVex Integration Log Value", entity, FieldDataType.Decimal);
                    field.AllowEmpty = true;
                    field.Properties.Add(FieldProperty.DecimalPrecision, new DecimalPrecisionAttribute(16, 2));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    // The steps for Date1 through Date11 are identical apart from the field name
                    // and display label. DateTime fields take no extra property.
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date1";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date1", "CalviVex Integration Log Date 1", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date2";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date2", "CalviVex Integration Log Date 2", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date3";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date3", "CalviVex Integration Log Date 3", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date4";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date4", "CalviVex Integration Log Date 4", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date5";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date5", "CalviVex Integration Log Date 5", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date6";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date6", "CalviVex Integration Log Date 6", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date7";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date7", "CalviVex Integration Log Date 7", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date8";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date8", "CalviVex Integration Log Date 8", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date9";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date9", "CalviVex Integration Log Date 9", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date10";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date10", "CalviVex Integration Log Date 10", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date11";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date11", "CalviVex Integration Log Date 11", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    // This is the last of the eighteen steps in the first batch. Its failure, like
                    // any other here, does not stop the session restart that follows.
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Details";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Details", "CalviVex Integration Log Details", entity, FieldDataType.Blob);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                // Between the two batches the lock is released and the session closed. A new logon
                // and a new schema-change lock are then taken with the same four arguments as at
                // the start, so the eleven fields below are created in a fresh session.
                actFramework.Database.UnlockDatabase();
                actFramework.LogOff();
                actFramework.LogOn(MiddleInputBox.Text, BottomInputBox.Text, actFramework.ServerName, actFramework.DatabaseName);
                actFramework.Database.LockDatabase(DatabaseLockReason.SchemaChange);

                try
                {
                    // The entity is looked up again in the new session so that the remaining
                    // fields are bound to a descriptor read after the restart.
                    CustomEntityDescriptor[] entities = actFramework.CustomEntities.GetAll(RecordType.Contact);
                    for (int i = 0; i < entities.Length; i++)
                    {
                        // Unlike the first lookup, this one matches on the alias only. entity is
                        // overwritten only on a match, so if GetAll throws or no alias matches,
                        // the descriptor from the first session stays in use.
                        if (entities[i].Alias == "CalviVex_Integration_Log")
                        {
                            entity = entities[i];
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log";
                    // This Blob field takes the entity's own alias as its field name, with
                    // AllowEmpty as its only setting.
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log", "CalviVex Integration Log", entity, FieldDataType.Blob);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_UserId";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_UserId", "CalviVex Integration Log User Id", entity, FieldDataType.Text);
                    field.AllowEmpty = true;
                    // This user-id field and the six text fields after it (organization, action,
                    // type, status, title and sale id) each allow at most 50 characters.
                    field.Properties.Add(FieldProperty.MaximumLength, new LengthAttribute(50));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Organization";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Organization", "CalviVex Integration Log Organization", entity, FieldDataType.Text);
                    field.AllowEmpty = true;
                    field.Properties.Add(FieldProperty.MaximumLength, new LengthAttribute(50));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Action";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Action", "CalviVex Integration Log Action", entity, FieldDataType.Text);
                    field.AllowEmpty = true;
                    field.Properties.Add(FieldProperty.MaximumLength, new LengthAttribute(50));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Type";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Type", "CalviVex Integration Log Type", entity, FieldDataType.Text);
                    field.AllowEmpty = true;
                    field.Properties.Add(FieldProperty.MaximumLength, new LengthAttribute(50));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Status";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Status", "CalviVex Integration Log Status", entity, FieldDataType.Text);
                    field.AllowEmpty = true;
                    field.Properties.Add(FieldProperty.MaximumLength, new LengthAttribute(50));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Title";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Title", "CalviVex Integration Log Title", entity, FieldDataType.Text);
                    field.AllowEmpty = true;
                    field.Properties.Add(FieldProperty.MaximumLength, new LengthAttribute(50));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_SaleId";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_SaleId", "CalviVex Integration Log SaleId", entity, FieldDataType.Text);
                    field.AllowEmpty = true;
                    field.Properties.Add(FieldProperty.MaximumLength, new LengthAttribute(50));
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Timestamp";
                    // The Timestamp, Date12 and Date13 steps are DateTime fields set up exactly
                    // like Date1 through Date11.
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Timestamp", "CalviVex Integration Log Timestamp", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date12";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date12", "CalviVex Integration Log Date 12", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }

                try
                {
                    lbl_status.Text = "Creating field CalviVex_Integration_Log_Date13";
                    FieldDescriptor field = new FieldDescriptor("CalviVex_Integration_Log_Date13", "CalviVex Integration Log Date 13", entity, FieldDataType.DateTime);
                    field.AllowEmpty = true;
                    actFramework.Fields.Update(field);
                }
                catch
                {
                }
            }

            // This is reached whether the entity was found, created or neither, and whether or not
            // any field step threw. The label shows the same text in every case.
            lbl_status.Text = "All fields are created...";
            // Pumping messages again lets the final status repaint before the unlock and logoff
            // block the thread.
            Application.DoEvents();
            // On the normal path this releases the lock taken during the restart between batches.
            // When entity was null, it releases the lock taken right after the first logon.
            actFramework.Database.UnlockDatabase();
            // After this call actFramework is logged off, so any later use of it depends on a new
            // LogOn.
            actFramework.LogOff();
        }
    }
}
