// Stand-in for the remote-support signaling server: a small SignalR hub at /hubs/session that
// registers clients under 9-digit IDs and routes connection requests, session frames, input and
// clipboard between two QuadeRio clients. Only what the client invokes and listens to is here.
using System.Text.Json;
using Microsoft.AspNetCore.SignalR;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSignalR(options => options.MaximumReceiveMessageSize = 16 * 1024 * 1024);
builder.Services.AddSingleton<Registry>();
var app = builder.Build();
app.MapHub<SessionHub>("/hubs/session");
app.Run();

record Client(string ConnectionId, string ClientId, string MachineName)
{
    public string[] DirectConnectionIds { get; set; } = [];
}

record ConnectionRequest(string RequestId, string RequesterClientId, string RequesterName, string TargetClientId);

record SessionInfo(string SessionId, string HostClientId, string SupporterClientId, string HostName, string SupporterName, DateTime StartedAt);

class Registry
{
    public readonly object Sync = new();
    public readonly Dictionary<string, Client> Clients = new();
    public readonly Dictionary<string, ConnectionRequest> Requests = new();
    public readonly Dictionary<string, SessionInfo> Sessions = new();

    public Client? FindByClientId(string clientId)
    {
        lock (Sync) return Clients.Values.FirstOrDefault(c => c.ClientId == clientId);
    }
}

class SessionHub(Registry registry) : Hub
{
    public async Task Register(string? existingClientId, string machineName, string? authToken, string[]? directConnectionIds)
    {
        Client client;
        lock (registry.Sync)
        {
            var digits = new string((existingClientId ?? "").Where(char.IsDigit).ToArray());
            var id = digits.Length == 9 ? Format(digits) : null;
            while (id is null || registry.Clients.Values.Any(c => c.ClientId == id && c.ConnectionId != Context.ConnectionId))
                id = Format(Random.Shared.Next(0, 1_000_000_000).ToString("D9"));

            client = new Client(Context.ConnectionId, id, machineName) { DirectConnectionIds = directConnectionIds ?? [] };
            registry.Clients[Context.ConnectionId] = client;
        }

        await Clients.Caller.SendAsync("OnRegistered", new { clientId = client.ClientId });
    }

    public void SyncTrustedSupporters(string[] ids)
    {
        lock (registry.Sync)
        {
            if (registry.Clients.TryGetValue(Context.ConnectionId, out var client))
                client.DirectConnectionIds = ids;
        }
    }

    public string[] GetOnlineClientIds(string[] ids) => ids.Where(id => registry.FindByClientId(id) is not null).ToArray();

    public async Task RequestConnection(string targetClientId)
    {
        Client? caller;
        lock (registry.Sync) registry.Clients.TryGetValue(Context.ConnectionId, out caller);
        var target = registry.FindByClientId(targetClientId);
        if (caller is null || target is null)
        {
            await Clients.Caller.SendAsync("OnError", $"O computador {targetClientId} não está online.");
            return;
        }

        var request = new ConnectionRequest(Guid.NewGuid().ToString("N"), caller.ClientId, caller.MachineName, target.ClientId);
        lock (registry.Sync) registry.Requests[request.RequestId] = request;
        await Clients.Client(target.ConnectionId).SendAsync("OnConnectionRequested", request);
        await Clients.Caller.SendAsync("OnConnectionPending", request);
    }

    public async Task AcceptConnection(string requestId, bool rememberDevice)
    {
        ConnectionRequest? request;
        lock (registry.Sync) registry.Requests.Remove(requestId, out request);
        var host = request is null ? null : registry.FindByClientId(request.TargetClientId);
        var supporter = request is null ? null : registry.FindByClientId(request.RequesterClientId);
        if (host is null || supporter is null)
        {
            await Clients.Caller.SendAsync("OnError", "O pedido de conexão não está mais disponível.");
            return;
        }

        var session = new SessionInfo(Guid.NewGuid().ToString("N"), host.ClientId, supporter.ClientId,
            host.MachineName, supporter.MachineName, DateTime.UtcNow);
        lock (registry.Sync) registry.Sessions[session.SessionId] = session;
        await Clients.Clients(host.ConnectionId, supporter.ConnectionId).SendAsync("OnConnectionAccepted", session);
    }

    public async Task RejectConnection(string requestId)
    {
        ConnectionRequest? request;
        lock (registry.Sync) registry.Requests.Remove(requestId, out request);
        var requester = request is null ? null : registry.FindByClientId(request.RequesterClientId);
        if (requester is not null)
            await Clients.Client(requester.ConnectionId).SendAsync("OnConnectionRejected", request);
    }

    public async Task JoinMediaSession(string sessionId)
    {
        await Groups.AddToGroupAsync(Context.ConnectionId, sessionId);
        await Clients.OthersInGroup(sessionId).SendAsync("OnMediaJoined", sessionId);
    }

    public Task SendFrame(string sessionId, int width, int height, byte[] jpeg)
        => Clients.OthersInGroup(sessionId).SendAsync("OnFrame", width, height, jpeg);

    public Task SendInput(string sessionId, JsonElement input)
        => Clients.OthersInGroup(sessionId).SendAsync("OnRemoteInput", input);

    public Task SendClipboard(string sessionId, JsonElement message)
        => Clients.OthersInGroup(sessionId).SendAsync("OnRemoteClipboard", message);

    public Task EndSession(string sessionId)
    {
        Client? caller;
        lock (registry.Sync) registry.Clients.TryGetValue(Context.ConnectionId, out caller);
        return caller is null ? Task.CompletedTask : EndSessionsAsync(caller.ClientId, sessionId);
    }

    public override async Task OnDisconnectedAsync(Exception? exception)
    {
        Client? client;
        lock (registry.Sync) registry.Clients.Remove(Context.ConnectionId, out client);
        if (client is not null)
            await EndSessionsAsync(client.ClientId, sessionId: null);
        await base.OnDisconnectedAsync(exception);
    }

    // Ends the caller's session (or all of them when sessionId is null) and tells the other side.
    private async Task EndSessionsAsync(string clientId, string? sessionId)
    {
        List<SessionInfo> ended;
        lock (registry.Sync)
        {
            ended = registry.Sessions.Values
                .Where(s => (sessionId is null || s.SessionId == sessionId) && (s.HostClientId == clientId || s.SupporterClientId == clientId))
                .ToList();
            foreach (var session in ended)
                registry.Sessions.Remove(session.SessionId);
        }

        foreach (var session in ended)
        {
            var other = registry.FindByClientId(session.HostClientId == clientId ? session.SupporterClientId : session.HostClientId);
            if (other is not null)
                await Clients.Client(other.ConnectionId).SendAsync("OnSessionEnded", session.SessionId);
        }
    }

    private static string Format(string digits) => $"{digits[..3]}-{digits[3..6]}-{digits[6..]}";
}
