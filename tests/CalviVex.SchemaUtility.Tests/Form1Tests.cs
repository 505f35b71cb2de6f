/*
 * Drives the schema utility's Form1 from start to finish against a throwaway copy of Sample.pct,
 * then checks the lines left in that text file. The constructor copies the file into a fresh temp
 * folder and starts recording status label texts; Dispose removes both the form and the folder.
 * Build fills the inputs, ticks checkboxes and clicks Build through WithDialog, whose timer
 * answers each message box and collects its text. Lines and Field then read the file back, and
 * Field turns one saved field line into a compact pipe-joined string for the assertions to
 * compare.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CalviVex.SchemaUtility.Tests
{
    /// <summary>
    /// Each test drives the dialog as a user would, on its own copy of the sample database, and
    /// then reads the database file back.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// The text of the message box a finished build shows; Build returns it alone when no step
        /// was refused, and after the refusal text when one was, as ARefusedCustomTableIsShown
        /// expects.
        /// </summary>
        private const string Success = "Successfully built - VIP";
        /// <summary>
        /// Names of the six checkboxes in groupBox1; Build ticks a box only when its name is
        /// passed, so AllBoxes ticks all six of these.
        /// </summary>
        private static readonly string[] AllBoxes = { "chk_ContactFields", "chk_CompanyFields", "chk_CustomTables", "chk_Op", "chk_5year", "chkQuotingFields" };

        /// <summary>
        /// A random folder under the temp path, so each instance works on a database file of its
        /// own.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string database;
        private readonly Form1 form = new Form1();
        /// <summary>
        /// Every text lbl_status takes during the test, in order, so a test can check the first
        /// status or whether a given one appeared at all.
        /// </summary>
        private readonly List<string> statuses = new List<string>();

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts from a fresh copy of the
        /// Sample.pct that sits beside the test assembly; File.Copy throws if it is not there.
        /// </summary>
        public Form1Tests()
        {
            Directory.CreateDirectory(folder);
            database = Path.Combine(folder, "Sample.pct");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sample.pct"), database);
            // Subscribing before any Build means statuses catches every change, including the
            // first, which BuildAddsTheCompanyFields reads as statuses[0].
            Find("lbl_status").TextChanged += (sender, e) => statuses.Add(((Control)sender).Text);
        }

        /// <summary>
        /// xUnit calls Dispose after each test; the recursive delete removes the copied database
        /// and anything else written into the folder.
        /// </summary>
        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(folder, true);
        }

        #region Jobs
        [Fact]
        public void BuildAddsTheContactFields()
        {
            Assert.Equal(Success, Build("calvivex", "chk_ContactFields"));
            // Field strips the owner and name, so a Decimal field with precision 13,2 reads
            // Extra11_Co|Decimal||13,2|False|False: alias, type, empty length, precision, not
            // mandatory, not primary key.
            Assert.Equal("Extra11_Co|Decimal||13,2|False|False", Field("Contact", "Extra11_Co"));
            Assert.Equal("Extra4_Dt|Date|||False|False", Field("Contact", "Extra4_Dt"));
            Assert.Equal("Extra1_Yn|YesNo|||False|False", Field("Contact", "Extra1_Yn"));
            Assert.Equal("Text61|Char|||False|False", Field("Contact", "Text61"));
            // Counts saved Contact fields whose names start with E or T, so any extra or missing
            // contact step changes the 24.
            Assert.Equal(24, Lines().Count(l => l.StartsWith("field\tContact\tE") || l.StartsWith("field\tContact\tT")));
            // The first Extra1_cs step adds a company field, which the second step's lookup finds.
            Assert.Equal("Extra1_cs|Char|||False|False", Field("Company", "Extra1_cs"));
            Assert.Null(Field("Contact", "Extra1_cs"));
        }

        [Fact]
        public void BuildAddsTheCompanyFields()
        {
            Assert.Equal(Success, Build("calvivex", "chk_CompanyFields"));
            // statuses[0] is the first text lbl_status took after the constructor subscribed, so
            // this pins the order of the company steps' status messages.
            Assert.Equal("#562", statuses[0]);
            Assert.Equal("#6178|Decimal||13,2|False|False", Field("Company", "#6178"));
            Assert.Equal("TIME_FORMAT|Char|||False|False", Field("Company", "TIME_FORMAT"));
            Assert.Equal("CO_ACCT_CYCLE_DATE|Date|||False|False", Field("Company", "CO_ACCT_CYCLE_DATE"));
            Assert.Equal("user_key|Decimal||13,2|False|False", Field("Company", "user_key"));
            Assert.Equal("#7150|Decimal||13,2|False|False", Field("Company", "#7150"));
            // 63 of its own and 11 of the schema fields step.
            Assert.Equal(74, Lines().Count(l => l.StartsWith("field\tCompany\t")));
        }

        [Fact]
        public void BuildAddsTheCustomTable()
        {
            Assert.Equal(Success, Build("calvivex", "chk_CustomTables"));
            // Assert.Contains on the line array needs this exact whole line, so every
            // tab-separated value must match.
            Assert.Contains("entity\tCalviVex_Integration_Log\tCalviVex_Integration_Log\tContact\tCalviVex_Integration_Log", Lines());
            // Here the lookup name has spaces while the saved alias, the first value Field
            // returns, has underscores.
            Assert.Equal("CalviVex_Integration_Log_Message|Text|250||False|False", Field("CalviVex_Integration_Log", "CalviVex Integration Log Message"));
            Assert.Equal("CalviVex_Integration_Log_DurationMs|Decimal||16,2|False|False", Field("CalviVex_Integration_Log", "CalviVex Integration Log DurationMs"));
            Assert.Equal("CalviVex_Integration_Log_Details|Blob|||False|False", Field("CalviVex_Integration_Log", "CalviVex Integration Log Details"));
            // Added in the second logon session.
            Assert.Equal("CalviVex_Integration_Log_UserId|Text|50||False|False", Field("CalviVex_Integration_Log", "CalviVex Integration Log User Id"));
            Assert.Equal("CalviVex_Integration_Log_Date13|DateTime|||False|False", Field("CalviVex_Integration_Log", "CalviVex Integration Log Date 13"));
            Assert.Equal(29, Lines().Count(l => l.StartsWith("field\tCalviVex_Integration_Log\t")));
        }

        [Fact]
        public void BuildAddsTheOpportunityFields()
        {
            Assert.Equal(Success, Build("calvivex", "chk_Op"));
            Assert.Equal("BILL_TO_CONTACT|Char|||False|False", Field("Opportunity", "BILL_TO_CONTACT"));
            Assert.Equal("SHIP_TO_CONTACT|Char|||False|False", Field("Opportunity", "SHIP_TO_CONTACT"));
            Assert.Equal("ACCOUNT_COMMENT|Char|||False|False", Field("Opportunity", "ACCOUNT_COMMENT"));
            // The ProductServices field is looked up by its name PROD_SERVICE; its alias is
            // PROD_SERVICE_COMMENT.
            Assert.Equal("PROD_SERVICE_COMMENT|Char|||False|False", Field("ProductServices", "PROD_SERVICE"));
        }

        [Fact]
        public void BuildAddsTheFiveYearFields()
        {
            // The five-year box is ticked together with the contact and company boxes, since
            // FiveYearAloneChangesNothing shows that on its own it adds none of these fields or
            // columns.
            Assert.Equal(Success, Build("calvivex", "chk_5year", "chk_ContactFields", "chk_CompanyFields"));
            Assert.Equal(28, Lines().Count(l => l.StartsWith("field\tContact\tContactField")));
            Assert.Equal("ContactField28|Decimal||13,2|False|False", Field("Contact", "ContactField28"));
            Assert.Contains("Creating ContactField28", statuses);
            // A column line carries two tab-separated values after the SQL type; both are empty
            // here, while the tblactivity line below carries 0 and disabled.
            Assert.Contains("column\ttblCompreh\toptype\tInt\t\t", Lines());
            Assert.Contains("column\ttblactivity\ttkBothcheckOp\tbit\t0\tdisabled", Lines());
            Assert.Contains("column\ttblSalesQuote\tSQ_SCharges\tnumeric(25,2)\t\t", Lines());
            Assert.Contains("column\ttblco\tEInvEncrKey\tvarchar(50)\t\t", Lines());
            Assert.Contains("table\ttblSQ_Refer", Lines());
            Assert.Contains("column\ttblSQ_Refer\tfieldname\tvarchar(100)\t\t", Lines());
            Assert.Equal(7 + 23, Lines().Count(l => l.StartsWith("column\t")));
        }

        [Fact]
        public void BuildAlwaysAddsTheSchemaFields()
        {
            // No box is ticked, so these fields come from the part of the build that runs whatever
            // the boxes say.
            Assert.Equal(Success, Build("calvivex"));
            Assert.Equal("#10146|Char|50||False|False", Field("Contact", "#10146"));
            Assert.Equal("#10302|Char|253||False|False", Field("Contact", "#10302"));
            Assert.Equal("#10558|Date|||False|False", Field("Contact", "#10558"));
            Assert.Equal("#10984|Char|60||False|False", Field("Contact", "#10984"));
            // #10146 is saved for both Contact and Company, with a length of 50 only on the
            // Contact one.
            Assert.Equal("#10146|Char|||False|False", Field("Company", "#10146"));
            Assert.Equal("#3806|Char|50||False|False", Field("Company", "#3806"));
            Assert.Equal("#10828|Memo|||False|False", Field("Contact", "#10828"));
            Assert.Equal("#10828|Memo|||False|False", Field("Company", "#10828"));
        }

        [Fact]
        public void BuildAddsTheQuotingFields()
        {
            Assert.Equal(Success, Build("calvivex", "chkQuotingFields"));
            Assert.Equal("Remote Work Preference Details|Char|50||False|False", Field("Opportunity", "Remote Work Preference Details"));
            Assert.Equal("Lead Creation Date|Date|||False|False", Field("Opportunity", "Lead Creation Date"));
            Assert.Equal("Business Stable Since|Decimal|||False|False", Field("Opportunity", "Business Stable Since"));
            Assert.Equal("Lead Creation User|Char|||False|False", Field("Opportunity", "Lead Creation User"));
            Assert.Equal("QB Product Numbers|Currency|||False|False", Field("Opportunity", "QB Product Numbers"));
            Assert.Equal("UPC #|Char|||False|False", Field("ProductServices", "UPC #"));
            Assert.Equal(2, Lines().Count(l => l.StartsWith("field\tProductServices\t")));
        }

        [Fact]
        public void ASecondBuildAddsNothing()
        {
            // Any line the second run appends makes the two arrays differ, so equality proves the
            // second run wrote nothing.
            Assert.Equal(Success, Build("calvivex", AllBoxes));
            string[] built = Lines();
            Assert.Equal(Success, Build("calvivex", AllBoxes));
            Assert.Equal(built, Lines());
        }

        [Fact]
        public void AWrongPasswordShowsTheErrorAndBuildsNothing()
        {
            // Snapshot of the untouched sample, so the last assertion fails if anything was
            // written despite the wrong password.
            string[] sample = Lines();
            // Build returns the text of every message box shown, so this also proves the error was
            // the only one.
            Assert.Equal("The password of user 'admin' is wrong.", Build("wrong", AllBoxes));
            Assert.Equal(sample, Lines());
        }

        [Fact]
        public void BrowsePutsTheChosenPathInTheTopBox()
        {
            // Mono's file dialog falls back to the desktop when its remembered folder is gone,
            // and stops at a message box when that folder is missing too.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", folder);
            // The XDG_DESKTOP_DIR value set above is process-wide and is not restored by this
            // test.
            form.Show();
            // The timer in WithDialog types the copied database's path into the file dialog and
            // clicks its Open button.
            WithDialog(((Button)Find("SideButton")).PerformClick, dialog =>
            {
                List<Control> controls = dialog.Controls.Cast<Control>().ToList();
                // Single throws unless exactly one combo box among the dialog's direct controls
                // has DropDown style, so a different dialog layout fails here.
                controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = database;
                controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
            });
            Assert.Equal(database, Find("TopInputBox").Text);
        }
        #endregion

        #region Rules
        [Fact]
        public void FiveYearAloneChangesNothing()
        {
            Assert.Equal(Success, Build("calvivex", "chk_5year"));
            // && binds tighter than ||, so a line fails the test if it is a ContactField contact
            // field or a column line other than a RowId one; RowId column lines may be present.
            Assert.DoesNotContain(Lines(), l => l.StartsWith("field\tContact\tContactField") || l.StartsWith("column\t") && !l.Contains("\tRowId\t"));
        }

        [Fact]
        public void LookupsMatchAliasesByPartAndARefusedStepIsSkipped()
        {
            // Appends, before Build logs on, a contact field named OLD5 whose alias contains
            // Extra5_Yn and a company field that already takes the name Extra1_cs; these lines end
            // in \n rather than Environment.NewLine.
            File.AppendAllText(database, "field\tContact\tOLD5\tOld Extra5_Yn\tYesNo\t\t\tFalse\tFalse\n"
                + "field\tCompany\tExtra1_cs\tLocal guide\tChar\t\t\tFalse\tFalse\n");
            Assert.Equal(Success, Build("calvivex", "chk_ContactFields"));
            // An alias that holds the name counts as the field.
            Assert.Null(Field("Contact", "Extra5_Yn"));
            // The company's Extra1_cs column is taken, so that step fails; the next step then
            // finds no alias holding Extra1_cs and adds the contact field as a primary key.
            Assert.Equal("Extra1_cs|Char|||False|True", Field("Contact", "Extra1_cs"));
            Assert.Equal("Extra6_Yn|Decimal||13,2|False|False", Field("Contact", "Extra6_Yn"));
        }

        [Fact]
        public void ARefusedCustomTableIsShown()
        {
            // The existing entity shares the name but has parent Company and another alias, and is
            // appended before Build so the custom table step meets it.
            File.AppendAllText(database, "entity\tCalviVex_Integration_Log\tCalviVex_Integration_Log\tCompany\tOther log\n");
            // Messages are joined with \n in the order shown: the refusal first, then the success
            // box, so the build carries on after the refused step.
            Assert.Equal("The entity CalviVex_Integration_Log already exists.\n" + Success, Build("calvivex", "chk_CustomTables"));
            // No field is saved for that owner, so none of the table's fields are written once the
            // table is refused.
            Assert.DoesNotContain(Lines(), l => l.StartsWith("field\tCalviVex_Integration_Log\t"));
        }
        #endregion

        /// <summary>
        /// Fills the three boxes, ticks only the named boxes, clicks Build and returns the texts of
        /// the message boxes that it shows, one a line.
        /// </summary>
        private string Build(string password, params string[] ticked)
        {
            Find("TopInputBox").Text = database;
            Find("MiddleInputBox").Text = "admin";
            Find("BottomInputBox").Text = password;
            // Only checkboxes directly inside groupBox1 are set, and each one there is cleared
            // unless named, so ticks from an earlier Build never carry over.
            foreach (CheckBox box in Find("groupBox1").Controls.OfType<CheckBox>())
            {
                box.Checked = ticked.Contains(box.Name);
            }
            List<string> messages = new List<string>();
            // The handler is called directly instead of through a button click; the timer is
            // disposed once it returns, so only dialogs opened before then are answered.
            WithDialog(() => form.button1_Click(form, EventArgs.Empty), dialog =>
            {
                // The message text is read from the dialog's private msgbox_text field by
                // reflection; for a dialog type without that field GetField returns null and the
                // GetValue call throws.
                messages.Add((string)dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
                dialog.Close();
            });
            return string.Join("\n", messages);
        }

        /// <summary>
        /// Runs the action while a timer waits for each dialog that it opens (under Mono a managed
        /// form) and hands it to answer.
        /// </summary>
        private static void WithDialog(Action action, Action<Form> answer)
        {
            // A Windows Forms timer ticks on the UI thread only while a message loop runs, so
            // answers come from inside the loops of the dialogs that action opens, while action is
            // still waiting.
            using (Timer timer = new Timer { Interval = 50 })
            {
                List<Form> answered = new List<Form>();
                timer.Tick += (sender, e) =>
                {
                    // Any open form other than Form1 that has not yet been answered counts as a
                    // dialog.
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Form1) && !answered.Contains(f));
                    if (dialog != null)
                    {
                        // Recording the form before answer runs stops a dialog that stays in
                        // OpenForms for a while after closing from being answered twice.
                        answered.Add(dialog);
                        answer(dialog);
                    }
                };
                timer.Start();
                // action runs on this thread; when it returns, the using block disposes the timer,
                // which stops its ticks.
                action();
            }
        }

        private Control Find(string name)
        {
            // Searches nested controls too; Single throws when no control or more than one has the
            // name, so a renamed control fails the test at once.
            return form.Controls.Find(name, true).Single();
        }

        private string[] Lines()
        {
            // Read fresh on each call, so assertions see what the form last wrote to the file.
            return File.ReadAllLines(database);
        }

        /// <summary>
        /// The saved field's alias, type, length, precision, mandatory and primary-key flags,
        /// joined by '|'; null when the owner has no field of that name.
        /// </summary>
        private string Field(string owner, string name)
        {
            // The trailing tab keeps a name from matching a longer one: Text6 does not match a
            // line for Text61.
            string start = "field\t" + owner + "\t" + name + "\t";
            // For field\tContact\tText61\tText61\tChar\t\t\tFalse\tFalse the start is cut off and
            // the rest becomes Text61|Char|||False|False; SingleOrDefault throws when two lines
            // save the same owner and name.
            return Lines().Where(l => l.StartsWith(start)).Select(l => l.Substring(start.Length).Replace('\t', '|')).SingleOrDefault();
        }
    }
}
