using FTM.Sync.Data;
using Sync.BRATAVO.Model;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// Another service's answer (a FamilySearch tree export) and the project its reader fills.
    /// </summary>
    public class ResponseProvideData<TResponse> : IProvideData where TResponse : class
    {
        public ResponseProvideData(Project project, TResponse source)
        {
            Project = project;
            Source = source;
        }

        public Project Project { get; private set; }

        public string FileName
        {
            get { return string.Empty; }
        }

        public BaseResponse Response
        {
            get { return null; }
        }

        public TResponse Source { get; private set; }
    }
}
