/*
 * Holds an address book and a trusted-supporter list together with a schema version and a UTC
 * export timestamp.
 */
using System.Text.Json.Serialization;

namespace JalveNor.Models;

// JSONエクスポート/インポート共通の上位ドキュメント型。
public class AppConfiguration
{
    public int Version { get; set; } = 1;

    public DateTime ExportedAt { get; set; } = DateTime.UtcNow;

    public AddressBook AddressBook { get; set; } = new();

    public List<TrustedSupporterEntry> TrustedSupporters { get; set; } = [];
}

public class TrustedSupporterEntry
{
    // clientId（xxx-xxx-xxx形式）。
    public string SupporterClientId { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Defaults to true, so an entry read without this field allows direct connection.
    /// </summary>
    public bool AllowDirectConnection { get; set; } = true;

    public DateTime AddedAt { get; set; } = DateTime.UtcNow;
}
