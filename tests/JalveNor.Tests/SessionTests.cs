using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.IO;
using JalveNor.Models;
using JalveNor.Services;
using JalveNor.UI;

namespace JalveNor.Tests;

[Collection("app")]
public class SessionTests(SignalingServer server)
{
    /// <summary>Form1 is the host; the supporter is trusted with direct entry.</summary>
    private static App HostedApp(SignalingServer server, string supporterId)
    {
        Data.Reset(server);
        TrustedSupportersStorage.AddOrUpdate(supporterId, "Suporte", allowDirectConnection: true);
        var app = new App(server, fresh: false);
        app.WaitOnline();
        return app;
    }

    private static SessionInfo Host(App app, Peer supporter)
    {
        var accepted = Peer.Next<SessionInfo>(h => supporter.Client.ConnectionAccepted += h);
        supporter.Client.RequestConnectionAsync(app.Id).Wait();
        var session = Peer.Get(accepted, "entrada direta não foi aceita");
        supporter.Client.JoinMediaSessionAsync(session.SessionId).Wait();
        return session;
    }

    /// <summary>Form1 asks for the host by ID and the host accepts.</summary>
    private static (SessionInfo, RemoteViewForm) Support(App app, Peer host)
    {
        var requested = Peer.Next<ConnectionRequest>(h => host.Client.ConnectionRequested += h);
        var accepted = Peer.Next<SessionInfo>(h => host.Client.ConnectionAccepted += h);
        app.ShowTab("tabSupport");
        app.ConnectById(host.Id);
        host.Client.AcceptConnectionAsync(Peer.Get(requested, "o pedido não chegou").RequestId).Wait();
        var session = Peer.Get(accepted, "não foi aceito");
        host.Client.JoinMediaSessionAsync(session.SessionId).Wait();
        return (session, app.WaitForm<RemoteViewForm>());
    }

    private static Task<(int Width, int Height, byte[] Jpeg)> NextFrame(Peer peer) =>
        Peer.Next<(int, int, byte[])>(h => peer.Client.FrameReceived += (width, height, jpeg) => h((width, height, jpeg)));

    [Fact]
    public void Supporter_ViewerShowsTheHostScreen_AndSendsMouseKeysAndClipboard()
    {
        using var host = new Peer(server, "510-000-001");
        using var app = new App(server);
        app.WaitOnline();
        var (session, viewer) = Support(app, host);
        var inputs = new BlockingCollection<RemoteInputMessage>();
        host.Client.RemoteInputReceived += inputs.Add;

        using var bitmap = new Bitmap(320, 200);
        using var stream = new MemoryStream();
        bitmap.Save(stream, ImageFormat.Jpeg);
        Wait.Until(() =>
        {
            host.Client.SendFrameAsync(session.SessionId, 320, 200, stream.ToArray()).Wait();
            return app.Ui(() => App.Get(viewer, "lblResolution").ToString().EndsWith("320 × 200") && App.Get(viewer, "lblStats").ToString().Contains("FPS"));
        }, 20, "a tela não apareceu");

        var picture = (PictureBox)App.Get(viewer, "picScreen");
        var center = app.Ui(() => new Point(picture.Width / 2, picture.Height / 2));
        app.Call(viewer, "picScreen_MouseDown", picture, new MouseEventArgs(MouseButtons.Right, 1, center.X, center.Y, 0));
        app.Call(viewer, "picScreen_MouseWheel", picture, new MouseEventArgs(MouseButtons.None, 0, center.X, center.Y, -120));
        app.Call(viewer, "RemoteViewForm_KeyDown", viewer, new KeyEventArgs(Keys.A));
        RemoteInputMessage Take() => inputs.TryTake(out var input, TimeSpan.FromSeconds(10)) ? input : throw new TimeoutException("entrada não chegou");
        var down = Take();
        Assert.Equal(("down", 1), (down.T, down.Btn));
        Assert.InRange(down.X, 0.45, 0.55);
        Assert.InRange(down.Y, 0.45, 0.55);
        var scroll = Take();
        Assert.Equal(("scroll", -120), (scroll.T, scroll.Delta));
        var key = Take();
        Assert.Equal(("key", 65, true), (key.T, key.Code, key.Down));

        app.Ui(() => Clipboard.SetText("para o host"));
        var pasted = Peer.Next<ClipboardMessage>(h => host.Client.ClipboardReceived += h);
        app.Call(viewer, "btnPasteRemote_Click", viewer, EventArgs.Empty);
        var paste = Peer.Get(pasted, "colar não chegou");
        Assert.Equal(("set", "para o host"), (paste.Action, paste.Text));

        var asked = Peer.Next<ClipboardMessage>(h => host.Client.ClipboardReceived += h);
        app.Call(viewer, "btnCopyRemote_Click", viewer, EventArgs.Empty);
        Assert.Equal("get", Peer.Get(asked, "copiar não pediu").Action);
        host.Client.SendClipboardAsync(session.SessionId, new ClipboardMessage { Action = "set", Text = "do host" }).Wait();
        Wait.Until(() => app.Ui(Clipboard.GetText) == "do host", 10, "texto do host não chegou");

        // A key sent while the server is away fails; control comes back once both sides are connected again.
        server.Stop();
        Wait.Until(() => !app.Client.IsConnected, 20, "não caiu");
        app.Call(viewer, "RemoteViewForm_KeyDown", viewer, new KeyEventArgs(Keys.A));
        Wait.Until(() => Data.Log.Contains("Falha no controle"), 10, "a falha não apareceu");
        server.Start();
        app.WaitOnline();
        Wait.Until(() =>
        {
            app.Call(viewer, "RemoteViewForm_KeyDown", viewer, new KeyEventArgs(Keys.B));
            return inputs.TryTake(out var input, TimeSpan.FromSeconds(1)) && input.Code == 66;
        }, 60, "o controle não voltou");
    }

    [Fact]
    public void Host_StreamsTheScreen_AppliesInputWithoutEndingTheSession_AndAnswersClipboard()
    {
        using var app = HostedApp(server, "520-000-001");
        using var supporter = new Peer(server, "520-000-001");
        var frame = NextFrame(supporter);
        var session = Host(app, supporter);
        app.WaitForm<SharingOverlayForm>();

        var (width, height, jpeg) = Peer.Get(frame, "nenhum quadro chegou");
        using var image = Image.FromStream(new MemoryStream(jpeg));
        var screen = app.Ui(() => Screen.PrimaryScreen!.Bounds.Size);
        Assert.Equal((screen, screen), (new Size(width, height), image.Size));

        // No user32 on this machine: the call fails, is logged, and frames go on.
        supporter.Client.SendInputAsync(session.SessionId, new RemoteInputMessage { T = "key", Code = 65, Down = true }).Wait();
        Wait.Until(() => Data.Log.Contains("Falha ao aplicar entrada remota (key)"), 10, "entrada não foi aplicada");
        Peer.Get(NextFrame(supporter), "a transmissão parou");

        app.Ui(() => Clipboard.SetText("texto do host"));
        var answer = Peer.Next<ClipboardMessage>(h => supporter.Client.ClipboardReceived += h);
        supporter.Client.SendClipboardAsync(session.SessionId, new ClipboardMessage { Action = "get" }).Wait();
        var reply = Peer.Get(answer, "get não foi respondido");
        Assert.Equal(("set", "texto do host"), (reply.Action, reply.Text));
        supporter.Client.SendClipboardAsync(session.SessionId, new ClipboardMessage { Action = "set", Text = "do suporte" }).Wait();
        Wait.Until(() => app.Ui(Clipboard.GetText) == "do suporte", 10, "texto do suporte não chegou");
    }

    [Fact]
    public void EndSession_FromOverlayMainWindowViewerOrOtherSide_BringsBothSidesBackToIdle()
    {
        using var app = HostedApp(server, "530-000-001");
        using var peer = new Peer(server, "530-000-001");

        void ExpectEnded(Action end)
        {
            var ended = Peer.Next<string>(h => peer.Client.SessionEnded += h);
            end();
            Peer.Get(ended, "o outro lado não soube do fim");
            Wait.Until(() => app.Idle, 10, "não voltou ao repouso");
        }

        Host(app, peer);
        var overlay = app.WaitForm<SharingOverlayForm>();
        ExpectEnded(() => app.Ui(() => App.Press(overlay, "Encerrar sessão")));

        Host(app, peer);
        app.WaitForm<SharingOverlayForm>();
        peer.Client.EndSessionAsync().Wait();
        Wait.Until(() => app.Idle, 10, "fim pelo outro lado não voltou ao repouso");

        Support(app, peer);
        ExpectEnded(() => app.Click("btnEndSession_Click"));

        var (_, viewer) = Support(app, peer);
        ExpectEnded(() => app.Ui(viewer.Close));
    }
}
