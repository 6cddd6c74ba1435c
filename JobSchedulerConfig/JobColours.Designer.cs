namespace JobSchedulerConfig
{
    partial class JobColours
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
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblGroupINQW = new System.Windows.Forms.Label();
            this.lblGroupRUN = new System.Windows.Forms.Label();
            this.lblGroupNONE = new System.Windows.Forms.Label();
            this.lblGroupHELD = new System.Windows.Forms.Label();
            this.lblGroupFAIL = new System.Windows.Forms.Label();
            this.lblGroupCOMP = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblJobINQW = new System.Windows.Forms.Label();
            this.lblJobHELD = new System.Windows.Forms.Label();
            this.lblJobNONE = new System.Windows.Forms.Label();
            this.lblJobCNDW = new System.Windows.Forms.Label();
            this.lblJobERRC = new System.Windows.Forms.Label();
            this.lblJobCNDC = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblGroupBackground = new System.Windows.Forms.Label();
            this.lblGroupText = new System.Windows.Forms.Label();
            this.chkBoldSummary = new System.Windows.Forms.CheckBox();
            this.chkReverseSummary = new System.Windows.Forms.CheckBox();
            this.chkJobBoldText = new System.Windows.Forms.CheckBox();
            this.lblJobText = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblJobBorder = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblGroupINQW);
            this.groupBox1.Controls.Add(this.lblGroupRUN);
            this.groupBox1.Controls.Add(this.lblGroupNONE);
            this.groupBox1.Controls.Add(this.lblGroupHELD);
            this.groupBox1.Controls.Add(this.lblGroupFAIL);
            this.groupBox1.Controls.Add(this.lblGroupCOMP);
            this.groupBox1.Location = new System.Drawing.Point(13, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(136, 190);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Job Group Colours";
            // 
            // lblGroupINQW
            // 
            this.lblGroupINQW.BackColor = System.Drawing.Color.Chartreuse;
            this.lblGroupINQW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGroupINQW.Location = new System.Drawing.Point(9, 156);
            this.lblGroupINQW.Name = "lblGroupINQW";
            this.lblGroupINQW.Size = new System.Drawing.Size(117, 26);
            this.lblGroupINQW.TabIndex = 11;
            this.lblGroupINQW.Tag = "INQW";
            this.lblGroupINQW.Text = "INQUIRY";
            this.lblGroupINQW.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGroupINQW.Click += new System.EventHandler(this.groupLabel_Click);
            // 
            // lblGroupRUN
            // 
            this.lblGroupRUN.BackColor = System.Drawing.Color.Chartreuse;
            this.lblGroupRUN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGroupRUN.Location = new System.Drawing.Point(9, 129);
            this.lblGroupRUN.Name = "lblGroupRUN";
            this.lblGroupRUN.Size = new System.Drawing.Size(117, 26);
            this.lblGroupRUN.TabIndex = 10;
            this.lblGroupRUN.Tag = "RUN";
            this.lblGroupRUN.Text = "RUNNING";
            this.lblGroupRUN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGroupRUN.Click += new System.EventHandler(this.groupLabel_Click);
            // 
            // lblGroupNONE
            // 
            this.lblGroupNONE.BackColor = System.Drawing.Color.Chartreuse;
            this.lblGroupNONE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGroupNONE.Location = new System.Drawing.Point(9, 102);
            this.lblGroupNONE.Name = "lblGroupNONE";
            this.lblGroupNONE.Size = new System.Drawing.Size(117, 26);
            this.lblGroupNONE.TabIndex = 8;
            this.lblGroupNONE.Tag = "NONE";
            this.lblGroupNONE.Text = "NONE";
            this.lblGroupNONE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGroupNONE.Click += new System.EventHandler(this.groupLabel_Click);
            // 
            // lblGroupHELD
            // 
            this.lblGroupHELD.BackColor = System.Drawing.Color.Chartreuse;
            this.lblGroupHELD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGroupHELD.Location = new System.Drawing.Point(9, 75);
            this.lblGroupHELD.Name = "lblGroupHELD";
            this.lblGroupHELD.Size = new System.Drawing.Size(117, 26);
            this.lblGroupHELD.TabIndex = 7;
            this.lblGroupHELD.Tag = "HELD";
            this.lblGroupHELD.Text = "HELD";
            this.lblGroupHELD.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGroupHELD.Click += new System.EventHandler(this.groupLabel_Click);
            // 
            // lblGroupFAIL
            // 
            this.lblGroupFAIL.BackColor = System.Drawing.Color.Chartreuse;
            this.lblGroupFAIL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGroupFAIL.Location = new System.Drawing.Point(9, 48);
            this.lblGroupFAIL.Name = "lblGroupFAIL";
            this.lblGroupFAIL.Size = new System.Drawing.Size(117, 26);
            this.lblGroupFAIL.TabIndex = 6;
            this.lblGroupFAIL.Tag = "FAIL";
            this.lblGroupFAIL.Text = "FAILED";
            this.lblGroupFAIL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGroupFAIL.Click += new System.EventHandler(this.groupLabel_Click);
            // 
            // lblGroupCOMP
            // 
            this.lblGroupCOMP.BackColor = System.Drawing.Color.Chartreuse;
            this.lblGroupCOMP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGroupCOMP.Location = new System.Drawing.Point(9, 21);
            this.lblGroupCOMP.Name = "lblGroupCOMP";
            this.lblGroupCOMP.Size = new System.Drawing.Size(117, 26);
            this.lblGroupCOMP.TabIndex = 5;
            this.lblGroupCOMP.Tag = "COMP";
            this.lblGroupCOMP.Text = "COMPLETED";
            this.lblGroupCOMP.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGroupCOMP.Click += new System.EventHandler(this.groupLabel_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblJobINQW);
            this.groupBox2.Controls.Add(this.lblJobHELD);
            this.groupBox2.Controls.Add(this.lblJobNONE);
            this.groupBox2.Controls.Add(this.lblJobCNDW);
            this.groupBox2.Controls.Add(this.lblJobERRC);
            this.groupBox2.Controls.Add(this.lblJobCNDC);
            this.groupBox2.Location = new System.Drawing.Point(164, 13);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(136, 190);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Job Colours";
            // 
            // lblJobINQW
            // 
            this.lblJobINQW.BackColor = System.Drawing.Color.Chartreuse;
            this.lblJobINQW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblJobINQW.Location = new System.Drawing.Point(9, 156);
            this.lblJobINQW.Name = "lblJobINQW";
            this.lblJobINQW.Size = new System.Drawing.Size(117, 26);
            this.lblJobINQW.TabIndex = 11;
            this.lblJobINQW.Tag = "INQW";
            this.lblJobINQW.Text = "INQUIRY";
            this.lblJobINQW.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblJobINQW.Click += new System.EventHandler(this.jobLabel_Click);
            // 
            // lblJobHELD
            // 
            this.lblJobHELD.BackColor = System.Drawing.Color.Chartreuse;
            this.lblJobHELD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblJobHELD.Location = new System.Drawing.Point(9, 75);
            this.lblJobHELD.Name = "lblJobHELD";
            this.lblJobHELD.Size = new System.Drawing.Size(117, 26);
            this.lblJobHELD.TabIndex = 10;
            this.lblJobHELD.Tag = "HELD";
            this.lblJobHELD.Text = "HELD";
            this.lblJobHELD.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblJobHELD.Click += new System.EventHandler(this.jobLabel_Click);
            // 
            // lblJobNONE
            // 
            this.lblJobNONE.BackColor = System.Drawing.Color.Chartreuse;
            this.lblJobNONE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblJobNONE.Location = new System.Drawing.Point(9, 102);
            this.lblJobNONE.Name = "lblJobNONE";
            this.lblJobNONE.Size = new System.Drawing.Size(117, 26);
            this.lblJobNONE.TabIndex = 8;
            this.lblJobNONE.Tag = "NONE";
            this.lblJobNONE.Text = "NONE";
            this.lblJobNONE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblJobNONE.Click += new System.EventHandler(this.jobLabel_Click);
            // 
            // lblJobCNDW
            // 
            this.lblJobCNDW.BackColor = System.Drawing.Color.Chartreuse;
            this.lblJobCNDW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblJobCNDW.Location = new System.Drawing.Point(9, 129);
            this.lblJobCNDW.Name = "lblJobCNDW";
            this.lblJobCNDW.Size = new System.Drawing.Size(117, 26);
            this.lblJobCNDW.TabIndex = 7;
            this.lblJobCNDW.Tag = "CNDW";
            this.lblJobCNDW.Text = "RUNNING";
            this.lblJobCNDW.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblJobCNDW.Click += new System.EventHandler(this.jobLabel_Click);
            // 
            // lblJobERRC
            // 
            this.lblJobERRC.BackColor = System.Drawing.Color.Chartreuse;
            this.lblJobERRC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblJobERRC.Location = new System.Drawing.Point(9, 48);
            this.lblJobERRC.Name = "lblJobERRC";
            this.lblJobERRC.Size = new System.Drawing.Size(117, 26);
            this.lblJobERRC.TabIndex = 6;
            this.lblJobERRC.Tag = "ERRC";
            this.lblJobERRC.Text = "FAILED";
            this.lblJobERRC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblJobERRC.Click += new System.EventHandler(this.jobLabel_Click);
            // 
            // lblJobCNDC
            // 
            this.lblJobCNDC.BackColor = System.Drawing.Color.Chartreuse;
            this.lblJobCNDC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblJobCNDC.Location = new System.Drawing.Point(9, 21);
            this.lblJobCNDC.Name = "lblJobCNDC";
            this.lblJobCNDC.Size = new System.Drawing.Size(117, 26);
            this.lblJobCNDC.TabIndex = 5;
            this.lblJobCNDC.Tag = "CNDC";
            this.lblJobCNDC.Text = "COMPLETED";
            this.lblJobCNDC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblJobCNDC.Click += new System.EventHandler(this.jobLabel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 211);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Group Background";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 233);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Group Text";
            // 
            // lblGroupBackground
            // 
            this.lblGroupBackground.BackColor = System.Drawing.Color.Chartreuse;
            this.lblGroupBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGroupBackground.Location = new System.Drawing.Point(122, 209);
            this.lblGroupBackground.Name = "lblGroupBackground";
            this.lblGroupBackground.Size = new System.Drawing.Size(17, 17);
            this.lblGroupBackground.TabIndex = 14;
            this.lblGroupBackground.Tag = "";
            this.lblGroupBackground.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGroupBackground.Click += new System.EventHandler(this.groupColour_Click);
            // 
            // lblGroupText
            // 
            this.lblGroupText.BackColor = System.Drawing.Color.Chartreuse;
            this.lblGroupText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGroupText.Location = new System.Drawing.Point(122, 231);
            this.lblGroupText.Name = "lblGroupText";
            this.lblGroupText.Size = new System.Drawing.Size(17, 17);
            this.lblGroupText.TabIndex = 15;
            this.lblGroupText.Tag = "";
            this.lblGroupText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGroupText.Click += new System.EventHandler(this.groupColour_Click);
            // 
            // chkBoldSummary
            // 
            this.chkBoldSummary.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkBoldSummary.Location = new System.Drawing.Point(11, 252);
            this.chkBoldSummary.Name = "chkBoldSummary";
            this.chkBoldSummary.Size = new System.Drawing.Size(127, 18);
            this.chkBoldSummary.TabIndex = 17;
            this.chkBoldSummary.Text = "Bold Summary Text";
            this.chkBoldSummary.UseVisualStyleBackColor = true;
            this.chkBoldSummary.CheckedChanged += new System.EventHandler(this.chkBoldSummary_CheckedChanged);
            // 
            // chkReverseSummary
            // 
            this.chkReverseSummary.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkReverseSummary.Location = new System.Drawing.Point(11, 272);
            this.chkReverseSummary.Name = "chkReverseSummary";
            this.chkReverseSummary.Size = new System.Drawing.Size(127, 18);
            this.chkReverseSummary.TabIndex = 18;
            this.chkReverseSummary.Text = "Reverse Summary";
            this.chkReverseSummary.UseVisualStyleBackColor = true;
            this.chkReverseSummary.CheckedChanged += new System.EventHandler(this.chkReverseSummary_CheckedChanged);
            // 
            // chkJobBoldText
            // 
            this.chkJobBoldText.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkJobBoldText.Location = new System.Drawing.Point(164, 252);
            this.chkJobBoldText.Name = "chkJobBoldText";
            this.chkJobBoldText.Size = new System.Drawing.Size(127, 18);
            this.chkJobBoldText.TabIndex = 23;
            this.chkJobBoldText.Text = "Job Bold Text";
            this.chkJobBoldText.UseVisualStyleBackColor = true;
            this.chkJobBoldText.CheckedChanged += new System.EventHandler(this.chkJobBoldText_CheckedChanged);
            // 
            // lblJobText
            // 
            this.lblJobText.BackColor = System.Drawing.Color.Chartreuse;
            this.lblJobText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblJobText.Location = new System.Drawing.Point(275, 231);
            this.lblJobText.Name = "lblJobText";
            this.lblJobText.Size = new System.Drawing.Size(17, 17);
            this.lblJobText.TabIndex = 22;
            this.lblJobText.Tag = "";
            this.lblJobText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblJobText.Click += new System.EventHandler(this.jobColour_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(165, 233);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 13);
            this.label5.TabIndex = 20;
            this.label5.Text = "Job Text";
            // 
            // lblJobBorder
            // 
            this.lblJobBorder.BackColor = System.Drawing.Color.Chartreuse;
            this.lblJobBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblJobBorder.Location = new System.Drawing.Point(275, 209);
            this.lblJobBorder.Name = "lblJobBorder";
            this.lblJobBorder.Size = new System.Drawing.Size(17, 17);
            this.lblJobBorder.TabIndex = 21;
            this.lblJobBorder.Tag = "";
            this.lblJobBorder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblJobBorder.Click += new System.EventHandler(this.jobColour_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(165, 211);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(58, 13);
            this.label6.TabIndex = 19;
            this.label6.Text = "Job Border";
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(74, 294);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 24;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(164, 294);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 25;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // JobColours
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(312, 324);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.chkJobBoldText);
            this.Controls.Add(this.lblJobText);
            this.Controls.Add(this.lblJobBorder);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.chkReverseSummary);
            this.Controls.Add(this.chkBoldSummary);
            this.Controls.Add(this.lblGroupText);
            this.Controls.Add(this.lblGroupBackground);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "JobColours";
            this.Text = "Job Colours";
            this.Shown += new System.EventHandler(this.JobColours_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblGroupRUN;
        private System.Windows.Forms.Label lblGroupNONE;
        private System.Windows.Forms.Label lblGroupHELD;
        private System.Windows.Forms.Label lblGroupFAIL;
        private System.Windows.Forms.Label lblGroupCOMP;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblJobHELD;
        private System.Windows.Forms.Label lblJobNONE;
        private System.Windows.Forms.Label lblJobCNDW;
        private System.Windows.Forms.Label lblJobERRC;
        private System.Windows.Forms.Label lblJobCNDC;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblGroupBackground;
        private System.Windows.Forms.Label lblGroupText;
        private System.Windows.Forms.CheckBox chkBoldSummary;
        private System.Windows.Forms.CheckBox chkReverseSummary;
        private System.Windows.Forms.Label lblGroupINQW;
        private System.Windows.Forms.Label lblJobINQW;
        private System.Windows.Forms.CheckBox chkJobBoldText;
        private System.Windows.Forms.Label lblJobText;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblJobBorder;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
    }
}
