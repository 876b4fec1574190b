namespace JalveNor.Models;

// T: "move", "down", "up", "scroll" ou "key". X/Y: fração 0..1 da tela remota.
// Btn: 0 esquerdo, 1 direito, 2 meio. Code: virtual-key do Windows.
public class RemoteInputMessage
{
    public string T     { get; set; } = string.Empty;
    public double X     { get; set; }
    public double Y     { get; set; }
    public int    Btn   { get; set; }
    public int    Code  { get; set; }
    public int    Delta { get; set; }
    public bool   Down  { get; set; }
}
