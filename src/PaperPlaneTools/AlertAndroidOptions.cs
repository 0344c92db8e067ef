/*
 * Holds Android alert options; each new instance copies the static DefaultCancelable into
 * Cancelable.
 */
namespace PaperPlaneTools
{
    public class AlertAndroidOptions
    {
        public static bool DefaultCancelable = true;

        public AlertAndroidOptions()
        {
            Cancelable = DefaultCancelable;
        }

        public bool Cancelable { get; set; }
    }
}
