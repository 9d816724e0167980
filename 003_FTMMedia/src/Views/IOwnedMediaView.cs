using System;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.Media.Views
{
    public interface IOwnedMediaView : IMediaListView
    {
        event EventHandler<EventArgs<string>> DisplayHelp;
        void RemovePersonMedia(IPerson person);
    }
}
