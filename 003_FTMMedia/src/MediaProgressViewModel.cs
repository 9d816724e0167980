/*
 * Holds progress state for a media operation. Message and Progress are stored through the base
 * class's Get/Set, while Task, FileName and PregressLabel are plain properties.
 */
using FTM.Shared.ViewModels;
using System;
using System.Threading.Tasks;

namespace FTM.Media
{
    public class MediaProgressViewModel :ViewModelBase
    {
        public Task Task { get; set; }

        Action _update;
        public MediaProgressViewModel(Action updateItemSource)
        {
            _update = updateItemSource;
        }

        public string Message
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public int Progress
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        public string FileName { get; set; }
        public string PregressLabel { get; set; }

        internal void UpdateItemSource()
        {
            // Runs the callback passed to the constructor, and does nothing if that callback was
            // null.
            _update?.Invoke();
        }
    }
}
