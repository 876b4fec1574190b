using System.Diagnostics;
using System.Runtime.InteropServices;
using JalveNor.Models;
using JalveNor.UI;

namespace JalveNor.Services;

/// <summary>
/// Conduz a sessão remota dos dois lados: como host captura e envia a tela e aplica a
/// entrada remota; como suporte abre o RemoteViewForm.
/// </summary>
public class RemoteSessionManager : IAsyncDisposable
{
    private static readonly TimeSpan FrameInterval = TimeSpan.FromMilliseconds(100);

    private const uint MOUSEEVENTF_MOVE = 0x0001;
    private const uint MOUSEEVENTF_ABSOLUTE = 0x8000;
    private const uint MOUSEEVENTF_WHEEL = 0x0800;
    private const uint KEYEVENTF_KEYUP = 0x0002;
    // Esquerdo, direito e meio: { down, up }.
    private static readonly uint[][] ButtonFlags = [[0x0002, 0x0004], [0x0008, 0x0010], [0x0020, 0x0040]];

    private readonly SignalingClient _signaling;
    private readonly ClipboardSyncService _clipboard = new();
    private CancellationTokenSource? _cts;
    private Task? _captureTask;
    private Form? _window;
    private string _sessionId = string.Empty;

    public RemoteSessionManager(SignalingClient signaling)
    {
        _signaling = signaling;
    }

    public event Action<string>? Log;
    public event Action? SessionClosed;

    public async Task StartAsHostAsync(SessionInfo session)
    {
        await StopAsync();
        var token = BeginSession(session);
        await _signaling.JoinMediaSessionAsync(session.SessionId);

        var capture = new GdiScreenCapture();
        _signaling.RemoteInputReceived += OnRemoteInput;
        _signaling.ClipboardReceived += OnRemoteClipboard;
        ShowWindow(new SharingOverlayForm(session.SupporterName, capture.CaptureMethod));
        _captureTask = Task.Run(() => CaptureLoopAsync(capture, session.SessionId, token));
        Log?.Invoke($"Compartilhando a tela com {session.SupporterName}.");
    }

    public async Task StartAsSupporterAsync(SessionInfo session)
    {
        await StopAsync();
        var token = BeginSession(session);
        await _signaling.JoinMediaSessionAsync(session.SessionId);

        var media = new MediaWebSocketClient(_signaling, session.SessionId);
        ShowWindow(new RemoteViewForm(session.HostName, session.SessionId, media, _signaling, token,
            message => Log?.Invoke(message)));
    }

    public async Task StopAsync()
    {
        _signaling.RemoteInputReceived -= OnRemoteInput;
        _signaling.ClipboardReceived -= OnRemoteClipboard;
        _cts?.Cancel();

        if (_captureTask is not null)
        {
            await _captureTask;
            _captureTask = null;
        }

        var window = _window;
        _window = null;
        if (window is not null)
        {
            window.FormClosed -= Window_FormClosed;
            window.Close();
        }

        _cts?.Dispose();
        _cts = null;
    }

    public async ValueTask DisposeAsync()
    {
        await StopAsync();
    }

    private CancellationToken BeginSession(SessionInfo session)
    {
        _sessionId = session.SessionId;
        _cts = new CancellationTokenSource();
        return _cts.Token;
    }

    private void ShowWindow(Form window)
    {
        _window = window;
        window.FormClosed += Window_FormClosed;
        window.Show();
    }

    // O botão "Encerrar sessão" do overlay ou o fechamento do visualizador encerram a sessão.
    private async void Window_FormClosed(object? sender, FormClosedEventArgs e)
    {
        _window = null;
        await StopAsync();
        try
        {
            await _signaling.EndSessionAsync();
        }
        catch (Exception ex)
        {
            Log?.Invoke($"Erro ao encerrar sessão: {ex.Message}");
        }

        Log?.Invoke("Sessão encerrada.");
        SessionClosed?.Invoke();
    }

    private async Task CaptureLoopAsync(IScreenCapture capture, string sessionId, CancellationToken token)
    {
        using (capture)
        {
            var watch = new Stopwatch();
            while (!token.IsCancellationRequested)
            {
                watch.Restart();
                try
                {
                    var jpeg = capture.CaptureFrame();
                    if (jpeg is not null)
                        await _signaling.SendFrameAsync(sessionId, capture.ScreenWidth, capture.ScreenHeight, jpeg, token);

                    capture.AdjustQuality(watch.Elapsed);
                    var wait = FrameInterval - watch.Elapsed;
                    if (wait > TimeSpan.Zero)
                        await Task.Delay(wait, token);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    Log?.Invoke($"Falha ao enviar a tela: {ex.Message}");
                    try { await Task.Delay(1000, token); }
                    catch (OperationCanceledException) { break; }
                }
            }
        }
    }

    private async void OnRemoteClipboard(ClipboardMessage message)
    {
        try
        {
            if (message.Action == "get")
            {
                var text = _clipboard.GetLocalTextForRemote();
                await _signaling.SendClipboardAsync(_sessionId, new ClipboardMessage { Action = "set", Text = text });
            }
            else if (message.Action == "set")
            {
                _clipboard.ApplyRemoteText(message.Text);
            }
        }
        catch (Exception ex)
        {
            Log?.Invoke($"Falha na área de transferência: {ex.Message}");
        }
    }

    private void OnRemoteInput(RemoteInputMessage input)
    {
        try
        {
            var dx = (uint)(input.X * 65535);
            var dy = (uint)(input.Y * 65535);
            switch (input.T)
            {
                case "move":
                    mouse_event(MOUSEEVENTF_MOVE | MOUSEEVENTF_ABSOLUTE, dx, dy, 0, UIntPtr.Zero);
                    break;
                case "down":
                case "up":
                    var flag = ButtonFlags[input.Btn][input.T == "down" ? 0 : 1];
                    mouse_event(MOUSEEVENTF_MOVE | MOUSEEVENTF_ABSOLUTE, dx, dy, 0, UIntPtr.Zero);
                    mouse_event(flag, 0, 0, 0, UIntPtr.Zero);
                    break;
                case "scroll":
                    mouse_event(MOUSEEVENTF_WHEEL, 0, 0, unchecked((uint)input.Delta), UIntPtr.Zero);
                    break;
                case "key":
                    keybd_event((byte)input.Code, 0, input.Down ? 0 : KEYEVENTF_KEYUP, UIntPtr.Zero);
                    break;
            }
        }
        catch (Exception ex)
        {
            Log?.Invoke($"Falha ao aplicar entrada remota ({input.T}): {ex.Message}");
        }
    }

    [DllImport("user32.dll")]
    private static extern void mouse_event(uint dwFlags, uint dx, uint dy, uint dwData, UIntPtr dwExtraInfo);

    [DllImport("user32.dll")]
    private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);
}
