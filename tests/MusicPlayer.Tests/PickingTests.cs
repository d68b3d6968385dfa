/*
 * Checks picking songs by tapping rows. The list header counts the picked songs and their total
 * time, picked rows show green in every field, and a second tap unpicks. The trial stops at eight
 * picks, and Clear resets every row, including those whose containers were recycled by scrolling.
 */
using System.Windows;
using WindowsPhone.Host;
using Xunit;

namespace MusicPlayer.Tests
{
    public class PickingTests
    {
        [Fact]
        public void PicksOnTwoPivotsTurnGreenAndCountInTheHeaderAndAnUnpickTakesItOff()
        {
            Phone phone = Phones.Launch();

            phone.Tap("quickPlayJL", 1);
            phone.Tap("quickPlayJL", 2);
            // Money and Dancing Queen together give 7:00. Unpicking Money below leaves 0:03:50, so
            // Money is 3:10.
            Assert.Equal("Quick List tracks - 2  (0:07:00) 0:07:00", phone.Text("JLSv"));
            Assert.Equal("1. Abba (green) | Arrival (green) | Money (green)", phone.Row(1));
            Assert.Equal("2. Abba (green) | Gold (green) | Dancing Queen (green)", phone.Row(2));

            phone.Tap("quickPlayJL", 1);
            Assert.Equal("Quick List tracks - 1  (0:03:50) 0:03:50", phone.Text("JLSv"));
            Assert.Equal("1. Abba | Arrival | Money", phone.Row(1));

            phone.Swipe(2);
            // Most Played's header shows 1 track, not 2, so each pivot keeps its own picks.
            phone.Tap("mostPlayedJL", 1);
            Assert.Equal("Most Played tracks - 1  (0:02:05) 0:02:05", phone.Text("JLSv"));
            Assert.Equal("1. 21 (green) | Beatles (green) | Help! (green) | Yesterday (green)", phone.Row(1));
        }

        [Fact]
        public void TheTrialRefusesANinthPick()
        {
            Phone phone = Phones.Launch();

            // Of nine taps, the first eight are picked and the ninth is refused with the trial
            // message, so row 9 stays without green.
            for (int row = 1; row <= 9; row++)
            {
                phone.Tap("quickPlayJL", row);
            }

            Assert.StartsWith("Quick List tracks - 8  (", phone.Text("JLSv"));
            Assert.Equal("Attention: Hi, the trial version of this app is limited to 8 songs in the Quick List. I hope you like the app and purchase the full version to unlock.", phone.Messages[1]);
            Assert.Equal("9. Daft Punk | Discovery | One More Time", phone.Row(9));
        }

        [Fact]
        public void ClearOnAListLongerThanTheViewResetsEveryRow()
        {
            Phone phone = Phones.Launch();
            phone.Tap("quickPlayJL", 1);
            // Only ten rows are in view, so row 12 can be tapped only after scrolling two rows.
            phone.Scroll("quickPlayJL", 2);
            phone.Tap("quickPlayJL", 12);
            phone.Scroll("quickPlayJL", -2);

            // Row 12's picked container left the view on the way back. Clear must still leave row
            // 12 plain when it scrolls in again.
            phone.Click("QLClearButton");

            Assert.Equal("Quick List tracks - 0", phone.Text("JLSv"));
            Assert.Equal("1. Abba | Arrival | Money", phone.Row(1));
            phone.Scroll("quickPlayJL", 2);
            Assert.Equal("12. Eagles | Hotel California | New Kid", phone.Row(12));
        }

        [Fact]
        public void ClearingFavouritesAsksFirstAndCancelKeepsThem()
        {
            Phone phone = Phones.Launch();
            phone.Swipe(1);
            phone.Tap("favouritesJL", 3);

            phone.Answers.Enqueue(MessageBoxResult.Cancel);
            phone.Click("QLClearButton");
            // Messages[1] is the prompt, after the launch notice at index 0. Cancel keeps the one
            // favourite, Knowing Me at 4:00, green.
            Assert.Equal("Warning: Are you really sure you want to clear your favourites?", phone.Messages[1]);
            Assert.Equal("Favourite tracks - 1  (0:04:00) 0:04:00", phone.Text("JLSv"));
            Assert.Equal("3. Abba (green) | Gold (green) | Knowing Me (green)", phone.Row(3));

            phone.Answers.Enqueue(MessageBoxResult.OK);
            phone.Click("QLClearButton");
            Assert.Equal("Favourite tracks - 0", phone.Text("JLSv"));
            Assert.Equal("3. Abba | Gold | Knowing Me", phone.Row(3));
        }

        [Fact]
        public void SwitchingPivotWhileStoppedShowsThatListsHeader()
        {
            Phone phone = Phones.Launch();
            phone.Tap("quickPlayJL", 6);

            // While stopped, each swipe shows that pivot's header. The quick list's one pick,
            // Yesterday, is 2:05.
            phone.Swipe(1);
            Assert.Equal("Favourite tracks - 0", phone.Text("JLSv"));
            phone.Swipe(4);
            Assert.Equal("Settings", phone.Text("JLSv"));
            phone.Swipe(0);
            Assert.Equal("Quick List tracks - 1  (0:02:05) 0:02:05", phone.Text("JLSv"));
        }

        [Fact]
        public void RecycledContainersShowPickedSongsGreenAndOthersInTheThemeColour()
        {
            Phone phone = Phones.Launch();
            phone.Tap("quickPlayJL", 1);
            phone.Tap("quickPlayJL", 3);

            // Scrolling two rows hands the containers of rows 1 and 2 to rows 11 and 12 in that
            // order. Row 11 thus inherits picked row 1's container, yet it must show in the theme
            // colour.
            phone.Scroll("quickPlayJL", 2);
            Assert.Equal("11. Eagles | Hotel California | Hotel California", phone.Row(11));
            Assert.Equal("3. Abba (green) | Gold (green) | Knowing Me (green)", phone.Row(3));

            phone.Tap("quickPlayJL", 12);
            // Scrolling back moves row 11's container to row 1 and picked row 12's container to
            // row 2. Row 2 must lose the green, while row 1 is green from its own pick.
            phone.Scroll("quickPlayJL", -2);
            Assert.Equal("1. Abba (green) | Arrival (green) | Money (green)", phone.Row(1));
            Assert.Equal("2. Abba | Gold | Dancing Queen", phone.Row(2));
        }
    }
}
