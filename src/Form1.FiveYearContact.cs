/*
 * Adds up to twenty-eight contact fields in two batches of fourteen, each wrapped in a
 * schema-change database lock and released after its last field. Every field goes through
 * EnsureField, which creates only fields FindContactField cannot find, so running this again only
 * fills in the missing ones. Status label updates with Application.DoEvents keep the window
 * repainting while the work runs on the UI thread.
 */
using System.Windows.Forms;
using Act.Framework;

namespace CalviVex.SchemaUtility
{
    public partial class Form1 : Form
    {
        public void Build5Contact()
        {
            // DoEvents processes pending window messages so the new label text is painted before
            // the blocking schema calls begin.
            lbl_status.Text = "Preparing";
            Application.DoEvents();

            #region First batch
            // Because EnsureField catches every exception, a failing field cannot skip the
            // UnlockDatabase call that ends this batch.
            actFramework.Database.LockDatabase(DatabaseLockReason.SchemaChange);
            EnsureField("ContactField01", "Creating ContactField01");
            EnsureField("ContactField02", "Creating ContactField02");
            EnsureField("ContactField03", "Creating ContactField03");
            EnsureField("ContactField04", "Creating ContactField04");
            EnsureField("ContactField05", "Creating ContactField05");
            EnsureField("ContactField06", "Creating ContactField06");
            EnsureField("ContactField07", "Creating ContactField07");
            EnsureField("ContactField08", "Creating ContactField08");
            EnsureField("ContactField09", "Creating ContactField09");
            EnsureField("ContactField10", "Creating ContactField10");
            EnsureField("ContactField11", "Creating ContactField11");
            EnsureField("ContactField12", "Creating ContactField12");
            EnsureField("ContactField13", "Creating ContactField13");
            EnsureField("ContactField14", "Creating ContactField14");
            // The label changes to this text before UnlockDatabase runs, so it is what shows while
            // the unlock call blocks.
            lbl_status.Text = "Deploying";
            Application.DoEvents();
            actFramework.Database.UnlockDatabase();
            #endregion

            #region Second batch
            // The second batch takes a new lock for fields 15 to 28 after the first lock has been
            // released.
            actFramework.Database.LockDatabase(DatabaseLockReason.SchemaChange);
            EnsureField("ContactField15", "Creating ContactField15");
            EnsureField("ContactField16", "Creating ContactField16");
            EnsureField("ContactField17", "Creating ContactField17");
            EnsureField("ContactField18", "Creating ContactField18");
            EnsureField("ContactField19", "Creating ContactField19");
            EnsureField("ContactField20", "Creating ContactField20");
            EnsureField("ContactField21", "Creating ContactField21");
            EnsureField("ContactField22", "Creating ContactField22");
            EnsureField("ContactField23", "Creating ContactField23");
            EnsureField("ContactField24", "Creating ContactField24");
            EnsureField("ContactField25", "Creating ContactField25");
            EnsureField("ContactField26", "Creating ContactField26");
            EnsureField("ContactField27", "Creating ContactField27");
            EnsureField("ContactField28", "Creating ContactField28");
            lbl_status.Text = "Deploying";
            Application.DoEvents();
            actFramework.Database.UnlockDatabase();
            #endregion
        }

        /// <summary>
        /// Creates the field only when FindContactField returns null, so existing fields are left
        /// untouched. Every exception is swallowed, so one failing field never stops the remaining
        /// calls. The status text changes only when a field is actually created.
        /// </summary>
        private void EnsureField(string fieldName, string statusText)
        {
            // The try also covers the FindContactField lookup, so a lookup failure skips creation
            // of that field as well.
            try
            {
                // For example, if ContactField01 to 10 already exist, only 11 to 14 are created in
                // the first batch.
                if (FindContactField(fieldName) == null)
                {
                    lbl_status.Text = statusText;
                    Application.DoEvents();
                    CreateField(fieldName);
                }
            }
            catch
            {
            }
        }
    }
}
