/*
 * Renders each page of a chart, built from a persisted chart and a data service, into its own EMF
 * metafile held in memory. GetPagesAsImages creates the page generator and yields one image per
 * page, producing each only when the caller asks for it. ImageFromPage measures the page's content
 * rectangle in inches on a throwaway 1x1 bitmap and records a metafile of that size. It then draws
 * the page into the metafile, shifted by its content offset, and wraps the bytes with a new Guid
 * name and the inch size. The generator lives inside the iterator's using blocks, so it is
 * disposed only when enumeration ends or the enumerator is disposed.
 */
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Reports.Utils;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace FTM.Workspace.Publish.Charts
{
    public class ChartExporterImg
    {
        private PersistableChart _chart;
        private IDataService _dataManager;

        public ChartExporterImg(PersistableChart chart, IDataService dataManager)
        {
            _chart = chart;
            _dataManager = dataManager;
        }

        public IEnumerable<EMFImageInfo> GetPagesAsImages()
        {
            using (var options = FTM.UI.PublishModule.Utilities.ChartPageGenerator.GenerateChartOptions(_chart, _dataManager))
            using (var generator = new FTM.UI.PublishModule.Utilities.ChartPageGenerator(options))
            {
                var chart = generator.MetaChart;
                int cnt = chart.Tome.Count;

                // The page count is read once before the loop, and each image is rendered lazily
                // as the caller moves to the next element.
                for (int i = 0; i < cnt; ++i)
                    yield return ImageFromPage(i, generator);
            }
        }

        private EMFImageInfo ImageFromPage(int pageIdx, BaseChartPageGenerator generator)
        {
            Page page = generator.MetaChart.Tome[pageIdx];
            // Adding the content offset to the page location gives a rectangle that covers only
            // the page's content area, without the surrounding margin.
            RectangleF pgBounds = new RectangleF(
                page.Location.X + page.ContentLocation.X, page.Location.Y + page.ContentLocation.Y,
                page.ContentSize.Width, page.ContentSize.Height
                );

            RectangleF inchRect;

            // export as EMF
            MemoryStream stream = null;
            using (Bitmap dummyMap = new Bitmap(1, 1))
            using (Graphics dummyGraphics = Graphics.FromImage(dummyMap))
            {
                // With PageUnit set to Inch, the device-to-world transform below yields inches,
                // which is the unit later passed as width and height to EMFImageInfo.
                dummyGraphics.PageUnit = GraphicsUnit.Inch;
                inchRect = GraphicsUtils.TransformRectangle(dummyGraphics, CoordinateSpace.Device, CoordinateSpace.World, pgBounds);
                // The origin is zeroed so the metafile frame starts at 0,0; the PushTranslate
                // below moves the drawing into this frame.
                inchRect.X = inchRect.Y = 0;

                stream = new MemoryStream();
                // The reference HDC is needed only while the Metafile is being constructed, so it
                // is released straight after.
                IntPtr hdc = dummyGraphics.GetHdc();
                Metafile metafile = new Metafile(
                    stream, hdc,
                    inchRect,
                    MetafileFrameUnit.Pixel,
                    EmfType.EmfOnly);

                dummyGraphics.ReleaseHdc(hdc);
                using (var ops = ChartRendererWF.FromImage(metafile))
                {
                    try
                    {
                        page.SetupGraphics(ops);
                        DrawableEventArgs evtArgs = new DrawableEventArgs(ops);
                        evtArgs.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PAGE_CLIP_RECT, page.Bounds);

                        // Translating by the negative content offset puts the content's top-left
                        // corner at the metafile origin. For example, content at (0.5, 0.75) is
                        // drawn starting at (0, 0).
                        using (ops.PushTranslate(-page.ContentLocation.X, -page.ContentLocation.Y))
                            page.Draw(this, evtArgs);

                    }
                    catch
                    {
                        // On failure the buffer is disposed before rethrowing, because no image
                        // will be returned to hold it.
                        stream.Dispose();
                        throw;
                    }
                }
            }

            if (stream != null)
            {
                // ToArray copies the recorded bytes out of the stream, so the stream can be
                // disposed before the result is returned.
                EMFImageInfo imgInfo = new EMFImageInfo(stream.ToArray(), System.Guid.NewGuid().ToString(), inchRect.Width, inchRect.Height);
                stream.Dispose();
                return imgInfo;
            }
            return null;
        }
    }
}
