/*
 * Two IImageSource implementations that report an ID, an image kind and dimensions, and produce
 * their bytes on demand through GetImageData.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Reports.Export;
using FTM.Reports.Interfaces;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FTM.Reports.Utils
{
	public class GenericImageInfo : IImageSource
	{
		public ImageSource Image { get; }
		public ImageType Type => ImageType.Image;
		public Image ImageWF { get ; }
		public string ID { get; }
		public Uri FileUri { get; }
		public double Width { get; }
		public double Height { get; }

		public GenericImageInfo(ImageSource img, Image imgWf, string id, Uri fileUri, double w, double h)
		{
			Image = img;
			ImageWF = imgWf;
			ID = id;
			FileUri = fileUri;
			Width = w;
			Height = h;
		}

		/// <summary>
		/// Only a BitmapSource can be encoded. Its frame is re-encoded as PNG into a new stream
		/// rewound to the start; any other ImageSource gives null.
		/// </summary>
		public Stream GetImageData()
		{
			if (!(Image is BitmapSource bitmap))
				return null;

			var stream = new MemoryStream();
			new PngBitmapEncoder { Frames = { BitmapFrame.Create(bitmap) } }.Save(stream);
			stream.Seek(0, SeekOrigin.Begin);
			return stream;
		}
	}

	public class EMFImageInfo : IImageSource
	{
		byte[] _data;

		public string ID { get; }
		public ImageType Type => ImageType.EMF;
		public double Width { get; }
		public double Height { get; }

		public EMFImageInfo(byte[] emfData, string id, double w, double h)
		{
			_data = emfData;
			ID = id;

			Width = w;
			Height = h;
		}

		/// <summary>
		/// Wraps the stored EMF bytes in a new stream on each call, so every caller reads from
		/// position zero.
		/// </summary>
		public Stream GetImageData()
		{
			return new MemoryStream(_data);
		}
	}
}
