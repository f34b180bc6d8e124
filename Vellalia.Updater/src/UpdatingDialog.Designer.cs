namespace Vellalia.Updater
{
    partial class UpdatingDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblUpdateStatusLable;
        private System.Windows.Forms.LinkLabel linklblStatus;
        private System.Windows.Forms.PictureBox StatusImage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdatingDialog));
            this.btnClose = new System.Windows.Forms.Button();
            this.lblUpdateStatusLable = new System.Windows.Forms.Label();
            this.linklblStatus = new System.Windows.Forms.LinkLabel();
            this.StatusImage = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.StatusImage)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblUpdateStatusLable
            // 
            resources.ApplyResources(this.lblUpdateStatusLable, "lblUpdateStatusLable");
            this.lblUpdateStatusLable.Name = "lblUpdateStatusLable";
            // 
            // linklblStatus
            // 
            resources.ApplyResources(this.linklblStatus, "linklblStatus");
            this.linklblStatus.Name = "linklblStatus";
            this.linklblStatus.TabStop = true;
            this.linklblStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklblStatus_LinkClicked);
            // 
            // StatusImage
            // 
            resources.ApplyResources(this.StatusImage, "StatusImage");
            this.StatusImage.Name = "StatusImage";
            this.StatusImage.TabStop = false;
            // 
            // UpdatingDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.StatusImage);
            this.Controls.Add(this.linklblStatus);
            this.Controls.Add(this.lblUpdateStatusLable);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdatingDialog";
            this.Shown += new System.EventHandler(this.UpdatingDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.StatusImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
