using System;
using System.IO;
using System.Xml.Serialization;
using FTM.Sync.Data;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// Writes a sync project into its file.
    /// </summary>
    public interface ITreesDataWriter
    {
        void WriteData(IProvideData data);

        /// <summary>
        /// Reads a written file back; throws InvalidDataException when it holds no project.
        /// </summary>
        void Validate(IProvideData data);
    }

    /// <summary>
    /// Makes the project file writer for a schema type.
    /// </summary>
    public static class DataWriterCreator
    {
        /// <param name="addCleanup">Whether a file left half written by a failed write is deleted.</param>
        public static ITreesDataWriter Create(SchemaType type, bool addCleanup = true)
        {
            return new ProjectFileWriter(type, addCleanup);
        }

        private class ProjectFileWriter : ITreesDataWriter
        {
            private readonly SchemaType _type;
            private readonly bool _addCleanup;

            public ProjectFileWriter(SchemaType type, bool addCleanup)
            {
                _type = type;
                _addCleanup = addCleanup;
            }

            public void WriteData(IProvideData data)
            {
                if (data == null || data.Project == null)
                {
                    throw new ArgumentNullException("data", "There is no project to write.");
                }
                string directory = Path.GetDirectoryName(data.FileName);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                try
                {
                    using (var stream = File.Create(data.FileName))
                    {
                        ProjectFile.Serializer.Serialize(stream, data.Project);
                    }
                }
                catch (Exception)
                {
                    if (_addCleanup && File.Exists(data.FileName))
                    {
                        File.Delete(data.FileName);
                    }
                    SyncLog.AddLogEntry("Writing the " + _type + " project file failed: " + data.FileName);
                    throw;
                }
            }

            public void Validate(IProvideData data)
            {
                ProjectFile.Read(data.FileName);
            }
        }
    }

    /// <summary>
    /// The XML form of a sync project file.
    /// </summary>
    internal static class ProjectFile
    {
        internal static readonly XmlSerializer Serializer = CreateSerializer();

        private static XmlSerializer CreateSerializer()
        {
            // A media link's AllReferences only joins its person, fact and citation links, which
            // are written on their own.
            var overrides = new XmlAttributeOverrides();
            overrides.Add(typeof(ArtifactReference), "AllReferences", new XmlAttributes { XmlIgnore = true });
            return new XmlSerializer(typeof(Project), overrides);
        }

        internal static Project Read(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("The project file does not exist.", fileName);
            }
            try
            {
                using (var stream = File.OpenRead(fileName))
                {
                    return (Project)Serializer.Deserialize(stream);
                }
            }
            catch (InvalidOperationException ex)
            {
                throw new InvalidDataException("The file holds no sync project: " + fileName, ex);
            }
        }
    }
}
