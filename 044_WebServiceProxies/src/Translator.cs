/*
 * Builds one shared EntityTranslatorService holding nine translators and exposes it through the
 * static Service property.
 */
using TaldaTor.Shared.Translators;

namespace WebServiceProxies {
	public class Translator : EntityTranslatorService {

		private static readonly EntityTranslatorService _translatorService;

		/// <summary>
		/// The static constructor runs once, before Service is first read, so every translator is
		/// registered before any use.
		/// </summary>
		static Translator() {
			
			_translatorService = new EntityTranslatorService();

			_translatorService.RegisterEntityTranslator(new WebServiceProxies.FamilySearch.RecordTranslator());
			_translatorService.RegisterEntityTranslator(new WebServiceProxies.FamilySearch.PersonTranslator());
			_translatorService.RegisterEntityTranslator(new WebServiceProxies.FamilySearch.FactTranslator());
			_translatorService.RegisterEntityTranslator(new WebServiceProxies.FamilySearch.NameTranslator());
			_translatorService.RegisterEntityTranslator(new WebServiceProxies.FamilySearch.FactTypeTranslator());
			_translatorService.RegisterEntityTranslator(new WebServiceProxies.FamilySearch.SexTranslator());
			_translatorService.RegisterEntityTranslator(new WebServiceProxies.FamilySearch.ClanTranslator());
			_translatorService.RegisterEntityTranslator(new WebServiceProxies.FamilySearch.ClanMemberTranslator());
			_translatorService.RegisterEntityTranslator(new WebServiceProxies.FamilySearch.RoleTranslator());
		}

		public static IEntityTranslatorService Service {
			// This returns the private instance, not a Translator, even though Translator derives
			// from EntityTranslatorService.
			get { return _translatorService; }
		}
	}
}
