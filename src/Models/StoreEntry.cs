namespace JalveNor.Models;

public class StoreEntry
{
    public string Id { get; set; } = Guid.NewGuid().ToString("N");
    public string Name { get; set; } = string.Empty;
    public List<ComputerEntry> Computers { get; set; } = new();
}

public class ComputerEntry
{
    public string Id { get; set; } = Guid.NewGuid().ToString("N");
    public string Name { get; set; } = string.Empty;
    public string ClientId { get; set; } = string.Empty;
    public string Notes { get; set; } = string.Empty;
}
