using System.IO;
using System.Text.Json;
using JalveNor.Models;

namespace JalveNor.Services;

public static class AddressBookStorage
{
    private static readonly string StoragePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "QuadeRio",
        "address-book.json");

    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    public static AddressBook Load()
    {
        try
        {
            if (!File.Exists(StoragePath))
            {
                return new AddressBook();
            }

            var json = File.ReadAllText(StoragePath);
            return JsonSerializer.Deserialize<AddressBook>(json, JsonOptions) ?? new AddressBook();
        }
        catch
        {
            return new AddressBook();
        }
    }

    public static void Save(AddressBook book)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StoragePath)!);
            File.WriteAllText(StoragePath, JsonSerializer.Serialize(book, JsonOptions));
        }
        catch
        {
            // Falha ao gravar não interrompe o uso; a lista continua em memória.
        }
    }
}
