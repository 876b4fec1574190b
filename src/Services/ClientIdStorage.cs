using System.IO;

namespace JalveNor.Services;

public static class ClientIdStorage
{
    private static readonly string StoragePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "QuadeRio",
        "client-id.txt");

    public static string? Load()
    {
        try
        {
            return File.Exists(StoragePath) ? File.ReadAllText(StoragePath).Trim() : null;
        }
        catch
        {
            return null;
        }
    }

    public static void Save(string clientId)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StoragePath)!);
            File.WriteAllText(StoragePath, clientId);
        }
        catch
        {
            // Sem o arquivo, o servidor apenas atribui um novo ID na próxima vez.
        }
    }

    // Aceita qualquer texto com exatamente 9 dígitos e devolve 000-000-000.
    public static string Normalize(string clientId)
    {
        var digits = new string(clientId.Where(char.IsDigit).ToArray());
        if (digits.Length != 9)
        {
            throw new FormatException("ID inválido: informe os 9 dígitos (000-000-000).");
        }

        return $"{digits[..3]}-{digits[3..6]}-{digits[6..]}";
    }

    public static string FormatDisplay(string clientId)
        => clientId.Count(char.IsDigit) == 9 ? Normalize(clientId) : clientId;
}
