using FTM.Sync.Data;
using Sync.BRATAVO.Model;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// A written project file, as the writer's validation reads it back.
    /// </summary>
    public class API2ProvideData : IProvideData
    {
        public API2ProvideData(string fileName)
        {
            FileName = fileName;
        }

        public Project Project
        {
            get { return null; }
        }

        public string FileName { get; private set; }

        public BaseResponse Response
        {
            get { return null; }
        }
    }
}
