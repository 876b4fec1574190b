using System.Drawing;
using System.Windows.Forms;
using JalveNor.Services;

namespace JalveNor;

partial class Form1
{
    private System.ComponentModel.IContainer components = null;
    private Panel panelHeader = null!;
    private Panel panelHeaderAccent = null!;
    private Label lblAppTitle = null!;
    private Label lblStatusDot = null!;
    private Label lblStatusText = null!;
    private Button btnLogout = null!;
    private TabControl tabs = null!;
    private TabPage tabReceive = null!;
    private TabPage tabSupport = null!;
    private TabPage tabConfig = null!;
    private GroupBox grpYourId = null!;
    private Label lblYourIdLabel = null!;
    private TextBox txtYourId = null!;
    private Button btnCopyId = null!;
    private GroupBox grpTrustedUsers = null!;
    private ListView lvTrustedUsers = null!;
    private Button btnToggleDirectTrusted = null!;
    private Button btnRemoveTrusted = null!;
    private Label lblTrustedHint = null!;
    private Panel pnlSession = null!;
    private Label lblSessionInfo = null!;
    private Button btnEndSession = null!;
    private Label lblStores = null!;
    private ListBox lstStores = null!;
    private Button btnAddStore = null!;
    private Button btnRenameStore = null!;
    private Button btnDeleteStore = null!;
    private Label lblComputers = null!;
    private ListView lvComputers = null!;
    private Button btnAddPc = null!;
    private Button btnEditPc = null!;
    private Button btnDeletePc = null!;
    private Button btnConnectPc = null!;
    private GroupBox grpConfig = null!;
    private Label lblConfigInfo = null!;
    private Label lblConfigSummary = null!;
    private Button btnExportConfig = null!;
    private Button btnImportConfig = null!;
    private GroupBox grpQuickConnect = null!;
    private Label lblRemoteIdLabel = null!;
    private MaskedTextBox txtRemoteId = null!;
    private Button btnConnect = null!;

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
        this.components = new System.ComponentModel.Container();

        this.panelHeader = new System.Windows.Forms.Panel();
        this.panelHeaderAccent = new System.Windows.Forms.Panel();
        this.lblAppTitle = new System.Windows.Forms.Label();
        this.lblStatusDot = new System.Windows.Forms.Label();
        this.lblStatusText = new System.Windows.Forms.Label();
        this.btnLogout = new System.Windows.Forms.Button();
        this.tabs = new System.Windows.Forms.TabControl();
        this.tabReceive = new System.Windows.Forms.TabPage();
        this.tabSupport = new System.Windows.Forms.TabPage();
        this.tabConfig = new System.Windows.Forms.TabPage();
        this.grpYourId = new System.Windows.Forms.GroupBox();
        this.lblYourIdLabel = new System.Windows.Forms.Label();
        this.txtYourId = new System.Windows.Forms.TextBox();
        this.btnCopyId = new System.Windows.Forms.Button();
        this.grpTrustedUsers = new System.Windows.Forms.GroupBox();
        this.lvTrustedUsers = new System.Windows.Forms.ListView();
        this.btnToggleDirectTrusted = new System.Windows.Forms.Button();
        this.btnRemoveTrusted = new System.Windows.Forms.Button();
        this.lblTrustedHint = new System.Windows.Forms.Label();
        this.pnlSession = new System.Windows.Forms.Panel();
        this.lblSessionInfo = new System.Windows.Forms.Label();
        this.btnEndSession = new System.Windows.Forms.Button();
        this.lblStores = new System.Windows.Forms.Label();
        this.lstStores = new System.Windows.Forms.ListBox();
        this.btnAddStore = new System.Windows.Forms.Button();
        this.btnRenameStore = new System.Windows.Forms.Button();
        this.btnDeleteStore = new System.Windows.Forms.Button();
        this.lblComputers = new System.Windows.Forms.Label();
        this.lvComputers = new System.Windows.Forms.ListView();
        this.btnAddPc = new System.Windows.Forms.Button();
        this.btnEditPc = new System.Windows.Forms.Button();
        this.btnDeletePc = new System.Windows.Forms.Button();
        this.btnConnectPc = new System.Windows.Forms.Button();
        this.grpConfig = new System.Windows.Forms.GroupBox();
        this.lblConfigInfo = new System.Windows.Forms.Label();
        this.lblConfigSummary = new System.Windows.Forms.Label();
        this.btnExportConfig = new System.Windows.Forms.Button();
        this.btnImportConfig = new System.Windows.Forms.Button();
        this.grpQuickConnect = new System.Windows.Forms.GroupBox();
        this.lblRemoteIdLabel = new System.Windows.Forms.Label();
        this.txtRemoteId = new System.Windows.Forms.MaskedTextBox();
        this.btnConnect = new System.Windows.Forms.Button();

        this.panelHeader.SuspendLayout();
        this.tabs.SuspendLayout();
        this.tabReceive.SuspendLayout();
        this.tabSupport.SuspendLayout();
        this.tabConfig.SuspendLayout();
        this.grpConfig.SuspendLayout();
        this.grpYourId.SuspendLayout();
        this.grpTrustedUsers.SuspendLayout();
        this.pnlSession.SuspendLayout();
        this.grpQuickConnect.SuspendLayout();
        this.SuspendLayout();

        this.panelHeader.BackColor = UiStyles.HeaderBackground;
        this.panelHeader.Controls.Add(this.btnLogout);
        this.panelHeader.Controls.Add(this.lblStatusText);
        this.panelHeader.Controls.Add(this.lblStatusDot);
        this.panelHeader.Controls.Add(this.lblAppTitle);
        this.panelHeader.Controls.Add(this.panelHeaderAccent);
        this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
        this.panelHeader.Size = new System.Drawing.Size(700, 58);

        this.panelHeaderAccent.BackColor = UiStyles.Accent;
        this.panelHeaderAccent.Dock = System.Windows.Forms.DockStyle.Top;
        this.panelHeaderAccent.Height = 3;

        this.lblAppTitle.AutoSize = true;
        this.lblAppTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 15F, System.Drawing.FontStyle.Bold);
        this.lblAppTitle.ForeColor = System.Drawing.Color.White;
        this.lblAppTitle.Location = new System.Drawing.Point(18, 22);
        this.lblAppTitle.Text = "QuadeRio";

        this.lblStatusDot.AutoSize = true;
        this.lblStatusDot.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
        this.lblStatusDot.ForeColor = System.Drawing.Color.Gray;
        this.lblStatusDot.Location = new System.Drawing.Point(540, 26);
        this.lblStatusDot.Text = "●";

        this.lblStatusText.AutoSize = true;
        this.lblStatusText.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.lblStatusText.ForeColor = System.Drawing.Color.FromArgb(203, 213, 225);
        this.lblStatusText.Location = new System.Drawing.Point(558, 28);
        this.lblStatusText.Text = "Offline";

        this.btnLogout.Location = new System.Drawing.Point(618, 20);
        this.btnLogout.Size = new System.Drawing.Size(68, 32);
        this.btnLogout.Text = "Sair";
        this.btnLogout.Click += new System.EventHandler(this.btnLogout_Click);
        UiStyles.ApplyHeaderExitButton(this.btnLogout);

        this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabs.Font = new System.Drawing.Font("Segoe UI", 9.5F);
        this.tabs.Location = new System.Drawing.Point(0, 58);
        this.tabs.TabPages.Add(this.tabReceive);
        this.tabs.TabPages.Add(this.tabSupport);
        this.tabs.TabPages.Add(this.tabConfig);
        this.tabs.SelectedIndexChanged += new System.EventHandler(this.tabs_SelectedIndexChanged);

        this.tabReceive.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
        this.tabReceive.Text = "Receber suporte";
        this.tabReceive.Padding = new System.Windows.Forms.Padding(16);
        this.tabReceive.Controls.Add(this.pnlSession);
        this.tabReceive.Controls.Add(this.grpTrustedUsers);
        this.tabReceive.Controls.Add(this.grpYourId);

        this.tabConfig.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
        this.tabConfig.Padding = new System.Windows.Forms.Padding(16);
        this.tabConfig.Text = "Configuração";
        this.tabConfig.Controls.Add(this.grpConfig);

        this.grpConfig.BackColor = System.Drawing.Color.White;
        this.grpConfig.Font = new System.Drawing.Font("Segoe UI Semibold", 9.5F, System.Drawing.FontStyle.Bold);
        this.grpConfig.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
        this.grpConfig.Controls.Add(this.btnImportConfig);
        this.grpConfig.Controls.Add(this.btnExportConfig);
        this.grpConfig.Controls.Add(this.lblConfigSummary);
        this.grpConfig.Controls.Add(this.lblConfigInfo);
        this.grpConfig.Location = new System.Drawing.Point(16, 16);
        this.grpConfig.Size = new System.Drawing.Size(668, 280);
        this.grpConfig.Text = "Importar e exportar configuração";

        this.lblConfigInfo.AutoSize = false;
        this.lblConfigInfo.Font = new System.Drawing.Font("Segoe UI", 9.5F);
        this.lblConfigInfo.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
        this.lblConfigInfo.Location = new System.Drawing.Point(20, 32);
        this.lblConfigInfo.Size = new System.Drawing.Size(628, 72);
        this.lblConfigInfo.Text =
            "Salve ou restaure suas configurações em um arquivo JSON.\r\n\r\n" +
            "• Lojas e computadores cadastrados\r\n" +
            "• Usuários autorizados e permissões de conexão direta";

        this.lblConfigSummary.AutoSize = false;
        this.lblConfigSummary.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
        this.lblConfigSummary.ForeColor = UiStyles.MutedText;
        this.lblConfigSummary.Location = new System.Drawing.Point(20, 112);
        this.lblConfigSummary.Size = new System.Drawing.Size(628, 24);
        this.lblConfigSummary.Text = "Resumo da configuração atual";

        this.btnExportConfig.Location = new System.Drawing.Point(20, 152);
        this.btnExportConfig.Size = new System.Drawing.Size(200, 42);
        this.btnExportConfig.Text = "Exportar configuração";
        this.btnExportConfig.Click += new System.EventHandler(this.btnExportConfig_Click);
        UiStyles.ApplyPrimaryButton(this.btnExportConfig);

        this.btnImportConfig.Location = new System.Drawing.Point(232, 152);
        this.btnImportConfig.Size = new System.Drawing.Size(200, 42);
        this.btnImportConfig.Text = "Importar configuração";
        this.btnImportConfig.Click += new System.EventHandler(this.btnImportConfig_Click);
        UiStyles.ApplySecondaryButton(this.btnImportConfig);

        this.tabSupport.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
        this.tabSupport.Text = "Dar suporte (lojas)";
        this.tabSupport.Padding = new System.Windows.Forms.Padding(12);
        this.tabSupport.Controls.Add(this.grpQuickConnect);
        this.tabSupport.Controls.Add(this.btnConnectPc);
        this.tabSupport.Controls.Add(this.btnDeletePc);
        this.tabSupport.Controls.Add(this.btnEditPc);
        this.tabSupport.Controls.Add(this.btnAddPc);
        this.tabSupport.Controls.Add(this.lvComputers);
        this.tabSupport.Controls.Add(this.lblComputers);
        this.tabSupport.Controls.Add(this.btnDeleteStore);
        this.tabSupport.Controls.Add(this.btnRenameStore);
        this.tabSupport.Controls.Add(this.btnAddStore);
        this.tabSupport.Controls.Add(this.lstStores);
        this.tabSupport.Controls.Add(this.lblStores);

        this.grpYourId.BackColor = System.Drawing.Color.White;
        this.grpYourId.Font = new System.Drawing.Font("Segoe UI Semibold", 9.5F, System.Drawing.FontStyle.Bold);
        this.grpYourId.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
        this.grpYourId.Controls.Add(this.btnCopyId);
        this.grpYourId.Controls.Add(this.txtYourId);
        this.grpYourId.Controls.Add(this.lblYourIdLabel);
        this.grpYourId.Location = new System.Drawing.Point(16, 16);
        this.grpYourId.Size = new System.Drawing.Size(668, 108);
        this.grpYourId.Text = "Seu ID — compartilhe para receber suporte";

        this.lblYourIdLabel.AutoSize = true;
        this.lblYourIdLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.lblYourIdLabel.ForeColor = UiStyles.MutedText;
        this.lblYourIdLabel.Location = new System.Drawing.Point(20, 40);
        this.lblYourIdLabel.Text = "ID";

        this.txtYourId.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
        this.txtYourId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtYourId.Font = new System.Drawing.Font("Segoe UI Semibold", 20F, System.Drawing.FontStyle.Bold);
        this.txtYourId.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
        this.txtYourId.Location = new System.Drawing.Point(52, 34);
        this.txtYourId.ReadOnly = true;
        this.txtYourId.Size = new System.Drawing.Size(240, 43);
        this.txtYourId.Text = "000-000-000";
        this.txtYourId.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

        this.btnCopyId.Location = new System.Drawing.Point(310, 38);
        this.btnCopyId.Size = new System.Drawing.Size(120, 36);
        this.btnCopyId.Text = "Copiar ID";
        this.btnCopyId.Click += new System.EventHandler(this.btnCopyId_Click);
        UiStyles.ApplySecondaryButton(this.btnCopyId);

        this.grpTrustedUsers.BackColor = System.Drawing.Color.White;
        this.grpTrustedUsers.Font = new System.Drawing.Font("Segoe UI Semibold", 9.5F, System.Drawing.FontStyle.Bold);
        this.grpTrustedUsers.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
        this.grpTrustedUsers.Controls.Add(this.lblTrustedHint);
        this.grpTrustedUsers.Controls.Add(this.btnRemoveTrusted);
        this.grpTrustedUsers.Controls.Add(this.btnToggleDirectTrusted);
        this.grpTrustedUsers.Controls.Add(this.lvTrustedUsers);
        this.grpTrustedUsers.Location = new System.Drawing.Point(16, 132);
        this.grpTrustedUsers.Size = new System.Drawing.Size(668, 200);
        this.grpTrustedUsers.Text = "Usuários autorizados";

        this.lvTrustedUsers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.lvTrustedUsers.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.lvTrustedUsers.FullRowSelect = true;
        this.lvTrustedUsers.GridLines = true;
        this.lvTrustedUsers.HideSelection = false;
        this.lvTrustedUsers.Location = new System.Drawing.Point(20, 28);
        this.lvTrustedUsers.MultiSelect = false;
        this.lvTrustedUsers.Size = new System.Drawing.Size(628, 128);
        this.lvTrustedUsers.View = System.Windows.Forms.View.Details;
        this.lvTrustedUsers.Columns.Add("Nome", 220);
        this.lvTrustedUsers.Columns.Add("ID", 130);
        this.lvTrustedUsers.Columns.Add("Conexão direta", 120);
        this.lvTrustedUsers.Columns.Add("Desde", 140);
        this.lvTrustedUsers.SelectedIndexChanged += new System.EventHandler(this.lvTrustedUsers_SelectedIndexChanged);

        this.btnToggleDirectTrusted.Location = new System.Drawing.Point(20, 164);
        this.btnToggleDirectTrusted.Size = new System.Drawing.Size(150, 30);
        this.btnToggleDirectTrusted.Text = "Alternar direto";
        this.btnToggleDirectTrusted.Click += new System.EventHandler(this.btnToggleDirectTrusted_Click);
        UiStyles.ApplySecondaryButton(this.btnToggleDirectTrusted);

        this.btnRemoveTrusted.Location = new System.Drawing.Point(178, 164);
        this.btnRemoveTrusted.Size = new System.Drawing.Size(100, 30);
        this.btnRemoveTrusted.Text = "Remover";
        this.btnRemoveTrusted.Click += new System.EventHandler(this.btnRemoveTrusted_Click);
        UiStyles.ApplySecondaryButton(this.btnRemoveTrusted);

        this.lblTrustedHint.AutoSize = false;
        this.lblTrustedHint.Font = new System.Drawing.Font("Segoe UI", 8.5F);
        this.lblTrustedHint.ForeColor = UiStyles.MutedText;
        this.lblTrustedHint.Location = new System.Drawing.Point(290, 164);
        this.lblTrustedHint.Size = new System.Drawing.Size(358, 30);
        this.lblTrustedHint.Text = "Na primeira conexão você escolhe se o usuário pode entrar direto depois.";

        this.pnlSession.BackColor = System.Drawing.Color.FromArgb(236, 253, 245);
        this.pnlSession.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.pnlSession.Controls.Add(this.btnEndSession);
        this.pnlSession.Controls.Add(this.lblSessionInfo);
        this.pnlSession.Location = new System.Drawing.Point(16, 340);
        this.pnlSession.Size = new System.Drawing.Size(668, 56);
        this.pnlSession.Visible = false;

        this.lblSessionInfo.AutoSize = true;
        this.lblSessionInfo.Font = new System.Drawing.Font("Segoe UI Semibold", 9.5F, System.Drawing.FontStyle.Bold);
        this.lblSessionInfo.ForeColor = System.Drawing.Color.FromArgb(21, 128, 61);
        this.lblSessionInfo.Location = new System.Drawing.Point(14, 18);
        this.lblSessionInfo.Text = "Sessão ativa";

        this.btnEndSession.Location = new System.Drawing.Point(536, 12);
        this.btnEndSession.Size = new System.Drawing.Size(120, 34);
        this.btnEndSession.Text = "Encerrar sessão";
        this.btnEndSession.Click += new System.EventHandler(this.btnEndSession_Click);
        UiStyles.ApplyDangerButton(this.btnEndSession);

        // Aba suporte — lojas e computadores
        this.lblStores.AutoSize = true;
        this.lblStores.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
        this.lblStores.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
        this.lblStores.Location = new System.Drawing.Point(12, 12);
        this.lblStores.Text = "Lojas";

        this.lstStores.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.lstStores.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.lstStores.Location = new System.Drawing.Point(12, 32);
        this.lstStores.Size = new System.Drawing.Size(220, 195);
        this.lstStores.SelectedIndexChanged += new System.EventHandler(this.lstStores_SelectedIndexChanged);

        this.btnAddStore.Location = new System.Drawing.Point(12, 235);
        this.btnAddStore.Size = new System.Drawing.Size(70, 30);
        this.btnAddStore.Text = "Nova";
        this.btnAddStore.Click += new System.EventHandler(this.btnAddStore_Click);
        UiStyles.ApplySecondaryButton(this.btnAddStore);

        this.btnRenameStore.Location = new System.Drawing.Point(88, 235);
        this.btnRenameStore.Size = new System.Drawing.Size(80, 30);
        this.btnRenameStore.Text = "Renomear";
        this.btnRenameStore.Click += new System.EventHandler(this.btnRenameStore_Click);
        UiStyles.ApplySecondaryButton(this.btnRenameStore);

        this.btnDeleteStore.Location = new System.Drawing.Point(164, 235);
        this.btnDeleteStore.Size = new System.Drawing.Size(72, 30);
        this.btnDeleteStore.Text = "Remover";
        this.btnDeleteStore.Click += new System.EventHandler(this.btnDeleteStore_Click);
        UiStyles.ApplySecondaryButton(this.btnDeleteStore);

        this.lblComputers.AutoSize = true;
        this.lblComputers.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
        this.lblComputers.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
        this.lblComputers.Location = new System.Drawing.Point(250, 12);
        this.lblComputers.Text = "Computadores da loja";

        this.lvComputers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.lvComputers.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.lvComputers.Location = new System.Drawing.Point(250, 32);
        this.lvComputers.Size = new System.Drawing.Size(434, 195);
        this.lvComputers.View = System.Windows.Forms.View.Details;
        this.lvComputers.FullRowSelect = true;
        this.lvComputers.GridLines = true;
        this.lvComputers.MultiSelect = false;
        this.lvComputers.HideSelection = false;
        this.lvComputers.Columns.Add("Nome", 140);
        this.lvComputers.Columns.Add("Status", 70);
        this.lvComputers.Columns.Add("ID", 110);
        this.lvComputers.Columns.Add("Obs.", 100);
        this.lvComputers.DoubleClick += new System.EventHandler(this.lvComputers_DoubleClick);

        this.btnAddPc.Location = new System.Drawing.Point(250, 235);
        this.btnAddPc.Size = new System.Drawing.Size(80, 30);
        this.btnAddPc.Text = "Adicionar";
        this.btnAddPc.Click += new System.EventHandler(this.btnAddPc_Click);
        UiStyles.ApplySecondaryButton(this.btnAddPc);

        this.btnEditPc.Location = new System.Drawing.Point(336, 235);
        this.btnEditPc.Size = new System.Drawing.Size(70, 30);
        this.btnEditPc.Text = "Editar";
        this.btnEditPc.Click += new System.EventHandler(this.btnEditPc_Click);
        UiStyles.ApplySecondaryButton(this.btnEditPc);

        this.btnDeletePc.Location = new System.Drawing.Point(412, 235);
        this.btnDeletePc.Size = new System.Drawing.Size(70, 30);
        this.btnDeletePc.Text = "Remover";
        this.btnDeletePc.Click += new System.EventHandler(this.btnDeletePc_Click);
        UiStyles.ApplySecondaryButton(this.btnDeletePc);

        this.btnConnectPc.Location = new System.Drawing.Point(488, 235);
        this.btnConnectPc.Size = new System.Drawing.Size(90, 30);
        this.btnConnectPc.Text = "Conectar";
        this.btnConnectPc.Click += new System.EventHandler(this.btnConnectPc_Click);
        UiStyles.ApplyPrimaryButton(this.btnConnectPc);

        this.grpQuickConnect.BackColor = System.Drawing.Color.White;
        this.grpQuickConnect.Font = new System.Drawing.Font("Segoe UI Semibold", 9.5F, System.Drawing.FontStyle.Bold);
        this.grpQuickConnect.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
        this.grpQuickConnect.Controls.Add(this.btnConnect);
        this.grpQuickConnect.Controls.Add(this.txtRemoteId);
        this.grpQuickConnect.Controls.Add(this.lblRemoteIdLabel);
        this.grpQuickConnect.Location = new System.Drawing.Point(12, 278);
        this.grpQuickConnect.Size = new System.Drawing.Size(672, 72);
        this.grpQuickConnect.Text = "Conectar por ID (sem cadastro)";

        this.lblRemoteIdLabel.AutoSize = true;
        this.lblRemoteIdLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.lblRemoteIdLabel.ForeColor = UiStyles.MutedText;
        this.lblRemoteIdLabel.Location = new System.Drawing.Point(20, 38);
        this.lblRemoteIdLabel.Text = "ID remoto";

        this.txtRemoteId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtRemoteId.Font = new System.Drawing.Font("Segoe UI Semibold", 14F, System.Drawing.FontStyle.Bold);
        this.txtRemoteId.Location = new System.Drawing.Point(100, 32);
        this.txtRemoteId.Mask = "000-000-000";
        this.txtRemoteId.Size = new System.Drawing.Size(170, 32);
        this.txtRemoteId.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

        this.btnConnect.Location = new System.Drawing.Point(290, 30);
        this.btnConnect.Size = new System.Drawing.Size(130, 36);
        this.btnConnect.Text = "Conectar";
        this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
        UiStyles.ApplyPrimaryButton(this.btnConnect);

        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(700, 500);
        this.Controls.Add(this.tabs);
        this.Controls.Add(this.panelHeader);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = true;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "QuadeRio - Suporte Remoto";

        this.panelHeader.ResumeLayout(false);
        this.panelHeader.PerformLayout();
        this.tabs.ResumeLayout(false);
        this.tabReceive.ResumeLayout(false);
        this.tabConfig.ResumeLayout(false);
        this.grpConfig.ResumeLayout(false);
        this.tabSupport.ResumeLayout(false);
        this.tabSupport.PerformLayout();
        this.grpYourId.ResumeLayout(false);
        this.grpYourId.PerformLayout();
        this.grpTrustedUsers.ResumeLayout(false);
        this.pnlSession.ResumeLayout(false);
        this.pnlSession.PerformLayout();
        this.grpQuickConnect.ResumeLayout(false);
        this.grpQuickConnect.PerformLayout();
        this.ResumeLayout(false);
    }
}
