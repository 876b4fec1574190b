/*
 * Groups a session id with host and relay addresses and their ports as plain settable properties.
 */
namespace JalveNor.Models;

public class DataEndpoint
{
    public int    Port           { get; set; }
    public string SessionId      { get; set; } = string.Empty;
    public int    RelayPort      { get; set; }
    public string HostAddress    { get; set; } = string.Empty;
    public string RelayAddress   { get; set; } = string.Empty;
}
