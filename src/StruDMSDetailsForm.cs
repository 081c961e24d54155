/*
 * A modal dialog that gathers connection details: contract name, server, database, authentication
 * mode, user ID and password. Each string property reads or writes one editor's text or value, so
 * callers can prefill the fields before showing the form and read them back afterwards. Pressing
 * OK runs the checks in OKButton_Click and closes with DialogResult.OK only when they pass. Cancel
 * closes with DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using TALLENEX.Applications.StruWalker.RevitImportAddIn.Resources;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
  public class StruDMSDetailsForm : System.Windows.Forms.Form
  {

    public StruDMSDetailsForm()
    {
      InitializeComponent();
    }

    public string ContractName
    {
      get { return mContractNameEditor.Text; }
      set { mContractNameEditor.Text = value; }
    }

    public string ServerName
    {
      get { return mServerNameEditor.Text; }
      set { mServerNameEditor.Text = value; }
    }

    public string DatabaseName
    {
      get { return mDatabaseNameEditor.Text; }
      set { mDatabaseNameEditor.Text = value; }
    }

    public string Authentication
    {
      get { return this.mAuthenticationEditor.Value.ToString(); }
      // A null or empty value falls back to the first combo item's data value, so a caller passing
      // nothing gets Windows Authentication selected.
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          mAuthenticationEditor.Value = "Windows Authentication";
          return;
        }

        this.mAuthenticationEditor.Value = value;
      }
    }

    public string UserID
    {
      get
      {
        return this.mUserIdEditor.Text;
      }
      set
      {
        this.mUserIdEditor.Text = value;
      }
    }

    public string Password
    {
      get
      {
        return this.mPasswordEditor.Text;
      }
      set
      {
        this.mPasswordEditor.Text = value;
      }
    }

    void OKButton_Click(object sender, EventArgs e)
    {

      if (string.IsNullOrEmpty(ServerName) || string.IsNullOrEmpty(DatabaseName))
      {
        MessageBox.Show(AddinStrings.StruDMSFieldsMissingCaption);
        return;
      }

      // User ID and password are required only for SQL Server Authentication when no contract name
      // is given. For example, a filled contract name with SQL Server Authentication and a blank
      // password still passes.
      if (string.IsNullOrEmpty(ContractName) && this.Authentication == "SQL Server Authentication")
      {
        if (string.IsNullOrEmpty(UserID) || string.IsNullOrEmpty(Password))
        {
          MessageBox.Show(AddinStrings.StruDMSFieldsMissingCaption);
          return;
        }
      }

      // Setting DialogResult closes the modal form, while the early returns above leave it open
      // for correction.
      this.DialogResult = DialogResult.OK;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls from the form's resources. The combo item DataValues set here are the
    /// exact strings that the Authentication property and the OK check compare against.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(StruDMSDetailsForm));
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      ValueListItem valueListItem1 = new ValueListItem();
      ValueListItem valueListItem2 = new ValueListItem();
      this.mBannerPanel = new Infragistics.Win.Misc.UltraPanel();
      this.mBannerLabel = new Infragistics.Win.Misc.UltraLabel();
      this.mContractNameLabel = new Infragistics.Win.Misc.UltraLabel();
      this.mServerNameLabel = new Infragistics.Win.Misc.UltraLabel();
      this.mDatabaseNameLabel = new Infragistics.Win.Misc.UltraLabel();
      this.mContractNameEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.mServerNameEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.mDatabaseNameEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
      this.mOKButton = new Infragistics.Win.Misc.UltraButton();
      this.mAuthenticationLabel = new Infragistics.Win.Misc.UltraLabel();
      this.mUserIdLabel = new Infragistics.Win.Misc.UltraLabel();
      this.mPasswordLabel = new Infragistics.Win.Misc.UltraLabel();
      this.mUserIdEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.mPasswordEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.mAuthenticationEditor = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
      this.mBannerPanel.ClientArea.SuspendLayout();
      this.mBannerPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mContractNameEditor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mServerNameEditor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mDatabaseNameEditor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mUserIdEditor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mPasswordEditor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mAuthenticationEditor)).BeginInit();
      this.SuspendLayout();
      // 
      // mBannerPanel
      // 
      appearance1.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance1.ImageBackground")));
      resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
      resources.ApplyResources(appearance1, "appearance1");
      appearance1.ForceApplyResources = "FontData|";
      this.mBannerPanel.Appearance = appearance1;
      // 
      // mBannerPanel.ClientArea
      // 
      this.mBannerPanel.ClientArea.Controls.Add(this.mBannerLabel);
      resources.ApplyResources(this.mBannerPanel, "mBannerPanel");
      this.mBannerPanel.Name = "mBannerPanel";
      // 
      // mBannerLabel
      // 
      appearance2.BackColor = System.Drawing.Color.Transparent;
      appearance2.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
      appearance2.BackColorDisabled = System.Drawing.Color.Transparent;
      appearance2.Image = resources.GetObject("appearance2.Image");
      resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
      resources.ApplyResources(appearance2, "appearance2");
      appearance2.ForceApplyResources = "FontData|";
      this.mBannerLabel.Appearance = appearance2;
      resources.ApplyResources(this.mBannerLabel, "mBannerLabel");
      this.mBannerLabel.ImageSize = new System.Drawing.Size(64, 64);
      this.mBannerLabel.Name = "mBannerLabel";
      // 
      // mContractNameLabel
      // 
      resources.ApplyResources(this.mContractNameLabel, "mContractNameLabel");
      this.mContractNameLabel.Name = "mContractNameLabel";
      // 
      // mServerNameLabel
      // 
      resources.ApplyResources(this.mServerNameLabel, "mServerNameLabel");
      this.mServerNameLabel.Name = "mServerNameLabel";
      // 
      // mDatabaseNameLabel
      // 
      resources.ApplyResources(this.mDatabaseNameLabel, "mDatabaseNameLabel");
      this.mDatabaseNameLabel.Name = "mDatabaseNameLabel";
      // 
      // mContractNameEditor
      // 
      resources.ApplyResources(this.mContractNameEditor, "mContractNameEditor");
      this.mContractNameEditor.Name = "mContractNameEditor";
      // 
      // mServerNameEditor
      // 
      resources.ApplyResources(this.mServerNameEditor, "mServerNameEditor");
      this.mServerNameEditor.Name = "mServerNameEditor";
      // 
      // mDatabaseNameEditor
      // 
      resources.ApplyResources(this.mDatabaseNameEditor, "mDatabaseNameEditor");
      this.mDatabaseNameEditor.Name = "mDatabaseNameEditor";
      // 
      // mCancelButton
      // 
      resources.ApplyResources(this.mCancelButton, "mCancelButton");
      this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.mCancelButton.Name = "mCancelButton";
      // 
      // mOKButton
      // 
      resources.ApplyResources(this.mOKButton, "mOKButton");
      this.mOKButton.Name = "mOKButton";
      this.mOKButton.Click += new System.EventHandler(this.OKButton_Click);
      // 
      // mAuthenticationLabel
      // 
      resources.ApplyResources(this.mAuthenticationLabel, "mAuthenticationLabel");
      this.mAuthenticationLabel.Name = "mAuthenticationLabel";
      // 
      // mUserIdLabel
      // 
      resources.ApplyResources(this.mUserIdLabel, "mUserIdLabel");
      this.mUserIdLabel.Name = "mUserIdLabel";
      // 
      // mPasswordLabel
      // 
      resources.ApplyResources(this.mPasswordLabel, "mPasswordLabel");
      this.mPasswordLabel.Name = "mPasswordLabel";
      // 
      // mUserIdEditor
      // 
      resources.ApplyResources(this.mUserIdEditor, "mUserIdEditor");
      this.mUserIdEditor.Name = "mUserIdEditor";
      // 
      // mPasswordEditor
      // 
      resources.ApplyResources(this.mPasswordEditor, "mPasswordEditor");
      this.mPasswordEditor.Name = "mPasswordEditor";
      this.mPasswordEditor.PasswordChar = '*';
      // 
      // mAuthenticationEditor
      // 
      this.mAuthenticationEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
      resources.ApplyResources(this.mAuthenticationEditor, "mAuthenticationEditor");
      valueListItem1.DataValue = "Windows Authentication";
      resources.ApplyResources(valueListItem1, "valueListItem1");
      valueListItem1.ForceApplyResources = "";
      valueListItem2.DataValue = "SQL Server Authentication";
      resources.ApplyResources(valueListItem2, "valueListItem2");
      valueListItem2.ForceApplyResources = "";
      this.mAuthenticationEditor.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
      this.mAuthenticationEditor.Name = "mAuthenticationEditor";
      // 
      // StruDMSDetailsForm
      // 
      this.AcceptButton = this.mOKButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.CancelButton = this.mCancelButton;
      this.Controls.Add(this.mAuthenticationEditor);
      this.Controls.Add(this.mPasswordLabel);
      this.Controls.Add(this.mUserIdLabel);
      this.Controls.Add(this.mAuthenticationLabel);
      this.Controls.Add(this.mOKButton);
      this.Controls.Add(this.mCancelButton);
      this.Controls.Add(this.mPasswordEditor);
      this.Controls.Add(this.mUserIdEditor);
      this.Controls.Add(this.mDatabaseNameEditor);
      this.Controls.Add(this.mServerNameEditor);
      this.Controls.Add(this.mContractNameEditor);
      this.Controls.Add(this.mDatabaseNameLabel);
      this.Controls.Add(this.mServerNameLabel);
      this.Controls.Add(this.mContractNameLabel);
      this.Controls.Add(this.mBannerPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "StruDMSDetailsForm";
      this.mBannerPanel.ClientArea.ResumeLayout(false);
      this.mBannerPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.mContractNameEditor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mServerNameEditor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mDatabaseNameEditor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mUserIdEditor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mPasswordEditor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mAuthenticationEditor)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private UltraPanel mBannerPanel;
    private UltraLabel mBannerLabel;
    private UltraLabel mContractNameLabel;
    private UltraLabel mServerNameLabel;
    private UltraLabel mDatabaseNameLabel;
    private UltraTextEditor mContractNameEditor;
    private UltraTextEditor mServerNameEditor;
    private UltraTextEditor mDatabaseNameEditor;
    private UltraButton mCancelButton;
    private UltraButton mOKButton;
    private UltraLabel mAuthenticationLabel;
    private UltraLabel mUserIdLabel;
    private UltraLabel mPasswordLabel;
    private UltraTextEditor mUserIdEditor;
    private UltraTextEditor mPasswordEditor;
    private UltraComboEditor mAuthenticationEditor;
    private System.ComponentModel.IContainer components;

  }

}
