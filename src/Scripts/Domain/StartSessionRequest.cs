/*
 * Opens a session with the client's locale; ToString shows NULL when the locale is unset.
 */
namespace Assets.Scripts.Domain
{
	public class StartSessionRequest
	{
		public string Locale { get; set; }

		public override string ToString()
		{
			return string.Format("StartSessionRequest LOCALE = {0}", Locale ?? "NULL");
		}
	}
}
