// The host's text rendering of the page's tree: what the phone's screen would show.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Primitives;
using Windows.Phone.Devices.Power;

namespace WindowsPhone.Host
{
    public sealed partial class Phone
    {
        /// <summary>
        /// The button icons, every TextBlock's text (with its colour where it isn't the theme's), the
        /// progress bar, the pivot headers and the selected pivot's content, the busy indicator, and a
        /// status line.
        /// </summary>
        public string Screen()
        {
            StringBuilder screen = new StringBuilder();
            if (Page == null)
            {
                screen.AppendLine("(the app is closed)");
            }
            else
            {
                Render(Page, screen);
            }
            Song song = MediaPlayer.Queue.ActiveSong;
            screen.Append("status: player " + MediaPlayer.State);
            if (song != null)
            {
                screen.Append(" \"" + song.Artist.Name + " - " + song.Name + "\" " + Time(MediaPlayer.PlayPosition) + "/" + Time(song.Duration));
            }
            screen.Append(MediaPlayer.GameHasControl ? ", a game holds it" : "");
            screen.Append(" | battery " + Battery.GetDefault().RemainingChargePercent + "%");
            if (Page != null)
            {
                screen.Append(" | user idle detection " + PhoneApplicationService.Current.UserIdleDetectionMode);
            }
            return screen.AppendLine().ToString();
        }

        private void Render(FrameworkElement element, StringBuilder screen)
        {
            switch (element)
            {
                case Button button:
                    BitmapImage icon = (BitmapImage)((Image)button.Content).Source;
                    string file = icon.UriSource.OriginalString;
                    bool there = File.Exists(Path.Combine(Path.GetDirectoryName(appType.Assembly.Location), file.TrimStart('/')));
                    screen.AppendLine("[" + button.Name + "] " + Path.GetFileName(file) + (there ? "" : " (missing)"));
                    return;
                case TextBlock text:
                    screen.AppendLine(text.Name + ": " + Text(text));
                    return;
                case ProgressBar bar:
                    screen.AppendLine(bar.Name + ": " + bar.Value.ToString("0.#") + "/" + bar.Maximum.ToString("0.#"));
                    return;
                case Pivot pivot:
                    screen.AppendLine("pivot: " + string.Join(" | ", pivot.Items.Select((p, i) => i == pivot.SelectedIndex ? "[" + p.Header + "]" : p.Header)));
                    Render(pivot.Items[pivot.SelectedIndex], screen);
                    return;
                case RadJumpList list:
                    RenderList(list, screen);
                    return;
                case RadToggleSwitch toggle:
                    screen.AppendLine("  " + toggle.Name + ": " + toggle.Header + ": " + (toggle.IsChecked == true ? "on" : "off"));
                    return;
                case Slider slider:
                    screen.AppendLine("  " + slider.Name + ": " + slider.Value);
                    return;
                case RadBusyIndicator busy:
                    screen.Append(busy.IsRunning ? "busy: " + busy.Content + Environment.NewLine : "");
                    return;
            }
            foreach (FrameworkElement child in element.LogicalChildren)
            {
                Render(child, screen);
            }
        }

        private static void RenderList(RadJumpList list, StringBuilder screen)
        {
            object group = null;
            for (int row = list.First; row < Math.Min(list.First + RadJumpList.InView, list.Rows.Count); row++)
            {
                JumpListRow shown = list.Rows[row];
                if (shown.Group != null && !shown.Group.Equals(group))
                {
                    group = shown.Group;
                    screen.AppendLine("  [" + group + "]");
                }
                FrameworkElement container = list.GetContainerForItem(shown.Item);
                screen.AppendLine("  " + (row + 1) + ". " + string.Join(" | ", Descendants(container).OfType<TextBlock>().Select(Text)));
            }
            screen.AppendLine("  (" + list.Rows.Count + " rows)");
        }

        private static string Text(TextBlock text)
        {
            Color? colour = (text.Foreground as SolidColorBrush)?.Color;
            if (colour == null || colour.Equals(Colors.White))
            {
                return text.Text;
            }
            string name = colour.Equals(Color.FromArgb(255, 0, 255, 0)) ? "green" : colour.Equals(Colors.Red) ? "red" : colour.ToString();
            return text.Text + " (" + name + ")";
        }

        private static string Time(TimeSpan time)
        {
            return (int)time.TotalMinutes + ":" + time.Seconds.ToString("00");
        }
    }
}
