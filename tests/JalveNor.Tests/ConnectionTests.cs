using JalveNor.Models;
using JalveNor.Services;
using JalveNor.UI;

namespace JalveNor.Tests;

[Collection("app")]
public class ConnectionTests(SignalingServer server)
{
    private static bool ConnectEnabled(App app) => app.Ui(() => app.Field<Button>("btnConnect").Enabled);

    private static string[][] TrustedRows(App app) => app.Ui(() => app.Field<ListView>("lvTrustedUsers").Items.Cast<ListViewItem>()
        .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());

    private static void EndSession(App app, Peer peer)
    {
        peer.Client.EndSessionAsync().Wait();
        Wait.Until(() => !app.Ui(() => app.Field<Panel>("pnlSession").Visible), 20, "sessão não terminou");
    }

    [Fact]
    public void Connect_RefusesIncompleteAndOfflineIds_ThenIsPendingRejectedAndAccepted()
    {
        using var host = new Peer(server, "700-000-001");
        Data.Reset(server);
        AddressBookStorage.Save(new AddressBook { Stores = [new StoreEntry { Name = "Loja", Computers = [new ComputerEntry { Name = "Caixa", ClientId = host.Id }] }] });
        using var app = new App(server, fresh: false);
        app.WaitOnline();
        app.ShowTab("tabSupport");

        app.ConnectById("12345");
        Assert.Contains("9 dígitos", app.AnswerMessageBox("OK"));
        app.ConnectById("700000999");
        Assert.Contains("não está online", app.AnswerMessageBox("OK"));

        var requested = Peer.Next<ConnectionRequest>(h => host.Client.ConnectionRequested += h);
        app.ConnectById("700000001");
        var request = Peer.Get(requested, "o pedido não chegou");
        Assert.Equal((app.Id, host.Id), (request.RequesterClientId, request.TargetClientId));
        Wait.Until(() => !ConnectEnabled(app), 10, "não ficou aguardando");
        host.Client.RejectConnectionAsync(request.RequestId).Wait();
        Wait.Until(() => ConnectEnabled(app) && Data.Log.Contains($"Conexão recusada por {host.Id}"), 10, "recusa não chegou");

        requested = Peer.Next<ConnectionRequest>(h => host.Client.ConnectionRequested += h);
        app.Ui(() => app.Field<ListView>("lvComputers").Items[0].Selected = true);
        app.Click("btnConnectPc_Click");
        host.Client.AcceptConnectionAsync(Peer.Get(requested, "o pedido não chegou").RequestId).Wait();
        app.WaitForm<RemoteViewForm>();
        Assert.Contains(host.Id, app.Text("lblSessionInfo"));
        EndSession(app, host);
    }

    [Fact]
    public void IncomingRequest_AcceptedWithTrust_LetsTheSupporterEnterDirectlyNextTime()
    {
        using var app = new App(server);
        app.WaitOnline();
        using var supporter = new Peer(server, "800-000-001");

        var accepted = Peer.Next<SessionInfo>(h => supporter.Client.ConnectionAccepted += h);
        supporter.Client.RequestConnectionAsync(app.Id).Wait();
        var dialog = app.WaitForm<AcceptDialog>();
        Assert.Contains("800-000-001", app.Ui(() => string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text))));
        app.Respond(dialog, () =>
        {
            dialog.Controls.OfType<CheckBox>().Single().Checked = true;
            App.Press(dialog, "Aceitar");
        });
        Assert.Equal(app.Id, Peer.Get(accepted, "não foi aceito").HostClientId);
        Wait.Until(() => TrustedRows(app).Any(r => r[1] == supporter.Id && r[2] == "Sim"), 10, "não entrou nos autorizados");
        EndSession(app, supporter);

        accepted = Peer.Next<SessionInfo>(h => supporter.Client.ConnectionAccepted += h);
        supporter.Client.RequestConnectionAsync(app.Id).Wait();
        Peer.Get(accepted, "entrada direta não foi aceita");
        Assert.Empty(app.Ui(() => Application.OpenForms.OfType<AcceptDialog>().ToArray()));
        EndSession(app, supporter);
    }

    [Fact]
    public void TrustedUsers_DisableEnableRemove_DecideWhetherTheDialogAsks()
    {
        Data.Reset(server);
        TrustedSupportersStorage.AddOrUpdate("900000001", "Suporte", allowDirectConnection: true);
        using var app = new App(server, fresh: false);
        app.WaitOnline();
        using var supporter = new Peer(server, "900-000-001");
        Assert.Equal(["Suporte", "900-000-001", "Sim"], TrustedRows(app).Single().Take(3));

        void Toggle()
        {
            app.Ui(() => app.Field<ListView>("lvTrustedUsers").Items[0].Selected = true);
            app.Click("btnToggleDirectTrusted_Click");
        }

        Toggle();
        Wait.Until(() => TrustedRows(app).Single()[2] == "Não" && !TrustedSupportersStorage.AllowsDirectConnection("900-000-001"), 10, "não desativou");
        var rejected = Peer.Next<ConnectionRequest>(h => supporter.Client.ConnectionRejected += h);
        supporter.Client.RequestConnectionAsync(app.Id).Wait();
        var dialog = app.WaitForm<AcceptDialog>();
        Assert.Empty(app.Ui(() => dialog.Controls.OfType<CheckBox>().ToArray()));
        app.Respond(dialog, () => App.Press(dialog, "Recusar"));
        Peer.Get(rejected, "recusa não chegou");

        Toggle();
        Wait.Until(() => TrustedRows(app).Single()[2] == "Sim", 10, "não reativou");
        var accepted = Peer.Next<SessionInfo>(h => supporter.Client.ConnectionAccepted += h);
        supporter.Client.RequestConnectionAsync(app.Id).Wait();
        Peer.Get(accepted, "entrada direta não foi aceita");
        EndSession(app, supporter);

        app.Ui(() => app.Field<ListView>("lvTrustedUsers").Items[0].Selected = true);
        app.Click("btnRemoveTrusted_Click");
        app.AnswerMessageBox("Yes");
        Wait.Until(() => TrustedRows(app).Length == 0 && TrustedSupportersStorage.Find("900-000-001") is null, 10, "não removeu");
        supporter.Client.RequestConnectionAsync(app.Id).Wait();
        dialog = app.WaitForm<AcceptDialog>();
        Assert.Single(app.Ui(() => dialog.Controls.OfType<CheckBox>().ToArray()));
        app.Respond(dialog, () => App.Press(dialog, "Recusar"));
    }
}
