// Stand-in for the GdPicture imaging object (GdPictureImaging) the media viewer calls: images held
// by id, format sniffing, size, rotation and saving, all through System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace GdPicture9
{
    public class GdPictureImaging
    {
        private static readonly Dictionary<int, Bitmap> Images = new Dictionary<int, Bitmap>();
        private static int _lastId;
        private GdPictureStatus _status = GdPictureStatus.OK;

        internal static Bitmap GetImage(int imageId)
        {
            lock (Images)
            {
                Bitmap image;
                return Images.TryGetValue(imageId, out image) ? image : null;
            }
        }

        public GdPictureStatus GetStat()
        {
            return _status;
        }

        public DocumentFormat GetDocumentFormatFromStream(Stream stream)
        {
            long position = stream.Position;
            byte[] head = new byte[12];
            int read = stream.Read(head, 0, head.Length);
            stream.Position = position;
            _status = GdPictureStatus.OK;
            if (read >= 2 && head[0] == 'B' && head[1] == 'M') return DocumentFormat.DocumentFormatBMP;
            if (read >= 3 && head[0] == 0xFF && head[1] == 0xD8 && head[2] == 0xFF) return DocumentFormat.DocumentFormatJPEG;
            if (read >= 4 && head[0] == 0x89 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G') return DocumentFormat.DocumentFormatPNG;
            if (read >= 3 && head[0] == 'G' && head[1] == 'I' && head[2] == 'F') return DocumentFormat.DocumentFormatGIF;
            if (read >= 4 && ((head[0] == 'I' && head[1] == 'I' && head[2] == 42 && head[3] == 0) || (head[0] == 'M' && head[1] == 'M' && head[2] == 0 && head[3] == 42))) return DocumentFormat.DocumentFormatTIFF;
            if (read >= 4 && head[0] == 0 && head[1] == 0 && head[2] == 1 && head[3] == 0) return DocumentFormat.DocumentFormatICO;
            if (read >= 4 && head[0] == '%' && head[1] == 'P' && head[2] == 'D' && head[3] == 'F') return DocumentFormat.DocumentFormatPDF;
            if (read >= 12 && head[4] == 'j' && head[5] == 'P' && head[6] == ' ' && head[7] == ' ') return DocumentFormat.DocumentFormatJ2K;
            _status = GdPictureStatus.UnknownImageFormat;
            return DocumentFormat.DocumentFormatUNKNOWN;
        }

        public int CreateGdPictureImageFromStream(Stream stream)
        {
            try
            {
                stream.Position = 0;
                Bitmap image;
                using (Image loaded = Image.FromStream(stream))
                {
                    image = new Bitmap(loaded);
                }
                lock (Images)
                {
                    Images[++_lastId] = image;
                    _status = GdPictureStatus.OK;
                    return _lastId;
                }
            }
            catch (Exception)
            {
                _status = GdPictureStatus.UnknownImageFormat;
                return 0;
            }
        }

        public int GetWidth(int imageId)
        {
            Bitmap image = GetImage(imageId);
            return image == null ? 0 : image.Width;
        }

        public int GetHeight(int imageId)
        {
            Bitmap image = GetImage(imageId);
            return image == null ? 0 : image.Height;
        }

        public GdPictureStatus Rotate(int imageId, RotateFlipType rotation)
        {
            Bitmap image = GetImage(imageId);
            if (image == null)
            {
                return _status = GdPictureStatus.InvalidParameter;
            }
            image.RotateFlip(rotation);
            return _status = GdPictureStatus.OK;
        }

        /// <summary>
        /// The stand-in finds no skew: the image stays as it is.
        /// </summary>
        public GdPictureStatus AutoDeskew(int imageId)
        {
            return _status = GetImage(imageId) == null ? GdPictureStatus.InvalidParameter : GdPictureStatus.OK;
        }

        public TiffCompression GetTiffCompression(int imageId)
        {
            return TiffCompression.TiffCompressionLZW;
        }

        public GdPictureStatus SaveAsBMP(int imageId, string filePath)
        {
            return Save(imageId, filePath, ImageFormat.Bmp);
        }

        public GdPictureStatus SaveAsGIF(int imageId, string filePath)
        {
            return Save(imageId, filePath, ImageFormat.Gif);
        }

        public GdPictureStatus SaveAsPNG(int imageId, string filePath)
        {
            return Save(imageId, filePath, ImageFormat.Png);
        }

        /// <summary>
        /// System.Drawing writes no JPEG 2000: the stand-in answers with an error.
        /// </summary>
        public GdPictureStatus SaveAsJ2K(int imageId, string filePath)
        {
            return _status = GdPictureStatus.GenericError;
        }

        public GdPictureStatus SaveAsTIFF(int imageId, string filePath, TiffCompression compression)
        {
            return Save(imageId, filePath, ImageFormat.Tiff);
        }

        public GdPictureStatus SaveAsStream(int imageId, Stream stream, DocumentFormat format, int encoderParameter)
        {
            Bitmap image = GetImage(imageId);
            if (image == null)
            {
                return _status = GdPictureStatus.InvalidParameter;
            }
            try
            {
                if (format == DocumentFormat.DocumentFormatJPEG)
                {
                    ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                    using (EncoderParameters parameters = new EncoderParameters(1))
                    {
                        parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)encoderParameter);
                        image.Save(stream, codec, parameters);
                    }
                }
                else
                {
                    image.Save(stream, ToImageFormat(format));
                }
                return _status = GdPictureStatus.OK;
            }
            catch (Exception)
            {
                return _status = GdPictureStatus.GenericError;
            }
        }

        public GdPictureStatus ReleaseGdPictureImage(int imageId)
        {
            lock (Images)
            {
                Bitmap image;
                if (Images.TryGetValue(imageId, out image))
                {
                    Images.Remove(imageId);
                    image.Dispose();
                }
            }
            return _status = GdPictureStatus.OK;
        }

        private GdPictureStatus Save(int imageId, string filePath, ImageFormat format)
        {
            Bitmap image = GetImage(imageId);
            if (image == null)
            {
                return _status = GdPictureStatus.InvalidParameter;
            }
            try
            {
                image.Save(filePath, format);
                return _status = GdPictureStatus.OK;
            }
            catch (Exception)
            {
                return _status = GdPictureStatus.GenericError;
            }
        }

        private static ImageFormat ToImageFormat(DocumentFormat format)
        {
            switch (format)
            {
                case DocumentFormat.DocumentFormatBMP: return ImageFormat.Bmp;
                case DocumentFormat.DocumentFormatGIF: return ImageFormat.Gif;
                case DocumentFormat.DocumentFormatTIFF: return ImageFormat.Tiff;
                case DocumentFormat.DocumentFormatJPEG: return ImageFormat.Jpeg;
                default: return ImageFormat.Png;
            }
        }
    }
}
