/*
 * Holds static helpers for color coding: the geometry of the overlapping-circle strip drawn by
 * ColorCodingListView, display names for person groups, and conversions between WinForms and WPF
 * colors. Single and quad color lookups are passed through to ColorCodingColors. In the layout,
 * each circle advances 0.75 of its diameter, the last circle adds half a diameter, and a DotsWidth
 * area after the circles holds the dots when colors are cut off. Group names come either as one
 * plain string (GetGroupName) or as TextLine and HyperlinkLine pieces for rich display
 * (GetGroupNameFormatted).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using SingleColorNullable = System.Nullable<System.Drawing.Color>;
using QuadColorNullable = System.Nullable<TaldaTor.Shared.Data.QuadColor>;
using MediaColor = System.Windows.Media.Color;
using MediaElipseGeometry = System.Windows.Media.EllipseGeometry;
using MediaColorConverter = System.Windows.Media.ColorConverter;
using MediaSolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace FTM.Shared.Controls
{
    public static class ColorCodingUtil
    {
        /// <summary>
        /// All layout values are in pixels.
        /// </summary>
        public const int CircleMargin = 2;
        public const int DotDiameter = 2;
        public const int DotsWidth = 10;
        /// <summary>
        /// The share of each circle left uncovered by the next one; it is also the horizontal step
        /// between circles.
        /// </summary>
        public const double VisibleRatio = 0.75;

        public static System.Drawing.Color GetSingleColorValue(SingleColors c)
        {
            return ColorCodingColors.GetSingleColorValue(c);
        }

        public static SingleColorNullable GetSingleColorNullableValue(SingleColors c)
        {
            return ColorCodingColors.GetSingleColorNullableValue(c);
        }
        
        public static SingleColors GetSingleColor(SingleColorNullable nc)
        {
            return ColorCodingColors.GetSingleColor(nc);
        }

        public static QuadColorNullable GetQuadColorValue(QuadColors c)
        {
            return ColorCodingColors.GetQuadColorValue(c);
        }

        public static QuadColors GetQuadColorValue(QuadColorNullable qc)
        {
            return ColorCodingColors.GetQuadColorValue(qc);
        }

        public static string MakeGroupPersonsCountString(long personsCount)
        {
            // The singular word is used only for exactly 1; 0 and every other count take the
            // plural.
            var persontext = personsCount == 1 ? GlobalStrings.Person : GlobalStrings.Persons;
            return string.Format("{0:D} {1}", personsCount, persontext);
        }

        public static string GetGroupName(IPersonGroupInfo personGroupInfo)
        {
            // A saved-filter group shows its own custom name; every other type is built from the
            // type and the person name.
            if(personGroupInfo.Type == GroupType.AutoChoice)
            {
                return personGroupInfo.CustomGroupName;
            }
            else return GetGroupName(personGroupInfo, false);
        }

        public static string GetGroupNameForRootPerson(IPersonGroupInfo personGroupInfo)
        {
            return GetGroupName(personGroupInfo, true);
        }
        
        /// <summary>
        /// With rootPerson set, short bracketed labels are returned and any type not listed gives
        /// an empty string. Without it, any type not listed throws.
        /// </summary>
        private static string GetGroupName(IPersonGroupInfo personGroupInfo, bool rootPerson)
        {
            var groupName = string.Empty;

            if(rootPerson)
            {
                switch(personGroupInfo.Type)
                {
                    case GroupType.SinglePerson:
                        groupName = GlobalStrings.SinglePerson;
                        break;
                    case GroupType.Ancestors:
                        groupName = "(" + GlobalStrings.AllAncestors1Color + ")";
                        break;
                    case GroupType.Descendants:
                        groupName = "(" + GlobalStrings.AllDescendants + ")";
                        break;
                    case GroupType.AncestorsAndDescendants:
                        groupName = "(" + GlobalStrings.AncestorsOf_0_AndAllDescendants1Color + ")";
                        break;
                    case GroupType.PatrilinealDescendants:
                        groupName = "(" + GlobalStrings.AllAncestors4Colors + ")";
                        break;
                    case GroupType.PatrilinealDescendantsFromColor:
                        // ColorIndex 1 to 4 selects one of the four lines; any other value leaves
                        // the name empty.
                        if (personGroupInfo.ColorIndex == 1)
                        {
                            groupName = "(" + GlobalStrings.PaternalFatherLine + " " + GlobalStrings.ThisPerson + ")";
                        }
                        else if(personGroupInfo.ColorIndex == 2)
                        {
                            groupName = "(" + GlobalStrings.PaternalMotherLine + " " + GlobalStrings.ThisPerson + ")";
                        }
                        else if (personGroupInfo.ColorIndex == 3)
                        {
                            groupName = "(" + GlobalStrings.MaternalFatherLine + " " + GlobalStrings.ThisPerson + ")";
                        }
                        else if (personGroupInfo.ColorIndex == 4)
                        {
                            groupName = "(" + GlobalStrings.MaternalMotherLine + " " + GlobalStrings.ThisPerson + ")";
                        }
                        break;
                }
                return groupName;
            }
            
            switch(personGroupInfo.Type)
            {
                case GroupType.SinglePerson:
                    groupName = GlobalStrings.SinglePerson + " " + personGroupInfo.PersonName;
                    break;
                case GroupType.Ancestors:
                    groupName = GlobalStrings.Ancestors + " " + personGroupInfo.PersonName;
                    break;
                case GroupType.Descendants:
                    groupName = GlobalStrings.Descendants + " " + personGroupInfo.PersonName;
                    break;
                case GroupType.AncestorsAndDescendants:
                    // The resource string has a placeholder that is filled with the person name.
                    groupName = String.Format(GlobalStrings.AncestorsOf_0_AndAllDescendants, personGroupInfo.PersonName) ?? "";
                    break;
                case GroupType.PatrilinealDescendantsFromFather:
                    groupName = GlobalStrings.PaternalFatherLine;
                    break;
                case GroupType.PatrilinealDescendantsFromMother:
                    groupName = GlobalStrings.PaternalMotherLine;
                    break;
                case GroupType.MatrilinealDescendantsFromFather:
                    groupName = GlobalStrings.MaternalFatherLine;
                    break;
                case GroupType.MatrilinealDescendantsFromMother:
                    groupName = GlobalStrings.MaternalMotherLine;
                    break;
                case GroupType.PatrilinealDescendants:
                case GroupType.PatrilinealDescendantsFromColor:
                    // The person name is appended right after the line label with no separator. A
                    // ColorIndex outside 1 to 4 gives an empty name.
                    if (personGroupInfo.ColorIndex == 1)
                    {
                        groupName = GlobalStrings.PaternalFatherLine + personGroupInfo.PersonName;
                    }
                    else if (personGroupInfo.ColorIndex == 2)
                    {
                        groupName = GlobalStrings.PaternalMotherLine + personGroupInfo.PersonName;
                    }
                    else if (personGroupInfo.ColorIndex == 3)
                    {
                        groupName = GlobalStrings.MaternalFatherLine + personGroupInfo.PersonName;
                    }
                    else if (personGroupInfo.ColorIndex == 4)
                    {
                        groupName = GlobalStrings.MaternalMotherLine + personGroupInfo.PersonName;
                    }                    
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Type", personGroupInfo.Type, null);
            }                
            return groupName;
        }

        /// <summary>
        /// Example: width 60, diameter 16, 5 colors, margin 2. The visible part is 12, and the
        /// first pass gives min(5, 56/12 - 1) = 3. Since 3 &lt; 5, the dots need room, so the
        /// second pass gives min(3, 52/12 - 1) = 3.
        /// </summary>
        public static int GetCountOfCirclesForWidth(int width, int diameter, int groupColorCount, int margin)
        {
            var circleVisiblePart = (int)(diameter * VisibleRatio);
            var count = GetCirclesCount(width - 2 * margin, groupColorCount, circleVisiblePart);
            
            // The second pass is capped at the first count, so reserving space for the dots can
            // only lower it.
            if(count < groupColorCount)
                count = GetCirclesCount(width - (DotsWidth - margin), count, circleVisiblePart);
            
            return count;
        }
        
        private static int GetCirclesCount(int currentWidth, int currentCount, int visiblePartWidth)
        {
            // Integer division counts whole visible parts, and one slot is then subtracted. Widths
            // under two visible parts give zero or less.
            return Math.Min(currentCount, (currentWidth / visiblePartWidth) - 1);
        }

        public static double GetCircleStep(double diameter) { return diameter * VisibleRatio; }

        public static int GetDotStep() { return 2 * DotDiameter; }

        public static int GetDotsStartX(int circlesCount, int diameter, int circlesStartX)
        {
            // Dots begin half a diameter past the last circle's step, pulled back by one dot
            // width. For 3 circles, diameter 16, start 2: 2 + 36 + 8 - 2 = 44.
            return circlesStartX + circlesCount * (int)GetCircleStep(diameter) + diameter / 2 - DotDiameter;
        }

        /// <param name="withDots">true if there are more circles (colors) are available, out of drawn</param>
        public static int GetColumnWidthForCirclesCount(int circlesCount, int diameter, int margin, bool withDots)
        {
            // Without dots the width is the steps plus half a diameter plus both margins; for 3
            // circles of 16 with margin 2: 36 + 8 + 4 = 48.
            if(!withDots)
                return circlesCount * (int)GetCircleStep(diameter) + diameter / 2 + 2 * margin;
            // With dots it is the left margin, the dots' offset and DotsWidth; for 3 circles of 16
            // with margin 2: 2 + 42 + 10 = 54.
            return margin + GetDotsStartX(circlesCount, diameter, 0) + DotsWidth;
        }

        public static Color BrushToColor(MediaSolidColorBrush brush)
        {
            // A null brush maps to Color.Empty, which DrawColorGroups skips.
            return brush == null
                ? Color.Empty
                : Color.FromArgb(brush.Color.A, brush.Color.R, brush.Color.G, brush.Color.B);
        }

        public static MediaColor ToMediaColor(this System.Drawing.Color c)
        {
            return MediaColor.FromArgb(c.A, c.R, c.G, c.B);
        }

        public static System.Drawing.Color ToWinFormColor(this MediaColor c)
        {
            return System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// In root mode this returns one combined line. Otherwise it returns a leading text line,
        /// usually followed by a hyperlink whose LinkData is the group's RootPersonID. Types not
        /// handled in a mode, such as SinglePerson or AutoChoice in root mode, throw
        /// ArgumentException.
        /// </summary>
        public static List<TextLine> GetGroupNameFormatted(IPersonGroupInfo personGroup, bool rootPerson)
        {
            var texts = new List<TextLine>();
            if (rootPerson)
            {
                switch (personGroup.Type)
                {
                    case GroupType.Descendants:
                        texts.Add(new TextLine($"{personGroup.PersonName} {GlobalStrings.AllDescendantsBrackets}"));
                        break;
                    case GroupType.Ancestors:
                        texts.Add(new TextLine($"{personGroup.PersonName} {GlobalStrings.AllAncestors1ColorBrackets}"));
                        break;
                    case GroupType.AncestorsAndDescendants:
                        texts.Add(new TextLine($"{personGroup.PersonName} {GlobalStrings.AncestorsAndDescendantsBrackets}"));
                        break;
                    case GroupType.PatrilinealDescendants:
                        texts.Add(new TextLine($"{personGroup.PersonName} {GlobalStrings.AllAncestors4ColorsBrackets}"));
                        break;
                    case GroupType.PatrilinealDescendantsFromColor:
                        // This reuses the plain root label; a ColorIndex outside 1 to 4 leaves
                        // only the name followed by a space.
                        texts.Add(new TextLine($"{personGroup.PersonName} {GetGroupNameForRootPerson(personGroup)}"));
                        break;
                    default:
                    case GroupType.AutoChoice:
                        throw new ArgumentException("Unexpected group type");
                }
            }
            else
            {
                switch (personGroup.Type)
                {
                    case GroupType.Descendants:
                        texts.Add(new TextLine(GlobalStrings.DescendantsOf));
                        texts.Add(new HyperlinkLine(personGroup.PersonName, false, personGroup.RootPersonID));
                        break;
                    case GroupType.Ancestors:
                        texts.Add(new TextLine(GlobalStrings.AncestorsOf));
                        texts.Add(new HyperlinkLine(personGroup.PersonName, false, personGroup.RootPersonID));
                        break;
                    case GroupType.AncestorsAndDescendants:
                        texts.Add(new TextLine(GlobalStrings.AncestorsOf));
                        texts.Add(new HyperlinkLine(personGroup.PersonName, false, personGroup.RootPersonID));
                        texts.Add(new TextLine(GlobalStrings.AndTheirDescendants));
                        break;
                    case GroupType.SinglePerson:
                        texts.Add(new TextLine(GlobalStrings.SinglePerson + " " + personGroup.PersonName));
                        break;
                    case GroupType.PatrilinealDescendants:
                    case GroupType.PatrilinealDescendantsFromColor:
                        string patriline;
                        if (personGroup.ColorIndex == 1)
                        {
                            patriline = GlobalStrings.PaternalFatherLine;
                        }
                        else if (personGroup.ColorIndex == 2)
                        {
                            patriline = GlobalStrings.PaternalMotherLine;
                        }
                        else if (personGroup.ColorIndex == 3)
                        {
                            patriline = GlobalStrings.MaternalFatherLine;
                        }
                        else if (personGroup.ColorIndex == 4)
                        {
                            patriline = GlobalStrings.MaternalMotherLine;
                        }
                        else
                        {
                            // Unlike the plain-string path, an unknown ColorIndex throws here
                            // instead of giving an empty name.
                            throw new ArgumentException("Unexpected group type");
                        }
                        texts.Add(new TextLine(patriline));
                        texts.Add(new HyperlinkLine(personGroup.PersonName, false, personGroup.RootPersonID));
                        break;
                    case GroupType.AutoChoice:
                        texts.Add(new TextLine(GlobalStrings.SavedFilter));
                        // The custom filter name is shown in bold and carries no link.
                        texts.Add(new TextLine(personGroup.CustomGroupName, true));
                        break;
                    default:
                        throw new ArgumentException("Unexpected group type");
                }
            }
            return texts;
        }
    }
}
