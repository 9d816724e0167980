using FTM.Shared;
using FTM.Shared.Controls.ImageProcessing;
using FTM.Shared.Controls.OpenCV;
using FTM.Shared.Controls.WPFControls.ImageViewer2.Tools.ProfileCrop;
using FTM.Shared.Logging;
using FTM.Media.Views.CropMediaDialog.EventsArgs;
using opencvManaged;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;

namespace FTM.Media.Views.CropMediaDialog.Services
{
    /// <summary>
    ///   Provides service for load image and detecting faces on image
    /// </summary>
    public class ImageLoaderAndFaceDetectionService : IDisposable
    {
        #region Private fields

        //Variable to hold Color Conversion code for the cvtColor function
        private const Int32 COLOR_BGR2GRAY = 6;               // Convert color from BGR to Gray

        // flag for loaded image
        private bool _imageLoaded;

        //Current Thread Scheduler
        private TaskScheduler _currentTaskScheduler;

        #endregion

        #region Propetries

        /// <summary>
        /// Gets path to source image file
        /// </summary>
        public string ImagePath { get; private set; }

        /// <summary>
        /// Gets the image stream related to the source image file
        /// </summary>
        public MemoryStream ImageStream { get; private set; }

        /// <summary>
        /// Gets the loaded image
        /// </summary>
        public BitmapSource ImageSource { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Occur when finish loaded image file
        /// </summary>
        public event EventHandler<ImageSourceArgs> ImageLoaded;

        /// <summary>
        /// Occur when finish detection faces rects
        /// </summary>
        public event EventHandler<CropRectangleArgs> CropRectangleLoaded;

        #endregion

        #region Constructors

        /// <summary>
        /// Static constructor, initializes the object detector modules
        /// </summary>
        static ImageLoaderAndFaceDetectionService()
        {
            // Runs once per AppDomain, before the first instance is created, so the detector
            // modules are ready before any ObjectDetector is made here.
            FTM.Shared.Controls.OpenCV.Library.InitObjectDetectorModules();
        }

        /// <summary>
        ///   Constructor
        /// </summary>
        /// <param name="path">Path to image file</param>
        public ImageLoaderAndFaceDetectionService(string path)
        {
            // Must be called on a thread that has a SynchronizationContext, such as the UI thread,
            // or FromCurrentSynchronizationContext throws. Both completion events are raised on
            // that thread.
            ImagePath = path;
            // save current thread scheduler
            _currentTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }

        #endregion

        #region Load image methods
       
        /// <summary>
        /// Run the image file loading operation in the background
        /// </summary>
        public void BeginLoadImage()
        {
            // if loaded - return
            if (_imageLoaded)
            {
                // raise event without loading
                OnImageLoaded(ImageSource);
                // When the image is already loaded, ImageLoaded is raised synchronously on the
                // caller's thread with the existing bitmap.
                return;
            }

            // check is file exist
            if (!File.Exists(ImagePath))
            {
                // Thrown synchronously, before any background work starts, so callers can catch it
                // around this call.
                throw new FileNotFoundException($"File not found {ImagePath}");
            }

            // start a new task 
            Task.Run(() =>
            {
                // try to load image
                try
                {
                    // release previusle loaded image
                    ImageStream?.Dispose();
                    // The whole file is buffered and kept, because face detection later decodes
                    // from this same stream.
                    ImageStream = new MemoryStream();

                    // try to load image as photo
                    if (FTM.Shared.ImageUtils.IsTap(ImagePath))
                    {
                        // load attached photo to image video via stream
                        using (var tmpStream = ImageUtils.GetImageMemoryStreamFromTap(ImagePath))
                        {
                            // When no embedded photo is returned, the stream stays empty.
                            tmpStream?.CopyTo(ImageStream);
                        }
                    }
                    else
                    {
                        // load from file stream
                        using (var fileStream = File.OpenRead(ImagePath))
                        {
                            fileStream.CopyTo(ImageStream);
                        }
                    }

                    // set at begin of stream
                    ImageStream.Seek(0, SeekOrigin.Begin);

                    // and create new image from stream
                    var extension = Path.GetExtension(ImagePath);
                    BitmapSource sourceImage = ImageUtils.ImageFromStream(ImageStream, extension, out bool success);

                    // revert image orientaion to right
                    if (ImageUtils.TryGetOrientationTag(sourceImage, out var orientaion)
                        && orientaion != System.Drawing.RotateFlipType.RotateNoneFlipNone)
                    {
                        // ImageSource holds the orientation-corrected bitmap. It is frozen below
                        // so the UI thread can use it even though it was built on a pool thread.
                        ImageSource = ImageUtils.RevertBitmapTransform(sourceImage, orientaion);
                    }
                    else
                    {
                        ImageSource = sourceImage;
                    }

                    // freeze image
                    ImageSource?.Freeze();

                    // returns it
                    return ImageSource;
                }
                catch (Exception ex)
                {
                    // package exception
                    throw new FileLoadException("Failed to upload a picture", ex);
                }

            }).ContinueWith(r =>
            {
                // On failure the image stays not loaded and no event is raised.
                if (r.IsFaulted)
                {
                    return;
                }

                // set flag
                _imageLoaded = true;

                // raise event
                OnImageLoaded(r.Result);

            }, _currentTaskScheduler);  // continue task at thread which created this object 
        }

        #endregion

        #region Face detection methods


     

        /// <summary>
        /// Compares widths only and is true when narrower / wider ≥ 1 − percent. With percent 0.2,
        /// widths 40 and 50 give 0.8 and match, while 40 and 55 give 0.73 and do not.
        /// </summary>
        private bool EyeRectsEqual(Rect r1, Rect r2, double percent)
        {
            return Math.Min(r1.Width, r2.Width) / Math.Max(r1.Width, r2.Width) >= 1.0 - percent;
        }

        /// <summary>
        /// True when the intersection covers at least (1 − percent) of either rectangle's area. A
        /// 100×50 rect inside a 100×100 one gives 0.5 and 1.0, so it counts as overlapped at
        /// percent 0.4.
        /// </summary>
        private bool OverlappedRect(Rect r1, Rect r2, double percent)
        {
            // Rect is a struct, so Intersect changes this copy and leaves r1 unchanged.
            var r = r1;
            r.Intersect(r2);
            // Intersect yields Rect.Empty when the rectangles do not meet.
            if (r.IsEmpty || r1.IsEmpty || r2.IsEmpty)
            {
                return false;
            }

            var overlapArea = r.Width * r.Height;
            var firstArea = r1.Width * r1.Height;
            var secondArea = r2.Width * r2.Height;

            return overlapArea / firstArea >= 1.0 - percent || overlapArea / secondArea >= 1.0 - percent;
        }

        /// <summary>
        /// A face candidate in full-image coordinates. Marked is set once the face is in the
        /// result, so later passes skip it.
        /// </summary>
        private class FaceInfo
        {
            public Rect Rect { get; set; }
            public bool Marked { get; set; }
            public List<Rect> Eyes { get; set; } 
        }

        /// <summary>
        /// Finds faces on the downscaled image, then eyes inside each face, and drops faces without
        /// an eye. imageScale maps results back to full-image coordinates. With flipX the input is
        /// mirrored, so x is mirrored back.
        /// </summary>
        private IEnumerable<FaceInfo> GetFramesUsingCascades(ObjectDetector faceDetector, ObjectDetector eyeDetector, Frame image, double imageScale, bool flipX = false)
        {
            List<FaceInfo> f = new List<FaceInfo>();
            foreach (Rect faceRect in faceDetector.GetRectsInternal(image, 1.05, 3))
            {
                Frame subImage = image.GetSubImage(faceRect);
                var eyes = eyeDetector.GetRectsInternal(subImage, 1.03, 3).ToList();
                if (eyes.Count > 0)
                {
                    Rect toAdd = faceRect;
                    if (flipX)
                    {
                        // Mirror back with x = W − w − x. For a width of 600, a face at x 100 with
                        // width 50 gives x 450.
                        toAdd.X = image.Width - toAdd.Width - toAdd.X;
                    }

                    // Scale to full size. With imageScale 2, x 450 becomes 900.
                    toAdd.X *= imageScale;
                    toAdd.Y *= imageScale;
                    toAdd.Width *= imageScale;
                    toAdd.Height *= imageScale;

                    for (int i = 0; i < eyes.Count; i++)
                    {
                        Rect e = eyes[i];
                        if (flipX)
                        {
                            // Eyes are mirrored within the face sub-image, whose width is the face
                            // width.
                            e.X = subImage.Width - e.Width - e.X;
                        }

                        // Eye positions are relative to the face sub-image, so the offset is
                        // scaled and added to the already scaled face origin.
                        e.X = toAdd.X + e.X * imageScale;
                        e.Y = toAdd.Y + e.Y * imageScale;
                        e.Width *= imageScale;
                        e.Height *= imageScale;

                        // Rect is a struct, so the changed copy must be written back.
                        eyes[i] = e;
                    }

                    var fi = new FaceInfo() {Rect = toAdd, Eyes = eyes};
                    f.Add(fi);
                }
            }

            return f;
        }

        /// <summary>
        /// Accepts each unmarked candidate that has an eye, unless it overlaps a rect already in
        /// result. Rects added during this call count against later candidates, so input order
        /// decides which of two overlapping faces wins.
        /// </summary>
        private void Process1EyeFaces(IEnumerable<FaceInfo> candidats, List<Rect> result, double overlapValue)
        {
            var notMarked = candidats.Where(f => !f.Marked);
            foreach (var face1 in notMarked)
            {
                if (face1.Eyes.Count != 0)
                {
                    // first check do we already has some faces in result with the overlap
                    bool nonOverlapped = true;
                    foreach (var face2 in result)
                    {
                        if (OverlappedRect(face1.Rect, face2, overlapValue))
                        {
                            nonOverlapped = false;
                            break;
                        }
                    }

                    if (nonOverlapped)
                    {
                        result.Add(face1.Rect);
                        face1.Marked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns enumerable collection with rectangles containing the faces detected on the image
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Rect> GetFacesRects()
        {
            try
            {
                var prevStreamPos = ImageStream.Position;
                ImageStream.Seek(0, SeekOrigin.Begin);
                List<Rect> result = new List<Rect>();

                // Decodes the buffered file bytes from the start. Requires a completed
                // BeginLoadImage, otherwise ImageStream is null.
                using (opencvManaged.Frame image = opencvManaged.Frame.Decode(ImageStream))
                {
                    using (opencvManaged.ObjectDetector faceDetectorFrontal =
                        new opencvManaged.ObjectDetector())
                    using (opencvManaged.ObjectDetector faceDetectorProfile =
                        new opencvManaged.ObjectDetector())
                    using (opencvManaged.ObjectDetector eyeDetector =
                        new opencvManaged.ObjectDetector())
                    {
                        // Downscales so the longer side is at most 600. ratio is never below 1, so
                        // small images are not enlarged. 3000×2000 gives ratio 5 and 600×400,
                        // while 400×300 stays as is.
                        double maxSize = Math.Max(image.Width, image.Height);
                        double ratio = maxSize / 600.0;
                        ratio = Math.Max(ratio, 1d);
                        var width = image.Width / ratio;
                        var height = image.Height / ratio;

                        // Cascades run on grayscale. Rounding up keeps each side at least 1 pixel.
                        using (opencvManaged.Frame gray = image.ToColorSpace(COLOR_BGR2GRAY))
                        using (opencvManaged.Frame scaled = gray.Resize((int) Math.Ceiling(width), (int) Math.Ceiling(height)))
                        using (opencvManaged.Frame flipped = scaled.FlipX())
                        {
                            // Cascade files are expected in OpenCV\haarcascades next to the
                            // executing assembly.
                            var folder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "OpenCV\\");

                            // set detectors to cascades
                            faceDetectorFrontal.Load(folder + @"haarcascades\haarcascade_frontalface_alt.xml");
                            faceDetectorProfile.Load(folder + @"haarcascades\haarcascade_profileface.xml");
                            eyeDetector.Load(folder + @"haarcascades\haarcascade_eye.xml");

                            // list of all frates detected
                            var faces1 = GetFramesUsingCascades(faceDetectorFrontal, eyeDetector, scaled, ratio).ToList();
                            var faces2 = GetFramesUsingCascades(faceDetectorProfile, eyeDetector, scaled, ratio).ToList();
                            // The profile cascade finds faces turned one way. Running it on the
                            // mirrored image finds faces turned the other way.
                            var faces3 = GetFramesUsingCascades(faceDetectorProfile, eyeDetector, flipped, ratio, true).ToList();

                            // First pass: a frontal face with two eyes whose widths differ by at
                            // most 20% is accepted with no overlap check. Widths 30 and 36 give
                            // 0.83 and pass.
                            for (int i = 0; i < faces1.Count; i++)
                            {
                                if (faces1[i].Eyes.Count >= 2)
                                {
                                    bool added1 = false;
                                    for (int j = 0; j < faces1[i].Eyes.Count - 1; j++)
                                    {
                                        for (int k = j + 1; k < faces1[i].Eyes.Count; k++)
                                        {
                                            if (EyeRectsEqual(faces1[i].Eyes[j], faces1[i].Eyes[k], 0.2))
                                            {
                                                added1 = true;
                                                break;
                                            }
                                        }

                                        // break from outter cycle also
                                        if (added1)
                                        {
                                            result.Add(faces1[i].Rect);
                                            faces1[i].Marked = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            // process profile faces, skipping those overlapping already found faces
                            Process1EyeFaces(faces2, result, 0.4);
                            // Order sets priority: two-eye frontal faces, then profiles, then
                            // mirrored profiles, then the remaining frontal faces. A limit of 0.4
                            // rejects at 60% shared area, and 0.5 rejects at 50%.
                            Process1EyeFaces(faces3, result, 0.4);

                            // now process remaining frontal faces
                            Process1EyeFaces(faces1, result, 0.5);
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region Start operations methods

        /// <summary>
        ///  Run the face detection operation in the background
        /// </summary>
        public void BeginFaceDetection()
        {
            // if not loaded throw excption
            if (!_imageLoaded)
            {
                // Thrown synchronously. ImageLoaded must have been raised before this call.
                throw new Exception("Image not loaded yet.");
            }

            // start a new task 
            Task.Run(() =>
            {
                // new list of short rect info
                var list = new List<FaceHighlightItemData>();

                // save stream position
                var pos = ImageStream.Position;

                // foreach face rect found
                foreach (var item in GetFacesRects())
                {
                    // prepare data for adding new face rect on image
                    list.Add(new FaceHighlightItemData(IncreasedFaceCropping(item)));
                }

                // found face rects, restore stream pos
                ImageStream.Seek(pos, SeekOrigin.Begin);

                return list;

            }).ContinueWith(r =>
            {
                // On failure no event is raised and the exception is not passed on.
                if (r.IsFaulted)
                {
                    return;
                }

                // raise event to add rects on image
                CropRectangleLoaded?.Invoke(this, new CropRectangleArgs(r.Result));

            }, _currentTaskScheduler);  // continue task at thread which created this object  
        }

        /// <summary>
        /// Returns a square with side 1.6 × face height, centred on the face. A 100×120 face at
        /// (50, 40) gives side 192 at (4, 4). The square can extend past the image edges.
        /// </summary>
        private static Rect IncreasedFaceCropping(Rect item)
        {
            // create rect from result center with 60% increase
            var size = Vector.Multiply((Vector)item.Size, 1.6);
            // Only the height is used, so the result is square even for a wide face.
            var squareSize = new Size(size.Y, size.Y);
            var res = new Rect(
                // location
                (Point)Point.Subtract(
                    item.Location, new Point((squareSize.Width - item.Width) / 2, (squareSize.Height - item.Height) / 2)),
                squareSize);

            return res;
        }

        #endregion

        /// <summary>
        /// Raises event
        /// </summary>
        /// <param name="image">ImageSource to pass in event</param>
        private void OnImageLoaded(ImageSource image)
        {
            _imageLoaded = true;
            ImageLoaded?.Invoke(this, new ImageSourceArgs(image));
        }

        #region IDisposable implementation

        /// <summary>
        /// Releases all resources used by the ImageManager service.
        /// </summary>
        public void Dispose()
        {
            // Does nothing until a load has completed. Afterwards the flag is cleared, so
            // BeginLoadImage reads the file again.
            if (!_imageLoaded)
            {
                return;
            }

            ImageSource = null;

            ImageStream?.Dispose();

            _imageLoaded = false;

            // Optimized mode lets the runtime skip the collection if it judges it not worthwhile.
            // Passing false for blocking allows a background collection.
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Optimized, false);
        }

        #endregion
    }
}
