namespace JalveNor.Models;

public class ConnectionRequest
{
    public string RequestId         { get; set; } = string.Empty;
    public string RequesterClientId { get; set; } = string.Empty;
    public string RequesterName     { get; set; } = string.Empty;
    public string TargetClientId    { get; set; } = string.Empty;
}
