using JalveNor.Models;

namespace JalveNor.Services;

/// <summary>
/// Canal de mídia do visualizador para uma sessão: quadros e área de transferência
/// trafegam pela própria conexão do SignalingClient.
/// </summary>
public class MediaWebSocketClient
{
    private readonly SignalingClient _signaling;
    private readonly string _sessionId;

    public MediaWebSocketClient(SignalingClient signaling, string sessionId)
    {
        _signaling = signaling;
        _sessionId = sessionId;
    }

    public event Action<int, int, byte[]>? FrameReceived
    {
        add => _signaling.FrameReceived += value;
        remove => _signaling.FrameReceived -= value;
    }

    public event Action<ClipboardMessage>? ClipboardReceived
    {
        add => _signaling.ClipboardReceived += value;
        remove => _signaling.ClipboardReceived -= value;
    }

    public Task SendClipboardAsync(ClipboardMessage message, CancellationToken cancellationToken = default)
        => _signaling.SendClipboardAsync(_sessionId, message, cancellationToken);
}
