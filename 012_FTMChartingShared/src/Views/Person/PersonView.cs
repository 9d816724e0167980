using System;

using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;

using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;


using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;


namespace FTM.Charting.Shared.Views.Person
{
	/// <summary>
    /// Summary description for PersonView.
    /// </summary>
    public class PersonView: ViewRect, IDisposable, ICloneable, IKey
    {
		
		/// <summary>
		/// Used by SizeTheSMLDoc. CAN_CHANGE follows the text, CAN_BE_LARGER caps growth at the
		/// constraint, CAN_BE_SMALLER keeps at least the constraint, and CAN_NOT_CHANGE keeps the
		/// current size.
		/// </summary>
		public enum GrowOptions
		{
			CAN_NOT_CHANGE,
			CAN_CHANGE,
			CAN_BE_LARGER,
			CAN_BE_SMALLER,
		}

		/// <summary>
		/// The values are passed as ints to GetBoxOptions to pick the box style.
		/// </summary>
		public enum MARKS
		{
			UNMARKED			= 0,
			MARKING_1			= 1,
			MARKING_2			= 2,
			MARKING_3			= 3
		}
		
        /// <summary>
        /// DIRECT_LINE is the two flags combined, so test with a mask when either relation should
        /// match.
        /// </summary>
        [Flags()]
        public enum DirectRelationshipType
        {
            NONE                = 0x00,
            DIRECT_DESCENDANT   = 0x01,
            DIRECT_ANCESTOR     = 0x02,
            DIRECT_LINE         = 0x03				// Both descendant and ancestor
        }
        
		//
		// attributes
		//
		
		static protected FTM.Charting.Shared.Utilities.CitationManager citationManager = new FTM.Charting.Shared.Utilities.CitationManager();
		
		protected PersonViewPresenter _presenter;
		
		// passed in
		protected IPerson				person			= null;
		protected int					internalID;
		protected int					ahnentafelNumber;
		protected string				generationID	= string.Empty; // allows for 15-16 generations with ahnentafel numebrs
		
		// views
		protected ViewRect				leftView;
		protected SMLViewRect			middleView;
		protected ViewRect				rightView;
		
		// stored sizes for adjusting the content gadgets
		protected float					leftViewWidth;
		protected float					rightViewWidth;
		protected float					imageWidth;

		// Drop Shadow to cut off from margins, so that the shadow will draw correctly and entirely.
		protected SizeF					maginsShadowOffset;

		// display attributes
		protected FontsBrushesPensAndStuff fontsBrushesPens;
		protected PersonView.DirectRelationshipType directRelationship;
		protected bool					displaySharedFacts;
		protected bool					drawLightened;
		protected PersonView.MARKS		marking;
		protected float					radianRotationAngle;
		protected bool					drawImage;
		protected bool					wrapFacts			= true;
		protected bool					loaded;

		// shared facts
		protected Dictionary<FactTypeID, IList<IFact>> sharedFacts = new Dictionary<FactTypeID, IList<IFact>>();
		
		protected Sex					sex					= Sex.Unknown;	// person.Sex already caches
		
        protected int					duplicateNumber		= -1;

 		protected IList<PageIndicatorGadget> pigs           = new List<PageIndicatorGadget>();
		
		protected BackgroundPersonImageGadget backgroundPersonImageGadget;
		private IDisposable				_oldTransform;
		protected RectangleF			cachedRenderedBounds = RectangleF.Empty;
		
		// *** CONSTRUCTORS ***

		public PersonView(IPerson person, bool displaySharedFacts, Dictionary<FactTypeID, IList<IFact>> sharedFacts,
                DirectRelationshipType directRelationship, RectangleF nodeBounds, int id, int ahnentafelNumber,
                BaseChartOptions chartOptions, FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator)
		{
			// Set Active On Actions
			this.AcceptAction( typeof(SingleClickActionEventArgs), true );
			this.AcceptAction( typeof(DoubleClickActionEventArgs), true );
			
			this.person					= person;
			this.directRelationship		= directRelationship;
			this.graphicsGenerator		= graphicsGenerator;
			this.zOrder					= 1;
			
			// Display settings
			this.fontsBrushesPens		= fontsBrushesPens;
			
			// setup the three views
			this.leftView				= new ViewRect();
			this.middleView				= new SMLViewRect();
			this.rightView				= new ViewRect();
			this.SetupSubviews();
			
			// set default options
			this._presenter				= new PersonViewPresenter(chartOptions);
			// The presenter must exist before AddSharedFacts and LoadPerson, which read its chart
			// options. LoadPerson must run after ahnentafelNumber and directRelationship are set,
			// because DetermineSex reads both.
			this._presenter.View		= this;
			
			//
			// Incoming data
			//
			
			// Other stuff
			this.internalID				= id;
			this.ahnentafelNumber		= ahnentafelNumber;
			
			//
			// load and setup the document with incoming data and options
			//
			
			// Shared Facts
			this.displaySharedFacts		= displaySharedFacts;
			this.AddSharedFacts(sharedFacts);
			
			// Person
			this.LoadPerson(person);
			
			// position the box
			this.Bounds					= nodeBounds;
			
			// size the box
			this.SetupSML(chartOptions);
			
			// Set last so any LoadIfNeeded triggered during construction still reloads.
			loaded = true;
		}

		/// <summary>
		/// Both poster branches keep the width and let the height follow the text. The poster
		/// constraint is only read by CAN_BE_LARGER, so neither branch applies it.
		/// </summary>
		private void SetupSML(BaseChartOptions chartOptions)
		{
			SizeF growthSizeConstraint		= SizeF.Empty;
			GrowOptions heightGrowOptions	= GrowOptions.CAN_NOT_CHANGE;
			GrowOptions widthGrowOptions	= GrowOptions.CAN_NOT_CHANGE;
			
			if ( chartOptions.Layout == ChartLayoutTypes.Poster ) {
				growthSizeConstraint = chartOptions.PersonNodeMinimumSize;
				
				// If someone wants 0,0 we'll assume CAN_CHANGE for posters
				if ( growthSizeConstraint == SizeF.Empty ) 
				{
					widthGrowOptions	= GrowOptions.CAN_NOT_CHANGE;
					heightGrowOptions	= GrowOptions.CAN_CHANGE;
				}
				else
				{
					widthGrowOptions	= GrowOptions.CAN_NOT_CHANGE;
					heightGrowOptions	= GrowOptions.CAN_CHANGE;
				}
			}
			else // Book
			{
				growthSizeConstraint	= chartOptions.PersonNodeSizeForBook;
				widthGrowOptions	= GrowOptions.CAN_NOT_CHANGE;
				heightGrowOptions	= GrowOptions.CAN_BE_SMALLER;
				// Zero height means a book box can shrink toward its text but never grow past its
				// current height.
				growthSizeConstraint.Height = 0;
			}
			
			this.SizeTheSMLDoc(widthGrowOptions, heightGrowOptions, growthSizeConstraint);
		}
		
		// place the views on top of each other
		private void SetupSubviews()
		{
			// Center/SML gadget. drawer is null, since the parent draw asks the SML to draw itself
			
			contentGadget.SetClipSetup(new ClipSetup(contentGadget.NullSetupClip));
			contentGadget.SetClipTeardown(new ClipTeardown(contentGadget.NullTeardownClip));
			
			// setup the left view

			leftView.SetDrawer(new FTM.Charting.Shared.Drawing.Drawer(LeftViewDrawer));
			leftView.SetClipSetup(new ClipSetup(leftView.NullSetupClip));
			leftView.SetClipTeardown(new ClipTeardown(leftView.NullTeardownClip));
			
			leftView.ContentGadget.SetClipSetup(new ClipSetup(leftView.ContentGadget.NullSetupClip));
			leftView.ContentGadget.SetClipTeardown(new ClipTeardown(leftView.ContentGadget.NullTeardownClip));
			leftView.SetContentAdjust(new ContentGadgetAdjust(LeftViewContentGadgetAdjust));

			middleView.SetClipSetup(new ClipSetup(middleView.NullSetupClip));
			middleView.SetClipTeardown(new ClipTeardown(middleView.NullTeardownClip));
			
			// setup the right view
			rightView.SetDrawer(new FTM.Charting.Shared.Drawing.Drawer(RightViewDrawer));
			rightView.SetClipSetup(new ClipSetup(rightView.NullSetupClip));
			rightView.SetClipTeardown(new ClipTeardown(rightView.NullTeardownClip));
			
			rightView.ContentGadget.SetClipSetup(new ClipSetup(rightView.ContentGadget.NullSetupClip));
			rightView.ContentGadget.SetClipTeardown(new ClipTeardown(rightView.ContentGadget.NullTeardownClip));
			rightView.SetContentAdjust(new ContentGadgetAdjust(RightViewContentGadgetAdjust));
			
			// set default margins
			leftView.Margins	= new MarginsF( 2F/100, 2F/100, 2F/100, 2F/100);
			middleView.Margins	= new MarginsF( 2F/100, 2F/100, 2F/100, 0F);
			rightView.Margins	= new MarginsF( 2F/100, 2F/100, 2F/100, 2F/100);
			
			AddSubViews();
		}
		
		/// <summary>
		/// We use the views as gadgets.
		/// </summary>
		private void AddSubViews()
		{
			AddContentGadget(leftView);
			AddContentGadget(middleView);
			AddContentGadget(rightView);
		}
		
		/// <summary>
		/// We use the views as gadgets.
		/// </summary>
		private void RemoveSubViews()
		{
			if ( leftView != null )
				this.RemoveContentGadget(leftView);
			
			if ( middleView != null )
				this.RemoveContentGadget(middleView);
			
			if( rightView != null )
				this.RemoveContentGadget(rightView);
			
		}
		
		/// <summary>
		/// The copy shares the person, the ChartOptions and the fact objects, but gets fresh fact
		/// lists and subviews. DuplicateNumber and the page indicator gadgets are not copied: the
		/// copy starts at -1 with an empty list.
		/// </summary>
		public PersonView(PersonView src) : base((ViewRect)src)
		{
			// options
			drawLightened							= src.drawLightened;
			displaySharedFacts						= src.displaySharedFacts;
			marking									= src.marking;
			radianRotationAngle						= src.radianRotationAngle;
			drawImage								= src.drawImage;
			
			// values
			sex										= src.sex;
			
			// attributes
			person									= src.person;
			internalID								= src.internalID;
			ahnentafelNumber						= src.ahnentafelNumber;
			generationID							= src.generationID;
			
			// options
			_presenter								= new PersonViewPresenter(src._presenter.ChartOptions);
			_presenter.View							= this;
			maginsShadowOffset						= src.maginsShadowOffset;
			directRelationship						= src.directRelationship;
			leftViewWidth							= src.leftViewWidth;
			rightViewWidth							= src.rightViewWidth;
			imageWidth								= src.imageWidth;
			
			// display attributes
			fontsBrushesPens						= src.fontsBrushesPens;
			wrapFacts								= src.wrapFacts;
						
			// setup the three views
			leftView								= new ViewRect(src.leftView);
			middleView								= new SMLViewRect(src.middleView);
			rightView								= new ViewRect(src.rightView);
			this.SetupSubviews();
			
			// position the box
			Bounds									= src.Bounds;
			
			//
			// load and setup the document with incoming data and options
			//
			
			// Shared Facts
			sharedFacts								= new Dictionary<FactTypeID, IList<IFact>>();
			// Lists are rebuilt per key so clearing either view's lists leaves the other intact.
			foreach ( FactTypeID key in src.sharedFacts.Keys )
			{
				sharedFacts.Add(key, new List<IFact>());
				foreach ( IFact fact in src.sharedFacts[key] )
				{
					sharedFacts[key].Add( fact );
				}
			}
			
			// Person
			LoadPerson(person);
			
			// size the box
			BaseChartOptions chartOptions			= src._presenter.ChartOptions;
			SetupSML( chartOptions );
			
			loaded = true;
		}
		
		public IList<PageIndicatorGadget> PageIndicatorGadgets
		{
			get
			{
				return pigs;
			}
		}
		
		/// <summary>
		/// AdjustForBoxOptions must come first because the margins it resets feed
		/// CalculateBodyRect. Without a graphicsGenerator only the margins change and the box keeps
		/// its size.
		/// </summary>
		public void SizeTheSMLDoc(GrowOptions widthGrowOptions, GrowOptions heightGrowOptions, 
                                    SizeF growthSizeConstraint)
		{
			AdjustForBoxOptions();
			
			if ( graphicsGenerator != null )
			{
				RectangleF bounds = this.Bounds;
	
				// Set grow base - grow options override this.bounds which is assumed to have a size when sizing
				RectangleF sizeBaser = bounds;
				// The text is laid out at the origin. CAN_CHANGE opens that dimension to
				// float.MaxValue so the text is not wrapped there. CAN_NOT_CHANGE and
				// CAN_BE_SMALLER keep the current size as the limit.
				sizeBaser.X = 0;
				sizeBaser.Y = 0;
				switch ( widthGrowOptions )
				{
				case GrowOptions.CAN_CHANGE:
					sizeBaser.Width = float.MaxValue;
					break;
				case GrowOptions.CAN_BE_LARGER:
					sizeBaser.Width = growthSizeConstraint.Width;
					break;
				case GrowOptions.CAN_NOT_CHANGE:
					break;
				case GrowOptions.CAN_BE_SMALLER:
					break;
				}
				switch ( heightGrowOptions )
				{
				case GrowOptions.CAN_CHANGE:
					sizeBaser.Height = float.MaxValue;
					break;
				case GrowOptions.CAN_BE_LARGER:
					sizeBaser.Height = growthSizeConstraint.Height;
					break;
				case GrowOptions.CAN_NOT_CHANGE:
					break;
				case GrowOptions.CAN_BE_SMALLER:
					break;
				}
				sizeBaser = CalculateBodyRect(sizeBaser);
				sizeBaser.X = 0;
				sizeBaser.Y = 0;
				
				// Compile
				Graphics graphics = graphicsGenerator.CreateAndSetupGraphics();
				using ( graphics )
					SmlDoc.Compile(graphics, sizeBaser);
				
				SizeF textSize = SmlDocTextSize();
				
				// This converts the measured text size back to a full node size: side columns and
				// both sets of margins are added.
				textSize = CalculateNodeSizeFromTextSize(textSize);
				
				float minHeightWidth = 0;
				switch(widthGrowOptions)
				{
				case GrowOptions.CAN_NOT_CHANGE:
					break;
				case GrowOptions.CAN_CHANGE:
					Width = textSize.Width;
					break;
				// The result is clamped between the current size and the constraint. With a
				// current width of 2 and a constraint of 3, text 2.5 gives 2.5 and text 4 gives 3.
				case GrowOptions.CAN_BE_LARGER:
					minHeightWidth = Math.Max(textSize.Width, bounds.Width);
					textSize.Width = Math.Min(minHeightWidth, growthSizeConstraint.Width);
					Width = textSize.Width;
					break;
				case GrowOptions.CAN_BE_SMALLER:
					minHeightWidth = Math.Min(textSize.Width, bounds.Width);
					textSize.Width = Math.Max(minHeightWidth, growthSizeConstraint.Width);
					Width = textSize.Width;
					break;
				}
				switch(heightGrowOptions)
				{
				case GrowOptions.CAN_NOT_CHANGE:
					break;
				case GrowOptions.CAN_CHANGE:
					Height = textSize.Height;
					break;
				case GrowOptions.CAN_BE_LARGER:
					minHeightWidth = Math.Max(textSize.Height, bounds.Height);
					textSize.Height = Math.Min(minHeightWidth, growthSizeConstraint.Height);
					Height = textSize.Height;
					break;
				// The text height is capped at the current height and kept at least the
				// constraint. With the book constraint of 0 this is simply min(text, bounds):
				// bounds 1.2 with text 0.8 gives 0.8, and text 1.5 gives 1.2.
				case GrowOptions.CAN_BE_SMALLER:
					minHeightWidth = Math.Min(textSize.Height, bounds.Height);
					textSize.Height = Math.Max(minHeightWidth, growthSizeConstraint.Height);
					Height = textSize.Height;
					break;
				}
			}
		}

        #region ViewRect Overrides (Cloning)

        public object Clone()
		{
			return new PersonView(this);
		}
        #endregion
        #region  data/view manipulation
        
        /// <summary>
        /// Returns the sex of the person in the view.
        /// <see cref="TaldaTor.Shared.Interfaces.Sex"/>
        /// <see cref="Person"/>
        /// </summary>
        /// <value>The sex of the person.</value>
        public Sex Sex
		{
			get { return sex; }
		}

		public DirectRelationshipType DirectRelationship
		{
			get { return directRelationship; }
			set { directRelationship = value; }
		}

		/// <summary>
		/// Generates dim versions of view colors so that connected lines can be highlighted.
		/// Is forced to <c>false</c> when there is no <see cref="Person"/>.
		/// </summary>
		/// <value><c>true</c> if person is to appear dimmed; otherwise, <c>false</c>.</value>
		public bool DrawLightened
		{
			get { return drawLightened; }
			set 
			{
				if ( this.person != null )
					this.drawLightened = value;
				else
					this.drawLightened = false;
			}
		}

		/// <summary>
		/// <c>true</c> if any shared fact should be shown on the view.
		/// </summary>
		/// <value><c>true</c> if showing shared facts; otherwise, <c>false</c>.</value>
		public bool DisplaySharedFacts
		{
			get { return displaySharedFacts; }
			set { displaySharedFacts = value; }
		}

		/// <summary>
		/// User mark for view
		/// </summary>
		/// <value>The marking.</value>
		public MARKS Marking
		{
			get { return marking; }
			set { marking = value; }
		}
		
		/// <summary>
		/// Gets or sets the radian rotation angle used when drawing and hit testing.
		/// Default is 0.
		/// </summary>
		/// <value>The radian rotation angle.</value>
		public float RadianRotationAngle
		{
			get { return radianRotationAngle; }
			set { radianRotationAngle = value; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="PersonView"/> 
		/// is wrapping facts.
		/// </summary>
		/// <value><c>true</c> if wrapping is on; otherwise, <c>false</c>.</value>
		public bool WrapFacts
		{
			get { return wrapFacts; }
			set { wrapFacts = value; }
		}
		
		/// <summary>
		/// Gets the fonts brushes pens and stuff.
		/// </summary>
		/// <value>The fonts brushes pens and stuff.</value>
		public FontsBrushesPensAndStuff FontsBrushesPens { get { return fontsBrushesPens; } }
		
		
        /// <summary>
        /// Gets the person's ID.
        /// <see cref="TaldaTor.Shared.Interfaces.IID"/>
        /// <see cref="TaldaTor.Shared.Interfaces.IPerson"/>
        /// </summary>
        /// <value>The internal ID.</value>
        public int InternalID
        {
            get { return internalID; }
        }
		
        /// <summary>
        /// Gets or sets the ahnentafel number for the person.
        /// Can be used for output into charts.
        /// </summary>
        /// <value>The ahnentafel number.</value>
        public int AhnentafelNumber
        {
            get { return ahnentafelNumber; }
            set { ahnentafelNumber = value; }
        }

        /// <summary>
        /// Gets or sets the generation ID for the person. This allows for 
        /// more than the standard AhnentafelNumber for 15-16 generations.
        /// </summary>
        /// <value>The generation ID.</value>
        public string GenerationID
        {
            get { return generationID; }
            set { generationID = value; }
        }

        #endregion

        #region Drawing
		
		public void LeftViewDrawer( object sender, DrawableEventArgs eventArgs )
		{
			DrawSideView( eventArgs.Graphics, leftView, leftViewWidth );
		}
		
		public void RightViewDrawer( object sender, DrawableEventArgs eventArgs )
		{
			DrawSideView( eventArgs.Graphics, rightView, rightViewWidth );
		}
		
		/// <summary>
		/// Nothing is drawn when the side column has no width. Empty fill or border colours skip
		/// that part, and both GDI+ objects are disposed after use.
		/// </summary>
		protected void DrawSideView(IChartRenderer graphics, ViewRect view, float width)
		{
			if ( width > 0 )
			{
				BoxOptions boxOptions		= _presenter.ChartOptions.GetBoxOptions(BoxType.Pictures);
				// Picture boxes use a 0.03 corner radius, while the person box uses 1/16.
				float cornerRadius			= boxOptions.RoundedCorners ? 0.03f : 0f;
				
				RectangleF bounds			= view.LogicalBounds;
				RectangleF inner			= view.ContentBounds;
				SolidBrush fillBrush		= null;
				if ( boxOptions.FillColor != string.Empty ) {
					fillBrush				= new SolidBrush(GraphicsUtils.GenerateColor(boxOptions.FillColor, Color.White));
				}
				
				Pen shadowPen				= null;
				if ( boxOptions.BorderColor != string.Empty ) {
					shadowPen				= new Pen(GraphicsUtils.GenerateColor(boxOptions.BorderColor, Color.White));
					// A zero-width GDI+ pen always draws one device pixel wide, whatever the
					// transform.
					shadowPen.Width			= 0;
				}
				
				graphics.DrawRectangle(shadowPen, fillBrush, bounds, cornerRadius);
				// The double line adds an unfilled inner rectangle at the content bounds.
				if ( boxOptions.DoubleLine ) 
				{
					graphics.DrawRectangle(shadowPen, null, inner, cornerRadius);
				}

				if (fillBrush != null) fillBrush.Dispose();
				if (shadowPen != null) shadowPen.Dispose();
			}
		}

		/// <summary>
		/// Add these shared facts to a cumulative list of shard facts by fact type.
		/// <see cref="TaldaTor.Shared.Interfaces.FactTypeID">FactTypeID</see>
		/// <see cref="TaldaTor.Shared.Interfaces.IFact">IFact</see>
		/// <see cref="System.Collections.Generic.IList{T}">IList</see>
		/// <see cref="System.Collections.Generic.IDictionary{TKey,TValue}">IDictionary</see>
		/// <see cref="System.Collections.Generic.Dictionary{TKey,TValue}">Dictionary</see>
		/// </summary>
		/// <param name="incomingSharedFacts">Incoming shared facts with their type id key.</param>
		public void AddSharedFacts(Dictionary<FactTypeID, IList<IFact>> incomingSharedFacts)
		{
			// A null dictionary is ignored. Facts accumulate per type and duplicates are not
			// filtered, so the same fact passed twice is listed twice. A null list in the incoming
			// dictionary throws.
			if ( incomingSharedFacts != null )
			{
				foreach ( FactTypeID key in incomingSharedFacts.Keys )
				{
					if ( sharedFacts.ContainsKey(key) == false )
					{
						sharedFacts.Add(key, new List<IFact>());
					}
					foreach ( IFact fact in incomingSharedFacts[key] )
					{
						sharedFacts[key].Add( fact );
					}
				}
			}
		}
		
		/// <summary>
		/// Returns null, not an empty list, when the type has no facts. A returned list is the live
		/// one.
		/// </summary>
		public IList<IFact> GetSharedFacts(FactTypeID factTypeID)
		{
			IList<IFact> list = null;
			
			if ( sharedFacts.ContainsKey(factTypeID) )
				list = sharedFacts[factTypeID];

			return list;
		}

        
		/// <summary>
		/// Releases resources as well as removes content gadgets and cleans up.
		/// </summary>
        public override void Dispose()
        {
			// After Dispose the subviews and presenter are null, and most members cannot be used.
			leftView.Dispose();
			leftView									= null;
			
			rightView.Dispose();
			rightView									= null;
			
			middleView.Dispose();
			middleView									= null;
			
			fontsBrushesPens							= null;
			
			_presenter.Dispose();								// releases shared chartOptions reference
			_presenter									= null;					
			
			// Every list here was created by this view, so clearing them leaves the caller's
			// dictionaries untouched.
			foreach ( FactTypeID key in sharedFacts.Keys )
			{
				this.sharedFacts[key].Clear();
			}
			this.sharedFacts.Clear();
			sharedFacts									= null;	
			
			person										= null;
			
			pigs.Clear();
			pigs										= null;
				
			base.Dispose();
        }
		
		public override void SetupDrawing(DrawableEventArgs eventArgs)
		{
			// An unloaded view (see Unload) is rebuilt before it is drawn.
			LoadIfNeeded();
			// The field is cleared first so RestoreDrawing pops a rotation only if this pass
			// pushed one.
			_oldTransform = null;
			
			base.SetupDrawing(eventArgs);
			
			// The rotation is about the centre of LogicalBounds; HitTest and the GetRendered
			// methods use the same angle.
			if ( radianRotationAngle != 0 )
			{
				PointF center			= GraphicsUtils.RectangleCenter( LogicalBounds );
				_oldTransform			= eventArgs.Graphics.PushRotate( CircleUtils.RadiansToDegrees( radianRotationAngle ), center.X, center.Y );
			}
		}
		
		public override void RestoreDrawing(DrawableEventArgs eventArgs)
		{
			// Disposing the handle from PushRotate pops the rotation, so every SetupDrawing must
			// be followed by RestoreDrawing.
			if (_oldTransform != null) _oldTransform.Dispose();
			_oldTransform = null;
			
			base.RestoreDrawing(eventArgs);
		}
		
		public override void TeardownDrawing(DrawableEventArgs eventArgs)
		{
			base.TeardownDrawing(eventArgs);
		}
		
		/// <summary>
		/// No clip is set for this view, so drawing may extend past Bounds.
		/// </summary>
		public override void SetupClip(DrawableEventArgs eventArgs)
		{
			return;
		}
		
		public override void TeardownClip(DrawableEventArgs eventArgs)
		{
			return;
		}
		
		public override void Draw(object sender, DrawableEventArgs eventArgs)
		{
			base.Draw(sender, eventArgs);
		}
		
		public override void DrawBackground(object sender, DrawableEventArgs eventArgs)
		{
			base.DrawBackground(sender, eventArgs);
			DrawBoxOptions(sender, eventArgs);
		}
		
		public override void DrawSelectionRectangle( IChartRenderer graphics, RectangleF rect )
		{
			// The selection outline is shrunk by the same shadow offset as the border.
			rect.Width		-= maginsShadowOffset.Width;
			rect.Height		-= maginsShadowOffset.Height;
			base.DrawSelectionRectangle(graphics, rect);
		}

		/// <summary>
		/// Uses the chart options to determine the color (darkened if selected),
		/// inner path, and outer path. Calls other drawing methods to draw final
		/// outcome. 
		/// <see cref="_presenter"> _presenter.chartOptions</see>
		/// </summary>
		/// <param name="sender">container</param>
		/// <param name="eventArgs">chart options</param>
		private void DrawBoxOptions(object sender, DrawableEventArgs eventArgs)
		{
			BaseChartOptions	chartOptions	= _presenter.ChartOptions;
			// Box options are picked by marking and by the person's own Sex. An empty node passes
			// null, so a sex guessed from the ahnentafel number does not change its colours.
			Sex?				sex				= this.person == null ? (Sex?)null : this.person.Sex;
			BoxOptions			boxOptions		= chartOptions.GetBoxOptions((int)marking, sex);
			ViewRect.BorderInfo outerPath		= GenerateOuterPath(boxOptions);

			// Without a fill colour only the shadow and border are drawn.
			if ( boxOptions.FillColor != string.Empty )
			{
				DrawBodyFill( eventArgs, boxOptions, outerPath );
			}
			
			DrawShadowAndBorder( eventArgs, boxOptions, outerPath, drawLightened );
		}
		
		/// <summary>
		/// Gets the boxOptions BackColor, Gradient, and Shade, and draws the
		/// filled out view to the eventArgs.graphics with the given path
		/// <see cref="BoxOptions">BoxOptions</see>
		/// <see cref="DrawableEventArgs">DrawableEventArgs</see>
		/// <see cref="DrawableEventArgs.Graphics">DrawableEventArgs.Graphics</see>
		/// </summary>
		/// <param name="eventArgs">Drawing Options</param>
		/// <param name="boxOptions">ChartOptions BoxOption details</param>
		/// <param name="outerPath">Surounds the path</param>
		private void DrawBodyFill(DrawableEventArgs eventArgs, BoxOptions boxOptions, ViewRect.BorderInfo outerPath )
		{
			Color c							= GraphicsUtils.GenerateColor(boxOptions.FillColor, Color.White);
			
			if ( drawLightened == true )
				c							= GraphicsUtils.LightenColor(c, 1.0F/2.0F );
			
			ChartBrush brush				= GenerateBrush( boxOptions, c );	

			eventArgs.Graphics.DrawChartRectangle(null, brush, outerPath.Rect, outerPath.CornerR);
		}

		private ChartBrush GenerateBrush(BoxOptions boxOptions, Color fillColor)
		{
			if ( boxOptions.Transparent )
			{
				fillColor					= Color.FromArgb(160, fillColor);
			}
			
			// verticalGradient attribute implies a special transparent gradient
			ChartBrush brush				= null;
			// The focal point is where the first SML line (the name) ends, as a fraction of the
			// box height. A name bottom of 0.3 in a box 1.2 high gives 0.25. The blend factor
			// stays 0 down to that point and rises to 1 at the bottom.
			if ( boxOptions.VerticalTransparentGradient )
			{
				// temporarily make part box opaque
				int alpha					= 30;
				// The second colour's alpha is 30, or 0 when the box is transparent.
				if ( boxOptions.Transparent == true )
					alpha				    = 0;
				
				Color opaqueFillColor		= Color.FromArgb(alpha, fillColor);
				RectangleF nameBox			= GetBoundingRectangleOfLine( 0 );
				float focalPoint			= 0.5f;
				// With no first line the blend turns at mid height.
				if ( nameBox.Height > 0 )
					focalPoint				= nameBox.Bottom / Bounds.Height;

				float[] factors				= { 0.0F, 0.0F, 1.0F};
				float[] positions			= { 0.0F, focalPoint, 1.0F };

				Blend blend					= new Blend();
				blend.Factors				= factors;
				blend.Positions				= positions;
				
				brush						= new VerticalTransparentGradientChartBrush(LogicalBounds, fillColor, opaqueFillColor, blend);
			}
			else if ( boxOptions.Shade )
			{
				Color c1					= Color.Empty;
				
				// The second shade colour depends on brightness: below 0.3 it is lightened by a
				// third, below 0.7 it is lightened by 0.75, and otherwise it is darkened by a
				// third.
				float brightness				= fillColor.GetBrightness();
				if ( brightness < .3F ) {
					c1							= GraphicsUtils.LightenColor(fillColor, .33F);
				}
				else if ( brightness < .7F ) {
					c1							= GraphicsUtils.LightenColor(fillColor, .75F);
				}
				else {
					c1							= GraphicsUtils.DarkenColor(fillColor, .33F);
				}
				// The fill colour already carries alpha 160 here, and the derived colour is set to
				// the same alpha.
				if ( boxOptions.Transparent == true ) 
				{
					c1							= Color.FromArgb(160, c1);
				}
				
				Color c2				= Color.Empty;
				Color c3				= Color.Empty;
				// The brighter colour always goes first into the shade brush, whichever of the two
				// it is.
				if ( fillColor.GetBrightness() > c1.GetBrightness() )
				{
					c2					= fillColor;
					c3					= c1;
				}
				else
				{
					c2					= c1;
					c3					= fillColor;
				}
				
				brush						= new ShadeChartBrush(LogicalBounds, c2, c3);
			}
			else
			{
				brush						= new SolidColorChartBrush(fillColor);
			}

			return brush;
		}
		
		/// <summary>
		/// Draws a shadow on the eventArgs.graphics around the specified path if the boxOptions call for it.
		/// </summary>
		/// <param name="eventArgs">Drawing Options</param>
		/// <param name="boxOptions">Options dictating the drawing shape and properties.</param>
		/// <param name="outerPath">Path around which the shadow is drawn if it is called for.</param>
		private void DrawShadow(DrawableEventArgs eventArgs, BoxOptions boxOptions, GraphicsPath outerPath)
		{
			// Shadow Color
			Color				useShadow		= GraphicsUtils.GenerateColor(boxOptions.ShadowColor, Color.White);
			
			if ( drawLightened == true )
				useShadow						= GraphicsUtils.LightenColor(useShadow, 1.0F/2.0F );
			
			// A transparent box draws its shadow at alpha 170, slightly stronger than the 160 used
			// for the fill.
			if ( boxOptions.Transparent == true ) 
			{
				useShadow						= Color.FromArgb(170, useShadow);
			}

			// Shadow Brush
			Brush				useShadowBrush	= new SolidBrush(useShadow);
			
			using ( useShadowBrush )
				eventArgs.Graphics.ShadowPath(useShadowBrush, outerPath);
		}
		
		private ViewRect.BorderInfo GenerateOuterPath(BoxOptions boxOptions)
		{
			RectangleF rect		= new RectangleF(0,0,bounds.Width,bounds.Height);
			// The border is drawn inside the bounds, less the shadow offset, so the shadow fits
			// within the right and bottom margins.
			rect.Width			-= maginsShadowOffset.Width;
			rect.Height			-= maginsShadowOffset.Height;
			
			return new ViewRect.BorderInfo(rect, boxOptions.RoundedCorners ? 1F/16 : 0.0F);
		}

		private GraphicsPath GenerateInnerPath(BoxOptions boxOptions)
		{
			GraphicsPath innerPath	= null;
			
			RectangleF innerRect	= this.MarginedBounds;
			
			if ( boxOptions.RoundedCorners == false )
			{
				innerPath			= new GraphicsPath();
				innerPath.AddRectangle(innerRect);
			}
			else
			{
				innerPath			= GraphicsUtils.RoundedRectF(innerRect, 0.03f);
			}
			
			return innerPath;
		}
		

		#endregion

		#region SML Generation
		
		public void SizeAndCompileSmlDocument(Graphics graphics, SizeF size)
		{
			RectangleF bounds = new RectangleF();
			bounds.Width = size.Width;
			bounds.Height = size.Height;
			SizeAndCompileSmlDocument(graphics, bounds);
		}

		/// <summary>
		/// A document whose XML has been cleared is rebuilt to compile, then cleared again. A
		/// document that was already loaded keeps its XML.
		/// </summary>
		public void SizeAndCompileSmlDocument(Graphics graphics, RectangleF bounds)
		{
			if ( this._presenter != null && SmlDoc != null )
			{
				bool wasNull		= false;
				if ( SmlDoc.XPathDoc == null ) {
					LoadSMLDoc(wrapFacts);
					wasNull = true;
				}
				
				SmlDoc.Compile(graphics, bounds);
				
				// Clear out SML resources in document
				if ( wasNull == true )
					SmlDoc.ClearXMLResourcesAndIntermediateObjects();
			}
		}

		#endregion
		
		#region Line Support
		
		/// <summary>
		/// Lines come from the middle view and are mapped into this view's coordinates.
		/// </summary>
		public LineF[] DividerLines()
		{
			LoadIfNeeded();
			
			LineF[] linesInMiddleView		= middleView.DividerLines();
			
			for ( int i = 0; i < linesInMiddleView.Length; i++ )
			{
				LineF line					= linesInMiddleView[i];
			
				line						= middleView.MapToParentSpace( line );
				
				linesInMiddleView[i]		= line;
			}
			
			return linesInMiddleView;
		}
		
		/// <summary>
		/// Gets the bounding rectangle for all the lines in the middle view and converts
		/// (points/locations but not size) them to
		/// this view's coordinates.
		/// </summary>
		/// <returns>The line's bounding rectangle.</returns>
		public RectangleF[] GetLinesBoundingRectangle()
		{
			LoadIfNeeded();
			
			RectangleF[] linesRectInMiddleView		= middleView.GetLinesBoundingRectangle();
			
			for ( int i = 0; i < linesRectInMiddleView.Length; i++ )
			{
				RectangleF lineRect		= linesRectInMiddleView[i];
			
				lineRect				= middleView.MapToParentSpace( lineRect );
				
				linesRectInMiddleView[i] = lineRect;
			}
			
			return linesRectInMiddleView;
		}
		
		/// <summary>
		/// Converts the bounding rectangle surrounding the line to measurements
		/// in the main view from the middle
		/// view and converts (points/locations but not size) them to
		/// this view's coordinates.
		/// </summary>
		/// <returns>The line's bounding rectangle.</returns>
		public RectangleF GetBoundingRectangleOfLine(uint lineNumber)
		{
			LoadIfNeeded();

			RectangleF lineRect				= middleView.GetBoundingRectangleOfLine(lineNumber);
			lineRect						= middleView.MapToParentSpace( lineRect );
			
			return lineRect;
		}

		#endregion
		
		#region Data Helpers

		public IPerson Person
		{
			set 
			{
				LoadPerson(value);
			}
			get { return person; }
		}
		
		/// <summary>
		/// Loading a person always sets WrapFacts back to true, since LoadSMLDoc(true) is called.
		/// </summary>
		protected void LoadPerson(IPerson iPerson)
		{
			// attributes
			person			= iPerson;
			sex				= DetermineSex(iPerson);
			
			// SML - determined by chart options
			LoadSMLDoc(true);
			
			// person image - if there is a left or right view then we either do or not add it - this is done
			// if both the chart option and if there is a photo (or if the chart options say to draw silhouette images).
			this.drawImage		= false;
			if ( _presenter.ChartOptions.DrawPersonImage == true )
			{
				this.drawImage = true;
				// With no person or no photo, an image is drawn only if silhouettes are enabled.
				if ( person == null || person.Photo == null ) {
					this.drawImage = _presenter.ChartOptions.DrawSilhouetteImage;
				}
				if ( drawImage == true )
				{
					AddPersonImage();
					AdjustContentGadget();
				}
			}

		}
		
		private void AddPersonImage()
		{
			switch ( _presenter.ChartOptions.NodeImageLocation ) {
			case NodeImageLocation.LEFT:
				leftViewWidth						= _presenter.ChartOptions.ImageSize.Width;
				LoadPersonImage(leftView, leftViewWidth);
				break;	
			case NodeImageLocation.BACKGROUND:
				LoadBackgroundPersonImage();
				break;	
			case NodeImageLocation.RIGHT:
				rightViewWidth						= _presenter.ChartOptions.ImageSize.Width;
				LoadPersonImage(rightView, rightViewWidth);
				break;	
			}
		}
		
		private void LoadBackgroundPersonImage()
		{
			RemoveBackgroundPersonImage();
			
			backgroundPersonImageGadget = BackgroundPersonImageGadget.ImageGadgetFactory(person, sex, _presenter.ChartOptions);
			backgroundPersonImageGadget.Size = contentGadget.LogicalBounds.Size;
			// The very low ZOrder plus the sort places the background image apart from the three
			// subviews in gadget order. Its size is refreshed in AdjustContentGadget.
			backgroundPersonImageGadget.ZOrder = -9990;
			AddContentGadget(backgroundPersonImageGadget);
			AddContentManagedObject(backgroundPersonImageGadget);
			contentGadget.Gadgets.SortGadgetsByZOrder();
		}
		
		/// <summary>
		/// Reload uses this overload so side widths already scaled by ProportionalAdjustment are
		/// kept.
		/// </summary>
		private void LoadPersonImage()
		{
			switch ( _presenter.ChartOptions.NodeImageLocation ) {
			case NodeImageLocation.LEFT:
				LoadPersonImage(leftView, leftViewWidth);
				break;
			case NodeImageLocation.BACKGROUND:
				LoadBackgroundPersonImage();
				break;	
			case NodeImageLocation.RIGHT:
				LoadPersonImage(rightView, rightViewWidth);
				break;
			}
		}
		
		private void LoadPersonImage(ViewRect view, float width)
		{
			RemovePersonImage(view);
			imageWidth = width;
			
			PersonImageGadget imageGadget	= PersonImageGadget.ImageGadgetFactory(person, sex, _presenter.ChartOptions);
			imageGadget.Size				= _presenter.ChartOptions.ImageSize;
			view.AddContentGadget(imageGadget);
			view.AddContentManagedObject(imageGadget);
		}
		
		private void RemovePersonImage()
		{
			switch ( _presenter.ChartOptions.NodeImageLocation ) {
			case NodeImageLocation.LEFT:
				RemovePersonImage(leftView);
				break;	
			case NodeImageLocation.BACKGROUND:
				RemoveBackgroundPersonImage();
				break;    
			case NodeImageLocation.RIGHT:
				RemovePersonImage(rightView);
				break;	
			}
		}
		
		private void RemoveBackgroundPersonImage()
		{
			// Clean up if any BackgroundPersonImageGadgets were added
			if (backgroundPersonImageGadget != null)
			{
				RemoveContentGadget(backgroundPersonImageGadget);
				RemoveContentManagedObject(backgroundPersonImageGadget);
				
				backgroundPersonImageGadget.Dispose();
				backgroundPersonImageGadget = null;
			}
		}
		
		private void RemovePersonImage(ViewRect view)
		{
			foreach ( PersonImageGadget imageGadget in view.ContentGadget.Gadgets.GetList<PersonImageGadget>() )
			{
				// first remove from view's content holder and from managed objects
				view.RemoveContentGadget(imageGadget);
				view.RemoveContentManagedObject(imageGadget);
				
				imageGadget.Dispose();
			}
		}
		
		/// <summary>
		/// The sex is guessed only when there is no person, the ahnentafel number is above 1 and
		/// DirectRelationship is exactly DIRECT_ANCESTOR; DIRECT_LINE has both bits set and so does
		/// not qualify. An even number gives MALE and an odd one FEMALE, so 6 is male and 7 is
		/// female. Number 1, or any other relationship, stays UNKNOWN.
		/// </summary>
		private Sex DetermineSex(IPerson iPerson)
		{
			Sex sex									= Sex.Unknown;
			
			if ( iPerson != null ) {
				sex									= iPerson.Sex;
			}
			else if ( AhnentafelNumber > 1 && DirectRelationship == DirectRelationshipType.DIRECT_ANCESTOR )
			{
				// Guess based on ahnentafel number
				if ( AhnentafelNumber % 2 == 0 ) {
					sex								= Sex.Male;
				}
				else {
					sex								= Sex.Female;
				}
			}
			return sex;
		}
		
		#endregion
		
		#region Loading/Unloading/Reloading
		
		/// <summary>
		/// Clears data and other temporary structures created during chart option driven reloads
		/// so it saves memory.
		/// </summary>
		public void Unload()
		{
			// Unloading marks the view so the next draw or line query calls Reload.
			RemovePersonImage();
			
			if ( this.SmlDoc != null ) {
				this.SmlDoc.Dispose();
				this.SmlDoc = null;
			}

			loaded				= false;
		}
		
		/// <summary>
		/// Rebuilds images and SML with the current WrapFacts and compiles at the middle view's
		/// content size. This needs a graphicsGenerator.
		/// </summary>
		public void Reload()
		{
			Graphics graphics	= null;
			
			// setup
			if ( drawImage == true ) {
				LoadPersonImage();
			}
			
			graphics											= graphicsGenerator.CreateAndSetupGraphics();

			// Note that because the middle content gadget of the view rect has graphics available during content
			// adjust we could LoadSMLDoc then
			// HOWEVER BE WARNED that middle view content adjust happens before graphic's are available
			// so should not call loadsmldoc there.
			
			LoadSMLDoc();
			SizeAndCompileSmlDocument(graphics, this.ContentBounds.Size);
			// Only the compiled layout is kept; the XML is dropped to save memory.
			SmlDoc.ClearXMLResourcesAndIntermediateObjects();
			
			loaded				= true;
		}
		
		public void LoadIfNeeded()
		{
			if ( loaded == false ) 
			{
				Reload();
			}
		}
		
		/// <param name="wrapFactLines">If true fact lines exceeding available width will 
		/// wrap and be spread out.</param>
		public void LoadSMLDoc(bool wrapFactLines)
		{
			wrapFacts			= wrapFactLines;
			LoadSMLDoc();
		}
		
		public void LoadSMLDoc()
		{
			// presenter does appropriate parsing based on chart options and resets,
			// other parts of SML are already there.
			if ( SmlDoc != null ) {
				SmlDoc.Dispose();
				SmlDoc = null;
			}
			
			SmlDoc						= _presenter.GetSMLPerson(	this,
																	ahnentafelNumber,
																	wrapFacts,
																	fontsBrushesPens);
			// Loading the document counts as loaded even if it has not yet been compiled.
			loaded						= true;
		}

		#endregion

		#region Comparisons
		
		public static IComparer<PersonView> VerticalComparer()
		{
			return new PersonViewVerticalComparer();
		}
		
		public static IComparer<PersonView> HorizontalComparer()
		{
			return new PersonViewHorizontalComparer();
		}
		
		#endregion

		#region SML Size Related

		internal SizeF SmlDocSize()
		{
			SizeF size = new SizeF();
			if (SmlDoc != null) size = SmlDoc.Size;
			return size;
		}

		internal SizeF SmlDocTextSize()
		{
			SizeF size = new SizeF();
			if (SmlDoc != null) size = SmlDoc.TextSize;
			return size;
		}

		internal SizeF SmlDocTextRubberSize()
		{
			SizeF size = new SizeF();
			if (SmlDoc != null) size = SmlDoc.TextRubberSize;
			return size;
		}

		#endregion

		#region Sizing
		
		#region Sizing - Bounding
		
		/// <summary>
		/// Set the overall view's bounds which includes margins.
		/// </summary>
		/// <value>The bounds.</value>
		public override RectangleF Bounds
		{
			get 
			{
				return base.Bounds;
			}
			set 
			{
				// we need to sync the code below here 
				// with the base version of this code in ViewRect
				ProportionalAdjustment(value.Size);
				base.Bounds = value;
				// Any size or position change clears the rotated bounds cache.
				cachedRenderedBounds = RectangleF.Empty;
			}
		}
		
		public virtual RectangleF GetRenderedBounds()
		{
			RectangleF rect = Bounds;
			
			if ( radianRotationAngle != 0 )
			{
				// RectangleF.Empty marks an empty cache. The cache is cleared by the Bounds,
				// Location, X, Y, Size, Width and Height setters only.
				if ( cachedRenderedBounds == RectangleF.Empty )
				{
					// this is not the same as radiansToDegrees()
					float angle					= CircleUtils.RadiansToDegrees( radianRotationAngle );
					cachedRenderedBounds		= GraphicsUtils.GetBounds( rect, angle );
				}
				
				rect							= cachedRenderedBounds;
			}
			
			return rect;
		}
		
		public virtual Region GetRenderedRegion()
		{
			Region region						= null;
			
			if ( radianRotationAngle != 0 )
			{
				// this is not the same as radiansToDegrees()
				float angle						= CircleUtils.RadiansToDegrees( radianRotationAngle );
				region							= GraphicsUtils.GetBoundingRegion(Bounds, angle);
			}
			else
			{
				region							= new Region(Bounds);
			}
			
			return region;
		}
		
		public virtual PointF[] GetRenderedRegionPath()
		{
			if ( radianRotationAngle != 0 )
			{
				// this is not the same as radiansToDegrees()
				float angle						= CircleUtils.RadiansToDegrees( radianRotationAngle );
				PointF[] points					= GraphicsUtils.GetBoundingPath(Bounds, angle);
				return points;
			}
			else
			{
				// When not rotated, the outline is closed: the first corner is repeated as the
				// fifth point.
				return new PointF[] {
					new PointF(Bounds.Left, Bounds.Top),
					new PointF(Bounds.Right, Bounds.Top),
					new PointF(Bounds.Right, Bounds.Bottom),
					new PointF(Bounds.Left, Bounds.Bottom),
					new PointF(Bounds.Left, Bounds.Top),
				};
			}

			
		}
		
		public virtual RectangleF GetRenderedLogicalBounds()
		{
			RectangleF rect					= LogicalBounds;
			
			if ( radianRotationAngle != 0 )
			{
				// this is not the same as radiansToDegrees()
				float angle					= CircleUtils.RadiansToDegrees( radianRotationAngle );
				rect						= GraphicsUtils.GetBounds( LogicalBounds, angle );
			}
			
			return rect;
		}
		
		public virtual Region GetRenderedLogicalRegion()
		{
			Region region					= null;
			
			if ( radianRotationAngle != 0 )
			{
				// this is not the same as radiansToDegrees()
				float angle					= CircleUtils.RadiansToDegrees( radianRotationAngle );
				region						= GraphicsUtils.GetBoundingRegion(LogicalBounds, angle);
			}
			else
			{
				region						= new Region(LogicalBounds);
			}
			
			return region;
		}
		
		public override PointF Location
		{
			set
			{
				base.Location = value;
				this.cachedRenderedBounds = RectangleF.Empty;
			}
			get 
			{
				return base.Location;
			}
		}
		
		public override float X
		{
			get
			{
				return base.X;
			}
			set
			{
				base.X = value;
				this.cachedRenderedBounds = RectangleF.Empty;
			}
		}
		
		public override float Y
		{
			get
			{
				return base.Y;
			}
			set
			{
				base.Y = value;
				this.cachedRenderedBounds = RectangleF.Empty;
			}
		}

		public override SizeF Size
		{
			set
			{
				ProportionalAdjustment( value );
				base.Size = value;
				this.cachedRenderedBounds = RectangleF.Empty;
			}
		}
		
		public override float Width
		{
			set
			{
				// we need to sync the code below here 
				// with the base version of this code in ViewRect
				ProportionalAdjustment( new SizeF( value, this.Height ) );
				base.Width = value;
				this.cachedRenderedBounds = RectangleF.Empty;
			}
		}
		
		public override float Height
		{
			set
			{
				// we need to sync the code below here 
				// with the base version of this code in ViewRect
				ProportionalAdjustment( new SizeF( this.Width, value ) );
				base.Height = value;
				this.cachedRenderedBounds = RectangleF.Empty;
			}
		}
		
		public override void Sized(UserSizeableEventArgs eventArgs)
		{
			base.Sized(eventArgs);
			Reload();
		}
		
		/// <summary>
		/// The image column shrinks only when the node is narrower than the default node width.
		/// With a default width of 2, an image width of 0.5 and a new width of 1.5, the scale is
		/// 0.75 and the image becomes 0.375; any width of 2 or more keeps 0.5. A default width of 0
		/// leaves imageSize at 0, which collapses the side column.
		/// </summary>
		private void ProportionalAdjustment(SizeF value)
		{
			IList<PersonImageGadget> imageList	= null;
			switch ( _presenter.ChartOptions.NodeImageLocation ) {
			case NodeImageLocation.LEFT:
				imageList						= leftView.ContentGadget.Gadgets.GetList<PersonImageGadget>();
				break;
			case NodeImageLocation.RIGHT:
				imageList						= rightView.ContentGadget.Gadgets.GetList<PersonImageGadget>();
				break;
			}
			
			// images may use the background image which this does not apply to
			if ( imageList != null && imageList.Count > 0 && value.Width != 0 )
			{
				float imageSize					= 0;
				SizeF defaultNodeSize			= _presenter.ChartOptions.PersonNodeSize;
				if ( defaultNodeSize.Width != 0 ) 
				{
					float proportionalScale		= value.Width/ defaultNodeSize.Width;
					if ( proportionalScale < 1 ) {
						imageSize				= _presenter.ChartOptions.ImageSize.Width * (value.Width / defaultNodeSize.Width);
					}
					else {
						imageSize				= _presenter.ChartOptions.ImageSize.Width;
					}
				}
				// This runs before the base size setters, so the side widths already hold their
				// new values when the base applies the size.
				imageWidth						= imageSize;
				
				switch ( _presenter.ChartOptions.NodeImageLocation ) {
				case NodeImageLocation.BACKGROUND:
					break;
				case NodeImageLocation.LEFT:
					leftViewWidth				= imageSize;
					break;
				case NodeImageLocation.RIGHT:
					rightViewWidth				= imageSize;
					break;
				}
				

			}
		}

		#endregion
		
		#region Sizing - main view (sector adjusted)
		
		/// <summary>
		/// Layout across the margined area: the left view is pinned at leftViewWidth, the right
		/// view at the right edge, and the middle view fills the rest. This must match
		/// CalculateBodyRect and CalculateNodeSizeFromTextSize.
		/// </summary>
		protected override void AdjustContentGadget()
		{
			// Adjust Content Gadgets on Subviews
			base.AdjustContentGadget();
			
			// Adjust Sector Width
			RectangleF rect					= LogicalBounds;
			
			rect.Width		-=  margins.Right + margins.Left;
			rect.Height		-=  margins.Bottom + margins.Top;
			
			this.leftView.Bounds			= rect;
			this.leftView.Width				= leftViewWidth;
			
			this.rightView.Bounds			= rect;
			this.rightView.X				= this.rightView.Bounds.Right - this.rightViewWidth;
			this.rightView.Width			= rightViewWidth;

			this.middleView.Bounds			= rect;
			
			if ( 0 != leftView.Width ) {
				// This spacing between the image and the text is half of the given 
				// margin - at least that's kinda sorta how it started out.
				float leftMarginHack		= leftView.Width + Margins.Left/4;
				middleView.X				+= leftMarginHack;
				middleView.Width			-= leftMarginHack;
			}

			if ( 0 != rightView.Width ) {
				middleView.Width			-= rightView.Width;
			}
			
			if ( backgroundPersonImageGadget != null )
			{
				backgroundPersonImageGadget.Size = this.contentGadget.LogicalBounds.Size;
			}
		}
		
		protected void LeftViewContentGadgetAdjust()
		{
			{
				this.leftView.ContentGadgetAdjustment();
				
				for ( int i = 0; i < leftView.ContentGadget.Gadgets.Count; i++ )
				{
					leftView.ContentGadget.Gadgets.GetGadget(i).Bounds = leftView.ContentGadget.LogicalBounds;
				}
			}
		}
		
		protected void RightViewContentGadgetAdjust()
		{
			{
				this.rightView.ContentGadgetAdjustment();
				
				for ( int i = 0; i < rightView.ContentGadget.Gadgets.Count; i++ )
				{
					rightView.ContentGadget.Gadgets.GetGadget(i).Bounds = rightView.ContentGadget.LogicalBounds;
				}
			}	
		}
		/// <summary>
		/// This mirrors AdjustContentGadget but uses the stored side widths, so the text area can
		/// be computed before the subviews are laid out. With margins of 0.04 and a left image of
		/// 0.5, the body starts 0.04 + 0.51 in from the left edge.
		/// </summary>
		public RectangleF CalculateBodyRect(RectangleF rect)
		{
			// the side images fit into the same space as they are in actual bounds not ther own subgadget bounds!
			// weird huh?!?
			RectangleF body						= rect;
			
			body.X								+= this.margins.Left;
			body.Y								+= this.margins.Top;
			
			body.Width							-=  margins.Right + margins.Left;
			body.Height							-=  margins.Bottom + margins.Top;
			
			if ( 0 != this.leftViewWidth ) {
				// For lack of a better idea - see other calc note with this code above.
				float leftMarginHack			= leftViewWidth + margins.Left/4;
				body.X							+= leftMarginHack;
				body.Width						-= leftMarginHack;
			}

			if ( 0 != this.rightViewWidth ) {
				body.Width						-= rightViewWidth;
			}
			
			// don't need marginedBounds anymore
			body								= this.middleView.CalculateContentBoundsFromBounds(body);
			
			return body;
		}
		
		/// <summary>
		/// Width adds the middle and outer margins, the left image plus a quarter of the left
		/// margin, and the right image. With default margins of 0.04 and a 0.5 left image, that is
		/// 0.08 + 0.51 plus the middle view's side margins. Height ignores the side images.
		/// </summary>
		public SizeF CalculateNodeSizeFromTextSize(SizeF textSize)
		{
			SizeF nodeSize						= textSize;
			
			nodeSize.Width						+= middleView.Margins.Left + middleView.Margins.Right;
			nodeSize.Width						+= this.Margins.Left + this.Margins.Right;
			
			if ( 0 != this.leftViewWidth ) {
				nodeSize.Width					+= leftViewWidth + Margins.Left/4;
			}

			if ( 0 != this.rightViewWidth ) {
				nodeSize.Width					+= rightViewWidth;
			}
			
			// height
			nodeSize.Height						+= middleView.Margins.Top + middleView.Margins.Bottom;
			nodeSize.Height						+= this.Margins.top + this.Margins.Bottom;
			
			return nodeSize;
		}
		
		public override MarginsF Margins 
		{
			get 
			{
				return base.Margins;
			}
			set 
			{
				base.Margins = value;
			}
		}
		
		#endregion
		
		#endregion
		
		#region Gadgety Stuff
		
		
		/// <summary>
		/// The graphics generator is replaced only when the event carries one. Each subview is
		/// forwarded the event explicitly after the base.
		/// </summary>
		public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
		{
			if ( ShouldHandleEvent( eventArgs ) )
			{
				// Cached SML layout is dropped so it is rebuilt against the new context.
				ClearSMLResources();
				
				if ( eventArgs.Keys.Contains(Containers.EventArgs.EventArgConstants.GRAPHICSGENERATOR) )
				{
					this.graphicsGenerator = (IGraphicsGenerator)eventArgs[Containers.EventArgs.EventArgConstants.GRAPHICSGENERATOR];
				}
				
				base.GadgetLoaded(eventArgs);
				leftView.GadgetLoaded(eventArgs);
				middleView.GadgetLoaded(eventArgs);
				rightView.GadgetLoaded(eventArgs);
			}
		}
		
		/// <summary>
		/// Gets the list of sekected gadgets on person nodes or empty nodes which are selectable or all other gadgets.
		/// </summary>
		/// <value>The selected gadgets.</value>
		public override GadgetSack SelectedGadgets
		{
			get 
			{
				// The view's own selection comes first, then each child's selection; each child's
				// sack is disposed once copied.
				GadgetSack list		= new GadgetSack(this);
				
				if ( Selected )
					list.Add( this );
					
				if ( this.Gadgets != null )
				{
					for ( int i = 0; i < this.Gadgets.Count; i++ )
					{
						GadgetSack selectedGadgets	= Gadgets.GetGadget(i).SelectedGadgets;
						using ( selectedGadgets )
						{
							for ( int j = 0; j < selectedGadgets.Count; j++ )
							{
								IGadget gadget	= selectedGadgets.GetGadget(j);
								list.Add( gadget );
							}
						}
					}
				}
				
				return list;
			}
		}
		
		/// <summary>
		/// Selects the view only if empty nodes are included or it holds a person.
		/// </summary>
		public override void Select() 
		{
			if ( _presenter.ChartOptions.IncludeEmptyNodes == true || this.Person != null ) {
				base.Select();
			}
		}

		/// <summary>
		/// Reports selection only if empty nodes are included or it holds a person.
		/// </summary>
		public override bool Selected 
		{
			get 
			{ 
				bool selected			= false;
				
				if ( _presenter.ChartOptions.IncludeEmptyNodes == true || this.Person != null ) {
					selected			= base.Selected;
				}
				
				return selected;
			}
			// The value is stored even for an excluded empty node; the getter hides it until
			// IncludeEmptyNodes is set or a person is loaded.
			set {
				base.Selected			= value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="PersonView"/> is selectable.
		/// For empty person nodes (eg placeholders for person missing "person") this is false
		/// unless IncludeEmptyNodes is true.
		/// </summary>
		/// <value><c>true</c> if selectable; otherwise, <c>false</c>.</value>
		public override bool Selectable
		{
			set { base.Selectable = value; }
			get {
				bool selectable		= base.Selectable;
				if ( _presenter.ChartOptions.IncludeEmptyNodes == false && this.Person == null )
					selectable		= false;
					
				return selectable;
			}
		}
		
		public override bool HitTest(PointF point)
		{
			bool hit				= false;
			
			// handle rotation
			if ( radianRotationAngle == 0 )
			{
				hit					= base.HitTest(point);
			}
			else
			{
				// this is not the same as radiansToDegrees()
				float angle			= CircleUtils.RadiansToDegrees( radianRotationAngle );
				// A rotated view is hit-tested against the rotated outline, not its axis-aligned
				// bounds.
				Region region		= GraphicsUtils.GetBoundingRegion(bounds, angle);
				Graphics graphics	= graphicsGenerator.CreateAndSetupGraphics();
				
				using ( region )
				using ( graphics )
				{
					if ( region.IsVisible(point, graphics) ) 
					{
						hit		= true;
					}
				}
			}
			
			return hit;
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="PersonView"/> is hit able.
		/// For empty person nodes (eg placeholders for person missing "person") this is false
		/// unless IncludeEmptyNodes is true.
		/// </summary>
		/// <value><c>true</c> if hit able; otherwise, <c>false</c>.</value>
		public override bool Hittable
		{
			set { base.Hittable = value; }
			get {
				bool hittable		= base.Hittable;
				if ( this._presenter.ChartOptions.IncludeEmptyNodes == false && this.Person == null )
				{	// no we don't want those guys to be hittable
					hittable		= false;
				}
				
				return hittable;
			}
		}
		
		public override IGadget HitGadget( PointF point )
		{
			IGadget foundGadget			= null;
			
			// test the bounds first,
			// we may already be the gadget in quetion
			if ( this.HitTest(point) ) 
			{
				// The view's own test comes first; a point outside it returns null even if a child
				// would match.
				GadgetSack gadgetsHit				= HitGadgets( point );
				using ( gadgetsHit )
				{
					if ( gadgetsHit.Count > 0 )
					{
						for ( int j = gadgetsHit.Count - 1; j >= 0; j-- )
						{
							if ( gadgetsHit.GetGadget( j ).Hittable == true )
							{
								// BTW, they are sorted such that a smaller z order is last
								// so sort then take last.			
								foundGadget			= gadgetsHit.GetGadget( j );
								break;
							}
						}
					}
				}
			}
			
			return foundGadget;
		}
		
		public override void ClearGadgets()
		{
			base.ClearGadgets();
		}
		
		#endregion
		#region Middle View preferado

        //  view bounds are used over content bounds.
		public override SizeF ContentSize
		{
			get 
			{
				return middleView.ContentSize;
			}
		}
		
		public override PointF ContentLocation
		{
			get 
			{
				return middleView.ContentLocation;
			}
		}
		
		/// <summary>
		/// Content queries go to the middle view, so ContentBounds excludes the side images.
		/// </summary>
		public override RectangleF ContentBounds
		{
			get 
			{
				return middleView.ContentBounds;
			}
		}
		
		public ViewRect MiddleView
		{
			get { return middleView; }
		}
		
		public override RectangleF ContentLogicalBounds
		{
			get 
			{
				return middleView.ContentLogicalBounds;
			}
		}
		
		public SizeF CalculateBodySize(SizeF size) 
		{
			RectangleF body			= new RectangleF(0,0,size.Width, size.Height);
			body					= CalculateBodyRect(body);
			
			return body.Size;
		}
		
		#endregion
		#region Group Nodes and Lines
		
		/// <summary>
		/// Gets the bounds of contained gadgets
		/// </summary>
		public RectangleF InnerViewsBounds()
		{
			return RectangleF.Union(
					RectangleF.Union(middleView.Bounds,leftView.Bounds), 
					rightView.Bounds);
		}

		#endregion
		#region Debugging
		
		public override string ToString()
		{
			string description			= base.ToString();
			if ( person != null ) {
				description				= person.Name.ToString();
			}
			else {
				description				= this.Key.ToString();
			}
				
			return description;
		}
		
		#endregion

		public SmlDocument SmlDoc
		{
			get { return middleView.SmlDocument; }
			set { middleView.SmlDocument = value; }
		}
		
		public void AdjustForBoxOptions()
		{
			// The margins are reset to 0.04 on every side and the shadow offset to zero on each
			// call, so repeated calls never stack shadow margins.
			AddDefaultMargins();
			
			// Box options are looked up the same way as in DrawBoxOptions, so the margins reserved
			// here match the box that is drawn.
			Sex? sex				= this.person == null ? (Sex?)null : this.person.Sex;
			BoxOptions boxOptions	= _presenter.ChartOptions.GetBoxOptions((int)marking, sex);
			
			if ( boxOptions != null && boxOptions.ShadowColor != string.Empty )
			{
				this.AddShadowMargins( GraphicsUtils.ShadowSize() );
			}
		}

		/// <summary>
		/// Adds right and bottom padding for the drop shadow.
		/// </summary>
		/// <param name="offset">Shadow offset.</param>
		internal void AddShadowMargins(SizeF offset)
		{
			// The shadow offset is remembered so the outer path and the selection rectangle can
			// give it back.
			maginsShadowOffset = offset;

			margins.Right							+= maginsShadowOffset.Width;
			margins.Bottom							+= maginsShadowOffset.Height;

			this.AdjustContentGadget();
		}
		
		internal void AddDefaultMargins()
		{
			maginsShadowOffset = new SizeF(0.0f,0.0f);
			
			Margins								= new MarginsF( 4F/100, 4F/100, 4F/100, 4F/100);
			
			this.AdjustContentGadget();
		}
		
		/// <summary> 
		/// Translates the current location by the specified relative amounts.
		/// </summary>
		/// <param name="relativeAmount">The amount to translate per axis.</param>
		public void Translate( PointF relativeAmount )
		{
			PointF location = this.Location;
			
			location.X		+= relativeAmount.X;
			location.Y		+= relativeAmount.Y;
			
			this.Location	= location;
		}
		
		/// <summary> 
		/// Translates the current location by the specified relative amounts.
		/// </summary>
		/// <param name="relativeAmountX">Amount to translate in the x axis.</param>
		/// <param name="relativeAmountY">Amount to translate in the y axis.</param>
		public void Translate( float relativeAmountX, float relativeAmountY )
		{
			PointF location = this.Location;
			
			location.X		+= relativeAmountX;
			location.Y		+= relativeAmountY;
			
			this.Location	= location;
		}
		
        #region ActionEvents

		public override bool TakeAction( ActionEventArgs eventArgs )
		{
			return base.TakeAction( eventArgs );
		}
		
		public override bool TakeAction( SingleClickActionEventArgs eventArgs )
		{
			bool acted		= base.TakeAction( eventArgs );

			// Listeners are notified whatever the base returned.
			eventArgs.Notify(this, eventArgs);

			return acted;
		}
	
		public override bool TakeAction( DoubleClickActionEventArgs eventArgs )
		{
			bool acted		= false;
			
			// When a sender is supplied, only an IEditGadget sender is acted on; any other sender
			// returns false and the base is not called.
			if ( eventArgs.ContainsKey( Containers.EventArgs.EventArgConstants.SENDER ) ) 
			{ // we are given a sender and a personView
				IEditGadget editGadget	= eventArgs[Containers.EventArgs.EventArgConstants.SENDER] as IEditGadget;
				if ( editGadget != null )
				{
					editGadget.EditGadget( this );
					
					acted				= true;
				}
			}
			else 
			{
				acted						= base.TakeAction(eventArgs);
			}
				
			return acted;
		}
		
		public override bool TakeAction(MouseHoverActionEventArgs eventArgs)
		{
			return base.TakeAction(eventArgs);
		}
		
		#endregion
		
		#region Clear SML Resources
		
		/// <summary>
        /// Clears the all the text and temporary SML structures,
        /// but not the source XML.
        /// </summary>
		public void ClearSMLResources()
		{
			if ( this.SmlDoc != null ) {
				this.SmlDoc.ClearXMLResourcesAndIntermediateObjects();
			}
		}
		
		#endregion

		/// <summary>
		/// Any box type other than the three markings maps to MARKING_1, never to UNMARKED.
		/// </summary>
		public static MARKS MapBoxType(BoxType boxType)
		{
			MARKS mark				= MARKS.MARKING_1;
			switch ( boxType ) {
			case BoxType.Marking_1:		mark		= MARKS.MARKING_1; break;
			case BoxType.Marking_2:		mark		= MARKS.MARKING_2; break;
			case BoxType.Marking_3:		mark		= MARKS.MARKING_3; break;
			}
			
			return mark;
		}

        public int DuplicateNumber
        {
            get { return duplicateNumber; }
            set { duplicateNumber = value; }
        }
		
		/// <summary>
		/// Key is person.ID when a person is loaded; otherwise it is internalID plus 1,000,000,000,
		/// so internalID 42 gives 1000000042. Under the default unchecked arithmetic, an internalID
		/// above 1,147,483,647 wraps to a negative key.
		/// </summary>
		public virtual int Key
		{
			get 
			{
				// Adding 1'000'000'000 ensures that we won't get a 
				// key collision between an emptyPerson's keys for persons
				// and the persons's keys for persons themselves.
				int key					= internalID + 1000000000;
				if ( this.Person != null ) {
					key					= (int)person.ID;
				}
				return key;
			}
		}
		
		public static FTM.Charting.Shared.Utilities.CitationManager CitationManager
		{
			get { return citationManager; }
		}
	}
}
