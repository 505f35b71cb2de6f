/*
 * Adds a fixed set of fields to a database schema through the Act.Framework API, driven from a
 * Windows Forms form. BuildContact takes a schema-change lock and then handles one field name at a
 * time. For each name it asks FindContactOrCompanyField whether the field exists, and it calls one
 * of the form's creation helpers only when that lookup returns null. Each field step has its own
 * try with an empty catch, so a failure on one field stops neither the later fields nor the final
 * unlock. The status label is updated before each creation and Application.DoEvents is called, so
 * the form repaints during the long run.
 */
using Act.Framework;
using Act.Framework.MutableEntities;
using System.Windows.Forms;

namespace CalviVex.SchemaUtility
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Reaches the database through actFramework.Database for the lock and unlock, so
        /// actFramework must be set before this is called. Every step checks for an existing field
        /// before creating one, so running this again on the same database skips the fields already
        /// present and only tries the missing ones.
        /// </summary>
        public void BuildContact()
        {
            lbl_status.Text = "Contact module .. adding new fields to Contact.";
            // DoEvents processes pending window messages so the new label text is painted now;
            // otherwise it would not appear until this method gives the thread back.
            Application.DoEvents();
            // The lock is taken outside every try, so if it throws, the method exits before any
            // field is touched. Once it succeeds, the unlock at the end is still reached after any
            // failing field step, because each step catches its own exceptions.
            actFramework.Database.LockDatabase(DatabaseLockReason.SchemaChange);

            // Every field step below follows this shape: look up the name, and only on null update
            // the status and create the field. The empty catch discards any exception from the
            // lookup, the label update or the creation, so the next step always runs and nothing
            // is reported to the user.
            try
            {
                if (FindContactOrCompanyField("Extra11_Co") == null)
                {
                    lbl_status.Text = "Contact module .. adding new field contract condition.";
                    Application.DoEvents();
                    CreateField("Extra11_Co");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra4_Dt") == null)
                {
                    lbl_status.Text = "Contact module .. adding new date field.";
                    Application.DoEvents();
                    // The helper called for each name decides how the field is created, not the
                    // suffix of the name. Extra4_Dt and End_Dt use CreateFieldDate, while
                    // Extra12_Dt and Extra13_Dt below go through CreateField.
                    this.CreateFieldDate("Extra4_Dt");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra14_Co") == null)
                {
                    lbl_status.Text = "Contact module .. adding expected cost as Extra14_Co.";
                    Application.DoEvents();
                    CreateField("Extra14_Co");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra15_Co") == null)
                {
                    lbl_status.Text = "Contact module .. adding estimated cost as Extra15_Co.";
                    Application.DoEvents();
                    CreateField("Extra15_Co");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra5_Yn") == null)
                {
                    lbl_status.Text = "Contact module .. adding Extra5_Yn.";
                    Application.DoEvents();
                    CreateField("Extra5_Yn");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra6_Yn") == null)
                {
                    lbl_status.Text = "Contact module .. adding Invoice Received";
                    Application.DoEvents();
                    CreateField("Extra6_Yn");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra7_Yn") == null)
                {
                    lbl_status.Text = "Contact module .. adding Authorisation Sent.";
                    Application.DoEvents();
                    CreateField("Extra7_Yn");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra8_Co") == null)
                {
                    lbl_status.Text = "Contact module .. add actual cost as Extra8_Co.";
                    Application.DoEvents();
                    CreateField("Extra8_Co");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra9_Co") == null)
                {
                    lbl_status.Text = "Contact module .. adding invoice value as Extra9_Co.";
                    Application.DoEvents();
                    CreateField("Extra9_Co");
                }
            }
            catch
            {
            }
            try
            {
                // Extra1_cs is checked twice with different lookups. This step uses
                // FindCompanyField and CreateCompCharField, and the next step uses
                // FindContactOrCompanyField and CreatePriCharField, so the two steps can each
                // create a field under the same name.
                if (FindCompanyField("Extra1_cs") == null)
                {
                    lbl_status.Text = "Contact module .. add local guide Extra1_cs.";
                    Application.DoEvents();
                    CreateCompCharField("Extra1_cs");
                }
            }
            catch
            {
            }
            try
            {
                // This lookup falls back to FindCompanyField, the same lookup the step above used.
                // It therefore returns null only when no contact field matches and the company
                // lookup still finds nothing after that step has run.
                if (FindContactOrCompanyField("Extra1_cs") == null)
                {
                    lbl_status.Text = "Contact module .. install updated local guide comp character Extra1_cs..";
                    Application.DoEvents();
                    CreatePriCharField("Extra1_cs");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra16_cs") == null)
                {
                    lbl_status.Text = "Contact module .. add form category Extra16_cs.";
                    Application.DoEvents();
                    CreateCharField("Extra16_cs");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra2_Co") == null)
                {
                    lbl_status.Text = "Contact module .. add Extra2_Co.";
                    Application.DoEvents();
                    CreateField("Extra2_Co");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra12_Dt") == null)
                {
                    lbl_status.Text = "Contact module .. add Extra12_Dt.";
                    Application.DoEvents();
                    CreateField("Extra12_Dt");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra13_Dt") == null)
                {
                    lbl_status.Text = "Contact module .. add Extra13_Dt.";
                    Application.DoEvents();
                    CreateField("Extra13_Dt");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra2_Cs") == null)
                {
                    lbl_status.Text = "Contact module .. add booking option Extra2_Cs.";
                    Application.DoEvents();
                    CreateCharField("Extra2_Cs");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("End_Dt") == null)
                {
                    lbl_status.Text = "Contact module .. add field End_Dt.";
                    Application.DoEvents();
                    CreateFieldDate("End_Dt");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra1_Yn") == null)
                {
                    lbl_status.Text = "Contact module .. add field Extra1_Yn.";
                    Application.DoEvents();
                    // Only Extra1_Yn uses CreateYesNoField. Extra5_Yn, Extra6_Yn, Extra7_Yn and
                    // Extra3_Yn are created with CreateField.
                    CreateYesNoField("Extra1_Yn");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra1_Co") == null)
                {
                    lbl_status.Text = "Contact module .. add Extra1_Co.";
                    Application.DoEvents();
                    CreateField("Extra1_Co");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra10_DA") == null)
                {
                    lbl_status.Text = "Contact module .. add Extra10_Da.";
                    Application.DoEvents();
                    CreateField("Extra10_DA");
                }
            }
            catch
            {
            }
            try
            {
                // Text32 is tried twice. This first attempt uses CreateField, and the next step
                // falls back to CreateCharField.
                if (FindContactOrCompanyField("Text32") == null)
                {
                    lbl_status.Text = "Contact module .. installing field Text32..";
                    Application.DoEvents();
                    CreateField("Text32");
                }
            }
            catch
            {
            }
            try
            {
                // The lookup is repeated instead of relying on the first attempt's outcome.
                // CreateCharField therefore runs only when Text32 still cannot be found, for
                // example when CreateField threw and the empty catch above swallowed the
                // exception.
                if (FindContactOrCompanyField("Text32") == null)
                {
                    lbl_status.Text = "Contact module .. installing field Text32..";
                    Application.DoEvents();
                    CreateCharField("Text32");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra1_DA") == null)
                {
                    lbl_status.Text = "Contact module .. installing field Extra1_DA..";
                    Application.DoEvents();
                    CreateField("Extra1_DA");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Text60") == null)
                {
                    lbl_status.Text = "Contact module .. installing field Text60..";
                    Application.DoEvents();
                    CreateField("Text60");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra2_DA") == null)
                {
                    lbl_status.Text = "Contact module .. installing field Extra2_DA..";
                    Application.DoEvents();
                    CreateField("Extra2_DA");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Extra3_Yn") == null)
                {
                    lbl_status.Text = "Contact module .. installing field Extra3_Yn..";
                    Application.DoEvents();
                    CreateField("Extra3_Yn");
                }
            }
            catch
            {
            }
            try
            {
                if (FindContactOrCompanyField("Text61") == null)
                {
                    lbl_status.Text = "Contact module .. installing field Text61..";
                    Application.DoEvents();
                    // This is the last field step. Its catch leads straight to the closing status
                    // update and the unlock, so an error while creating Text61 still ends with the
                    // lock released.
                    CreateCharField("Text61");
                }
            }
            catch
            {
            }

            // Runs after all field steps, whichever of them failed. This text is the last one set,
            // so it stays on the label after the method returns.
            lbl_status.Text = "Contact module .. inserting full access";
            Application.DoEvents();
            // Releases the lock taken with DatabaseLockReason.SchemaChange at the start. Every
            // schema change above is made while that lock is held.
            actFramework.Database.UnlockDatabase();
        }

        /// <summary>
        /// Returns the first contact field whose alias contains the given text, else such a
        /// company field, else null.
        /// </summary>
        public static MutableEntityFieldDescriptor FindContactOrCompanyField(string alias)
        {
            // The cast on the left operand gives the ?? expression the type
            // MutableEntityFieldDescriptor. A null from FindContactField stays null after the
            // cast, so the company lookup then runs. A non-null result of another type would throw
            // InvalidCastException instead of falling back. For example, a name that matches only
            // a company field gets null from the contact lookup and the company field from the
            // second.
            return (MutableEntityFieldDescriptor)FindContactField(alias) ?? FindCompanyField(alias);
        }
    }
}
