/*
 * Resolves or writes the local HTML pages that the search view loads. Most page paths point into a
 * Search folder under the application temp directory. There, a zip of support files embedded in
 * the assembly is unpacked whenever the mfcresources subfolder is missing, and the folder is then
 * reused until CleanSearchFolder deletes the whole Search tree in the background. Simple
 * web-search pages are instead built on each call from resource text fragments and saved under a
 * new GUID file name. MapLocationToProviderID works in the other direction, telling from a file
 * URL which page set it belongs to.
 */
using TaldaTor.Shared.LocationConfiguration;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace WebServiceProxies.SearchService
{
    public class SearchHTMLCreator
    {

        /// <summary>
        /// Created on the first read of Instance and reused after that. The constructor is
        /// protected, so outside code gets the object through Instance or a subclass.
        /// </summary>
        private static SearchHTMLCreator _this;
        public static SearchHTMLCreator Instance
        {
            get
            {
                if (_this == null)
                {
                    _this = new SearchHTMLCreator();
                }

                return _this;
            }
        }

        /// <summary>
        /// Taken only by CleanSearchFolder, around its delete.
        /// </summary>
        private object objLock = new object();

        protected SearchHTMLCreator()
        {
        }

        /// <summary>
        /// Creates &lt;temp&gt;\Search if it is absent and returns the path. It unpacks nothing, so
        /// the pages may not exist yet after this call alone.
        /// </summary>
        private string PrepareTempSearchPath()
        {
            string tmpSearchPath = Path.Combine(FTM.Shared.FileUtils.TempDirectory, "Search");

            if (!Directory.Exists(tmpSearchPath))
            {
                Directory.CreateDirectory(tmpSearchPath);
            }

            return tmpSearchPath;
        }

        /// <summary>
        /// Unpacking happens only when the mfcresources folder is missing, so a folder left by an
        /// earlier run is reused as it is. Deleting the Search tree through CleanSearchFolder is
        /// what forces a fresh unpack on the next call.
        /// </summary>
        private string UnpackSearchSupportResources()
        {
            string tmpSearchPath = PrepareTempSearchPath();
            string tmpSearchPathOtherItems = Path.Combine(tmpSearchPath, "mfcresources");

            if (!Directory.Exists(tmpSearchPathOtherItems))
            {
                Directory.CreateDirectory(tmpSearchPathOtherItems);
                // The resource name must match the manifest name of the embedded zip exactly.
                UnpackCSSTo(tmpSearchPathOtherItems, "WebServiceProxies.Resources.mfcresources.zip");
            }

            return tmpSearchPath;
        }

        /// <summary>
        /// Ensures the folder exists, but like PrepareTempSearchPath it unpacks nothing.
        /// </summary>
        public string TempHTMLPageFolderPath()
        {
            return PrepareTempSearchPath();
        }

        public string PathToFenberaPagesLocation()
        {
            // The trailing slash keeps the prefix test in MapLocationToProviderID from matching a
            // sibling folder whose name merely begins with "fenbera".
            return Path.Combine(TempHTMLPageFolderPath(), "mfcresources/fenbera/");
        }

        /// <summary>
        /// Uses the same trailing-slash form as the Fenbera path, for the same prefix test.
        /// </summary>
        public string PathToFamilySearchPagesLocation()
        {
            return Path.Combine(TempHTMLPageFolderPath(), "mfcresources/familysearch/");
        }

        /// <summary>
        /// Item1 is true only for a file URL under the Fenbera or FamilySearch page folders. Item2
        /// means something only then; otherwise it defaults to FenberaSearch. Example: a file URL
        /// for &lt;temp&gt;\Search\mfcresources\familysearch\x.html gives (true,
        /// FamilySearchSearch), and any http URL gives (false, FenberaSearch).
        /// </summary>
        public Tuple<bool, ClientSearchServiceAPI3.SearchProviderID> MapLocationToProviderID(Uri url)
        {
            bool isLocalPath = false;
            ClientSearchServiceAPI3.SearchProviderID retPath = ClientSearchServiceAPI3.SearchProviderID.FenberaSearch;
            // URLs that are not file URLs skip both tests and keep the defaults (false,
            // FenberaSearch).
            if (url.IsFile)
            {
                // Turning the folder path into a Uri and reading LocalPath puts both sides in the
                // same form, with matching separators, before the case-insensitive prefix test.
                Uri u = new Uri(PathToFenberaPagesLocation());
                if (url.LocalPath.StartsWith(u.LocalPath, StringComparison.OrdinalIgnoreCase))
                {
                    retPath = ClientSearchServiceAPI3.SearchProviderID.FenberaSearch;
                    isLocalPath = true;
                }
                else
                {
                    u = new System.Uri(SearchHTMLCreator.Instance.PathToFamilySearchPagesLocation());
                    if (url.LocalPath.StartsWith(u.LocalPath, StringComparison.OrdinalIgnoreCase))
                    {
                        retPath = ClientSearchServiceAPI3.SearchProviderID.FamilySearchSearch;
                        isLocalPath = true;
                    }
                }
            }

            return Tuple.Create(isLocalPath, retPath);
        }

        /// <summary>
        /// Unpacks the zip if needed, then returns a path under fenbera/assets. Whether a file
        /// exists there depends on the zip contents.
        /// </summary>
        public string GetFenberaPageImage(string assetName)
        {
            return Path.Combine(UnpackSearchSupportResources(), string.Format("mfcresources/fenbera/assets/{0}", assetName));
        }

        /// <summary>
        /// Nothing is written. The file name is looked up in FenberaSearchPageBaseNames for
        /// searchPageId and points at a file from the unpacked zip.
        /// </summary>
        public string MakeHTMLPageFenbera(ClientSearchServiceAPI3.FenberaSearchPageID searchPageId = ClientSearchServiceAPI3.FenberaSearchPageID.PageSearchForm)
        {
            return Path.Combine(UnpackSearchSupportResources(), string.Format("mfcresources/fenbera/{0}.html", ClientSearchServiceAPI3.FenberaSearchPageBaseNames[searchPageId]));
        }

        public string MakeHTMLPageFamilySearch(ClientSearchServiceAPI3.FamilySearchSearchPageID searchPageId = ClientSearchServiceAPI3.FamilySearchSearchPageID.PageSearchForm)
        {
            return Path.Combine(UnpackSearchSupportResources(), string.Format("mfcresources/familysearch/{0}.html", ClientSearchServiceAPI3.FamilySearchSearchPageBaseNames[searchPageId]));
        }

        /// <summary>
        /// Chooses the provider label for the simple web page from the application UI language
        /// code. Any code not listed keeps the default Google.com label.
        /// </summary>
        private string GetLocalizedGoogleHead()
        {
            int appLcid = FTM.Shared.Utils.GetApplicationUILanguageCode();

            string ret = "Google.com";

            switch (appLcid)
            {
                case 3081:
                    ret = "Google";
                    break;

                case 2057:
                    ret = "Google.co.uk";
                    break;

                case 4105:
                    ret = "Google.ca";
                    break;

                default:
                    break;
            }

            return ret;
        }

        private string GetLocalizedGoogleScript(string commonScript)
        {
            Uri url = new Uri(LocationProvider.Current.GoogleHostnameURL, LocationProvider.Current.GoogleSearchPath);
            return commonScript.Replace("GOOGLE_COMMON_ADDRESS", url.AbsoluteUri + "?");
        }
        
        private string GetLocalizedRootsWebScript(string commonScript)
        {
            Uri url = new Uri(LocationProvider.Current.GoogleHostnameURL, LocationProvider.Current.GoogleSearchPath);
            return commonScript.Replace("ROOTSWEB_COMMON_ADDRESS", url.AbsoluteUri + "?");
        }
		
        /// <summary>
        /// Makes the same language-code choice as GetLocalizedGoogleHead, with Yahoo labels.
        /// </summary>
        private string GetLocalizedYahooHead()
        {
            int appLcid = FTM.Shared.Utils.GetApplicationUILanguageCode();

            string ret = "Yahoo.com";

            switch (appLcid)
            {
                case 3081:
                    ret = "Yahoo!7";
                    break;

                case 2057:
                    ret = "Yahoo.co.uk";
                    break;

                case 4105:
                    ret = "Yahoo.ca";
                    break;

                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Unlike the Google variant, the Yahoo URL comes ready-made from YahooSearchURL, with no
        /// joining of a host and a path.
        /// </summary>
        private string GetLocalizedYahooScript(string commonScript)
        {
            Uri url = LocationProvider.Current.YahooSearchURL;
            return commonScript.Replace("YAHOO_COMMON_ADDRESS", url.AbsoluteUri + "?");
        }

        /// <summary>
        /// Points into the solrerio folder of the unpacked zip. MapLocationToProviderID has no
        /// branch for this folder, so file URLs inside it map to (false, FenberaSearch).
        /// </summary>
        public string MakeHTMLPageSolreRio(ClientSearchServiceAPI3.SolreRioSearchPageID searchPageId = ClientSearchServiceAPI3.SolreRioSearchPageID.PageSearchForm)
        {
            return Path.Combine(UnpackSearchSupportResources(), "mfcresources/solrerio/" + ClientSearchServiceAPI3.SolreRioPageBaseNames[searchPageId] + ".html");
        }

        /// <summary>
        /// Writes a new file on every call. The page is SearchBody0, then the provider script, then
        /// SearchBody1, the provider label and SearchBody2 in that order, saved as
        /// &lt;GUID&gt;.html in the Search folder. These files are never reused and stay until
        /// CleanSearchFolder runs.
        /// </summary>
        public string MakeHTMLPageSimpleWeb(ClientSearchServiceAPI3.SearchProviderID searchProviderID)
        {
            StringBuilder page = new StringBuilder();

            string scrpt = string.Empty;
            string hed = string.Empty;

            // Called for its unpack side effect as well as for the folder path, even though this
            // page is written fresh rather than taken from the zip.
            string tmpSearchPath = UnpackSearchSupportResources();


            // Provider IDs not listed here leave both the label and the script empty, and the page
            // is still written with only the body fragments.
            switch (searchProviderID)
            {
                case ClientSearchServiceAPI3.SearchProviderID.BingSearch:
                    hed = "Bing.com";
                    scrpt = Properties.Resources.BingScript;
                    break;

                case ClientSearchServiceAPI3.SearchProviderID.GoogleSearch:
                    hed = GetLocalizedGoogleHead();
                    scrpt = GetLocalizedGoogleScript(Properties.Resources.GoogleScript);
                    break;

                case ClientSearchServiceAPI3.SearchProviderID.RotsWebSearch:
                    hed = "Rootsweb.com";
                    scrpt = GetLocalizedRootsWebScript(Properties.Resources.RootsWebScript);
                    break;

                case ClientSearchServiceAPI3.SearchProviderID.YahooSearch:
                    hed = GetLocalizedYahooHead();
                    scrpt = GetLocalizedYahooScript(Properties.Resources.YahooScript);
                    break;
            }

            page.Append(Properties.Resources.SearchBody0);
            page.Append(scrpt);
            page.Append(" ");
            page.Append(scrpt);
            page.Append(" ");
            page.Append(Properties.Resources.SearchBody1);
            page.Append(" ");
            page.Append(hed);
            page.Append(" ");
            page.Append(Properties.Resources.SearchBody2);

            // A new GUID per page means no call ever overwrites a page written by an earlier call.
            string tmpPath = Path.Combine(tmpSearchPath, string.Format("{0}.html", Guid.NewGuid().ToString()));
            File.WriteAllText(tmpPath, page.ToString());

            return tmpPath;
        }

        /// <summary>
        /// Dashboard, map, Fenbera and FamilySearch return paths to files from unpacked zips. Every
        /// other ID, including Bing, Google, Rootsweb and Yahoo, falls through to a freshly written
        /// simple web page.
        /// </summary>
        public string MakeHTMLPage(ClientSearchServiceAPI3.SearchProviderID searchProviderID)
        {
            switch (searchProviderID)
            {
                case ClientSearchServiceAPI3.SearchProviderID.Dashboard:
                    return MakeHTMLDashboardPage();

                case ClientSearchServiceAPI3.SearchProviderID.MapInPlaceMode:
                    return MakeHTMLPlaceMapSearchPage();

                case ClientSearchServiceAPI3.SearchProviderID.FenberaSearch:
                    return MakeHTMLPageFenbera();

                case ClientSearchServiceAPI3.SearchProviderID.FamilySearchSearch:
                    return MakeHTMLPageFamilySearch();
            }

            return MakeHTMLPageSimpleWeb(searchProviderID);
        }

        /// <summary>
        /// The dashboard page comes from the Fenbera page set.
        /// </summary>
        private string MakeHTMLDashboardPage()
        {
            return Path.Combine(UnpackSearchSupportResources(), string.Format("mfcresources/fenbera/{0}.html", ClientSearchServiceAPI3.FenberaSearchPageBaseNames[ClientSearchServiceAPI3.FenberaSearchPageID.PageDashboard]));
        }

        private string MakeHTMLPlaceMapSearchPage()
        {
            // Uses its own PeopleMapMode temp folder outside Search, so CleanSearchFolder leaves
            // it alone.
            string tmpSearchPathOtherItems = Path.Combine(FTM.Shared.FileUtils.TempDirectory, "PeopleMapMode");
            if (!Directory.Exists(tmpSearchPathOtherItems))
            {
                Directory.CreateDirectory(tmpSearchPathOtherItems);
            }

            // Unlike the Search pages, this folder is re-extracted on every call, and the zip
            // overwrites the files already there.
            UnpackCSSTo(tmpSearchPathOtherItems, "WebServiceProxies.Resources.PeopleMapMode.zip");

            return Path.Combine(tmpSearchPathOtherItems, "LiveMapV2.html");
        }

        private void UnpackCSSTo(string tmpSearchPathOtherItems, string resource)
        {
            // CodePage is static, so this setting applies to every later zip operation in
            // the process, not just this one.
            ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage = 850;
            ICSharpCode.SharpZipLib.Zip.FastZip zip = new ICSharpCode.SharpZipLib.Zip.FastZip();


            Assembly assembly = Assembly.GetExecutingAssembly();
            // The stream from the embedded resource is disposed as soon as extraction ends.
            // Existing files in the target are always replaced.
            using (Stream strm = assembly.GetManifestResourceStream(resource))
            {
                zip.ExtractZip(strm,
                               tmpSearchPathOtherItems,
                                ICSharpCode.SharpZipLib.Zip.FastZip.Overwrite.Always,
                                null,
                                null,
                                null,
                                false,
                                true,
                                false);
            }
        }

        /// <summary>
        /// Returns at once while the delete runs as a separate task. Any exception from the delete
        /// is swallowed, so the folder may survive in part. The next unpack re-extracts only if
        /// mfcresources itself is gone.
        /// </summary>
        public void CleanSearchFolder()
        {
            Task.Factory.StartNew(() =>
            {
                // The path is built directly rather than through PrepareTempSearchPath, which
                // would create the very folder that is about to be deleted.
                string tmpSearchPath = Path.Combine(FTM.Shared.FileUtils.TempDirectory, "Search");
                lock (objLock)
                {
                    try
                    {
                        if (Directory.Exists(tmpSearchPath))
                        {
                            Directory.Delete(tmpSearchPath, true);
                        }
                    }
                    catch
                    {
                    }
                }
            });
        }

    }
}
