using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using FTM.Media.Views.Slideshow;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	/// <summary>
	/// Makes a slide-show movie of the selected pictures: asks where to save it, then writes each
	/// picture, fitted into the movie's frame, for the slide delay (ImageWriter). A failure shows
	/// the slide-show error message.
	/// </summary>
	public class SlideShowController : WorkItemController
	{
		public override void Run()
		{
			IList<IMedia> selectedMedia = WorkItem.Parent?.State["SelectedMedia"] as IList<IMedia>
				?? WorkItem.RootWorkItem.State["SelectedMedia"] as IList<IMedia>;

			using (MovieOptions options = new MovieOptions())
			{
				options.Files = new List<IMedia>();
				if (selectedMedia != null)
					foreach (IMedia media in selectedMedia)
						if (media != null && ImageUtils.IsImage(media.Filename) && File.Exists(media.Filename))
							options.Files.Add(media);

				try
				{
					if (options.Files.Count == 0)
						throw new SlideShowError(ErrorType.NoValidImages);

					using (SaveFileDialog dialog = new SaveFileDialog())
					{
						dialog.Filter = "AVI (*.avi)|*.avi";
						dialog.DefaultExt = "avi";
						if (dialog.ShowDialog() != DialogResult.OK)
							return;
						options.Output = dialog.FileName;
					}

					// The frames go to the intermediate video (deleted with the options), then to
					// the file chosen.
					options.Video = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".avi");
					WriteMovie(options);
					File.Copy(options.Video, options.Output, true);
				}
				catch (SlideShowError error)
				{
					error.ShowMessageForError();
				}
				catch (Exception exception)
				{
					new SlideShowError(ErrorType.MissingCodecs, exception).ShowMessageForError();
				}
			}
		}

		private static void WriteMovie(MovieOptions options)
		{
			Size size = options.GetMovieSize();
			using (ImageWriter writer = new ImageWriter(options))
			{
				foreach (IMedia media in options.Files)
				{
					using (Image image = Image.FromFile(media.Filename))
					using (Bitmap frame = new Bitmap(size.Width, size.Height))
					{
						using (Graphics graphics = Graphics.FromImage(frame))
						{
							graphics.Clear(options.Color);
							graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
							double scale = Math.Min((double)size.Width / image.Width, (double)size.Height / image.Height);
							int width = (int)(image.Width * scale), height = (int)(image.Height * scale);
							graphics.DrawImage(image, (size.Width - width) / 2, (size.Height - height) / 2, width, height);
						}
						for (int f = 0; f < Math.Max(1, options.Frames); f++)
							writer.AddFrame(frame);
					}
				}
			}
		}
	}
}
