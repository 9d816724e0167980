/*
 * Drives the crop dialog for the person's profile picture. Run either opens the dialog on a media
 * just picked in an add or link workflow, or builds a model from the person's current cropped
 * media and shows it modally. Each model gets this controller through IMediaCropDialogController,
 * whose methods link the media and save the crop, open or recover the source file, or run the
 * find-media command and reopen the dialog on the choice. _sourceMedia and _cropMediaModel are
 * shared by all these paths and are replaced together when a new picture proves valid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using FTM.Data;
using FTM.Data.Commands.CommandCreators;
using CommandCreators = FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Person;
using FTM.Data.DB;
using static FTM.Shared.Utils;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.UI.MediaModule;
using FTM.Media.Views.CropMediaDialog.ViewModel;
using System.Windows.Threading;

namespace FTM.Media.Views.CropMediaDialog
{
    public class MediaCropDialogController : WorkItemController,IMediaCropDialogController
    {
        /// <summary>
        /// Created once by Run and reused, but the reload path in OpenDialog adds a new dialog on
        /// every call.
        /// </summary>
        private Views.CropMediaDialog.CropMediaDialog _cropMediaDialog;
        private Model.CropMediaDialogModel _cropMediaModel;
        /// <summary>
        /// The media being cropped; linking, saving, opening and recovery all act on it.
        /// </summary>
        private IMedia _sourceMedia;
        private IPerson _person;

        /// <summary>
        /// Set only from the first model Run builds, and never changed while it holds a value.
        /// </summary>
        public bool? HasProfilePricture { get; private set; }

        [EventPublication("MediaChanged", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;

        public override void Run()
        {
            // The person always comes from the root state, while the workflow key is looked up in
            // this work item first and then at the root.
            _person = WorkItem.RootWorkItem.State["SelectedPerson"] as IPerson;
            var workFlow = WorkItem.State["WorkFlow"] ?? WorkItem.RootWorkItem.State["WorkFlow"];
            var modeChange = workFlow?.ToString();
            // In these three workflows the picture was already chosen, so the dialog opens in a
            // new window on the first selected media; with no selection nothing is shown.
            if (modeChange == "AddNewPicture" || modeChange == "LinkToExistingPicture" || modeChange == "AddOrLinkToExistingPicture")
            {
                var selectedMedias = WorkItem.State["SelectedMedia"] as IList<IMedia>;
                if (selectedMedias != null && selectedMedias.Count > 0)
                {
                    OpenDialog(selectedMedias.First(),true);
                }
                return;
            }
            var croppedMedia = (_person as IPerson2)?.GetCroppedMedia();
            _sourceMedia = croppedMedia?.SourceMedia;
            _cropMediaModel = new Model.CropMediaDialogModel(this,croppedMedia);
            var viewModel = new ViewModel.CropMediaDialogViewModel(_cropMediaModel);
            // The view model is built before this check, so its constructor has already asked the
            // model to load; without a valid picture no dialog opens.
            if (!_cropMediaModel.HasValidPicture)
            {
                return;
            }
            if (_cropMediaDialog == null)
            {
                _cropMediaDialog = WorkItem.Items.AddNew<Views.CropMediaDialog.CropMediaDialog>();
            }
            if (!HasProfilePricture.HasValue)
            {
                HasProfilePricture = _cropMediaModel.IsExistProfilePicture;
            }

            _cropMediaDialog.SetViewModel(viewModel);
            _cropMediaDialog.ShowDialog();
        }

        public void LinkAndSetMediaPhoto(Rect cropRect, Rect imageRect)
        {
            // Without a source media or a person there is nothing to link or save.
            if (_sourceMedia == null || _person == null)
            {
                return;
            }
            var dataService = WorkItem.RootWorkItem.Services.Get<IDataService>();
            var activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            var dbPerson = (dataService as DataManager)?.NextDB.DbPersonManager.Get(_person.ID);

            if (dbPerson?.GetMediaLink(_sourceMedia.ID) == null)//link only if media not link with person
            {
                // The media and person go into the active work item's state as selection and
                // container before the link command runs; the command is disabled when the data is
                // read-only.
                activeWorkItem.State["SelectedMedia"] = new List<IMedia> { _sourceMedia };
                activeWorkItem.State["SelectedMediaContainer"] = _person;
                activeWorkItem.Commands["MediaLinkMedia"].Status = dataService.IsReadOnly ? CommandStatus.Disabled : CommandStatus.Enabled;
                activeWorkItem.Commands["MediaLinkMedia"].Execute();
            }

            // A null crop shape, meaning no crop or the whole image, is passed on to
            // UpdateCroppedMedia unchanged.
            var cropShape = CorrectSelectionRect(cropRect, imageRect, _sourceMedia.FileHash);
            var person2 = _person as IPerson2;
            person2?.UpdateCroppedMedia(_sourceMedia, cropShape);//update in RAM
            person2?.RefreshPersonPhoto(_cropMediaModel.ImageSource, false);//update RAM after save data

            // CommandSetPhoto is used when the person has no photo or a different media is the
            // photo, otherwise CommandEditPhoto; MediaChanged is raised inside the command's using
            // scope, before disposal.
            using (_person.Photo == null || _person.Photo.ID != _sourceMedia.ID
                ? CommandCreators.PersonCommandCreator.Create<CommandSetPhoto>(_person.ToString(), _person.ID)
                : CommandCreators.PersonCommandCreator.Create<CommandEditPhoto>(_person.ToString(), _person.ID))
            {
                MediaChanged.Raise(this, new FTM.Shared.EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(_sourceMedia)), true)));
            }
        }

        public void OpenSourceMedia()
        {
            var activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            // The selection is set and the open command executed inside a VolatileState scope over
            // this work item's state.
            using (new VolatileState(WorkItem.State))
            {
                activeWorkItem.State["SelectedMedia"] = new List<IMedia> { _sourceMedia }; ;
                activeWorkItem.Commands["MediaOpenMedia"].Status = CommandStatus.Enabled;
                activeWorkItem.Commands["MediaOpenMedia"].Execute();
            }
        }
        public IMedia TryRecoveryMedia()
        {
            bool isExternalAdded = false;
            using (new VolatileState(WorkItem.RootWorkItem.State))
            {
                // The images-only flag is set on the root state just around the FindMedia call,
                // inside the VolatileState scope.
                WorkItem.RootWorkItem.State["MediaImagesOnly"] = true;
                isExternalAdded = FindMediaHelper.FindMedia(WorkItem.RootWorkItem, _sourceMedia);
            }
            // When FindMedia reports success, the same _sourceMedia object is announced through
            // MediaChanged and returned; otherwise the result is null.
            if (isExternalAdded)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Edit");

                var eventArgs = new MediaEventArgs(MediaEventArgs.MediaToList(_sourceMedia));
                MediaChanged?.Invoke(this, new FTM.Shared.EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(eventArgs, true)));
                return _sourceMedia;
            }
            return null;
        }

        /// <summary>
        /// Runs the find-media command limited to photos for this person, then opens the crop
        /// dialog on the first pick; reloadEditWindow picks a new window over swapping the current
        /// one's view model.
        /// </summary>
        public void OpenDialogLinkAddPicture(bool reloadEditWindow)
        {
            var activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(activeWorkItem.State))
            {
                // Cleared first, so a non-empty SelectedMedia after the command means something
                // was picked in this run.
                activeWorkItem.State["SelectedMedia"] = null;
                activeWorkItem.State["SelectedPerson"] = _person;
                activeWorkItem.State["MediaSupressWarnings"] = true;
                activeWorkItem.State["FindMediaDialogAddMediaEnabled"] = true;
                activeWorkItem.State["MediaImagesOnly"] = true;
                activeWorkItem.State["FindMediaDialogHideTapFiles"] = true;//hide Tap and Face items from media dialog
                activeWorkItem.State["SelectedCategories"] = MediaListFilterType.PhotoOnly;

                activeWorkItem.RootWorkItem.State["MediaViewByObject"] = null;

                activeWorkItem.Commands["MediaNewMedia"].Status = CommandStatus.Enabled;
                activeWorkItem.Commands["MediaFindMedia"].Status = CommandStatus.Enabled;
                activeWorkItem.Commands["MediaFindMedia"].Execute();

                var selectedMedias = activeWorkItem.State["SelectedMedia"] as IList<IMedia>;
                if (selectedMedias != null && selectedMedias.Count > 0)
                {
                    OpenDialog(selectedMedias.FirstOrDefault(), reloadEditWindow);
                }
            }
        }

        private void OpenDialog(IMedia media,bool reloadWindow)
        {
            // With reload, each call adds and shows a new modal dialog; an unusable pick reopens
            // the picker, so this repeats until a valid picture is chosen or nothing is picked.
            if (reloadWindow)
            {
                Dispatcher.CurrentDispatcher.Invoke(
                    () =>
                    {
                        var newViewModel = GetViewModelByNewMedia(media);
                        if (newViewModel == null)
                        {
                            OpenDialogLinkAddPicture(true);
                            return;
                        }
                        _cropMediaDialog = WorkItem.Items.AddNew<Views.CropMediaDialog.CropMediaDialog>();
                        _cropMediaDialog.SetViewModel(newViewModel);
                        _cropMediaDialog.ShowDialog();
                        
                    }
                );
            }
            else
            {
                // Otherwise the open dialog stays and only its view model is swapped; an unusable
                // pick falls back to a view model on the current model, and with no current model
                // the picker is reopened with reload.
                var viewModel = GetViewModelByNewMedia(media);
                if (viewModel == null)
                {
                    if (_cropMediaModel == null)
                    {
                        OpenDialogLinkAddPicture(true);
                    }
                    else
                    {
                        viewModel = new ViewModel.CropMediaDialogViewModel(_cropMediaModel);
                    }                    
                }
                _cropMediaDialog.SetViewModel(viewModel);
            }
        }

        /// <summary>
        /// Returns null for a null media or one without a valid picture, leaving _sourceMedia and
        /// _cropMediaModel as they were.
        /// </summary>
        private CropMediaDialogViewModel GetViewModelByNewMedia(IMedia media)
        {
            if (media == null)
            {
                return null;
            }
            
            (media as IMediaServiceContainer)?.GetHashService()?.EnableCalculation();
            // The model reads the source media while it is made (to recover a missing file), so it
            // is set first and put back when the pick has no valid picture.
            var previousMedia = _sourceMedia;
            _sourceMedia = media;
            var cropMediaModel = new Model.CropMediaDialogModel(this,_sourceMedia);
            if(!cropMediaModel.HasValidPicture)
            {
                _sourceMedia = previousMedia;
                return null;
            }   
            var viewModel = new CropMediaDialogViewModel(cropMediaModel);
            // The old model is disposed only after the new one proves valid, so a failed pick
            // leaves the current one in use.
            _cropMediaModel?.Dispose();
            _cropMediaModel = cropMediaModel;

            return viewModel;
        }

        /// <summary>
        /// Turns the selection into a crop shape in image pixels, or null when there is nothing to
        /// crop; imageRect is expected at origin 0,0.
        /// </summary>
        private ICropShape CorrectSelectionRect(Rect cropRect, Rect imageRect, string fileHash)
        {
            // An empty selection means no crop.
            if (cropRect.IsEmpty)
            {
                return null;
            }
            var selectionRect =
                    new Rect(Math.Round(cropRect.X),
                             Math.Round(cropRect.Y),
                             Math.Round(cropRect.Width),
                             Math.Round(cropRect.Height));

            // A selection covering exactly the whole image needs no crop either.
            if (imageRect.Equals(selectionRect))
            {
                return null;
            }

            // A selection lying inside the image is kept as rounded.
            if (imageRect.Contains(selectionRect))
            {
                return new CropRect(selectionRect, new Size(imageRect.Width, imageRect.Height), fileHash, null);
            }

            // Otherwise the unrounded selection is clamped: origin to at least 0, size to at most
            // the image, then shifted back to end inside it. Example: image 100x80 and crop
            // (-5.4,10,50,90) give X 0, Y 10, W 50, H 80; 10+80 > 80 moves Y to 0, so 0,0,50,80.
            double calculatedX = Math.Max(cropRect.X, 0);
            double calculatedY = Math.Max(cropRect.Y, 0);

            double calculatedWidth = Math.Min(cropRect.Width, imageRect.Width);
            double calculatedHeight = Math.Min(cropRect.Height, imageRect.Height);

            if (calculatedX + calculatedWidth > imageRect.Width)
            {
                calculatedX = Math.Max(imageRect.Width - calculatedWidth, 0);
            }

            if (calculatedY + calculatedHeight > imageRect.Height)
            {
                calculatedY = Math.Max(imageRect.Height - calculatedHeight, 0);
            }

            calculatedX = Math.Round(calculatedX);
            calculatedY = Math.Round(calculatedY);
            calculatedWidth = Math.Round(calculatedWidth);
            calculatedHeight = Math.Round(calculatedHeight);

            if (calculatedX < 0 || calculatedY < 0 || calculatedWidth < 0 || calculatedHeight < 0)
            {
                return null;
            }
            var wpfRect = new Rect(calculatedX, calculatedY, calculatedWidth, calculatedHeight);

            // Clamping can turn an oversized selection into the full image: crop (-3,-3,120,90) on
            // a 100x80 image becomes 0,0,100,80, again meaning no crop.
            if (imageRect.Equals(wpfRect))
            {
                return null;
            }

            return new CropRect(wpfRect, new Size(imageRect.Width, imageRect.Height),fileHash, null);
        }
    }
}
