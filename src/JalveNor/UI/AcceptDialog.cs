using JalveNor.Models;
using JalveNor.Services;

namespace JalveNor.UI;

public class AcceptDialog : Form
{
    private readonly CheckBox? _chkTrust;

    public AcceptDialog(ConnectionRequest request, bool isNewDevice)
    {
        Text = "QuadeRio - Pedido de conexão";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterScreen;
        MinimizeBox = false;
        MaximizeBox = false;
        TopMost = true;
        BackColor = Color.White;
        ClientSize = new Size(420, isNewDevice ? 230 : 200);

        var lblRequest = new Label
        {
            AutoSize = false,
            Location = new Point(18, 72),
            Size = new Size(384, 48),
            Font = new Font("Segoe UI", 10F),
            ForeColor = Color.FromArgb(30, 41, 59),
            Text = $"{request.RequesterName} ({ClientIdStorage.FormatDisplay(request.RequesterClientId)})\r\nquer acessar este computador."
        };
        Controls.Add(lblRequest);

        if (isNewDevice)
        {
            _chkTrust = new CheckBox
            {
                AutoSize = false,
                Location = new Point(18, 126),
                Size = new Size(384, 40),
                Font = new Font("Segoe UI", 9F),
                ForeColor = UiStyles.MutedText,
                Text = "Permitir que este usuário conecte direto nas próximas vezes, sem pedir confirmação"
            };
            Controls.Add(_chkTrust);
        }

        var buttonsTop = ClientSize.Height - 52;
        var btnAccept = new Button { Text = "Aceitar", DialogResult = DialogResult.OK, Location = new Point(196, buttonsTop), Size = new Size(100, 36) };
        var btnReject = new Button { Text = "Recusar", DialogResult = DialogResult.OK, Location = new Point(302, buttonsTop), Size = new Size(100, 36) };
        UiStyles.ApplySuccessButton(btnAccept);
        UiStyles.ApplyDangerButton(btnReject);
        btnAccept.Click += (_, _) => Accepted = true;
        btnReject.Click += (_, _) => Accepted = false;
        AcceptButton = btnAccept;

        Controls.Add(btnAccept);
        Controls.Add(btnReject);
        Controls.Add(UiStyles.CreateHeader("Pedido de conexão", 52));
    }

    public bool Accepted { get; private set; }

    public bool TrustForFuture => Accepted && _chkTrust?.Checked == true;
}
