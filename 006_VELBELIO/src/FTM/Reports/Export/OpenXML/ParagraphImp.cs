/*
 * Builds one WordprocessingML paragraph for the report exporter behind IParagraph, appending runs
 * for text, tabs, PAGE and NUMPAGES fields, index entries and PNG or EMF images. Each Add method
 * appends to the end of the paragraph, so content appears in call order. Style names, image parts
 * and image ids come from the shared OpenXMLDocPart. When built over an XmlWriter the paragraph is
 * only written out on Dispose, so it must be disposed after the last Add.
 */
namespace FTM.Reports.Export.OpenXML {
	using System;
	using System.Xml;
	using System.Linq;
	using FTM.BaseWPF.Reports.Document;
	using DocumentFormat.OpenXml;
	using WP = DocumentFormat.OpenXml.Wordprocessing;
	using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
	using A = DocumentFormat.OpenXml.Drawing;
	using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
	#pragma warning disable 1591
	
	class ParagraphImp: IParagraph {
		OpenXMLDocPart _part;
		/// <summary>
		/// Null when the paragraph was passed in directly; then Dispose writes nothing.
		/// </summary>
		XmlWriter _writer;
		WP.Paragraph _par;

		public IParagraphFormat Format { get; private set; }

		internal ParagraphImp(WP.Paragraph par, OpenXMLDocPart part) {
			_part = part;
			_par = par;
			// Paragraph properties must be the paragraph's first child, so they are prepended;
			// SetStyleId later looks them up there.
			Format = new ParagraphFormatImp(_par.PrependChild(new WP.ParagraphProperties()));
		}

		internal ParagraphImp(XmlWriter writer, OpenXMLDocPart part)
			: this(new WP.Paragraph(), part) {
			_writer = writer;
		}

		public void Dispose() {
			if(_writer != null) _par?.WriteTo(_writer);
		}

		public void SetStyleId(ParagraphStyleID id) {
			var prop = _par.ChildElements.First<WP.ParagraphProperties>();
			// The properties added in the constructor are normally found; if they were removed,
			// the call does nothing.
			if(prop != null) prop.ParagraphStyleId = new WP.ParagraphStyleId() { Val = _part.GetStyleIDString(id.ID) };
		}

		internal void AddPageBreakBefore() {
			(Format as ParagraphFormatImp)?.SetAddPageBreakBefore();
		}
		
		public IRunFormat AddText(string text) { return AddStyledText(text, null); }
	
		public IRunFormat AddStyledText(string text, RunStyleID id) {
			var run = _par.AppendChild(new WP.Run());
			// Preserve keeps leading and trailing spaces in the text instead of letting them
			// collapse.
			var t = new WP.Text(text) { Space = new EnumValue<SpaceProcessingModeValues>(SpaceProcessingModeValues.Preserve) };
			run.AppendChild(t);
			
			// A freshly created run has no properties yet, so this always creates them and the
			// returned format edits them in place.
			var runProp = run.RunProperties ?? (run.RunProperties = new WP.RunProperties());
			
			if(id != null) runProp.RunStyle = new WP.RunStyle() { Val = _part.GetStyleIDString(id.ID) };
				
			return new RunFormatImp(runProp);
		}

		public void AddTab() {
			var r = _par.AppendChild(new WP.Run());
			r.Append(new WP.TabChar());
		}
		
		public void AddField(FieldType field) {
			string name = null;
			
			switch(field) {
				case FieldType.PageNumber: 	 name = "PAGE"; break;
				case FieldType.TotalPageCount: name = "NUMPAGES"; break;
			}
			
			// Field types other than page number and total page count append nothing.
			if(name == null) return;
			
			// The field is written as begin, code and end runs, with no separate cached result.
			_par.AppendChild(new WP.Run())
				.AppendChild(new WP.FieldChar() { FieldCharType = WP.FieldCharValues.Begin});
			
			_par.AppendChild(new WP.Run())
				.AppendChild(new WP.FieldCode(name));
				
			_par.AppendChild(new WP.Run())
				.AppendChild(new WP.FieldChar() { FieldCharType = WP.FieldCharValues.End});
		}
		
		public void AddImage(IImageSource src, double? w, double? h) {
			var partId = _part.TryAddImage(src);
			// If the part could not store the image, nothing is appended.
			if(partId == null) return;
			
			var aspectRatio = src.Width / src.Height;
			
			// calculate it so width or height units will fit in
			// if none defined try to calc from image width and height
			if(!w.HasValue && !h.HasValue) { 
				w = src.Width;
				h = src.Height;
			} else if(!w.HasValue) {
				// A missing side is scaled from the given one; for a 200x100 source and h = 50, w
				// becomes 100.
				w = (src.Width * h)/src.Height;
			} else if(!h.HasValue) {
				h = (src.Height * w)/src.Width;
			} else {
				// here we have both w and h
				var ratio = w / h;
				
				// if ratio < src.Ratio then calc the missing, height
				// else calc the missing, width
				if(ratio < aspectRatio && ratio is double) {
					// The requested box is narrower than the image, so width is kept and height
					// shrinks; for a 200x100 source in a 100x100 box, h becomes 50.
					h = (src.Height * w)/src.Width;
				} else {
					// Otherwise height is kept and width shrinks, so the image still fits inside
					// the requested box.
					w = (src.Width * h)/src.Height;
				}
			}
			
			var element = (OpenXmlElement) null;
			
			var imgId = (UInt32Value) _part.GetNextImageId();
			
			// Image types other than PNG and EMF append no run.
			switch(src.Type) {
				case ImageType.PNG: element = CreatePNGElement(w.Value, h.Value, imgId, partId); break;
				case ImageType.EMF: element = CreateEMFElement(w.Value, h.Value, imgId, partId); break;
			}
			
			if(element != null) {
				_par.AppendChild(new WP.Run(element));
			}
		}

		/// <summary>
		/// Builds an inline DrawingML picture; the same imgId names both property sets and partId
		/// links the blip to the stored image part.
		/// </summary>
		OpenXmlElement CreatePNGElement(double w, double h, uint imgId, string partId) {
			// 9525 EMUs per 96-dpi pixel, so w and h are taken as pixels here, as for EMF; w = 10 gives Cx = 95250.
			const int FACTOR = 9525;
			var name = "Picture " + imgId.ToString();
			
			return new DocumentFormat.OpenXml.Wordprocessing.Drawing(
				new DW.Inline(new DW.Extent() { Cx = (long) w * FACTOR, Cy = (long) h * FACTOR },
					new DW.EffectExtent() {LeftEdge = 0L, TopEdge = 0L, RightEdge = 0L, BottomEdge = 0L},
					new DW.DocProperties() {Id = imgId, Name = name},
					new DW.NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks() { NoChangeAspect = true}),
					new A.Graphic(
						new A.GraphicData(
							new PIC.Picture(
								new PIC.NonVisualPictureProperties(
									new PIC.NonVisualDrawingProperties() { Id = imgId, Name = name },
									new PIC.NonVisualPictureDrawingProperties(new A.PictureLocks() { NoChangeAspect = DocumentFormat.OpenXml.BooleanValue.FromBoolean(true), NoChangeArrowheads = DocumentFormat.OpenXml.BooleanValue.FromBoolean(true) })
								),
								new PIC.BlipFill(
									new A.Blip() { Embed = partId },
									new A.Stretch(new A.FillRectangle())
								),
								new PIC.ShapeProperties(
									new A.Transform2D(
										new A.Offset() { X = 0L, Y = 0L },
										new A.Extents() { Cx = (long) w * FACTOR, Cy = (long) h * FACTOR }),
									new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }) { BlackWhiteMode = A.BlackWhiteModeValues.Auto }
							)
						) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }
					) 
				) { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U }
			);
		}

		/// <summary>
		/// Builds a VML picture sized in points, converting 96-dpi pixels at 72/96 and truncating:
		/// w = 101 gives 75.75, written as 75pt.
		/// </summary>
		OpenXmlElement CreateEMFElement(double w, double h, uint imgId, string partId) {
			return new WP.Picture(
				new DocumentFormat.OpenXml.Vml.Shape(
				new DocumentFormat.OpenXml.Vml.ImageData() { RelationshipId = partId, Title = "Picture_" + imgId.ToString() }
				) { Id = imgId.ToString(), Style = string.Format("width:{0}pt;height:{1}pt", (int) Math.Truncate(w * 72 / 96.0), (int) Math.Truncate(h * 72 / 96.0)) }				
			);
		}
		
		/// <summary>
		/// Writes an XE index-entry field whose code, read across the runs, is  XE "text" .
		/// </summary>
		public void AddIndexedText(string text, IndexOptions options) {
			_par.AppendChild(new WP.Run())
				.AppendChild(new WP.FieldChar() { FieldCharType = WP.FieldCharValues.Begin});
			
			_par.AppendChild(new WP.Run())
				.AppendChild(new WP.FieldCode(" XE \""));
			
			_par.AppendChild(new WP.Run())
				.AppendChild(new WP.FieldCode(text));
			
			_par.AppendChild(new WP.Run())
				.AppendChild(new WP.FieldCode("\" "));
			
			_par.AppendChild(new WP.Run())
				.AppendChild(new WP.FieldChar() { FieldCharType = WP.FieldCharValues.End});
		}
	}
}
