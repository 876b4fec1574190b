/*
 * Shows a remote screen that arrives as JPEG frames and forwards local mouse, keyboard and
 * clipboard actions to the remote side. Frames come in through the media client's FrameReceived
 * event and are decoded into a bitmap copy. They are then marshalled to the UI thread with
 * BeginInvoke, where the previous image is swapped out and disposed and the throughput stats
 * refresh about once a second. Input events become messages written to an unbounded channel, and
 * one background task drains that channel in order and sends each message through the signaling
 * client, so UI handlers never wait on the network. A second small borderless form sits in the
 * bottom-right corner of the primary screen's working area to signal an active session.
 */
using System.Threading.Channels;
using System.Diagnostics;
using JalveNor.Models;
using JalveNor.Services;

namespace JalveNor.UI;

public class RemoteViewForm : Form
{
    private readonly string _sessionId;
    private readonly MediaWebSocketClient _media;
    private readonly SignalingClient _signaling;
    private readonly CancellationToken _sessionToken;
    private readonly ClipboardSyncService _clipboard = new();
    private readonly Action<string>? _log;
    /// <summary>
    /// Linked to the session token, so the input pump stops either when the session ends or when
    /// OnFormClosed cancels it.
    /// </summary>
    private readonly CancellationTokenSource _inputCts;
    /// <summary>
    /// UI handlers and the keyboard hook callback all write to this channel, but only
    /// ProcessInputQueueAsync reads it, which matches the SingleReader/SingleWriter options;
    /// messages keep their write order.
    /// </summary>
    private readonly Channel<RemoteInputMessage> _inputQueue;
    private readonly Task _inputSendTask;
    private readonly RemoteKeyboardHook _keyboardHook;
    private Image? _currentImage;
    private int _frameCount;
    private long _totalBytes;
    /// <summary>
    /// Restarted by UpdateImage after each stats refresh, so FPS and Kbps cover only the span since
    /// the previous refresh.
    /// </summary>
    private readonly Stopwatch _statsTimer = Stopwatch.StartNew();
    /// <summary>
    /// Millisecond timestamp of the last forwarded mouse move, used to throttle moves to at most
    /// one per 25 ms.
    /// </summary>
    private long _lastMouseMoveTick;
    /// <summary>
    /// Only used to log the first successful send.
    /// </summary>
    private int _sentInputCount;

    private PictureBox picScreen = null!;
    private Panel panelTop = null!;
    private Panel headerAccent = null!;
    private Panel panelBottom = null!;
    private Label lblTitle = null!;
    private Label lblRemoteHost = null!;
    private Label lblSecure = null!;
    private Label lblResolution = null!;
    private Label lblStats = null!;
    private Label lblStatus = null!;
    private Button btnCopyRemote = null!;
    private Button btnPasteRemote = null!;
    private Button btnSendFile = null!;

    public RemoteViewForm(
        string hostName,
        string sessionId,
        MediaWebSocketClient media,
        SignalingClient signaling,
        CancellationToken sessionToken,
        Action<string>? log = null)
    {
        _sessionId = sessionId;
        _media = media;
        _signaling = signaling;
        _sessionToken = sessionToken;
        _log = log;
        _inputCts = CancellationTokenSource.CreateLinkedTokenSource(sessionToken);
        _inputQueue = Channel.CreateUnbounded<RemoteInputMessage>(new UnboundedChannelOptions
        {
            SingleReader = true,
            SingleWriter = false
        });
        InitializeComponent();
        Text = $"RJViewer - {hostName}";
        lblRemoteHost.Text = $"Acesso remoto  •  {hostName}";
        // The region is computed from the label's current size, so it must be rebuilt on every
        // size change, as the next line does.
        ApplyRoundedRegion(lblStats, 8);
        lblStats.SizeChanged += (_, _) => ApplyRoundedRegion(lblStats, 8);
        KeyPreview = true;

        _media.FrameReceived += OnFrameReceived;
        _media.ClipboardReceived += OnClipboardReceived;
        // The pump starts before the hook is created, so any key the hook queues already has a
        // consumer.
        _inputSendTask = Task.Run(ProcessInputQueueAsync);
        // The hook forwards a key only while the form is undisposed and is the active form,
        // passing the virtual key code and press state straight into a key message.
        _keyboardHook = new RemoteKeyboardHook(
            () => !IsDisposed && ActiveForm == this,
            (virtualKey, down) => QueueInput(new RemoteInputMessage
            {
                T = "key",
                Code = virtualKey,
                Down = down
            }));

        // The hook starts once the window is shown; if Start throws, the error is only logged and
        // the form stays open.
        Shown += (_, _) =>
        {
            try
            {
                _keyboardHook.Start();
                picScreen.Focus();
                _log?.Invoke("Teclado remoto ativo (atalhos e tecla Windows).");
            }
            catch (Exception ex)
            {
                _log?.Invoke($"Atalhos globais indisponíveis: {ex.Message}");
            }
        };
    }

    private static void ApplyRoundedRegion(Control control, int radius)
    {
        // Example: radius 8 gives a 16 px diameter, and each AddArc draws a 90 degree corner arc,
        // clockwise from top-left (start 180) through top-right (270), bottom-right (0) and
        // bottom-left (90).
        var diameter = radius * 2;
        var bounds = new Rectangle(0, 0, control.Width, control.Height);
        using var path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
        path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
        path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
        path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
        path.CloseFigure();
        // The old region is disposed only after the new one is assigned, so the control never
        // holds a disposed region.
        var old = control.Region;
        control.Region = new Region(path);
        old?.Dispose();
    }

    /// <summary>
    /// Width and height only feed the resolution label; the decoded bitmap carries its own size.
    /// </summary>
    private void OnFrameReceived(int width, int height, byte[] jpeg)
    {
        if (_sessionToken.IsCancellationRequested)
            return;

        try
        {
            if (jpeg == null || jpeg.Length == 0)
                return;

            using var ms = new MemoryStream(jpeg);
            // GDI+ needs the source stream alive for an image's lifetime, so a standalone Bitmap
            // copy is made and both the stream and the decoded image can be disposed here.
            using var image = Image.FromStream(ms, false, false);
            var copy = new Bitmap(image);
            // These counters are read and reset inside UpdateImage's UI-thread callback.
            _frameCount++;
            _totalBytes += jpeg.Length;
            UpdateImage(copy, width, height);
        }
        catch
        {
        }
    }

    private void OnClipboardReceived(ClipboardMessage message)
    {
        // Only "set" messages with text change the local clipboard; every other message is
        // ignored.
        if (message.Action == "set" && !string.IsNullOrEmpty(message.Text))
        {
            _clipboard.ApplyRemoteText(message.Text);
            ShowStatus("Copiado do remoto.");
        }
    }

    private void UpdateImage(Image image, int width, int height)
    {
        if (IsDisposed)
        {
            image.Dispose();
            return;
        }

        // BeginInvoke queues the swap on the UI thread without blocking the receiving thread, and
        // the old image is disposed only after the picture box points at the new one.
        BeginInvoke(() =>
        {
            var old = _currentImage;
            _currentImage = image;
            picScreen.Image = _currentImage;
            lblResolution.Text = $"TELA  •  {width} × {height}";

            // Example: 30 frames totalling 600,000 bytes over 1,200 ms gives 30 / 1.2 = 25 FPS and
            // (600000 * 8 / 1024) / 1.2 ≈ 3906 Kbps.
            if (_statsTimer.ElapsedMilliseconds >= 1000)
            {
                var fps = _frameCount / (_statsTimer.ElapsedMilliseconds / 1000.0);
                var kbps = (_totalBytes * 8 / 1024.0) / (_statsTimer.ElapsedMilliseconds / 1000.0);
                lblStats.Text = $"●  {fps:F0} FPS   •   {kbps:F0} Kbps";
                _frameCount = 0;
                _totalBytes = 0;
                _statsTimer.Restart();
            }

            old?.Dispose();
        });
    }

    private void ShowStatus(string message)
    {
        if (IsDisposed)
            return;

        // The label update runs on the UI thread, while the log callback runs on the caller's
        // thread.
        BeginInvoke(() => lblStatus.Text = message);
        _log?.Invoke(message);
    }

    /// <summary>
    /// Maps a picture-box client point to 0..1 fractions of the displayed image by recomputing Zoom
    /// mode's letterboxing. It returns null when no image is shown or when the point falls on the
    /// black bars.
    /// </summary>
    private (double X, double Y)? GetNormalizedPoint(Point point)
    {
        if (picScreen.Image == null)
            return null;

        var image = picScreen.Image;
        var clientRect = picScreen.ClientRectangle;
        var imageAspect = (float)image.Width / image.Height;
        var clientAspect = (float)clientRect.Width / clientRect.Height;

        int drawWidth;
        int drawHeight;
        int offsetX;
        int offsetY;

        // Example: a 1920x1080 image (aspect 1.78) in a 960x586 box (aspect 1.64) is wider, so it
        // draws at 960x540 with offsetY 23, and a click at (480, 293) maps to (0.5, 0.5).
        if (imageAspect > clientAspect)
        {
            drawWidth = clientRect.Width;
            drawHeight = (int)(clientRect.Width / imageAspect);
            offsetX = 0;
            offsetY = (clientRect.Height - drawHeight) / 2;
        }
        else
        {
            drawHeight = clientRect.Height;
            drawWidth = (int)(clientRect.Height * imageAspect);
            offsetX = (clientRect.Width - drawWidth) / 2;
            offsetY = 0;
        }

        var relX = point.X - offsetX;
        var relY = point.Y - offsetY;

        if (relX < 0 || relY < 0 || relX >= drawWidth || relY >= drawHeight)
            return null;

        // Because relX is below drawWidth and relY below drawHeight, both fractions fall in [0,
        // 1).
        return ((double)relX / drawWidth, (double)relY / drawHeight);
    }

    /// <summary>
    /// Key messages pass zero coordinates; any field a caller leaves out keeps its default.
    /// </summary>
    private void SendInput(string type, double x, double y, int btn = 0, int code = 0, int delta = 0, bool down = false)
    {
        if (_sessionToken.IsCancellationRequested) return;

        QueueInput(new RemoteInputMessage
        {
            T = type,
            X = x,
            Y = y,
            Btn = btn,
            Code = code,
            Delta = delta,
            Down = down
        });
    }

    private void QueueInput(RemoteInputMessage input)
    {
        // Once cancelled, writes are silently dropped; on an unbounded channel, TryWrite fails
        // only after the writer is completed.
        if (!_inputCts.IsCancellationRequested)
            _inputQueue.Writer.TryWrite(input);
    }

    private async Task ProcessInputQueueAsync()
    {
        try
        {
            // The loop ends when the writer is completed or the token is cancelled, and
            // cancellation lands in the outer catch.
            await foreach (var input in _inputQueue.Reader.ReadAllAsync(_inputCts.Token))
            {
                try
                {
                    // Each send is awaited before the next read, so the remote side receives input
                    // in queue order.
                    await _signaling.SendInputAsync(_sessionId, input, _inputCts.Token);
                    // Interlocked.Increment returns 1 only on the first success, so this logs
                    // once.
                    if (Interlocked.Increment(ref _sentInputCount) == 1)
                        _log?.Invoke("Controle remoto: primeiro comando enviado.");
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    // A failed send is reported, and the loop continues with the next queued
                    // message.
                    ShowStatus($"Falha no controle: {ex.Message}");
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    private async Task RequestRemoteClipboardAsync()
    {
        await _media.SendClipboardAsync(new ClipboardMessage { Action = "get" }, _sessionToken);
        ShowStatus("Copiando do remoto...");
    }

    private async Task CopyFromRemoteAsync()
    {
        // Ctrl+C is queued on the remote side, and after a 200 ms pause a "get" clipboard request
        // follows; the reply arrives through OnClipboardReceived.
        await SendChordToRemoteAsync(Keys.LControlKey, Keys.C);
        await Task.Delay(200);
        await RequestRemoteClipboardAsync();
    }

    private async Task SendChordToRemoteAsync(Keys modifier, Keys key)
    {
        // The order is modifier down, key down, key up, modifier up; these calls only enqueue, so
        // each await completes immediately.
        await SendKeyToRemoteAsync(modifier, down: true);
        await SendKeyToRemoteAsync(key, down: true);
        await SendKeyToRemoteAsync(key, down: false);
        await SendKeyToRemoteAsync(modifier, down: false);
    }

    private Task SendKeyToRemoteAsync(Keys key, bool down)
    {
        return QueueKeyAsync(new RemoteInputMessage
        {
            T = "key",
            Code = (int)key,
            Down = down
        });
    }

    /// <summary>
    /// The returned task is already complete, and the actual send happens later in
    /// ProcessInputQueueAsync.
    /// </summary>
    private Task QueueKeyAsync(RemoteInputMessage input)
    {
        QueueInput(input);
        return Task.CompletedTask;
    }

    private async Task PasteClipboardToRemoteAsync()
    {
        // Only non-empty text is pushed to the remote clipboard; otherwise only a status message
        // appears.
        var text = _clipboard.GetLocalTextForRemote();
        if (!string.IsNullOrEmpty(text))
        {
            await _media.SendClipboardAsync(new ClipboardMessage { Action = "set", Text = text }, _sessionToken);
            ShowStatus("Texto colado no remoto.");
        }
        else
        {
            ShowStatus("Clipboard vazio.");
        }
    }

    private void picScreen_MouseMove(object? sender, MouseEventArgs e)
    {
        // Dividing ticks by ticks-per-millisecond gives milliseconds; for example, a move 10 ms
        // after the last sent one is dropped, while one 25 ms after it is sent.
        var now = Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000);
        if (now - Interlocked.Read(ref _lastMouseMoveTick) < 25)
            return;

        // The timestamp is updated before the bounds check, so a move over the black bars still
        // starts a new 25 ms window.
        Interlocked.Exchange(ref _lastMouseMoveTick, now);
        var point = GetNormalizedPoint(e.Location);
        if (point is null) return;

        SendInput("move", point.Value.X, point.Value.Y);
    }

    private void picScreen_MouseDown(object? sender, MouseEventArgs e)
    {
        picScreen.Focus();
        var point = GetNormalizedPoint(e.Location);
        if (point is null) return;

        // Right maps to 1 and middle to 2; left and every other button map to 0.
        var button = e.Button switch
        {
            MouseButtons.Right => 1,
            MouseButtons.Middle => 2,
            _ => 0
        };

        SendInput("down", point.Value.X, point.Value.Y, button);
    }

    private void picScreen_MouseUp(object? sender, MouseEventArgs e)
    {
        var point = GetNormalizedPoint(e.Location);
        if (point is null) return;

        var button = e.Button switch
        {
            MouseButtons.Right => 1,
            MouseButtons.Middle => 2,
            _ => 0
        };

        SendInput("up", point.Value.X, point.Value.Y, button);
    }

    private void picScreen_MouseWheel(object? sender, MouseEventArgs e)
    {
        var point = GetNormalizedPoint(e.Location);
        if (point is null) return;

        // e.Delta is forwarded unscaled, in Windows wheel units of 120 per notch.
        SendInput("scroll", point.Value.X, point.Value.Y, delta: e.Delta);
    }

    /// <summary>
    /// KeyPreview lets the form see keys before picScreen does, and SuppressKeyPress stops the
    /// local KeyPress that would otherwise follow.
    /// </summary>
    private void RemoteViewForm_KeyDown(object? sender, KeyEventArgs e)
    {
        SendInput("key", 0, 0, code: (int)e.KeyCode, down: true);
        e.SuppressKeyPress = true;
        e.Handled = true;
    }

    private void RemoteViewForm_KeyUp(object? sender, KeyEventArgs e)
    {
        SendInput("key", 0, 0, code: (int)e.KeyCode, down: false);
        e.Handled = true;
    }

    private void btnCopyRemote_Click(object? sender, EventArgs e) => _ = CopyFromRemoteAsync();

    private void btnPasteRemote_Click(object? sender, EventArgs e) => _ = PasteClipboardToRemoteAsync();

    private void btnSendFile_Click(object? sender, EventArgs e)
    {
        // Only shows a status message; nothing is sent.
        ShowStatus("Envio de arquivos em breve.");
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        base.OnFormClosing(e);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // The hook is stopped first so no new keys arrive, then the channel is completed and the
        // token cancelled so the pump exits.
        _keyboardHook.Dispose();
        _inputQueue.Writer.TryComplete();
        _inputCts.Cancel();
        // Detaching the handlers stops late frames from queuing BeginInvoke work on a closed form.
        _media.FrameReceived -= OnFrameReceived;
        _media.ClipboardReceived -= OnClipboardReceived;
        _currentImage?.Dispose();
        base.OnFormClosed(e);
    }

    /// <summary>
    /// Controls are added with picScreen first and the panels after it; docking is applied in
    /// reverse add order, so the panels claim their edges and the picture fills the rest.
    /// panelBottom starts hidden.
    /// </summary>
    private void InitializeComponent()
    {
        panelTop = new Panel();
        headerAccent = new Panel();
        lblTitle = new Label();
        lblRemoteHost = new Label();
        lblSecure = new Label();
        lblResolution = new Label();
        lblStats = new Label();
        panelBottom = new Panel();
        lblStatus = new Label();
        btnCopyRemote = new Button();
        btnPasteRemote = new Button();
        btnSendFile = new Button();
        picScreen = new PictureBox();
        panelTop.SuspendLayout();
        panelBottom.SuspendLayout();
        SuspendLayout();

        panelTop.BackColor = UiStyles.HeaderBackground;
        panelTop.Dock = DockStyle.Top;
        panelTop.Size = new Size(960, 54);
        panelTop.Controls.Add(headerAccent);
        panelTop.Controls.Add(lblSecure);
        panelTop.Controls.Add(lblStats);
        panelTop.Controls.Add(lblResolution);
        panelTop.Controls.Add(lblRemoteHost);
        panelTop.Controls.Add(lblTitle);

        headerAccent.BackColor = UiStyles.Accent;
        headerAccent.Dock = DockStyle.Bottom;
        headerAccent.Size = new Size(960, 2);

        lblTitle.AutoSize = true;
        lblTitle.ForeColor = Color.White;
        lblTitle.Font = new Font("Segoe UI Semibold", 11F, FontStyle.Bold);
        lblTitle.Location = new Point(16, 7);
        lblTitle.Text = "RJViewer";

        lblRemoteHost.AutoSize = true;
        lblRemoteHost.ForeColor = Color.FromArgb(148, 163, 184);
        lblRemoteHost.Font = new Font("Segoe UI", 8.5F);
        lblRemoteHost.Location = new Point(16, 30);
        lblRemoteHost.Text = "Acesso remoto";

        lblSecure.AutoSize = false;
        lblSecure.ForeColor = Color.FromArgb(134, 239, 172);
        lblSecure.Font = new Font("Segoe UI Semibold", 9F);
        lblSecure.Location = new Point(240, 16);
        lblSecure.Size = new Size(150, 24);
        lblSecure.TextAlign = ContentAlignment.MiddleLeft;
        lblSecure.Text = "●  Conexão segura";

        lblResolution.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblResolution.AutoSize = false;
        lblResolution.ForeColor = Color.FromArgb(203, 213, 225);
        lblResolution.Font = new Font("Segoe UI", 9F);
        lblResolution.Location = new Point(570, 15);
        lblResolution.Size = new Size(145, 24);
        lblResolution.TextAlign = ContentAlignment.MiddleRight;
        lblResolution.Text = "Aguardando tela";

        lblStats.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblStats.AutoSize = false;
        lblStats.BackColor = Color.FromArgb(30, 41, 59);
        lblStats.ForeColor = Color.FromArgb(125, 211, 252);
        lblStats.Font = new Font("Segoe UI Semibold", 9F);
        lblStats.Location = new Point(725, 13);
        lblStats.Size = new Size(215, 28);
        lblStats.TextAlign = ContentAlignment.MiddleCenter;
        lblStats.Text = "●  Aguardando frames";

        panelBottom.BackColor = Color.FromArgb(245, 245, 245);
        panelBottom.Dock = DockStyle.Bottom;
        panelBottom.Size = new Size(960, 44);
        panelBottom.Visible = false;
        panelBottom.Controls.Add(lblStatus);
        panelBottom.Controls.Add(btnSendFile);
        panelBottom.Controls.Add(btnPasteRemote);
        panelBottom.Controls.Add(btnCopyRemote);

        btnCopyRemote.Text = "Copiar (Ctrl+C)";
        btnCopyRemote.Location = new Point(12, 8);
        btnCopyRemote.Size = new Size(130, 28);
        btnCopyRemote.Click += btnCopyRemote_Click;

        btnPasteRemote.Location = new Point(148, 8);
        btnPasteRemote.Size = new Size(130, 28);
        btnPasteRemote.Text = "Colar (Ctrl+V)";
        btnPasteRemote.Click += btnPasteRemote_Click;

        btnSendFile.Location = new Point(284, 8);
        btnSendFile.Size = new Size(130, 28);
        btnSendFile.Text = "Enviar arquivo";
        btnSendFile.Click += btnSendFile_Click;

        lblStatus.AutoSize = true;
        lblStatus.ForeColor = Color.Gray;
        lblStatus.Location = new Point(430, 14);
        lblStatus.Text = "Ctrl+C copiar do remoto · Ctrl+V colar no remoto";

        picScreen.BackColor = Color.Black;
        picScreen.Dock = DockStyle.Fill;
        picScreen.SizeMode = PictureBoxSizeMode.Zoom;
        picScreen.MouseMove += picScreen_MouseMove;
        picScreen.MouseDown += picScreen_MouseDown;
        picScreen.MouseUp += picScreen_MouseUp;
        picScreen.MouseWheel += picScreen_MouseWheel;

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(960, 640);
        Controls.Add(picScreen);
        Controls.Add(panelBottom);
        Controls.Add(panelTop);
        StartPosition = FormStartPosition.CenterScreen;
        KeyDown += RemoteViewForm_KeyDown;
        KeyUp += RemoteViewForm_KeyUp;

        panelTop.ResumeLayout(false);
        panelTop.PerformLayout();
        panelBottom.ResumeLayout(false);
        panelBottom.PerformLayout();
        ResumeLayout(false);
    }
}

/// <summary>
/// A small borderless status card showing who is connected and which capture method is in use. It
/// is not topmost and stays off the taskbar, and its stop button just calls Close on this form.
/// </summary>
public class SharingOverlayForm : Form
{
    public SharingOverlayForm(string supporterName, string captureMethod)
    {
        FormBorderStyle = FormBorderStyle.None;
        StartPosition = FormStartPosition.Manual;
        Size = new Size(390, 96);
        BackColor = UiStyles.HeaderBackground;
        TopMost = false;
        ShowInTaskbar = false;
        Text = "RJViewer - Compartilhando";

        var screen = Screen.PrimaryScreen!.WorkingArea;
        // Example: with a 1920x1040 working area, the card lands at (1920 - 390 - 16, 1040 - 96 -
        // 16) = (1514, 928).
        Location = new Point(screen.Right - Width - 16, screen.Bottom - Height - 16);

        var badge = new Label
        {
            AutoSize = true,
            Location = new Point(18, 15),
            ForeColor = Color.FromArgb(134, 239, 172),
            Font = new Font("Segoe UI Semibold", 10F, FontStyle.Bold),
            Text = "●  Sessão remota ativa"
        };
        var status = new Label
        {
            AutoSize = false,
            Size = new Size(230, 36),
            Location = new Point(19, 43),
            ForeColor = Color.FromArgb(203, 213, 225),
            Font = new Font("Segoe UI", 8.5F),
            Text = $"Conectado com {supporterName}\nCaptura segura • {captureMethod}"
        };
        var btnStop = new Button
        {
            Text = "Encerrar sessão",
            Location = new Point(252, 29),
            Size = new Size(120, 38)
        };
        UiStyles.ApplyDangerButton(btnStop);
        btnStop.Click += (_, _) => Close();

        // A 4 px panel docked left forms the accent stripe.
        Controls.Add(new Panel
        {
            Dock = DockStyle.Left,
            Width = 4,
            BackColor = UiStyles.Accent
        });
        Controls.Add(badge);
        Controls.Add(status);
        Controls.Add(btnStop);

        Paint += (_, e) =>
        {
            using var border = new Pen(Color.FromArgb(51, 65, 85));
            // The rectangle is drawn to Width - 1 and Height - 1 so the 1 px pen stays inside the
            // form's bounds.
            e.Graphics.DrawRectangle(border, 0, 0, Width - 1, Height - 1);
        };
    }
}
