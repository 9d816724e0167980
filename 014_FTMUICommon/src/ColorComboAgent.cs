/*
 * Turns a plain ComboBox into an owner-drawn color picker and holds the chosen Color. ColorBoss
 * builds the known non-system colors once, sorted by HSB_ColorComparer. Each agent copies their
 * names into its own list, puts White or Transparent at index 0, and binds that list as the box's
 * DataSource. Selection events convert the chosen name back to a Color, while the Color setter
 * selects the matching entry or writes a custom color into slot 0. DrawItemHandler paints each
 * entry from the same list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using System.Collections;
using System.Threading;

namespace FTM.UI.Common
{
	/// <summary>
	/// Removes logic from the Forms. Give it a ComboBox and it handles
	/// setting all the form parameters for color selection
	/// </summary>
	public class ColorComboAgent
	{
		ComboBox box;
		ArrayList colorArray;
		Color currentColor;
		bool useCustomColor;
		/// <summary>
		/// False for the whole constructor, so selection changes raised while the data source is
		/// bound are ignored; the Color setter also lowers it while it selects an entry.
		/// </summary>
		bool SelectedIndexChangedEventEnabled;

        /// <summary>
        /// Color combo box agent
        /// </summary>
        /// <param name="comboBox">ComboBox to populate with colors</param>
		public ColorComboAgent(ComboBox comboBox) : this(comboBox, false)
		{}

		private ColorConverter _cc = new ColorConverter();

	    private bool _includeTransparent;

        /// <summary>
        /// Configures a <see cref="ComboBox"/> for custom color selection
        /// </summary>
        /// <param name="comboBox">The combo box to be configured</param>
        /// <param name="includeTransparent">Whether or not transparent BgColor should be an option</param>
        public ColorComboAgent(ComboBox comboBox, bool includeTransparent)
        {
            _includeTransparent = includeTransparent;
            ArrayList hsb_SortedColorList = ColorBoss.SortedColors;
            colorArray = new ArrayList();

            foreach (Color c in hsb_SortedColorList)
            {
                colorArray.Add(c.Name);
            }
            // Slot 0 is special: box_SelectedIndexChanged treats it as Transparent only when
            // included, the Color setter overwrites it with custom colors, and DrawItemHandler
            // labels it None.
            if (includeTransparent)
            {
                colorArray.Insert(0, Color.Transparent.Name);
            }
            else
            {
                colorArray.Insert(0, Color.White.Name);
            }

            InitializeList(comboBox);
            SelectedIndexChangedEventEnabled = true;
        }

        private void InitializeList(ComboBox comboBox)
        {
            box = comboBox;
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.DrawMode = DrawMode.OwnerDrawVariable;
            box.DrawItem += new DrawItemEventHandler(DrawItemHandler);

            box.SelectedIndexChanged += new EventHandler(box_SelectedIndexChanged);

            LoadColorsToBox();
        }

        private void LoadColorsToBox()
        {
            // The list is bound only when the box holds fewer than two items, so a box already
            // filled with several items keeps them.
            if (box.Items.Count < 2)
            {
                box.DataSource = colorArray;
            }
        }

        private void box_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!SelectedIndexChangedEventEnabled)
            {
                return;
            }
            // Index 0 gives Transparent only when transparent was included; otherwise picking it
            // leaves currentColor unchanged, as does an index of -1.
            if (box.SelectedIndex > 0)
            {
                currentColor = (Color) _cc.ConvertFromString(colorArray[box.SelectedIndex].ToString());
            }
            else if (box.SelectedIndex == 0 && _includeTransparent)
            {
                currentColor = Color.Transparent;
            }
        }

		/// <summary>Sets and gets the selected color</summary>
		public Color Color
		{
			get { return currentColor; }
			set
			{
				int i = -1;
				currentColor = value;
                for (int j = 0; j < colorArray.Count; j++)
                {
					// Color equality compares name and known-color state as well as ARGB, so a
					// color built from ARGB values does not match the named entry with the same
					// values and goes the custom path.
					if( System.Drawing.Color.FromName(colorArray[j].ToString() ) == value )
					{
						i = j;
						break;
					}
				}
				
				// note: A custom color may have been passed in
				useCustomColor = (i==-1);
				// A custom color replaces slot 0 with its converter string and is selected there,
				// so the slot no longer holds White or Transparent for this agent.
				if (useCustomColor)
				{
					colorArray[0] = _cc.ConvertToString(currentColor);
					i = 0;
				}
            	SelectedIndexChangedEventEnabled = false;
				box.SelectedIndex = i;
            	SelectedIndexChangedEventEnabled = true;
				box.Refresh();
			}
		}
		
		void DrawItemHandler(object sender, DrawItemEventArgs e)
		{
			if(e.Index>=0)
			{
				e.DrawBackground();
				SolidBrush b = new SolidBrush((Color) _cc.ConvertFromString(colorArray[e.Index].ToString()));
				// Disabled items are painted gray instead of their own color.
				if((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
				{
					b = new SolidBrush(Color.Gray);
				}
			
				int width = e.Bounds.Width;

				// Wide items get a swatch twice the item height, so bounds of 150 by 16 give a 32
				// pixel swatch with text 2 pixels after it; items 60 or narrower are filled with
				// color across their whole width.
				if( width > 60)
					width = e.Bounds.Height*2;
				
				Rectangle rect = new Rectangle(2, e.Bounds.Top+1,width, e.Bounds.Height-2);
				e.Graphics.FillRectangle(b,rect);
				b.Dispose();
                // Color names are drawn only under an English UI culture, so other cultures see
                // swatches alone; slot 0 is labelled None instead of its name.
                if(System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.Equals("en"))
			    {
				    Brush bru = Brushes.Black;
				    if((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
				    {
					    bru = Brushes.Gray;
				    }
				    if(e.Index > 0)
				    {
					    e.Graphics.DrawString(colorArray[e.Index].ToString(), box.Font,
						    bru,new RectangleF(e.Bounds.X+rect.Width+2,e.Bounds.Y,
						    e.Bounds.Width,e.Bounds.Height));
				    }
				    else
				    {
					    e.Graphics.DrawString(GlobalStrings.None,box.Font,
						    bru,new RectangleF(e.Bounds.X+2,e.Bounds.Y,e.Bounds.Width,
						    e.Bounds.Height));
				    }
			    }
			}
		}

	    #region Color string compares

		internal abstract class ColorComparer : IComparer
		{
			public abstract int Compare(Color c1, Color c2);

			int IComparer.Compare(object obj1, object obj2)
			{
				return (Compare((Color) obj1, (Color) obj2));
			}
		}

	    internal class HSB_ColorComparer : ColorComparer
	    {

		    #region Implementation of IComparer

		    public override int Compare(Color c1, Color c2)
		    {
			    // Folds the differences into one signed int: alpha difference times 360, plus hue
			    // and saturation differences, scaled by 255, plus brightness difference, scaled by
			    // 255 again; equal alpha and a hue 10 degrees higher with nothing else different
			    // gives 10 × 255 × 255 = 650250.
			    int huevalue1 = c1.A - c2.A;
			    float huevalue2 = c1.GetHue() - c2.GetHue(),
			          huevalue3 = c1.GetSaturation() - c2.GetSaturation(),
			          huevalue4 = c1.GetBrightness() - c2.GetBrightness();

			    int result = (int)(((((huevalue1 * 360) + huevalue2 + huevalue3) * 255f) + huevalue4) * 255f);
			    return result;
		    }
		    #endregion
	    }
        #endregion

        internal class _ColorSorter : IComparer
        {
            #region IComparer Members

            /// <summary>
            /// Orders by hue, then saturation, then brightness, returning only -1, 0 or 1.
            /// </summary>
            public int Compare(object x, object y)
            {
                Color c1 = (Color)x;
                Color c2 = (Color)y;

                float hue1, hue2;
                float sat1, sat2;
                float bright1, bright2;
                hue1 = c1.GetHue();
                hue2 = c2.GetHue();

                sat1 = c1.GetSaturation();
                sat2 = c2.GetSaturation();

                bright1 = c1.GetBrightness();
                bright2 = c2.GetBrightness();

                if (hue1 < hue2)
                {
                    return -1;
                }

                if (hue1 > hue2)
                {
                    return 1;
                }

                if (sat1 < sat2)
                {
                    return -1;
                }

                if (sat1 > sat2)
                {
                    return 1;
                }

                if (bright1 < bright2)
                {
                    return -1;
                }

                if (bright1 > bright2)
                {
                    return 1;
                }

                return 0;
            }

            #endregion
        }
	}

	/// <summary>
	/// Provides color functions. 
	/// </summary>
	public static class ColorBoss
	{
		//Gets sorted color list.
		private static ArrayList sortedColors;

		static ColorBoss()
		{
			sortedColors = new ArrayList();

            // Walks every KnownColor name, skipping Transparent and the system colors, so only
            // fixed named colors are sorted.
            foreach (string colorName in Enum.GetNames(typeof(KnownColor)))
            {
                KnownColor colorEnum = (KnownColor)Enum.Parse(typeof(KnownColor), colorName);
                if (colorEnum != KnownColor.Transparent)
                {
                    Color color = Color.FromKnownColor(colorEnum);
                    if (!color.IsSystemColor)
                    {
                        sortedColors.Add(color);
                    }
                }
            }
            sortedColors.Sort(new ColorComboAgent.HSB_ColorComparer());
		}

		/// <summary>
		/// Gets the known non-system colors, sorted by alpha, hue, saturation and brightness.
		/// </summary>
		/// <returns>An array list of colors </returns>
		public static ArrayList SortedColors
		{
			// Returns the shared list itself; agents only read it, copying names into their own
			// lists.
			get { return sortedColors; }
		}
	}
}
