namespace JalveNor.Tests;

[Collection("app")]
public class MainWindowTests(SignalingServer server)
{
    [Fact]
    public void CopyId_FromTheButtonAndFromTheTray_PutsTheIdOnTheClipboard()
    {
        using var app = new App(server);
        app.WaitOnline();

        app.Click("btnCopyId_Click");
        Wait.Until(() => app.Ui(Clipboard.GetText) == app.Id, 10, "botão não copiou o ID");

        app.Ui(() => Clipboard.SetText("outro"));
        app.TrayMenu("Copiar ID");
        Wait.Until(() => app.Ui(Clipboard.GetText) == app.Id, 10, "bandeja não copiou o ID");
    }

    [Fact]
    public void Tray_CloseHides_AbrirShows_SairExits()
    {
        var app = new App(server);
        app.WaitOnline();

        app.Ui(() => app.Form.Close());
        Wait.Until(() => !app.Ui(() => app.Form.Visible), 10, "fechar não escondeu a janela");
        Assert.True(app.Client.IsConnected);

        app.TrayMenu("Abrir");
        Wait.Until(() => app.Ui(() => app.Form.Visible), 10, "Abrir não mostrou a janela");

        app.TrayMenu("Sair");
        Wait.Until(() => app.Form.IsDisposed, 10, "Sair não encerrou o programa");
        app.Dispose();
    }
}
