using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Shell;

namespace MusicPlayer
{
    public partial class App : Application
    {
        /// <summary>
        /// Read from the store's licence at launch; MainPage limits each list to 8 songs while true.
        /// </summary>
        public bool IsTrial { get; private set; }

        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            IsTrial = new LicenseInformation().IsTrial();
        }

        // The frame becomes the root visual once it has navigated to the first page.
        private void CompleteInitializePhoneApplication(object sender, EventArgs e)
        {
            RootVisual = RootFrame;
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
