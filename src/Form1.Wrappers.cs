/*
 * Static helpers that take every argument as object, cast it to a concrete WinForms or Act
 * framework type, and forward a single property access or call, returning the result as object or
 * as a value type. They hold no state of their own: each call acts only on the instances passed
 * in, so callers own those objects and their lifetime. A cast to the wrong type throws
 * InvalidCastException, while a null reference cast to a reference type passes through as null and
 * usually fails on the member access with NullReferenceException. The layout helpers follow the
 * WinForms pattern where SuspendLayout comes before children are added and sized, and ResumeLayout
 * and PerformLayout come after.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Act.Framework;
using Act.Framework.Database;
using Act.Framework.Entities;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;
using System.ComponentModel;

namespace CalviVex.SchemaUtility
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The directory argument is cast to string, so any non-string object throws
        /// InvalidCastException before the dialog is touched.
        /// </summary>
        internal static void SetFileDialogInitialDirectory(object dialog, object directory)
        {
            ((FileDialog)dialog).InitialDirectory = (string)directory;
        }

        internal static void SetFileDialogFilter(object dialog, object filter)
        {
            ((FileDialog)dialog).Filter = (string)filter;
        }

        /// <summary>
        /// FileDialog.FilterIndex is one-based, so with a filter of "A|*.a|B|*.b" an index of 2
        /// preselects the B entry.
        /// </summary>
        internal static void SetFileDialogFilterIndex(object dialog, int index)
        {
            ((FileDialog)dialog).FilterIndex = index;
        }

        /// <summary>
        /// When true, the dialog puts the process's current directory back after it closes, so
        /// browsing to a folder does not change relative paths used later.
        /// </summary>
        internal static void SetFileDialogRestoreDirectory(object dialog, bool restore)
        {
            ((FileDialog)dialog).RestoreDirectory = restore;
        }

        internal static DialogResult ShowCommonDialog(object dialog)
        {
            // Blocks until the user closes the dialog and returns its result, which callers
            // compare against values such as DialogResult.OK.
            return ((CommonDialog)dialog).ShowDialog();
        }

        internal static object GetFileDialogFileName(object dialog)
        {
            // Read after ShowCommonDialog returns, it holds the full path of the file that was
            // picked.
            return ((FileDialog)dialog).FileName;
        }

        internal static void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        /// <summary>
        /// Any object not implementing IDisposable throws InvalidCastException, and null throws
        /// NullReferenceException.
        /// </summary>
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        /// <summary>
        /// Uses the three-string LogOn overload; LogOnWithHost below uses the four-string overload
        /// that takes a host and a database separately.
        /// </summary>
        internal static void LogOnWithCredentials(object framework, object userName, object password, object databasePath)
        {
            ((ActFramework)framework).LogOn((string)userName, (string)password, (string)databasePath);
        }

        internal static bool IsCheckBoxChecked(object checkBox)
        {
            return ((CheckBox)checkBox).Checked;
        }

        internal static object GetDatabase(object framework)
        {
            return ((ActFramework)framework).Database;
        }

        /// <summary>
        /// Forwards to DatabaseManager.UnlockDatabase on the manager passed in; LockDatabaseManager
        /// below passes a DatabaseLockReason to LockDatabase on the same type.
        /// </summary>
        internal static void UnlockDatabaseManager(object databaseManager)
        {
            ((DatabaseManager)databaseManager).UnlockDatabase();
        }

        internal static DialogResult ShowMessage(object message)
        {
            // Shows a modal box with only an OK button, so the returned result carries no user
            // choice.
            return MessageBox.Show((string)message);
        }

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it and makes ShowDialog
        /// return this value.
        /// </summary>
        internal static void SetFormDialogResult(object form, DialogResult result)
        {
            ((Form)form).DialogResult = result;
        }

        internal static object GetExceptionMessage(object exception)
        {
            return ((Exception)exception).Message;
        }

        internal static void LockDatabaseManager(object databaseManager, DatabaseLockReason reason)
        {
            ((DatabaseManager)databaseManager).LockDatabase(reason);
        }

        internal static object GetFields(object framework)
        {
            return ((ActFramework)framework).Fields;
        }

        /// <summary>
        /// Calls SuspendSchemaChangeNotification on the field manager, which is reached from the
        /// framework through GetFields.
        /// </summary>
        internal static void SuspendSchemaNotifications(object fieldManager)
        {
            ((FieldDescriptorManager)fieldManager).SuspendSchemaChangeNotification();
        }

        /// <summary>
        /// This and the other FieldDescriptor setters below act on the descriptor object passed in;
        /// SaveFieldDescriptor hands it to the manager's Save.
        /// </summary>
        internal static void SetFieldAllowEmpty(object field, bool allowEmpty)
        {
            ((FieldDescriptor)field).AllowEmpty = allowEmpty;
        }

        internal static void SetFieldIsTracked(object field, bool isTracked)
        {
            ((FieldDescriptor)field).IsTracked = isTracked;
        }

        internal static object GetFieldAttributes(object field)
        {
            return ((FieldDescriptor)field).Attributes;
        }

        /// <summary>
        /// Assigns through the collection's indexer keyed by FieldProperty; the attribute must be a
        /// FieldDescriptorAttribute or the cast throws.
        /// </summary>
        internal static void SetFieldAttribute(object attributes, FieldProperty property, object attribute)
        {
            ((FieldDescriptor.FieldDescriptorAttributeCollection)attributes)[property] = (FieldDescriptorAttribute)attribute;
        }

        internal static void SaveFieldDescriptor(object fieldManager, object field)
        {
            ((FieldDescriptorManager)fieldManager).Save((FieldDescriptor)field);
        }

        internal static void SetFieldIsPrimary(object field, bool isPrimary)
        {
            ((FieldDescriptor)field).IsPrimary = isPrimary;
        }

        internal static object GetOpportunities(object framework)
        {
            return ((ActFramework)framework).Opportunities;
        }

        /// <summary>
        /// Casts to MutableEntityManager, the type used for the managers read through
        /// GetOpportunities and GetProducts.
        /// </summary>
        internal static object GetMutableEntityFields(object entityManager)
        {
            return ((MutableEntityManager)entityManager).GetMutableEntityFieldDescriptors();
        }

        internal static object GetMemberDisplayName(object member)
        {
            return ((MemberDescriptor)member).DisplayName;
        }

        /// <summary>
        /// Uses the string == operator, which compares contents ordinally and case-sensitively:
        /// "Name" and "name" give false, two nulls give true, and null against "" gives false.
        /// </summary>
        internal static bool AreStringsEqual(object first, object second)
        {
            return (string)first == (string)second;
        }

        internal static object GetMemberName(object member)
        {
            return ((MemberDescriptor)member).Name;
        }

        internal static object GetProducts(object framework)
        {
            return ((ActFramework)framework).Products;
        }

        /// <summary>
        /// Casts to the base EntityManager, so it accepts any manager type that derives from it.
        /// </summary>
        internal static object GetEntityFieldDescriptors(object entityManager)
        {
            return ((EntityManager)entityManager).GetFieldDescriptors();
        }

        internal static void ProcessPendingEvents()
        {
            // Application.DoEvents processes queued window messages so the form can repaint during
            // long work, and can also run other event handlers before the caller continues.
            Application.DoEvents();
        }

        /// <summary>
        /// Only casts the name to string and passes it to FindContactField, returning that result
        /// unchanged; FindCompanyFieldByAlias does the same with FindCompanyField.
        /// </summary>
        internal static object FindContactFieldByAlias(object name)
        {
            return FindContactField((string)name);
        }

        internal static object FindCompanyFieldByAlias(object name)
        {
            return FindCompanyField((string)name);
        }

        internal static object GetCurrentHost(object framework)
        {
            return ((ActFramework)framework).CurrentHost;
        }

        internal static object GetCurrentDatabase(object framework)
        {
            return ((ActFramework)framework).CurrentDatabase;
        }

        /// <summary>
        /// Unlike LogOnWithCredentials, the target is named by a host and a database, both cast to
        /// string.
        /// </summary>
        internal static void LogOnWithHost(object framework, object userName, object password, object host, object database)
        {
            ((ActFramework)framework).LogOn((string)userName, (string)password, (string)host, (string)database);
        }

        internal static object GetCustomEntities(object framework)
        {
            return ((ActFramework)framework).CustomEntities;
        }

        /// <summary>
        /// The RecordType is passed through unchanged to select which custom sub-entities the
        /// manager returns.
        /// </summary>
        internal static object GetCustomSubEntitiesByType(object customEntityManager, RecordType recordType)
        {
            return ((CustomEntityManager)customEntityManager).GetCustomSubEntities(recordType);
        }

        internal static object GetCustomEntityDisplayName(object descriptor)
        {
            return ((CustomEntityDescriptor)descriptor).DisplayName;
        }

        internal static object GetCustomEntityName(object descriptor)
        {
            return ((CustomEntityDescriptor)descriptor).Name;
        }

        /// <summary>
        /// String.ToLower uses the current culture, so "Contact" becomes "contact", but results can
        /// differ by locale; a null argument throws NullReferenceException.
        /// </summary>
        internal static object ToLowerCase(object text)
        {
            return ((string)text).ToLower();
        }

        /// <summary>
        /// All arguments go through unchanged apart from the string casts, including the bool flag.
        /// </summary>
        internal static object CreateSubEntity(object customEntityManager, object name, object displayName, ParentEntity parent, bool flag, object description)
        {
            return ((CustomEntityManager)customEntityManager).CreateCustomSubEntity((string)name, (string)displayName, parent, flag, (string)description);
        }

        internal static void LogOffFramework(object framework)
        {
            ((ActFramework)framework).LogOff();
        }

        internal static object GetContacts(object framework)
        {
            return ((ActFramework)framework).Contacts;
        }

        internal static object GetContactFields(object contactManager)
        {
            return ((ContactManager)contactManager).GetContactFieldDescriptors();
        }

        internal static object GetCompanies(object framework)
        {
            return ((ActFramework)framework).Companies;
        }

        internal static object GetCompanyFields(object companyManager)
        {
            return ((CompanyManager)companyManager).GetCompanyFieldDescriptors();
        }

        /// <summary>
        /// Form1.Dispose(bool) can be called here because these helpers are members of Form1; true
        /// also releases managed components.
        /// </summary>
        internal static void DisposeForm(object form, bool disposing)
        {
            ((Form1)form).Dispose(disposing);
        }

        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        /// <summary>
        /// Identical to SuspendControlLayout, and it accepts any Control, not only a form.
        /// </summary>
        internal static void SuspendFormLayout(object form)
        {
            ((Control)form).SuspendLayout();
        }

        internal static object GetChildControls(object control)
        {
            return ((Control)control).Controls;
        }

        /// <summary>
        /// The collection is the one returned by GetChildControls or GetFormControls, and adding a
        /// control makes it a child of that collection's owner.
        /// </summary>
        internal static void AddChildControl(object controls, object control)
        {
            ((Control.ControlCollection)controls).Add((Control)control);
        }

        internal static void SetControlLocation(object control, Point location)
        {
            ((Control)control).Location = location;
        }

        internal static void SetControlName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        internal static void SetControlSize(object control, Size size)
        {
            ((Control)control).Size = size;
        }

        internal static void SetControlTabIndex(object control, int tabIndex)
        {
            ((Control)control).TabIndex = tabIndex;
        }

        /// <summary>
        /// GroupBox is the only type here cast to for TabStop, so passing any other control throws
        /// InvalidCastException.
        /// </summary>
        internal static void SetGroupBoxTabStop(object groupBox, bool tabStop)
        {
            ((GroupBox)groupBox).TabStop = tabStop;
        }

        internal static void SetControlAutoSize(object control, bool autoSize)
        {
            ((Control)control).AutoSize = autoSize;
        }

        internal static void SetCheckBoxChecked(object checkBox, bool isChecked)
        {
            ((CheckBox)checkBox).Checked = isChecked;
        }

        /// <summary>
        /// CheckState also covers Indeterminate, which the bool Checked setter above cannot
        /// express.
        /// </summary>
        internal static void SetCheckBoxCheckState(object checkBox, CheckState state)
        {
            ((CheckBox)checkBox).CheckState = state;
        }

        /// <summary>
        /// Casts to ButtonBase, so buttons, check boxes and radio buttons are all accepted.
        /// </summary>
        internal static void SetButtonUseVisualStyleBackColor(object button, bool useVisualStyle)
        {
            ((ButtonBase)button).UseVisualStyleBackColor = useVisualStyle;
        }

        internal static Color GetRedColor()
        {
            return Color.Red;
        }

        internal static void SetControlForeColor(object control, Color color)
        {
            ((Control)control).ForeColor = color;
        }

        /// <summary>
        /// A non-zero character masks every typed character; the null character '\0' turns masking
        /// off.
        /// </summary>
        internal static void SetTextBoxPasswordChar(object textBox, char passwordChar)
        {
            ((TextBox)textBox).PasswordChar = passwordChar;
        }

        /// <summary>
        /// Adds to the Click event without removing anything, so adding the same handler twice
        /// makes it run twice per click; the handler must be an EventHandler delegate.
        /// </summary>
        internal static void AddControlClickHandler(object control, object handler)
        {
            ((Control)control).Click += (EventHandler)handler;
        }

        /// <summary>
        /// AutoScaleDimensions works with AutoScaleMode below, which decides whether the dimensions
        /// are read as font or DPI units when the form scales.
        /// </summary>
        internal static void SetContainerAutoScaleDimensions(object container, SizeF dimensions)
        {
            ((ContainerControl)container).AutoScaleDimensions = dimensions;
        }

        internal static void SetContainerAutoScaleMode(object container, AutoScaleMode mode)
        {
            ((ContainerControl)container).AutoScaleMode = mode;
        }

        internal static void SetFormClientSize(object form, Size size)
        {
            ((Form)form).ClientSize = size;
        }

        internal static object GetFormControls(object form)
        {
            return ((Control)form).Controls;
        }

        internal static void SetFormControlName(object form, object name)
        {
            ((Control)form).Name = (string)name;
        }

        internal static void SetFormStartPosition(object form, FormStartPosition position)
        {
            ((Form)form).StartPosition = position;
        }

        /// <summary>
        /// With performLayout false, pending layout is deferred until PerformControlLayout or
        /// PerformFormLayout is called, so the child controls are laid out once rather than after
        /// each change.
        /// </summary>
        internal static void ResumeControlLayout(object control, bool performLayout)
        {
            ((Control)control).ResumeLayout(performLayout);
        }

        internal static void PerformControlLayout(object control)
        {
            ((Control)control).PerformLayout();
        }

        internal static void ResumeFormLayout(object form, bool performLayout)
        {
            ((Control)form).ResumeLayout(performLayout);
        }

        /// <summary>
        /// Same as PerformControlLayout, kept separate for the form itself; it forces layout to run
        /// now, after ResumeFormLayout with false.
        /// </summary>
        internal static void PerformFormLayout(object form)
        {
            ((Control)form).PerformLayout();
        }
    }
}
