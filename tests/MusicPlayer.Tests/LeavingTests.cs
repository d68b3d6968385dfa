/*
 * Checks what survives leaving the app with the back key and launching it again on the same phone:
 * favourites matched again against a changed library file, restored settings, and the sleep timer
 * and exit prompt that end playback. Relaunching with phone.Launch keeps the isolated store, while
 * Phones.Launch clears it first.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Xna.Framework.Media;
using WindowsPhone.Host;
using Xunit;

namespace MusicPlayer.Tests
{
    public class LeavingTests
    {
        [Fact]
        public void FavouritesAreRebuiltAgainstTheLibraryOnTheNextLaunchAndPlay()
        {
            // The library is copied to a temporary file, so removing a song below leaves the
            // shared library.txt unchanged.
            string library = Path.Combine(Path.GetTempPath(), "musicplayer-favourites.txt");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "library.txt"), library, true);
            Phone phone = Phones.Launch(library);
            phone.Swipe(1);
            phone.Tap("favouritesJL", 2);
            phone.Tap("favouritesJL", 3);
            phone.Tap("favouritesJL", 6);

            phone.BackKey();
            // Knowing Me (row 3, 4:00) is dropped while the app is closed. The rebuilt favourites
            // keep Dancing Queen at 3:50 and Yesterday at 2:05, so the header reads 2 tracks and
            // 0:05:55.
            File.WriteAllLines(library, File.ReadAllLines(library).Where(l => !l.Contains("Knowing Me")));
            phone.Launch();

            phone.Swipe(1);
            Assert.Equal("Favourite tracks - 2  (0:05:55) 0:05:55", phone.Text("JLSv"));
            Assert.Equal("1. Abba | Arrival | Money", phone.Row(1));
            Assert.Equal("2. Abba (green) | Gold (green) | Dancing Queen (green)", phone.Row(2));
            phone.Click("PlayButton");
            // Either remaining favourite may be the one that starts, so both titles are accepted.
            Assert.Contains(phone.Text("JLSv2"), new[] { "Abba - Dancing Queen", "Beatles - Yesterday" });
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // Two copies of one song, both favourites, are both rebuilt.
            File.WriteAllLines(library, new[] { "Abba\tGold\tPop\t1\tDancing Queen\t230\t0", "Abba\tGold\tPop\t1\tDancing Queen\t230\t0" });
            phone = Phones.Launch(library);
            phone.Swipe(1);
            phone.Tap("favouritesJL", 1);
            phone.Tap("favouritesJL", 2);
            phone.BackKey();
            phone.Launch();
            phone.Swipe(1);
            // Both copies count: 230 seconds each, as in the library lines above, gives 460
            // seconds, which is 0:07:40.
            Assert.Equal("Favourite tracks - 2  (0:07:40) 0:07:40", phone.Text("JLSv"));
            Assert.Equal("2. Abba (green) | Gold (green) | Dancing Queen (green)", phone.Row(2));
        }

        [Fact]
        public void SettingsAreRestoredOnTheNextLaunchAndKeepAwakeHoldsTheScreenOn()
        {
            Phone phone = Phones.Launch();
            phone.Swipe(4);
            phone.Switch("stopMusic");
            phone.Switch("battery20");
            phone.Switch("keepAwake");
            // 900 seconds is the 00:15:00 that the toggle's label shows after the relaunch. The
            // three switches flip their defaults of on, on and off.
            phone.Slide("sleepSlider", 900);

            phone.BackKey();
            phone.Launch();
            phone.Swipe(4);

            Assert.Single(phone.Messages);
            Assert.Contains(
                "  stopMusic: Stop music when exiting: off\n  battery20: Stop playing at 20% battery: off\n" +
                "  keepAwake: Keep the screen awake: on\n  sleepToggle: Sleep Timer - 00:15:00: off\n  sleepSlider: 900\n" +
                "status: player Stopped | battery 100% | user idle detection Disabled", phone.Screen());
        }

        [Fact]
        public void TheSleepTimerCountsDownThenStopsPlaybackAndResetsItself()
        {
            Phone phone = Phones.Launch();
            phone.Tap("quickPlayJL", 6);
            phone.Click("PlayButton");
            phone.Swipe(4);
            // With 5 seconds set, three seconds of waiting leave 2 on both the label and the
            // slider. After three more seconds the timer has run out, playback has stopped, and
            // both fall back to the 5 set here.
            phone.Slide("sleepSlider", 5);
            phone.Switch("sleepToggle");

            phone.Wait(3);
            Assert.Contains("  sleepToggle: Sleep Timer - 00:00:02: on\n  sleepSlider: 2\n", phone.Screen());

            phone.Wait(3);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            Assert.Equal("", phone.Text("JLSv2"));
            Assert.Contains("  sleepToggle: Sleep Timer - 00:00:05: off\n  sleepSlider: 5\n", phone.Screen());
        }

        [Fact]
        public void TheBackKeyWhilePlayingAsksAndStopsTheMusicOnlyAsTheSettingSays()
        {
            Phone phone = Phones.Launch();
            phone.Click("PlayButton");

            // The queued Cancel answers the exit prompt, which is the second message after the
            // launch notice. The page stays open and the music keeps playing.
            phone.Answers.Enqueue(MessageBoxResult.Cancel);
            phone.BackKey();
            Assert.Equal("Exit?: You have music playing, are you sure you want to exit?", phone.Messages[1]);
            Assert.NotNull(phone.Page);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            phone.BackKey();
            Assert.Null(phone.Page);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);

            // With stopMusic switched off, leaving while playing closes the page and the music
            // plays on.
            phone.Launch();
            phone.Switch("stopMusic");
            phone.Click("PlayButton");
            phone.BackKey();
            Assert.Null(phone.Page);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }
    }
}
