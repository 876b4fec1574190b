using System.IO;
using JalveNor.Models;
using JalveNor.Services;

namespace JalveNor.Tests;

[Collection("app")]
public class ConfigurationTests(SignalingServer server)
{
    private static string[] Stores(App app) => app.Ui(() => app.Field<ListBox>("lstStores").Items.Cast<StoreEntry>().Select(s => s.Name).ToArray());

    private static void Import(App app, string path, string choice)
    {
        app.Click("btnImportConfig_Click");
        app.AnswerFileDialog(path);
        app.AnswerMessageBox(choice);
        app.AnswerMessageBox("OK");
    }

    [Fact]
    public void ExportThenImport_ReplacesOrMergesTheAddressBookAndTrustedUsers()
    {
        Data.Reset(server);
        AddressBookStorage.Save(new AddressBook { Stores = [new StoreEntry { Name = "Loja A", Computers = [new ComputerEntry { Name = "Caixa", ClientId = "111-222-333" }] }] });
        TrustedSupportersStorage.AddOrUpdate("444-555-666", "Suporte", allowDirectConnection: true);
        using var app = new App(server, fresh: false);
        app.ShowTab("tabConfig");
        var file = Path.Combine(Path.GetTempPath(), $"quaderio-{Guid.NewGuid():N}.json");

        app.Click("btnExportConfig_Click");
        app.AnswerFileDialog(file);
        app.AnswerMessageBox("OK");
        var exported = ConfigurationStorage.Import(file);
        Assert.Equal(("Loja A", "444-555-666"), (exported.AddressBook.Stores.Single().Name, exported.TrustedSupporters.Single().SupporterClientId));

        app.Click("btnAddStore_Click");
        app.Answer("Loja B");
        TrustedSupportersStorage.Remove("444-555-666");
        Import(app, file, "No");
        Assert.Equal(["Loja A", "Loja B"], Stores(app));
        Assert.Equal("2 loja(s) · 1 computador(es) · 1 usuário(s) autorizado(s) · 1 com conexão direta", app.Text("lblConfigSummary"));

        Import(app, file, "Yes");
        Assert.Equal(["Loja A"], Stores(app));
        Assert.Equal("1 loja(s) · 1 computador(es) · 1 usuário(s) autorizado(s) · 1 com conexão direta", app.Text("lblConfigSummary"));

        File.WriteAllText(file, "[]");
        app.Click("btnImportConfig_Click");
        app.AnswerFileDialog(file);
        Assert.StartsWith("Falha ao importar:", app.AnswerMessageBox("OK"));
        File.Delete(file);
    }

    [Theory]
    [InlineData("{}")]
    [InlineData("{\"addressBook\": null}")]
    public void Import_RefusesAFileWithoutAConfiguration(string json)
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, json);
        Assert.Throws<InvalidDataException>(() => ConfigurationStorage.Import(file));
        File.Delete(file);
    }
}
