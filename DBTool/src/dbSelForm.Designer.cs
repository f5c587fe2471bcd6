namespace DBTool
{
    partial class dbSelForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dbSelForm));
            this.cbServerList = new System.Windows.Forms.ComboBox();
            this.btnSelServer = new System.Windows.Forms.Button();
            this.lbMsg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbServerList
            // 
            this.cbServerList.FormattingEnabled = true;
            this.cbServerList.Location = new System.Drawing.Point(12, 39);
            this.cbServerList.Name = "cbServerList";
            this.cbServerList.Size = new System.Drawing.Size(202, 21);
            this.cbServerList.TabIndex = 0;
            this.cbServerList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cbServerList_MouseClick);
            // 
            // btnSelServer
            // 
            this.btnSelServer.Location = new System.Drawing.Point(220, 39);
            this.btnSelServer.Name = "btnSelServer";
            this.btnSelServer.Size = new System.Drawing.Size(75, 23);
            this.btnSelServer.TabIndex = 1;
            this.btnSelServer.Text = "Select";
            this.btnSelServer.UseVisualStyleBackColor = true;
            this.btnSelServer.Click += new System.EventHandler(this.btnSelServer_Click);
            // 
            // lbMsg
            // 
            this.lbMsg.AutoSize = true;
            this.lbMsg.ForeColor = System.Drawing.Color.Blue;
            this.lbMsg.Location = new System.Drawing.Point(13, 20);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new System.Drawing.Size(0, 13);
            this.lbMsg.TabIndex = 2;
            // 
            // dbSelForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(307, 107);
            this.Controls.Add(this.lbMsg);
            this.Controls.Add(this.btnSelServer);
            this.Controls.Add(this.cbServerList);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "dbSelForm";
            this.Text = "Select SQL Server";
            this.Load += new System.EventHandler(this.dbSelForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cbServerList;
        private System.Windows.Forms.Button btnSelServer;
        private System.Windows.Forms.Label lbMsg;
    }
}
