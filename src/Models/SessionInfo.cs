/*
 * Records one session: its id, the host's and supporter's client ids and names, and a start time
 * with no default.
 */
namespace JalveNor.Models;

public class SessionInfo
{
    public string   SessionId          { get; set; } = string.Empty;
    public string   HostClientId       { get; set; } = string.Empty;
    public string   SupporterClientId  { get; set; } = string.Empty;
    public string   HostName           { get; set; } = string.Empty;
    public string   SupporterName      { get; set; } = string.Empty;
    public DateTime StartedAt          { get; set; }
}
