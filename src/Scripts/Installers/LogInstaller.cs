/*
 * Creates the GameLogger singleton eagerly and routes ILogService requests to a single
 * LogglyService instance.
 */
using Assets.Scripts.Logger;
using Zenject;

namespace Assets.Scripts.Installers
{
	public class LogInstaller:MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<GameLogger>().AsSingle().NonLazy();
			Container.Bind<ILogService>().To<LogglyService>().AsSingle();
		}
	}
}
