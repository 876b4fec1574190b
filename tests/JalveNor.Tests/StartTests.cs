using System.Text.RegularExpressions;

namespace JalveNor.Tests;

[Collection("app")]
public class StartTests(SignalingServer server)
{
    [Fact]
    public void Start_RegistersWithTheConfiguredServer_AndReconnectsWithTheSameId()
    {
        using var app = new App(server);
        app.WaitOnline();
        var id = app.Id;
        Assert.Matches(new Regex(@"^\d{3}-\d{3}-\d{3}$"), id);
        Assert.Equal(id, app.Client.CurrentClient!.ClientId);

        server.Stop();
        Wait.Until(() => app.Text("lblStatusText") != "Online", 20, "não saiu de Online");
        server.Start();
        app.WaitOnline();
        Assert.Equal(id, app.Id);
    }
}
