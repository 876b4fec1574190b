using System.ComponentModel;
using System.Runtime.InteropServices;

namespace JalveNor.Services;

/// <summary>
/// Hook de teclado de baixo nível (WH_KEYBOARD_LL): enquanto isActive() vale, cada tecla
/// vai para onKey e não chega ao Windows local, para que Win e Alt+Tab sigam para o remoto.
/// </summary>
public sealed class RemoteKeyboardHook : IDisposable
{
    private const int WH_KEYBOARD_LL = 13;
    private const int WM_KEYDOWN = 0x0100;
    private const int WM_SYSKEYDOWN = 0x0104;

    private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

    private readonly Func<bool> _isActive;
    private readonly Action<int, bool> _onKey;
    private readonly LowLevelKeyboardProc _proc;
    private IntPtr _hook;

    public RemoteKeyboardHook(Func<bool> isActive, Action<int, bool> onKey)
    {
        _isActive = isActive;
        _onKey = onKey;
        _proc = HookCallback;
    }

    public void Start()
    {
        if (_hook != IntPtr.Zero)
            return;

        _hook = SetWindowsHookEx(WH_KEYBOARD_LL, _proc, GetModuleHandle(null), 0);
        if (_hook == IntPtr.Zero)
            throw new Win32Exception(Marshal.GetLastWin32Error());
    }

    private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
    {
        if (nCode >= 0 && _isActive())
        {
            var message = wParam.ToInt32();
            _onKey(Marshal.ReadInt32(lParam), message is WM_KEYDOWN or WM_SYSKEYDOWN);
            return (IntPtr)1;
        }

        return CallNextHookEx(_hook, nCode, wParam, lParam);
    }

    public void Dispose()
    {
        if (_hook == IntPtr.Zero)
            return;

        UnhookWindowsHookEx(_hook);
        _hook = IntPtr.Zero;
    }

    [DllImport("user32.dll", SetLastError = true)]
    private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool UnhookWindowsHookEx(IntPtr hhk);

    [DllImport("user32.dll")]
    private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr GetModuleHandle(string? lpModuleName);
}
