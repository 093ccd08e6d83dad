/*
 * A dialog derived from BaseDialog that shows one bordered picture box. The constructor builds the
 * designer layout and then attaches a PersistWindowState under the window-state name.
 * DisplayImageDialog sets the title and the image path.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Win32;
using System.Resources;

namespace  WelleTro.ZaldaNix
{
  /// <summary>
  /// Schnittstelle: Display image
  /// </summary>  
  public class DisplayImage : BaseDialog
  {
    private PersistWindowState m_windowState;

    private System.Windows.Forms.PictureBox imgESR;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
     
    public DisplayImage()
    {
      InitializeComponent();
      // WindosStateName is assigned inside InitializeComponent, so that call must come first or
      // the state object would receive the unset name.
      m_windowState  = new PersistWindowState(this.WindosStateName);
      m_windowState.Parent = this;
    }    

    public bool DisplayImageDialog(string imageDir)
    {
      // Text loaded from the resources serves as the format pattern and the reader model is
      // inserted; calling this again formats the already filled title a second time.
      this.Text = string.Format(this.Text, ReaderContext.Instance.Model);
      if (imageDir != string.Empty)
      {
        // Only the empty string is refused: a null path passes the check, is assigned and returns
        // true.
        imgESR.ImageLocation = imageDir;
        return true;
       }
      return false;
    }

    private void OnClosing(object sender, FormClosingEventArgs e)
    {

    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayImage));
      this.imgESR = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.imgESR)).BeginInit();
      this.SuspendLayout();
      // 
      // imgESR
      // 
      this.imgESR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.imgESR, "imgESR");
      this.imgESR.Name = "imgESR";
      this.imgESR.TabStop = false;
      // 
      // DisplayImage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.imgESR);
      this.HelpButton = true;
      this.HelpId = 1001;
      this.Name = "DisplayImage";
      this.ShowIcon = true;
      this.WindosStateName = "displayimage";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
      ((System.ComponentModel.ISupportInitialize)(this.imgESR)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
