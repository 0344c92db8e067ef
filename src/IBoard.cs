/// <summary>
/// Holds a string that callers write with SetText and read with GetText.
/// </summary>
internal interface IBoard
{
    void SetText(string str);
    string GetText();
}
