/*
 * Shows one radio button per quad color group plus one for "undefined", and keeps the
 * GroupQuadColor dependency property and the checked button in step in both directions. A click
 * reads the color from the button's Tag, sets GroupQuadColor and raises QuadGroupColorSelected;
 * setting the property from code or a binding only moves the check marks through the change
 * callback. The sixteen brush properties expose the four ancestor-line colors of each quad for
 * binding. The button map is built after InitializeComponent, so property callbacks arriving
 * before then find no buttons.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FTM.Shared;
using FTM.Shared.Controls;
using Color = System.Drawing.Color;
using Grid = System.Windows.Controls.Grid;
using UserControl = System.Windows.Controls.UserControl;

namespace FTM.UI.Common
{
    /// <summary>
    /// Interaction logic for QuadGroupColorSelector.xaml
    /// </summary>
    public partial class QuadGroupColorSelector : UserControl
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register( "Header", typeof( string ), typeof( QuadGroupColorSelector ) );

        /// <summary>
        /// Starts at Undefined, so the "undefined" button stands for the initial state; every
        /// change goes through OnGroupQuadColorPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty GroupQuadColorProperty =
            DependencyProperty.Register( "GroupQuadColor", typeof( QuadColors ), typeof( QuadGroupColorSelector ),
               new PropertyMetadata( QuadColors.Undefined, OnGroupQuadColorPropertyChanged ) );

        private const QuadColors quad1 = QuadColors.QuadColor1;
        private const QuadColors quad2 = QuadColors.QuadColor2;
        private const QuadColors quad3 = QuadColors.QuadColor3;
        private const QuadColors quad4 = QuadColors.QuadColor4;

        /// <summary>
        /// Holds only the four real quad colors; Undefined maps to groupColorOption0 through
        /// GetGroupQuadColorButton instead.
        /// </summary>
        private readonly Dictionary<QuadColors, RadioButton> _groupQuadColorRadioButtons;

        public Brush Quad1Color1
        {
            get { return GetQuadColorBrush( quad1, 0 ); }
        }

        public Brush Quad1Color2
        {
            get { return GetQuadColorBrush( quad1, 1 ); }
        }

        public Brush Quad1Color3
        {
            get { return GetQuadColorBrush( quad1, 2 ); }
        }

        public Brush Quad1Color4
        {
            get { return GetQuadColorBrush( quad1, 3 ); }
        }

        public Brush Quad2Color1
        {
            get { return GetQuadColorBrush( quad2, 0 ); }
        }

        public Brush Quad2Color2
        {
            get { return GetQuadColorBrush( quad2, 1 ); }
        }

        public Brush Quad2Color3
        {
            get { return GetQuadColorBrush( quad2, 2 ); }
        }

        public Brush Quad2Color4
        {
            get { return GetQuadColorBrush( quad2, 3 ); }
        }

        public Brush Quad3Color1
        {
            get { return GetQuadColorBrush( quad3, 0 ); }
        }

        public Brush Quad3Color2
        {
            get { return GetQuadColorBrush( quad3, 1 ); }
        }

        public Brush Quad3Color3
        {
            get { return GetQuadColorBrush( quad3, 2 ); }
        }

        public Brush Quad3Color4
        {
            get { return GetQuadColorBrush( quad3, 3 ); }
        }

        public Brush Quad4Color1
        {
            get { return GetQuadColorBrush( quad4, 0 ); }
        }

        public Brush Quad4Color2
        {
            get { return GetQuadColorBrush( quad4, 1 ); }
        }

        public Brush Quad4Color3
        {
            get { return GetQuadColorBrush( quad4, 2 ); }
        }

        public Brush Quad4Color4
        {
            get { return GetQuadColorBrush( quad4, 3 ); }
        }

        /// <summary>
        /// Maps item 0 to 3 to FatherFather, FatherMother, MotherFather and MotherMother of the
        /// quad's color set; any other number gives null. Each call builds a new brush, so every
        /// property read allocates one. For example, Quad2Color3 yields a brush of QuadColor2's
        /// MotherFather color.
        /// </summary>
        private Brush GetQuadColorBrush( QuadColors qc, int quadItemNo )
        {
            var c = ColorCodingUtil.GetQuadColorValue( qc );
            Color brushColor;
            switch ( quadItemNo )
            {
                case 0:
                    brushColor = c.Value.FatherFather;
                    break;
                case 1:
                    brushColor = c.Value.FatherMother;
                    break;
                case 2:
                    brushColor = c.Value.MotherFather;
                    break;
                case 3:
                    brushColor = c.Value.MotherMother;
                    break;
                default: return null;
            }

            return new SolidColorBrush( brushColor.ColorCast() );
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check even when nobody
        /// subscribes.
        /// </summary>
        public event System.Action<QuadColors> QuadGroupColorSelected = ignored => { };

        public QuadGroupColorSelector()
        {
            InitializeComponent();

            // Needs InitializeComponent first, because the groupColorOptionN fields are only
            // assigned there.
            _groupQuadColorRadioButtons = new Dictionary<QuadColors, RadioButton>
                {
                    { quad1, groupColorOption1 },
                    { quad2, groupColorOption2 },
                    { quad3, groupColorOption3 },
                    { quad4, groupColorOption4 },
                };

            // The Tag carries the color a button stands for; GroupColorButton_Click reads it back,
            // so a button without a QuadColors Tag is ignored on click.
            groupColorOption0.Tag = QuadColors.Undefined;
            foreach( var kv in _groupQuadColorRadioButtons)
            {
                var quadColor = kv.Key;
                kv.Value.Tag = quadColor;
            }
        }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public QuadColors GroupQuadColor
        {
            get { return (QuadColors)GetValue( GroupQuadColorProperty ); }
            set { SetValue( GroupQuadColorProperty, value ); }
        }

        /// <summary>
        /// Static because dependency property callbacks are registered once per type; it forwards
        /// to the instance whose value changed.
        /// </summary>
        private static void OnGroupQuadColorPropertyChanged( DependencyObject element, DependencyPropertyChangedEventArgs e )
        {
            var groupSelector = element as QuadGroupColorSelector;
            if( groupSelector == null )
                return;

            var oldQuadColor = (QuadColors) e.OldValue;
            var newQuadColor = (QuadColors) e.NewValue;
            groupSelector.OnGroupQuadColorChanged( oldQuadColor, newQuadColor );
        }

        private void OnGroupQuadColorChanged( QuadColors oldColor, QuadColors newColor )
        {
            var oldButton = GetGroupQuadColorButton( oldColor );
            // IsChecked is a nullable bool, so "not false" also clears an indeterminate state;
            // skipping buttons already in the wanted state avoids setting them again.
            if( oldButton != null && oldButton.IsChecked != false )
            {
                oldButton.IsChecked = false;
            }

            var newButton = GetGroupQuadColorButton( newColor );
            if( newButton != null && newButton.IsChecked != true )
            {
                newButton.IsChecked = true;
            }
        }

        private RadioButton GetGroupQuadColorButton( QuadColors c )
        {
            // Null while the constructor is still inside InitializeComponent, since the map is
            // assigned after it; returning null makes a change during that window move no buttons.
            if( _groupQuadColorRadioButtons == null )
                return null;

            if( c == QuadColors.Undefined )
                return groupColorOption0;

            // Colors outside the four quads and Undefined have no button, so the caller leaves the
            // check marks untouched.
            if( !_groupQuadColorRadioButtons.ContainsKey( c ) )
                return null;

            return _groupQuadColorRadioButtons[c];
        }

        private void GroupColorButton_Click( object sender, RoutedEventArgs e )
        {
            var rb = sender as RadioButton;
            if( rb == null )
                return;

            var quadColor = rb.Tag as QuadColors?;
            if( !quadColor.HasValue )
                return;

            var quadColors = quadColor.Value;
            // Clicking the already selected color neither resets the property nor raises the event
            // again. Setting the property first runs the change callback, so the buttons are
            // already updated when subscribers see the event.
            if( GroupQuadColor != quadColors )
            {
                GroupQuadColor = quadColors;
                QuadGroupColorSelected( quadColors );
            }
        }

        private void QuadGroupColorSelector_Loaded( object sender, RoutedEventArgs e )
        {
            // Only checks the undefined button; the loop below then checks the one mapped button
            // equal to GroupQuadColor and unchecks the rest.
            if( GroupQuadColor == QuadColors.Undefined )
            {
                groupColorOption0.IsChecked = true;
            }

            foreach( var kv in _groupQuadColorRadioButtons )
            {
                var radioButtonColor = kv.Key;
                kv.Value.IsChecked = (radioButtonColor == GroupQuadColor);
            }

        }

        /// <summary>
        /// A click on the grid around a button acts like a click on the first RadioButton among its
        /// direct visual children. Marking the event handled stops it bubbling further; if no child
        /// is a RadioButton nothing happens.
        /// </summary>
        private void GroupColorGrid_MouseLeftButtonUp( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            var sourceGrid = sender as Grid;
            if( sourceGrid == null )
                return;

            var count = VisualTreeHelper.GetChildrenCount( sourceGrid );
            for( var i = 0; i < count; i++ )
            {
                var rb = VisualTreeHelper.GetChild( sourceGrid, i ) as RadioButton;
                if( rb != null )
                {
                    e.Handled = true;
                    GroupColorButton_Click( rb, new RoutedEventArgs() );
                    return;
                }
            }
        }
    }
}
