using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.SignalR.Client;
using JalveNor.Models;

namespace JalveNor.Services;

public class SignalingClient : IAsyncDisposable
{
    /// <summary>
    /// DefaultServerUrl is this base plus the hub path, the same shape SetServerUrl produces.
    /// </summary>
    public const string DefaultPublicServerUrl = "https://viewer.example";
    public const string DefaultServerUrl = DefaultPublicServerUrl + "/hubs/session";

    private string _serverUrl = DefaultServerUrl;
    private HubConnection? _connection;

    public bool IsConnected => _connection?.State == HubConnectionState.Connected;
    public ClientInfo? CurrentClient { get; private set; }
    public SessionInfo? ActiveSession { get; private set; }
    public AuthSession? TechnicianSession { get; private set; }
    public bool IsTechnicianAuthenticated => TechnicianSession is not null;

    public event Action<ClientInfo>? Registered;
    public event Action<ConnectionRequest>? ConnectionRequested;
    public event Action<ConnectionRequest>? ConnectionPending;
    public event Action<SessionInfo>? ConnectionAccepted;
    public event Action<ConnectionRequest>? ConnectionRejected;
    public event Action<string>? SessionEnded;
    public event Action<string>? Error;
    public event Action<string>? StatusChanged;
    public event Action? Disconnected;
    public event Action<int, int, byte[]>? FrameReceived;
    public event Action<RemoteInputMessage>? RemoteInputReceived;
    public event Action<ClipboardMessage>? ClipboardReceived;
    public event Action<string>? MediaJoined;

    public void SetServerUrl(string serverUrl)
    {
        var value = serverUrl.Trim().TrimEnd('/');
        if (!value.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
            !value.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            value = "http://" + value;
        }

        _serverUrl = value.EndsWith("/hubs/session", StringComparison.OrdinalIgnoreCase)
            ? value
            : value + "/hubs/session";
    }

    public string ServerBaseUrl =>
        _serverUrl.EndsWith("/hubs/session", StringComparison.OrdinalIgnoreCase)
            ? _serverUrl[..^"/hubs/session".Length]
            : _serverUrl;

    public async Task ConnectAsync(string? existingClientId = null, AuthSession? technicianSession = null)
    {
        // A second ConnectAsync tears down the old connection. That also clears CurrentClient,
        // ActiveSession and TechnicianSession, which is why TechnicianSession is assigned only
        // after this.
        if (_connection is not null)
        {
            await DisconnectAsync();
        }

        TechnicianSession = technicianSession;

        _connection = new HubConnectionBuilder()
            .WithUrl(_serverUrl)
            .WithAutomaticReconnect()
            .Build();

        _connection.On<ClientInfo>("OnRegistered", client =>
        {
            CurrentClient = client;
            // Persists the server-assigned ID for ClientIdStorage.Load on the next start.
            ClientIdStorage.Save(client.ClientId);
            Registered?.Invoke(client);
        });

        _connection.On<ConnectionRequest>("OnConnectionRequested", request => ConnectionRequested?.Invoke(request));
        _connection.On<ConnectionRequest>("OnConnectionPending", request => ConnectionPending?.Invoke(request));
        _connection.On<SessionInfo>("OnConnectionAccepted", session =>
        {
            ActiveSession = session;
            ConnectionAccepted?.Invoke(session);
        });
        _connection.On<ConnectionRequest>("OnConnectionRejected", request => ConnectionRejected?.Invoke(request));
        _connection.On<string>("OnSessionEnded", sessionId =>
        {
            ActiveSession = null;
            SessionEnded?.Invoke(sessionId);
        });
        _connection.On<string>("OnError", message => Error?.Invoke(message));
        _connection.On<string>("OnMediaJoined", sessionId => MediaJoined?.Invoke(sessionId));
        _connection.On<int, int, byte[]>("OnFrame", (width, height, jpeg) =>
        {
            // Null or empty payloads are dropped, so FrameReceived subscribers always get bytes.
            if (jpeg is null || jpeg.Length == 0)
            {
                return;
            }

            FrameReceived?.Invoke(width, height, jpeg);
        });
        _connection.On<RemoteInputMessage>("OnRemoteInput", input => RemoteInputReceived?.Invoke(input));
        _connection.On<ClipboardMessage>("OnRemoteClipboard", message => ClipboardReceived?.Invoke(message));

        _connection.Reconnecting += ex =>
        {
            StatusChanged?.Invoke("Reconectando...");
            return Task.CompletedTask;
        };

        _connection.Reconnected += async _ =>
        {
            StatusChanged?.Invoke("Reconectado");
            // A reconnect gets a new connection ID, so registration is repeated. It prefers the ID
            // passed to ConnectAsync, else the one the server assigned in OnRegistered. Trusted
            // supporters are then synced again and an active session rejoins its media.
            await RegisterAsync(existingClientId ?? CurrentClient?.ClientId, TechnicianSession?.Token);
            await SyncTrustedSupportersAsync();
            if (ActiveSession is not null)
            {
                await JoinMediaSessionAsync(ActiveSession.SessionId);
            }
        };

        _connection.Closed += _ =>
        {
            StatusChanged?.Invoke("Desconectado");
            Disconnected?.Invoke();
            return Task.CompletedTask;
        };

        StatusChanged?.Invoke("Conectando...");
        await _connection.StartAsync();
        // The first registration falls back to the stored ID so the machine keeps the same client
        // ID across restarts.
        await RegisterAsync(existingClientId ?? ClientIdStorage.Load(), TechnicianSession?.Token);
    }

    public async Task<AuthResult> LoginAsync(string username, string password)
    {
        // Conecta ao servidor se ainda não estiver conectado
        if (_connection is null || _connection.State != HubConnectionState.Connected)
        {
            _connection = new HubConnectionBuilder()
                .WithUrl(_serverUrl)
                .Build();
            await _connection.StartAsync();
        }

        var result = await _connection.InvokeAsync<AuthResult>("Login", username, password);

        // Only a successful login replaces TechnicianSession. A failed one leaves the previous
        // session.
        if (result.Success)
        {
            TechnicianSession = new AuthSession
            {
                Token = result.Token,
                DisplayName = result.DisplayName,
                Username = username
            };
        }

        return result;
    }

    public async Task RegisterAsync(string? existingClientId, string? authToken = null)
    {
        EnsureConnected();
        // The token falls back to the current technician session. The trusted-supporter IDs are
        // sent with every registration.
        await _connection!.InvokeAsync(
            "Register",
            existingClientId,
            Environment.MachineName,
            authToken ?? TechnicianSession?.Token,
            TrustedSupportersStorage.GetDirectConnectionIds());
    }

    public async Task SyncTrustedSupportersAsync(CancellationToken cancellationToken = default)
    {
        // Unlike the command methods, this returns quietly when not connected instead of throwing.
        if (_connection is null || _connection.State != HubConnectionState.Connected)
        {
            return;
        }

        await _connection.InvokeAsync(
            "SyncTrustedSupporters",
            TrustedSupportersStorage.GetDirectConnectionIds(),
            cancellationToken);
    }

    public async Task<string[]> GetOnlineClientIdsAsync(IEnumerable<string> clientIds, CancellationToken cancellationToken = default)
    {
        if (_connection is null || _connection.State != HubConnectionState.Connected)
        {
            return [];
        }

        // Blank IDs are removed and the rest normalized before de-duplicating, so spellings that
        // normalize alike count once. An empty list skips the server call.
        var normalized = clientIds
            .Where(static id => !string.IsNullOrWhiteSpace(id))
            .Select(ClientIdStorage.Normalize)
            .Distinct(StringComparer.Ordinal)
            .ToArray();

        if (normalized.Length == 0)
        {
            return [];
        }

        // A null server reply is turned into an empty array.
        return await _connection.InvokeAsync<string[]>("GetOnlineClientIds", normalized, cancellationToken)
            ?? [];
    }

    public async Task RequestConnectionAsync(string targetClientId)
    {
        EnsureConnected();
        var target = ClientIdStorage.Normalize(targetClientId);
        await _connection!.InvokeAsync("RequestConnection", target);
    }

    public async Task AcceptConnectionAsync(string requestId, bool rememberDevice = false)
    {
        EnsureConnected();
        await _connection!.InvokeAsync("AcceptConnection", requestId, rememberDevice);
    }

    public async Task RejectConnectionAsync(string requestId)
    {
        EnsureConnected();
        await _connection!.InvokeAsync("RejectConnection", requestId);
    }

    public async Task JoinMediaSessionAsync(string sessionId)
    {
        EnsureConnected();
        await _connection!.InvokeAsync("JoinMediaSession", sessionId);
    }

    public async Task SendFrameAsync(string sessionId, int width, int height, byte[] jpeg, CancellationToken cancellationToken = default)
    {
        EnsureConnected();
        // SendAsync does not wait for a server reply, unlike InvokeAsync. Frames, input and
        // clipboard use it.
        await _connection!.SendAsync("SendFrame", sessionId, width, height, jpeg, cancellationToken);
    }

    public async Task SendInputAsync(string sessionId, RemoteInputMessage input, CancellationToken cancellationToken = default)
    {
        EnsureConnected();
        await _connection!.SendAsync("SendInput", sessionId, input, cancellationToken);
    }

    public async Task SendClipboardAsync(string sessionId, ClipboardMessage message, CancellationToken cancellationToken = default)
    {
        EnsureConnected();
        await _connection!.SendAsync("SendClipboard", sessionId, message, cancellationToken);
    }

    public async Task EndSessionAsync()
    {
        // Without a session or connection this does nothing.
        if (ActiveSession is null || _connection is null)
        {
            return;
        }

        await _connection.InvokeAsync("EndSession", ActiveSession.SessionId);
        // Cleared only after the server call returns. If InvokeAsync throws, ActiveSession stays
        // set.
        ActiveSession = null;
    }

    public async Task DisconnectAsync()
    {
        if (_connection is null)
        {
            return;
        }

        // Stop, then dispose, then reset all state. IsConnected is false afterwards.
        await _connection.StopAsync();
        await _connection.DisposeAsync();
        _connection = null;
        CurrentClient = null;
        ActiveSession = null;
        TechnicianSession = null;
    }

    public async ValueTask DisposeAsync()
    {
        await DisconnectAsync();
    }

    /// <summary>
    /// Guard for every command that needs a live connection. It also throws while reconnecting.
    /// </summary>
    private void EnsureConnected()
    {
        if (_connection is null || _connection.State != HubConnectionState.Connected)
        {
            throw new InvalidOperationException("Não conectado ao servidor.");
        }
    }
}
