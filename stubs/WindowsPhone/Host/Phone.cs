// The host: plays the phone's part for the app, for the shell (stubs/PhoneShell) and the tests. It
// launches the app, gives it input, moves the clock, acts on the shared player and the battery,
// closes the app, and renders the page as text.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;
using Telerik.Windows.Controls;
using Windows.Phone.Devices.Power;

namespace WindowsPhone.Host
{
    public sealed partial class Phone
    {
        private readonly Type appType;

        /// <summary>A phone whose music library is libraryFile: the clock at 0, the player stopped, the battery full.</summary>
        public Phone(Type appType, string libraryFile)
        {
            this.appType = appType;
            MediaLibrary.File = libraryFile;
            Clock.Now = TimeSpan.Zero;
            Clock.Timers.Clear();
            MediaPlayer.Reset();
            Battery.GetDefault().RemainingChargePercent = 100;
            IsolatedStorageSettings.Unload();
            Answer = (text, caption, button) => Answers.Count > 0 ? Answers.Dequeue() : MessageBoxResult.OK;
            MessageBox.Host = (text, caption, button) =>
            {
                Messages.Add(caption + ": " + text);
                return Answer(text, caption, button);
            };
        }

        /// <summary>Every message box shown, as "Caption: text".</summary>
        public List<string> Messages { get; } = new List<string>();

        /// <summary>The user's answers to the next message boxes; OK once none are left.</summary>
        public Queue<MessageBoxResult> Answers { get; } = new Queue<MessageBoxResult>();

        /// <summary>Gives the user's answer to a message box (text, caption, buttons); by default from Answers.</summary>
        public Func<string, string, MessageBoxButton, MessageBoxResult> Answer;

        /// <summary>The page on screen; null while the app is closed.</summary>
        public PhoneApplicationPage Page { get; private set; }

        /// <summary>Empties the app's isolated store: settings and saved lists.</summary>
        public static void ClearStore()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.Remove();
            }
        }

        /// <summary>Creates the app, raises Launching, navigates to the manifest's page and raises its Loaded.</summary>
        public void Launch()
        {
            Activator.CreateInstance(appType);
            PhoneApplicationService.Current.RaiseLaunching();
            XElement manifest = XElement.Load(Path.Combine(Path.GetDirectoryName(appType.Assembly.Location), "Properties", "WMAppManifest.xml"));
            string page = (string)manifest.Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage");
            PhoneApplicationFrame.Root.Navigate(new Uri("/" + page, UriKind.Relative));
            Page = (PhoneApplicationPage)PhoneApplicationFrame.Root.Content;
            Page.RaiseLoaded();
        }

        /// <summary>The hardware back key; unless the page cancels it the app closes: its timers stop, the settings are saved, the player plays on.</summary>
        public void BackKey()
        {
            CancelEventArgs args = new CancelEventArgs();
            Page.RaiseBackKeyPress(args);
            if (!args.Cancel)
            {
                Clock.Timers.Clear();
                IsolatedStorageSettings.ApplicationSettings.Save();
                IsolatedStorageSettings.Unload();
                Page = null;
            }
        }

        public void Wait(double seconds)
        {
            Clock.Advance(TimeSpan.FromSeconds(seconds));
        }

        public T Find<T>(string name) where T : FrameworkElement
        {
            return (T)Page.FindName(name) ?? throw new ArgumentException("no element named " + name);
        }

        public void Click(string button)
        {
            Find<Button>(button).RaiseClick();
        }

        /// <summary>Taps row (1 = the list's first row) of a list on screen.</summary>
        public void Tap(string list, int row)
        {
            OnScreen(list).Tap(row);
        }

        public void Scroll(string list, int rows)
        {
            OnScreen(list).Scroll(rows);
        }

        public void Switch(string name)
        {
            RadToggleSwitch toggle = Find<RadToggleSwitch>(name);
            toggle.IsChecked = toggle.IsChecked != true;
        }

        public void Slide(string name, double value)
        {
            Find<Slider>(name).Value = value;
        }

        public void Swipe(int pivotIndex)
        {
            Pivot.SelectedIndex = pivotIndex;
        }

        public void SetBattery(int percent)
        {
            Battery.GetDefault().RemainingChargePercent = percent;
        }

        /// <summary>A game takes the player (true) or lets it go.</summary>
        public void Game(bool holds)
        {
            MediaPlayer.GameHasControl = holds;
        }

        private Pivot Pivot
        {
            get { return Descendants(Page).OfType<Pivot>().Single(); }
        }

        private RadJumpList OnScreen(string list)
        {
            RadJumpList found = Find<RadJumpList>(list);
            if (!Descendants(Pivot.Items[Pivot.SelectedIndex]).Contains(found))
            {
                throw new InvalidOperationException(list + " is not on screen: swipe to its pivot first");
            }
            return found;
        }

        private static IEnumerable<FrameworkElement> Descendants(FrameworkElement element)
        {
            return element.LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
