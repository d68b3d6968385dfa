// Stand-in for Silverlight's XAML parser: builds an element tree from XAML for LoadComponent and
// DataTemplate. Layout and appearance attributes the stand-in has no property for are skipped.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>Sets the attributes and content of element e on target; events go to methods of root.</summary>
        internal static void Fill(object target, XElement e, object root)
        {
            foreach (XAttribute a in e.Attributes())
            {
                // Attributes outside the default namespace other than x:Name, and attached ones
                // such as Grid.Row, are dropped here, where Silverlight's parser applies them or
                // fails.
                if (a.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = a.Value;
                }
                else if (a.Name.Namespace == XNamespace.None && !a.Name.LocalName.Contains('.'))
                {
                    Set(target, a.Name.LocalName, a.Value, root);
                }
            }
            foreach (XElement child in e.Elements())
            {
                if (!child.Name.LocalName.Contains('.'))
                {
                    ((FrameworkElement)target).AddChild((FrameworkElement)Create(child, root));
                    continue;
                }
                PropertyInfo property = target.GetType().GetProperty(child.Name.LocalName.Split('.')[1]);
                if (property == null)
                {
                    continue;
                }
                object holder = property.GetValue(target);
                foreach (XElement item in child.Elements())
                {
                    if (holder is IDictionary dictionary)
                    {
                        dictionary.Add((string)item.Attribute(X + "Key"), Create(item, root));
                    }
                    else
                    {
                        ((IList)holder).Add(Create(item, root));
                    }
                }
            }
        }

        internal static object Create(XElement e, object root)
        {
            Type type = TypeOf(e.Name);
            if (type == typeof(DataTemplate))
            {
                return new DataTemplate { Xaml = e.Elements().Single(), Root = root };
            }
            object created = Activator.CreateInstance(type);
            Fill(created, e, root);
            return created;
        }

        private static Type TypeOf(XName name)
        {
            Assembly standIn = typeof(XamlLoader).Assembly;
            if (name.NamespaceName == Presentation)
            {
                return standIn.GetType("System.Windows.Controls." + name.LocalName) ?? standIn.GetType("System.Windows." + name.LocalName, true);
            }
            string full = name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0] + "." + name.LocalName;
            return standIn.GetType(full) ?? Application.Current.GetType().Assembly.GetType(full, true);
        }

        private static void Set(object target, string name, string value, object root)
        {
            EventInfo handlerEvent = target.GetType().GetEvent(name);
            if (handlerEvent != null)
            {
                MethodInfo handler = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new InvalidOperationException(root.GetType().Name + " has no method " + value + " for " + name);
                handlerEvent.AddEventHandler(target, Delegate.CreateDelegate(handlerEvent.EventHandlerType, root, handler));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name);
            // An attribute with no writable property is skipped silently, where Silverlight's
            // parser rejects it with a parse error.
            if (property == null || !property.CanWrite)
            {
                return;
            }
            if (value.StartsWith("{StaticResource "))
            {
                // Looks only in the root's resources and then the application's, where Silverlight
                // also searches the resources of every enclosing element.
                string key = value.Substring(16).TrimEnd('}').Trim();
                ResourceDictionary own = (root as FrameworkElement)?.Resources;
                property.SetValue(target, own != null && own.ContainsKey(key) ? own[key] : Application.Current.Resources[key]);
            }
            else if (value.StartsWith("{Binding"))
            {
                string path = value.Substring(8).TrimEnd('}').Trim();
                ((FrameworkElement)target).Bindings.Add(new KeyValuePair<PropertyInfo, string>(property, path.Length == 0 ? null : path));
            }
            else
            {
                property.SetValue(target, Convert(value, property.PropertyType));
            }
        }

        private static object Convert(string value, Type type)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (plain == typeof(string) || plain == typeof(object))
            {
                return value;
            }
            if (plain.IsEnum)
            {
                return Enum.Parse(plain, value);
            }
            if (plain == typeof(Uri))
            {
                return new Uri(value, UriKind.RelativeOrAbsolute);
            }
            if (plain == typeof(ImageSource))
            {
                return new BitmapImage(new Uri(value, UriKind.RelativeOrAbsolute));
            }
            if (plain == typeof(Brush))
            {
                // Only colour names defined on Colors are understood here; Silverlight's parser
                // also accepts hex forms such as #FFFF0000.
                return new SolidColorBrush((Color)typeof(Colors).GetProperty(value).GetValue(null));
            }
            return System.Convert.ChangeType(value, plain, CultureInfo.InvariantCulture);
        }
    }
}
