namespace JalveNor.Services;

/// <summary>
/// Acesso à área de transferência local. O Clipboard exige a thread da interface;
/// chamadas vindas da rede são levadas até ela.
/// </summary>
public class ClipboardSyncService
{
    private readonly SynchronizationContext? _uiContext = SynchronizationContext.Current;
    private readonly Thread _uiThread = Thread.CurrentThread;

    public void ApplyRemoteText(string text) => RunOnUi(() => Clipboard.SetText(text));

    public string GetLocalTextForRemote()
    {
        var text = string.Empty;
        RunOnUi(() => text = Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty);
        return text;
    }

    private void RunOnUi(Action action)
    {
        if (_uiContext is null || Thread.CurrentThread == _uiThread)
            action();
        else
            _uiContext.Send(_ => action(), null);
    }
}
