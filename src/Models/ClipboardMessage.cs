namespace JalveNor.Models;

// Action: "get" pede o texto da área de transferência remota; "set" entrega Text.
public class ClipboardMessage
{
    public string Action { get; set; } = string.Empty;
    public string Text   { get; set; } = string.Empty;
}
