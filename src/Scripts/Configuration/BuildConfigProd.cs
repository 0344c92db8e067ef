namespace Assets.Scripts.Configuration
{
	/// <summary>
	/// Production endpoints and API key.
	/// </summary>
	internal class BuildConfigProd : IBuildConfig
	{
		public string WebServicesBaseUrl => "https://api.example/prod";

		public string GameServerBaseUrl => "wss://game-server.example";

		public string XApiKey => "<PROD_X_API_KEY>";
	}
}
