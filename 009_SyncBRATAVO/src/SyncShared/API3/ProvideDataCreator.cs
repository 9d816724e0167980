using FTM.Sync.Data;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// Makes the data a tree reader or writer works on: a project with the file it is written to,
    /// a file to read, or a tree downloaded from the online tree.
    /// </summary>
    public static class ProvideDataCreator
    {
        /// <summary>
        /// A project to write to fileName (empty when the writer keeps the data in memory).
        /// </summary>
        public static IProvideData Create(Project project, string fileName)
        {
            return new ProvideData(project, fileName, null);
        }

        /// <summary>
        /// A project file to read.
        /// </summary>
        public static IProvideData Create(string fileName)
        {
            return new ProvideData(null, fileName, null);
        }

        /// <summary>
        /// A tree (or its changes) downloaded from the online tree.
        /// </summary>
        public static IProvideData Create(API3DownloadTreeResponse response)
        {
            return new ProvideData(null, string.Empty, response);
        }

        /// <summary>
        /// Another service's answer (a FamilySearch tree export) for the reader of its schema, with
        /// an empty project for the reader to fill.
        /// </summary>
        public static IProvideData Create<TResponse>(TResponse response) where TResponse : class
        {
            return new ResponseProvideData<TResponse>(new Project(), response);
        }

        private class ProvideData : IProvideData
        {
            public ProvideData(Project project, string fileName, BaseResponse response)
            {
                Project = project;
                FileName = fileName ?? string.Empty;
                Response = response;
            }

            public Project Project { get; private set; }

            public string FileName { get; private set; }

            public BaseResponse Response { get; private set; }
        }
    }
}
