// Stand-in for the Windows Phone 8 SDK's Microsoft.Phone assembly: the frame, the page, the pivot,
// the application service and the store licence.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        /// <summary>The frame the app created, which the phone navigates at launch.</summary>
        internal static PhoneApplicationFrame Root;

        public PhoneApplicationFrame()
        {
            Root = this;
        }

        public event EventHandler Navigated;

        /// <summary>Creates the page whose XAML is at source ("/MainPage.xaml") in the app's assembly.</summary>
        public bool Navigate(Uri source)
        {
            Type app = Application.Current.GetType();
            XElement xaml = Application.Read(new Uri("/" + app.Assembly.GetName().Name + ";component" + source.OriginalString, UriKind.Relative));
            string pageClass = (string)xaml.Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml"));
            Content = Activator.CreateInstance(app.Assembly.GetType(pageClass, true));
            Navigated?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }

    public class PhoneApplicationPage : ContentControl
    {
        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        internal void RaiseBackKeyPress(CancelEventArgs e)
        {
            OnBackKeyPress(e);
        }
    }

    public class Pivot : FrameworkElement
    {
        private int selectedIndex;

        internal readonly List<PivotItem> Items = new List<PivotItem>();

        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>A change raises SelectionChanged with the pivot as sender.</summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value != selectedIndex)
                {
                    selectedIndex = value;
                    SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
                }
            }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Items; }
        }

        internal override void AddChild(FrameworkElement child)
        {
            Items.Add((PivotItem)child);
        }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode ApplicationIdleDetectionMode { get; set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;

        internal void RaiseLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The store stand-in: this copy of the app is not paid for.</summary>
    public sealed class LicenseInformation
    {
        public bool IsTrial()
        {
            return true;
        }
    }
}
