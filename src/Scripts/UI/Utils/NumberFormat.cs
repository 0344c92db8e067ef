namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// Picks a formatter in NumberFormatter.GetFormatter; Simple is the default.
    /// </summary>
    public enum NumberFormat
    {
        Simple,
        Delimited,
        Scaled,
        ScaledThousands
    }
}
