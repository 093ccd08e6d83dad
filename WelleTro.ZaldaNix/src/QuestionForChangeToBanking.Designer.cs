namespace WelleTro.ZaldaNix
{
    partial class QuestionForChangeToBanking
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuestionForChangeToBanking));
            this.imgQuestion = new System.Windows.Forms.PictureBox();
            this.lbQuestion = new System.Windows.Forms.Label();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.imgQuestion)).BeginInit();
            this.SuspendLayout();
            // 
            // imgQuestion
            // 
            resources.ApplyResources(this.imgQuestion, "imgQuestion");
            this.imgQuestion.Name = "imgQuestion";
            this.imgQuestion.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgQuestion.TabStop = false;
            // 
            // lbQuestion
            // 
            resources.ApplyResources(this.lbQuestion, "lbQuestion");
            this.lbQuestion.Name = "lbQuestion";
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = true;
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = true;
            // 
            // QuestionForChangeToBanking
            // 
            this.AcceptButton = this.btnYes;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnNo;
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.lbQuestion);
            this.Controls.Add(this.imgQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuestionForChangeToBanking";
            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.imgQuestion)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox imgQuestion;
        private System.Windows.Forms.Label lbQuestion;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
    }
}
