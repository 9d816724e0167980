using System.Collections.Generic;

namespace FTM.Data.NextDB.Converters
{
    /// <summary>
    /// Runs single-step converters one after another, in the order they were added.
    /// </summary>
    public class CompoundFileConverter : FileConverter
    {
        private readonly List<FileConverter> _converters = new List<FileConverter>();

        public void AddConverter(FileConverter converter)
        {
            _converters.Add(converter);
        }

        public override FileDescriptor Source => _converters.Count > 0 ? _converters[0].Source : null;

        public override FileDescriptor Target => _converters.Count > 0 ? _converters[_converters.Count - 1].Target : null;

        public override string ConverterPassword => _converters.Count > 0 ? _converters[0].ConverterPassword : null;

        public override void Convert(string filename)
        {
            for (int i = 0; i < _converters.Count; i++)
            {
                FileConverter converter = _converters[i];
                converter.SyncFilename = SyncFilename;
                converter.IsPartOfCompound = _converters.Count > 1;
                converter.IsLastConverter = i == _converters.Count - 1;
                converter.Convert(filename);
            }
        }

        protected internal override bool CheckIntegrity(string filename)
        {
            return _converters.Count == 0 || _converters[0].CheckIntegrity(filename);
        }

        protected internal override bool FixFile(string filename)
        {
            return _converters.Count == 0 || _converters[0].FixFile(filename);
        }
    }
}
