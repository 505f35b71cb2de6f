/*
 * Adds a fixed set of columns and one table to the database reached through actFramework.Database,
 * one item at a time, while the database is held. Build5Company first locks the database through
 * tbl or switches it to single-user mode with SQL. It then runs a sequence of independent blocks,
 * each guarded by a null check on a named entry of actFramework.Database.Cursors and wrapped in
 * its own empty catch, so a failing block is skipped and the next one still runs. Each block picks
 * one of two routes on files_flag: a call on the shared TableHandler field tbl, or raw SQL Server
 * statements sent through ExecuteCommand. Afterwards the database is handed back by the matching
 * route and lbl_status reports completion, with QuoteName bracketing the database name spliced
 * into the two ALTER DATABASE statements.
 */
using System;
using System.Windows.Forms;
using Act.Framework.Handlers;
using Act.Framework;
namespace CalviVex.SchemaUtility
{
    public partial class Form1 : Form
    {
        // Nothing sets files_flag, so every change goes through tbl.
        private bool files_flag;
        /// <summary>
        /// The single TableHandler used for the opening lock, every tbl-route field and table
        /// creation, and the closing LockDatabase call. It is created by the field initializer, so
        /// all calls in one Build5Company run go through the same instance.
        /// </summary>
        private TableHandler tbl = new TableHandler();

        /// <summary>
        /// Runs the schema change in a fixed order: hold the database, run each guarded creation
        /// block, release the database, report. Nothing is returned and no block's failure reaches
        /// the caller; the only visible progress is lbl_status.Text, which a block updates only
        /// after its creation step finished without throwing. Running it again repeats every block
        /// whose guard still passes; on the SQL route a column that already exists makes SQL Server
        /// reject the ADD, and that block's catch absorbs it.
        /// </summary>
        public void Build5Company()
        {
            // The opening and closing steps test files_flag the same way, so each route is closed
            // at the end by its own counterpart: tbl.LockDatabase with tbl.LockDatabase,
            // SINGLE_USER with MULTI_USER.
            if (files_flag == false)
            {
                // Taken before any block runs, so all creation steps below happen under it. This
                // call is not inside a try, so an exception here leaves the method before any
                // schema change or closing step.
                tbl.LockDatabase(actFramework.Database, DatabaseLockReason.SchemaUtility);
            }
            else
            {
                // SINGLE_USER WITH ROLLBACK IMMEDIATE disconnects other sessions and rolls back
                // their open transactions at once instead of waiting for them, so the ALTER TABLE
                // statements below do not wait on other users' locks. The database name is spliced
                // into the statement text, which is why it goes through QuoteName.
                actFramework.Database.ExecuteCommand("ALTER DATABASE " + QuoteName(actFramework.Database.Name) + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
            }
            lbl_status.Refresh();
            // This text stays on the label if no block below reaches its own status update.
            lbl_status.Text = "Executing 5.0 Custom Field Creation";
            // Every block from here on has the same shape: a try, a null check on Cursors for the
            // target table name, one creation step on the chosen route, a status update, and an
            // empty catch. Because each catch swallows everything, a failure in one block neither
            // stops later blocks nor reaches the caller.
            try
            {
                // The guard looks up the table name, not the column, so all blocks for the same
                // table pass or skip together. When the lookup is non-null the block does nothing
                // and the status text stays as it was.
                if (actFramework.Database.Cursors["tblCompreh"] == null)
                {
                    // This is the only block without a files_flag check, so it calls
                    // tbl.CreateField on both routes.
                    tbl.CreateField("tblCompreh", "optype", "Int", null, null);

                    lbl_status.Text = "Executing Custom Field Creation for - tblCompReh.optype datatype as Int";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblactivity"] == null)
                {
                    if (!files_flag)
                    {
                        // The tbl route here passes a default of "0" and a fifth argument
                        // "disabled"; every other CreateField call in this method passes null for
                        // both.
                        tbl.CreateField("tblactivity", "tkBothcheckOp", "bit", "0", "disabled");
                    }
                    else
                    {
                        // Added without NOT NULL or a default, so rows already in the table hold
                        // NULL in the new column at this point.
                        actFramework.Database.ExecuteCommand("alter table tblactivity add tkBothcheckOp BIT");
                        // The default constraint is added in its own statement without a name, so
                        // SQL Server generates one. A default applies only to rows inserted later,
                        // not to rows already present.
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblactivity ADD DEFAULT 0 FOR tkBothcheckOp");
                        // Backfills rows that existed before the column was added: after the two
                        // statements above they hold NULL, and this sets each of them to 0, so old
                        // and new rows agree.
                        actFramework.Database.ExecuteCommand("UPDATE tblactivity SET tkBothcheckOp = 0");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblactivity.tkBothcheckOp";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSalesQuote"] == null)
                {
                    if (!files_flag)
                    {
                        // The tbl route passes the type as a lowercase string with null for the
                        // last two arguments; the SQL route spells the same type in an ALTER TABLE
                        // ADD.
                        tbl.CreateField("tblSalesQuote", "SQ_ConAddr", "int", null, null);
                    }
                    else
                    {
                        // Declared NULL with no default, so existing rows keep NULL and no
                        // backfill UPDATE follows, unlike the tkBothcheckOp and ECI_ columns.
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSalesQuote ADD SQ_ConAddr INT NULL");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSalesQuote.SQ_ConAddr";
                }
            }
            catch { }
            try
            {
                // Same guard as the SQ_ConAddr block; if that block's step threw, this one still
                // runs, since each sits in its own try.
                if (actFramework.Database.Cursors["tblSalesQuote"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSalesQuote", "SQ_Contact", "int", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSalesQuote ADD SQ_Contact INT NULL");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSalesQuote.SQ_Contact";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSaleslEINV"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSaleslEINV", "SI_ConAddr", "int", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSaleslEINV ADD SI_ConAddr INT NULL");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSaleslEINV.SI_ConAddr";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSaleslEINV"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSaleslEINV", "SI_Contact", "int", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSaleslEINV ADD SI_Contact INT NULL");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSaleslEINV.SI_Contact";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSalesOrders"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSalesOrders", "SO_ConAddr", "int", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSalesOrders ADD SO_ConAddr INT NULL");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSalesOrders.SO_ConAddr";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSalesOrders"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSalesOrders", "SO_Contact", "int", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSalesOrders ADD SO_Contact INT NULL");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSalesOrders.SO_Contact";
                }
            }
            catch { }
            try
            {
                // The four tblIS_SaleslEINV_SM blocks add FLOAT columns. On the SQL route each ADD
                // carries a default of 0.00; the tbl route passes no default.
                if (actFramework.Database.Cursors["tblIS_SaleslEINV_SM"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblIS_SaleslEINV_SM", "ECI_Amt", "float", null, null);
                    }
                    else
                    {
                        // In SQL Server, ADD with DEFAULT on a nullable column and no WITH VALUES
                        // leaves existing rows NULL and applies the default only to later inserts;
                        // the UPDATE on the next line fills the existing rows.
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblIS_SaleslEINV_SM ADD ECI_Amt FLOAT DEFAULT 0.00");
                        // A row present before the ALTER goes from NULL to 0.00 here; rows
                        // inserted afterwards already get 0.00 from the default.
                        actFramework.Database.ExecuteCommand("UPDATE tblIS_SaleslEINV_SM SET ECI_Amt = 0.00");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblIS_SaleslEINV_SM.ECI_Amt";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblIS_SaleslEINV_SM"] == null)
                {
                    // The branches are written in the opposite order to the neighbouring blocks,
                    // testing files_flag rather than !files_flag, but each value selects the same
                    // route: true runs the SQL statements, false calls tbl.CreateField.
                    if (files_flag)
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblIS_SaleslEINV_SM ADD ECI_Base FLOAT DEFAULT 0.00");
                        actFramework.Database.ExecuteCommand("UPDATE tblIS_SaleslEINV_SM SET ECI_Base = 0.00");
                    }
                    else
                    {
                        tbl.CreateField("tblIS_SaleslEINV_SM", "ECI_Base", "float", null, null);
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblIS_SaleslEINV_SM.ECI_Base";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblIS_SaleslEINV_SM"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblIS_SaleslEINV_SM", "ECI_GstPer", "float", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblIS_SaleslEINV_SM ADD ECI_GstPer FLOAT DEFAULT 0.00");
                        actFramework.Database.ExecuteCommand("UPDATE tblIS_SaleslEINV_SM SET ECI_GstPer = 0.00 ");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblIS_SaleslEINV_SM.ECI_GstPer";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblIS_SaleslEINV_SM"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblIS_SaleslEINV_SM", "ECI_GstAmt", "float", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblIS_SaleslEINV_SM ADD ECI_GstAmt FLOAT DEFAULT 0.00");
                        actFramework.Database.ExecuteCommand("UPDATE tblIS_SaleslEINV_SM SET ECI_GstAmt = 0.00");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblIS_SaleslEINV_SM.ECI_GstAmt";
                }
            }
            catch { }
            try
            {
                // A single VARCHAR(50) column on tblco. Neither route supplies a default, so
                // nothing in this block sets values for existing rows.
                if (actFramework.Database.Cursors["tblco"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblco", "EInvEncrKey", "varchar(50)", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblco ADD EInvEncrKey VARCHAR(50)");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblco.EInvEncrKey";
                }
            }
            catch { }
            try
            {
                // This block creates a whole table instead of a column. The same Cursors check
                // guards the SrNo and fieldname blocks for tblSQ_Refer further down.
                if (actFramework.Database.Cursors["tblSQ_Refer"] == null)
                {
                        if (files_flag)
                        {
                            // rowid is an IDENTITY(1,1) clustered primary key, so SQL Server
                            // numbers rows 1, 2, 3 and so on in insert order. If the table already
                            // exists this statement throws, and the ALTER below is skipped because
                            // it shares the same try.
                            actFramework.Database.ExecuteCommand(@"CREATE TABLE [dbo].[tblSQ_Refer]
                                                            (
                                                            [rowid]  INT IDENTITY (1, 1) NOT NULL,
                                                            [rdocid] INT NULL,
                                                            [SrNo]   INT NULL,
                                                            PRIMARY KEY CLUSTERED ([rowid] ASC)
                                                            );");
                        // The remaining columns are added right after creation, while the table is
                        // still empty. That is why tblitemno can be INT NOT NULL without a
                        // default, which SQL Server refuses on a table that has rows. Many numeric
                        // and bit columns default to 0, userinserted defaults to the literal
                        // 'admin', and dateinserted takes getdate() at insert time.
                        actFramework.Database.ExecuteCommand(@"ALTER TABLE [dbo].[tblSQ_Refer] 
                                                             ADD [tblitem]              VARCHAR (Max) NULL,
                                                             [LinkDesc]             VARCHAR (500) NULL,
                                                             [Remarks]              VARCHAR (500) NULL,
                                                             [tblitemno]            INT           NOT NULL,
                                                             [fieldname]            VARCHAR (100) NULL,
                                                             [bitDelete]            BIT           DEFAULT ((0)) NULL,
                                                             [ContentType]          VARCHAR(500)  NULL,
                                                             [InputSizeWidth]       INT           DEFAULT ((0)) NULL,
                                                             [InputSizeHeight]      INT           DEFAULT ((0)) NULL,
                                                             [ImgSizeWidth]         INT           DEFAULT ((0)) NULL,
                                                             [ImgSizeHeight]        INT           DEFAULT ((0)) NULL,
                                                             [Output]               VARCHAR(Max)   NULL,
                                                             [GridSelect]           INT           DEFAULT ((0)) NULL,
                                                             [Filters]              VARCHAR (5000) NULL,
                                                             [InputObject]          INT           DEFAULT ((0)) NULL,
                                                             [LinkSelect]           INT           DEFAULT ((0)) NULL,
                                                             [ColExpr]              VARCHAR (MAX) NULL,
                                                             [ColumnHead]           VARCHAR (250) NULL,
                                                             [ColumnHeadFont]       VARCHAR (250) NULL,
                                                             [ColumnHeadFontSize]   INT           DEFAULT ((0)) NULL,
                                                             [ColumnHeadFontColor]  BIGINT        DEFAULT ((0)) NULL,
                                                             [ColumnHeadFontStyle]  VARCHAR(1000)   NULL,
                                                             [ColumnWidth]          INT           DEFAULT ((0)) NULL,
                                                             [LockVisibility]       BIT           DEFAULT ((0)) NULL,
                                                             [TextWrap]             BIT           DEFAULT ((0)) NULL,
                                                             [TextAlign]            INT           DEFAULT ((0)) NULL,
                                                             [ShowCheckBox]         BIT           DEFAULT ((0)) NULL,
                                                             [ColumnColor]          BIGINT        DEFAULT ((0)) NULL,
                                                             [ColumnFont]           VARCHAR (250) NULL,
                                                             [ColumnFontSize]       INT           DEFAULT ((0)) NULL,
                                                             [ColumnFontColor]      BIGINT        DEFAULT ((0)) NULL,
                                                             [ColumnFontStyle]      VARCHAR(max)   NULL,
                                                             [HeadJustification]    INT           DEFAULT ((0)) NULL,
                                                             [ColActAdvFormat]      VARCHAR(max)   NULL,
                                                             [MasterItem]           BIT           NULL,
                                                             [ItemColor]            BIGINT        DEFAULT ((0)) NULL,
                                                             [CanUpdate]            BIT           DEFAULT ((0)) NULL,
                                                             [UpdateField]          VARCHAR (250) NULL,
                                                             [DefaultValueScript]   VARCHAR (MAX) NULL,
                                                             [ImgName]              VARCHAR (250) NULL,
                                                             [ImgFont]              VARCHAR (250) NULL,
                                                             [ImgFontSize]          INT           DEFAULT ((0)) NULL,
                                                             [ImgFontColor]         BIGINT        DEFAULT ((0)) NULL,
                                                             [ImgFontStyle]         VARCHAR(800)   NULL,
                                                             [ImgJustification]     INT           DEFAULT ((0)) NULL,
                                                             [ImgTransparency]      INT           DEFAULT ((0)) NULL,
                                                             [ImgSizeMode]          INT           DEFAULT ((0)) NULL,
                                                             [LinkClickOpen]        BIT           NULL,
                                                             [ImgLink]              VARCHAR (800) NULL,
                                                                [Serialno] INT NULL, 
                                                                [ProjectCode] VARCHAR(50) NULL, 
                                                                [userinserted] varchar(50) default 'admin',
                                                                [dateinserted]  DATETIME           DEFAULT (getdate()),
                                                                [AppId] INT DEFAULT ((0)) NULL,
                                                             [SeriseData]                 BIT           DEFAULT ((0)) NULL
                                                            )");
                        }
                        else
                        {
                            // The tbl route passes only the table name, so the column list above
                            // belongs to the SQL route alone; the two blocks below add SrNo and
                            // fieldname through tbl.CreateField.
                            tbl.CreateTable("tblSQ_Refer");
                        }
                        lbl_status.Text = "Executing Custom Table tblSQ_Refer Creation";
                    
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSQ_Refer"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSQ_Refer", "SrNo", "int", null, null);
                    }
                    else
                    {
                        // SrNo already appears in the CREATE TABLE statement above, so once that
                        // table exists SQL Server rejects this duplicate ADD. The catch absorbs it
                        // and the status line keeps its previous text.
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSQ_Refer ADD SrNo INT NULL");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for -  tblSQ_Refer.SrNo";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSalesQuote"] == null)
                {
                    if (!files_flag)
                    {
                        // This and the next three blocks add four columns to tblSalesQuote on the
                        // same pattern as SQ_ConAddr: no default and no backfill on either route.
                        tbl.CreateField("tblSalesQuote", "SQ_Charges", "varchar(500)", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSalesQuote ADD SQ_Charges VARCHAR(500)");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSalesQuote.SQ_Charges";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSalesQuote"] == null)
                {
                    if (!files_flag)
                    {
                        // NUMERIC(25,2) keeps exactly two decimal places, so a value such as
                        // 12.345 is stored rounded to 12.35. This differs from the FLOAT columns
                        // on tblIS_SaleslEINV_SM.
                        tbl.CreateField("tblSalesQuote", "SQ_SCharges", "numeric(25,2)", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSalesQuote ADD SQ_SCharges NUMERIC(25,2)");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSalesQuote.SQ_SCharges";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSalesQuote"] == null)
                {
                    if (!files_flag)
                    {
                        // VARCHAR(5) holds at most five characters.
                        tbl.CreateField("tblSalesQuote", "SQ_Rchrg", "varchar(5)", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSalesQuote ADD SQ_Rchrg VARCHAR(5)");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSalesQuote.SQ_Rchrg";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSalesQuote"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSalesQuote", "SQ_Payee", "varchar(50)", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSalesQuote ADD SQ_Payee VARCHAR(50)");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSalesQuote.SQ_Payee";
                }
            }
            catch { }
            try
            {
                // The same four columns as on tblSalesQuote are added to tblSaleslEINV with SI_
                // names and identical types, one block each.
                if (actFramework.Database.Cursors["tblSaleslEINV"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSaleslEINV", "SI_Charges", "varchar(500)", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSaleslEINV ADD SI_Charges VARCHAR(500)");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSaleslEINV.SI_Charges";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSaleslEINV"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSaleslEINV", "SI_SCharges", "numeric(25,2)", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSaleslEINV ADD SI_SCharges NUMERIC(25,2)");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSaleslEINV.SI_SCharges";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSaleslEINV"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSaleslEINV", "SI_Rchrg", "varchar(5)", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSaleslEINV ADD SI_Rchrg VARCHAR(5)");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSaleslEINV.SI_Rchrg";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSaleslEINV"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSaleslEINV", "SI_Payee", "varchar(50)", null, null);
                    }
                    else
                    {
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSaleslEINV ADD SI_Payee VARCHAR(50)");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSaleslEINV.SI_Payee";
                }
            }
            catch { }
            try
            {
                if (actFramework.Database.Cursors["tblSQ_Refer"] == null)
                {
                    if (!files_flag)
                    {
                        tbl.CreateField("tblSQ_Refer", "fieldname", "varchar(100)", null, null);
                    }
                    else
                    {
                        // fieldname is also among the columns in the table's second ALTER
                        // statement, so the same duplicate-column case as SrNo applies here.
                        actFramework.Database.ExecuteCommand("ALTER TABLE tblSQ_Refer ADD fieldname VARCHAR(100) NULL");
                    }
                    lbl_status.Text = "Executing Custom Field Creation for - tblSQ_Refer.fieldname";
                }
            }
            catch { }
            // Reached whenever the opening lock step did not throw, because every block in between
            // catches its own exceptions.
            if (files_flag == false)
            {
                // Called with DatabaseLockReason.Unknown on the same database object, where the
                // opening call used DatabaseLockReason.SchemaUtility.
                tbl.LockDatabase(actFramework.Database, DatabaseLockReason.Unknown);
            }
            else
            {
                // Returns the database to MULTI_USER so other sessions can connect again after the
                // SINGLE_USER switch at the top. It runs only when control reaches this point,
                // which the per-block catches make the normal case.
                actFramework.Database.ExecuteCommand("ALTER DATABASE " + QuoteName(actFramework.Database.Name) + " SET MULTI_USER");
            }
            // Set whenever control reaches here, whether or not blocks above caught an exception,
            // since those failures are not recorded anywhere.
            lbl_status.Text = "5.0 Custom Fields Creation Completed Successfully";
        }

        /// <summary>
        /// Turns a database name into a bracket-quoted SQL Server identifier for the ALTER DATABASE
        /// text at the start and end of Build5Company.
        /// </summary>
        private static string QuoteName(string name)
        {
            // Each ] is doubled so it stays part of the name instead of closing the brackets:
            // "Sales]Db" becomes "[Sales]]Db]". A null name is first replaced by the empty string,
            // giving "[]".
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }
    }
}
