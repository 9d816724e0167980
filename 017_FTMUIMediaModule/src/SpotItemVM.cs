/*
 * View model for one spot on an album-walk tap image: it holds the spot's display rectangle and
 * title, the person linked to it, and the lists of tap-file persons that can be assigned to it or
 * can replace that person. Every change to the link goes through the tap file's
 * SetStorySpotLinkedPerson. The view model then rebuilds its lists only when the tap file raises
 * SoundSpotChanged. These calls come from the assign and replace lists, the find-person dialogs
 * and the remove command. Clicking the spot hands this instance to the callback given by the
 * owner.
 */
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.Controls;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace FTM.UI.MediaModule
{
    public class SpotItemVM : ViewModelBase
    {
        private readonly WorkItem _workItem;
        private readonly Action<SpotItemVM> _clickAction;
        private readonly IAlbumWalkTapFile _tapFile;
        private readonly IAWTapSpot _spot;
        private readonly double _imgWidth;
        private readonly double _imgHeight;

        public string SpotId { get; }

        public Rect SpotRect
        {
            get => Get<Rect>();
            private set => Set(value);
        }

        public string Name
        {
            get => Get<string>();
            private set => Set(value);
        }

        public IReadOnlyList<SpotPersonItemVM> RelatedPersons
        {
            get => Get<IReadOnlyList<SpotPersonItemVM>>();
            private set
            {
                // Raises CanExecuteChanged on the command stored under RemoveCommand's name, if
                // there is one, so the remove button follows whether a person is linked.
                Set(value);
                Get<RelayCommand>(nameof(RemoveCommand))?.RaiseCanExecuteChanged();
            }
        }

        public IReadOnlyList<SpotPersonItemVM> AssignPersons
        {
            get => Get<IReadOnlyList<SpotPersonItemVM>>();
            private set => Set(value);
        }

        public IReadOnlyList<SpotPersonItemVM> ReplacePersons
        {
            get => Get<IReadOnlyList<SpotPersonItemVM>>();
            private set => Set(value);
        }

        public ICommand ClickCommand => CreateCommand(ClickExecute);
        public ICommand FindAssignPersonCommand => CreateCommand(FindAssignPersonExecute);
        public ICommand FindReplacePersonCommand => CreateCommand(FindReplacePersonExecute);

        /// <summary>
        /// Remove is enabled only while at least one related person exists; a null or empty list
        /// disables it.
        /// </summary>
        public ICommand RemoveCommand => CreateCommand(RemoveExecute, () => RelatedPersons?.Any() == true);

        public SpotItemVM(WorkItem workItem, IAlbumWalkTapFile tapFile, IAWTapSpot spot, double imgWidth, double imgHeight, Action<SpotItemVM> clickAction)
        {
            _workItem = workItem;
            _tapFile = tapFile;
            _spot = spot;

            _imgWidth = imgWidth;
            _imgHeight = imgHeight;
            _clickAction = clickAction;

            SpotId = _spot.Id;

            // A missing or non-positive radius marks a narration spot: it gets the narration label
            // and the unit rectangle (0,0,1,1) covering the whole image. UpdateSpotPersons never
            // overwrites these values.
            if ((spot.Radius ?? 0) <= 0)
            {
                Name = GlobalStrings.Narration ?? "";
                SpotRect = new Rect(0, 0, 1, 1);
            }

            if (_tapFile != null)
            {
                // The subscription lets link changes made through the tap file, including this
                // instance's own actions, flow back into the lists.
                _tapFile.SoundSpotChanged += TapFileOnSoundSpotChanged;
            }

            UpdateSpotPersons(_spot);
        }

        private void TapFileOnSoundSpotChanged(object sender, IAWTapSpot spot)
        {
            UpdateSpotPersons(spot);
        }

        private void UpdateSpotPersons(IAWTapSpot spot)
        {
            // Events for other spots skip the name, rectangle and related-person update, but the
            // assign and replace lists below are still rebuilt.
            if (spot.Id == _spot.Id)
            {
                if ((spot.Radius ?? 0) > 0)
                {
                    Name = spot.Title;
                    SpotRect = GetSpotRect(_spot, _imgWidth, _imgHeight);
                }

                // Only a referenced person with a linked FTMPerson counts as related; otherwise
                // the list is null and Remove is disabled.
                RelatedPersons = spot.ReferencedPerson?.FTMPerson != null ? new[] { new SpotPersonItemVM(spot.ReferencedPerson) } : null;
            }

            AssignPersons = _tapFile?.TapData?.Persons?.DistinctBy(b => b.Id)?.Where(b => b.FTMPerson != null)?.Select(b => new SpotPersonItemVM(b, AssignAction))?.ToList() ?? new List<SpotPersonItemVM>();
            // Unlike the assign list, this one leaves out the person the spot already references,
            // since replacing a person with themselves changes nothing.
            ReplacePersons = _tapFile?.TapData?.Persons?.DistinctBy(b => b.Id)?.Where(b => b.Id != _spot.ReferencedID && b.FTMPerson != null)?.Select(b => new SpotPersonItemVM(b, ReplaceAction))?.ToList() ?? new List<SpotPersonItemVM>();

            RaisePropertyChanged(nameof(RemoveCommand));
        }

        /// <summary>
        /// Turns the spot's centre offset into a rectangle in image-normalised units. Each axis is
        /// divided by its share of the longer side, then moved by 0.5. For an 800x400 image, xSize
        /// is 1 and ySize is 0.5. Centre "{0.1,-0.2}" with radius 0.05 gives cX 0.6 and cY 0.1, so
        /// the result is Rect(0.55, 0.05, 0.1, 0.1).
        /// </summary>
        private Rect GetSpotRect(IAWTapSpot spot, double imgWidth, double imgHeight)
        {
            var geometryString = spot.Center;
            var radius = spot.Radius ?? 0;
            var xSize = imgWidth / Math.Max(imgWidth, imgHeight);
            var ySize = imgHeight / Math.Max(imgWidth, imgHeight);

            // The braces are stripped, and each comma-separated part is parsed with the invariant
            // culture so that "." is always the decimal mark. A part that isn't a number makes
            // double.Parse throw. A null centre falls back to (-1,-1).
            var center = geometryString?.Trim('{').Trim('}').Split(',').Select(b => double.Parse(b, CultureInfo.InvariantCulture)).ToArray() ?? new double[] { -1, -1 };
            if (center.Length < 2)
                return new Rect();

            var cX = center[0] / xSize + 0.5;
            var cY = center[1] / ySize + 0.5;

            var left = cX - radius;
            var top = cY - radius;
            return new Rect(left, top, radius * 2, radius * 2);
        }

        private void ClickExecute()
        {
            _clickAction?.Invoke(this);
        }

        /// <summary>
        /// If the entry has no FTMPerson, it builds a Person from the entry's GUID and decoded
        /// name, with numeric ID 0, so the tap file still receives a person to link.
        /// </summary>
        private void AssignAction(SpotPersonItemVM spotPersonItem)
        {
            if (spotPersonItem.Person != null)
            {
                _tapFile.SetStorySpotLinkedPerson(_spot.Id, spotPersonItem.Person, true);
            }
            else
            {
                var person = new Person(new PersonData { PID = (PersonID)spotPersonItem.PersonGuid, Name = (IPersonName)PersonName.Decode(spotPersonItem.PersonName), ID = (PersonID)0 });
                _tapFile.SetStorySpotLinkedPerson(_spot.Id, person, true);
            }
        }

        private void ReplaceAction(SpotPersonItemVM spotPersonItem)
        {
            if (spotPersonItem.Person != null)
            {
                _tapFile.SetStorySpotLinkedPerson(_spot.Id, spotPersonItem.Person, true);
            }
            else
            {
                var person = new Person(new PersonData { PID = (PersonID)spotPersonItem.PersonGuid, Name = (PersonName)new PersonName(spotPersonItem.PersonName), ID = (PersonID)0 });
                _tapFile.SetStorySpotLinkedPerson(_spot.Id, person, true);
            }
        }

        private void FindAssignPersonExecute()
        {
            try
            {
                // If the service isn't the concrete WorkItemActivationService, there is no active
                // work item to host the dialog, so the command does nothing.
                if (!(_workItem.Services.Get<IWorkItemActivationService>(true) is WorkItemActivationService workItemActivationService))
                    return;

                using (var controlledWorkItem = workItemActivationService.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>())
                {
                    // Run shows the find-person dialog. The controller's Person is read only after
                    // the dialog returns, and a null result leaves the link untouched.
                    controlledWorkItem.Run();

                    if (controlledWorkItem.Controller.Person != null)
                    {
                        _tapFile.SetStorySpotLinkedPerson(_spot.Id, controlledWorkItem.Controller.Person, true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void FindReplacePersonExecute()
        {
            try
            {
                if (!(_workItem.Services.Get<IWorkItemActivationService>(true) is WorkItemActivationService workItemActivationService))
                    return;

                using (var controlledWorkItem = workItemActivationService.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>())
                {
                    // The current person is preloaded into the dialog. If they are still selected
                    // on return, they are linked again.
                    controlledWorkItem.Controller.Person = _spot?.ReferencedPerson?.FTMPerson;
                    controlledWorkItem.Run();

                    if (controlledWorkItem.Controller.Person != null)
                    {
                        _tapFile.SetStorySpotLinkedPerson(_spot.Id, controlledWorkItem.Controller.Person, true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void RemoveExecute()
        {
            // Passing null clears the spot's linked person. The refreshed state arrives through
            // SoundSpotChanged.
            _tapFile.SetStorySpotLinkedPerson(_spot.Id, null, true);
        }
    }
}
