/*
 * Keeps the trusted-supporter list as an indented camelCase JSON array in a file under the local
 * application data folder. Every public operation reloads the whole file through Load, and the
 * ones that change data rewrite it through Save, so nothing is cached between calls. Ids are
 * compared after NormalizeId. Read and write errors are swallowed: Load yields an empty list and
 * Save does nothing.
 */
using System.IO;
using System.Text.Json;
using JalveNor.Models;

namespace JalveNor.Services;

public static class TrustedSupportersStorage
{
    private static readonly string StoragePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "QuadeRio",
        "trusted-supporters.json");

    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    /// <summary>
    /// Returns an empty list when the file is missing, unreadable, malformed or holds JSON null, so
    /// a corrupt file looks the same as having no supporters.
    /// </summary>
    public static List<TrustedSupporterEntry> Load()
    {
        try
        {
            if (!File.Exists(StoragePath))
            {
                return [];
            }

            var json = File.ReadAllText(StoragePath);
            return JsonSerializer.Deserialize<List<TrustedSupporterEntry>>(json, JsonOptions) ?? [];
        }
        catch
        {
            return [];
        }
    }

    /// <summary>
    /// The sequence is materialized before writing, so Remove can pass a lazy query over a freshly
    /// loaded list.
    /// </summary>
    public static void Save(IEnumerable<TrustedSupporterEntry> entries)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StoragePath)!);
            var json = JsonSerializer.Serialize(entries.ToList(), JsonOptions);
            File.WriteAllText(StoragePath, json);
        }
        catch
        {
            // 永続化に失敗しても接続は継続する。
        }
    }

    public static TrustedSupporterEntry? Find(string supporterClientId)
    {
        var normalized = NormalizeId(supporterClientId);
        return Load().FirstOrDefault(e => string.Equals(NormalizeId(e.SupporterClientId), normalized, StringComparison.Ordinal));
    }

    public static bool AllowsDirectConnection(string supporterClientId)
    {
        var entry = Find(supporterClientId);
        // A missing entry and an entry with the flag off both yield false.
        return entry is { AllowDirectConnection: true };
    }

    public static void AddOrUpdate(string supporterClientId, string name, bool allowDirectConnection)
    {
        var entries = Load();
        var normalized = NormalizeId(supporterClientId);
        var existing = entries.FirstOrDefault(e => string.Equals(NormalizeId(e.SupporterClientId), normalized, StringComparison.Ordinal));
        if (existing is null)
        {
            entries.Add(new TrustedSupporterEntry
            {
                SupporterClientId = normalized,
                Name = name,
                AllowDirectConnection = allowDirectConnection,
                AddedAt = DateTime.UtcNow
            });
        }
        else
        {
            // Rewrites the stored id in normalized form, so an entry saved as 123456789 becomes
            // 123-456-789 on its next update.
            existing.SupporterClientId = normalized;
            existing.Name = name;
            existing.AllowDirectConnection = allowDirectConnection;
        }

        Save(entries);
    }

    public static void SetDirectConnection(string supporterClientId, bool allowDirectConnection)
    {
        var entries = Load();
        var normalized = NormalizeId(supporterClientId);
        var existing = entries.FirstOrDefault(e => string.Equals(NormalizeId(e.SupporterClientId), normalized, StringComparison.Ordinal));
        if (existing is null)
        {
            // An unknown id is ignored and nothing is written.
            return;
        }

        existing.AllowDirectConnection = allowDirectConnection;
        Save(entries);
    }

    public static void Remove(string supporterClientId)
    {
        var normalized = NormalizeId(supporterClientId);
        Save(Load().Where(e => !string.Equals(NormalizeId(e.SupporterClientId), normalized, StringComparison.Ordinal)));
    }

    /// <summary>
    /// Distinct drops ids that differ only in formatting; for example, 123456789 and 123-456-789
    /// both normalize to 123-456-789.
    /// </summary>
    public static string[] GetDirectConnectionIds()
        => Load()
            .Where(e => e.AllowDirectConnection)
            .Select(e => NormalizeId(e.SupporterClientId))
            .Distinct(StringComparer.Ordinal)
            .ToArray();

    private static string NormalizeId(string clientId)
    {
        var digits = new string(clientId.Where(char.IsDigit).ToArray());
        // Only input with exactly nine digits is reformatted: ' 12 3-45 6-789 ' becomes
        // 123-456-789, while 'ab-12' (two digits) comes back trimmed as 'ab-12'.
        return digits.Length == 9
            ? $"{digits[..3]}-{digits[3..6]}-{digits[6..]}"
            : clientId.Trim();
    }
}
