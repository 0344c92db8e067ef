// Stand-in for the UniClipboard plugin (no system clipboard here): keeps the copied text for the run.
using UnityEngine;

public static class UniClipboard
{
    public static string Text { get; private set; } = string.Empty;

    public static void SetText(string text)
    {
        Text = text;
        Debug.Log("UniClipboard.SetText: " + text);
    }

    public static string GetText()
    {
        return Text;
    }
}
