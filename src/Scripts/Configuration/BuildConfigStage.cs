/*
 * Supplies the stage build's web service base address, game server socket address and XApiKey
 * value.
 */
namespace Assets.Scripts.Configuration
{
	public class BuildConfigStage : IBuildConfig
	{
		public string WebServicesBaseUrl => StandInUrl.Replace("https://api.example/stage");
		public string GameServerBaseUrl => StandInUrl.Replace("ws://edge-server.example");
		public string XApiKey => "<STAGE_X_API_KEY>";
	}
}
