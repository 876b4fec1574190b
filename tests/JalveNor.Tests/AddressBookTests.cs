using JalveNor.Models;
using JalveNor.Services;

namespace JalveNor.Tests;

[Collection("app")]
public class AddressBookTests(SignalingServer server)
{
    private static AddressBook Book(params (string Store, (string Name, string Id)[] Pcs)[] stores) => new()
    {
        Stores = stores.Select(s => new StoreEntry
        {
            Name = s.Store,
            Computers = s.Pcs.Select(pc => new ComputerEntry { Name = pc.Name, ClientId = pc.Id }).ToList()
        }).ToList()
    };

    private static string[][] Rows(App app) => app.Ui(() => app.Field<ListView>("lvComputers").Items.Cast<ListViewItem>()
        .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());

    private static string[] Stores(App app) => app.Ui(() => app.Field<ListBox>("lstStores").Items.Cast<StoreEntry>().Select(s => s.Name).ToArray());

    private static void SelectStore(App app, string name) => app.Ui(() =>
    {
        var list = app.Field<ListBox>("lstStores");
        list.SelectedItem = list.Items.Cast<StoreEntry>().First(s => s.Name == name);
    });

    private static void SelectPc(App app, int index) => app.Ui(() => app.Field<ListView>("lvComputers").Items[index].Selected = true);

    [Fact]
    public void Stores_NewRenameRemove_AreKeptAcrossARestart()
    {
        var app = new App(server);
        app.Click("btnAddStore_Click");
        app.Answer("Loja Centro");
        app.Click("btnAddStore_Click");
        app.Answer("Loja Norte");
        Assert.Equal(["Loja Centro", "Loja Norte"], Stores(app));

        SelectStore(app, "Loja Norte");
        app.Click("btnRenameStore_Click");
        app.Answer("Loja Sul");
        SelectStore(app, "Loja Centro");
        app.Click("btnDeleteStore_Click");
        app.AnswerMessageBox("Yes");
        Wait.Until(() => Stores(app).SequenceEqual(["Loja Sul"]), 10, "lista de lojas não mudou");
        app.Dispose();

        using var restarted = new App(server, fresh: false);
        Assert.Equal(["Loja Sul"], Stores(restarted));
    }

    [Fact]
    public void Computers_AddEditRemove_CheckTheIdAndAreKept()
    {
        Data.Reset(server);
        AddressBookStorage.Save(Book(("Loja", [])));
        using var app = new App(server, fresh: false);
        app.ShowTab("tabSupport");

        app.Click("btnAddPc_Click");
        app.Answer("Caixa 1");
        app.Answer("123456789");
        app.Answer("balcão");
        Wait.Until(() => Rows(app).Length == 1, 10, "PC não entrou na lista");
        Assert.Equal(["Caixa 1", "Offline", "123-456-789", "balcão"], Rows(app)[0]);

        app.Click("btnAddPc_Click");
        app.Answer("Caixa 2");
        app.Answer("12345");
        Assert.Contains("9 dígitos", app.AnswerMessageBox("OK"));
        Assert.Single(Rows(app));

        SelectPc(app, 0);
        app.Click("btnEditPc_Click");
        app.Answer("Caixa Principal");
        app.Answer("987654321");
        app.Answer("fundo");
        Wait.Until(() => Rows(app)[0][0] == "Caixa Principal", 10, "edição não apareceu");
        var saved = AddressBookStorage.Load().Stores.Single().Computers.Single();
        Assert.Equal(("Caixa Principal", "987-654-321", "fundo"), (saved.Name, saved.ClientId, saved.Notes));

        SelectPc(app, 0);
        app.Click("btnDeletePc_Click");
        app.AnswerMessageBox("Yes");
        Wait.Until(() => Rows(app).Length == 0, 10, "PC não saiu da lista");
        Assert.Empty(AddressBookStorage.Load().Stores.Single().Computers);
    }

    [Fact]
    public void OnlineStatus_FollowsTheServer_AndIsRefreshedOnStoreChange()
    {
        using var peer = new Peer(server, "600-000-001");
        Data.Reset(server);
        AddressBookStorage.Save(Book(("Loja A", [("Caixa 1", peer.Id), ("Caixa 2", "600-000-999")]), ("Loja B", [])));
        using var app = new App(server, fresh: false);
        app.WaitOnline();

        Wait.Until(() => Rows(app).Any(r => r[0] == "Caixa 1" && r[1] == "Online"), 20, "PC conectado não ficou Online");
        Assert.Equal("Offline", Rows(app).Single(r => r[0] == "Caixa 2")[1]);

        peer.Dispose();
        SelectStore(app, "Loja B");
        SelectStore(app, "Loja A");
        Wait.Until(() => Rows(app).Single(r => r[0] == "Caixa 1")[1] == "Offline", 20, "PC desconectado não ficou Offline");
    }
}
