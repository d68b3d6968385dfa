// Stand-in for Silverlight's System.Windows on Windows Phone 8: the application object, the element
// base, routed events, message boxes and data templates, only as far as MusicPlayer uses them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Resources;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Supplies the application object, an element tree whose data item is pushed down to every
    /// child to refill its bindings, message boxes answered by the host, and templates built from
    /// kept XAML; pages and templates are filled from XAML embedded in the app's assembly.
    /// </summary>
    public class Application
    {
        public Application()
        {
            Current = this;
            // The phone's dark theme.
            Resources = new ResourceDictionary
            {
                { "PhoneForegroundBrush", new SolidColorBrush(Colors.White) },
                { "PhoneDarkThemeVisibility", Visibility.Visible },
            };
        }

        public static Application Current { get; private set; }
        public FrameworkElement RootVisual { get; set; }
        public ResourceDictionary Resources { get; private set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Fill(component, Read(resourceLocator), component);
        }

        /// <summary>Reads "/Assembly;component/Path.xaml" from that assembly's embedded resources.</summary>
        internal static XElement Read(Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == parts[0]);
            StreamResourceInfo info = new StreamResourceInfo(assembly.GetManifestResourceStream(parts[1]));
            using (Stream stream = info.Stream)
            {
                return XElement.Load(stream);
            }
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class FrameworkElement
    {
        private object dataContext;

        /// <summary>{Binding} expressions set on this element: the property and the path on the data item (null for the item itself).</summary>
        internal readonly List<KeyValuePair<PropertyInfo, string>> Bindings = new List<KeyValuePair<PropertyInfo, string>>();

        public string Name { get; set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public event RoutedEventHandler Loaded;

        /// <summary>Setting the data item re-reads every binding of this element and the elements under it.</summary>
        public object DataContext
        {
            get { return dataContext; }
            set
            {
                dataContext = value;
                foreach (KeyValuePair<PropertyInfo, string> binding in Bindings)
                {
                    // With a path, a null data item throws here, unlike Silverlight, where the
                    // binding just gets no value.
                    object bound = binding.Value == null ? value : value.GetType().GetProperty(binding.Value).GetValue(value);
                    binding.Key.SetValue(this, binding.Key.PropertyType == typeof(string) ? Convert.ToString(bound) : bound);
                }
                foreach (FrameworkElement child in LogicalChildren)
                {
                    child.DataContext = value;
                }
            }
        }

        public object FindName(string name)
        {
            if (Name == name)
            {
                return this;
            }
            return LogicalChildren.Select(c => c.FindName(name)).FirstOrDefault(found => found != null);
        }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Enumerable.Empty<FrameworkElement>(); }
        }

        internal virtual void AddChild(FrameworkElement child)
        {
            throw new InvalidOperationException(GetType().Name + " takes no content");
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public enum Visibility
    {
        /// <summary>
        /// Only Visible exists here; Silverlight's Visibility also has Collapsed.
        /// </summary>
        Visible
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel
    }

    public enum MessageBoxResult
    {
        OK,
        Cancel
    }

    /// <summary>The phone shows the box and waits; here the host shows it and gives the user's answer.</summary>
    public static class MessageBox
    {
        internal static Func<string, string, MessageBoxButton, MessageBoxResult> Host;

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return Host(messageBoxText, caption, button);
        }
    }

    /// <summary>Keeps its XAML and builds it on demand.</summary>
    public class DataTemplate
    {
        internal XElement Xaml;
        internal object Root;

        public FrameworkElement LoadContent()
        {
            return (FrameworkElement)XamlLoader.Create(Xaml, Root);
        }
    }
}
