/*
 * Runs an editing session for one photo. Open loads a working bitmap and an original, both
 * converted to Bgra32, and opening marks whether a backup is created for this session. Effect
 * repair, crop masking and flaw-fix tools each change the working state, and effect and crop
 * changes push undo entries onto one shared UndoManager; its NewAction event refreshes Undo and
 * Revert and clears the reverted flag. Done (or Save) closes the session and asks the parent to
 * cancel, revert or apply a rendered image, depending on the undo stack and that flag. Done and
 * the Close command then clear crop state, the undo stack and both bitmaps, ready for the next
 * Open.
 */
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.Controls.ImageProcessing;
using FTM.Shared.ViewModels;
using TaldaTor.Shared.Interfaces;
using Shared.Media;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using RestorePhotoLibrary.ViewModel.FlawFixTools;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace RestorePhotoLibrary.ViewModel
{
	/// <summary>
	/// Tool panels; activeTab holds a single value, so at most one panel reads as expanded, and
	/// None means none is.
	/// </summary>
	public enum DarkRoomTool { None, Repair, Crop, FixFlaw };

	/// <summary>
	/// The instance passes itself to its UndoManager as the undo target and exposes ApplyCropMask
	/// and EffectProperties to it through explicit interface members.
	/// </summary>
	public class DarkRoomViewModel : ViewModelBase, IDarkRoom, IDisposable, IUndoTarget
	{
		private const int DefaultBrushSize = 30;
		/// <summary>
		/// Slider bounds published through MinScaleValue and MaxScaleValue; the ScaleFactor setter
		/// does not clamp to them.
		/// </summary>
		internal static readonly (double, double) kScaleSliderRange = (0.5, 3);
		public const double kDefaultScaleFactor = 1;

		public double MaxScaleValue => kScaleSliderRange.Item2;
		public double MinScaleValue => kScaleSliderRange.Item1;

		/// <summary>
		/// Created once in the constructor; its HasAny decides the Done outcome, whether Revert is
		/// enabled and whether OnClosing deletes a backup.
		/// </summary>
		public UndoManager UndoManager { get; private set; }


		public List<FlawFixToolBase> FlawFixTools { get => Get<List<FlawFixToolBase>>(); }
		/// <summary>
		/// Holds the tool that was active when the FixFlaw tab was left, so returning to that tab
		/// re-activates it; OnClosing clears it.
		/// </summary>
		private FlawFixToolBase LastUsedFlawFixTool { get; set; }


		#region Photo Effect
		public PhotoEffectViewModel EffectProperties { get; } = new PhotoEffectViewModel();
		#endregion

		#region Fields
		/// <summary>
		/// On-screen zoom pushed in from the UI; _scaleFactor below is the slider value, kept
		/// separately and rounded.
		/// </summary>
		private double _actualScaleFactor = kDefaultScaleFactor;
		private double _scaleFactor = kDefaultScaleFactor;

		/// <summary>
		/// Set by OnOpened when no backup existed on open; while the undo stack is empty it keeps
		/// Revert disabled and lets OnClosing delete the backup.
		/// </summary>
		bool backupCreated = false;
		/// <summary>
		/// True right after a revert; any new undo entry or an Undo clears it, and while it holds,
		/// Done asks the parent to revert instead of applying changes.
		/// </summary>
		bool reverted = false;
		IDarkRoomParent _parent = null;
		#endregion Fields

		#region Constructors
		/// <summary>
		/// Cropping and UndoManager are created before the event subscriptions, because the
		/// handlers use both.
		/// </summary>
		public DarkRoomViewModel(IDarkRoomParent callback)
		{
			_parent = callback;
			Cropping = new CropViewModel();
			UndoManager = new UndoManager(this);
			UndoManager.NewAction += UndoManager_NewAction;

			EffectProperties.ActionExecuted += _restorePhotoEffect_ActionExecuted;

			InitFlawFixTools();
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Same-value sets return early, so OnOpened and OnClosing run once per real transition.
		/// </summary>
		public bool IsOpened
		{
			get { return Get<bool>(); }
			private set
			{
				if (Get<bool>() == value)
					return;
				Set(value);

				if (value)
					OnOpened();
				else
					OnClosing();

				RevertToOriginalCommand.RaiseCanExecuteChanged();
			}
		}

		#region Active Tab Support for tools (ex.:Panels)
		private DarkRoomTool activeTab = DarkRoomTool.None;

		public bool IsRepairToolExpanded
		{
			get => activeTab == DarkRoomTool.Repair;
			set => ActivateTab(value ? DarkRoomTool.Repair : DarkRoomTool.None);
		}

		public bool IsCropToolExpanded
		{
			get => activeTab == DarkRoomTool.Crop;
			set => ActivateTab(value ? DarkRoomTool.Crop : DarkRoomTool.None);
		}

		public bool IsFixFlawExpanded
		{
			get => activeTab == DarkRoomTool.FixFlaw;
			set => ActivateTab(value ? DarkRoomTool.FixFlaw : DarkRoomTool.None);
		}

		/// <summary>
		/// Switching to any tab other than FixFlaw stores the active flaw tool in
		/// LastUsedFlawFixTool and deactivates it; switching to FixFlaw re-activates the stored
		/// one. For example, going from FixFlaw to Crop and back re-activates the same tool with
		/// the current brush size and bitmap.
		/// </summary>
		private void ActivateTab(DarkRoomTool tool)
		{
			if (this.activeTab == tool)
				return;

			this.activeTab = tool;

			RaisePropertyChanged(nameof(IsRepairToolExpanded));
			RaisePropertyChanged(nameof(IsCropToolExpanded));
			RaisePropertyChanged(nameof(IsFixFlawExpanded));

			if (tool == DarkRoomTool.FixFlaw)
			{
				// re-activate last fix flaw tool
				if (LastUsedFlawFixTool != null)
					ActivateFlawFixToolCommandExecute(LastUsedFlawFixTool);
			}
			else
			{
				// deactivate Fix Flaw tool
				if (ActiveFlawFixTool != null)
				{
					LastUsedFlawFixTool = ActiveFlawFixTool;
					ActiveFlawFixTool.Deactivate();
					ActiveFlawFixTool = null;
				}
			}


			// Entering the crop tab sets IsMasked and every other tab clears it.
			IsMasked = tool == DarkRoomTool.Crop;
			// Both getters depend on whether the crop tab is open, so they are re-raised after
			// every switch.
			RaisePropertyChanged(nameof(BitmapClipGeometry));
			RaisePropertyChanged(nameof(BitmapClipMargin));
		}
		#endregion Active Tab Support for tools (ex.:Panels)

		public bool IsMasked
		{
			get => Get<bool>();
			set
			{
				Set(value);
				RefreshCropButtons();
			}
		}

		/// <summary>
		/// False while no media is set; otherwise decided from the file name by ImageUtils.IsTap.
		/// </summary>
		public bool IsTapDocument => _media != null ? FTM.Shared.ImageUtils.IsTap(_media.Filename) : false;

		/// <summary>
		/// Gets the tap file.
		/// </summary>
		/// <returns>The tap file if the photo is part of an album walk, or <code>null</code> otherwise.</returns>
		public IAlbumWalkTapFile GetTapFile()
		{
			// Looks the media up in the parent's tap-file pool.
			return IsTapDocument ? _parent.AlbumWalkTapFilePool[_media] : null;
		}

		private void _restorePhotoEffect_ActionExecuted(object sender, IUndoAction<EffectUndoData> e)
		{
			// Pushing raises NewAction, which refreshes Undo and Revert.
			UndoManager.Push(e);
		}

		private void UndoManager_NewAction(object sender, EventArgs e)
		{
			// Clearing reverted here makes Done apply the newer edits instead of reverting.
			UndoCommand.RaiseCanExecuteChanged();
			reverted = false;
			RevertToOriginalCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// The active flaw tool is deactivated and then re-activated on the new bitmap so it works
		/// on the current pixels; when the value is null it stays deactivated and the effect input
		/// size is not updated.
		/// </summary>
		public WriteableBitmap Bitmap
		{
			get => Get<WriteableBitmap>();
			set
			{
				Set(value);
				RaisePropertyChanged(nameof(Bitmap));

				ActiveFlawFixTool?.Deactivate();

				if (value != null)
				{
					ActiveFlawFixTool?.Activate(Bitmap);
					EffectProperties.InputSize = new Size(value.PixelWidth, value.PixelHeight);
				}

				Cropping.TargetBitmap = value;
			}
		}

		public BitmapSource BitmapOriginal
		{
			get => Get<BitmapSource>();
			set => Set(value);
		}

		private IMedia _media;
		/// <summary>
		/// Ignored while a session is open. Effects and zoom reset before loading; tap documents
		/// load from the tap file's image path, others from the media file, and the original comes
		/// from GetBackupPath. IsOpened is set last, which runs OnOpened.
		/// </summary>
		public void Open(IMedia m)
		{
			if (IsOpened)
				return;

			this._media = m;
			this.EffectProperties.ResetDefault();
			this.ScaleFactor = kDefaultScaleFactor;

			if (IsTapDocument)
				Bitmap = LoadBitmapInternal(GetTapFile().ImageFilePath).ToWritable();
			else
				Bitmap = LoadBitmapInternal(_media.Filename).ToWritable();

			BitmapOriginal = LoadBitmapInternal(GetBackupPath(m));

			IsOpened = true;

			RevertToOriginalCommand.RaiseCanExecuteChanged();
		}

		void IDarkRoom.SwitchTo(DarkRoomTool tool)
		{
			ActivateTab(tool);
		}

		/// <summary>
		/// Non-tap media use the backuper's path when it is non-empty; tap media use the backup
		/// story image when HasBackup, else the tap image. An empty path or any exception falls
		/// back to the media file name.
		/// </summary>
		private string GetBackupPath(IMedia media)
		{
			try
			{
				if (!IsTapDocument)
				{
					var backupPath = media.Backuper.GetBackupPath();
					if (!string.IsNullOrEmpty(backupPath))
						return backupPath;
				}
				else
				{
					var tap = GetTapFile();
					return tap.HasBackup ? tap.BackupStoryImageFilePath : tap.ImageFilePath;
				}
			}
			catch { }

			return media.Filename;
		}

		internal BitmapSource LoadBitmapInternal(string path)
		{
			// Anything not already Bgra32 is wrapped in a FormatConvertedBitmap, so callers
			// receive Bgra32.
			var bitmap = FTM.Shared.Controls.ImageProcessing.ImageUtils.ImageFromFile(path);
			if (bitmap.Format != PixelFormats.Bgra32)
			{
				bitmap = new FormatConvertedBitmap(bitmap, PixelFormats.Bgra32, null, 0);
			}

			return bitmap;
		}

		public void Save()
		{
			// Goes through the same path as DoneCommand, including its cleanup.
			DoneExecute();
		}
		#endregion

		#region RepairCommand

		public RelayCommand<DarkEffect> RepairCommand
		{
			// Get returns a stored command; otherwise CreateCommand builds one.
			get { return Get<RelayCommand<DarkEffect>>() ?? CreateCommand<DarkEffect>(RepairExecute); }
		}

		private void RepairExecute(DarkEffect value)
		{
			EffectProperties.ApplyEffect(value);
		}

		#endregion RepairCommand

		#region RevertToOriginalCommand

		public RelayCommand RevertToOriginalCommand
		{
			get { return Get<RelayCommand>() ?? CreateCommand(RevertToOriginalExecute, RevertToOriginalCanExecute); }
		}

		/// <summary>
		/// Example: opening a photo with no backup sets backupCreated, so Revert stays disabled
		/// until the first undo entry and is disabled again after a revert. Non-tap media also need
		/// an existing backup, and any exception gives false.
		/// </summary>
		public bool RevertToOriginalCanExecute()
		{
			if (IsTapDocument)
				return !reverted && ((backupCreated && UndoManager.HasAny) || !backupCreated);

			try { return _media?.Backuper?.IsBackupExists() == true && !reverted && ((backupCreated && UndoManager.HasAny) || !backupCreated); }
			catch { } return false;
		}

		/// <summary>
		/// One group captures bitmap, crop and effect state before anything resets, so a single
		/// Undo restores all three. reverted is set only after the Push, because Push raises
		/// NewAction, which clears it. Exceptions are caught here and not reported.
		/// </summary>
		private void RevertToOriginalExecute()
		{
			try
			{
				var group = new UndoActionGroup();
				group.Combine(new UndoAction<BitmapUndoData>(data: new BitmapUndoData(Bitmap)));
				group.Combine(Cropping.GetUndoState());
				group.Combine(EffectProperties.GetUndoState());

				UndoManager.Push(group);

				Cropping.Reset();
				BitmapClipGeometry = null;

				// Reloads from the backup path when the parent reports an original for this media;
				// otherwise clones the BitmapOriginal loaded at Open.
				if (_parent.HasOriginalBitmap(_media))
					Bitmap = LoadBitmapInternal(GetBackupPath(_media)).ToWritable();
				else
					Bitmap = BitmapOriginal.Clone().ToWritable();
				EffectProperties.ResetDefault();
				reverted = true;

				RevertToOriginalCommand.RaiseCanExecuteChanged();
			}
			catch (Exception) { }
		}


		#endregion RevertToOriginalCommand

		#region Help Command
		public RelayCommand HelpCommand
		{
			// Help is handled entirely by the parent.
			get
			{
				return Get<RelayCommand>()
					?? CreateCommand(_parent.ShowHelp);
			}
		}


		#endregion

		#region UndoCommand

		public RelayCommand UndoCommand
		{
			get { return Get<RelayCommand>() ?? CreateCommand(UndoExecute, () => { return UndoManager.HasAny; }); }
		}

		/// <summary>
		/// Clearing reverted means Done after undoing a revert applies the current edits.
		/// </summary>
		private void UndoExecute()
		{
			UndoManager.Undo();
			reverted = false;
			RevertToOriginalCommand.RaiseCanExecuteChanged();
			UndoCommand.RaiseCanExecuteChanged();
		}

		#endregion UndoCommand

		#region DoneCommand

		public RelayCommand DoneCommand
		{
			get { return Get<RelayCommand>() ?? CreateCommand(DoneExecute); }
		}

		/// <summary>
		/// Example: open, apply one effect, press Done, and the stack has an entry while reverted
		/// is false, so the parent receives the rendered image and backup path.
		/// </summary>
		private void DoneExecute()
		{
			try
			{
				if (!IsOpened)
					return;

				// A crop selection still pending on the crop tab is applied as a mask before
				// closing and rendering. Its undo push makes HasAny true, so the changes are applied rather
				// than cancelled.
				if (Cropping.HasShapeTool && Cropping.CanSetMask && IsCropToolExpanded)
					MaskExecute();

				// Closing runs OnClosing, which may delete the backup created this session
				// when nothing is on the undo stack yet.
				IsOpened = false;


				// RenderImage still works here after closing, because Bitmap and the clip geometry
				// are only cleared further down.
				if (!UndoManager.HasAny)
					_parent.Cancel();
				else if (reverted)
					_parent.RevertToOriginal(_media);
				else
					_parent.ApplyChanges(_media, RenderImage(), GetBackupPath(_media));
			}
			catch (OutOfMemoryException ex)
			{
				MessageBox.Show(ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			// Cleanup runs even after an error message was shown, so the view model is ready for
			// the next Open.
			BitmapClipGeometry = null;
			Cropping.Reset();
			Cropping.TargetBitmap = null;
			UndoManager.ClearStack();
			UndoCommand.RaiseCanExecuteChanged();
			reverted = false;
			RevertToOriginalCommand.RaiseCanExecuteChanged();
			Bitmap = null;
			BitmapOriginal = null;
		}
		#endregion

		#region CropToolButtonCommand

		public RelayCommand<CropShape> CropToolButtonCommand
		{
			get { return Get<RelayCommand<CropShape>>() ?? CreateCommand<CropShape>(CropToolButtonExecute); }
		}

		private void CropToolButtonExecute(CropShape shape)
		{
			// Bitmaps under 10 pixels in either dimension ignore shape requests.
			if (Bitmap.PixelWidth < 10 || Bitmap.PixelHeight < 10)
				return;

			Cropping.SetSelection(shape);
			RefreshCropButtons();
		}

		#endregion CropToolButtonCommand

		#region MaskCommand

		public RelayCommand MaskCommand
		{
			get { return Get<RelayCommand>() ?? CreateCommand(MaskExecute, () => { return Cropping?.Selection != null; }); }
		}

		public RelayCommand UnMaskCommand
		{
			get { return Get<RelayCommand>() ?? CreateCommand(UnMaskExecute, () => { return Cropping.MaskGeometry != null; }); }
		}

		/// <summary>
		/// Crop state is pushed before SetMask so Undo returns to the selection as it was before
		/// masking; the push changes HasAny, hence the Revert refresh.
		/// </summary>
		private void MaskExecute()
		{
			this.UndoManager.Push(Cropping.GetUndoState());
			IsMasked = true;
			Cropping.SetMask();

			BitmapClipGeometry = Cropping.GetCropGeometry();

			RefreshCropButtons();

			RevertToOriginalCommand.RaiseCanExecuteChanged();
		}

		private Geometry _bitmapClipGeometry = null;
		/// <summary>
		/// Hidden while the crop tab is open so the whole image stays visible for editing the
		/// selection; a non-null value also recomputes BitmapClipPadding.
		/// </summary>
		public Geometry BitmapClipGeometry
		{
			get { return IsCropToolExpanded ? null : _bitmapClipGeometry; }
			private set
			{
				_bitmapClipGeometry = value;
				if (value != null)
					BitmapClipPadding = GetCropMargin();

				RaisePropertyChanged(nameof(BitmapClipGeometry));
				RaisePropertyChanged(nameof(BitmapClipPadding));
				RaisePropertyChanged(nameof(BitmapClipMargin));
			}
		}

		public Thickness BitmapClipPadding { get; private set; }

		/// <summary>
		/// Negative margins split each axis's cut evenly and scale it by the on-screen zoom.
		/// Example: 1000x800 bitmap, clip bounds 100..700 by 50..750, zoom 0.5: width cut
		/// (100+300)*0.5 = 200 gives -100 left and right; height cut (50+50)*0.5 = 50 gives -25 top
		/// and bottom.
		/// </summary>
		public Thickness BitmapClipMargin
		{
			get
			{
				if (IsCropToolExpanded || _bitmapClipGeometry == null)
					return new Thickness();

				// Math.Max makes a clip that extends past a bitmap edge contribute nothing on that
				// side.
				var width_cut = (Math.Max(0, _bitmapClipGeometry.Bounds.Left) + Math.Max(0, Bitmap.PixelWidth - _bitmapClipGeometry.Bounds.Right)) * ActualScaleFactor;
				var height_cut = (Math.Max(0, _bitmapClipGeometry.Bounds.Top) + Math.Max(0, Bitmap.PixelHeight - _bitmapClipGeometry.Bounds.Bottom)) * ActualScaleFactor;

				return new Thickness(-width_cut / 2, -height_cut / 2, -width_cut / 2, -height_cut / 2);
			}
		}

		/// <summary>
		/// Crop state is pushed first so Undo can bring the mask back.
		/// </summary>
		private void UnMaskExecute()
		{
			this.UndoManager.Push(Cropping.GetUndoState());
			IsMasked = false;
			Cropping.Reset();
			BitmapClipGeometry = null;
			RefreshCropButtons();
		}

		/// <summary>
		/// Unlike MaskExecute it pushes no undo entry and leaves IsMasked unchanged.
		/// </summary>
		void IUndoTarget.ApplyCropMask()
		{
			Cropping.SetMask();
			BitmapClipGeometry = Cropping.GetCropGeometry();
			RefreshCropButtons();
		}

		private void RefreshCropButtons()
		{
			// Both mask commands depend on cropping state, so both are re-queried together.
			MaskCommand?.RaiseCanExecuteChanged();
			UnMaskCommand?.RaiseCanExecuteChanged();
		}
		#endregion MaskCommand

		#region CloseCommand
		public RelayCommand CloseCommand
		{
			get { return Get<RelayCommand>() ?? CreateCommand(CloseExecute); }
		}

		/// <summary>
		/// Discards the session: the parent is told to cancel whatever the undo stack holds.
		/// IsOpened goes false before ClearStack, so OnClosing still sees real edits when deciding
		/// whether to delete the backup.
		/// </summary>
		private void CloseExecute()
		{
			if (!IsOpened)
				return;

			IsOpened = false;
			_parent.Cancel();
			BitmapClipGeometry = null;
			Cropping.Reset();
			Cropping.TargetBitmap = null;
			UndoManager.ClearStack();
			UndoCommand.RaiseCanExecuteChanged();
			reverted = false;
			RevertToOriginalCommand.RaiseCanExecuteChanged();
			Bitmap = null;
			BitmapOriginal = null;
		}
		#endregion CloseCommand

		#region Shared properties
		IPhotoEffectProperties IUndoTarget.EffectProperties => EffectProperties;

		/// <summary>
		/// Its TargetBitmap follows Bitmap, and its selection and mask feed BitmapClipGeometry.
		/// </summary>
		public CropViewModel Cropping { get => Get<CropViewModel>(); set => Set(value); }
		#endregion Shared properties

		#region FlawFixTool
		/// <summary>
		/// Gets or sets the active fix flaw tool.
		/// </summary>
		/// <value>
		/// The active fix flaw tool.
		/// </value>
		public FlawFixToolBase ActiveFlawFixTool
		{
			get { return Get<FlawFixToolBase>(); }
			private set
			{
				// A newly set tool receives the current on-screen zoom.
				Set(value);
				value?.SetScaleFactor(ActualScaleFactor);
			}
		}

		/// <summary>
		/// Gets the activate flaw fix tool command.
		/// </summary>
		/// <value>
		/// The activate flaw fix tool command.
		/// </value>
		public ICommand ActivateFlawFixToolCommand
		{
			get { return Get<RelayCommand<FlawFixToolBase>>() ?? CreateCommand<FlawFixToolBase>(ActivateFlawFixToolCommandExecute); }
		}

		/// <summary>
		/// Activates the flaw fix tool command.
		/// </summary>
		/// <param name="tool">The tool.</param>
		private void ActivateFlawFixToolCommandExecute(FlawFixToolBase tool)
		{
			// Re-selecting the current tool does nothing. Otherwise the previous tool is
			// deactivated before the new one gets the brush size and bitmap; passing null only
			// deactivates.
			if (this.ActiveFlawFixTool != tool)
			{
				this.ActiveFlawFixTool?.Deactivate();

				if (tool != null)
				{
					tool.SetBrushSize(FlawFixToolBrushSize);
					tool.Activate(Bitmap);
				}

				this.ActiveFlawFixTool = tool;
			}
		}

		/// <summary>
		/// Gets the maximum size of the flaw fix tool brush.
		/// </summary>
		/// <value>
		/// The maximum size of the flaw fix tool brush.
		/// </value>
		public int FlawFixToolMaxBrushSize => 80;

		/// <summary>
		/// Gets the minimum size of the flaw fix tool brush.
		/// </summary>
		/// <value>
		/// The minimum size of the flaw fix tool brush.
		/// </value>
		public int FlawFixToolMinBrushSize => 15;

		/// <summary>
		/// Gets or sets the size of the flaw fix tool brush.
		/// </summary>
		/// <value>
		/// The size of the flaw fix tool brush.
		/// </value>
		/// <exception cref="System.NotSupportedException"></exception>
		public int FlawFixToolBrushSize
		{
			// Returns 30 until a size is stored; values outside 15..80 throw NotSupportedException
			// before anything is stored.
			get { return Get<int?>() ?? DefaultBrushSize; }
			set
			{
				if (value < FlawFixToolMinBrushSize || value > FlawFixToolMaxBrushSize)
					throw new NotSupportedException();
				Set(value);

				if (this.ActiveFlawFixTool != null)
					this.ActiveFlawFixTool.SetBrushSize(value);
			}
		}

		/// <summary>
		/// Creates flaw fix tool sequence.
		/// </summary>
		private void InitFlawFixTools()
		{
			// Builds the tool list only when none is stored; OnClosing sets it to null, so each
			// later open gets new tool instances.
			if (FlawFixTools == null)
			{
				var tools = new List<FlawFixToolBase>
				{
					new DustAndScratchByInpaintTool(),
					new ShinyFaceTool(),
					new StampTool()
				};
				Set(tools);
			}
		}
		#endregion FlawFixTool

		#region ScaleFactor
		/// <summary>
		/// This actual scale factor will be set by a converter, whenever a UI scaling happens.
		/// </summary>
		/// <value>
		/// The get scale factor.
		/// </value>
		public double ActualScaleFactor
		{
			get { return this._actualScaleFactor; }
			set
			{
				// Forwarded to every tool so brush drawing matches the zoom; BitmapClipMargin is
				// re-raised because it scales with this value.
				this._actualScaleFactor = value;

				if (FlawFixTools != null)
				{
					foreach (var tool in FlawFixTools)
					{
						tool.SetScaleFactor(value);
					}
				}

				RaisePropertyChanged(nameof(ActualScaleFactor));
				RaisePropertyChanged(nameof(BitmapClipMargin));
			}
		}

		/// <summary>
		/// Gets or sets the scale factor, which will be handled by the Slider.
		/// </summary>
		/// <value>
		/// The set scale factor.
		/// </value>
		public double ScaleFactor
		{
			get { return this._scaleFactor; }
			set
			{
				// Rounded to one decimal, e.g. 1.26 becomes 1.3.
				_scaleFactor = Math.Round(value, 1);
				RaisePropertyChanged(nameof(ScaleFactor));
			}
		}
		#endregion ScaleFactor

		#region SplitView Support

		public bool SplitView
		{
			get { return Get<bool>(); }
			set
			{
				Set(value);

				// when returning to single mode set 100% zoom.
				if (!value)
					ScaleFactor = kDefaultScaleFactor;
			}
		}

		#endregion SplitView Support

		#region Helper Methods

		/// <summary>
		/// The background is opaque white unless the source file has an alpha channel, then
		/// transparent white. A rotated rectangle or ellipse clip takes the first path, otherwise
		/// the margin path; the output is 96 dpi Pbgra32.
		/// </summary>
		private BitmapSource RenderImage()
		{
			var hasAlphaClannel = FTM.Shared.Controls.ImageProcessing.ImageUtils.HasAlphaChanel(IsTapDocument == false ? _media.Filename : GetTapFile().ImageFilePath);

			var bitmap = Bitmap;
			var renderElement = new Rectangle { Fill = new ImageBrush { ImageSource = bitmap }, Effect = EffectProperties.PhotoEffect, Clip = _bitmapClipGeometry };

			var transparent = new SolidColorBrush(Color.FromArgb(hasAlphaClannel ? (byte)0 : (byte)255, 255, 255, 255));

			var angle = Cropping.GetCropShapeAngle();
			RotateTransform rotater = null;
			var clipBounds = default(Rect);
			if (angle != null)
			{
				// For an ellipse the bounds are built from center and radii, e.g. center (200,150)
				// with radii 100 and 50 gives (100,100)-(300,200) and a 200x100 output.
				if (_bitmapClipGeometry is RectangleGeometry rectangle)
				{
					rotater = rectangle.Transform as RotateTransform;
					clipBounds = rectangle.Rect;
				}
				else if (_bitmapClipGeometry is EllipseGeometry ellipse)
				{
					rotater = ellipse.Transform as RotateTransform;

					//construct virtual bound rect
					var center = ellipse.Center;
					var radiusX = ellipse.RadiusX;
					var radiusY = ellipse.RadiusY;
					var topLeftPoint = new Point(center.X - radiusX, center.Y - radiusY);
					var bottomRightPoint = new Point(center.X + radiusX, center.Y + radiusY);

					clipBounds = new Rect(topLeftPoint, bottomRightPoint);
				}
			}

			if (angle != null && rotater != null)
			{
				// The element is rotated back by the clip's angle around the same center, so the
				// unrotated clip bounds pick the crop straight out of it through an absolute
				// Viewbox.
				var rotate = -rotater.Angle;
				var unRotater = new RotateTransform(rotate, rotater.CenterX, rotater.CenterY);

				renderElement.RenderTransform = unRotater;

				// measure and arrange to have the element with normal
				// rendering size (unaffected by the transformation matrix)
				var imageSize = new Size(bitmap.PixelWidth, bitmap.PixelHeight);
				renderElement.Measure(imageSize);
				renderElement.Arrange(new Rect(imageSize));

				renderElement.UpdateLayout();

				var rectTransformedBounds = clipBounds;
				var rectTransformedTL = rectTransformedBounds.TopLeft;
				var rectTransformedBL = rectTransformedBounds.BottomLeft;
				var rectTransformedTR = rectTransformedBounds.TopRight;

				var rtBmp = new RenderTargetBitmap((int)Math.Ceiling(rectTransformedTR.X - rectTransformedTL.X), (int)Math.Ceiling(rectTransformedBL.Y - rectTransformedTL.Y), 96, 96, PixelFormats.Pbgra32);

				// create new DrawingVisual with a VisualBrush of the rendered element
				var dv = new DrawingVisual();
				using (var dc = dv.RenderOpen())
				{
					var transformedBrush = new VisualBrush(renderElement)
					{
						Viewbox = new Rect(rectTransformedTL.X, rectTransformedTL.Y, rectTransformedTR.X - rectTransformedTL.X, rectTransformedBL.Y - rectTransformedTL.Y),
						ViewboxUnits = BrushMappingMode.Absolute
					};

					// The background rectangle is drawn first so the brush paints over it.
					dc.DrawRectangle(transparent, null, new Rect(new Point(), new Size(rectTransformedTR.X - rectTransformedTL.X, rectTransformedBL.Y - rectTransformedTL.Y)));
					dc.DrawRectangle(transformedBrush, null, new Rect(new Point(), new Size(rectTransformedTR.X - rectTransformedTL.X, rectTransformedBL.Y - rectTransformedTL.Y)));
				}

				// render the DrawingVisual now to the bitmap
				rtBmp.Render(dv);

				return rtBmp;
			}

			// Negative margins shift the element so the clip's top-left lands at the origin of the
			// render target.
			renderElement.Margin = GetCropMargin();

			var bounds = _bitmapClipGeometry?.Bounds ?? new Rect(new Size(bitmap.PixelWidth, bitmap.PixelHeight));
			var bitmapEndX = Math.Min(Bitmap.PixelWidth, bounds.Right);
			var bitmapEndY = Math.Min(Bitmap.PixelHeight, bounds.Bottom);

			// Bounds are clamped to the bitmap. Example: 1000x800 bitmap, clip at (-20,50) sized
			// 500x900: X becomes 0, width min(1000,480)-0 = 480, Y stays 50, height
			// min(800,950)-50 = 750.
			bounds.X = Math.Max(0, bounds.X);
			bounds.Y = Math.Max(0, bounds.Y);
			bounds.Width = bitmapEndX - bounds.X;
			bounds.Height = bitmapEndY - bounds.Y;

			// The photo effect sits on the element and the blur effect on the surrounding border.
			var renderBorder = new System.Windows.Controls.Border { Background = transparent, Effect = EffectProperties.BlurEffect, Child = renderElement };

			// Measure and arrange the element (Though neccessary for showing things correctly!)
			renderBorder.Measure(bounds.Size);
			renderBorder.Arrange(new Rect(bounds.Size));

			var renderBitmap = new RenderTargetBitmap((int)bounds.Size.Width, (int)bounds.Size.Height, 96, 96, PixelFormats.Pbgra32);
			renderBitmap.Render(renderBorder);

			return renderBitmap;
		}

		/// <summary>
		/// Distances from the clip bounds to each bitmap edge, clamped at zero and negated.
		/// Example: 1000x800 bitmap, bounds (100,50)-(700,750) give (-100,-50,-300,-50).
		/// </summary>
		private Thickness GetCropMargin()
		{
			if (_bitmapClipGeometry == null)
				return new Thickness();

			var left = _bitmapClipGeometry.Bounds.Left;
			var top = _bitmapClipGeometry.Bounds.Top;
			var right = -(_bitmapClipGeometry.Bounds.Right) + Bitmap.PixelWidth;
			var bottom = -(_bitmapClipGeometry.Bounds.Bottom) + Bitmap.PixelHeight;

			left = Math.Max(0, left);
			top = Math.Max(0, top);
			right = Math.Max(0, right);
			bottom = Math.Max(0, bottom);

			return new Thickness(-left, -top, -right, -bottom);
		}
		#endregion

		#region IDarkRoom implementation
		void IDarkRoom.Close()
		{
			// IsOpened goes false while _media is still set, because OnClosing reads it; unlike
			// CloseExecute this does not notify the parent or clear the bitmaps and crop.
			IsOpened = false;
			_media = null;
			UndoManager.ClearStack();
			UndoCommand.RaiseCanExecuteChanged();
			reverted = false;
			RevertToOriginalCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// A tap document without a backup only gets the flag, with no backup made here; other
		/// media get a backup created when none exists. An existing backup leaves backupCreated
		/// false.
		/// </summary>
		private void OnOpened()
		{
			InitFlawFixTools();

			if (IsTapDocument)
			{
				if (!GetTapFile().HasBackup)
				{
					this.backupCreated = true;
					return;
				}
			}
			else
			{
				if (!_media.Backuper.IsBackupExists())
				{
					_media.Backuper.CreateBackup(false);
					this.backupCreated = true;
				}
			}
		}

		/// <summary>
		/// The brush size resets and the tool list is dropped, so the next session starts from
		/// defaults; a backup is deleted only for non-tap media that created it this session and
		/// have no undo entries.
		/// </summary>
		private void OnClosing()
		{
			ActiveFlawFixTool?.Deactivate();
			Set<List<FlawFixToolBase>>(null, "FlawFixTools");

			ActiveFlawFixTool = null;
			LastUsedFlawFixTool = null;
			FlawFixToolBrushSize = DefaultBrushSize;

			if (!IsTapDocument && backupCreated && !UndoManager.HasAny)
				_media.Backuper.DeleteBackup(false);
			this.backupCreated = false;
		}
		#endregion IDarkRoom implementation

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Only the UndoManager is released here.
			this.UndoManager.Dispose();
		}
	}
}
