namespace JalveNor.Services;

/// <summary>
/// 画面キャプチャの共通インターフェース。
/// </summary>
public interface IScreenCapture : IDisposable
{
    /// <summary>画面キャプチャ方式名。</summary>
    string CaptureMethod { get; }

    /// <summary>実際にキャプチャした画面の幅（ピクセル）。</summary>
    int ScreenWidth { get; }

    /// <summary>実際にキャプチャした画面の高さ（ピクセル）。</summary>
    int ScreenHeight { get; }

    /// <summary>現在の品質。</summary>
    long Quality { get; }

    /// <summary>直前の1フレーム処理時間から次フレーム以降の品質を動的に調整する。</summary>
    void AdjustQuality(TimeSpan frameTime);

    /// <summary>1フレーム分の画像を取得する。キャプチャ失敗時はnullを返す。</summary>
    byte[]? CaptureFrame();
}
