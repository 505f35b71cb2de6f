/*
 * Makes sure a fixed list of company fields exists in the database and creates only those that are
 * missing. The work runs in four batches, and each batch sits between a schema-change lock and an
 * unlock. Inside a batch every field goes through the same steps: look it up with GetCompanyField,
 * and only if that returns null, show a status string, pump the message loop and call one of three
 * creation helpers. Field names and status texts are either literals or come from GetString, which
 * turns an id into "#" plus the id.
 */
using System.Windows.Forms;
using Act.Framework;

namespace CalviVex.SchemaUtility
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Running this again is harmless because each creation is guarded by a null lookup, so on
		/// a second run only fields that were still missing are created. It must run on the thread
		/// that owns lbl_status, since it writes the label directly between database calls.
		/// </summary>
		public void BuildCompany()
		{
			// Status id 562 shows as "#562" and marks the start of the run before any lock is
			// taken.
			lbl_status.Text = GetString(562);
			// The status change would otherwise not paint until the whole method returned, because
			// the lookups and creations that follow keep this thread busy.
			Application.DoEvents();

			// Each batch takes the lock for schema changes before its first field and releases it
			// only after its last field has been checked.
			actFramework.Database.LockDatabase(DatabaseLockReason.SchemaChanges);
			// Each field has its own try with an empty catch, so a failure on one field only skips
			// that field and moves on to the next. A failure inside a block does not stop later
			// blocks or the batch's unlock.
			try
			{
				// The same GetString(6178) call names both the lookup and the creation, so both
				// see "#6178". If they differed, a field would be created under one name and
				// looked for under another on every run.
				if (GetCompanyField(GetString(6178)) == null)
				{
					lbl_status.Text = GetString(6226);
					Application.DoEvents();
					// The helper is chosen per field: CreateCompField here, CreateCompCharField
					// for names such as TIME_FORMAT, and CreateCompFieldDate for GetString(6296)
					// and CP_RECV_ACCR.
					CreateCompField(GetString(6178));
				}
			}
			catch
			{
			}
			try
			{
				// From here the first batch mixes literal field names with GetString names. The
				// literal names are passed unchanged to both GetCompanyField and the creation
				// helper.
				if (GetCompanyField("TIME_FORMAT") == null)
				{
					lbl_status.Text = GetString(2776);
					Application.DoEvents();
					CreateCompCharField("TIME_FORMAT");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(6296)) == null)
				{
					lbl_status.Text = GetString(6340);
					Application.DoEvents();
					// Uses the date helper, like CP_RECV_ACCR and CO_ACCT_CYCLE_DATE later on.
					CreateCompFieldDate(GetString(6296));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("DATE_FORMAT") == null)
				{
					lbl_status.Text = GetString(2614);
					Application.DoEvents();
					CreateCompCharField("DATE_FORMAT");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("ALT_DATE_FORMAT") == null)
				{
					lbl_status.Text = GetString(2704);
					Application.DoEvents();
					CreateCompCharField("ALT_DATE_FORMAT");
				}
			}
			catch
			{
			}
			try
			{
				// REG_KEY and CP_REGKEY are separate names, and each is checked and created on its
				// own.
				if (GetCompanyField("REG_KEY") == null)
				{
					lbl_status.Text = GetString(2848);
					Application.DoEvents();
					CreateCompCharField("REG_KEY");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CP_NEXT_NUMBER") == null)
				{
					lbl_status.Text = GetString(2930);
					Application.DoEvents();
					CreateCompField("CP_NEXT_NUMBER");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CP_RECV_ACCR") == null)
				{
					lbl_status.Text = GetString(3020);
					Application.DoEvents();
					CreateCompFieldDate("CP_RECV_ACCR");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CP_BANK_ACCOUNT") == null)
				{
					lbl_status.Text = GetString(3114);
					Application.DoEvents();
					CreateCompCharField("CP_BANK_ACCOUNT");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("ACTIVE_FIELD_COUNT") == null)
				{
					lbl_status.Text = GetString(3366);
					Application.DoEvents();
					CreateCompField("ACTIVE_FIELD_COUNT");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("LANGUAGE_NUMBER") == null)
				{
					lbl_status.Text = GetString(3426);
					Application.DoEvents();
					CreateCompField("LANGUAGE_NUMBER");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("SHOW_HIDDEN_PANEL") == null)
				{
					lbl_status.Text = GetString(3488);
					Application.DoEvents();
					CreateCompField("SHOW_HIDDEN_PANEL");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("HIDE_SHORTCUT_BAR") == null)
				{
					lbl_status.Text = GetString(3544);
					Application.DoEvents();
					CreateCompField("HIDE_SHORTCUT_BAR");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("HIDE_LINK_BAR") == null)
				{
					lbl_status.Text = GetString(3596);
					Application.DoEvents();
					CreateCompField("HIDE_LINK_BAR");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("TAB_DIRECTION") == null)
				{
					lbl_status.Text = GetString(3672);
					Application.DoEvents();
					CreateCompCharField("TAB_DIRECTION");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("PROMPT_OPTION") == null)
				{
					lbl_status.Text = GetString(3846);
					Application.DoEvents();
					CreateCompCharField("PROMPT_OPTION");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("PRINT_BATCH_SWAP_TIME") == null)
				{
					lbl_status.Text = GetString(3922);
					Application.DoEvents();
					CreateCompField("PRINT_BATCH_SWAP_TIME");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("ALT_CURRENCY_COUNT") == null)
				{
					lbl_status.Text = GetString(4018);
					Application.DoEvents();
					CreateCompField("ALT_CURRENCY_COUNT");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CP_REGKEY") == null)
				{
					lbl_status.Text = GetString(4096);
					Application.DoEvents();
					CreateCompCharField("CP_REGKEY");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CP_REGKEY_ACCT") == null)
				{
					lbl_status.Text = GetString(4172);
					Application.DoEvents();
					CreateCompField("CP_REGKEY_ACCT");
				}
			}
			catch
			{
			}
			// Ends the first batch without a closing status, so the label still shows the last
			// field created, or "#562" if none were missing.
			actFramework.Database.UnlockDatabase();

			// The second batch covers the CO_ fields and takes a fresh lock.
			actFramework.Database.LockDatabase(DatabaseLockReason.SchemaChanges);
			try
			{
				if (GetCompanyField("CO_STORE") == null)
				{
					// Status id 1542 is shared by CO_STORE, CO_INV_STR_NO and user_key, so the
					// label reads "#1542" for each of them.
					lbl_status.Text = GetString(1542);
					Application.DoEvents();
					CreateCompField("CO_STORE");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_ACCT_CYCLE_DATE") == null)
				{
					lbl_status.Text = GetString(4284);
					Application.DoEvents();
					CreateCompFieldDate("CO_ACCT_CYCLE_DATE");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_DEFAULT_BU_CREDIT") == null)
				{
					lbl_status.Text = GetString(4368);
					Application.DoEvents();
					CreateCompField("CO_DEFAULT_BU_CREDIT");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_ACCT_DEFAULT_RT") == null)
				{
					lbl_status.Text = GetString(4438);
					Application.DoEvents();
					CreateCompField("CO_ACCT_DEFAULT_RT");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_ACCT_DEFAULT_DT") == null)
				{
					lbl_status.Text = GetString(4508);
					Application.DoEvents();
					CreateCompField("CO_ACCT_DEFAULT_DT");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_SLSREP_TRAN_TYPE") == null)
				{
					lbl_status.Text = GetString(4578);
					Application.DoEvents();
					CreateCompField("CO_SLSREP_TRAN_TYPE");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_DISC_TRAN_TYPE") == null)
				{
					lbl_status.Text = GetString(4648);
					Application.DoEvents();
					CreateCompField("CO_DISC_TRAN_TYPE");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_TAX_RATE") == null)
				{
					lbl_status.Text = GetString(4718);
					Application.DoEvents();
					CreateCompField("CO_TAX_RATE");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_STK_INTO_EXP_DAY") == null)
				{
					lbl_status.Text = GetString(4788);
					Application.DoEvents();
					CreateCompField("CO_STK_INTO_EXP_DAY");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_DEBIT_DAYS") == null)
				{
					lbl_status.Text = GetString(4858);
					Application.DoEvents();
					CreateCompField("CO_DEBIT_DAYS");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_CRM_PROMPT_TYPE") == null)
				{
					lbl_status.Text = GetString(4928);
					Application.DoEvents();
					CreateCompField("CO_CRM_PROMPT_TYPE");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_ALLOC_SORT_KEY") == null)
				{
					lbl_status.Text = GetString(4998);
					Application.DoEvents();
					CreateCompField("CO_ALLOC_SORT_KEY");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_SPIFF_PAYEE") == null)
				{
					lbl_status.Text = GetString(5068);
					Application.DoEvents();
					CreateCompField("CO_SPIFF_PAYEE");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_INV_TOTAL_COMMENT") == null)
				{
					lbl_status.Text = GetString(5138);
					Application.DoEvents();
					CreateCompField("CO_INV_TOTAL_COMMENT");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_INV_PREFIX") == null)
				{
					lbl_status.Text = GetString(5210);
					Application.DoEvents();
					CreateCompField("CO_INV_PREFIX");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("CO_INV_STR_NO") == null)
				{
					// Same status as CO_STORE, so from the label alone a maintainer cannot tell
					// which of these two fields is being created.
					lbl_status.Text = GetString(1542);
					Application.DoEvents();
					CreateCompField("CO_INV_STR_NO");
				}
			}
			catch
			{
			}
			// "#1582" is shown before the unlock in both the second and third batches, so it can
			// appear twice in one run.
			lbl_status.Text = GetString(1582);
			Application.DoEvents();
			// Releasing between batches breaks the long run of schema changes into shorter locked
			// spans.
			actFramework.Database.UnlockDatabase();

			// The third batch covers stock, IP_ and EP_ fields and user_key.
			actFramework.Database.LockDatabase(DatabaseLockReason.SchemaChanges);
			try
			{
				if (GetCompanyField("CHECK_AVAILABLE_QTY") == null)
				{
					lbl_status.Text = GetString(5310);
					Application.DoEvents();
					CreateCompField("CHECK_AVAILABLE_QTY");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("DEFAULT_WH_CODE") == null)
				{
					lbl_status.Text = GetString(5376);
					Application.DoEvents();
					CreateCompField("DEFAULT_WH_CODE");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("DEFAULT_LOCATION") == null)
				{
					lbl_status.Text = GetString(5442);
					Application.DoEvents();
					CreateCompField("DEFAULT_LOCATION");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("IP_DATABASE") == null)
				{
					lbl_status.Text = GetString(5508);
					Application.DoEvents();
					CreateCompField("IP_DATABASE");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("IP_USER") == null)
				{
					lbl_status.Text = GetString(5574);
					Application.DoEvents();
					CreateCompField("IP_USER");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("IP_PARTITION") == null)
				{
					lbl_status.Text = GetString(5640);
					Application.DoEvents();
					CreateCompField("IP_PARTITION");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("EP_NOTEBOOK") == null)
				{
					lbl_status.Text = GetString(5706);
					Application.DoEvents();
					CreateCompField("EP_NOTEBOOK");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("EP_CURRENT_REC") == null)
				{
					lbl_status.Text = GetString(5772);
					Application.DoEvents();
					CreateCompField("EP_CURRENT_REC");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("EP_FIRST_REC") == null)
				{
					lbl_status.Text = GetString(5838);
					Application.DoEvents();
					CreateCompField("EP_FIRST_REC");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("EP_LAST_REC") == null)
				{
					lbl_status.Text = GetString(5904);
					Application.DoEvents();
					CreateCompField("EP_LAST_REC");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("EP_LOADING_REC") == null)
				{
					lbl_status.Text = GetString(5970);
					Application.DoEvents();
					CreateCompField("EP_LOADING_REC");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("EP_READING") == null)
				{
					lbl_status.Text = GetString(6036);
					Application.DoEvents();
					CreateCompField("EP_READING");
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField("EP_READ_COL_HEADING") == null)
				{
					lbl_status.Text = GetString(6104);
					Application.DoEvents();
					CreateCompField("EP_READ_COL_HEADING");
				}
			}
			catch
			{
			}
			try
			{
				// This is the only lowercase name, and it reaches the lookup exactly as written.
				if (GetCompanyField("user_key") == null)
				{
					lbl_status.Text = GetString(1542);
					Application.DoEvents();
					CreateCompField("user_key");
				}
			}
			catch
			{
			}
			// Same closing status as the second batch, shown while the lock is still held.
			lbl_status.Text = GetString(1582);
			Application.DoEvents();
			actFramework.Database.UnlockDatabase();

			// Every field in the fourth batch has a GetString name. All of them go through
			// CreateCompField.
			actFramework.Database.LockDatabase(DatabaseLockReason.SchemaChanges);
			try
			{
				// The name and status ids differ by 20 here (6406 and 6426), so the lookup checks
				// "#6406" while the label shows "#6426".
				if (GetCompanyField(GetString(6406)) == null)
				{
					lbl_status.Text = GetString(6426);
					Application.DoEvents();
					CreateCompField(GetString(6406));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(6468)) == null)
				{
					lbl_status.Text = GetString(6488);
					Application.DoEvents();
					CreateCompField(GetString(6468));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(6530)) == null)
				{
					lbl_status.Text = GetString(6550);
					Application.DoEvents();
					CreateCompField(GetString(6530));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(6592)) == null)
				{
					lbl_status.Text = GetString(6612);
					Application.DoEvents();
					CreateCompField(GetString(6592));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(6654)) == null)
				{
					lbl_status.Text = GetString(6674);
					Application.DoEvents();
					CreateCompField(GetString(6654));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(6716)) == null)
				{
					lbl_status.Text = GetString(6736);
					Application.DoEvents();
					CreateCompField(GetString(6716));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(6778)) == null)
				{
					lbl_status.Text = GetString(6798);
					Application.DoEvents();
					CreateCompField(GetString(6778));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(6840)) == null)
				{
					lbl_status.Text = GetString(6860);
					Application.DoEvents();
					CreateCompField(GetString(6840));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(6902)) == null)
				{
					lbl_status.Text = GetString(6922);
					Application.DoEvents();
					CreateCompField(GetString(6902));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(6964)) == null)
				{
					lbl_status.Text = GetString(6984);
					Application.DoEvents();
					CreateCompField(GetString(6964));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(7026)) == null)
				{
					lbl_status.Text = GetString(7046);
					Application.DoEvents();
					CreateCompField(GetString(7026));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(7088)) == null)
				{
					lbl_status.Text = GetString(7108);
					Application.DoEvents();
					CreateCompField(GetString(7088));
				}
			}
			catch
			{
			}
			try
			{
				if (GetCompanyField(GetString(7150)) == null)
				{
					// This status id is 22 above its name id rather than 20, so ids cannot be
					// derived from each other and must be written out for each field.
					lbl_status.Text = GetString(7172);
					Application.DoEvents();
					CreateCompField(GetString(7150));
				}
			}
			catch
			{
			}
			// "#7268" is the last status of the run and stays on the label after the method
			// returns.
			lbl_status.Text = GetString(7268);
			Application.DoEvents();
			// After this unlock the method holds no lock. A caller that needs the fields can rely
			// on every one that did not throw now existing.
			actFramework.Database.UnlockDatabase();
		}

		/// <summary>
		/// The code's hidden strings by id. No text ships for them, so each shows as its id.
		/// </summary>
		private static string GetString(int id)
		{
			// Any int is accepted without a check: 562 gives "#562" and -5 gives "#-5". Equal ids
			// always give equal strings, which keeps lookup names and creation names in step.
			return "#" + id;
		}

		/// <summary>
		/// A null result is the only signal that a field is missing. Whatever FindCompanyField
		/// returns is passed on unchanged, and if it throws, the caller's empty catch skips that
		/// field.
		/// </summary>
		private static Act.Framework.Companies.CompanyFieldDescriptor GetCompanyField(string name)
		{
			return FindCompanyField(name);
		}
	}
}
