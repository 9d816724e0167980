/*
 * Exposes a COM-visible, dual-interface object whose camelCase methods forward each call to
 * whatever object ScriptProvider holds. Every method casts ScriptProvider to dynamic and calls the
 * PascalCase member of the same name, so binding happens at run time. ScriptProvider must be set
 * before any call; a null provider, or one lacking the member, makes the call throw a
 * RuntimeBinderException.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FTM.Shared.JavaScriptObjects
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public partial class JavaScriptBrowserObject
	{
		/// <summary>
		/// The dynamic result is converted to bool at run time, so a provider returning another
		/// type fails here rather than at compile time.
		/// </summary>
		public bool currentStateIsInitialState()
		{
			return ((dynamic)ScriptProvider).CurrentStateIsInitialState();
		}

		public string fsGetHintsRequest()
		{
			return ((dynamic)ScriptProvider).FsGetHintsRequest();
		}

		public string fsGetHintsTitle()
		{
			return ((dynamic)ScriptProvider).FsGetHintsTitle();
		}

		public string fsGetInitialData()
		{
			return ((dynamic)ScriptProvider).FsGetInitialData();
		}

		public string fsGetPlaceSuggestions(string uncompletedString)
		{
			return ((dynamic)ScriptProvider).FsGetPlaceSuggestions(uncompletedString);
		}

		public string fsGetResultsRequest()
		{
			return ((dynamic)ScriptProvider).FsGetResultsRequest();
		}

		public string fsGetSearchNameHints()
		{
			return ((dynamic)ScriptProvider).FsGetSearchNameHints();
		}

		public string fsGetSearchType()
		{
			return ((dynamic)ScriptProvider).FsGetSearchType();
		}

		public string fsGetSessionStorageItem(string key)
		{
			return ((dynamic)ScriptProvider).FsGetSessionStorageItem(key);
		}

		public void fsGoToNewSearchById()
		{
			((dynamic)ScriptProvider).FsGoToNewSearchById();
		}

		public void fsGoToNewSearchByName()
		{
			((dynamic)ScriptProvider).FsGoToNewSearchByName();
		}

		public void fsSendIdForResultsDetail(string gid)
		{
			((dynamic)ScriptProvider).FsSendIdForResultsDetail(gid);
		}

		public void fsSendSearchData(string searchRequestData, string searchType)
		{
			((dynamic)ScriptProvider).FsSendSearchData(searchRequestData, searchType);
		}

		public void fsSetSessionStorageItem(string key, string value)
		{
			((dynamic)ScriptProvider).FsSetSessionStorageItem(key, value);
		}

		public Uri getCurrentPageExternalLocation()
		{
			return ((dynamic)ScriptProvider).GetCurrentPageExternalLocation();
		}
		public void navigateToInitialState()
		{
			 ((dynamic)ScriptProvider).NavigateToInitialState();
		}

		

		public void newSearch()
		{
			((dynamic)ScriptProvider).NewSearch();
		}

		public void fmpSendSearchRequest(string request)
		{
			((dynamic)ScriptProvider).FmpSendSearchRequest(request);
		}

		/// <summary>
		/// Typed dynamic, so any object with matching PascalCase members can be assigned; nothing
		/// checks its members until a forwarding method calls them.
		/// </summary>
		public dynamic ScriptProvider { get; set; }
	}
}
