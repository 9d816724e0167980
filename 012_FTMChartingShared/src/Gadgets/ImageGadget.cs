/*
 * Shows a picture from an image file as a chart gadget and keeps an ImageGadgetMetaData record in
 * step with the gadget's geometry. Construction or Set copies the source picture into a private
 * PNG in memory. If no picture loads, the gadget draws a red placeholder. DrawMidground chooses a
 * layout routine (center, tile, zoom, top or stretch), and each one ends in DrawImage, which also
 * draws the border. Selecting the gadget lifts its z-order above other gadgets and keeps the saved
 * value in realZOrder. That value is restored on unselect, and the metadata stores it for saving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Xml;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.Shared.Fonts;
using FTM.Shared.XmlUtil;

namespace FTM.Charting.Shared.Gadgets
{
	public class ImageGadget : BaseGadget, IDisposable
	{
		#region Data members

		/// <summary>
		/// Private PNG copy made by Setup. It is null when the file could not be loaded, which
		/// switches drawing to the placeholder.
		/// </summary>
		protected Image image;
		protected ImageGadgetMetaData metaData = new ImageGadgetMetaData();
		protected String imageName = "";
		/// <summary>
		/// Size of the loaded picture, or a 2-inch square in points when nothing loaded.
		/// </summary>
		protected SizeF originalSize = SizeF.Empty;
		/// <summary>
		/// Z-order the gadget keeps while selection has lifted its visible zOrder to 20000.
		/// </summary>
		protected int realZOrder;
		/// <summary>
		/// Smallest Width and Height that CheckMinimumSize allows for Size and Bounds.
		/// </summary>
		protected SizeF minimumSize = new SizeF(.25F, .25F);

		#endregion

		#region Constructor

		protected ImageGadget() : base()
		{
			InitializeMembers();
		}

		/// <summary>
		/// The field zOrder is written directly, so the ZOrder setter's bookkeeping is skipped at
		/// this point.
		/// </summary>
		protected virtual void InitializeMembers()
		{
			Hittable = false;
			Selected = false;
			Selectable = false;
			UserMoveable = false;
			zOrder = -10002; 
		}

		public ImageGadget(Image masterImage, ImageGadgetMetaData metaData, String imageName)
			: this()
		{
			Setup(masterImage, metaData, imageName);
		}

		public ImageGadget(String xml) : this()
		{
			Set(xml);
		}

		public ImageGadget(Image masterImage, LayoutPosition layoutPosition)
			: this()
		{
			image = masterImage;
			metaData.LayoutPosition = layoutPosition;
			originalSize = masterImage.Size;
		}

        public ImageGadget(ImageGadgetMetaData metaData)
            : this()
        {
            Set(metaData);
        }

		#endregion

		#region Appearance Logic

		public void Set(ImageGadget src)
		{
			Set(src.metaData);
		}

		/// <summary>
		/// Setup runs in the finally block, so a gadget is configured even when every load attempt
		/// fails; it then shows the placeholder. The file is searched for in other folders only
		/// when it does not exist, not when it exists but fails to decode. A path found this way is
		/// written back into the caller's metaData.
		/// </summary>
		public void Set(ImageGadgetMetaData metaData)
		{
			Image masterImage = null;
			string imageName;

			try
			{
				masterImage = Image.FromFile(metaData.FileName);
			}
			catch
			{
				if (!File.Exists(metaData.FileName))
				{
					FileInfo file = FindMissingFile(Path.GetFileName(metaData.FileName));
					if (file != null)
					{
						metaData.FileName = file.FullName; // fixes stale metadata
						try
						{
							masterImage = Image.FromFile(metaData.FileName);
						}
						catch
						{
						}
					}
				}
			}
			finally
			{
				imageName = Utils.FileNameWithoutExtension(metaData.FileName);
				Setup(masterImage, metaData, imageName);
				if (masterImage != null)
				{
					// Safe to dispose here because Setup has already made its own PNG copy.
					masterImage.Dispose();
				}
			}
		}

		/// <summary>
		/// The using on image captures the current picture before Setup replaces the field, so the
		/// old picture is disposed after the new one is built. masterImage is disposed as well.
		/// </summary>
		public void Set(String xml)
		{
			ImageGadgetMetaData metaData = new ImageGadgetMetaData();
			metaData.Set(xml);
			Image masterImage = ImageFactory(metaData.FileName);
			imageName = GetImageName(metaData.FileName);

			using (image)
			using (masterImage)
			{
				Setup(masterImage, metaData, imageName);
			}
		}

		
		public static ImageGadget ImageGadgetFactory(ImageGadgetMetaData metaData)
		{
			Image masterImage = ImageFactory(metaData.FileName);
			String imageName = GetImageName(metaData.FileName);
			ImageGadget gadget = new ImageGadget(masterImage, metaData, imageName);
			if (masterImage != null)
			{
				masterImage.Dispose();
			}
			return gadget;
		}

		/// <summary>
		/// Returns null for an empty name, a file that does not exist, or a file that
		/// Image.FromFile rejects.
		/// </summary>
		public static Image ImageFactory(String fileName)
		{
			Image masterImage = null;

			if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
			{
				try
				{
					masterImage = Image.FromFile(fileName);
				}
				catch
				{
				}
			}
			return masterImage;
		}

		public static String GetImageName(String fileName)
		{
			return Utils.FileNameWithoutExtension(fileName);
		}

		/// <summary>
		/// Uses the first ImageGadget element anywhere in the XML. Without one, it returns default
		/// metadata.
		/// </summary>
		public static ImageGadgetMetaData ImageGadgetMetaDataFactory(String xml)
		{
			XmlDocUtil docUtil = new XmlDocUtil(xml);
			ImageGadgetMetaData metaData = new ImageGadgetMetaData();
			XmlNode imageGadgetNode = docUtil.GetXMLNode("//ImageGadget");
			if (imageGadgetNode != null)
			{
				metaData.Set(imageGadgetNode);
			}
			return metaData;
		}

		/// <summary>
		/// Re-encodes masterImage as PNG into a MemoryStream and loads the stored picture from that
		/// stream. The copy does not depend on the caller's Image, and the stream stays open
		/// alongside it, because an Image read from a stream needs that stream for its lifetime.
		/// Both objects go into ManagedObjects. On failure the stream and any partial image are
		/// taken back out of ManagedObjects and disposed.
		/// </summary>
		public virtual void Setup(Image masterImage, ImageGadgetMetaData metaData, String imageName)
		{
			this.metaData.Set(metaData);
			this.imageName = imageName;

			Bounds = metaData.Bounds;
			ZOrder = metaData.ZOrder;

			// Clears the previous reference first, so a failed load leaves image null and the
			// placeholder branch below runs.
			image = null;

			if (masterImage != null)
			{
				MemoryStream newImageStream = null;

				try
				{
					originalSize = masterImage.Size;

					newImageStream = new MemoryStream();
					masterImage.Save(newImageStream, ImageFormat.Png);
					image = Image.FromStream(newImageStream);

					ManagedObjects.Add(image);
					ManagedObjects.Add(newImageStream);
				}
				catch
				{
					if (newImageStream != null)
					{
						ManagedObjects.Remove(newImageStream);
						newImageStream.Dispose();
						newImageStream = null;
					}
					if (image != null)
					{
						ManagedObjects.Remove(image);
						image.Dispose();
						image = null;
					}
				}
			}

			if(image == null)
			{
				// The image couldn't be loaded so just make up an image
				float pointSize = UnitConversionUtil.InchesToPoints(2f);
				originalSize = new SizeF(pointSize, pointSize);
				// Assigning Size also copies the new Bounds into metaData through the Size setter.
				Size = new SizeF(2, 2);
			}
		}

		/// <summary>
		/// Identity matrix except that alpha is multiplied by transparency, so 0.5 halves each
		/// pixel's opacity.
		/// </summary>
		protected ColorMatrix GenerateColorMatrix(float transparency)
		{
			return new ColorMatrix(new float[][]{
															new float[] {1, 0, 0, 0, 0},
															new float[] {0, 1, 0, 0, 0},
															new float[] {0, 0, 1, 0, 0},
															new float[] {0, 0, 0, transparency, 0},
															new float[] {0, 0, 0, 0, 1}});
		}

		#endregion

		#region Properties

		public ImageGadgetMetaData MetaData
		{
			get { return metaData; }
			set { metaData = value; }
		}

		public SizeF OriginalSize
		{
			get { return originalSize; }
			set { originalSize = value; }
		}

		public Image Image
		{
			get { return image; }
		}

		public LayoutPosition PositionLayout
		{
			get { return metaData.LayoutPosition; }
			set { metaData.LayoutPosition = value; }
		}

		public String FileName
		{
			get { return metaData.FileName; }
		}

		public float Transparency
		{
			get { return metaData.Transparency; }
			set { metaData.Transparency = value; }
		}

		public Color BackgroundColor
		{
			get { return metaData.BackgroundColor; }
		}

		public ImageGadgetBorder Border
		{
			get { return metaData.Border; }
			set { metaData.Border = value; }
		}

		#endregion

		#region DrawingStuff

		/// <summary>
		/// With a picture, it dispatches on LayoutPosition; STRETCH and any unknown value fill
		/// LogicalBounds exactly. Without a picture, it draws a white box with a red X and the
		/// error text holding the file name and full path.
		/// </summary>
		public override void DrawMidground(Object sender, DrawableEventArgs eventArgs)
		{
			if (image != null)
			{
				RectangleF logicalBounds = LogicalBounds;
				RectangleF destRect = logicalBounds;
				switch (metaData.LayoutPosition)
				{
					case LayoutPosition.CENTER:
						{
							DrawCenter(eventArgs, logicalBounds, destRect);
							break;
						}
					case LayoutPosition.TILE:
						{
							DrawTile(eventArgs, destRect);
							break;
						}
					case LayoutPosition.ZOOM:
						{
							DrawZoom(eventArgs, destRect);
							break;
						}
					case LayoutPosition.TOP:
						{
							DrawTop(eventArgs, logicalBounds, destRect);
							break;
						}
					case LayoutPosition.STRETCH:
					default:
						{
							DrawImage(eventArgs.Graphics, image, destRect, GetDrawingTransparency());
							break;
						}
				}
			}
			else
			{
				Pen redMissingImagePen = new Pen(Brushes.Red);
				redMissingImagePen.Width = 0;
				using(redMissingImagePen)
				{
					RectangleF logicalBounds = LogicalBounds;
					SizeF pointSize = eventArgs.Graphics.PointSize;
					// Shrinks the box by one point on each side so the zero-width pen stays inside
					// the gadget's bounds.
					pointSize.Width = -1 * pointSize.Width;
					pointSize.Height = -1 * pointSize.Height;
					logicalBounds.Inflate(pointSize);

					eventArgs.Graphics.DrawRectangle(redMissingImagePen, Brushes.White, logicalBounds);
					eventArgs.Graphics.DrawLine(redMissingImagePen, logicalBounds.Left, logicalBounds.Top, logicalBounds.Right, logicalBounds.Bottom);
					eventArgs.Graphics.DrawLine(redMissingImagePen, logicalBounds.Right, logicalBounds.Top, logicalBounds.Left, logicalBounds.Bottom);

					Font fileNameFont = FontFactory.CreateFont("Arial", 12f);
					using (fileNameFont)
					{
						String fileNameString = String.Format(GlobalStrings.ImageFileError, Path.GetFileName(metaData.FileName)) + String.Format("{0}{1}", Environment.NewLine, metaData.FileName);
						eventArgs.Graphics.DrawString(fileNameString, fileNameFont, Brushes.Black, logicalBounds, StringFormat.GenericDefault);
					}
				}
			}

			base.DrawMidground(sender,eventArgs);
		}

		/// <summary>
		/// Scales the picture to cover the whole box, keeping the aspect ratio, and centers it, so
		/// it may extend past the box. Example: box 2x4, picture 100x50. The square becomes 4x4,
		/// then 4x2. Height 2 is less than 4, so heightMod is 2 and the result is 8x4. X shifts by
		/// (2-8)/2 = -3.
		/// </summary>
		protected virtual void DrawZoom(DrawableEventArgs eventArgs, RectangleF destRect)
		{
			destRect.Width = Math.Max(destRect.Width, destRect.Height);
			destRect.Height = destRect.Width;

			float heightMod = 1;
			float widthMod = 1;
			SizeF imageSize = new SizeF(image.Width, image.Height);
			if(imageSize.Width < imageSize.Height)
			{
				widthMod = imageSize.Width/imageSize.Height;
				destRect.Width *= widthMod;
			} 
			else 
			{
				heightMod = imageSize.Height/imageSize.Width;
				destRect.Height *= heightMod;
			}

			if(destRect.Width < LogicalBounds.Width)
			{
				widthMod = LogicalBounds.Width/destRect.Width;
			}

			if(destRect.Height < LogicalBounds.Height)
			{
				heightMod = LogicalBounds.Height/destRect.Height;
			}


			// The larger factor wins so both sides reach at least the box size. An unchanged
			// heightMod or widthMod below 1 loses to the other factor of 1.
			float largestMod = Math.Max(heightMod,widthMod);
			destRect.Width *= largestMod;
			destRect.Height *= largestMod;

			destRect.X += (LogicalBounds.Width - destRect.Width)/2;
			destRect.Y += (LogicalBounds.Height - destRect.Height)/2;

			DrawImage(eventArgs.Graphics, image, destRect, GetDrawingTransparency());
		}
				
		/// <summary>
		/// Each tile has the picture's physical size, pixels divided by DPI to give inches,
		/// converted to device units. Rows and columns round up, so the last tiles may extend past
		/// the box. Example: width 5 with tiles 2 wide gives 3 columns.
		/// </summary>
		protected virtual void DrawTile(DrawableEventArgs eventArgs, RectangleF destRect)
		{
			SizeF imageSize = new SizeF(image.Width/image.HorizontalResolution, image.Height/image.VerticalResolution);

			imageSize = eventArgs.Graphics.SizeFromInchesToDevice(imageSize);

			int rows = (int) Math.Ceiling(destRect.Height/imageSize.Height);
			int cols = (int) Math.Ceiling(destRect.Width/imageSize.Width);

			destRect.Width = imageSize.Width;
			destRect.Height = imageSize.Height;

			for(int x = 0; x < cols; x++)
			{
				destRect.X = LogicalBounds.X + (destRect.Width*x);
				for(int y = 0; y < rows; y++)
				{
					destRect.Y = LogicalBounds.Y + (destRect.Height*y);
					DrawImage(eventArgs.Graphics, image, destRect, GetDrawingTransparency());
				}
			}
		}

		/// <summary>
		/// A selected gadget is drawn at three quarters of its stored opacity; for example, 1.0
		/// becomes 0.75.
		/// </summary>
		protected virtual float GetDrawingTransparency()
		{
			float totalTransparency = Transparency;
			if(selected)
			{
				totalTransparency *= .75f;
			}
			return totalTransparency;

		}

		/// <summary>
		/// Fits the picture inside the box, keeping the aspect ratio, and centers the unused space.
		/// It starts from a square on the shorter side, applies the aspect ratio, then grows by the
		/// smaller relative spare room. Example: box 4x2, picture 50x100. The square is 2x2, then
		/// 1x2. Extra width is 3/1 and extra height is 0/2, so finalMod is 1 and the picture is
		/// drawn 1x2 at X+1.5.
		/// </summary>
		protected virtual void DrawCenter(DrawableEventArgs eventArgs, RectangleF logicalBounds, RectangleF destRect)
		{
			if (destRect.Height > destRect.Width)
			{
				destRect.Height = destRect.Width;
			} 
			else 
			{
				destRect.Width = destRect.Height;
			}
			SizeF imageSize = new SizeF(image.Width, image.Height);
			float heightMod = 1;
			float widthMod = 1;
			if(imageSize.Width < imageSize.Height)
			{
				widthMod = imageSize.Width/imageSize.Height;
				destRect.Width *= widthMod;
			} 
			else 
			{
				heightMod = imageSize.Height/imageSize.Width;
				destRect.Height *= heightMod;
			}

			float extraWidth = logicalBounds.Width - destRect.Width;
			float extraHeight = logicalBounds.Height - destRect.Height;
			if(extraWidth != 0 || extraHeight != 0)
			{
				float finalMod = 1;
				if((extraWidth/destRect.Width) < (extraHeight/destRect.Height))
				{
					finalMod = (float)(1 + (extraWidth/destRect.Width));
				}
				else
				{
					finalMod = (float)(1 + (extraHeight/destRect.Height));
				}
				destRect.Width *= finalMod;
				destRect.Height *= finalMod;
			}
			destRect.X += (logicalBounds.Width - destRect.Width)/2;
			destRect.Y += (logicalBounds.Height - destRect.Height)/2;

			float totalTransparency = GetDrawingTransparency();

			DrawImage(eventArgs.Graphics, image, destRect, totalTransparency);
		}

		/// <summary>
		/// Same covering scale as DrawZoom, but centered only horizontally, so the picture stays
		/// aligned to the top and any overflow hangs below.
		/// </summary>
		protected virtual void DrawTop(DrawableEventArgs eventArgs, RectangleF logicalBounds, RectangleF destRect)
		{
			destRect.Width = Math.Max(destRect.Width, destRect.Height);
			destRect.Height = destRect.Width;

			SizeF imageSize = new SizeF(image.Width, image.Height);
			float heightMod = 1;
			float widthMod = 1;
			if(imageSize.Width < imageSize.Height)
			{
				widthMod = imageSize.Width/imageSize.Height;
				destRect.Width *= widthMod;
			} 
			else 
			{
				heightMod = imageSize.Height/imageSize.Width;
				destRect.Height *= heightMod;
			}

			if(destRect.Width < LogicalBounds.Width)
			{
				widthMod = LogicalBounds.Width/destRect.Width;
			}

			if(destRect.Height < LogicalBounds.Height)
			{
				heightMod = LogicalBounds.Height/destRect.Height;
			}

			float largestMod = Math.Max(heightMod,widthMod);
			destRect.Width *= largestMod;
			destRect.Height *= largestMod;

			destRect.X += (logicalBounds.Width - destRect.Width)/2;

			DrawImage(eventArgs.Graphics, image, destRect, GetDrawingTransparency());
		}

		protected virtual void DrawImage(IChartRenderer graphics, Image image, RectangleF destRect, float transparency)
		{
			graphics.DrawImage(image, destRect, transparency);

			if (metaData.Border != ImageGadgetBorder.NONE)
			{
				// Layouts may draw past LogicalBounds, so the border follows the visible part of
				// the picture. TOP and ZOOM cover the box, so their border is the box itself.
				RectangleF borderRect = RectangleF.Intersect(LogicalBounds, destRect);
				LayoutPosition curLayoutPosition = metaData.LayoutPosition;
				if (curLayoutPosition == LayoutPosition.TOP || curLayoutPosition == LayoutPosition.ZOOM)
				{
					borderRect = LogicalBounds;
				}

				switch (metaData.Border)
				{
					case ImageGadgetBorder.SINGLE:
					case ImageGadgetBorder.DOUBLE:
						{
							DrawSimpleBorder(graphics, borderRect);
							break;
						}
					case ImageGadgetBorder.SINGLE_3D:
					case ImageGadgetBorder.DOUBLE_3D:
						{
							Draw3DBorder(graphics, borderRect);
							break;
						}
					default:
						{
							break;
						}
				}
			}
		}

		/// <summary>
		/// SINGLE_3D draws the frame with reverse false; DOUBLE_3D draws it reversed.
		/// </summary>
		private void Draw3DBorder(IChartRenderer graphics, RectangleF borderRect)
		{
			bool reverse = true;
			if (metaData.Border == ImageGadgetBorder.SINGLE_3D)
			{
				reverse = false;
			}
			GraphicsUtils.Draw3DFrame(graphics, borderRect, .125F, Color.SaddleBrown, reverse);
		}

		/// <summary>
		/// A white inset rectangle goes under the thinner black one. DOUBLE adds a second black
		/// rectangle inset by 1/32 on each side.
		/// </summary>
		private void DrawSimpleBorder(IChartRenderer graphics, RectangleF borderRect)
		{
			using (Pen borderPen = new Pen(Brushes.White))
			{
				borderPen.Width = .03125f;
				borderPen.Alignment = PenAlignment.Inset;
				graphics.DrawRectangle(borderPen, null, borderRect);
			}
			using (Pen borderPen = new Pen(Brushes.Black))
			{
				borderPen.Width = .02f;
				borderPen.Alignment = PenAlignment.Inset;
				if (metaData.Border == ImageGadgetBorder.SINGLE || metaData.Border == ImageGadgetBorder.DOUBLE)
				{
					graphics.DrawRectangle(borderPen, null, borderRect);
				}

				if (metaData.Border == ImageGadgetBorder.DOUBLE)
				{
					borderPen.Width = .4f / 38.4f;
					borderRect.Inflate(-.03125F, -.03125f);
					graphics.DrawRectangle(borderPen, null, borderRect);
				}
			}
		}

		/// <summary>
		/// Draws the highlight two points outside rect. If that would fall outside the clip area,
		/// it draws one point inside instead so the outline stays visible.
		/// </summary>
		public override void DrawSelectionRectangle(IChartRenderer graphics, RectangleF rect)
		{
			if(selected)
			{
				SizeF pointSize = graphics.PointSize;
				float strokeWidth = pointSize.Width*2f;
				pointSize.Width = pointSize.Width*2f;
				pointSize.Height = pointSize.Height*2f;
				RectangleF expandedRect = RectangleF.Inflate(rect, pointSize.Width, pointSize.Height);
				RectangleF clipRect = graphics.ClipBounds;
				using (Pen selectionPen = new Pen(SystemBrushes.Highlight))
				{
					selectionPen.Width = strokeWidth;
					if (!clipRect.Contains(expandedRect))
					{
						expandedRect = RectangleF.Inflate(rect, pointSize.Width / -2f, pointSize.Height / -2f);
						selectionPen.Alignment = PenAlignment.Center;
					}
					graphics.DrawRectangle(selectionPen, null, expandedRect);
				}
			}
		}

		#endregion DrawingStuff
		
		public override String ToString()
		{
			return imageName;
		}

		public String ImageName
		{
			get { return imageName; }
		}

		#region Save/Restore

		/// <summary>
		/// Wraps the metadata's inner XML in an ImageGadget element, the element that
		/// ImageGadgetMetaDataFactory looks for.
		/// </summary>
		public String GetXML()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("<ImageGadget>");
			builder.Append(metaData.GettInnerXML());
			builder.Append("</ImageGadget>");
			return builder.ToString();
		}

		
		/// <summary>
		/// Looks for the file in this order: the stored path, then the executable's background
		/// images folder, then a recursive search of the project folder. The project folder counts
		/// only when exactly one file matches. The method returns null when none of these finds the
		/// file.
		/// </summary>
		public static ImageGadget FromXML(String xml)
		{
			ImageGadgetMetaData metaData = ImageGadget.ImageGadgetMetaDataFactory(xml);
			bool validFilePath = true;
			if (!File.Exists(metaData.FileName))
			{
				validFilePath = false;
				String fileName = System.IO.Path.GetFileName(metaData.FileName);
				String defImagePath = Utils.GetExecutableBackgroundImagesFilePath();
				String finalFilePath = String.Format(@"{0}\{1}", defImagePath, fileName);
				if (File.Exists(finalFilePath))
				{
					metaData.FileName = finalFilePath;
					validFilePath = true;
				}
				else
				{
					String projectFile = Settings.Default.ProjectFolder;
					String[] files = System.IO.Directory.GetFiles(projectFile, fileName, System.IO.SearchOption.AllDirectories);
					if (files.Length == 1)
					{
						metaData.FileName = files[0];
						validFilePath = (true);
					}
				}
			}

			ImageGadget button = null;
			if (validFilePath)
			{
				button = ImageGadget.ImageGadgetFactory(metaData);
			}

			return button;
		}

		public static FileInfo FindMissingFile(String fileName)
		{
			var searchPaths = ImageFileUtils.GetImagesAlternateDirectories();
			return ImageFileUtils.FindFirstMatchingFile(fileName, searchPaths, SearchOption.AllDirectories);
		}

		#endregion Save/Restore

		#region Positioning

		/// <summary>
		/// The GRAPHICSGENERATOR entry is read before base.GadgetLoaded runs. For free layout
		/// (NONE), the gadget is then moved inside the area that AddPageUser collected.
		/// </summary>
		public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
		{
			if (ShouldHandleEvent(eventArgs))
			{
				if (eventArgs.Keys.Contains(EventArgConstants.GRAPHICSGENERATOR))
				{
					graphicsGenerator = (IGraphicsGenerator)eventArgs[EventArgConstants.GRAPHICSGENERATOR];
				}
				base.GadgetLoaded(eventArgs);

				if (eventArgs.Keys.Contains(EventArgConstants.METACHART))
				{
					var chart = (MetaChart)eventArgs[EventArgConstants.METACHART];
					if (chart.ChartOptions.Layout == ChartLayoutTypes.NONE)
					{
						ConstrainPosition(constrainedArea);
					}
				}
			}
		}

		/// <summary>
		/// For free layout, the allowed area grows into the union of the content bounds of every
		/// page this gadget is added to.
		/// </summary>
		public override void AddPageUser(Page page)
		{
			base.AddPageUser(page);
			if (page.ChartOptions.Layout == ChartLayoutTypes.NONE)
			{
				if (constrainedArea.IsEmpty)
				{
					constrainedArea = page.MiddleView.ContentLogicalBounds;
				}
				else
				{
					constrainedArea = RectangleF.Union(constrainedArea, page.MiddleView.ContentLogicalBounds);
				}
			}
		}

		public override void ConstrainPosition(RectangleF area)
		{
			base.ConstrainPosition(area);
			MoveIntoArea(area);
		}

		protected virtual void MoveIntoArea(RectangleF area)
		{
			RectangleF bBox = Bounds;
			bBox = GraphicsUtils.MoveRectangleIntoArea(bBox, area);
			Location = bBox.Location;
		}

		/// <summary>
		/// While the gadget is selected, only the visible order changes; realZOrder and the
		/// metadata keep the value to restore.
		/// </summary>
		public override int ZOrder
		{
			get
			{
				return base.ZOrder;
			}
			set
			{
				if (!selected)
				{
					realZOrder = value;
					metaData.ZOrder = value;
				}
				base.ZOrder = value;
			}
		}

		/// <summary>
		/// The stored order is always updated. The visible order changes only when the gadget is
		/// not selected, because selection holds it at 20000.
		/// </summary>
		public int RealZOrder
		{
			get
			{
				return realZOrder;
			}
			set
			{
				if (!selected)
				{
					zOrder = value;
				}
				realZOrder = value;
				metaData.ZOrder = value;
			}
		}

		public override void Select()
		{
			ChangeZOrderIfNeeded();
			base.Select();
		}

		/// <summary>
		/// Runs only on the first selection, so realZOrder is not overwritten by the lifted value
		/// 20000. It re-sorts so the gadget draws last.
		/// </summary>
		private void ChangeZOrderIfNeeded()
		{
			if (!selected)
			{
				realZOrder = zOrder;
				zOrder = 20000;
				SortUsersGadgets();
			}
		}

		/// <summary>
		/// The lift or restore happens before base.Selected changes, because both branches test the
		/// old selected flag.
		/// </summary>
		public override bool Selected
		{
			get
			{
				return base.Selected;
			}
			set
			{
				if (value)
				{
					ChangeZOrderIfNeeded();
				}
				else if (selected)
				{
					// ZOrder dropped
					zOrder = realZOrder;
					SortUsersGadgets();
				}

				base.Selected = value;
			}
		}

		public override bool Selectable
		{
			get
			{
				return base.Selectable;
			}
			set
			{
				base.Selectable = value;
			}
		}

		/// <summary>
		/// Changes to Size, Bounds and Location all copy the final Bounds into metaData so the
		/// gadget saves in its current geometry.
		/// </summary>
		public override SizeF Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
				CheckMinimumSize();
				metaData.Bounds = Bounds;
			}
		}

		/// <summary>
		/// Raises each dimension separately to at least 0.25; for example, 0.1x3 becomes 0.25x3. It
		/// writes to base.Size, which skips the overriding setter and cannot recurse.
		/// </summary>
		private void CheckMinimumSize()
		{
			SizeF mySize = Size;
			bool setRectangle = false;
			if (mySize.Width < minimumSize.Width)
			{
				mySize.Width = minimumSize.Width;
				setRectangle = true;
			}
			if (mySize.Height < minimumSize.Height)
			{
				mySize.Height = minimumSize.Height;
				setRectangle = true;
			}
			if (setRectangle)
			{
				base.Size = mySize;
			}
		}

		public override RectangleF Bounds
		{
			get
			{
				return base.Bounds;
			}
			set
			{
				base.Bounds = value;
				CheckMinimumSize();
				metaData.Bounds = Bounds;
			}
		}

		public override PointF Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
				metaData.Bounds = Bounds;
			}
		}

		public static void SortByZOrder<T>(List<T> gadgets) where T : IGadget
		{
			gadgets.Sort(new ImageGadgetZOrderComparer<T>());
		}

		public static void SortByRealZOrder<T>(List<T> gadgets) where T : IGadget
		{
			gadgets.Sort(new ImageGadgetRealZOrderComparer<T>());
		}

		#endregion Positioning
	}

	/// <summary>
	/// Sorts ascending by the visible ZOrder, so a selected image gadget at 20000 comes last.
	/// </summary>
	public class ImageGadgetZOrderComparer<T> : IComparer<T>
		where T : IGadget
	{
		#region IComparer Members

		public int Compare(T x, T y)
		{
			int retValue = 0;
			if (x.ZOrder > y.ZOrder)
			{
				retValue = 1;
			}
			else if (x.ZOrder < y.ZOrder)
			{
				retValue = -1;
			}
			return retValue;
		}

		#endregion
	}

	/// <summary>
	/// Uses RealZOrder for image gadgets, so a selected gadget sorts at its saved position rather
	/// than at 20000. Other gadgets use ZOrder.
	/// </summary>
	public class ImageGadgetRealZOrderComparer<T> : IComparer<T>
		where T : IGadget
	{
		#region IComparer Members

		public int Compare(T x, T y)
		{
			int retValue = 0;

			int xZOrder = x.ZOrder;
			ImageGadget xImageGadet = x as ImageGadget;
			if (xImageGadet != null)
			{
				xZOrder = xImageGadet.RealZOrder;
			}

			
			int yZOrder = y.ZOrder;
			ImageGadget yImageGadet = y as ImageGadget;
			if (yImageGadet != null)
			{
				yZOrder = yImageGadet.RealZOrder;
			}

			if (xZOrder > yZOrder)
			{
				retValue = 1;
			}
			else if (xZOrder < yZOrder)
			{
				retValue = -1;
			}
			return retValue;
		}

		#endregion
	}
}
