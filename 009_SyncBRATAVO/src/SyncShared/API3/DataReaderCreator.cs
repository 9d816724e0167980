using FTM.Sync.Data;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// Reads a sync project from its data.
    /// </summary>
    public interface ITreesDataReader
    {
        Project ReadProject(IProvideData data);

        /// <summary>
        /// Throws InvalidDataException when the data holds no project.
        /// </summary>
        void Validate(IProvideData data);
    }

    /// <summary>
    /// Makes the project file reader.
    /// </summary>
    public static class DataReaderCreator
    {
        public static ITreesDataReader Create()
        {
            return new ProjectFileReader();
        }

        private class ProjectFileReader : ITreesDataReader
        {
            public Project ReadProject(IProvideData data)
            {
                return ProjectFile.Read(data.FileName);
            }

            public void Validate(IProvideData data)
            {
                ProjectFile.Read(data.FileName);
            }
        }
    }
}
