/*
 * Modal, fixed-size DevExpress form that asks for a server, login and password. Callers preset
 * server and login through the properties, call ShowDialog, then read all three back. AcceptButton
 * and CancelButton map Enter and Escape to the OK and Cancel results. Control names and captions
 * come from StringTable.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Text;

namespace MessageCenter.EnterpriseVault
{
    public class CredentialsDialog : XtraForm
    {
        private IContainer components;
        private Label lblLogin;
        private TextEdit txtLogin;
        private SimpleButton btnCancel;
        private SimpleButton btnOK;
        private Label lblPassword;
        private TextEdit txtPassword;
        private Label lblServer;
        private TextEdit txtServer;
        private PictureEdit picIcon;

        public CredentialsDialog()
        {
            InitializeComponent();
        }

        public string server
        {
            get { return txtServer.Text; }
            set { txtServer.Text = value; }
        }

        public string login
        {
            get { return txtLogin.Text; }
            set { txtLogin.Text = value; }
        }

        /// <summary>
        /// Read-only, so the password box cannot be prefilled; its text is masked with '*'.
        /// </summary>
        public string password
        {
            get { return txtPassword.Text; }
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CredentialsDialog));
            lblLogin = new Label();
            txtLogin = new TextEdit();
            btnCancel = new SimpleButton();
            btnOK = new SimpleButton();
            lblPassword = new Label();
            txtPassword = new TextEdit();
            lblServer = new Label();
            txtServer = new TextEdit();
            picIcon = new PictureEdit();
            ((ISupportInitialize)txtLogin.Properties).BeginInit();
            ((ISupportInitialize)txtPassword.Properties).BeginInit();
            ((ISupportInitialize)txtServer.Properties).BeginInit();
            ((ISupportInitialize)picIcon.Properties).BeginInit();
            SuspendLayout();
            // lblLogin
            lblLogin.AutoSize = true;
            lblLogin.Location = new Point(82, 54);
            lblLogin.Name = StringTable.GetString00();
            lblLogin.Size = new Size(32, 13);
            lblLogin.TabIndex = 56;
            lblLogin.Text = StringTable.GetString01();
            // txtLogin
            txtLogin.Location = new Point(82, 73);
            txtLogin.Name = StringTable.GetString02();
            txtLogin.Size = new Size(273, 20);
            txtLogin.TabIndex = 0;
            // btnCancel
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(263, 151);
            btnCancel.Name = StringTable.GetString03();
            btnCancel.Size = new Size(92, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = StringTable.GetString04();
            // btnOK
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(165, 151);
            btnOK.Name = StringTable.GetString05();
            btnOK.Size = new Size(92, 23);
            btnOK.TabIndex = 2;
            btnOK.Text = StringTable.GetString06();
            // lblPassword
            lblPassword.AutoSize = true;
            lblPassword.Location = new Point(82, 99);
            lblPassword.Name = StringTable.GetString07();
            lblPassword.Size = new Size(53, 13);
            lblPassword.TabIndex = 58;
            lblPassword.Text = StringTable.GetString08();
            // txtPassword
            txtPassword.Location = new Point(82, 118);
            txtPassword.Name = StringTable.GetString09();
            txtPassword.Properties.PasswordChar = '*';
            txtPassword.Size = new Size(273, 20);
            txtPassword.TabIndex = 1;
            // lblServer
            lblServer.AutoSize = true;
            lblServer.Location = new Point(82, 9);
            lblServer.Name = StringTable.GetString10();
            lblServer.Size = new Size(158, 13);
            lblServer.TabIndex = 60;
            lblServer.Text = StringTable.GetString11();
            // txtServer
            txtServer.Location = new Point(82, 28);
            txtServer.Name = StringTable.GetString12();
            txtServer.Size = new Size(273, 20);
            txtServer.TabIndex = 59;
            // picIcon
            picIcon.EditValue = resources.GetObject(StringTable.GetString13());
            picIcon.Location = new Point(12, 12);
            picIcon.Name = StringTable.GetString14();
            picIcon.Properties.AllowFocused = false;
            picIcon.Properties.Appearance.BackColor = Color.Transparent;
            picIcon.Properties.Appearance.ForeColor = Color.Transparent;
            picIcon.Properties.Appearance.Options.UseBackColor = true;
            picIcon.Properties.Appearance.Options.UseForeColor = true;
            picIcon.Properties.BorderStyle = BorderStyles.NoBorder;
            picIcon.Properties.ReadOnly = true;
            picIcon.Properties.ShowMenu = false;
            picIcon.ShowToolTips = false;
            picIcon.Size = new Size(54, 53);
            picIcon.TabIndex = 61;
            // CredentialsDialog
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(383, 193);
            ControlBox = false;
            Controls.Add(picIcon);
            Controls.Add(lblServer);
            Controls.Add(txtServer);
            Controls.Add(lblPassword);
            Controls.Add(txtPassword);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Controls.Add(lblLogin);
            Controls.Add(txtLogin);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject(StringTable.GetString15());
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringTable.GetString16();
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.GetString17();
            TopMost = true;
            ((ISupportInitialize)txtLogin.Properties).EndInit();
            ((ISupportInitialize)txtPassword.Properties).EndInit();
            ((ISupportInitialize)txtServer.Properties).EndInit();
            ((ISupportInitialize)picIcon.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
