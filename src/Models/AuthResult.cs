namespace JalveNor.Models;

public class AuthResult
{
    public bool   Success     { get; set; }
    public string Token       { get; set; } = string.Empty;
    public string DisplayName { get; set; } = string.Empty;
}
