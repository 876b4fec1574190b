using System.IO;
using JalveNor.Services;

namespace JalveNor.Tests;

[Collection("app")]
public class RuleTests(SignalingServer server)
{
    [Fact]
    public void ClientId_NormalizeTakesExactlyNineDigits_FormatDisplayLeavesOtherText()
    {
        Assert.Equal("123-456-789", ClientIdStorage.Normalize(" 123.456 789 "));
        Assert.Contains("9 dígitos", Assert.Throws<FormatException>(() => ClientIdStorage.Normalize("12345678")).Message);
        Assert.Throws<FormatException>(() => ClientIdStorage.Normalize("1234567890"));
        Assert.Equal("123-456-789", ClientIdStorage.FormatDisplay("123456789"));
        Assert.Equal("12-34", ClientIdStorage.FormatDisplay("12-34"));
    }

    [Fact]
    public void Storage_LoadGivesEmptyValuesForAnUnreadableFile_AndTheIdSurvives()
    {
        Data.Reset(server);
        File.WriteAllText(Path.Combine(Data.Folder, "address-book.json"), "{ não é json");
        Assert.Empty(AddressBookStorage.Load().Stores);
        Assert.Null(ClientIdStorage.Load());
        ClientIdStorage.Save("321-654-987");
        Assert.Equal("321-654-987", ClientIdStorage.Load());
    }

    [Fact]
    public void ScreenCapture_QualityFallsAfterSlowFramesAndRisesWhileQuick_WithinBounds()
    {
        using var capture = new GdiScreenCapture();
        var start = capture.Quality;
        capture.AdjustQuality(TimeSpan.FromMilliseconds(90));
        Assert.Equal(start, capture.Quality);
        capture.AdjustQuality(TimeSpan.FromMilliseconds(500));
        Assert.True(capture.Quality < start);
        for (var i = 0; i < 20; i++)
            capture.AdjustQuality(TimeSpan.FromMilliseconds(500));
        var lowest = capture.Quality;
        for (var i = 0; i < 40; i++)
            capture.AdjustQuality(TimeSpan.FromMilliseconds(10));
        Assert.Equal((30L, start), (lowest, capture.Quality));
    }

    [Fact]
    public void FileLogger_WritesEveryLineFromManyThreads()
    {
        Data.Reset(server);
        Parallel.For(0, 200, i => FileLogger.Write($"linha {i}"));
        var lines = File.ReadAllLines(Path.Combine(Data.Folder, "quaderio.log"));
        Assert.Equal(200, lines.Select(l => l.Substring(l.IndexOf("linha", StringComparison.Ordinal))).Distinct().Count());
    }
}
