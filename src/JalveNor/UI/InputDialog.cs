using JalveNor.Services;

namespace JalveNor.UI;

public class InputDialog : Form
{
    private readonly TextBoxBase _input;

    public InputDialog(string title, string prompt, string value = "", bool maskedInput = false)
    {
        Text = title;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;
        BackColor = Color.White;
        ClientSize = new Size(380, 190);

        var lblPrompt = new Label
        {
            AutoSize = true,
            Location = new Point(18, 70),
            Font = new Font("Segoe UI", 9F),
            ForeColor = Color.FromArgb(30, 41, 59),
            Text = prompt
        };

        _input = maskedInput
            ? new MaskedTextBox { Mask = "000-000-000", Font = new Font("Segoe UI Semibold", 12F, FontStyle.Bold) }
            : new TextBox { Font = new Font("Segoe UI", 10F) };
        _input.BorderStyle = BorderStyle.FixedSingle;
        _input.Location = new Point(18, 92);
        _input.Size = new Size(344, 28);
        _input.Text = value;

        var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(172, 142), Size = new Size(90, 32) };
        var btnCancel = new Button { Text = "Cancelar", DialogResult = DialogResult.Cancel, Location = new Point(272, 142), Size = new Size(90, 32) };
        UiStyles.ApplyPrimaryButton(btnOk);
        UiStyles.ApplySecondaryButton(btnCancel);
        AcceptButton = btnOk;
        CancelButton = btnCancel;

        Controls.Add(_input);
        Controls.Add(lblPrompt);
        Controls.Add(btnOk);
        Controls.Add(btnCancel);
        Controls.Add(UiStyles.CreateHeader(title, 52));
    }

    public string Value => _input.Text;
}
