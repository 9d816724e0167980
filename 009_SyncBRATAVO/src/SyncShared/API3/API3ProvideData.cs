using FTM.Sync.Data;
using Sync.BRATAVO.Model;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// A project being uploaded with the online tree's answer to its creation (the writer takes
    /// the new tree's id from it).
    /// </summary>
    public class API3ProvideData : IProvideData
    {
        public API3ProvideData(Project project, BaseResponse response)
        {
            Project = project;
            Response = response;
        }

        public Project Project { get; private set; }

        public string FileName
        {
            get { return string.Empty; }
        }

        public BaseResponse Response { get; private set; }
    }
}
