using System;
using System.Linq;
using System.Drawing;
using FTM.Charting.Shared;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Drawing;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Controls.ImageProcessing;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// Very much like its superclass, a PersonImageGadget
	/// will draw as big an image as it can while maintaining
	/// the person's aspect ratio
	/// </summary>
	public class PersonImageGadget : BackgroundPersonImageGadget
	{
		public PersonImageGadget( System.Drawing.Image masterImage, LayoutPosition layoutPosition, BaseChartOptions chartOptions, Sex sex ) : base( masterImage, layoutPosition, chartOptions, sex )
		{
		}

		/// <summary>
		/// Returns a gadget for the person's photo. A silhouette chosen by defaultSex is used
		/// instead when the person is null, has no photo, the photo loads as null, or loading
		/// throws. Sex values other than MALE and FEMALE get the unknown silhouette.
		/// </summary>
		public static PersonImageGadget ImageGadgetFactory( IPerson person, Sex defaultSex, BaseChartOptions chartOptions )
		{
			System.Drawing.Image tempImage = null;
			bool useThumbnail = chartOptions.UseThumbnailImage;

			try
			{
				if ( person != null && person.Photo != null )
				{
					tempImage = ImageUtils.GetImage( person.Photo, useThumbnail );
				}

				if ( tempImage == null )
				{
					switch ( defaultSex )
					{
						case Sex.Male:
							tempImage = MaleSilhouette( chartOptions.SilhouetteIndex );
							break;
						case Sex.Female:
							tempImage = FemaleSilhouette( chartOptions.SilhouetteIndex );
							break;
						case Sex.Unknown:
							tempImage = UnknownSilhouette( chartOptions.SilhouetteIndex );
							break;
						default:
							tempImage = UnknownSilhouette( chartOptions.SilhouetteIndex );
							break;
					}
				}
			}
			catch ( Exception )
			{
				// Silhouette is just for drawing.  Use the appropriate
				// one on any exception
				switch ( defaultSex )
				{
					case Sex.Male:
						tempImage = MaleSilhouette( chartOptions.SilhouetteIndex );
						break;
					case Sex.Female:
						tempImage = FemaleSilhouette( chartOptions.SilhouetteIndex );
						break;
					case Sex.Unknown:
						tempImage = UnknownSilhouette( chartOptions.SilhouetteIndex );
						break;
					default:
						tempImage = UnknownSilhouette( chartOptions.SilhouetteIndex );
						break;
				}
			}

			// The layout is always CENTER, and defaultSex is passed on even when a real photo was
			// found.
			return new PersonImageGadget( tempImage, FTM.Charting.Shared.Models.LayoutPosition.CENTER, chartOptions, defaultSex );
		}

		/// <summary>
		/// This should do the same thing that the superclass DrawTop does, but
		/// with the difference that the background person's top is the draw target.
		/// This basically draws to header logicalBounds and ignores the subclass content
		/// rect.
		/// </summary>
		/// <param name="eventArgs"></param>
		/// <param name="logicalBounds"></param>
		/// <param name="destRect"></param>
		protected override void DrawCenter( DrawableEventArgs eventArgs, RectangleF logicalBounds, RectangleF destRect )
		{
			try
			{
				// Person gadget calcs the photo size based on the destRect. This is a centered
				// photo (not an image that is to the left or right edge since most people photos are
				// laid out with the face framed in the upper half of the image and we do a better job
				// or trying to frame the aspect ratio of the live area of that upper portion. The problem
				// is that we don't know how much of the upper portion is background, so just squeeze it 
				// all in there.
				// Then we want to vertically center it in the logical bounds.
				RectangleF DestRect = logicalBounds;
				// Example: logicalBounds 2 x 1 and an image 400 x 300. Start with a 1 x 1 square
				// on the shorter side, then shrink the height by 300/400 to get 1 x 0.75. Grow
				// until one side fills: the ratios are 2 and 1.333, and the smaller wins, giving
				// 1.333 x 1. The offsets are (2 - 1.333) / 2 = 0.333 in X and 0 in Y.
				RectangleF AdjustedPhotoRect = new RectangleF( 0, 0, 1, 1 );
				AdjustedPhotoRect.Width = Math.Min( DestRect.Width, DestRect.Height );
				AdjustedPhotoRect.Height = AdjustedPhotoRect.Width;
				if ( image.Width < image.Height )
				{
					float AspectRatio = ( float )( image.Width ) / ( float )( image.Height );
					AdjustedPhotoRect.Width *= AspectRatio;
				}
				else
				{
					float AspectRatio = ( ( float )image.Height ) / ( ( float )image.Width );
					AdjustedPhotoRect.Height *= AspectRatio;
				}
				float widthRatio = 1.0f;
				float heightRatio = 1.0f;
				if ( AdjustedPhotoRect.Width < DestRect.Width )
				{
					heightRatio = DestRect.Width / AdjustedPhotoRect.Width;
				}
				if ( AdjustedPhotoRect.Height < DestRect.Height )
				{
					widthRatio = DestRect.Height / AdjustedPhotoRect.Height;
				}
				// Only a side that falls short moves its ratio off 1.0. Taking the minimum keeps
				// the other side inside the bounds, so a photo that already fills one side is
				// never scaled.
				float scale = Math.Min( widthRatio, heightRatio );
				AdjustedPhotoRect.Width *= scale;
				AdjustedPhotoRect.Height *= scale;
				AdjustedPhotoRect.X += ( DestRect.Width - AdjustedPhotoRect.Width ) / 2; // Center it in the rect
				AdjustedPhotoRect.Y += ( DestRect.Height - AdjustedPhotoRect.Height ) / 2;
				SizeF PointSize = eventArgs.Graphics.PointSize;
				// Shrinks by one PointSize.Width on every side, using the width for both axes, so
				// the photo sits a point inside the computed box.
				AdjustedPhotoRect.Inflate(-PointSize.Width, -PointSize.Width);

				DrawImage( eventArgs.Graphics, image, AdjustedPhotoRect, GetDrawingTransparency( ) );
			}
			catch
			{
			}
		}

		/// <summary>
		/// Not only should this draw in the header, but since this gadget is off
		/// to the side it should be as big as it can	
		/// </summary>
		/// <param name="eventArgs"></param>
		/// <param name="logicalBounds"></param>
		/// <param name="destRect"></param>
		protected override void DrawTop( DrawableEventArgs eventArgs, RectangleF logicalBounds, RectangleF destRect )
		{
			try
			{
				RectangleF DestRect = logicalBounds;
				RectangleF AdjustedPhotoRect = new RectangleF( 0, 0, 1, 1 );
				AdjustedPhotoRect.Width = Math.Min( DestRect.Width, DestRect.Height );
				AdjustedPhotoRect.Height = AdjustedPhotoRect.Width;
				if ( image.Width < image.Height )
				{
					float AspectRatio = ( float )( image.Width ) / ( float )( image.Height );
					AdjustedPhotoRect.Width *= AspectRatio;
				}
				else
				{
					float AspectRatio = ( ( float )image.Height ) / ( ( float )image.Width );
					AdjustedPhotoRect.Height *= AspectRatio;
				}
				float widthRatio = 1.0f;
				float heightRatio = 1.0f;
				if ( AdjustedPhotoRect.Width < DestRect.Width )
				{
					heightRatio = DestRect.Width / AdjustedPhotoRect.Width;
				}
				if ( AdjustedPhotoRect.Height < DestRect.Height )
				{
					widthRatio = DestRect.Height / AdjustedPhotoRect.Height;
				}
				float scale = Math.Min( widthRatio, heightRatio );
				AdjustedPhotoRect.Width *= scale;
				AdjustedPhotoRect.Height *= scale;
				// Only X is centered here. Unlike DrawCenter there is no Y offset, so the photo
				// stays against the top edge of the box.
				AdjustedPhotoRect.X += ( DestRect.Width - AdjustedPhotoRect.Width ) / 2; // Center it in the rect
				SizeF PointSize = eventArgs.Graphics.PointSize;
                AdjustedPhotoRect.Inflate(-PointSize.Width, -PointSize.Width);

				DrawImage( eventArgs.Graphics, image, AdjustedPhotoRect, GetDrawingTransparency( ) );
			}
			catch
			{
			}
		}
	}
}
