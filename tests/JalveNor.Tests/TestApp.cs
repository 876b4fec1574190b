using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using JalveNor.Services;

namespace JalveNor.Tests;

[CollectionDefinition("app", DisableParallelization = true)]
public class AppCollection : ICollectionFixture<SignalingServer>
{
}

/// <summary>The signaling stand-in (stubs/SignalingServer, built by the test command) on a free loopback port.</summary>
public sealed class SignalingServer : IDisposable
{
    private Process? _process;

    public SignalingServer()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Start();
    }

    public int Port { get; }

    public string Url => $"http://127.0.0.1:{Port}";

    public void Start()
    {
        var dll = Path.Combine(Data.RepoRoot, "stubs", "SignalingServer", "bin", "Debug", "net10.0", "SignalingServer.dll");
        _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url}") { UseShellExecute = false });
        Wait.Until(() =>
        {
            try { using var tcp = new TcpClient("127.0.0.1", Port); return true; }
            catch (SocketException) { return false; }
        }, 60, "o servidor não subiu");
    }

    public void Stop()
    {
        _process?.Kill();
        _process?.WaitForExit();
    }

    public void Dispose() => Stop();
}

public static class Wait
{
    public static void Until(Func<bool> condition, int seconds = 20, string what = "condição não atingida")
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.Elapsed.TotalSeconds > seconds)
                throw new TimeoutException(what);
            Thread.Sleep(100);
        }
    }
}

/// <summary>The data folder QuadeRio under LocalApplicationData, which the test command points at a temporary folder.</summary>
public static class Data
{
    public static readonly string Folder = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuadeRio");

    public static string RepoRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                dir = dir.Parent!;
            return dir.FullName;
        }
    }

    public static void Reset(SignalingServer server)
    {
        Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("XDG_DATA_HOME")), "XDG_DATA_HOME must point at a temporary folder");
        _log?.Dispose();
        if (Directory.Exists(Folder))
            Directory.Delete(Folder, true);
        Directory.CreateDirectory(Folder);
        File.WriteAllText(Path.Combine(Folder, "server-url.txt"), server.Url);
        _log = new FileStream(Path.Combine(Folder, "quaderio.log"), FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, 1);
    }

    /// <summary>Mono keeps the share mode of a file's first open handle while any is open, so a reader opened
    /// between two appends would make FileLogger drop the second line. The log is opened first, sharing all, and kept.</summary>
    private static FileStream? _log;

    public static string Log
    {
        get
        {
            _log!.Position = 0;
            return new StreamReader(_log, System.Text.Encoding.UTF8, false, 1024, leaveOpen: true).ReadToEnd();
        }
    }
}

/// <summary>Form1 run as Program.Main runs it, one after another on a single UI thread (Mono's
/// WindowsFormsSynchronizationContext posts through the first UI thread for the whole process).</summary>
public sealed class App : IDisposable
{
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    private static readonly BlockingCollection<Func<Form>> Starts = StartUiThread();

    public App(SignalingServer server, bool fresh = true)
    {
        if (fresh)
            Data.Reset(server);

        using var shown = new ManualResetEventSlim();
        Starts.Add(() =>
        {
            Form = new Form1();
            Form.Shown += (_, _) => shown.Set();
            return Form;
        });
        Assert.True(shown.Wait(TimeSpan.FromSeconds(30)), "a janela principal não abriu");
    }

    private static BlockingCollection<Func<Form>> StartUiThread()
    {
        var starts = new BlockingCollection<Func<Form>>();
        var thread = new Thread(() =>
        {
            foreach (var start in starts.GetConsumingEnumerable())
                Application.Run(start());
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        return starts;
    }

    public Form1 Form { get; private set; } = null!;

    public SignalingClient Client => Field<SignalingClient>("_client");

    public string Id => Text("txtYourId");

    public T Field<T>(string name) => (T)typeof(Form1).GetField(name, Private)!.GetValue(Form);

    public T Ui<T>(Func<T> func) => (T)Form.Invoke(func);

    public void Ui(Action action) => Form.Invoke(action);

    public string Text(string control) => Ui(() => Field<Control>(control).Text);

    public void ConnectById(string id)
    {
        Ui(() => Field<MaskedTextBox>("txtRemoteId").Text = id);
        Click("btnConnect_Click");
    }

    public bool Idle => Ui(() => !Field<Panel>("pnlSession").Visible && Field<Button>("btnConnect").Enabled &&
        !Application.OpenForms.Cast<Form>().Any(f => f is UI.RemoteViewForm or UI.SharingOverlayForm));

    public void ShowTab(string tab) => Ui(() => Field<TabControl>("tabs").SelectedTab = Field<TabPage>(tab));

    /// <summary>Runs a handler as its button does, without waiting for the dialogs that it opens.</summary>
    public void Click(string handler, object? sender = null) => Form.BeginInvoke(() =>
        typeof(Form1).GetMethod(handler, Private)!.Invoke(Form, [sender ?? Form, EventArgs.Empty]));

    public void WaitOnline() => Wait.Until(() => Client.CurrentClient is not null && Text("lblStatusText") == "Online", 30, "não ficou Online");

    /// <summary>The open form of type T (or whose type is named T's name), once it shows.</summary>
    public T WaitForm<T>(string? typeName = null) where T : Form
    {
        T? form = null;
        Wait.Until(() => (form = Ui(() => Application.OpenForms.Cast<Form>().OfType<T>()
            .LastOrDefault(f => f.Visible && (typeName is null || f.GetType().Name == typeName)))) is not null, 20,
            $"{typeName ?? typeof(T).Name} não abriu; abertas: {Ui(() => string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => $"{f.GetType().Name}/{f.Visible}")))}");
        return form!;
    }

    /// <summary>Acts on a dialog on the UI thread and waits until it has closed.</summary>
    public void Respond(Form dialog, Action action)
    {
        Form.BeginInvoke(action);
        Wait.Until(() => Ui(() => !dialog.Visible), 20, $"{dialog.GetType().Name} não fechou");
    }

    /// <summary>Answers the open message box with the button of that text; gives its message.</summary>
    public string AnswerMessageBox(string button)
    {
        var box = WaitForm<Form>("MessageBoxForm");
        var message = (string)Get(box, "msgbox_text");
        Respond(box, () => Press(box, button));
        return message;
    }

    /// <summary>Types into the open InputDialog and confirms it with OK.</summary>
    public void Answer(string value)
    {
        var dialog = WaitForm<UI.InputDialog>();
        Respond(dialog, () =>
        {
            dialog.Controls.OfType<TextBoxBase>().Single().Text = value;
            Press(dialog, "OK");
        });
    }

    /// <summary>Answers the open Save or Open file dialog with that path.</summary>
    public void AnswerFileDialog(string path)
    {
        // Mono's dialog falls back to the desktop folder and will not save or open while that folder is missing.
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        var form = WaitForm<Form>("DialogForm");
        var dialog = Get(form, "owner");
        Respond(form, () =>
        {
            ((ComboBox)Get(dialog, "fileNameComboBox", typeof(FileDialog))).Text = path;
            ((Button)Get(dialog, "openSaveButton", typeof(FileDialog))).PerformClick();
        });
    }

    public void TrayMenu(string item) => Ui(() =>
    {
        var icon = (NotifyIcon)Get(Field<TrayIconService>("_tray"), "_notifyIcon");
        icon.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == item).PerformClick();
    });

    /// <summary>Calls a private member of a form on its UI thread, as its event would.</summary>
    public object? Call(object target, string method, params object[] args) =>
        Ui(() => target.GetType().GetMethod(method, Private)!.Invoke(target, args));

    public static object Get(object target, string field, Type? declaringType = null) =>
        (declaringType ?? target.GetType()).GetField(field, Private)!.GetValue(target);

    public static void Press(Control parent, string text) =>
        parent.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();

    public void Dispose()
    {
        if (!Form.IsDisposed)
        {
            Form.BeginInvoke(() => Field<TrayIconService>("_tray").ExitApplication());
            Wait.Until(() => Form.IsDisposed, 20, "o programa não saiu");
        }

        try { Client.DisposeAsync().AsTask().Wait(TimeSpan.FromSeconds(10)); }
        catch (Exception) { /* already disposed by the exit */ }
    }
}

/// <summary>The other side of a connection, through the program's own SignalingClient.</summary>
public sealed class Peer : IDisposable
{
    public Peer(SignalingServer server, string clientId)
    {
        Client.SetServerUrl(server.Url);
        Client.ConnectAsync(clientId).Wait();
        Wait.Until(() => Client.CurrentClient?.ClientId == clientId, 20, "o par não registrou");
    }

    public SignalingClient Client { get; } = new();

    public string Id => Client.CurrentClient!.ClientId;

    /// <summary>The next time the event fires, its value.</summary>
    public static Task<T> Next<T>(Action<Action<T>> subscribe)
    {
        var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        subscribe(value => result.TrySetResult(value));
        return result.Task;
    }

    public static T Get<T>(Task<T> task, string what)
    {
        Assert.True(task.Wait(TimeSpan.FromSeconds(20)), what);
        return task.Result;
    }

    public void Dispose() => Client.DisposeAsync().AsTask().Wait(TimeSpan.FromSeconds(10));
}
