using System.Windows.Forms;
namespace lanleRa.SmartPost2016
{
    partial class FormPreview
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPreview));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.btnDisplay = new System.Windows.Forms.Button();
            this.grpRoutine = new System.Windows.Forms.GroupBox();
            this.btnRoutineLookup = new System.Windows.Forms.Button();
            this.txtRoutine = new System.Windows.Forms.TextBox();
            this.rbtnRoutineSelect = new System.Windows.Forms.RadioButton();
            this.rbtnRoutineAll = new System.Windows.Forms.RadioButton();
            this.grpDate = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dtTimeTo = new System.Windows.Forms.DateTimePicker();
            this.dtDateTo = new System.Windows.Forms.DateTimePicker();
            this.dtTimeFrom = new System.Windows.Forms.DateTimePicker();
            this.dtDateFrom = new System.Windows.Forms.DateTimePicker();
            this.rbtnDateSelect = new System.Windows.Forms.RadioButton();
            this.rbtnDateAll = new System.Windows.Forms.RadioButton();
            this.grpCompany = new System.Windows.Forms.GroupBox();
            this.btnCompanyLookup = new System.Windows.Forms.Button();
            this.txtCompany = new System.Windows.Forms.TextBox();
            this.rbtnCompanySelect = new System.Windows.Forms.RadioButton();
            this.rbtnCompanyAll = new System.Windows.Forms.RadioButton();
            this.txtCompanyTemp = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.grpRoutine.SuspendLayout();
            this.grpDate.SuspendLayout();
            this.grpCompany.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(12, 184);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(742, 303);
            this.dataGridView1.TabIndex = 0;
            // 
            // btnDisplay
            // 
            this.btnDisplay.BackColor = System.Drawing.Color.Transparent;
            this.dexButtonProvider.SetButtonType(this.btnDisplay, Microsoft.Dexterity.Shell.DexButtonType.ToolbarWithSeparator);
            this.btnDisplay.FlatAppearance.BorderSize = 0;
            this.btnDisplay.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDisplay.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDisplay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDisplay.Image = ((System.Drawing.Image)(resources.GetObject("btnDisplay.Image")));
            this.btnDisplay.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDisplay.Location = new System.Drawing.Point(0, 0);
            this.btnDisplay.Margin = new System.Windows.Forms.Padding(0);
            this.btnDisplay.Name = "btnDisplay";
            this.btnDisplay.Size = new System.Drawing.Size(83, 24);
            this.btnDisplay.TabIndex = 1;
            this.btnDisplay.Text = "Redisplay";
            this.btnDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDisplay.UseVisualStyleBackColor = false;
            this.btnDisplay.Click += new System.EventHandler(this.btnDisplay_Click);
            // 
            // grpRoutine
            // 
            this.grpRoutine.Controls.Add(this.btnRoutineLookup);
            this.grpRoutine.Controls.Add(this.txtRoutine);
            this.grpRoutine.Controls.Add(this.rbtnRoutineSelect);
            this.grpRoutine.Controls.Add(this.rbtnRoutineAll);
            this.grpRoutine.Location = new System.Drawing.Point(12, 44);
            this.grpRoutine.Name = "grpRoutine";
            this.grpRoutine.Size = new System.Drawing.Size(367, 53);
            this.grpRoutine.TabIndex = 2;
            this.grpRoutine.TabStop = false;
            this.grpRoutine.Text = "Routine";
            // 
            // btnRoutineLookup
            // 
            this.btnRoutineLookup.BackColor = System.Drawing.Color.Transparent;
            this.btnRoutineLookup.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(173)))), ((int)(((byte)(179)))));
            this.btnRoutineLookup.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRoutineLookup.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRoutineLookup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRoutineLookup.Image = ((System.Drawing.Image)(resources.GetObject("btnRoutineLookup.Image")));
            this.btnRoutineLookup.Location = new System.Drawing.Point(337, 19);
            this.btnRoutineLookup.Name = "btnRoutineLookup";
            this.btnRoutineLookup.Size = new System.Drawing.Size(20, 20);
            this.btnRoutineLookup.TabIndex = 53;
            this.btnRoutineLookup.TabStop = false;
            this.btnRoutineLookup.UseVisualStyleBackColor = false;
            this.btnRoutineLookup.Click += new System.EventHandler(this.btnRoutineLookup_Click);
            // 
            // txtRoutine
            // 
            this.txtRoutine.Enabled = false;
            this.txtRoutine.Location = new System.Drawing.Point(138, 19);
            this.txtRoutine.Name = "txtRoutine";
            this.txtRoutine.ReadOnly = true;
            this.txtRoutine.Size = new System.Drawing.Size(200, 20);
            this.txtRoutine.TabIndex = 2;
            // 
            // rbtnRoutineSelect
            // 
            this.rbtnRoutineSelect.AutoSize = true;
            this.rbtnRoutineSelect.Location = new System.Drawing.Point(58, 19);
            this.rbtnRoutineSelect.Name = "rbtnRoutineSelect";
            this.rbtnRoutineSelect.Size = new System.Drawing.Size(62, 17);
            this.rbtnRoutineSelect.TabIndex = 1;
            this.rbtnRoutineSelect.Text = "Routine";
            this.rbtnRoutineSelect.UseVisualStyleBackColor = true;
            // 
            // rbtnRoutineAll
            // 
            this.rbtnRoutineAll.AutoSize = true;
            this.rbtnRoutineAll.Checked = true;
            this.rbtnRoutineAll.Location = new System.Drawing.Point(16, 19);
            this.rbtnRoutineAll.Name = "rbtnRoutineAll";
            this.rbtnRoutineAll.Size = new System.Drawing.Size(36, 17);
            this.rbtnRoutineAll.TabIndex = 0;
            this.rbtnRoutineAll.TabStop = true;
            this.rbtnRoutineAll.Text = "All";
            this.rbtnRoutineAll.UseVisualStyleBackColor = true;
            this.rbtnRoutineAll.CheckedChanged += new System.EventHandler(this.rbtnRoutineAll_CheckedChanged);
            // 
            // grpDate
            // 
            this.grpDate.Controls.Add(this.label1);
            this.grpDate.Controls.Add(this.dtTimeTo);
            this.grpDate.Controls.Add(this.dtDateTo);
            this.grpDate.Controls.Add(this.dtTimeFrom);
            this.grpDate.Controls.Add(this.dtDateFrom);
            this.grpDate.Controls.Add(this.rbtnDateSelect);
            this.grpDate.Controls.Add(this.rbtnDateAll);
            this.grpDate.Location = new System.Drawing.Point(12, 114);
            this.grpDate.Name = "grpDate";
            this.grpDate.Size = new System.Drawing.Size(742, 46);
            this.grpDate.TabIndex = 3;
            this.grpDate.TabStop = false;
            this.grpDate.Text = " ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(330, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "To";
            // 
            // dtTimeTo
            // 
            this.dtTimeTo.CustomFormat = "";
            this.dtTimeTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtTimeTo.Location = new System.Drawing.Point(480, 15);
            this.dtTimeTo.MaxDate = new System.DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.dtTimeTo.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtTimeTo.Name = "dtTimeTo";
            this.dtTimeTo.ShowUpDown = true;
            this.dtTimeTo.Size = new System.Drawing.Size(84, 20);
            this.dtTimeTo.TabIndex = 7;
            this.dtTimeTo.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtDateTo
            // 
            this.dtDateTo.CustomFormat = " ";
            this.dtDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtDateTo.Location = new System.Drawing.Point(379, 15);
            this.dtDateTo.MaxDate = new System.DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.dtDateTo.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtDateTo.Name = "dtDateTo";
            this.dtDateTo.Size = new System.Drawing.Size(95, 20);
            this.dtDateTo.TabIndex = 6;
            // 
            // dtTimeFrom
            // 
            this.dtTimeFrom.CustomFormat = "";
            this.dtTimeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtTimeFrom.Location = new System.Drawing.Point(239, 15);
            this.dtTimeFrom.MaxDate = new System.DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.dtTimeFrom.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtTimeFrom.Name = "dtTimeFrom";
            this.dtTimeFrom.ShowUpDown = true;
            this.dtTimeFrom.Size = new System.Drawing.Size(84, 20);
            this.dtTimeFrom.TabIndex = 5;
            this.dtTimeFrom.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtDateFrom
            // 
            this.dtDateFrom.CustomFormat = " ";
            this.dtDateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtDateFrom.Location = new System.Drawing.Point(138, 15);
            this.dtDateFrom.MaxDate = new System.DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.dtDateFrom.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtDateFrom.Name = "dtDateFrom";
            this.dtDateFrom.Size = new System.Drawing.Size(95, 20);
            this.dtDateFrom.TabIndex = 4;
            // 
            // rbtnDateSelect
            // 
            this.rbtnDateSelect.AutoSize = true;
            this.rbtnDateSelect.Location = new System.Drawing.Point(58, 19);
            this.rbtnDateSelect.Name = "rbtnDateSelect";
            this.rbtnDateSelect.Size = new System.Drawing.Size(48, 17);
            this.rbtnDateSelect.TabIndex = 3;
            this.rbtnDateSelect.Text = "From";
            this.rbtnDateSelect.UseVisualStyleBackColor = true;
            // 
            // rbtnDateAll
            // 
            this.rbtnDateAll.AutoSize = true;
            this.rbtnDateAll.Checked = true;
            this.rbtnDateAll.Location = new System.Drawing.Point(16, 19);
            this.rbtnDateAll.Name = "rbtnDateAll";
            this.rbtnDateAll.Size = new System.Drawing.Size(36, 17);
            this.rbtnDateAll.TabIndex = 3;
            this.rbtnDateAll.TabStop = true;
            this.rbtnDateAll.Text = "All";
            this.rbtnDateAll.UseVisualStyleBackColor = true;
            this.rbtnDateAll.CheckedChanged += new System.EventHandler(this.rbtnDateAll_CheckedChanged);
            // 
            // grpCompany
            // 
            this.grpCompany.Controls.Add(this.btnCompanyLookup);
            this.grpCompany.Controls.Add(this.txtCompany);
            this.grpCompany.Controls.Add(this.rbtnCompanySelect);
            this.grpCompany.Controls.Add(this.rbtnCompanyAll);
            this.grpCompany.Controls.Add(this.txtCompanyTemp);
            this.grpCompany.Location = new System.Drawing.Point(391, 44);
            this.grpCompany.Name = "grpCompany";
            this.grpCompany.Size = new System.Drawing.Size(363, 53);
            this.grpCompany.TabIndex = 4;
            this.grpCompany.TabStop = false;
            this.grpCompany.Text = "Company";
            // 
            // btnCompanyLookup
            // 
            this.btnCompanyLookup.BackColor = System.Drawing.Color.Transparent;
            this.btnCompanyLookup.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(173)))), ((int)(((byte)(179)))));
            this.btnCompanyLookup.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCompanyLookup.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCompanyLookup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCompanyLookup.Image = ((System.Drawing.Image)(resources.GetObject("btnCompanyLookup.Image")));
            this.btnCompanyLookup.Location = new System.Drawing.Point(322, 19);
            this.btnCompanyLookup.Name = "btnCompanyLookup";
            this.btnCompanyLookup.Size = new System.Drawing.Size(20, 20);
            this.btnCompanyLookup.TabIndex = 54;
            this.btnCompanyLookup.TabStop = false;
            this.btnCompanyLookup.UseVisualStyleBackColor = false;
            this.btnCompanyLookup.Click += new System.EventHandler(this.btnCompanyLookup_Click);
            // 
            // txtCompany
            // 
            this.txtCompany.Enabled = false;
            this.txtCompany.Location = new System.Drawing.Point(123, 19);
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.ReadOnly = true;
            this.txtCompany.Size = new System.Drawing.Size(200, 20);
            this.txtCompany.TabIndex = 3;
            // 
            // rbtnCompanySelect
            // 
            this.rbtnCompanySelect.AutoSize = true;
            this.rbtnCompanySelect.Location = new System.Drawing.Point(48, 20);
            this.rbtnCompanySelect.Name = "rbtnCompanySelect";
            this.rbtnCompanySelect.Size = new System.Drawing.Size(69, 17);
            this.rbtnCompanySelect.TabIndex = 9;
            this.rbtnCompanySelect.Text = "Company";
            this.rbtnCompanySelect.UseVisualStyleBackColor = true;
            // 
            // rbtnCompanyAll
            // 
            this.rbtnCompanyAll.AutoSize = true;
            this.rbtnCompanyAll.Checked = true;
            this.rbtnCompanyAll.Location = new System.Drawing.Point(6, 19);
            this.rbtnCompanyAll.Name = "rbtnCompanyAll";
            this.rbtnCompanyAll.Size = new System.Drawing.Size(36, 17);
            this.rbtnCompanyAll.TabIndex = 9;
            this.rbtnCompanyAll.TabStop = true;
            this.rbtnCompanyAll.Text = "All";
            this.rbtnCompanyAll.UseVisualStyleBackColor = true;
            this.rbtnCompanyAll.CheckedChanged += new System.EventHandler(this.rbtnCompanyAll_CheckedChanged);
            // 
            // txtCompanyTemp
            // 
            this.txtCompanyTemp.BackColor = System.Drawing.SystemColors.Window;
            this.txtCompanyTemp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCompanyTemp.Enabled = false;
            this.txtCompanyTemp.Location = new System.Drawing.Point(123, 21);
            this.txtCompanyTemp.Name = "txtCompanyTemp";
            this.txtCompanyTemp.Size = new System.Drawing.Size(70, 13);
            this.txtCompanyTemp.TabIndex = 5;
            this.txtCompanyTemp.Visible = false;
            // 
            // FormPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(766, 523);
            this.Controls.Add(this.grpCompany);
            this.Controls.Add(this.grpDate);
            this.Controls.Add(this.grpRoutine);
            this.Controls.Add(this.btnDisplay);
            this.Controls.Add(this.dataGridView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormPreview";
            this.Text = "Preview";
            this.Load += new System.EventHandler(this.FormPreview_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.grpRoutine.ResumeLayout(false);
            this.grpRoutine.PerformLayout();
            this.grpDate.ResumeLayout(false);
            this.grpDate.PerformLayout();
            this.grpCompany.ResumeLayout(false);
            this.grpCompany.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button btnDisplay;
        private System.Windows.Forms.GroupBox grpRoutine;
        private System.Windows.Forms.TextBox txtRoutine;
        private System.Windows.Forms.RadioButton rbtnRoutineSelect;
        private System.Windows.Forms.RadioButton rbtnRoutineAll;
        private System.Windows.Forms.GroupBox grpDate;
        private System.Windows.Forms.DateTimePicker dtDateFrom;
        private System.Windows.Forms.RadioButton rbtnDateSelect;
        private System.Windows.Forms.RadioButton rbtnDateAll;
        private System.Windows.Forms.DateTimePicker dtTimeFrom;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtTimeTo;
        private System.Windows.Forms.DateTimePicker dtDateTo;
        private System.Windows.Forms.GroupBox grpCompany;
        private System.Windows.Forms.TextBox txtCompany;
        private System.Windows.Forms.RadioButton rbtnCompanySelect;
        private System.Windows.Forms.RadioButton rbtnCompanyAll;
        private System.Windows.Forms.Button btnRoutineLookup;
        private System.Windows.Forms.Button btnCompanyLookup;
        private System.Windows.Forms.TextBox txtCompanyTemp;
    }
}
