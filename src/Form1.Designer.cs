namespace RemoteAgentInstaller
{
    partial class Form1
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            lblAgentType = new Label();
            lblPlatform = new Label();
            lblUrl = new Label();
            lblActivationCode = new Label();
            lblPubPort = new Label();
            lblSubPort = new Label();
            lblInstaller = new Label();
            lblUninstallCommand = new Label();
            lblMachine = new Label();
            lblUser = new Label();
            lblPassword = new Label();
            cmbAgentType = new ComboBox();
            cmbPlatform = new ComboBox();
            txtUrl = new TextBox();
            txtActivationCode = new TextBox();
            chkSecure = new CheckBox();
            txtAuth = new TextBox();
            txtPubPort = new TextBox();
            txtSubPort = new TextBox();
            txtInstaller = new TextBox();
            chkNetworkShare = new CheckBox();
            txtUninstallCommand = new TextBox();
            txtMachine = new TextBox();
            txtUser = new TextBox();
            txtPassword = new TextBox();
            btnAdd = new Button();
            gridMachines = new DataGridView();
            colStatus = new DataGridViewImageColumn();
            btnInstall = new Button();
            btnUninstall = new Button();
            ((System.ComponentModel.ISupportInitialize)gridMachines).BeginInit();
            SuspendLayout();
            // 
            // lblAgentType
            // 
            lblAgentType.AutoSize = true;
            lblAgentType.Location = new Point(12, 15);
            lblAgentType.Name = "lblAgentType";
            lblAgentType.Text = "Agent type";
            // 
            // lblPlatform
            // 
            lblPlatform.AutoSize = true;
            lblPlatform.Location = new Point(350, 15);
            lblPlatform.Name = "lblPlatform";
            lblPlatform.Text = "Platform";
            // 
            // lblUrl
            // 
            lblUrl.AutoSize = true;
            lblUrl.Location = new Point(12, 45);
            lblUrl.Name = "lblUrl";
            lblUrl.Text = "Server URL";
            // 
            // lblActivationCode
            // 
            lblActivationCode.AutoSize = true;
            lblActivationCode.Location = new Point(12, 75);
            lblActivationCode.Name = "lblActivationCode";
            lblActivationCode.Text = "Activation code";
            // 
            // lblPubPort
            // 
            lblPubPort.AutoSize = true;
            lblPubPort.Location = new Point(12, 105);
            lblPubPort.Name = "lblPubPort";
            lblPubPort.Text = "PUBPORT";
            // 
            // lblSubPort
            // 
            lblSubPort.AutoSize = true;
            lblSubPort.Location = new Point(350, 105);
            lblSubPort.Name = "lblSubPort";
            lblSubPort.Text = "SUBPORT";
            // 
            // lblInstaller
            // 
            lblInstaller.AutoSize = true;
            lblInstaller.Location = new Point(12, 135);
            lblInstaller.Name = "lblInstaller";
            lblInstaller.Text = "Installer file";
            // 
            // lblUninstallCommand
            // 
            lblUninstallCommand.AutoSize = true;
            lblUninstallCommand.Location = new Point(12, 165);
            lblUninstallCommand.Name = "lblUninstallCommand";
            lblUninstallCommand.Text = "Uninstall command";
            // 
            // lblMachine
            // 
            lblMachine.AutoSize = true;
            lblMachine.Location = new Point(12, 205);
            lblMachine.Name = "lblMachine";
            lblMachine.Text = "Machine (IP)";
            // 
            // lblUser
            // 
            lblUser.AutoSize = true;
            lblUser.Location = new Point(270, 205);
            lblUser.Name = "lblUser";
            lblUser.Text = "User";
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Location = new Point(430, 205);
            lblPassword.Name = "lblPassword";
            lblPassword.Text = "Password";
            // 
            // cmbAgentType
            // 
            cmbAgentType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbAgentType.Items.AddRange(new object[] { "discovery", "rdp", "vnc", "discovery_with_rdp", "aiops_agent" });
            cmbAgentType.Location = new Point(130, 12);
            cmbAgentType.Name = "cmbAgentType";
            cmbAgentType.Size = new Size(200, 23);
            // 
            // cmbPlatform
            // 
            cmbPlatform.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPlatform.Items.AddRange(new object[] { "windows", "linux", "mac" });
            cmbPlatform.Location = new Point(440, 12);
            cmbPlatform.Name = "cmbPlatform";
            cmbPlatform.Size = new Size(150, 23);
            // 
            // txtUrl
            // 
            txtUrl.Location = new Point(130, 42);
            txtUrl.Name = "txtUrl";
            txtUrl.Size = new Size(460, 23);
            // 
            // txtActivationCode
            // 
            txtActivationCode.Location = new Point(130, 72);
            txtActivationCode.Name = "txtActivationCode";
            txtActivationCode.Size = new Size(200, 23);
            // 
            // chkSecure
            // 
            chkSecure.Location = new Point(350, 72);
            chkSecure.Name = "chkSecure";
            chkSecure.Size = new Size(85, 23);
            chkSecure.Text = "Secure";
            // 
            // txtAuth
            // 
            txtAuth.Location = new Point(440, 72);
            txtAuth.Name = "txtAuth";
            txtAuth.Size = new Size(150, 23);
            // 
            // txtPubPort
            // 
            txtPubPort.KeyPress += PortValidator.HandleKeyPress;
            txtPubPort.TextChanged += PortValidator.HandleTextChanged;
            txtPubPort.Location = new Point(130, 102);
            txtPubPort.Name = "txtPubPort";
            txtPubPort.Size = new Size(80, 23);
            // 
            // txtSubPort
            // 
            txtSubPort.KeyPress += PortValidator.HandleKeyPress;
            txtSubPort.TextChanged += PortValidator.HandleTextChanged;
            txtSubPort.Location = new Point(440, 102);
            txtSubPort.Name = "txtSubPort";
            txtSubPort.Size = new Size(80, 23);
            // 
            // txtInstaller
            // 
            txtInstaller.Location = new Point(130, 132);
            txtInstaller.Name = "txtInstaller";
            txtInstaller.Size = new Size(460, 23);
            // 
            // chkNetworkShare
            // 
            chkNetworkShare.Location = new Point(600, 132);
            chkNetworkShare.Name = "chkNetworkShare";
            chkNetworkShare.Size = new Size(130, 23);
            chkNetworkShare.Text = "Network share";
            // 
            // txtUninstallCommand
            // 
            txtUninstallCommand.Location = new Point(130, 162);
            txtUninstallCommand.Name = "txtUninstallCommand";
            txtUninstallCommand.Size = new Size(460, 23);
            // 
            // txtMachine
            // 
            txtMachine.KeyPress += IpValidator.HandleKeyPress;
            txtMachine.TextChanged += IpValidator.HandleTextChanged;
            txtMachine.Location = new Point(130, 202);
            txtMachine.Name = "txtMachine";
            txtMachine.Size = new Size(130, 23);
            // 
            // txtUser
            // 
            txtUser.Location = new Point(310, 202);
            txtUser.Name = "txtUser";
            txtUser.Size = new Size(110, 23);
            // 
            // txtPassword
            // 
            txtPassword.PasswordChar = '*';
            txtPassword.Location = new Point(500, 202);
            txtPassword.Name = "txtPassword";
            txtPassword.Size = new Size(110, 23);
            // 
            // btnAdd
            // 
            btnAdd.Click += btnAdd_Click;
            btnAdd.Location = new Point(620, 200);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(75, 23);
            btnAdd.Text = "Add";
            // 
            // gridMachines
            // 
            gridMachines.ReadOnly = true;
            gridMachines.AllowUserToAddRows = false;
            gridMachines.AllowUserToDeleteRows = false;
            gridMachines.Columns.Add(colStatus);
            gridMachines.CellFormatting += gridMachines_CellFormatting;
            gridMachines.DataBindingComplete += gridMachines_DataBindingComplete;
            gridMachines.Location = new Point(12, 235);
            gridMachines.Name = "gridMachines";
            gridMachines.Size = new Size(730, 260);
            // 
            // btnInstall
            // 
            btnInstall.Click += btnInstall_Click;
            btnInstall.Location = new Point(12, 505);
            btnInstall.Name = "btnInstall";
            btnInstall.Size = new Size(90, 23);
            btnInstall.Text = "Install";
            // 
            // btnUninstall
            // 
            btnUninstall.Click += btnUninstall_Click;
            btnUninstall.Location = new Point(110, 505);
            btnUninstall.Name = "btnUninstall";
            btnUninstall.Size = new Size(90, 23);
            btnUninstall.Text = "Uninstall";
            // 
            // colStatus
            // 
            colStatus.DataPropertyName = "Status";
            colStatus.HeaderText = "Status";
            colStatus.Name = "Status";
            // 
            // Form1
            // 
            ClientSize = new Size(754, 540);
            Controls.AddRange(new Control[] { lblAgentType, lblPlatform, lblUrl, lblActivationCode, lblPubPort, lblSubPort, lblInstaller, lblUninstallCommand, lblMachine, lblUser, lblPassword, cmbAgentType, cmbPlatform, txtUrl, txtActivationCode, chkSecure, txtAuth, txtPubPort, txtSubPort, txtInstaller, chkNetworkShare, txtUninstallCommand, txtMachine, txtUser, txtPassword, btnAdd, gridMachines, btnInstall, btnUninstall });
            Name = "Form1";
            Text = "Remote Agent Installer";
            ((System.ComponentModel.ISupportInitialize)gridMachines).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblAgentType;
        private Label lblPlatform;
        private Label lblUrl;
        private Label lblActivationCode;
        private Label lblPubPort;
        private Label lblSubPort;
        private Label lblInstaller;
        private Label lblUninstallCommand;
        private Label lblMachine;
        private Label lblUser;
        private Label lblPassword;
        private ComboBox cmbAgentType;
        private ComboBox cmbPlatform;
        private TextBox txtUrl;
        private TextBox txtActivationCode;
        private CheckBox chkSecure;
        private TextBox txtAuth;
        private TextBox txtPubPort;
        private TextBox txtSubPort;
        private TextBox txtInstaller;
        private CheckBox chkNetworkShare;
        private TextBox txtUninstallCommand;
        private TextBox txtMachine;
        private TextBox txtUser;
        private TextBox txtPassword;
        private Button btnAdd;
        private DataGridView gridMachines;
        private DataGridViewImageColumn colStatus;
        private Button btnInstall;
        private Button btnUninstall;
    }
}
