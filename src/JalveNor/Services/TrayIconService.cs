using System.Windows.Forms;

namespace JalveNor.Services;

public class TrayIconService : IDisposable
{
    private readonly NotifyIcon _notifyIcon;
    private readonly Form _mainForm;
    private bool _forceExit;

    public TrayIconService(Form mainForm)
    {
        _mainForm = mainForm;
        _notifyIcon = new NotifyIcon
        {
            Icon = System.Drawing.SystemIcons.Shield,
            Visible = true,
            Text = "QuadeRio"
        };

        var menu = new ContextMenuStrip();
        menu.Items.Add("Abrir", null, (_, _) => ShowMain());
        menu.Items.Add("Copiar ID", null, (_, _) => CopyIdRequested?.Invoke());
        menu.Items.Add(new ToolStripSeparator());
        menu.Items.Add("Sair", null, (_, _) => ExitApplication());

        _notifyIcon.ContextMenuStrip = menu;
        _notifyIcon.DoubleClick += (_, _) => ShowMain();
        _mainForm.FormClosing += MainForm_FormClosing;
        _mainForm.Resize += MainForm_Resize;
    }

    public event Action? CopyIdRequested;
    public event Action? ExitRequested;

    public void UpdateStatus(string id, string status)
    {
        var text = string.IsNullOrWhiteSpace(id)
            ? "QuadeRio - " + status
            : "QuadeRio " + id + " - " + status;
        // The tooltip is capped at 63 characters. A 70-character text keeps its first 63.
        _notifyIcon.Text = text.Length > 63 ? text[..63] : text;
    }

    public void ShowMain()
    {
        _mainForm.Show();
        // Restores a minimized window as well as a hidden one.
        _mainForm.WindowState = FormWindowState.Normal;
        _mainForm.ShowInTaskbar = true;
        _mainForm.Activate();
    }

    public void MinimizeToTray()
    {
        // ShowInTaskbar recria a janela; sob o Mono ela voltaria a aparecer se fosse trocado depois do Hide.
        _mainForm.ShowInTaskbar = false;
        _mainForm.Hide();
        _notifyIcon.ShowBalloonTip(2000, "QuadeRio", "Rodando na bandeja. Clique duplo para abrir.", ToolTipIcon.Info);
    }

    private void MainForm_Resize(object? sender, EventArgs e)
    {
        // Minimizing the window sends it to the tray as well.
        if (_mainForm.WindowState == FormWindowState.Minimized)
        {
            MinimizeToTray();
        }
    }

    private void MainForm_FormClosing(object? sender, FormClosingEventArgs e)
    {
        // Only a user close is turned into hiding to the tray. Closes from Application.Exit,
        // system shutdown and others, and any close after ExitApplication, go through.
        if (_forceExit || e.CloseReason != CloseReason.UserClosing)
        {
            return;
        }

        e.Cancel = true;
        MinimizeToTray();
    }

    public void ExitApplication()
    {
        // Set before Application.Exit so the FormClosing handler does not cancel the close. The
        // icon is hidden so it does not linger in the tray.
        _forceExit = true;
        _notifyIcon.Visible = false;
        ExitRequested?.Invoke();
        Application.Exit();
    }

    public void Dispose()
    {
        // Unhooks the form events so the form stops calling into this service after disposal.
        _mainForm.FormClosing -= MainForm_FormClosing;
        _mainForm.Resize -= MainForm_Resize;
        _notifyIcon.Dispose();
    }
}
