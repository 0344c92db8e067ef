/*
 * Supplies the production build's web service base address, game server socket address and XApiKey
 * value.
 */
namespace Assets.Scripts.Configuration
{
	internal class BuildConfigProd : IBuildConfig
	{
		public string WebServicesBaseUrl => StandInUrl.Replace("https://api.example/prod");

		public string GameServerBaseUrl => StandInUrl.Replace("wss://game-server.example");

		public string XApiKey => "<PROD_X_API_KEY>";
	}
}
