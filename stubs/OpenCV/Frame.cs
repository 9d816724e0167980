// Stand-in for the OpenCV wrapper's image frame and cascade object detector (opencvManaged.Frame,
// opencvManaged.ObjectDetector) the face detection of the crop dialog calls. Decoding, colour
// conversion, resizing, flipping and cascade detection are handed on to OpenCvSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using OpenCvSharp;

namespace opencvManaged
{
    public class Frame : IDisposable
    {
        internal readonly Mat Mat;

        private Frame(Mat mat)
        {
            Mat = mat;
        }

        public int Width
        {
            get { return Mat.Width; }
        }

        public int Height
        {
            get { return Mat.Height; }
        }

        /// <summary>Decodes an encoded image (JPEG, PNG, BMP, ...) read from the stream's position to its end.</summary>
        public static Frame Decode(Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return new Frame(Cv2.ImDecode(buffer.ToArray(), ImreadModes.Color));
            }
        }

        /// <summary>Converts with an OpenCV colour conversion code (6 is BGR to gray).</summary>
        public Frame ToColorSpace(int code)
        {
            var result = new Mat();
            Cv2.CvtColor(Mat, result, (ColorConversionCodes)code);
            return new Frame(result);
        }

        public Frame Resize(int width, int height)
        {
            var result = new Mat();
            Cv2.Resize(Mat, result, new OpenCvSharp.Size(width, height), 0, 0, InterpolationFlags.Area);
            return new Frame(result);
        }

        /// <summary>The frame mirrored around its vertical axis.</summary>
        public Frame FlipX()
        {
            var result = new Mat();
            Cv2.Flip(Mat, result, FlipMode.Y);
            return new Frame(result);
        }

        /// <summary>A copy of the part of the frame inside rect, clipped to the frame.</summary>
        public Frame GetSubImage(System.Windows.Rect rect)
        {
            var roi = new OpenCvSharp.Rect((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height)
                .Intersect(new OpenCvSharp.Rect(0, 0, Width, Height));
            return new Frame(new Mat(Mat, roi).Clone());
        }

        public void Dispose()
        {
            Mat.Dispose();
        }
    }

    public class ObjectDetector : IDisposable
    {
        private CascadeClassifier classifier;

        /// <summary>Loads a Haar or LBP cascade file.</summary>
        public void Load(string path)
        {
            classifier?.Dispose();
            classifier = new CascadeClassifier(path);
        }

        /// <summary>The objects the cascade finds, as rectangles in the frame's pixels.</summary>
        public IEnumerable<System.Windows.Rect> GetRectsInternal(Frame frame, double scaleFactor, int minNeighbors)
        {
            return classifier.DetectMultiScale(frame.Mat, scaleFactor, minNeighbors)
                .Select(r => new System.Windows.Rect(r.X, r.Y, r.Width, r.Height))
                .ToList();
        }

        public void Dispose()
        {
            classifier?.Dispose();
        }
    }
}
