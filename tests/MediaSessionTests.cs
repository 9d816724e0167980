using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FTM.Data;
using FTM.Shared;
using FTM.Media.Views;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The media workspace's pieces brought in this session (the viewer's presenter, 017's module),
    /// over a tree file with two image files the test makes.
    /// </summary>
    public class MediaSessionTests : MediaTreeTestBase
    {
        public MediaSessionTests() : base("MediaSessionTests") { }

        // What the other media views hear from the viewer.
        public class MediaViewsListener
        {
            public readonly List<Tuple<IMedia, bool>> Changed = new List<Tuple<IMedia, bool>>();
            public readonly List<IMedia> Missing = new List<IMedia>();

            [EventSubscription("MediaChanged")]
            public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
            {
                Changed.Add(Tuple.Create(args.Data.Item1.Media.Single(), args.Data.Item2));
            }

            [EventSubscription("MediaMissing")]
            public void OnMediaMissing(object sender, EventArgs<IMedia> args)
            {
                Missing.Add(args.Data);
            }
        }

        private class ViewerView : IMediaViewer
        {
            public void Focus() { }
            public void DisplayMediaObject(IMedia media) { }
            public void DisplayImageCaption(IMedia media) { }
            public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged settingsInfo) { }
            public void MediaSelected(IMedia media) { }
        }

        // P60 details / P64 darkroom and rotate: the viewer's presenter holds the picture shown
        // (at the fit-image zoom first) and tells the other media views of it: a changed file
        // content (rotated, darkroom applied) with the thumbnail to be made anew, a changed item
        // without, a file gone missing.
        [Fact]
        public void ViewerTellsTheMediaViewsWhatChangedInThePictureShown()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red), Image("bob.png", Color.Blue) });

            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var listener = root.Items.AddNew<MediaViewsListener>();
            var viewer = root.WorkItems.AddNew<WorkItem>();
            var presenter = viewer.Items.AddNew<MediaViewerPresenter>();
            presenter.View = new ViewerView();
            presenter.Media = media[1];

            Assert.Same(dm, presenter.DataService);
            Assert.Equal(GlobalStrings.ImageZoomFitImage, presenter.MediaSize);
            presenter.MediaObjectContentChanged();
            presenter.MediaObjectChanged();
            presenter.MediaObjectMissing();

            Assert.Equal(new[] { Tuple.Create(media[1], true), Tuple.Create(media[1], false) }, listener.Changed.ToArray());
            Assert.Equal(media[1], listener.Missing.Single());
        }
    }
}
