namespace JalveNor.Services;

public static class TechnicianSessionStorage
{
    private static readonly string Dir =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuadeRio");

    private static readonly string TokenPath = Path.Combine(Dir, "technician-token.txt");
    private static readonly string DisplayNamePath = Path.Combine(Dir, "technician-name.txt");
    private static readonly string UsernamePath = Path.Combine(Dir, "technician-user.txt");
    private static readonly string ServerPath = Path.Combine(Dir, "server-url.txt");

    public static void Save(AuthSession session, string serverUrl)
    {
        // Creates the folder if it is missing. The files are overwritten on each save.
        Directory.CreateDirectory(Dir);
        File.WriteAllText(TokenPath, session.Token);
        File.WriteAllText(DisplayNamePath, session.DisplayName);
        File.WriteAllText(UsernamePath, session.Username);
        File.WriteAllText(ServerPath, serverUrl);
    }

    public static AuthSession? Load()
    {
        try
        {
            // The token file alone decides whether a session exists. Missing name or user files
            // give empty strings.
            if (!File.Exists(TokenPath))
            {
                return null;
            }

            return new AuthSession
            {
                Token = File.ReadAllText(TokenPath).Trim(),
                DisplayName = File.Exists(DisplayNamePath) ? File.ReadAllText(DisplayNamePath).Trim() : "",
                Username = File.Exists(UsernamePath) ? File.ReadAllText(UsernamePath).Trim() : ""
            };
        }
        catch
        {
            // Any read error is treated the same as no saved session.
            return null;
        }
    }

    public static string? LoadServerUrl()
    {
        try { return File.Exists(ServerPath) ? File.ReadAllText(ServerPath).Trim() : null; }
        catch { return null; }
    }

    public static void Clear()
    {
        // Only technician files are removed. server-url.txt survives, so the chosen server stays
        // after logout.
        foreach (var path in new[] { TokenPath, DisplayNamePath, UsernamePath })
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}

public class AuthSession
{
    public string Token { get; init; } = string.Empty;
    public string Username { get; init; } = string.Empty;
    public string DisplayName { get; init; } = string.Empty;
}
