/*
 * Drives the media player from outside the app, as the phone's own controls or another app would,
 * and checks how the app follows it on the host's virtual clock. The cases are a pause and a
 * resume, another song taking over, a low battery, music already playing at launch, and a game
 * holding the player.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using WindowsPhone.Host;
using Xunit;

namespace MusicPlayer.Tests
{
    public class OutsideTests
    {
        /// <summary>A new phone on the tests' library whose player is already playing library song index when the app launches.</summary>
        private static Phone LaunchWhilePlaying(int index, bool gameHoldsThePlayer)
        {
            // Unlike Phones.Launch, this starts the player between creating the phone and
            // launching the app, so the app finds music already playing. gameHoldsThePlayer is
            // handed to Game before playback starts.
            Phone.ClearStore();
            Phone phone = new Phone(typeof(App), Path.Combine(AppContext.BaseDirectory, "library.txt"));
            phone.Game(gameHoldsThePlayer);
            MediaPlayer.Play(new MediaLibrary().Songs[index]);
            phone.Launch();
            return phone;
        }

        [Fact]
        public void APauseAndAResumeFromThePhonesControlsShowAfterAboutASecond()
        {
            Phone phone = Phones.Launch();
            phone.Tap("quickPlayJL", 6);
            phone.Click("PlayButton");
            phone.Wait(2);

            MediaPlayer.Pause();
            // Half a second after the outside pause the title is unchanged. By 1.5 seconds the app
            // shows Paused, so it notices within that window.
            phone.Wait(0.5);
            Assert.Equal("Beatles - Yesterday", phone.Text("JLSv2"));
            phone.Wait(1);
            Assert.Equal("Paused - Beatles - Yesterday", phone.Text("JLSv2"));

            MediaPlayer.Resume();
            phone.Wait(1);
            Assert.Equal("Beatles - Yesterday", phone.Text("JLSv2"));
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void AnotherSongTakingThePlayerStopsPlaybackWithTheLibraryMessage()
        {
            Phone phone = Phones.Launch();
            phone.Tap("quickPlayJL", 6);
            phone.Click("PlayButton");
            phone.Wait(2);

            // Song 0 of the library is Hotel California, not the Yesterday the app started. The
            // app reports this as a changed library.
            MediaPlayer.Play(new MediaLibrary().Songs[0]);
            phone.Wait(1.5);

            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            Assert.Equal("", phone.Text("JLSv2"));
            Assert.Equal("Attention: The phones Media Library appears to have changed, please restart the app to refresh the Media data, sorry about that.", phone.Messages.Last());
        }

        [Fact]
        public void ALowBatteryStopsPlaybackOnlyWithTheSettingOn()
        {
            Phone phone = Phones.Launch();
            phone.Tap("quickPlayJL", 6);
            phone.Swipe(4);
            phone.Switch("keepAwake");
            phone.Swipe(0);
            phone.Click("PlayButton");

            // keepAwake was switched on first, so the test can see the low-battery stop turn it
            // back off and enable idle detection again.
            phone.SetBattery(20);
            phone.Wait(1.5);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            Assert.StartsWith("Battery Low Warning: The battery only has 20% charge remaining.", phone.Messages.Last());
            Assert.Equal(false, phone.Find<Telerik.Windows.Controls.RadToggleSwitch>("keepAwake").IsChecked);
            Assert.EndsWith("user idle detection Enabled\n", phone.Screen());

            phone.Swipe(4);
            phone.Switch("battery20");
            phone.Swipe(0);
            // With battery20 off, the same 20% charge no longer stops playback after three
            // seconds.
            phone.Click("PlayButton");
            phone.Wait(3);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void MusicAlreadyPlayingAtLaunchIsShownAndTakenOver()
        {
            Phone phone = LaunchWhilePlaying(6, false);

            Assert.Equal("Beatles - Yesterday", phone.Text("JLSv2"));
            Assert.Contains("[PlayButton] Pause64.png", phone.Screen());
            phone.Wait(2);
            // 2:03 is Yesterday's 2:05, as in the quick-list header for that song, less the two
            // seconds waited.
            Assert.Equal("2:03", phone.Text("positionv"));
            phone.Click("PlayButton");
            Assert.Equal(MediaState.Paused, MediaPlayer.State);
        }

        [Fact]
        public void PlayIsRefusedWhileAGameHoldsThePlayerAndPlays()
        {
            Phone phone = LaunchWhilePlaying(0, true);

            phone.Click("PlayButton");

            // The refusal's caption is empty, so the message starts with a colon. The now-playing
            // text was never set, and the game's Hotel California stays active.
            Assert.Equal(": I would love to play you music, but a game is already playing music on your phone. Press the back button a few times until everything has quit and try again. :)", phone.Messages.Last());
            Assert.Null(phone.Text("JLSv2"));
            Assert.Equal("Hotel California", MediaPlayer.Queue.ActiveSong.Name);
        }
    }
}
