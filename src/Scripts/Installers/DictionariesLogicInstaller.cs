/*
 * Publishes one text asset per language code and registers word checking, dictionary loading and
 * the help bonus controller as singletons. Each asset is bound under its id, so an injection site
 * picks a language by that id rather than by type alone.
 */
using Assets.Scripts.Scenes.MainGame;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Installers
{
	public class DictionariesLogicInstaller : MonoInstaller
	{
		[SerializeField] private TextAsset _ru = null;
		[SerializeField] private TextAsset _en = null;
		[SerializeField] private TextAsset _fr = null;
		[SerializeField] private TextAsset _de = null;
		[SerializeField] private TextAsset _es = null;
		[SerializeField] private TextAsset _ptBr = null;

		public override void InstallBindings()
		{
			Container.BindInstance(_ru).WithId("ru");
			Container.BindInstance(_en).WithId("en");
			Container.BindInstance(_fr).WithId("fr");
			Container.BindInstance(_de).WithId("de");
			Container.BindInstance(_es).WithId("es");
			Container.BindInstance(_ptBr).WithId("pt-BR");


			Container.Bind<IWordChecker>().To<WordChecker>().AsSingle();
			Container.Bind<WordDictionary>().ToSelf().AsSingle();
			Container.Bind<DictionaryLoader>().ToSelf().AsSingle();
			Container.Bind<WordsFromWord>().ToSelf().AsSingle();

			// BindInterfacesAndSelfTo lets the one HelpBonusController instance be injected both
			// as its class and through every interface it implements.
			Container.BindInterfacesAndSelfTo<HelpBonusController>().AsSingle();


		}
		
	}
}
