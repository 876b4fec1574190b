namespace JalveNor.Models;

public class ClientInfo
{
    public string ClientId { get; set; } = string.Empty;
}
