namespace JalveNor.Models;

/// <summary>
/// アドレス帳全体。Version フィールドで将来のスキーマ拡張に備える
/// （現時点では v1）。
/// </summary>
public class AddressBook
{
    /// <summary>
    /// Defaults to 1, so data that omits the version field loads as version 1.
    /// </summary>
    public int Version { get; set; } = 1;
    public List<StoreEntry> Stores { get; set; } = new();
}
