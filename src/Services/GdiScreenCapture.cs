using System.Drawing.Imaging;
using System.IO;

namespace JalveNor.Services;

/// <summary>
/// Captura da tela principal por GDI (Graphics.CopyFromScreen), codificada em JPEG.
/// </summary>
public sealed class GdiScreenCapture : IScreenCapture
{
    private const long MinQuality = 30;
    private const long MaxQuality = 80;
    private static readonly TimeSpan SlowFrame = TimeSpan.FromMilliseconds(120);
    private static readonly TimeSpan QuickFrame = TimeSpan.FromMilliseconds(60);
    private static readonly ImageCodecInfo JpegCodec =
        ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);

    private Bitmap? _frame;

    public string CaptureMethod => "GDI";

    public int ScreenWidth { get; private set; }

    public int ScreenHeight { get; private set; }

    public long Quality { get; private set; } = MaxQuality;

    public void AdjustQuality(TimeSpan frameTime)
    {
        if (frameTime > SlowFrame)
            Quality = Math.Max(MinQuality, Quality - 10);
        else if (frameTime < QuickFrame)
            Quality = Math.Min(MaxQuality, Quality + 5);
    }

    public byte[]? CaptureFrame()
    {
        try
        {
            var bounds = Screen.PrimaryScreen!.Bounds;
            if (_frame is null || _frame.Width != bounds.Width || _frame.Height != bounds.Height)
            {
                _frame?.Dispose();
                _frame = new Bitmap(bounds.Width, bounds.Height);
            }

            using (var graphics = Graphics.FromImage(_frame))
                graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);

            using var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, Quality);
            using var stream = new MemoryStream();
            _frame.Save(stream, JpegCodec, parameters);
            ScreenWidth = bounds.Width;
            ScreenHeight = bounds.Height;
            return stream.ToArray();
        }
        catch
        {
            return null;
        }
    }

    public void Dispose()
    {
        _frame?.Dispose();
        _frame = null;
    }
}
