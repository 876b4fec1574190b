using System.IO;
using System.Text.Json;
using JalveNor.Models;

namespace JalveNor.Services;

public static class ConfigurationStorage
{
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    public static AppConfiguration CreateSnapshot(AddressBook book) => new()
    {
        AddressBook = book,
        TrustedSupporters = TrustedSupportersStorage.Load()
    };

    public static void Export(AppConfiguration config, string path)
        => File.WriteAllText(path, JsonSerializer.Serialize(config, JsonOptions));

    public static AppConfiguration Import(string path)
    {
        using var document = JsonDocument.Parse(File.ReadAllText(path));
        if (document.RootElement.ValueKind != JsonValueKind.Object ||
            !document.RootElement.TryGetProperty("addressBook", out var book) ||
            book.ValueKind != JsonValueKind.Object)
        {
            throw new InvalidDataException("o arquivo não contém uma configuração do QuadeRio.");
        }

        return document.RootElement.Deserialize<AppConfiguration>(JsonOptions)!;
    }
}
