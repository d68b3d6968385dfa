// Stand-in for Silverlight's System.Windows.Controls on Windows Phone 8: the controls MainPage.xaml
// declares, holding their state; nothing is drawn (the host renders the tree as text).
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Content is FrameworkElement element ? new[] { element } : Enumerable.Empty<FrameworkElement>(); }
        }

        internal override void AddChild(FrameworkElement child)
        {
            Content = child;
        }
    }

    public class Panel : FrameworkElement
    {
        internal readonly List<FrameworkElement> Children = new List<FrameworkElement>();

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Children; }
        }

        internal override void AddChild(FrameworkElement child)
        {
            Children.Add(child);
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class Border : ContentControl
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public Brush Foreground { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ProgressBar : FrameworkElement
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; } = 100;
        public double Value { get; set; }
    }

    public class Slider : FrameworkElement
    {
        private double value;

        public double Minimum { get; set; }
        public double Maximum { get; set; } = 10;
        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        /// <summary>Kept within Minimum..Maximum; every change raises ValueChanged.</summary>
        public double Value
        {
            get { return value; }
            set
            {
                double old = this.value;
                // Only this setter clamps, so lowering Maximum or raising Minimum later leaves
                // Value outside them, unlike Silverlight, which coerces Value when the range
                // changes.
                this.value = Math.Max(Minimum, Math.Min(Maximum, value));
                if (this.value != old)
                {
                    // The arguments are made without the old and new value, unlike Silverlight's,
                    // which carry OldValue and NewValue.
                    ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>());
                }
            }
        }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
