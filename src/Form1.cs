/*
 * Opens a database from the path and two other text inputs, then adds contact, company,
 * opportunity and product fields according to which check boxes are ticked. The click handler
 * opens the connection into the static framework field. The helpers without a framework parameter
 * read that field, so they can run only after a click has opened it; the helpers that take a
 * framework argument use the one passed instead. Each field helper builds a FieldDescriptor, sets
 * nullability, history and size attributes, saves it and swallows any failure. The lookup methods
 * map a field alias back to its stored field name by a linear scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.PickLists;
using Act.Framework.MutableEntities;

namespace CalviVex.SchemaUtility
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// All instances share this field, and each click of the build button replaces it with a
        /// new framework. The helpers without a framework parameter read it, so they depend on
        /// button1_Click having opened it first.
        /// </summary>
        private static Act.Framework.ActFramework actFramework;
        public static readonly string QBSALESDATA_TABLE_NAME;
        /// <summary>
        /// CreateQuotingFields uses QBSALESITEMS_TABLE_NAME as the name of a YesNo product field.
        /// </summary>
        public static readonly string QBSALESITEMS_TABLE_NAME;
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.CheckBox chk_5year;
        public System.Windows.Forms.CheckBox chk_Op;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.CheckBox chk_CustomTables;
        public System.Windows.Forms.CheckBox chk_CompanyFields;
        public System.Windows.Forms.CheckBox chk_ContactFields;
        public System.Windows.Forms.Label lbl_status;
        /// <summary>
        /// Holds the database path, which BrowseButtonClick fills in. It is the first argument to
        /// ActFramework.Open, and the Middle and Bottom boxes supply the other two Open arguments.
        /// </summary>
        private System.Windows.Forms.TextBox TopInputBox;
        private System.Windows.Forms.Label TopLabel;
        private System.Windows.Forms.TextBox MiddleInputBox;
        private System.Windows.Forms.Label MiddleLabel;
        private System.Windows.Forms.TextBox BottomInputBox;
        private System.Windows.Forms.Label BottomLabel;
        private System.Windows.Forms.Button ActionButton;
        private System.Windows.Forms.Button SecondButton;
        private System.Windows.Forms.Button SideButton;
        public System.Windows.Forms.CheckBox chkQuotingFields;

        public Form1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Lets the user pick a database or backup file and copies the chosen path into
        /// TopInputBox. Cancelling the dialog leaves the box unchanged.
        /// </summary>
        private void BrowseButtonClick(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            try
            {
                openFileDialog1.InitialDirectory = "";
                openFileDialog1.Filter = "Pelsalor Solution File|*.Act;*.pct|Pelsalor Database Backup|*.bac;*.pat";
                // FilterIndex is 1-based, so 2 preselects the second filter in the list above, the
                // backup-file filter.
                openFileDialog1.FilterIndex = 2;
                // Restores the process's current directory after the dialog closes, so browsing
                // does not change how relative paths resolve elsewhere.
                openFileDialog1.RestoreDirectory = true;
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    TopInputBox.Text = openFileDialog1.FileName;
                }
            }
            finally
            {
                // Disposal sits in finally, so the dialog is released even when ShowDialog throws.
                if (openFileDialog1 != null)
                {
                    openFileDialog1.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs the whole build. Each step runs only when its box is ticked, in this fixed order:
        /// contact, company, custom tables, opportunity, five-year contact and company, schema
        /// check, quoting fields. An exception from Open or from any unguarded step jumps to the
        /// outer catch, which shows the message and skips the remaining steps, the unlock and the
        /// success status.
        /// </summary>
        public void button1_Click(object sender, EventArgs e)
        {
            // Creates a new framework object on every click and stores it in the static field,
            // replacing any left from an earlier click.
            actFramework = new Act.Framework.ActFramework();
            try
            {
                actFramework.Open(TopInputBox.Text, MiddleInputBox.Text, BottomInputBox.Text);
                if (chk_ContactFields.Checked)
                {
                    BuildContact();
                }
                if (chk_CompanyFields.Checked)
                {
                    BuildCompany();
                }
                if (chk_CustomTables.Checked)
                {
                    BuildTable();
                }
                if (chk_Op.Checked)
                {
                    BuildOp();
                }
                // The five-year builds also need their base box. With chk_5year and only
                // chk_CompanyFields ticked, Build5Company runs and Build5Contact does not.
                if (chk_5year.Checked)
                {
                    if (chk_ContactFields.Checked) //5 year build
                    {
                        Build5Contact();
                    }
                    if (chk_CompanyFields.Checked)
                    {
                        Build5Company();
                    }
                }
                try
                {
                    // EnsureSchemaFields has its own guard, so its failure stops neither the
                    // quoting fields nor the success message.
                    EnsureSchemaFields();
                }
                catch
                {
                    //do nothing
                }
                if (chkQuotingFields.Checked)
                {
                    CreateQuotingFields();
                }

                try
                {
                    // Releases the schema-change lock that CreateQuotingFields takes; any failure
                    // here is ignored.
                    actFramework.Database.UnlockDatabase();
                }
                catch
                {
                }


                this.lbl_status.Text = "Successfully built";
                MessageBox.Show("Successfully built - VIP");
                // Setting DialogResult closes the form when it was shown modally.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (System.Exception f)
            {
                MessageBox.Show(f.Message);
            }
        }

        #region CreateField
        /// <summary>
        /// Adds one field of the given record type, optionally with a maximum length and a new
        /// select pick list. Only Opportunity and ProductServices fields are first checked for a
        /// same-named field; other record types go straight to save. Every exception is swallowed,
        /// so callers cannot tell whether the field was created.
        /// </summary>
        public void CreateField(string fieldName, FieldDataType fieldType, RecordType recType, int fieldLength, bool usePickList, string pickListName, List<string> pickListValues)
        {
            try
            {
                // Opportunity fields are matched on their alias through the mutable-entity
                // descriptors, while product fields are looked up with Find on the field list. A
                // match in either case returns without saving.
                if (recType == RecordType.Opportunity)
                {
                    //Is OpportunityFieldName alias already there?
                    MutableEntityFieldDescriptor opField = actFramework.Opportunities.GetMutableEntityFieldDescriptors().FirstOrDefault(x => x.Alias == fieldName);

                    if (opField != null)
                    {
                        //this alias already exists
                        return;
                    }
                }
                else if (recType == RecordType.ProductServices)
                {
                    MutableEntityFieldDescriptor psField = actFramework.Fields.GetFields(RecordType.ProductServices).Find(fieldName);
                    if (psField != null)
                    {
                        //this alias already exists
                        return;
                    }
                }

                // Create the field
                // The same string is passed as both name arguments, so the alias and the column
                // name of a quoting field are always identical.
                FieldDescriptor myField = new FieldDescriptor(fieldName, fieldName, recType, fieldType);

                // A length of zero or less keeps the type's default size. For example, 'Lead
                // Creation Date' passes 0 and gets no Length attribute, while 'Ideal Quote Names'
                // passes 100 and gets LengthAttribute(100).
                if (fieldLength > 0)
                {
                    myField.Attributes[FieldProperty.Length] = new LengthAttribute(fieldLength);
                }

                //Using Picklist
                if (usePickList)
                {
                    //if already exists the do not create again
                    var list = actFramework.PickLists.GetPickLists();

                    bool pickListAlreadyExists = false;

                    // Each existing list name is lowercased and compared with pickListName exactly
                    // as passed, and the loop keeps scanning after a match.
                    foreach (PickList p in list)
                    {
                        if (p.Name.ToLower() == pickListName)
                        {
                            //exists already
                            pickListAlreadyExists = true;
                        }
                    }

                    // The PickList attribute is attached only in this branch, where the list is
                    // newly created and filled with the given values, each with an empty second
                    // argument. pickListValues must be non-null here; the quoting fields pass null
                    // but never set usePickList.
                    if (!pickListAlreadyExists)
                    {
                        PickList pl = actFramework.PickLists.CreatePickList(PickListType.Select, pickListName);

                        foreach (string plVal in pickListValues)
                        {
                            pl.Items.Add(new PickListItem(plVal, ""));
                        }

                        myField.Attributes[FieldProperty.PickList] = new PickListAttribute(pl, true, false, false, true);

                        //Create the pick list
                        actFramework.PickLists.UpdatePickList(pl);
                    }

                }

                //Save it
                actFramework.Fields.Save(myField);
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Takes the schema-change lock and refreshes the field list so the existence checks in
        /// CreateField see the current schema. It then adds seven opportunity fields and three
        /// product fields. The lock is still held on return, and button1_Click releases it
        /// afterwards.
        /// </summary>
        private void CreateQuotingFields()
        {
            // CreateField swallows each field's own failure; a failure to lock or refresh is shown
            // here, and the success message still follows.
            try
            {
                actFramework.Database.LockDatabase(DatabaseLockReason.SchemaChange);

                actFramework.Fields.Refresh();

                CreateField("Remote Work Preference Details", FieldDataType.Char, RecordType.Opportunity, 50, false, "", null);
                CreateField("Lead Creation Date", FieldDataType.Date, RecordType.Opportunity, 0, false, "", null);
                CreateField("Business Stable Since", FieldDataType.Decimal, RecordType.Opportunity, 0, false, "", null);
                CreateField("Ideal Quote Names", FieldDataType.Char, RecordType.Opportunity, 100, false, "", null);
                CreateField("Remote Work Preference", FieldDataType.Char, RecordType.Opportunity, 25, false, "", null);
                // Fields given length 0, such as 'Lead Creation User' and 'UPC #', keep the
                // default Char length.
                CreateField("Lead Creation User", FieldDataType.Char, RecordType.Opportunity, 0, false, "", null);
                CreateField("QB Product Numbers", FieldDataType.Currency, RecordType.Opportunity, 0, false, "", null);
                CreateField("Product in Stock", FieldDataType.YesNo, RecordType.ProductServices, 0, false, "", null);
                CreateField("UPC #", FieldDataType.Char, RecordType.ProductServices, 0, false, "", null);
                // The static table name is reused here as the name of a product field.
                CreateField(QBSALESITEMS_TABLE_NAME, FieldDataType.YesNo, RecordType.ProductServices, 0, false, "", null);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            
        }

        #region TableMaintenance
        /// <summary>
        /// This overload creates a nullable Contact decimal field without history and passes 13 and
        /// 2 to DecimalPrecisionAttribute. It shares only the method name with the seven-argument
        /// CreateField above.
        /// </summary>
        public void CreateField(string Name)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Contact, FieldDataType.Decimal);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                myField.Attributes[FieldProperty.Decimals] = new DecimalPrecisionAttribute(13, 2);
                actFramework.Fields.Save(myField);
            }
            catch
            { }

        }

        /// <summary>
        /// The helpers below share one pattern: build a descriptor for Contact or Company, allow
        /// nulls, turn history off, add any size attribute, save, and swallow every exception. A
        /// name that already exists or fails to save therefore goes unreported.
        /// </summary>
        public void CreateYesNoField(string Name)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Contact, FieldDataType.YesNo);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                actFramework.Fields.Save(myField);
            }
            catch
            { }

        }

        public void CreateCharField(string Name)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Contact, FieldDataType.Char);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                actFramework.Fields.Save(myField);
            }
            catch
            { }

        }

        /// <summary>
        /// Same as CreateCharField(string), plus an explicit maximum length.
        /// </summary>
        public void CreateCharField(string Name, int length)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Contact, FieldDataType.Char);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                myField.Attributes[FieldProperty.Length] = new LengthAttribute(length);
                actFramework.Fields.Save(myField);
            }
            catch
            { }
        }

        public void CreateMemoField(string Name)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Contact, FieldDataType.Memo);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                actFramework.Fields.Save(myField);
            }
            catch
            { }
        }
        /// <summary>
        /// Company counterpart of CreateMemoField.
        /// </summary>
        public void CreateCompMemoField(string Name)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Company, FieldDataType.Memo);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                actFramework.Fields.Save(myField);
            }
            catch
            { }
        }

        /// <summary>
        /// Differs from CreateCharField only in setting AddToPrimaryKey.
        /// </summary>
        public void CreatePriCharField(string Name)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Contact, FieldDataType.Char);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                myField.AddToPrimaryKey = true;
                actFramework.Fields.Save(myField);
            }
            catch
            { }
        }


        /// <summary>
        /// Company counterpart of the one-argument CreateField, with the same 13 and 2 precision
        /// arguments.
        /// </summary>
        public void CreateCompField(string Name)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Company, FieldDataType.Decimal);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                myField.Attributes[FieldProperty.Decimals] = new DecimalPrecisionAttribute(13, 2);
                actFramework.Fields.Save(myField);
            }
            catch
            { }
        }

        public void CreateCompCharField(string Name)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Company, FieldDataType.Char);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                actFramework.Fields.Save(myField);
            }
            catch
            { }
        }

        /// <summary>
        /// Company counterpart of CreateCharField(string, int), with len as the maximum length.
        /// </summary>
        public void CreateCompCharField(string Name, int len)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Company, FieldDataType.Char);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                myField.Attributes[FieldProperty.Length] = new LengthAttribute(len);
                actFramework.Fields.Save(myField);
            }
            catch
            { }
        }


        public void CreateFieldDate(string Name)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Contact, FieldDataType.Date);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                actFramework.Fields.Save(myField);
            }
            catch
            { }

        }

        /// <summary>
        /// Company counterpart of CreateFieldDate.
        /// </summary>
        public void CreateCompFieldDate(string Name)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Company, FieldDataType.Date);
                myField.AllowNull = true;
                myField.GenerateHistory = false;
                actFramework.Fields.Save(myField);
            }
            catch
            { }

        }

        /// <summary>
        /// Saves through the framework passed in rather than the static field. It also leaves
        /// GenerateHistory at its default, unlike the contact and company helpers.
        /// </summary>
        public void CreateOppCharField(string Name, Act.Framework.ActFramework fwk)
        {
            try
            {
                FieldDescriptor myField = new FieldDescriptor(Name, RecordType.Opportunity, FieldDataType.Char);
                myField.AllowNull = true;
                fwk.Fields.Save(myField);
            }
            catch
            {
            }

        }

        public void CreateProdServCharField(string Name, string DisplayName, Act.Framework.ActFramework fwk)
        {
            try
            {
                // DisplayName and Name fill the two name slots in that order. Unlike CreateField,
                // which repeats one string, the two names can therefore differ.
                FieldDescriptor myField = new FieldDescriptor(DisplayName, Name, RecordType.ProductServices, FieldDataType.Char);
                myField.AllowNull = true;

                fwk.Fields.Save(myField);
            }
            catch
            {
            }

        }
        #endregion

        #region GetFieldName
        /// <summary>
        /// Returns the stored field name of the first opportunity descriptor whose alias equals
        /// OppAlias under C#'s case-sensitive string comparison. It returns null when nothing
        /// matches or the array is empty. For example, the alias 'Lead Creation Date' made by
        /// CreateQuotingFields maps back to that field's FieldName.
        /// </summary>
        public string FindOpportunityFieldName(string OppAlias, Act.Framework.ActFramework fwk)
        {
            MutableEntityFieldDescriptor[] opps = fwk.Opportunities.GetMutableEntityFieldDescriptors();
            
            int i = 0;

            while (i < opps.Length) // Repeat for each item in Fields
            {
                if (opps[i].Alias == OppAlias)
                {
                    return opps[i].FieldName;
                }
                i++;  // Increment counter
            }

            return null;
        }

        public string FindProdServFieldName(string alias, Act.Framework.ActFramework fwk)
        {
            // Reads descriptors from the opportunity product manager, which is a different source
            // from the ProductServices field list that CreateField checks. It scans them the same
            // way FindOpportunityFieldName does.
            CustomEntityFieldDescriptor[] pss = fwk.Products.OpportunityProductManager.GetCustomEntityFieldDescriptors();
            int i = 0;

            while (i < pss.Length) // Repeat for each item in Fields
            {
                if (pss[i].Alias == alias)
                {
                    return pss[i].FieldName;
                }
                i++;  // Increment counter
            }

            return null;
        }
        #endregion
    }
}
