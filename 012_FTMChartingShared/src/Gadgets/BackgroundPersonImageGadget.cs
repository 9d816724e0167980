using System;
using System.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// The person's photo (or a silhouette for the person's sex) drawn as the background of a
	/// person box, top-aligned as ImageGadget.DrawTop places it.
	/// </summary>
	public class BackgroundPersonImageGadget : ImageGadget
	{
		protected BaseChartOptions chartOptions;
		protected Sex sex;

		public BackgroundPersonImageGadget( Image masterImage, LayoutPosition layoutPosition, BaseChartOptions chartOptions, Sex sex ) : base( masterImage, layoutPosition )
		{
			this.chartOptions = chartOptions;
			this.sex = sex;
		}

		/// <summary>
		/// The person's photo; the silhouette for defaultSex when there is none or it won't load.
		/// </summary>
		public static BackgroundPersonImageGadget ImageGadgetFactory( IPerson person, Sex defaultSex, BaseChartOptions chartOptions )
		{
			Image tempImage = null;
			try
			{
				if ( person != null && person.Photo != null )
				{
					tempImage = ImageUtils.GetImage( person.Photo, chartOptions.UseThumbnailImage );
				}
			}
			catch ( Exception )
			{
			}
			if ( tempImage == null )
			{
				tempImage = defaultSex == Sex.Male ? MaleSilhouette( chartOptions.SilhouetteIndex )
					: defaultSex == Sex.Female ? FemaleSilhouette( chartOptions.SilhouetteIndex )
					: UnknownSilhouette( chartOptions.SilhouetteIndex );
			}
			return new BackgroundPersonImageGadget( tempImage, LayoutPosition.TOP, chartOptions, defaultSex );
		}

		// The shared resources hold one silhouette per sex, used for every silhouette index.
		protected static Image MaleSilhouette( SilhouetteIndex index )
		{
			return GlobalResources.silhouette_male;
		}

		protected static Image FemaleSilhouette( SilhouetteIndex index )
		{
			return GlobalResources.silhouette_female;
		}

		protected static Image UnknownSilhouette( SilhouetteIndex index )
		{
			return GlobalResources.silhouette_unknown;
		}
	}
}
