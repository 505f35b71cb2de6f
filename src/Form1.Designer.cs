using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalviVex.SchemaUtility
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds the dialog; all six schema checkboxes start ticked, password box masks input.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.chk_5year = new CheckBox();
            this.chk_Op = new CheckBox();
            this.label1 = new Label();
            this.chk_CustomTables = new CheckBox();
            this.chk_CompanyFields = new CheckBox();
            this.chk_ContactFields = new CheckBox();
            this.lbl_status = new Label();
            this.TopInputBox = new TextBox();
            this.TopLabel = new Label();
            this.MiddleInputBox = new TextBox();
            this.MiddleLabel = new Label();
            this.BottomInputBox = new TextBox();
            this.BottomLabel = new Label();
            this.ActionButton = new Button();
            this.SecondButton = new Button();
            this.SideButton = new Button();
            this.chkQuotingFields = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkQuotingFields);
            this.groupBox1.Controls.Add(this.chk_5year);
            this.groupBox1.Controls.Add(this.chk_Op);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.chk_CustomTables);
            this.groupBox1.Controls.Add(this.chk_CompanyFields);
            this.groupBox1.Controls.Add(this.chk_ContactFields);
            this.groupBox1.Location = new Point(15, 98);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(373, 134);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "";
            // 
            // chk_5year
            // 
            this.chk_5year.AutoSize = true;
            this.chk_5year.Checked = true;
            this.chk_5year.CheckState = CheckState.Checked;
            this.chk_5year.Location = new Point(6, 110);
            this.chk_5year.Name = "chk_5year";
            this.chk_5year.Size = new Size(106, 17);
            this.chk_5year.TabIndex = 13;
            this.chk_5year.Text = "";
            this.chk_5year.UseVisualStyleBackColor = true;
            // 
            // chk_Op
            // 
            this.chk_Op.AutoSize = true;
            this.chk_Op.Checked = true;
            this.chk_Op.CheckState = CheckState.Checked;
            this.chk_Op.Location = new Point(145, 87);
            this.chk_Op.Name = "chk_Op";
            this.chk_Op.Size = new Size(110, 17);
            this.chk_Op.TabIndex = 12;
            this.chk_Op.Text = "";
            this.chk_Op.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(6, 17);
            this.label1.Name = "label1";
            this.label1.Size = new Size(235, 44);
            this.label1.TabIndex = 11;
            this.label1.Text = "";
            // 
            // chk_CustomTables
            // 
            this.chk_CustomTables.AutoSize = true;
            this.chk_CustomTables.Checked = true;
            this.chk_CustomTables.CheckState = CheckState.Checked;
            this.chk_CustomTables.Location = new Point(6, 87);
            this.chk_CustomTables.Name = "chk_CustomTables";
            this.chk_CustomTables.Size = new Size(91, 17);
            this.chk_CustomTables.TabIndex = 2;
            this.chk_CustomTables.Text = "";
            this.chk_CustomTables.UseVisualStyleBackColor = true;
            // 
            // chk_CompanyFields
            // 
            this.chk_CompanyFields.AutoSize = true;
            this.chk_CompanyFields.Checked = true;
            this.chk_CompanyFields.CheckState = CheckState.Checked;
            this.chk_CompanyFields.Location = new Point(145, 64);
            this.chk_CompanyFields.Name = "chk_CompanyFields";
            this.chk_CompanyFields.Size = new Size(100, 17);
            this.chk_CompanyFields.TabIndex = 1;
            this.chk_CompanyFields.Text = "";
            this.chk_CompanyFields.UseVisualStyleBackColor = true;
            // 
            // chk_ContactFields
            // 
            this.chk_ContactFields.AutoSize = true;
            this.chk_ContactFields.Checked = true;
            this.chk_ContactFields.CheckState = CheckState.Checked;
            this.chk_ContactFields.Location = new Point(6, 64);
            this.chk_ContactFields.Name = "chk_ContactFields";
            this.chk_ContactFields.Size = new Size(93, 17);
            this.chk_ContactFields.TabIndex = 0;
            this.chk_ContactFields.Text = "";
            this.chk_ContactFields.UseVisualStyleBackColor = true;
            // 
            // lbl_status
            // 
            this.lbl_status.Location = new Point(18, 251);
            this.lbl_status.Name = "lbl_status";
            this.lbl_status.Size = new Size(262, 17);
            this.lbl_status.TabIndex = 8;
            this.lbl_status.Text = "";
            // 
            // TopInputBox
            // 
            this.TopInputBox.Location = new Point(82, 12);
            this.TopInputBox.Name = "TopInputBox";
            this.TopInputBox.Size = new Size(269, 20);
            this.TopInputBox.TabIndex = 9;
            // 
            // TopLabel
            // 
            this.TopLabel.AutoSize = true;
            this.TopLabel.Location = new Point(12, 15);
            this.TopLabel.Name = "TopLabel";
            this.TopLabel.Size = new Size(53, 13);
            this.TopLabel.TabIndex = 10;
            this.TopLabel.Text = "";
            // 
            // MiddleInputBox
            // 
            this.MiddleInputBox.Location = new Point(82, 38);
            this.MiddleInputBox.Name = "MiddleInputBox";
            this.MiddleInputBox.Size = new Size(269, 20);
            this.MiddleInputBox.TabIndex = 9;
            // 
            // MiddleLabel
            // 
            this.MiddleLabel.AutoSize = true;
            this.MiddleLabel.Location = new Point(12, 41);
            this.MiddleLabel.Name = "MiddleLabel";
            this.MiddleLabel.Size = new Size(55, 13);
            this.MiddleLabel.TabIndex = 10;
            this.MiddleLabel.Text = "";
            // 
            // BottomInputBox
            // 
            this.BottomInputBox.Location = new Point(82, 64);
            this.BottomInputBox.Name = "BottomInputBox";
            this.BottomInputBox.PasswordChar = '*';
            this.BottomInputBox.Size = new Size(269, 20);
            this.BottomInputBox.TabIndex = 9;
            // 
            // BottomLabel
            // 
            this.BottomLabel.AutoSize = true;
            this.BottomLabel.Location = new Point(12, 67);
            this.BottomLabel.Name = "BottomLabel";
            this.BottomLabel.Size = new Size(53, 13);
            this.BottomLabel.TabIndex = 10;
            this.BottomLabel.Text = "";
            // 
            // ActionButton
            // 
            this.ActionButton.Location = new Point(232, 303);
            this.ActionButton.Name = "ActionButton";
            this.ActionButton.Size = new Size(75, 23);
            this.ActionButton.TabIndex = 11;
            this.ActionButton.Text = "";
            this.ActionButton.UseVisualStyleBackColor = true;
            this.ActionButton.Click += new EventHandler(this.button1_Click);
            // 
            // SecondButton
            // 
            this.SecondButton.Location = new Point(313, 303);
            this.SecondButton.Name = "SecondButton";
            this.SecondButton.Size = new Size(75, 23);
            this.SecondButton.TabIndex = 11;
            this.SecondButton.Text = "";
            this.SecondButton.UseVisualStyleBackColor = true;
            // 
            // SideButton
            // 
            this.SideButton.Location = new Point(357, 12);
            this.SideButton.Name = "SideButton";
            this.SideButton.Size = new Size(31, 23);
            this.SideButton.TabIndex = 11;
            this.SideButton.Text = "";
            this.SideButton.UseVisualStyleBackColor = true;
            this.SideButton.Click += new EventHandler(this.BrowseButtonClick);
            // 
            // chkQuotingFields
            // 
            this.chkQuotingFields.AutoSize = true;
            this.chkQuotingFields.Checked = true;
            this.chkQuotingFields.CheckState = CheckState.Checked;
            this.chkQuotingFields.Location = new Point(145, 110);
            this.chkQuotingFields.Name = "chkQuotingFields";
            this.chkQuotingFields.Size = new Size(93, 17);
            this.chkQuotingFields.TabIndex = 15;
            this.chkQuotingFields.Text = "";
            this.chkQuotingFields.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 338);
            this.Controls.Add(this.SideButton);
            this.Controls.Add(this.SecondButton);
            this.Controls.Add(this.ActionButton);
            this.Controls.Add(this.BottomLabel);
            this.Controls.Add(this.MiddleLabel);
            this.Controls.Add(this.TopLabel);
            this.Controls.Add(this.BottomInputBox);
            this.Controls.Add(this.MiddleInputBox);
            this.Controls.Add(this.TopInputBox);
            this.Controls.Add(this.lbl_status);
            this.Controls.Add(this.groupBox1);
            this.Name = "Form1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
