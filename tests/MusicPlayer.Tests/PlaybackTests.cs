/*
 * Tests that drive a launched phone app through its buttons, list taps, pivot swipes and simulated
 * clock waits, then check the shown text and icons against the static MediaPlayer state. Each test
 * starts its own Phones.Launch, with the default data or a named file such as two.txt or
 * three.txt. The two helpers read values back from the phone's screen dump. Shuffled starts are
 * random, so PlayUntilItStartsWith restarts playback until the wanted first song comes up.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using WindowsPhone.Host;
using Xunit;

namespace MusicPlayer.Tests
{
    public class PlaybackTests
    {
        /// <summary>
        /// Takes the first screen line that starts with the bracketed button name and returns its
        /// second space-separated token; for example, "[PlayButton] Pause64.png" gives
        /// "Pause64.png". First throws if no line matches, so a missing button fails the test
        /// there.
        /// </summary>
        private static string Icon(Phone phone, string button)
        {
            return phone.Screen().Split('\n').First(l => l.StartsWith("[" + button + "]")).Split(' ')[1];
        }

        /// <summary>Stops and plays again until the playing list starts with the song shown as nowPlaying.</summary>
        private static void PlayUntilItStartsWith(Phone phone, string nowPlaying)
        {
            // Allows up to 60 stop-and-play retries after this first start, so up to 61 starts in
            // all. The final Assert fails the test if none of them began with nowPlaying.
            phone.Click("PlayButton");
            for (int i = 0; i < 60 && phone.Text("JLSv2") != nowPlaying; i++)
            {
                phone.Click("StopButton");
                phone.Click("PlayButton");
            }
            Assert.Equal(nowPlaying, phone.Text("JLSv2"));
        }

        [Fact]
        public void PlayPausesAndResumesThePick()
        {
            Phone phone = Phones.Launch();
            // Tapping item 6 of quickPlayJL picks the song that the later asserts expect as
            // Yesterday.
            phone.Tap("quickPlayJL", 6);

            phone.Click("PlayButton");
            Assert.Equal("Beatles - Yesterday", phone.Text("JLSv2"));
            Assert.Equal("Pause64.png", Icon(phone, "PlayButton"));
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // The clicks are separated by simulated waits, and the paused state is read after a
            // further wait, so the pause is checked as lasting rather than only as just set.
            phone.Wait(5);
            phone.Click("PlayButton");
            Assert.Equal("Paused - Beatles - Yesterday", phone.Text("JLSv2"));
            Assert.Equal("Play64.png", Icon(phone, "PlayButton"));
            phone.Wait(5);
            Assert.Equal(MediaState.Paused, MediaPlayer.State);

            phone.Click("PlayButton");
            Assert.Equal("Beatles - Yesterday", phone.Text("JLSv2"));
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            // Resuming must continue the same picked song rather than start a different one.
            Assert.Equal("Yesterday", MediaPlayer.Queue.ActiveSong.Name);
        }

        [Fact]
        public void WithNothingPickedTheSelectedPivotsWholeListPlays()
        {
            Phone phone = Phones.Launch();
            phone.Swipe(2);

            phone.Click("PlayButton");

            Song song = MediaPlayer.Queue.ActiveSong;
            // The order of the whole list is not fixed here, so any of its five songs may be the
            // active one. The label must still match that song's artist and name.
            Assert.Contains(song.Name, new[] { "Yesterday", "Dancing Queen", "Hotel California", "Knowing Me", "Trouble" });
            Assert.Equal(song.Artist.Name + " - " + song.Name, phone.Text("JLSv2"));
        }

        [Fact]
        public void NothingPlaysOnTheSettingsPivotOrFromAnEmptyList()
        {
            Phone phone = Phones.Launch("two.txt");

            // Pressing Play on pivot 4 and then on pivot 2 of the two.txt launch must both leave
            // the player stopped with the Play icon still showing.
            phone.Swipe(4);
            phone.Click("PlayButton");
            phone.Swipe(2);
            phone.Click("PlayButton");

            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            Assert.Equal("Play64.png", Icon(phone, "PlayButton"));
        }

        [Fact]
        public void TheNextPickStartsNearTheEndWithTheCountdownAndRemainingTimeFollowingTheClock()
        {
            Phone phone = Phones.Launch();
            phone.Click("ShuffleButton");
            phone.Tap("quickPlayJL", 1);
            phone.Tap("quickPlayJL", 6);
            phone.Click("PlayButton");
            // Which pick plays first depends on the start, so every later expectation branches on
            // moneyFirst.
            bool moneyFirst = phone.Text("JLSv2") == "Abba - Money";

            phone.Wait(10);
            // After 10 s the label shows 0:05:15 minus 10 s, which is 0:05:05. positionv shows the
            // time left in the current track: 190 - 10 = 180 (3:00) for Money, or 125 - 10 = 115
            // (1:55) for Yesterday.
            Assert.Equal("Quick List tracks - 2  (0:05:15) 0:05:05", phone.Text("JLSv"));
            Assert.Equal(moneyFirst ? "3:00" : "1:55", phone.Text("positionv"));
            Assert.Equal(moneyFirst ? "9.7/190" : "9.7/125", phone.Screen().Split('\n').First(l => l.StartsWith("progBar")).Split(' ')[1]);

            // The current track has already played 10 s, so waiting 185 s or 120 s puts the clock
            // 5 s past that track's end, and the other pick is playing.
            phone.Wait(moneyFirst ? 185 : 120);
            Assert.Equal(moneyFirst ? "Beatles - Yesterday" : "Abba - Money", phone.Text("JLSv2"));
            Assert.Equal(moneyFirst ? "Quick List tracks - 2  (0:05:15) 0:02:00" : "Quick List tracks - 2  (0:05:15) 0:05:10", phone.Text("JLSv"));
        }

        [Fact]
        public void ShuffledPicksPlayOnePassAfterAnotherWithoutRepeats()
        {
            Phone phone = Phones.Launch("two.txt");
            phone.Tap("quickPlayJL", 1);
            phone.Tap("quickPlayJL", 2);
            phone.Click("PlayButton");

            List<string> played = new List<string>();
            // Two picks played for four track lengths make two full passes. The asserts require
            // the second pass to repeat the first pass's order.
            for (int track = 0; track < 4; track++)
            {
                played.Add(MediaPlayer.Queue.ActiveSong.Name);
                phone.Wait(MediaPlayer.Queue.ActiveSong.Duration.TotalSeconds);
            }

            Assert.NotEqual(played[0], played[1]);
            Assert.Equal(played[0], played[2]);
            Assert.Equal(played[1], played[3]);
        }

        [Fact]
        public void ForwardSkipsAndBackGoesToTheTrackBeforeEarlyOrRestartsLater()
        {
            Phone phone = Phones.Launch();
            phone.Click("ShuffleButton");
            phone.Tap("quickPlayJL", 6);
            phone.Click("PlayButton");
            phone.Wait(3);

            phone.Click("ForwardButton");
            Assert.Equal("Coldplay - Yellow", phone.Text("JLSv2"));

            phone.Wait(3);
            // Back pressed 3 s into a track moves to the previous track.
            phone.Click("BackButton");
            Assert.Equal("Beatles - Yesterday", phone.Text("JLSv2"));

            phone.Wait(20);
            // After 20 s in the same track, Back restarts it from under 1 s instead.
            phone.Click("BackButton");
            Assert.Equal("Yesterday", MediaPlayer.Queue.ActiveSong.Name);
            Assert.True(MediaPlayer.PlayPosition.TotalSeconds < 1);
        }

        [Fact]
        public void BackAfterTracksEndedByThemselvesGoesOneTrackBack()
        {
            Phone phone = Phones.Launch();
            phone.Click("ShuffleButton");
            phone.Tap("quickPlayJL", 6);
            phone.Click("PlayButton");

            // This wait covers the first two tracks, 125 s and 270 s, and puts the clock 3 s into
            // the third track.
            phone.Wait(125 + 270 + 3);
            Assert.Equal("Coldplay - Trouble", phone.Text("JLSv2"));
            phone.Click("BackButton");

            Assert.Equal("Coldplay - Yellow", phone.Text("JLSv2"));
            Assert.Equal("Yellow", MediaPlayer.Queue.ActiveSong.Name);
        }

        [Fact]
        public void BackToATrackThatThenEndsLeavesTheNextBackPlayingTheTrackItNames()
        {
            Phone phone = Phones.Launch("three.txt");
            // The message count is taken before any action so the end of the test can show that no
            // message was raised.
            int shown = phone.Messages.Count;
            phone.Click("ShuffleButton");
            phone.Click("PlayButton");
            phone.Wait(2);
            phone.Click("ForwardButton");
            phone.Wait(2);
            phone.Click("ForwardButton");
            phone.Wait(2);
            phone.Click("BackButton");
            // The 31 s wait is meant to let the track reached by Back end on its own before the
            // second Back.
            phone.Wait(31);

            phone.Click("BackButton");
            phone.Wait(3);

            Song song = MediaPlayer.Queue.ActiveSong;
            // Whatever song is active, the shown label must name that same song, and playback must
            // not have stopped.
            Assert.Equal(song.Artist.Name + " - " + song.Name, phone.Text("JLSv2"));
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Equal(shown, phone.Messages.Count);
        }

        [Fact]
        public void StopClearsThePlayerLinesAndResetsTheList()
        {
            Phone phone = Phones.Launch();
            phone.Tap("quickPlayJL", 1);
            phone.Tap("quickPlayJL", 6);
            phone.Click("PlayButton");
            phone.Wait(200);

            phone.Click("StopButton");

            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            Assert.Equal("", phone.Text("JLSv2"));
            Assert.Equal("", phone.Text("positionv"));
            Assert.Contains("progBar: 0/", phone.Screen());
            Assert.Equal("Play64.png", Icon(phone, "PlayButton"));
            // Straight after Stop the label shows only the list total, with no remaining time
            // after it.
            Assert.Equal("Quick List tracks - 2  (0:05:15)", phone.Text("JLSv"));
            // Swiping to pivot 1 and back to 0 redraws the list, and the remaining time comes back
            // at the full 0:05:15.
            phone.Swipe(1);
            phone.Swipe(0);
            Assert.Equal("Quick List tracks - 2  (0:05:15) 0:05:15", phone.Text("JLSv"));
        }

        [Fact]
        public void ShuffleSwitchesItsIconAndCountsTheRemainingTimeTheNewWay()
        {
            Phone phone = Phones.Launch();
            phone.Tap("quickPlayJL", 1);
            phone.Tap("quickPlayJL", 6);
            PlayUntilItStartsWith(phone, "Beatles - Yesterday");
            phone.Wait(10);

            phone.Click("ShuffleButton");
            phone.Wait(1);
            Assert.Equal("ShuffleNormal643.png", Icon(phone, "ShuffleButton"));
            // Without shuffle the label counts only the rest of Yesterday: 125 s minus the 11 s
            // played is 114 s, shown as 0:01:54.
            Assert.Equal("Quick List tracks - 2  (0:05:15) 0:01:54", phone.Text("JLSv"));

            phone.Click("ShuffleButton");
            phone.Wait(1);
            Assert.Equal("Shuffle64.png", Icon(phone, "ShuffleButton"));
            // With shuffle back on, it counts from the pick total: 315 s minus 12 s played is 303
            // s, shown as 0:05:03.
            Assert.Equal("Quick List tracks - 2  (0:05:15) 0:05:03", phone.Text("JLSv"));
        }

        [Fact]
        public void EitherOfTwoShuffledPicksCanStart()
        {
            Phone phone = Phones.Launch("two.txt");
            phone.Tap("quickPlayJL", 1);
            phone.Tap("quickPlayJL", 2);

            // Each call restarts until its own song plays first, which shows that either pick can
            // come up first.
            PlayUntilItStartsWith(phone, "Abba - Dancing Queen");
            PlayUntilItStartsWith(phone, "Beatles - Yesterday");
        }
    }
}
