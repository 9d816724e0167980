using System.Collections.Generic;
using System.Windows;

namespace FTM.Reports {
	/// <summary>
	/// Данный класс кэширует FrameworkElement'ы шаблонов, чтобы не повторять их загрузку заново для каждого оформления отчета
	/// </summary>
	public class PerThreadLayoutContext {

		public FTM.BaseWPF.XAMLResource Resources { get; }
		/// <summary>
		/// Keyed by template key. Each template is loaded once per context, and every later call
		/// returns the same shared element. WPF elements belong to the thread that created them, so
		/// one context serves one thread.
		/// </summary>
		Dictionary<string, FrameworkElement> _rootObjects;

		public PerThreadLayoutContext(FTM.BaseWPF.XAMLResource resources) {
			Resources = resources;
			_rootObjects = new Dictionary<string, FrameworkElement>();
		}

		public FrameworkElement GetElementForTemplateNamed(string tplKey) {
			FrameworkElement res;
			if (!_rootObjects.TryGetValue(tplKey, out res)) {
				res = Resources.GetResource<DataTemplate>(tplKey).LoadContent() as FrameworkElement;
				_rootObjects[tplKey] = res;
			}
			return res;
		}
	}
}
