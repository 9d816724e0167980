/*
 * Turns a saved chart into rendering state. GenerateChartOptions builds BasicChartOptions of the
 * saved chart's type, applies the saved options XML to both the options and their print document,
 * pins zoom to 1:1 and looks up the root person through a data service. Setup wraps those options
 * in a PublishMetaChart, runs LoadChart and then swaps in a square bitmap graphics generator.
 * SaveToFile asks the user for a file name and image format, and turns failures into message boxes
 * rather than letting them escape.
 */
using System;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ChartOptions;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using PersonID = TaldaTor.Shared.Interfaces.PersonID;

namespace FTM.UI.PublishModule.Utilities
{
	/// <summary>
	/// Generates meta enhanced vector graphics (EMF) images of the current chart.
	/// </summary>
	public class ChartPageGenerator : BaseChartPageGenerator
	{

		#region Constructors

        /// <summary>
        /// Constructor for generator to instantiate but not export.
        /// </summary>
        /// <param name="chartOptions">chartOptions</param>
        public ChartPageGenerator(BaseChartOptions chartOptions)
        {
            // The options are used as given, so they must already be a BasicChartOptions carrying
            // a print document and a work item; see Setup.
            Setup(chartOptions);
        }

        /// <summary>
        /// Constructor for generation of the MetaChart image representing the current chart.  
        /// This allows a full context to be generated for the full colouring factories etc
        /// </summary>
        /// <param name="persistableChart">The PersistableChart containing the meta data</param>
        /// <param name="workItem">The WorkItem that the gadgets has information on. 
        /// This workspace should contain the DataService!!!</param>
        public ChartPageGenerator(PersistableChart persistableChart, WorkItem workItem)
        {
            // The options are rebuilt from the saved chart through the WorkItem overload, so
            // workItem must not be null because its service collection is read.
            BasicChartOptions chartOptions = GenerateChartOptions(persistableChart, workItem);
            Setup(chartOptions);
        }

        /// <summary>
        /// metaChart is assigned before LoadChart runs, and the default BitMapGraphicsGenerator set
        /// below is the one attached while LoadChart runs; the square generator replaces it only
        /// afterwards.
        /// </summary>
        protected override void Setup(BaseChartOptions chartOptions)
        {
            // The as cast yields null for any other BaseChartOptions subtype, and the print
            // document read below would then throw, so callers must pass BasicChartOptions.
            BasicChartOptions basicChartOptions = chartOptions as BasicChartOptions;

            PublishMetaChart publishMetaChart = new PublishMetaChart();
            metaChart = publishMetaChart;
            // should take int the options...
            publishMetaChart.ChartOptions = chartOptions;
            publishMetaChart.ChartPrintDocument = basicChartOptions.ChartPrintDocument;
            publishMetaChart.WorkItem = basicChartOptions.WorkItem;
            publishMetaChart.GraphicsGenerator = new FTM.Charting.Shared.Utilities.BitMapGraphicsGenerator();

            LoadChart();

            // Create Bitmap graphics generator for scrollster & make square
            System.Drawing.RectangleF squareRectangle = new System.Drawing.RectangleF(0, 0, 1, 1);
            // After loading, a generator over a unit rectangle at (0,0) of size 1 by 1, built with
            // the arguments 72 and 32 bits per pixel, becomes the chart's generator; moving this
            // above LoadChart would change which generator the load runs with.
            bitMapGraphicsGenerator = new FTM.Charting.Shared.Utilities.BitMapGraphicsGenerator(squareRectangle, 72, PixelDepth.BPP_32);
            metaChart.GraphicsGenerator = bitMapGraphicsGenerator;
        }
			
		#endregion

		#region Dispose
		public override void Dispose()
		{
			base.Dispose();
		}
		#endregion

		#region Class utilities	

        /// <summary>
        /// workItem must not be null, since its Services is read unconditionally. When no
        /// IDataService is found, or the person with ChartState.PersonID is not found, no root
        /// person is set.
        /// </summary>
        public static BasicChartOptions GenerateChartOptions(IPersistableChart savedChart, WorkItem workItem)
        {
            BasicChartOptions chartOptions = FTM.UI.PublishModule.Models.ChartOptions.BasicChartOptions.GenerateChartOptions(savedChart.Type, true);

            // set the generation to NOT block...
            chartOptions.WorkItem = workItem;

            // Both Set calls read the same XML, once for the chart options and once for the print
            // document; the zoom is set after them, so any zoom in the XML is overwritten.
            chartOptions.Set(savedChart.ChartOptionsXml);

            chartOptions.ChartPrintDocument.Set(savedChart.ChartOptionsXml);

            // hardcode the zoom to 1:1 so it doesn't give the wrong center...
            chartOptions.Zoom = new System.Drawing.SizeF(1,1);

            PersonID personID = (PersonID)chartOptions.ChartState.PersonID;
            IPerson person = null;

            IDataService dataService = workItem.Services.Get<IDataService>();
            if (dataService != null)
            {
                person = dataService.People.Get(personID);

                if (person != null)
                {
                    chartOptions.SetRootPerson(person, false);
                }
            }

            return chartOptions;

        }
        
        /// <summary>
        /// Creats a new IPersistableChart from a saved persitable chart
        /// </summary>
        public static BaseChartOptions GenerateChartOptions(IPersistableChart savedChart, IDataService dataService)
        {
            // Same steps as the WorkItem overload, but the data service is passed in and stored on
            // the options; a null service still yields options built from the XML, just with no
            // root or descendant person set.
            BasicChartOptions chartOptions = FTM.UI.PublishModule.Models.ChartOptions.BasicChartOptions.GenerateChartOptions(savedChart.Type, true);

            // set the generation to NOT block...
            chartOptions.IDataService = dataService;

            chartOptions.Set(savedChart.ChartOptionsXml);

            chartOptions.ChartPrintDocument.Set(savedChart.ChartOptionsXml);

            // hardcode the zoom to 1:1 so it doesn't give the wrong center...
            chartOptions.Zoom = new System.Drawing.SizeF(1, 1);

            if (dataService != null)
            {
                PersonID personID = (PersonID)chartOptions.ChartState.PersonID;
                IPerson person = dataService.People.Get(personID);

                if (person != null)
                {
                    chartOptions.SetRootPerson(person, false);
                }


                // A direct descendant is looked up only when the saved ID differs from
                // PersonID.None, and the lookup result goes to SetDirectDescendantPerson without a
                // null check.
                PersonID directDescendantPersonID = (PersonID)chartOptions.ChartState.DirectDescendantPersonID;
                if (directDescendantPersonID != TaldaTor.Shared.Interfaces.PersonID.None)
                {
                    IPerson directDescendantPerson = dataService.People.Get(directDescendantPersonID);
                    chartOptions.SetDirectDescendantPerson(directDescendantPerson, false);
                }
            }

            return chartOptions;

        }

        #endregion

        public static void SaveToFile(MetaChart metaChart)
        {
            // FilterIndex is one-based, so setting it to 1 preselects BMP. A cancelled dialog
            // saves nothing and shows no message.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = metaChart.ChartOptions.SuggestedChartSaveName();
            dlg.Filter = "BMP|*.bmp|JPG|*.jpg|PNG|*.png|EMF|*.emf";
            dlg.FilterIndex = 1;
            if (dlg.ShowDialog() != DialogResult.Cancel)
            {
                try
                {
                    System.Drawing.Imaging.ImageFormat imageFormat = null;
                    // The four filter entries map in order to ImageFormat values: 1 Bmp, 2 Jpeg, 3
                    // Png, 4 Wmf.
                    switch (dlg.FilterIndex)
                    {
                        case 1:
                            imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                            break;
                        case 2:
                            imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                            break;
                        case 3:
                            imageFormat = System.Drawing.Imaging.ImageFormat.Png;
                            break;
                        case 4:
                            imageFormat = System.Drawing.Imaging.ImageFormat.Wmf;
                            break;

                    }

                    // Delegates to the three-argument SaveToFile overload with the chosen format
                    // and path; any exception it throws ends in one of the handlers below.
                    SaveToFile(metaChart, imageFormat, dlg.FileName);
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is reported as an image that is too large. The general
                    // Exception handler must stay last, because C# rejects a catch that follows
                    // one for a base type.
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.ImageTooLarge, Properties.Resources.ImageExportError);
                }

                catch (EmptyChartException)
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.ChartEmptyOrInvalid);
                }
                catch (System.Exception)
                {
                    MessageBox.Show(Properties.Resources.ErrorOnSavingFile);
                }

            }
        }
    }
}
