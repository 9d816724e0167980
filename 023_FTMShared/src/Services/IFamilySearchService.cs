/*
 * Declares an account-bound tree service with login state and user details, person lookup, tree
 * export, match search and person creation. Every remote call is Task-based and takes a
 * cancellation token. Two checks test whether a person has enough data to search or to add.
 */
using Fenbera.PersonModel;
using FTM.Services.FamilySearch;
using TaldaTor.Shared.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Shared.Services
{
    public interface IFamilySearchService
    {
        /// <summary>
        /// The event arguments carry a LoginViewModel.
        /// </summary>
        event EventHandler<EventArgs<LoginViewModel>> NeedCredentials;

        /// <summary>
        /// The defaults are the simple view, four generations and no extended family.
        /// </summary>
        Task<GetPersonResponse> GetPersonAsync(string id, CancellationToken cancellationToken, PersonView view = PersonView.Simple, int generations = 4, bool extendedFamily = false);
        /// <summary>
        /// Progress reports pair an integer with a string while the export runs.
        /// </summary>
        Task<ExportPersonResponse> ExportTreeAsync(String id, CancellationToken cancellationToken, IProgress<Tuple<int, String>> progress, int generations = 4, bool extendedFamily = false);
        Task<FindPersonResponse> FindPersonMatchesAsync(FindPersonRequest request, CancellationToken cancellationToken);
        Task<CreatePersonResponse> CreatePersonAsync(CreatePersonRequest request, CancellationToken cancellationToken);
        Task<GetCurrentUserResponse> GetCurrentUserAsync(CancellationToken cancellationToken);

        Task<Boolean> LoginAsync(CancellationToken cancellationToken);
        Boolean Login();
        void Logout();
        /// <summary>
        /// Nullable, unlike the other status flags on this interface.
        /// </summary>
        Boolean? UserHasOrdinanceAccess { get; }
        Boolean IsLoggedIn { get; }
        Boolean AuthenticationFailed { get; }
        Boolean IsSufficientDataForSearch(Fenbera.PersonModel.Person person, Fenbera.PersonModel.Container container);
        Boolean IsSufficientDataForAdd(Fenbera.PersonModel.Person person);
        String UserName { get; }
    }
} // END Namespace FTM.Shared.Services
