/*
 * Launches the app once on the tests' library with an empty store, then swipes through the pivots
 * and checks what each one shows before any input: the first-launch notice, the quick list in
 * groups, favourites, the play-count list, pivot 3's list and the default settings.
 */
using WindowsPhone.Host;
using Xunit;

namespace MusicPlayer.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void FirstLaunchLoadsTheLibraryIntoItsListsAndSetsTheDefaults()
        {
            Phone phone = Phones.Launch();

            Assert.Equal(new[] { "Attention: Please be aware that this app needs to stay in the foreground to work, it will also work fine in the foreground under the lock screen. This is not a limitation of the app but a power management restriction Microsoft has put on all apps." }, phone.Messages);
            Assert.Equal("Tap songs to set Quick List", phone.Text("JLSv"));
            string quick = phone.Screen();
            Assert.DoesNotContain("busy:", quick);
            // Twelve library songs fill the quick list, but only ten rows are in view, so songs 11
            // and 12 are absent while the footer still counts 12. Groups follow the artist's first
            // letter.
            Assert.Contains(
                "  [A]\n  1. Abba | Arrival | Money\n  2. Abba | Gold | Dancing Queen\n  3. Abba | Gold | Knowing Me\n" +
                "  [B]\n  4. Beatles | Abbey Road | Come Together\n  5. Beatles | Abbey Road | Something\n  6. Beatles | Help! | Yesterday\n" +
                "  [C]\n  7. Coldplay | Parachutes | Yellow\n  8. Coldplay | Parachutes | Trouble\n" +
                "  [D]\n  9. Daft Punk | Discovery | One More Time\n  10. Daft Punk | Discovery | Digital Love\n  (12 rows)\n", quick);

            phone.Swipe(1);
            Assert.Contains("  1. Abba | Arrival | Money\n", phone.Screen());

            phone.Swipe(2);
            // Only five songs appear, ordered by their leading count from 21 down to 1.
            Assert.Contains(
                "  1. 21 | Beatles | Help! | Yesterday\n  2. 12 | Abba | Gold | Dancing Queen\n  3. 5 | Eagles | Hotel California | Hotel California\n" +
                "  4. 3 | Abba | Gold | Knowing Me\n  5. 1 | Coldplay | Parachutes | Trouble\n  (5 rows)\n", phone.Screen());

            phone.Swipe(3);
            Assert.Contains(
                "  [A]\n  1. Austen | Emma | 001-Chapter One\n  [L]\n  2. Long Mixes | Night | 001-Endless\n" +
                "  [T]\n  3. Talk Daily | Episodes | 007-Morning News\n  (3 rows)\n", phone.Screen());

            phone.Swipe(4);
            // The slider holds seconds: 1800 is the 00:30:00 shown in the sleep timer's label.
            Assert.Contains(
                "  stopMusic: Stop music when exiting: on\n  battery20: Stop playing at 20% battery: on\n" +
                "  keepAwake: Keep the screen awake: off\n  sleepToggle: Sleep Timer - 00:30:00: off\n  sleepSlider: 1800\n", phone.Screen());
        }
    }
}
