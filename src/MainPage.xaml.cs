/*
 * Builds the main page of a phone music player on top of the media library. At load it sorts
 * library tracks into a song list, a podcast and audiobook list, and a most-played list drawn from
 * the songs, shows them in grouped jump lists, and restores saved favourites and settings. Tapping
 * an item toggles it into one of four playback lists (quick, favourites, most played, podcasts),
 * and each list keeps a count, total seconds and unplayed seconds. Play hands control to play(),
 * which picks the next library id from the list of the pivot that was showing when play began,
 * either in order or by shuffle with per-entry played flags. A 0.1 s timer watches MediaPlayer,
 * notices track ends and outside pauses or stops, and advances to the next track; about once a
 * second it also refreshes the countdown, progress bar and list status. Back, forward, stop,
 * shuffle, clear, the sleep timer and the back key all act on this shared state, and the back key
 * saves favourites and settings to isolated storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Resources;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Primitives;
using System.Windows.Media;
using Telerik.Windows.Data;
using Windows.Phone.Devices.Power;

namespace MusicPlayer
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();

            // Every id stored in a list entry is a position in the MediaLibrary.Songs enumeration
            // made in MainPage_Loaded, and playback indexes this collection with it. The two
            // enumerations therefore have to list tracks in the same order for a stored id to
            // reach the intended track.
            MediaLibrary songsFromMediaLibrary = new MediaLibrary();
            songs = songsFromMediaLibrary.Songs;

            // The library scan and list binding run in MainPage_Loaded. Until that handler
            // finishes, RJLloaded stays 0, which keeps the item-recycle handlers from resetting
            // highlights and keeps sleepSliderChanged idle.
            Loaded += new RoutedEventHandler(MainPage_Loaded);

            PLcount = 0;
            PLtime = 0;
            premain = 0;

            MLcount = 0;
            MLtime = 0;
            mremain = 0;

            FLcount = 0;
            FLtime = 0;
            fremain = 0;

            QLcount = 0;
            QLtime = 0;
            qremain = 0;

            // Flags are the strings "Y" and "N" rather than bools. Shuffle starts on, so the first
            // press of the shuffle button turns it off.
            shuffle = "Y";
            playing = "N";
            paused = "N";
            backIndex = 0;
            backForce = "N";
            playingMS = 0.0;
            // playingSong "X" marks that the timer has not yet seen a track. The play methods read
            // it to choose a random first track, and OnTimerTick replaces it with the active song
            // name on its first tick after a start.
            playingSong = "X";
            pivotSelected = 0;
            nextSong = 0;

            // ticks counts timer ticks toward a refresh at 10, after which it goes back to 1.
            // Starting at 4 makes the first refresh come on the seventh tick, about 0.7 s after
            // play starts; later refreshes come every ten ticks, about once a second.
            ticks = 4;
            // stopTicks counts consecutive ticks in the Stopped state. Ten of them at 0.1 s means
            // about one second passes before the page treats playback as halted.
            stopTicks = 1;

            // The 333 ms end window in OnTimerTick spans about three of these ticks, so a track
            // end is normally seen before the repeating player wraps back to the start of the same
            // track.
            timer.Interval = TimeSpan.FromSeconds(0.1);
            timer.Tick += OnTimerTick;

            // The sleep countdown takes one off the slider on each tick, so the slider value is
            // read as seconds throughout.
            sleepTimer.Interval = TimeSpan.FromSeconds(1);
            sleepTimer.Tick += sleepTimerTick;

            // Turning off application idle detection lets the app, and therefore this page's
            // timers, keep running under the lock screen. Moving to the next track depends on
            // OnTimerTick, so playback would stop advancing without it.
            PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;

            // The battery is read during the once-a-second refresh in OnTimerTick to apply the 20%
            // stop option.
            _battery = Battery.GetDefault();
        }

        /// <summary>
        /// The US lists are unsorted staging lists. The library scan fills them, each is copied
        /// into its sorted list, and then it is cleared.
        /// </summary>
        private ObservableCollection<SingleSong> songUSlist;
        private ObservableCollection<SinglePod> podUSlist;
        private ObservableCollection<SingleMP> mostUSlist;

        /// <summary>
        /// Sorted lists bound to the jump lists. songList feeds both the quick and the favourites
        /// pivots, so those two views show the same items and differ only in which selection list
        /// marks them.
        /// </summary>
        private ObservableCollection<SingleSong> songList;
        private ObservableCollection<SinglePod> podList;
        private ObservableCollection<SingleMP> mostList;

        /// <summary>
        /// songs is indexed by the id stored in every list entry; song holds the track most
        /// recently passed to MediaPlayer.Play.
        /// </summary>
        private SongCollection songs;
        private Song song;

        /// <summary>
        /// Pumps the XNA framework dispatcher. XNA media classes such as MediaPlayer need
        /// FrameworkDispatcher.Update called regularly when no game loop does it.
        /// </summary>
        private DispatcherTimer XnaDispatchTimer;

        private readonly Battery _battery;

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            MediaLibrary songsFromMediaLibrary = new MediaLibrary();

            songUSlist = new ObservableCollection<SingleSong>();
            podUSlist = new ObservableCollection<SinglePod>();
            mostUSlist = new ObservableCollection<SingleMP>();
            // id counts every track in enumeration order, including those routed to the podcast
            // list, so an id equals the track's library position in all three lists.
            int id = 0;

            foreach (Song ASong in songsFromMediaLibrary.Songs)
            {
                // The genre test ignores case by comparing upper-case text. Podcast and audiobook
                // genres go to the podcast list whatever their length.
                if (ASong.Genre.Name.ToUpper() == "PODCAST" || ASong.Genre.Name.ToUpper() == "AUDIOBOOK")
                {
                    // Podcast names carry a three-digit track prefix, so track 7 named "Part"
                    // shows as "007-Part". For this reason the library-change check in OnTimerTick
                    // skips the podcast pivot, as this text never equals the player's plain song
                    // name.
                    podUSlist.Add(new SinglePod
                    {
                        sorts = ASong.Artist.Name.ToUpper() + ASong.Album.Name.ToUpper() + ASong.TrackNumber.ToString().PadLeft(3,'0'),
                        key = ASong.Artist.Name.Substring(0, 1).ToUpper(),
                        id = id,
                        Secs = ASong.Duration.TotalSeconds,
                        Artist = ASong.Artist.Name,
                        Album = ASong.Album.Name,
                        TN = ASong.TrackNumber.ToString().PadLeft(3, '0'),
                        Name = ASong.TrackNumber.ToString().PadLeft(3, '0') + "-" + ASong.Name
                    });
                }
                else
                {
                    // Other tracks shorter than 900 seconds (15 minutes) count as songs. Anything
                    // 900 seconds or longer goes to the podcast list instead, and it is never
                    // offered in the most-played list.
                    if (ASong.Duration.TotalSeconds < 900)
                    {
                        // sorts joins the upper-case artist, upper-case album, zero-padded track
                        // number and name, so artist "Abba", album "Gold", track 7, name "SOS"
                        // gives "ABBAGOLD007SOS"; padding puts track 7 before track 12 under
                        // string order. key is the artist's upper-case first letter and becomes
                        // the jump-list group header, and Substring(0, 1) needs a non-empty artist
                        // name.
                        songUSlist.Add(new SingleSong
                        {
                            sorts = ASong.Artist.Name.ToUpper() + ASong.Album.Name.ToUpper() + ASong.TrackNumber.ToString().PadLeft(3,'0') + ASong.Name,
                            key = ASong.Artist.Name.Substring(0, 1).ToUpper(),
                            id = id,
                            Secs = ASong.Duration.TotalSeconds,
                            Artist = ASong.Artist.Name,
                            Album = ASong.Album.Name,
                            TN = ASong.TrackNumber.ToString().PadLeft(3, '0'),
                            Name = ASong.Name,
                            played = "N"
                        });
                        // Only songs with a play count above zero enter the most-played list. Each
                        // such song appears both there and in songList under the same id.
                        if (ASong.PlayCount > 0)
                        {
                            // sorts here is the play count padded to three digits, so 5 becomes
                            // "005" and 42 becomes "042". The descending string sort later puts
                            // higher counts first, which matches numeric order for counts below
                            // 1000.
                            mostUSlist.Add(new SingleMP
                            {
                                MP = ASong.PlayCount,
                                sorts = ASong.PlayCount.ToString().PadLeft(3, '0'),
                                key = ASong.Artist.Name.Substring(0, 1).ToUpper(),
                                id = id,
                                Secs = ASong.Duration.TotalSeconds,
                                Artist = ASong.Artist.Name,
                                Album = ASong.Album.Name,
                                TN = ASong.TrackNumber.ToString().PadLeft(3, '0'),
                                Name = ASong.Name
                            });
                        }
                    }
                    else
                    {
                        podUSlist.Add(new SinglePod
                        {
                            sorts = ASong.Artist.Name.ToUpper() + ASong.Album.Name.ToUpper() + ASong.TrackNumber.ToString().PadLeft(3, '0'),
                            key = ASong.Artist.Name.Substring(0, 1).ToUpper(),
                            id = id,
                            Secs = ASong.Duration.TotalSeconds,
                            Artist = ASong.Artist.Name,
                            Album = ASong.Album.Name,
                            TN = ASong.TrackNumber.ToString().PadLeft(3, '0'),
                            Name = ASong.TrackNumber.ToString().PadLeft(3, '0') + "-" + ASong.Name
                        });
                    }
                }
                id += 1;
            }

            // The scan instance is disposed once its data has been copied into plain entry
            // objects. The constructor's songs collection stays in use for playback.
            songsFromMediaLibrary.Dispose();

            // Ordering by sorts gives artist, album and track order. The staging list is cleared
            // because only the sorted copy is kept and bound.
            songList = new ObservableCollection<SingleSong>(songUSlist.OrderBy(a => a.sorts));
            songUSlist.Clear();

            // Grouping by key builds the letter headers of the jump list. The sort descriptor
            // repeats the sorts order inside the control, so each letter group lists tracks by
            // artist, album and track number.
            var group = new GenericGroupDescriptor<SingleSong, string>();
            group.KeySelector = t => t.key;
            this.quickPlayJL.GroupDescriptors.Add(group);

            GenericSortDescriptor<SingleSong, string> sort = new GenericSortDescriptor<SingleSong, string>();
            sort.SortMode = ListSortMode.Ascending;
            sort.KeySelector = SingleSong => SingleSong.sorts;
            quickPlayJL.SortDescriptors.Add(sort);
            quickPlayJL.IsStickyHeaderEnabled = true;
            quickPlayJL.ItemsSource = songList;

            // The favourites view gets its own descriptor instances while sharing songList. Its
            // ItemsSource is assigned only after the saved favourites are matched below, by which
            // point selectedSongsF holds the songList objects that the item-state handler looks
            // up.
            var group1 = new GenericGroupDescriptor<SingleSong, string>();
            group1.KeySelector = t => t.key;
            this.favouritesJL.GroupDescriptors.Add(group1);

            GenericSortDescriptor<SingleSong, string> sort1 = new GenericSortDescriptor<SingleSong, string>();
            sort1.SortMode = ListSortMode.Ascending;
            sort1.KeySelector = SingleSong => SingleSong.sorts;
            favouritesJL.SortDescriptors.Add(sort1);
            favouritesJL.IsStickyHeaderEnabled = true;

            // Favourites persist across runs as two lists in the "Data" store: the playback
            // entries and the selected song objects. OnBackKeyPress writes both.
            flist = IsoStoreHelper.LoadList<favList>("Data", "flistvalues");

            selectedSongsF = IsoStoreHelper.LoadList<SingleSong>("Data", "selectedvaluesF");

            // Saved ids may not match this run's library positions, so flist is emptied and
            // rebuilt from songList, matching on sorts and taking each song's current id.
            if (flist.Count() > 0)
            {
                flist.Clear();
                
                // Walking songList keeps the rebuilt flist in sorts order. favouritesJLtap keeps
                // the same order by re-sorting after each add.
                foreach (SingleSong item in songList)
                {
                    if (selectedSongsF.Any(SingleSong => SingleSong.sorts == item.sorts))
                    {
                        // The stored copy is swapped for the songList instance, so selectedSongsF
                        // holds the same objects the jump list passes to the tap and recycle
                        // handlers. A saved song with no match in the library stays in
                        // selectedSongsF but gets no flist entry.
                        selectedSongsF.Remove(selectedSongsF.First(s => s.sorts == item.sorts));
                        selectedSongsF.Add(item);
                        flist.Add(new favList { sorts = item.sorts, id = item.id, played = "N", artist = item.Artist, song = item.Name, duration = item.Secs });
                    }
                }
                
                // fremain starts from zero and is summed along with FLtime below. Every rebuilt
                // entry is unplayed, so both end equal; for example, favourites of 200 s and 240 s
                // give FLtime and fremain of 440.
                fremain = 0;

                FLcount = flist.Count();
                foreach (favList SingleSong in flist)
                {
                    FLtime += SingleSong.duration;
                    if (SingleSong.played == "N")
                    {
                        fremain += SingleSong.duration;
                    }
                }
                // With no unplayed time left, all flags are cleared and the whole length counts as
                // remaining.
                if (fremain == 0)
                {
                    for (int i = 0; i < flist.Count; i++)
                    {
                        flist[i].played = "N";
                    }
                    fremain = FLtime;
                }
            }
            else
            {
                JLSv.Text = "Tap songs to set Quick List";
            }

            favouritesJL.ItemsSource = songList;

            // Descending order on the padded count strings puts the most-played songs first. No
            // group or sort descriptors are added to mostPlayedJL, so it shows this order as
            // given.
            mostList = new ObservableCollection<SingleMP>(mostUSlist.OrderByDescending(a => a.sorts));
            mostUSlist.Clear();
            mostPlayedJL.ItemsSource = mostList;

            // The podcast list uses the artist, album and track key without the name, so one
            // album's episodes run in track-number order.
            podList = new ObservableCollection<SinglePod>(podUSlist.OrderBy(a => a.sorts));
            podUSlist.Clear();

            var group2 = new GenericGroupDescriptor<SinglePod, string>();
            group2.KeySelector = t => t.key;
            this.podcastsJL.GroupDescriptors.Add(group2);

            GenericSortDescriptor<SinglePod, string> sort2 = new GenericSortDescriptor<SinglePod, string>();
            sort2.SortMode = ListSortMode.Ascending;
            sort2.KeySelector = SinglePod => SinglePod.sorts;
            podcastsJL.SortDescriptors.Add(sort2);
            podcastsJL.IsStickyHeaderEnabled = true;
            podcastsJL.ItemsSource = podList;


            XnaDispatchTimer = new DispatcherTimer();
            XnaDispatchTimer.Interval = TimeSpan.FromMilliseconds(100);
            // Exceptions from Update are caught and dropped, so they do not escape the tick
            // handler and the timer keeps firing.
            XnaDispatchTimer.Tick += delegate
            {
                try
                {
                    FrameworkDispatcher.Update();
                }
                catch
                {
                    //Do Nothing
                }
            };
            XnaDispatchTimer.Start();
            radBusy1.IsRunning = false;

            // Takes over playback that is already running when the page loads. If the player is
            // playing and a game does not hold it, the page adopts the playing state, pause icon
            // and timer, so the tick handler records that track as if this page had started it.
            // playingPivot keeps its default 0, so the track that follows is picked by playQ.
            if (MediaPlayer.GameHasControl == false || MediaPlayer.State != MediaState.Playing)
            {
                if (MediaPlayer.State == MediaState.Playing)
                {
                    var imageSource = new BitmapImage(new Uri("/Assets/Icons/Pause64.png", UriKind.Relative));
                    PlayButtonImage.Source = imageSource;
                    playing = "Y";
                    timer.Start();
                    paused = "N";
                    JLSv2.Text = MediaPlayer.Queue.ActiveSong.Artist.Name + " - " + MediaPlayer.Queue.ActiveSong.Name;
                }
            }

            // Settings load before RJLloaded is set. sleepSliderChanged acts only when that flag
            // is 1, so it ignores the slider value loadSettings writes, and loadSettings writes
            // the header itself.
            loadSettings();
            RJLloaded = 1;

        }

        /// <summary>
        /// Application-wide key/value settings. All four values used by this page are stored as
        /// strings.
        /// </summary>
        private IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;

        /// <summary>
        /// Reads the four saved settings into the check boxes and the sleep slider. A missing key
        /// makes the settings indexer throw, which is treated as a first run: a notice is shown and
        /// defaults are stored, namely stop music on exit, stop at 20% battery, keep-awake off and
        /// an 1800-second sleep time. On that path the slider keeps its template value.
        /// </summary>
        private void loadSettings()
        {
            string stopMusicLoad = "n";
            string battery20Load = "n";
            string keepAwakeLoad = "n";
            string sleepSliderValueLoad = "n";
            // settings becomes "Yes" only after all four reads complete, and only then are the
            // loaded values applied to the controls.
            string settings = "No";
            try
            {
                stopMusicLoad = (string)appSettings["stopMusic"];
                battery20Load = (string)appSettings["battery20"];
                keepAwakeLoad = (string)appSettings["keepAwake"];
                sleepSliderValueLoad = (string)appSettings["sleepSliderValue"];
                settings = "Yes";
            }
            catch
            {
                MessageBox.Show("Please be aware that this app needs to stay in the foreground to work, it will also work fine in the foreground under the lock screen. This is not a limitation of the app but a power management restriction Microsoft has put on all apps.", "Attention", MessageBoxButton.OK);

                appSettings.Add("stopMusic", "True");
                appSettings.Add("battery20", "True");
                appSettings.Add("keepAwake", "False");
                appSettings.Add("sleepSliderValue", "1800");
                stopMusic.IsChecked = true;
                battery20.IsChecked = true;
            }

            if (settings == "Yes")
            {
                if (stopMusicLoad == "True")
                {
                    stopMusic.IsChecked = true;
                }
                else
                {
                    stopMusic.IsChecked = false;
                }
                if (battery20Load == "True")
                {
                    battery20.IsChecked = true;
                }
                else
                {
                    battery20.IsChecked = false;
                }
                if (keepAwakeLoad == "True")
                {
                    keepAwake.IsChecked = true;
                }
                else
                {
                    keepAwake.IsChecked = false;
                }
                // The slider holds seconds. The header shows them as hours, minutes and seconds
                // with a "0" put in front, so 1800 reads "Sleep Timer - 00:30:00".
                this.sleepSlider.Value = Convert.ToDouble(sleepSliderValueLoad);
                int Ssecs = Convert.ToInt32(Math.Floor(sleepSlider.Value));
                this.sleepToggle.Header = "Sleep Timer - " + "0" + string.Format("{0}:{1:00}:{2:00}", Ssecs / 3600, (Ssecs / 60) % 60, Ssecs % 60);
            }
        }

        /// <summary>
        /// Back acts only while playing. More than 10 s into a track, it restarts that track.
        /// Otherwise it steps back through backList, the history that OnTimerTick and
        /// ForwardButtonClick append to, and plays the entry it lands on.
        /// </summary>
        private void BackButtonClick(object sender, RoutedEventArgs e)
        {
            if (MediaPlayer.State == MediaState.Playing)
            {
                // backForce "Y" stops OnTimerTick from reading the jump back in play position as a
                // finished track. It returns to "N" when the near-end branch in OnTimerTick or
                // ForwardButtonClick moves on to another track.
                backForce = "Y";

                if (MediaPlayer.PlayPosition.TotalSeconds > 10)
                {
                    // Clearing playingMS makes the restarted position look like forward progress
                    // from zero.
                    playingMS = 0;
                    MediaPlayer.Play(MediaPlayer.Queue.ActiveSong);
                }
                else
                {
                    // With one history entry or none there is nothing earlier to go to, so a short
                    // press does nothing.
                    if (backList.Count > 1)
                    {
                        // After an automatic or forward advance, backIndex points one past the
                        // last entry, so the first press lands on the track played just before.
                        // For example, after a forward press from track A, backList holds two
                        // entries, backIndex is 2, and back plays entry 1, which is A.
                        if (backIndex > 0)
                        {
                            backIndex -= 1;
                            // The track is looked up in songs by its recorded library id, the same
                            // way the play methods look it up.
                            song = songs[backList[backIndex].id];
                            MediaPlayer.Play(song);
                            JLSv2.Text = backList[backIndex].artist + " - " + backList[backIndex].song;
                        }
                        else
                        {
                            // At index 0 the oldest history entry is replayed and backIndex stays
                            // 0, so repeated presses keep replaying it.
                            song = songs[backList[0].id];
                            MediaPlayer.Play(song);
                            JLSv2.Text = backList[backIndex].artist + " - " + backList[backIndex].song;
                        }
                        playingID = backList[backIndex].id;

                        // nextSong steps back one place, wrapping from 0 to the last songList
                        // index, so sequential stepping lines up with the track just replayed.
                        if (nextSong > 0)
                        {
                            nextSong -= 1;
                        }
                        else
                        {
                            nextSong = songList.Count() - 1;
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Play toggles three states: stopped starts a track through play(), playing pauses, and
        /// paused resumes. It returns without doing anything on the settings pivot (4), or when the
        /// list the current pivot falls back on is empty.
        /// </summary>
        private void PlayButtonClick(object sender, RoutedEventArgs e)
        {
            // Pivots 0 and 1 both fall back on songList, so these two checks read the same list.
            if (pivotSelected == 0 && songList.Count == 0)
            {
                return;
            }
            if (pivotSelected == 1 && songList.Count == 0)
            {
                return;
            }
            if (pivotSelected == 2 && mostList.Count == 0)
            {
                return;
            }
            if (pivotSelected == 3 && podList.Count == 0)
            {
                return;
            }
            if (pivotSelected == 4)
            {
                return;
            }

            // When a game holds the media player and is playing, this page shows a message and
            // does not take over playback.
            if ((MediaPlayer.GameHasControl == true) && (MediaPlayer.State == MediaState.Playing))
            {
                MessageBox.Show("I would love to play you music, but a game is already playing music on your phone. Press the back button a few times until everything has quit and try again. :)");
            }
            else
            {
                if (playing == "N")
                { // start playing
                    var image = new BitmapImage(new Uri("/Assets/Icons/Pause64.png", UriKind.Relative));
                    PlayButtonImage.Source = image;
                    playing = "Y";
                    stopTicks = 1;
                    // The pivot showing at start fixes which list play() uses until playback
                    // stops. Later pivot changes do not switch the playing list.
                    playingPivot = pivotSelected;

                    play();
                }
                else
                {
                    if (paused == "N")
                    { // currently playing, need to pause
                        var image = new BitmapImage(new Uri("/Assets/Icons/Play64.png", UriKind.Relative));
                        PlayButtonImage.Source = image;
                        // Pausing here also stops the timer, so OnTimerTick does not run during
                        // this pause and cannot undo it.
                        MediaPlayer.Pause();
                        paused = "Y";
                        stopTicks = 1;
                        timer.Stop();
                        JLSv2.Text = "Paused - " + MediaPlayer.Queue.ActiveSong.Artist.Name + " - " + MediaPlayer.Queue.ActiveSong.Name;
                    }
                    else
                    { // currently paused, need to resume - highly unlikely
                        var image = new BitmapImage(new Uri("/Assets/Icons/Pause64.png", UriKind.Relative));
                        PlayButtonImage.Source = image;
                        timer.Start();
                        MediaPlayer.Resume();
                        paused = "N";
                        JLSv2.Text = MediaPlayer.Queue.ActiveSong.Artist.Name + " - " + MediaPlayer.Queue.ActiveSong.Name;
                    }
                }
            }
        }

        /// <summary>
        /// PLcount, PLtime and premain belong to plist: entry count, total seconds, and seconds of
        /// entries not yet played in the current pass. premain drops by a track's length when that
        /// track starts and returns to PLtime when a new pass begins. The M, F and Q triples do the
        /// same for mlist, flist and qlist.
        /// </summary>
        private int PLcount { get; set; }
        private double PLtime { get; set; }
        private double premain { get; set; }

        private int MLcount { get; set; }
        private double MLtime { get; set; }
        private double mremain { get; set; }

        private int FLcount { get; set; }
        private double FLtime { get; set; }
        private double fremain { get; set; }

        private int QLcount { get; set; }
        private double QLtime { get; set; }
        private double qremain { get; set; }

        /// <summary>
        /// RJLloaded is 0 while the page loads and 1 after MainPage_Loaded. The recycle handlers
        /// and sleepSliderChanged check it before acting.
        /// </summary>
        private int RJLloaded { get; set; }

        private string shuffle { get; set; }
        private string playing { get; set; }
        private string paused { get; set; }
        /// <summary>
        /// lastPlayed is the library id of the track a play method most recently started. Shuffle
        /// uses it to keep that track from starting the next pass right after the played flags are
        /// cleared.
        /// </summary>
        private int lastPlayed { get; set; }
        /// <summary>
        /// playingID is the library id of the current track. backList entries record it, and the
        /// shuffle toggle matches it against list entries.
        /// </summary>
        private int playingID { get; set; }
        /// <summary>
        /// backIndex is the position in backList used by BackButtonClick. It is set on the first
        /// entry when the first track is recorded, and one past the end after each advance.
        /// </summary>
        private int backIndex { get; set; }
        private string backForce { get; set; }
        private int stopCheck { get; set; }
        /// <summary>
        /// playingMS is the play position seen on the last tick. A later, smaller position on the
        /// same song name means the repeating player wrapped, which the tick handler takes as the
        /// track having finished.
        /// </summary>
        private double playingMS { get; set; }
        private string playingSong { get; set; }
        /// <summary>
        /// pivotSelected follows the visible pivot, which by the status texts means 0 quick, 1
        /// favourites, 2 most played, 3 podcasts and 4 settings. playingPivot is the pivot playback
        /// began on.
        /// </summary>
        private int pivotSelected { get; set; }
        private int playingPivot { get; set; }
        /// <summary>
        /// nextSong is a list position used for sequential play. Which list it indexes depends on
        /// the play branch that set it: the full pivot list or the playback list.
        /// </summary>
        private int nextSong { get; set; }
        private int ticks { get; set; }
        private int stopTicks { get; set; }
        /// <summary>
        /// pauseTicks counts consecutive ticks in the Paused state, as stopTicks does for Stopped.
        /// </summary>
        private int pauseTicks { get; set; }
        /// <summary>
        /// sleepSliderVal is the slider value restored after the sleep countdown ends.
        /// </summary>
        private double sleepSliderVal { get; set; }

        /// <summary>
        /// timer drives OnTimerTick every 0.1 s while the page is playing; sleepTimer drives the
        /// one-second sleep countdown.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();
        DispatcherTimer sleepTimer = new DispatcherTimer();

        /// <summary>
        /// The selectedSongs lists hold the jump-list items tapped into each playback list. The
        /// item-state handlers use them to restore highlights on recycled containers.
        /// </summary>
        private List<SingleSong> selectedSongsQ = new List<SingleSong>();
        private List<SingleSong> selectedSongsF = new List<SingleSong>();
        private List<SingleMP> selectedSongsM = new List<SingleMP>();
        private List<SinglePod> selectedSongsP = new List<SinglePod>();

        /// <summary>
        /// Playback lists, where each entry carries a library id, a played flag, artist, song name
        /// and duration. qlist and mlist keep tap order; flist and plist are re-sorted by sorts
        /// after every add.
        /// </summary>
        private List<songQuickList> qlist = new List<songQuickList>();
        private List<favList> flist = new List<favList>();
        private List<mpList> mlist = new List<mpList>();
        private List<pList> plist = new List<pList>();

        /// <summary>
        /// History of tracks moved away from, used by the back button. StopButtonClick, the sleep
        /// timer and the stop paths in OnTimerTick clear it.
        /// </summary>
        private List<backBList> backList = new List<backBList>();

        /// <summary>
        /// Dispatches to the pick-and-play method for the pivot playback began on; pivot 4 and any
        /// other value start nothing. Each pick method plays one track, starts the timer, sets the
        /// now-playing text and records lastPlayed.
        /// </summary>
        private void play()
        {
            switch (playingPivot)
            {
                case 0:
                    playQ();
                    break;
                case 1:
                    playF();
                    break;
                case 2:
                    playM();
                    break;
                case 3:
                    playP();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Picks the next track for the quick pivot, with behaviour set by the size of qlist. When
        /// it is empty, tracks come from the whole songList. With one entry, that entry plays once
        /// and play then carries on through songList. With two or more, only qlist entries play,
        /// either in order or by shuffle with played flags. qremain is lowered by each started
        /// track's length so the status line can show the time left in the pass.
        /// </summary>
        private void playQ()
        {

            var random = new Random();

            // songNumber is drawn once and used by the shuffle branches below. The upper bound is
            // exclusive, so every song can be drawn; PlayButtonClick returns early when songList is
            // empty.
            int songNumber = random.Next(0, songList.Count());

            if (qlist.Count() == 0)
            {
                if (shuffle == "N")
                {
                    // Even in sequential mode, the first start point is random. Later calls step
                    // nextSong through songList and wrap from the last index to 0; with 500 songs,
                    // index 499 is followed by 0.
                    if (playingSong == "X")
                    {
                        song = songs[songList[songNumber].id];
                        MediaPlayer.Play(song);
                        playingID = songList[songNumber].id;
                        timer.Start();

                        JLSv2.Text = songList[songNumber].Artist + " - " + songList[songNumber].Name;

                        lastPlayed = songList[songNumber].id;
                        nextSong = songNumber;
                    }
                    else
                    {
                        if (nextSong < (songList.Count() - 1))
                        {
                            nextSong += 1;
                        }
                        else
                        {
                            nextSong = 0;
                        }

                        song = songs[songList[nextSong].id];
                        MediaPlayer.Play(song);
                        playingID = songList[nextSong].id;
                        timer.Start();

                        JLSv2.Text = songList[nextSong].Artist + " - " + songList[nextSong].Name;

                        lastPlayed = songList[nextSong].id;
                    }
                }
                else
                {
                    // Shuffle over the whole library draws freely each time, so a track can repeat
                    // before others have played.
                    song = songs[songList[songNumber].id];
                    MediaPlayer.Play(song);
                    playingID = songList[songNumber].id;
                    timer.Start();

                    JLSv2.Text = songList[songNumber].Artist + " - " + songList[songNumber].Name;

                    lastPlayed = songList[songNumber].id;
                    nextSong = songNumber;
                }
            }
            else
            {
                // A single entry plays when it is still unplayed or when nothing has been seen
                // yet. It is found in songList by id, so nextSong points at its place for the
                // sequential steps that follow.
                if (qlist.Count() == 1)
                {
                    if (shuffle == "N")
                    {
                        string test = "N";
                        if (qlist[0].played == "N")
                        {
                            test = "Y";
                        }
                        if (playingSong == "X" || test == "Y")
                        {
                            for (int i = 0; i < songList.Count; i++)
                            {
                                if (qlist[0].id == songList[i].id)
                                {
                                    nextSong = i;
                                    break;
                                }
                            }

                            song = songs[songList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = songList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = songList[nextSong].Artist + " - " + songList[nextSong].Name;
                            qlist[0].played = "Y";

                            lastPlayed = songList[nextSong].id;
                            qremain -= songList[nextSong].Secs;
                        }
                        else
                        {
                            // Once the entry has played, later tracks come from songList, stepping
                            // on from the entry's position, and still lower qremain. OnTimerTick
                            // shows only the total for a one-entry list, so this remaining value
                            // is not displayed.
                            if (nextSong < (songList.Count() - 1))
                            {
                                nextSong += 1;
                            }
                            else
                            {
                                nextSong = 0;
                            }

                            song = songs[songList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = songList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = songList[nextSong].Artist + " - " + songList[nextSong].Name;

                            lastPlayed = songList[nextSong].id;
                            qremain -= songList[nextSong].Secs;
                        }
                    }
                    else
                    {
                        // The shuffle variant differs only after the entry has played: the tracks
                        // that follow are random songList picks.
                        string test = "N";
                        if (qlist[0].played == "N")
                        {
                            test = "Y";
                        }
                        if (playingSong == "X" || test == "Y")
                        {
                            for (int i = 0; i < songList.Count; i++)
                            {
                                if (qlist[0].id == songList[i].id)
                                {
                                    nextSong = i;
                                    break;
                                }
                            }

                            song = songs[songList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = songList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = songList[nextSong].Artist + " - " + songList[nextSong].Name;
                            qlist[0].played = "Y";

                            lastPlayed = songList[nextSong].id;
                            qremain -= songList[nextSong].Secs;
                        }
                        else
                        {
                            song = songs[songList[songNumber].id];
                            MediaPlayer.Play(song);
                            playingID = songList[songNumber].id;
                            timer.Start();

                            JLSv2.Text = songList[songNumber].Artist + " - " + songList[songNumber].Name;


                            lastPlayed = songList[songNumber].id;
                            qremain -= songList[songNumber].Secs;
                            nextSong = songNumber;
                        }
                    }
                }
                else
                {
                    // With two or more entries, sequential play walks qlist in tap order, so
                    // nextSong is a qlist position on this path.
                    if (shuffle == "N")
                    {
                        // The random index is drawn before the branch but is used only on the
                        // first start.
                        int qlistNumber = random.Next(0, qlist.Count());

                        if (playingSong == "X")
                        {
                            song = songs[qlist[qlistNumber].id];
                            MediaPlayer.Play(song);
                            playingID = qlist[qlistNumber].id;
                            timer.Start();

                            JLSv2.Text = qlist[qlistNumber].artist + " - " + qlist[qlistNumber].song;
                            qlist[qlistNumber].played = "Y";

                            lastPlayed = qlist[qlistNumber].id;
                            nextSong = qlistNumber;
                            qremain -= qlist[qlistNumber].duration;
                        }
                        else
                        {
                            // Wrapping from the last entry to 0 starts a new pass, so qremain is
                            // reset to the full QLtime before the first entry's length is taken
                            // off.
                            if (nextSong < (qlist.Count - 1))
                            {
                                nextSong += 1;
                            }
                            else
                            {
                                qremain = QLtime;
                                nextSong = 0;
                            }

                            song = songs[qlist[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = qlist[nextSong].id;
                            timer.Start();

                            JLSv2.Text = qlist[nextSong].artist + " - " + qlist[nextSong].song;
                            qlist[nextSong].played = "Y";

                            lastPlayed = qlist[nextSong].id;
                            qremain -= qlist[nextSong].duration;
                        }
                    }
                    else
                    {
                        // Shuffle picks a random entry and plays it if it is unplayed. Otherwise
                        // it looks for an unplayed entry by scanning forward from the pick, then
                        // backward from the end. If all have played, it clears the flags and
                        // starts a new pass.
                        int qlistNumber = random.Next(0, qlist.Count());

                        if (playingSong == "X")
                        {
                            song = songs[qlist[qlistNumber].id];
                            MediaPlayer.Play(song);
                            playingID = qlist[qlistNumber].id;
                            timer.Start();

                            JLSv2.Text = qlist[qlistNumber].artist + " - " + qlist[qlistNumber].song;
                            qlist[qlistNumber].played = "Y";

                            lastPlayed = qlist[qlistNumber].id;
                            nextSong = qlistNumber;
                            qremain -= qlist[qlistNumber].duration;
                        }
                        else
                        {
                            if (qlist[qlistNumber].played == "N")
                            {
                                song = songs[qlist[qlistNumber].id];
                                MediaPlayer.Play(song);
                                playingID = qlist[qlistNumber].id;
                                timer.Start();

                                JLSv2.Text = qlist[qlistNumber].artist + " - " + qlist[qlistNumber].song;
                                qlist[qlistNumber].played = "Y";

                                lastPlayed = qlist[qlistNumber].id;
                                nextSong = qlistNumber;
                                qremain -= qlist[qlistNumber].duration;
                            }
                            else
                            {
                                string test1 = "N";

                                // For example, with five entries where entries 2 and 4 are
                                // unplayed and the pick is 3, the forward scan from 3 finds entry
                                // 4.
                                for (int i = qlistNumber; i < qlist.Count; i++)
                                {
                                    if (qlist[i].played == "N")
                                    {
                                        song = songs[qlist[i].id];
                                        MediaPlayer.Play(song);
                                        playingID = qlist[i].id;
                                        timer.Start();

                                        JLSv2.Text = qlist[i].artist + " - " + qlist[i].song;
                                        qlist[i].played = "Y";

                                        lastPlayed = qlist[i].id;
                                        nextSong = i;
                                        qremain -= qlist[i].duration;
                                        test1 = "Y";
                                        break;
                                    }
                                }

                                if (test1 == "N")
                                {
                                    // The backward scan runs only when nothing at or after the
                                    // pick is unplayed, so it finds the highest unplayed entry
                                    // below the pick. With a pick of 3, entries 3 and 4 played and
                                    // entry 2 unplayed, it plays entry 2.
                                    for (int i = qlist.Count - 1; i >= 0; i--)
                                    {
                                        if (qlist[i].played == "N")
                                        {
                                            song = songs[qlist[i].id];
                                            MediaPlayer.Play(song);
                                            playingID = qlist[i].id;
                                            timer.Start();

                                            JLSv2.Text = qlist[i].artist + " - " + qlist[i].song;
                                            qlist[i].played = "Y";

                                            lastPlayed = qlist[i].id;
                                            nextSong = i;
                                            qremain -= qlist[i].duration;
                                            test1 = "Y";
                                            break;
                                        }
                                    }
                                }

                                // All flags are cleared for a new pass, and the pick is redrawn
                                // until its id differs from lastPlayed, so the track that just
                                // played does not open the pass. qlist entries come from distinct
                                // songList items, so with two or more entries another id exists
                                // and the loop ends.
                                if (test1 == "N")
                                {
                                    for (int i = 0; i < qlist.Count; i++)
                                    {
                                        qlist[i].played = "N";
                                    }
                                    while (lastPlayed == qlist[qlistNumber].id)
                                    {
                                        qlistNumber = random.Next(0, qlist.Count());
                                    }
                                    // The pass restarts at QLtime, and then the chosen track's
                                    // length is taken off.
                                    qremain = QLtime;

                                    song = songs[qlist[qlistNumber].id];
                                    MediaPlayer.Play(song);
                                    playingID = qlist[qlistNumber].id;
                                    timer.Start();

                                    JLSv2.Text = qlist[qlistNumber].artist + " - " + qlist[qlistNumber].song;
                                    qlist[qlistNumber].played = "Y";

                                    lastPlayed = qlist[qlistNumber].id;
                                    nextSong = qlistNumber;
                                    qremain -= qlist[qlistNumber].duration;
                                }
                            }
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Applies the selection rules of playQ to flist and fremain, falling back on songList.
        /// flist is kept in sorts order, so sequential play over two or more favourites runs by
        /// artist, album and track number rather than by tap order.
        /// </summary>
        private void playF()
        {                    
            var random = new Random();

            int songNumber = random.Next(0, songList.Count());

            if (flist.Count() == 0)
            {
                if (shuffle == "N")
                {
                    if (playingSong == "X")
                    {
                        song = songs[songList[songNumber].id];
                        MediaPlayer.Play(song);
                        playingID = songList[songNumber].id;
                        timer.Start();

                        JLSv2.Text = songList[songNumber].Artist + " - " + songList[songNumber].Name;

                        lastPlayed = songList[songNumber].id;
                        nextSong = songNumber;
                    }
                    else
                    {
                        if (nextSong < (songList.Count() - 1))
                        {
                            nextSong += 1;
                        }
                        else
                        {
                            nextSong = 0;
                        }

                        song = songs[songList[nextSong].id];
                        MediaPlayer.Play(song);
                        playingID = songList[nextSong].id;
                        timer.Start();

                        JLSv2.Text = songList[nextSong].Artist + " - " + songList[nextSong].Name;

                        lastPlayed = songList[nextSong].id;
                    }
                }
                else
                {
                    song = songs[songList[songNumber].id];
                    MediaPlayer.Play(song);
                    playingID = songList[songNumber].id;
                    timer.Start();

                    JLSv2.Text = songList[songNumber].Artist + " - " + songList[songNumber].Name;

                    lastPlayed = songList[songNumber].id;
                    nextSong = songNumber;
                }
            }
            else
            {
                // A single favourite plays once and is then followed by songList tracks, either in
                // order from its position or at random.
                if (flist.Count() == 1)
                {
                    if (shuffle == "N")
                    {
                        string test = "N";
                        if (flist[0].played == "N")
                        {
                            test = "Y";
                        }
                        if (playingSong == "X" || test == "Y")
                        {
                            for (int i = 0; i < songList.Count; i++)
                            {
                                if (flist[0].id == songList[i].id)
                                {
                                    nextSong = i;
                                    break;
                                }
                            }

                            song = songs[songList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = songList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = songList[nextSong].Artist + " - " + songList[nextSong].Name;
                            flist[0].played = "Y";

                            lastPlayed = songList[nextSong].id;
                            fremain -= songList[nextSong].Secs;
                        }
                        else
                        {
                            if (nextSong < (songList.Count() - 1))
                            {
                                nextSong += 1;
                            }
                            else
                            {
                                nextSong = 0;
                            }

                            song = songs[songList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = songList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = songList[nextSong].Artist + " - " + songList[nextSong].Name;

                            lastPlayed = songList[nextSong].id;
                            fremain -= songList[nextSong].Secs;
                        }
                    }
                    else
                    {
                        string test = "N";
                        if (flist[0].played == "N")
                        {
                            test = "Y";
                        }
                        if (playingSong == "X" || test == "Y")
                        {
                            for (int i = 0; i < songList.Count; i++)
                            {
                                if (flist[0].id == songList[i].id)
                                {
                                    nextSong = i;
                                    break;
                                }
                            }

                            song = songs[songList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = songList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = songList[nextSong].Artist + " - " + songList[nextSong].Name;
                            flist[0].played = "Y";

                            lastPlayed = songList[nextSong].id;
                            fremain -= songList[nextSong].Secs;
                        }
                        else
                        {
                            song = songs[songList[songNumber].id];
                            MediaPlayer.Play(song);
                            playingID = songList[songNumber].id;
                            timer.Start();

                            JLSv2.Text = songList[songNumber].Artist + " - " + songList[songNumber].Name;


                            lastPlayed = songList[songNumber].id;
                            fremain -= songList[songNumber].Secs;
                            nextSong = songNumber;
                        }
                    }
                }
                else
                {
                    if (shuffle == "N")
                    {
                        int flistNumber = random.Next(0, flist.Count());

                        if (playingSong == "X")
                        {
                            song = songs[flist[flistNumber].id];
                            MediaPlayer.Play(song);
                            playingID = flist[flistNumber].id;
                            timer.Start();

                            JLSv2.Text = flist[flistNumber].artist + " - " + flist[flistNumber].song;
                            flist[flistNumber].played = "Y";

                            lastPlayed = flist[flistNumber].id;
                            nextSong = flistNumber;
                            fremain -= flist[flistNumber].duration;
                        }
                        else
                        {
                            if (nextSong < (flist.Count - 1))
                            {
                                nextSong += 1;
                            }
                            else
                            {
                                // A wrap restores fremain to FLtime before the first favourite's
                                // length is taken off; with FLtime 900 and a 200 s first track,
                                // 700 remains.
                                fremain = FLtime;
                                nextSong = 0;
                            }

                            song = songs[flist[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = flist[nextSong].id;
                            timer.Start();

                            JLSv2.Text = flist[nextSong].artist + " - " + flist[nextSong].song;
                            flist[nextSong].played = "Y";

                            lastPlayed = flist[nextSong].id;
                            fremain -= flist[nextSong].duration;
                        }
                    }
                    else
                    {
                        int flistNumber = random.Next(0, flist.Count());

                        if (playingSong == "X")
                        {
                            song = songs[flist[flistNumber].id];
                            MediaPlayer.Play(song);
                            playingID = flist[flistNumber].id;
                            timer.Start();

                            JLSv2.Text = flist[flistNumber].artist + " - " + flist[flistNumber].song;
                            flist[flistNumber].played = "Y";

                            lastPlayed = flist[flistNumber].id;
                            nextSong = flistNumber;
                            fremain -= flist[flistNumber].duration;
                        }
                        else
                        {
                            if (flist[flistNumber].played == "N")
                            {
                                song = songs[flist[flistNumber].id];
                                MediaPlayer.Play(song);
                                playingID = flist[flistNumber].id;
                                timer.Start();

                                JLSv2.Text = flist[flistNumber].artist + " - " + flist[flistNumber].song;
                                flist[flistNumber].played = "Y";

                                lastPlayed = flist[flistNumber].id;
                                nextSong = flistNumber;
                                fremain -= flist[flistNumber].duration;
                            }
                            else
                            {
                                string test1 = "N";

                                // The forward and then backward scans look for any unplayed
                                // favourite before a new pass is started.
                                for (int i = flistNumber; i < flist.Count; i++)
                                {
                                    if (flist[i].played == "N")
                                    {
                                        song = songs[flist[i].id];
                                        MediaPlayer.Play(song);
                                        playingID = flist[i].id;
                                        timer.Start();

                                        JLSv2.Text = flist[i].artist + " - " + flist[i].song;
                                        flist[i].played = "Y";

                                        lastPlayed = flist[i].id;
                                        nextSong = i;
                                        fremain -= flist[i].duration;
                                        test1 = "Y";
                                        break;
                                    }
                                }

                                if (test1 == "N")
                                {
                                    for (int i = flist.Count - 1; i >= 0; i--)
                                    {
                                        if (flist[i].played == "N")
                                        {
                                            song = songs[flist[i].id];
                                            MediaPlayer.Play(song);
                                            playingID = flist[i].id;
                                            timer.Start();

                                            JLSv2.Text = flist[i].artist + " - " + flist[i].song;
                                            flist[i].played = "Y";

                                            lastPlayed = flist[i].id;
                                            nextSong = i;
                                            fremain -= flist[i].duration;
                                            test1 = "Y";
                                            break;
                                        }
                                    }
                                }

                                if (test1 == "N")
                                {
                                    for (int i = 0; i < flist.Count; i++)
                                    {
                                        flist[i].played = "N";
                                    }
                                    // Redrawing away from lastPlayed needs a second distinct id,
                                    // which two or more favourites provide.
                                    while (lastPlayed == flist[flistNumber].id)
                                    {
                                        flistNumber = random.Next(0, flist.Count());
                                    }
                                    fremain = FLtime;

                                    song = songs[flist[flistNumber].id];
                                    MediaPlayer.Play(song);
                                    playingID = flist[flistNumber].id;
                                    timer.Start();

                                    JLSv2.Text = flist[flistNumber].artist + " - " + flist[flistNumber].song;
                                    flist[flistNumber].played = "Y";

                                    lastPlayed = flist[flistNumber].id;
                                    nextSong = flistNumber;
                                    fremain -= flist[flistNumber].duration;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the selection rules of playQ to the most-played pivot. An empty mlist draws from
        /// mostList, which is ordered by play count, while mlist itself keeps tap order.
        /// </summary>
        private void playM()
        {
            var random = new Random();

            // mostList does not change after loading, so the emptiness check made for this pivot
            // in PlayButtonClick still holds when the timer calls this method later.
            int songNumber = random.Next(0, mostList.Count());

            if (mlist.Count() == 0)
            {
                if (shuffle == "N")
                {
                    if (playingSong == "X")
                    {
                        song = songs[mostList[songNumber].id];
                        MediaPlayer.Play(song);
                        playingID = mostList[songNumber].id;
                        timer.Start();

                        JLSv2.Text = mostList[songNumber].Artist + " - " + mostList[songNumber].Name;

                        lastPlayed = mostList[songNumber].id;
                        nextSong = songNumber;
                    }
                    else
                    {
                        // Sequential play over mostList goes from the most to the least played and
                        // then wraps to the top.
                        if (nextSong < (mostList.Count() - 1))
                        {
                            nextSong += 1;
                        }
                        else
                        {
                            nextSong = 0;
                        }

                        song = songs[mostList[nextSong].id];
                        MediaPlayer.Play(song);
                        playingID = mostList[nextSong].id;
                        timer.Start();

                        JLSv2.Text = mostList[nextSong].Artist + " - " + mostList[nextSong].Name;

                        lastPlayed = mostList[nextSong].id;
                    }
                }
                else
                {
                    song = songs[mostList[songNumber].id];
                    MediaPlayer.Play(song);
                    playingID = mostList[songNumber].id;
                    timer.Start();

                    JLSv2.Text = mostList[songNumber].Artist + " - " + mostList[songNumber].Name;


                    lastPlayed = mostList[songNumber].id;
                    nextSong = songNumber;
                }
            }
            else
            {
                if (mlist.Count() == 1)
                {
                    if (shuffle == "N")
                    {
                        string test = "N";
                        if (mlist[0].played == "N")
                        {
                            test = "Y";
                        }
                        if (playingSong == "X" || test == "Y")
                        {
                            for (int i = 0; i < mostList.Count; i++)
                            {
                                if (mlist[0].id == mostList[i].id)
                                {
                                    nextSong = i;
                                    break;
                                }
                            }

                            song = songs[mostList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = mostList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = mostList[nextSong].Artist + " - " + mostList[nextSong].Name;
                            mlist[0].played = "Y";

                            lastPlayed = mostList[nextSong].id;
                            mremain -= mostList[nextSong].Secs;
                        }
                        else
                        {
                            if (nextSong < (mostList.Count() - 1))
                            {
                                nextSong += 1;
                            }
                            else
                            {
                                nextSong = 0;
                            }

                            song = songs[mostList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = mostList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = mostList[nextSong].Artist + " - " + mostList[nextSong].Name;
                            lastPlayed = mostList[nextSong].id;
                            mremain -= mostList[nextSong].Secs;
                        }
                    }
                    else
                    {
                        string test = "N";
                        if (mlist[0].played == "N")
                        {
                            test = "Y";
                        }
                        if (playingSong == "X" || test == "Y")
                        {
                            for (int i = 0; i < mostList.Count; i++)
                            {
                                if (mlist[0].id == mostList[i].id)
                                {
                                    nextSong = i;
                                    break;
                                }
                            }

                            song = songs[mostList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = mostList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = mostList[nextSong].Artist + " - " + mostList[nextSong].Name;
                            mlist[0].played = "Y";

                            lastPlayed = mostList[nextSong].id;
                            mremain -= mostList[nextSong].Secs;
                        }
                        else
                        {
                            song = songs[mostList[songNumber].id];
                            MediaPlayer.Play(song);
                            playingID = mostList[songNumber].id;
                            timer.Start();

                            JLSv2.Text = mostList[songNumber].Artist + " - " + mostList[songNumber].Name;

                            lastPlayed = mostList[songNumber].id;
                            mremain -= mostList[songNumber].Secs;
                            nextSong = songNumber;
                        }
                    }
                }
                else
                {
                    if (shuffle == "N")
                    {
                        int mlistNumber = random.Next(0, mlist.Count());

                        if (playingSong == "X")
                        {
                            song = songs[mlist[mlistNumber].id];
                            MediaPlayer.Play(song);
                            playingID = mlist[mlistNumber].id;
                            timer.Start();

                            JLSv2.Text = mlist[mlistNumber].artist + " - " + mlist[mlistNumber].song;
                            mlist[mlistNumber].played = "Y";

                            lastPlayed = mlist[mlistNumber].id;
                            nextSong = mlistNumber;
                            mremain -= mlist[mlistNumber].duration;
                        }
                        else
                        {
                            if (nextSong < (mlist.Count - 1))
                            {
                                nextSong += 1;
                            }
                            else
                            {
                                // A wrap restores mremain to MLtime for the new pass.
                                mremain = MLtime;
                                nextSong = 0;
                            }

                            song = songs[mlist[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = mlist[nextSong].id;
                            timer.Start();

                            JLSv2.Text = mlist[nextSong].artist + " - " + mlist[nextSong].song;
                            mlist[nextSong].played = "Y";

                            lastPlayed = mlist[nextSong].id;
                            mremain -= mlist[nextSong].duration;
                        }
                    }
                    else
                    {
                        int mlistNumber = random.Next(0, mlist.Count());

                        if (playingSong == "X")
                        {
                            song = songs[mlist[mlistNumber].id];
                            MediaPlayer.Play(song);
                            playingID = mlist[mlistNumber].id;
                            timer.Start();

                            JLSv2.Text = mlist[mlistNumber].artist + " - " + mlist[mlistNumber].song;
                            mlist[mlistNumber].played = "Y";

                            lastPlayed = mlist[mlistNumber].id;
                            nextSong = mlistNumber;
                            mremain -= mlist[mlistNumber].duration;
                        }
                        else
                        {
                            if (mlist[mlistNumber].played == "N")
                            {
                                song = songs[mlist[mlistNumber].id];
                                MediaPlayer.Play(song);
                                playingID = mlist[mlistNumber].id;
                                timer.Start();

                                JLSv2.Text = mlist[mlistNumber].artist + " - " + mlist[mlistNumber].song;
                                mlist[mlistNumber].played = "Y";

                                lastPlayed = mlist[mlistNumber].id;
                                nextSong = mlistNumber;
                                mremain -= mlist[mlistNumber].duration;
                            }
                            else
                            {
                                string test1 = "N";

                                for (int i = mlistNumber; i < mlist.Count; i++)
                                {
                                    if (mlist[i].played == "N")
                                    {
                                        song = songs[mlist[i].id];
                                        MediaPlayer.Play(song);
                                        playingID = mlist[i].id;
                                        timer.Start();

                                        JLSv2.Text = mlist[i].artist + " - " + mlist[i].song;
                                        mlist[i].played = "Y";

                                        lastPlayed = mlist[i].id;
                                        nextSong = i;
                                        mremain -= mlist[i].duration;
                                        test1 = "Y";
                                        break;
                                    }
                                }

                                if (test1 == "N")
                                {
                                    for (int i = mlist.Count - 1; i >= 0; i--)
                                    {
                                        if (mlist[i].played == "N")
                                        {
                                            song = songs[mlist[i].id];
                                            MediaPlayer.Play(song);
                                            playingID = mlist[i].id;
                                            timer.Start();

                                            JLSv2.Text = mlist[i].artist + " - " + mlist[i].song;
                                            mlist[i].played = "Y";

                                            lastPlayed = mlist[i].id;
                                            nextSong = i;
                                            mremain -= mlist[i].duration;
                                            test1 = "Y";
                                            break;
                                        }
                                    }
                                }

                                if (test1 == "N")
                                {
                                    for (int i = 0; i < mlist.Count; i++)
                                    {
                                        mlist[i].played = "N";
                                    }
                                    // As in the other lists, the redraw needs a second distinct
                                    // id, which two or more mlist entries provide.
                                    while (lastPlayed == mlist[mlistNumber].id)
                                    {
                                        mlistNumber = random.Next(0, mlist.Count());
                                    }
                                    mremain = MLtime;

                                    song = songs[mlist[mlistNumber].id];
                                    MediaPlayer.Play(song);
                                    playingID = mlist[mlistNumber].id;
                                    timer.Start();

                                    JLSv2.Text = mlist[mlistNumber].artist + " - " + mlist[mlistNumber].song;
                                    mlist[mlistNumber].played = "Y";

                                    lastPlayed = mlist[mlistNumber].id;
                                    nextSong = mlistNumber;
                                    mremain -= mlist[mlistNumber].duration;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the selection rules of playQ to podcasts and audiobooks, using podList, plist
        /// and premain. plist is kept in sorts order, so sequential play moves through an album's
        /// episodes by track number.
        /// </summary>
        private void playP()
        {
            var random = new Random();

            // songNumber indexes podList, which holds genre matches and every track of 900 seconds
            // or more.
            int songNumber = random.Next(0, podList.Count());

            if (plist.Count() == 0)
            {
                if (shuffle == "N")
                {
                    if (playingSong == "X")
                    {
                        song = songs[podList[songNumber].id];
                        MediaPlayer.Play(song);
                        playingID = podList[songNumber].id;
                        timer.Start();

                        JLSv2.Text = podList[songNumber].Artist + " - " + podList[songNumber].Name;

                        lastPlayed = podList[songNumber].id;
                        nextSong = songNumber;
                    }
                    else
                    {
                        if (nextSong < (podList.Count() - 1))
                        {
                            nextSong += 1;
                        }
                        else
                        {
                            nextSong = 0;
                        }

                        song = songs[podList[nextSong].id];
                        MediaPlayer.Play(song);
                        playingID = podList[nextSong].id;
                        timer.Start();

                        JLSv2.Text = podList[nextSong].Artist + " - " + podList[nextSong].Name;

                        lastPlayed = podList[nextSong].id;
                    }
                }
                else
                {
                    song = songs[podList[songNumber].id];
                    MediaPlayer.Play(song);
                    playingID = podList[songNumber].id;
                    timer.Start();

                    JLSv2.Text = podList[songNumber].Artist + " - " + podList[songNumber].Name;

                    lastPlayed = podList[songNumber].id;
                    nextSong = songNumber;
                }
            }
            else
            {
                if (plist.Count() == 1)
                {
                    if (shuffle == "N")
                    {
                        string test = "N";
                        if (plist[0].played == "N")
                        {
                            test = "Y";
                        }
                        if (playingSong == "X" || test == "Y")
                        {
                            for (int i = 0; i < podList.Count; i++)
                            {
                                if (plist[0].id == podList[i].id)
                                {
                                    nextSong = i;
                                    break;
                                }
                            }

                            song = songs[podList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = podList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = podList[nextSong].Artist + " - " + podList[nextSong].Name;
                            plist[0].played = "Y";

                            lastPlayed = podList[nextSong].id;
                            premain -= podList[nextSong].Secs;
                        }
                        else
                        {
                            if (nextSong < (podList.Count() - 1))
                            {
                                nextSong += 1;
                            }
                            else
                            {
                                nextSong = 0;
                            }

                            song = songs[podList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = podList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = podList[nextSong].Artist + " - " + podList[nextSong].Name;
                            lastPlayed = podList[nextSong].id;
                            premain -= podList[nextSong].Secs;
                        }
                    }
                    else
                    {
                        string test = "N";
                        if (plist[0].played == "N")
                        {
                            test = "Y";
                        }

                        if (playingSong == "X" || test == "Y")
                        {
                            for (int i = 0; i < podList.Count; i++)
                            {
                                if (plist[0].id == podList[i].id)
                                {
                                    nextSong = i;
                                    break;
                                }
                            }

                            song = songs[podList[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = podList[nextSong].id;
                            timer.Start();

                            JLSv2.Text = podList[nextSong].Artist + " - " + podList[nextSong].Name;
                            plist[0].played = "Y";

                            lastPlayed = podList[nextSong].id;
                            premain -= podList[nextSong].Secs;
                        }
                        else
                        {
                            song = songs[podList[songNumber].id];
                            MediaPlayer.Play(song);
                            playingID = podList[songNumber].id;
                            timer.Start();

                            JLSv2.Text = podList[songNumber].Artist + " - " + podList[songNumber].Name;


                            lastPlayed = podList[songNumber].id;
                            premain -= podList[songNumber].Secs;
                            nextSong = songNumber;
                        }
                    }
                }
                else
                {
                    if (shuffle == "N")
                    {
                        int plistNumber = random.Next(0, plist.Count());

                        if (playingSong == "X")
                        {
                            song = songs[plist[plistNumber].id];
                            MediaPlayer.Play(song);
                            playingID = plist[plistNumber].id;
                            timer.Start();

                            JLSv2.Text = plist[plistNumber].artist + " - " + plist[plistNumber].song;
                            plist[plistNumber].played = "Y";

                            lastPlayed = plist[plistNumber].id;
                            nextSong = plistNumber;
                            premain -= plist[plistNumber].duration;
                        }
                        else
                        {
                            if (nextSong < (plist.Count - 1))
                            {
                                nextSong += 1;
                            }
                            else
                            {
                                // A wrap refills premain with PLtime for the next pass.
                                premain = PLtime;
                                nextSong = 0;
                            }

                            song = songs[plist[nextSong].id];
                            MediaPlayer.Play(song);
                            playingID = plist[nextSong].id;
                            timer.Start();

                            JLSv2.Text = plist[nextSong].artist + " - " + plist[nextSong].song;
                            plist[nextSong].played = "Y";

                            lastPlayed = plist[nextSong].id;
                            premain -= plist[nextSong].duration;
                        }
                    }
                    else
                    {
                        int plistNumber = random.Next(0, plist.Count());

                        if (playingSong == "X")
                        {
                            song = songs[plist[plistNumber].id];
                            MediaPlayer.Play(song);
                            playingID = plist[plistNumber].id;
                            timer.Start();

                            JLSv2.Text = plist[plistNumber].artist + " - " + plist[plistNumber].song;
                            plist[plistNumber].played = "Y";

                            lastPlayed = plist[plistNumber].id;
                            nextSong = plistNumber;
                            premain -= plist[plistNumber].duration;
                        }
                        else
                        {
                            if (plist[plistNumber].played == "N")
                            {
                                song = songs[plist[plistNumber].id];
                                MediaPlayer.Play(song);
                                playingID = plist[plistNumber].id;
                                timer.Start();

                                JLSv2.Text = plist[plistNumber].artist + " - " + plist[plistNumber].song;
                                plist[plistNumber].played = "Y";

                                lastPlayed = plist[plistNumber].id;
                                nextSong = plistNumber;
                                premain -= plist[plistNumber].duration;
                            }
                            else
                            {
                                string test1 = "N";

                                for (int i = plistNumber; i < plist.Count; i++)
                                {
                                    if (plist[i].played == "N")
                                    {
                                        song = songs[plist[i].id];
                                        MediaPlayer.Play(song);
                                        playingID = plist[i].id;
                                        timer.Start();

                                        JLSv2.Text = plist[i].artist + " - " + plist[i].song;
                                        plist[i].played = "Y";

                                        lastPlayed = plist[i].id;
                                        nextSong = i;
                                        premain -= plist[i].duration;
                                        test1 = "Y";
                                        break;
                                    }
                                }

                                if (test1 == "N")
                                {
                                    for (int i = plist.Count - 1; i >= 0; i--)
                                    {
                                        if (plist[i].played == "N")
                                        {
                                            song = songs[plist[i].id];
                                            MediaPlayer.Play(song);
                                            playingID = plist[i].id;
                                            timer.Start();

                                            JLSv2.Text = plist[i].artist + " - " + plist[i].song;
                                            plist[i].played = "Y";

                                            lastPlayed = plist[i].id;
                                            nextSong = i;
                                            premain -= plist[i].duration;
                                            test1 = "Y";
                                            break;
                                        }
                                    }
                                }

                                if (test1 == "N")
                                {
                                    for (int i = 0; i < plist.Count; i++)
                                    {
                                        plist[i].played = "N";
                                    }
                                    while (lastPlayed == plist[plistNumber].id)
                                    {
                                        plistNumber = random.Next(0, plist.Count());
                                    }
                                    premain = PLtime;

                                    song = songs[plist[plistNumber].id];
                                    MediaPlayer.Play(song);
                                    playingID = plist[plistNumber].id;
                                    timer.Start();

                                    JLSv2.Text = plist[plistNumber].artist + " - " + plist[plistNumber].song;
                                    plist[plistNumber].played = "Y";

                                    lastPlayed = plist[plistNumber].id;
                                    nextSong = plistNumber;
                                    premain -= plist[plistNumber].duration;
                                }
                            }
                        }
                    }
                }
            }
        }

        

        /// <summary>
        /// Runs every 0.1 s while playing and keeps the page in step with MediaPlayer. It notices
        /// pauses and stops made elsewhere. It detects a finished track either from a backwards
        /// jump in position on the repeating player or from being within 333 ms of the end, and
        /// then calls play() for the next track. About once a second it also checks for a library
        /// change and low battery and refreshes the countdown, progress bar and list status.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs args)
        {
            // pauseTicks restarts whenever the player is not paused, so it counts only an unbroken
            // run of Paused ticks.
            if (MediaPlayer.State != MediaState.Paused)
            {
                pauseTicks = 1;
            }

            // A Paused state while the page thinks it is playing comes from outside this page,
            // since PlayButtonClick sets paused and stops the timer itself. After 10 ticks, about
            // one second, the page switches to its paused look; a Paused state shorter than that
            // leaves the display alone.
            if (paused == "N")
            {
                if (MediaPlayer.State == MediaState.Paused)
                {
                    if (pauseTicks >= 10)
                    {
                        var image = new BitmapImage(new Uri("/Assets/Icons/Play64.png", UriKind.Relative));
                        PlayButtonImage.Source = image;
                        paused = "Y";

                        JLSv2.Text = "Paused - " + MediaPlayer.Queue.ActiveSong.Artist.Name + " - " + MediaPlayer.Queue.ActiveSong.Name;
                    }
                    pauseTicks += 1;
                }
            }
            // Playback resumed elsewhere switches the page back to its playing look and text.
            if (paused == "Y")
            {
                if (MediaPlayer.State == MediaState.Playing)
                {
                    var image = new BitmapImage(new Uri("/Assets/Icons/Pause64.png", UriKind.Relative));
                    PlayButtonImage.Source = image;
                    paused = "N";

                    JLSv2.Text = MediaPlayer.Queue.ActiveSong.Artist.Name + " - " + MediaPlayer.Queue.ActiveSong.Name;
                }
            }

            // stopTicks restarts whenever the player is not stopped, so only an unbroken run of
            // Stopped ticks counts.
            if (MediaPlayer.State != MediaState.Stopped)
            {
                stopTicks = 1;
            }

            

            // A Stopped state that lasts 10 ticks while playing is shown as paused. playing stays
            // "Y", so a later Play press takes the resume branch of PlayButtonClick.
            if (MediaPlayer.State == MediaState.Stopped && playing == "Y" && paused == "N")
            {
                if (stopTicks >= 10)
                {
                    var image = new BitmapImage(new Uri("/Assets/Icons/Play64.png", UriKind.Relative));
                    PlayButtonImage.Source = image;
                    paused = "Y";

                    JLSv2.Text = "Paused - " + MediaPlayer.Queue.ActiveSong.Artist.Name + " - " + MediaPlayer.Queue.ActiveSong.Name;
                }
                else
                {
                    stopTicks += 1;
                }
            }
            else
            {
                // First tick after a start: the position and song name are recorded, and the track
                // becomes a backList entry with backIndex on it.
                if (playingSong == "X")
                {
                    playingMS = MediaPlayer.PlayPosition.TotalMilliseconds;
                    playingSong = MediaPlayer.Queue.ActiveSong.Name;
                    backList.Add(new backBList { id = playingID, artist = MediaPlayer.Queue.ActiveSong.Artist.Name, song = MediaPlayer.Queue.ActiveSong.Name });
                    backIndex = backList.Count - 1;
                }

                // With IsRepeating on, a finished track starts over. So a position lower than last
                // tick's on the same song name, while playing and not after a back press, means
                // the track ended; for example, 214800 ms on the last tick and 60 ms now. The name
                // match keeps a new track's low start position from counting, because the previous
                // tick recorded the previous name.
                if (playingMS > MediaPlayer.PlayPosition.TotalMilliseconds && playingSong == MediaPlayer.Queue.ActiveSong.Name && MediaPlayer.State == MediaState.Playing && backForce != "Y")
                {
                    backList.Add(new backBList { id = playingID, artist = MediaPlayer.Queue.ActiveSong.Artist.Name, song = MediaPlayer.Queue.ActiveSong.Name });

                    // playingMS is cleared so the following tick compares against zero and cannot
                    // see the same drop again.
                    playingMS = 0;
                    play();
                    backIndex = backList.Count;
                    backForce = "N";
                }
                else
                {
                    // Otherwise the tick only records where the player is and which song is
                    // active.
                    playingMS = MediaPlayer.PlayPosition.TotalMilliseconds;
                    playingSong = MediaPlayer.Queue.ActiveSong.Name;

                    // Zero positions or a stopped player leave nothing to measure, so the rest of
                    // the tick, including the once-a-second refresh and the ticks count, is
                    // skipped.
                    if (MediaPlayer.PlayPosition.TotalMilliseconds <= 0)
                    {
                        return;
                    }
                    if (MediaPlayer.State == MediaState.Stopped)
                    {
                        return;
                    }
                    if (MediaPlayer.PlayPosition.Ticks <= 0)
                    {
                        return;
                    }

                    // Milliseconds left in the track. 333 or fewer while playing counts as the
                    // end; a 180000 ms track at 179700 ms has 300 left. The position-drop check
                    // above is the other way a track end is seen.
                    double test = MediaPlayer.Queue.ActiveSong.Duration.TotalMilliseconds - MediaPlayer.PlayPosition.TotalMilliseconds;
                    if (test <= 333 && MediaPlayer.State == MediaState.Playing)
                    {
                        // This path also clears backForce, which ends the suppression that a back
                        // press set.
                        backList.Add(new backBList { id = playingID, artist = MediaPlayer.Queue.ActiveSong.Artist.Name, song = MediaPlayer.Queue.ActiveSong.Name });
                        play();
                        backIndex = backList.Count;
                        backForce = "N";
                    }

                    // The block below runs on every tenth tick, about once a second. On the other
                    // ticks the counter only goes up.
                    if (ticks >= 10)
                    {
                        // JLSv2 holds the artist and name from the list entry this page asked to
                        // play. A playing track whose artist and name differ is taken as a library
                        // change, so everything is stopped and a restart is requested. Podcasts
                        // are skipped because their list names carry a track prefix and would
                        // never match.
                        if (MediaPlayer.State == MediaState.Playing && (MediaPlayer.Queue.ActiveSong.Artist.Name + " - " + MediaPlayer.Queue.ActiveSong.Name) != JLSv2.Text && playingPivot != 3)
                        {
                            MediaPlayer.IsRepeating = false;
                            MediaPlayer.Stop();
                            timer.Stop();
                            playing = "N";
                            paused = "N";
                            playingSong = "X";
                            backList.Clear();
                            stopTicks = 1;
                            JLSv2.Text = "";
                            progBar.Value = 0;
                            var image = new BitmapImage(new Uri("/Assets/Icons/Play64.png", UriKind.Relative));
                            PlayButtonImage.Source = image;
                            MessageBox.Show("The phones Media Library appears to have changed, please restart the app to refresh the Media data, sorry about that.", "Attention", MessageBoxButton.OK);
                        }
                        else
                        {
                            // With the low-battery option checked, playback stops at 20% charge or
                            // less. If keep-awake was on, it is switched off so the screen can
                            // lock again.
                            if (_battery.RemainingChargePercent <= 20 && battery20.IsChecked == true)
                            {
                                MediaPlayer.IsRepeating = false;
                                MediaPlayer.Stop();
                                timer.Stop();
                                playing = "N";
                                paused = "N";
                                playingSong = "X";
                                backList.Clear();
                                stopTicks = 1;
                                JLSv2.Text = "";
                                progBar.Value = 0;
                                var image = new BitmapImage(new Uri("/Assets/Icons/Play64.png", UriKind.Relative));
                                PlayButtonImage.Source = image;

                                var Current = PhoneApplicationService.Current;
                                if (keepAwake.IsChecked == true)
                                {
                                    Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
                                    keepAwake.IsChecked = false;
                                }

                                MessageBox.Show("The battery only has 20% charge remaining. If you really do want to continue playing you can turn this warning off in the settings.", "Battery Low Warning", MessageBoxButton.OK);

                            }
                            else
                            {
                                // Repeat is switched on so that a finished track wraps instead of
                                // stopping, which gives the position-drop check something to see.
                                if (MediaPlayer.IsRepeating == false)
                                {
                                    MediaPlayer.IsRepeating = true;
                                }
                                ticks = 1;

                                // The countdown adds 0.5 s to the duration before subtracting the
                                // position. A 200.0 s track at 65.2 s gives 135.3 s, shown as
                                // "2:15", and the display reaches 0:00 only in the final half
                                // second. Negative differences are not shown.
                                TimeSpan ts1 = MediaPlayer.PlayPosition;
                                TimeSpan ts2 = MediaPlayer.Queue.ActiveSong.Duration;
                                TimeSpan ts3 = TimeSpan.FromSeconds(ts2.TotalSeconds + 0.5);
                                TimeSpan difference = ts3.Subtract(ts1);

                                if (difference.TotalSeconds >= 0)
                                {
                                    positionv.Text = string.Format("{0}:{1:00}", (int)difference.TotalMinutes, difference.Seconds);
                                }

                                // The bar works in seconds. Its value is left unchanged once the
                                // position is no longer below the duration.
                                progBar.Maximum = MediaPlayer.Queue.ActiveSong.Duration.TotalSeconds;
                                if (MediaPlayer.Queue.ActiveSong.Duration.TotalSeconds > MediaPlayer.PlayPosition.TotalSeconds)
                                {
                                    progBar.Value = MediaPlayer.PlayPosition.TotalSeconds;
                                }

                                // Status for the list being played shows the total length in
                                // parentheses. For two or more entries it also shows the time left
                                // in the pass, which is the unplayed seconds plus what remains of
                                // the current track; qremain 600 with a 240 s track at 60 s gives
                                // 780 s, shown as 0:13:00.
                                switch (playingPivot)
                                {
                                    case 0:
                                        if (qlist.Count() > 0)
                                        {
                                            if (qlist.Count() == 1)
                                            {
                                                // One-entry lists show only the total, since after
                                                // that entry plays the following tracks come from
                                                // the full pivot list.
                                                int q1 = Convert.ToInt32(QLtime);

                                                JLSv.Text = "Quick List tracks - " + QLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", q1 / 3600, (q1 / 60) % 60, q1 % 60) + ")";
                                            }
                                            else
                                            {
                                                if (qremain < 0)
                                                {
                                                    qremain = 0;
                                                }
                                                // The current track's length was already taken off
                                                // when it started, so its unplayed remainder is
                                                // added back here. Convert.ToInt32 rounds to whole
                                                // seconds before the h:mm:ss split; 3725 s gives
                                                // 1:02:05.
                                                int secs = Convert.ToInt32(qremain + (MediaPlayer.Queue.ActiveSong.Duration.TotalSeconds - MediaPlayer.PlayPosition.TotalSeconds));
                                                int q1 = Convert.ToInt32(QLtime);

                                                JLSv.Text = "Quick List tracks - " + QLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", q1 / 3600, (q1 / 60) % 60, q1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", secs / 3600, (secs / 60) % 60, secs % 60);
                                            }
                                        }
                                        else
                                        {
                                            JLSv.Text = "Quick List tracks - 0";
                                        }
                                        break;
                                    case 1:
                                        if (flist.Count() > 0)
                                        {
                                            if (flist.Count() == 1)
                                            {
                                                int f1 = Convert.ToInt32(FLtime);

                                                JLSv.Text = "Favourite tracks - " + FLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", f1 / 3600, (f1 / 60) % 60, f1 % 60) + ")";
                                            }
                                            else
                                            {
                                                if (fremain < 0)
                                                {
                                                    fremain = 0;
                                                }
                                                int secs = Convert.ToInt32(fremain + (MediaPlayer.Queue.ActiveSong.Duration.TotalSeconds - MediaPlayer.PlayPosition.TotalSeconds));
                                                int f1 = Convert.ToInt32(FLtime);

                                                JLSv.Text = "Favourite tracks - " + FLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", f1 / 3600, (f1 / 60) % 60, f1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", secs / 3600, (secs / 60) % 60, secs % 60);
                                            }
                                        }
                                        else
                                        {
                                            JLSv.Text = "Favourite tracks - 0";
                                        }
                                        break;
                                    case 2:
                                        if (mlist.Count() > 0)
                                        {
                                            if (mlist.Count() == 1)
                                            {
                                                int m1 = Convert.ToInt32(MLtime);

                                                JLSv.Text = "Most Played tracks - " + MLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", m1 / 3600, (m1 / 60) % 60, m1 % 60) + ")";
                                            }
                                            else
                                            {
                                                if (mremain < 0)
                                                {
                                                    mremain = 0;
                                                }
                                                int secs = Convert.ToInt32(mremain + (MediaPlayer.Queue.ActiveSong.Duration.TotalSeconds - MediaPlayer.PlayPosition.TotalSeconds));
                                                int m1 = Convert.ToInt32(MLtime);

                                                JLSv.Text = "Most Played tracks - " + MLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", m1 / 3600, (m1 / 60) % 60, m1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", secs / 3600, (secs / 60) % 60, secs % 60);
                                            }
                                        }
                                        else
                                        {
                                            JLSv.Text = "Most Played tracks - 0";
                                        }
                                        break;
                                    case 3:
                                        if (plist.Count() > 0)
                                        {
                                            if (plist.Count() == 1)
                                            {
                                                int p1 = Convert.ToInt32(PLtime);

                                                JLSv.Text = "Podcasts - " + PLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", p1 / 3600, (p1 / 60) % 60, p1 % 60) + ")";
                                            }
                                            else
                                            {
                                                if (premain < 0)
                                                {
                                                    premain = 0;
                                                }
                                                int secs = Convert.ToInt32(premain + (MediaPlayer.Queue.ActiveSong.Duration.TotalSeconds - MediaPlayer.PlayPosition.TotalSeconds));
                                                int p1 = Convert.ToInt32(PLtime);

                                                JLSv.Text = "Podcasts - " + PLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", p1 / 3600, (p1 / 60) % 60, p1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", secs / 3600, (secs / 60) % 60, secs % 60);
                                            }
                                        }
                                        else
                                        {
                                            JLSv.Text = "Podcasts - 0";
                                        }
                                        break;
                                    default: break;
                                }                                
                            }
                        }
                    }
                    else
                    {
                        ticks += 1;
                    }
                }
                
            }
        }

        /// <summary>
        /// Stops playback that is playing or paused and returns the page to its idle state. The
        /// timer stops, and playingSong goes back to "X" so the next start is handled as a first
        /// start. History is cleared, and the playing list's flags and remaining time are reset to
        /// a full pass. In any other state it only tells the player to stop.
        /// </summary>
        private void StopButtonClick(object sender, RoutedEventArgs e)
        {
            if (MediaPlayer.State == MediaState.Playing || MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.IsRepeating = false;
                MediaPlayer.Stop();
                timer.Stop();
                playing = "N";
                paused = "N";
                playingSong = "X";
                backList.Clear();
                JLSv2.Text = "";
                positionv.Text = "";
                progBar.Value = 0;
                var image = new BitmapImage(new Uri("/Assets/Icons/Play64.png", UriKind.Relative));
                PlayButtonImage.Source = image;
                switch (playingPivot)
                {
                    // After a stop the quick list status shows only its total. The other lists
                    // show the total and a remaining time equal to it.
                    case 0:
                        if (qlist.Count() > 0)
                        {
                            qremain = QLtime;
                            for (int i = 0; i < qlist.Count; i++)
                            {
                                qlist[i].played = "N";
                            }
                            int q1 = Convert.ToInt32(QLtime);
                            JLSv.Text = "Quick List tracks - " + QLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", q1 / 3600, (q1 / 60) % 60, q1 % 60) + ")";
                        }
                        else
                        {
                            JLSv.Text = "Quick List tracks - 0";
                        }
                        break;
                    case 1:
                        if (flist.Count() > 0)
                        {
                            fremain = FLtime;
                            for (int i = 0; i < flist.Count; i++)
                            {
                                flist[i].played = "N";
                            }
                            int f1 = Convert.ToInt32(FLtime);
                            int f2 = Convert.ToInt32(fremain);
                            JLSv.Text = "Favourite tracks - " + FLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", f1 / 3600, (f1 / 60) % 60, f1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", f2 / 3600, (f2 / 60) % 60, f2 % 60);
                        }
                        else
                        {
                            JLSv.Text = "Favourite tracks - 0";
                        }
                        break;
                    case 2:
                        if (mlist.Count() > 0)
                        {
                            mremain = MLtime;
                            for (int i = 0; i < mlist.Count; i++)
                            {
                                mlist[i].played = "N";
                            }
                            int m1 = Convert.ToInt32(MLtime);
                            int m2 = Convert.ToInt32(mremain);
                            JLSv.Text = "Most Played tracks - " + MLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", m1 / 3600, (m1 / 60) % 60, m1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", m2 / 3600, (m2 / 60) % 60, m2 % 60);
                        }
                        else
                        {
                            JLSv.Text = "Most Played tracks - 0";
                        }
                        break;
                    case 3:
                        if (plist.Count() > 0)
                        {
                            premain = PLtime;
                            for (int i = 0; i < plist.Count; i++)
                            {
                                plist[i].played = "N";
                            }
                            int p1 = Convert.ToInt32(PLtime);
                            int p2 = Convert.ToInt32(premain);
                            JLSv.Text = "Podcasts - " + PLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", p1 / 3600, (p1 / 60) % 60, p1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", p2 / 3600, (p2 / 60) % 60, p2 % 60);
                        }
                        else
                        {
                            JLSv.Text = "Podcasts - 0";
                        }
                        break;
                    case 4:
                        JLSv.Text = "Settings";
                        break;
                    default: break;
                }
                
            }
            else
            {
                MediaPlayer.Stop();
            }
        }

        /// <summary>
        /// Skips to the next track while playing. The current track goes into backList, then play()
        /// picks the next one by the usual rules for the playing list.
        /// </summary>
        private void ForwardButtonClick(object sender, RoutedEventArgs e)
        {
            if (MediaPlayer.State == MediaState.Playing)
            {
                backList.Add(new backBList { id = playingID, artist = MediaPlayer.Queue.ActiveSong.Artist.Name, song = MediaPlayer.Queue.ActiveSong.Name });
                play();
                // This sets the index one past the last entry, as the tick handler does when a
                // track ends. The next back press therefore starts by decrementing from Count.
                backIndex = backList.Count;
                // backForce is cleared so end-of-track detection works again after an earlier back
                // press.
                backForce = "N";
            }
        }

        /// <summary>
        /// Toggles shuffle and swaps the button icon. While a track is loaded, it recomputes the
        /// remaining time of the playing list, if that list has more than one entry, so the status
        /// matches the new ordering rules.
        /// </summary>
        private void ShuffleButtonClick(object sender, RoutedEventArgs e)
        {
            if (shuffle == "Y")
            {
                var image = new BitmapImage(new Uri("/Assets/Icons/ShuffleNormal643.png", UriKind.Relative));
                ShuffleButtonImage.Source = image;

                shuffle = "N";

                // With shuffle off, play continues in list order from the current track, so
                // remaining time becomes the sum of the entries after the one matching playingID.
                // Durations 200, 180, 240 and 300 with the current track second give 540. If the
                // current track is not in the list, the sum stays 0.
                if (MediaPlayer.State != MediaState.Stopped)
                {
                    switch (playingPivot)
                    {
                        case 0:
                            if (qlist.Count() > 1)
                            {
                                qremain = 0;
                                string after = "N";
                                for (int i = 0; i < qlist.Count; i++)
                                {
                                    if (after == "Y")
                                    {
                                        qremain += qlist[i].duration;
                                    }
                                    if (playingID == qlist[i].id)
                                    {
                                        after = "Y";
                                    }
                                }
                            }
                            break;
                        case 1:
                            if (flist.Count() > 1)
                            {
                                fremain = 0;
                                string after = "N";
                                for (int i = 0; i < flist.Count; i++)
                                {
                                    if (after == "Y")
                                    {
                                        fremain += flist[i].duration;
                                    }
                                    if (playingID == flist[i].id)
                                    {
                                        after = "Y";
                                    }
                                }
                            }
                            break;
                        case 2:
                            if (mlist.Count() > 1)
                            {
                                mremain = 0;
                                string after = "N";
                                for (int i = 0; i < mlist.Count; i++)
                                {
                                    if (after == "Y")
                                    {
                                        mremain += mlist[i].duration;
                                    }
                                    if (playingID == mlist[i].id)
                                    {
                                        after = "Y";
                                    }
                                }
                            }
                            break;
                        case 3:
                            if (plist.Count() > 1)
                            {
                                premain = 0;
                                string after = "N";
                                for (int i = 0; i < plist.Count; i++)
                                {
                                    if (after == "Y")
                                    {
                                        premain += plist[i].duration;
                                    }
                                    if (playingID == plist[i].id)
                                    {
                                        after = "Y";
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                var image = new BitmapImage(new Uri("/Assets/Icons/Shuffle64.png", UriKind.Relative));
                ShuffleButtonImage.Source = image;

                shuffle = "Y";
                // With shuffle on, remaining time counts what shuffle has left: the current entry
                // is marked played, and remaining is the sum of unplayed entries. If nothing is
                // left, all flags are cleared and remaining is the total minus the current track,
                // for example 900 − 200 = 700.
                if (MediaPlayer.State != MediaState.Stopped)
                {
                    switch (playingPivot)
                    {
                        case 0:
                            if(qlist.Count() > 1)
                            {
                                qremain = 0;
                                double thisSong = 0;
                                for (int i = 0; i < qlist.Count; i++)
                                {
                                    if (playingID == qlist[i].id)
                                    {
                                        thisSong = qlist[i].duration;
                                        qlist[i].played = "Y";
                                    }
                                    if (qlist[i].played == "N")
                                    {
                                        qremain += qlist[i].duration;
                                    }
                                }

                                if (qremain == 0)
                                {
                                    for (int i = 0; i < qlist.Count; i++)
                                    {
                                        qlist[i].played = "N";
                                    }
                                    qremain = QLtime - thisSong;
                                }
                            }
                            break;
                        case 1:
                            if (flist.Count() > 1)
                            {
                                fremain = 0;
                                double thisSong = 0;
                                for (int i = 0; i < flist.Count; i++)
                                {
                                    if (playingID == flist[i].id)
                                    {
                                        thisSong = flist[i].duration;
                                        flist[i].played = "Y";
                                    }
                                    if (flist[i].played == "N")
                                    {
                                        fremain += flist[i].duration;
                                    }
                                }

                                if (fremain == 0)
                                {
                                    for (int i = 0; i < flist.Count; i++)
                                    {
                                        flist[i].played = "N";
                                    }
                                    fremain = FLtime - thisSong;
                                }
                            }
                            break;
                        case 2:
                            if (mlist.Count() > 1)
                            {
                                mremain = 0;
                                double thisSong = 0;
                                for (int i = 0; i < mlist.Count; i++)
                                {
                                    if (playingID == mlist[i].id)
                                    {
                                        thisSong = mlist[i].duration;
                                        mlist[i].played = "Y";
                                    }
                                    if (mlist[i].played == "N")
                                    {
                                        mremain += mlist[i].duration;
                                    }
                                }

                                if (mremain == 0)
                                {
                                    for (int i = 0; i < mlist.Count; i++)
                                    {
                                        mlist[i].played = "N";
                                    }
                                    mremain = MLtime - thisSong;
                                }
                            }
                            break;
                        case 3:
                            if (plist.Count() > 1)
                            {
                                premain = 0;
                                double thisSong = 0;
                                for (int i = 0; i < plist.Count; i++)
                                {
                                    if (playingID == plist[i].id)
                                    {
                                        thisSong = plist[i].duration;
                                        plist[i].played = "Y";
                                    }
                                    if (plist[i].played == "N")
                                    {
                                        premain += plist[i].duration;
                                    }
                                }

                                if (premain == 0)
                                {
                                    for (int i = 0; i < plist.Count; i++)
                                    {
                                        plist[i].played = "N";
                                    }
                                    premain = PLtime - thisSong;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the playback list and selections for the pivot on screen, zeroes its counters
        /// and removes highlights from every item container; the settings pivot does nothing. If
        /// the cleared list is the one playing, the next pick finds it empty and plays from that
        /// pivot's full list.
        /// </summary>
        private void ClearButtonClick(object sender, RoutedEventArgs e)
        {
            switch (pivotSelected)
            {
                case 0:
                    selectedSongsQ.Clear();
                    qlist.Clear();
                    QLcount = 0;
                    QLtime = 0;
                    qremain = 0;
                    JLSv.Text = "Quick List tracks - 0";

                    foreach (object o in this.quickPlayJL.ItemsSource)
                    {
                        // GetContainerForItem returns null for items not realised on screen;
                        // ResetContainer skips those.
                        ResetContainer(this.quickPlayJL.GetContainerForItem(o) as RadDataBoundListBoxItem);
                    }
                    break;
                case 1:
                    // Clearing favourites asks for confirmation and changes only memory. The saved
                    // copy is replaced at the next back-key exit.
                    if (MessageBox.Show("Are you really sure you want to clear your favourites?", "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        selectedSongsF.Clear();
                        flist.Clear();
                        FLcount = 0;
                        FLtime = 0;
                        fremain = 0;
                        JLSv.Text = "Favourite tracks - 0";

                        foreach (object o in this.favouritesJL.ItemsSource)
                        {
                            ResetContainer(this.favouritesJL.GetContainerForItem(o) as RadDataBoundListBoxItem);
                        }
                    }
                    break;
                case 2:
                    selectedSongsM.Clear();
                    mlist.Clear();
                    MLcount = 0;
                    MLtime = 0;
                    mremain = 0;
                    JLSv.Text = "Most Played tracks - 0";

                    foreach (object o in this.mostPlayedJL.ItemsSource)
                    {
                        ResetContainer(this.mostPlayedJL.GetContainerForItem(o) as RadDataBoundListBoxItem);
                    }
                    break;
                case 3:
                    selectedSongsP.Clear();
                    plist.Clear();
                    PLcount = 0;
                    PLtime = 0;
                    premain = 0;
                    JLSv.Text = "Podcasts - 0";

                    foreach (object o in this.podcastsJL.ItemsSource)
                    {
                        ResetContainer(this.podcastsJL.GetContainerForItem(o) as RadDataBoundListBoxItem);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Tracks the visible pivot and, when nothing is playing, shows that list's count, total
        /// and remaining time. While playing, the status line stays on the playing list, which
        /// OnTimerTick refreshes.
        /// </summary>
        private void pivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var pivot = (Pivot)sender;
            pivotSelected = pivot.SelectedIndex;
            if (playing == "N")
            {
                switch (pivotSelected)
                {
                    case 0:
                        if (qlist.Count() > 0)
                        {
                            int q1 = Convert.ToInt32(QLtime);
                            int q2 = Convert.ToInt32(qremain);
                            // The format turns seconds into h:mm:ss, so 4000 s becomes 1:06:40;
                            // Convert.ToInt32 first rounds the stored doubles to whole seconds.
                            JLSv.Text = "Quick List tracks - " + QLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", q1 / 3600, (q1 / 60) % 60, q1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", q2 / 3600, (q2 / 60) % 60, q2 % 60);
                        }
                        else
                        {
                            JLSv.Text = "Quick List tracks - 0";
                        }
                        break;
                    case 1:
                        if (flist.Count() > 0)
                        {
                            int f1 = Convert.ToInt32(FLtime);
                            int f2 = Convert.ToInt32(fremain);
                            JLSv.Text = "Favourite tracks - " + FLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", f1 / 3600, (f1 / 60) % 60, f1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", f2 / 3600, (f2 / 60) % 60, f2 % 60);
                        }
                        else
                        {
                            JLSv.Text = "Favourite tracks - 0";
                        }
                        break;
                    case 2:
                        if (mlist.Count() > 0)
                        {
                            int m1 = Convert.ToInt32(MLtime);
                            int m2 = Convert.ToInt32(mremain);
                            JLSv.Text = "Most Played tracks - " + MLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", m1 / 3600, (m1 / 60) % 60, m1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", m2 / 3600, (m2 / 60) % 60, m2 % 60);
                        }
                        else
                        {
                            JLSv.Text = "Most Played tracks - 0";
                        }
                        break;
                    case 3:
                        if (plist.Count() > 0)
                        {
                            int p1 = Convert.ToInt32(PLtime);
                            int p2 = Convert.ToInt32(premain);
                            JLSv.Text = "Podcasts - " + PLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", p1 / 3600, (p1 / 60) % 60, p1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", p2 / 3600, (p2 / 60) % 60, p2 % 60);
                        }
                        else
                        {
                            JLSv.Text = "Podcasts - 0";
                        }
                        break;
                    case 4:
                        JLSv.Text = "Settings";
                        break;
                    default:
                        break;
                }
                
            }
        }

        /// <summary>
        /// Containers are reused as the list scrolls, so a recycled container may still show
        /// another item's highlight. This handler repaints it from selectedSongsQ. Resets wait for
        /// RJLloaded, but marks do not.
        /// </summary>
        private void quickPlayJL_ItemStateChanged(object sender, ItemStateChangedEventArgs e)
        {
            if (e.State == ItemState.Recycled)
            {
                RadJumpList JL = sender as RadJumpList;
                if (selectedSongsQ.Contains(e.DataItem as SingleSong))
                {
                    MarkContainer(JL.GetContainerForItem(e.DataItem) as RadDataBoundListBoxItem);
                }
                else
                {
                    if (RJLloaded == 1)
                    {
                        ResetContainer(JL.GetContainerForItem(e.DataItem) as RadDataBoundListBoxItem);
                    }
                }
            }
        }

        /// <summary>
        /// Same repaint for the favourites view, checked against selectedSongsF. MainPage_Loaded
        /// filled that list with songList objects, so restored favourites are matched here.
        /// </summary>
        private void favouritesJL_ItemStateChanged(object sender, ItemStateChangedEventArgs e)
        {
            if (e.State == ItemState.Recycled)
            {
                RadJumpList JL = sender as RadJumpList;
                if (selectedSongsF.Contains(e.DataItem as SingleSong))
                {
                    MarkContainer(JL.GetContainerForItem(e.DataItem) as RadDataBoundListBoxItem);
                }
                else
                {
                    if (RJLloaded == 1)
                    {
                        ResetContainer(JL.GetContainerForItem(e.DataItem) as RadDataBoundListBoxItem);
                    }
                }
            }
        }

        /// <summary>
        /// Same repaint for the most-played view, checked against selectedSongsM.
        /// </summary>
        private void mostPlayedJL_ItemStateChanged(object sender, ItemStateChangedEventArgs e)
        {
            if (e.State == ItemState.Recycled)
            {
                RadJumpList JL = sender as RadJumpList;
                if (selectedSongsM.Contains(e.DataItem as SingleMP))
                {
                    MarkContainer(JL.GetContainerForItem(e.DataItem) as RadDataBoundListBoxItem);
                }
                else
                {
                    if (RJLloaded == 1)
                    {
                        ResetContainer(JL.GetContainerForItem(e.DataItem) as RadDataBoundListBoxItem);
                    }
                }
            }
        }

        /// <summary>
        /// Same repaint for the podcast view, checked against selectedSongsP.
        /// </summary>
        private void podcastsJL_ItemStateChanged(object sender, ItemStateChangedEventArgs e)
        {
            if (e.State == ItemState.Recycled)
            {
                RadJumpList JL = sender as RadJumpList;
                if (selectedSongsP.Contains(e.DataItem as SinglePod))
                {
                    MarkContainer(JL.GetContainerForItem(e.DataItem) as RadDataBoundListBoxItem);
                }
                else
                {
                    if (RJLloaded == 1)
                    {
                        ResetContainer(JL.GetContainerForItem(e.DataItem) as RadDataBoundListBoxItem);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the tapped song in the quick list. Removing it takes its seconds off qremain
        /// only if it is unplayed, because played entries were already taken off when they started,
        /// and takes its length off QLtime. Adding puts a new unplayed entry at the end of qlist.
        /// The status line is rewritten only when the player is not playing, as OnTimerTick writes
        /// it otherwise.
        /// </summary>
        private void quickPlayJLtap(object sender, ListBoxItemTapEventArgs e)
        {
            var selsong = (SingleSong)this.quickPlayJL.SelectedItem;
            string testSong = (this.quickPlayJL.SelectedItem as SingleSong).Name;

            if (selectedSongsQ.Contains(selsong))
            {
                selectedSongsQ.Remove(selsong);
                ResetContainer(e.Item);

                // Walking backwards lets RemoveAt run without skipping the entry that follows a
                // removed one.
                for (int i = qlist.Count - 1; i >= 0; i--)
                {
                    if (qlist[i].id == selsong.id)
                    {
                        if (qlist[i].played == "N")
                        {
                            qremain -= selsong.Secs;
                        }
                        qlist.RemoveAt(i);
                    }
                }
                QLcount -= 1;

                // When the last entry goes, total and remaining are set to zero outright rather
                // than reached by subtraction.
                if (QLcount > 0)
                {
                    QLtime -= selsong.Secs;
                    if (MediaPlayer.State != MediaState.Playing)
                    {
                        int q1 = Convert.ToInt32(qremain);
                        int q2 = Convert.ToInt32(QLtime);
                        JLSv.Text = "Quick List tracks - " + QLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", q2 / 3600, (q2 / 60) % 60, q2 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", q1 / 3600, (q1 / 60) % 60, q1 % 60);
                    }
                }
                else
                {
                    JLSv.Text = "Quick List tracks - 0";
                    qremain = 0;
                    QLtime = 0;
                }
            }
            else
            {
                // When App.IsTrial is true, adding stops at 8 entries and a message is shown
                // instead.
                if (((App)Application.Current).IsTrial)
                {
                    if (qlist.Count >= 8)
                    {
                        MessageBox.Show("Hi, the trial version of this app is limited to 8 songs in the Quick List. I hope you like the app and purchase the full version to unlock.", "Attention", MessageBoxButton.OK);
                        return;
                    }
                }

                // Two songs of 200 s and 240 s give QLcount 2 and QLtime 440, shown as (0:07:20)
                // followed by the remaining time.
                QLcount += 1;
                QLtime += selsong.Secs;
                qremain += selsong.Secs;
                if (MediaPlayer.State != MediaState.Playing)
                {
                    int q1 = Convert.ToInt32(qremain);
                    int q2 = Convert.ToInt32(QLtime);
                    JLSv.Text = "Quick List tracks - " + QLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", q2 / 3600, (q2 / 60) % 60, q2 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", q1 / 3600, (q1 / 60) % 60, q1 % 60);
                }
                selectedSongsQ.Add(selsong);
                MarkContainer(e.Item);
                qlist.Add(new songQuickList { id = selsong.id, played = "N", artist = selsong.Artist, song = selsong.Name, duration = selsong.Secs });
            }
        }

        /// <summary>
        /// Same toggle as the quick list, applied to favourites, with the same 8-entry limit in
        /// trial mode. Each add re-sorts flist by sorts, so sequential favourites play in artist,
        /// album and track order whatever the tap order.
        /// </summary>
        private void favouritesJLtap(object sender, ListBoxItemTapEventArgs e)
        {
            var selsong = (SingleSong)this.favouritesJL.SelectedItem;
            string testSong = (this.favouritesJL.SelectedItem as SingleSong).Name;

            if (selectedSongsF.Contains(selsong))
            {
                selectedSongsF.Remove(selsong);
                ResetContainer(e.Item);

                for (int i = flist.Count - 1; i >= 0; i--)
                {
                    if (flist[i].id == selsong.id)
                    {
                        if (flist[i].played == "N")
                        {
                            fremain -= selsong.Secs;
                        }
                        flist.RemoveAt(i);
                    }
                }
                FLcount -= 1;

                if (FLcount > 0)
                {
                    FLtime -= selsong.Secs;
                    if (MediaPlayer.State != MediaState.Playing)
                    {
                        int f1 = Convert.ToInt32(fremain);
                        int f2 = Convert.ToInt32(FLtime);
                        JLSv.Text = "Favourite tracks - " + FLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", f2 / 3600, (f2 / 60) % 60, f2 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", f1 / 3600, (f1 / 60) % 60, f1 % 60);
                    }
                }
                else
                {
                    JLSv.Text = "Favourite tracks - 0";
                    fremain = 0;
                    FLtime = 0;
                }
            }
            else
            {
                if (((App)Application.Current).IsTrial)
                {
                    if (flist.Count >= 8)
                    {
                        MessageBox.Show("Hi, the trial version of this app is limited to 8 songs in the Favourites List. I hope you like the app and purchase the full version to unlock.", "Attention", MessageBoxButton.OK);
                        return;
                    }
                }

                FLcount += 1;
                FLtime += selsong.Secs;
                fremain += selsong.Secs;
                if (MediaPlayer.State != MediaState.Playing)
                {
                    int f1 = Convert.ToInt32(fremain);
                    int f2 = Convert.ToInt32(FLtime);
                    JLSv.Text = "Favourite tracks - " + FLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", f2 / 3600, (f2 / 60) % 60, f2 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", f1 / 3600, (f1 / 60) % 60, f1 % 60);
                }
                selectedSongsF.Add(selsong);
                MarkContainer(e.Item);
                flist.Add(new favList { sorts = selsong.sorts, id = selsong.id, played = "N", artist = selsong.Artist, song = selsong.Name, duration = selsong.Secs });

                // ToList builds a new list and flist is reassigned, so positions held in nextSong
                // now refer to the sorted order.
                var orderF = flist.OrderBy(o => o.sorts).ToList();
                flist = orderF;
            }
        }

        /// <summary>
        /// Same toggle for the most-played pivot. mlist keeps tap order, so sequential play follows
        /// the order of taps.
        /// </summary>
        private void mostPlayedJLtap(object sender, ListBoxItemTapEventArgs e)
        {
            var selsong = (SingleMP)this.mostPlayedJL.SelectedItem;
            string testSong = (this.mostPlayedJL.SelectedItem as SingleMP).Name;

            if (selectedSongsM.Contains(selsong))
            {
                selectedSongsM.Remove(selsong);
                ResetContainer(e.Item);

                for (int i = mlist.Count - 1; i >= 0; i--)
                {
                    if (mlist[i].id == selsong.id)
                    {
                        if (mlist[i].played == "N")
                        {
                            mremain -= selsong.Secs;
                        }
                        mlist.RemoveAt(i);
                    }
                }
                MLcount -= 1;

                if (MLcount > 0)
                {
                    MLtime -= selsong.Secs;
                    if (MediaPlayer.State != MediaState.Playing)
                    {
                        int m1 = Convert.ToInt32(mremain);
                        int m2 = Convert.ToInt32(MLtime);
                        JLSv.Text = "Most Played tracks - " + MLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", m2 / 3600, (m2 / 60) % 60, m2 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", m1 / 3600, (m1 / 60) % 60, m1 % 60);
                    }
                }
                else
                {
                    JLSv.Text = "Most Played tracks - 0";
                    mremain = 0;
                    MLtime = 0;
                }
            }
            else
            {
                if (((App)Application.Current).IsTrial)
                {
                    if (mlist.Count >= 8)
                    {
                        MessageBox.Show("Hi, the trial version of this app is limited to 8 songs in the Most Played List. I hope you like the app and purchase the full version to unlock.", "Attention", MessageBoxButton.OK);
                        return;
                    }
                }

                MLcount += 1;
                MLtime += selsong.Secs;
                mremain += selsong.Secs;
                if (MediaPlayer.State != MediaState.Playing)
                {
                    int m1 = Convert.ToInt32(mremain);
                    int m2 = Convert.ToInt32(MLtime);
                    JLSv.Text = "Most Played tracks - " + MLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", m2 / 3600, (m2 / 60) % 60, m2 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", m1 / 3600, (m1 / 60) % 60, m1 % 60);
                }
                selectedSongsM.Add(selsong);
                MarkContainer(e.Item);
                mlist.Add(new mpList { id = selsong.id, played = "N", artist = selsong.Artist, song = selsong.Name, duration = selsong.Secs });
            }
        }

        /// <summary>
        /// Same toggle for podcasts and audiobooks. Like favourites, plist is re-sorted by sorts
        /// after each add.
        /// </summary>
        private void podcastsJLtap(object sender, ListBoxItemTapEventArgs e)
        {
            var selsong = (SinglePod)this.podcastsJL.SelectedItem;
            string testSong = (this.podcastsJL.SelectedItem as SinglePod).Name;

            if (selectedSongsP.Contains(selsong))
            {
                selectedSongsP.Remove(selsong);
                ResetContainer(e.Item);

                for (int i = plist.Count - 1; i >= 0; i--)
                {
                    if (plist[i].id == selsong.id)
                    {
                        if (plist[i].played == "N")
                        {
                            premain -= selsong.Secs;
                        }
                        plist.RemoveAt(i);
                    }
                }
                PLcount -= 1;

                if (PLcount > 0)
                {
                    PLtime -= selsong.Secs;
                    if (MediaPlayer.State != MediaState.Playing)
                    {
                        int p1 = Convert.ToInt32(premain);
                        int p2 = Convert.ToInt32(PLtime);
                        JLSv.Text = "Podcasts - " + PLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", p2 / 3600, (p2 / 60) % 60, p2 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", p1 / 3600, (p1 / 60) % 60, p1 % 60);
                    }
                }
                else
                {
                    JLSv.Text = "Podcasts - 0";
                    PLtime = 0;
                    premain = 0;
                }
            }
            else
            {
                if (((App)Application.Current).IsTrial)
                {
                    if (plist.Count >= 8)
                    {
                        MessageBox.Show("Hi, the trial version of this app is limited to 8 songs in the Podcasts and Audiobooks List. I hope you like the app and purchase the full version to unlock.", "Attention", MessageBoxButton.OK);
                        return;
                    }
                }

                PLcount += 1;
                PLtime += selsong.Secs;
                premain += selsong.Secs;
                if (MediaPlayer.State != MediaState.Playing)
                {
                    int p1 = Convert.ToInt32(premain);
                    int p2 = Convert.ToInt32(PLtime);
                    JLSv.Text = "Podcasts - " + PLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", p2 / 3600, (p2 / 60) % 60, p2 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", p1 / 3600, (p1 / 60) % 60, p1 % 60);
                }
                
                selectedSongsP.Add(selsong);
                MarkContainer(e.Item);
                plist.Add(new pList { sorts = selsong.sorts, id = selsong.id, played = "N", artist = selsong.Artist, song = selsong.Name, duration = selsong.Secs });

                var orderP = plist.OrderBy(o => o.sorts).ToList();
                plist = orderP;
            }
        }
        

        /// <summary>
        /// Highlights a selected item by recolouring its Artist, Album and Name text blocks, and
        /// also MPv on the most-played pivot. The colour is bright green on the dark theme and red
        /// on the light theme. It expects a realised container whose template has these named text
        /// blocks.
        /// </summary>
        private void MarkContainer(RadDataBoundListBoxItem item)
        {
            TextBlock JLa = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "Artist")) as TextBlock;
            // The PhoneDarkThemeVisibility resource is Visible when the phone uses the dark theme.
            bool dark = (Visibility)Application.Current.Resources["PhoneDarkThemeVisibility"] == Visibility.Visible;

            if (dark)
            {
                JLa.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
            }
            else
            {
                JLa.Foreground = new SolidColorBrush(Colors.Red);
            }

            if (dark)
            {
                TextBlock JLb = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "Album")) as TextBlock;
                
                    JLb.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
                
            }
            else
            {
                TextBlock JLb = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "Album")) as TextBlock;
                
                    JLb.Foreground = new SolidColorBrush(Colors.Red);
                
            }

            if (dark)
            {
                TextBlock JLc = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "Name")) as TextBlock;
                
                    JLc.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
                
            }
            else
            {
                TextBlock JLc = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "Name")) as TextBlock;
                
                    JLc.Foreground = new SolidColorBrush(Colors.Red);
                
            }
            // MPv is recoloured only while the most-played pivot is selected; items of the other
            // lists are recoloured without it.
            if (pivotSelected == 2)
            {
                if (dark)
                {
                    TextBlock JLc = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "MPv")) as TextBlock;

                    JLc.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));

                }
                else
                {
                    TextBlock JLc = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "MPv")) as TextBlock;

                    JLc.Foreground = new SolidColorBrush(Colors.Red);

                }
            }
        }

        /// <summary>
        /// Restores the theme foreground. Unlike MarkContainer, it skips any TextBlock it cannot
        /// find, and a container that is not realised (null).
        /// </summary>
        private void ResetContainer(RadDataBoundListBoxItem item)
        {
            if (item == null)
            {
                return;
            }

            TextBlock JLa = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "Artist")) as TextBlock;

            if (JLa != null)
            {
                // A new brush is built from the theme brush's colour, so the TextBlock does not
                // share the theme resource object itself.
                JLa.Foreground = new SolidColorBrush((Application.Current.Resources["PhoneForegroundBrush"] as SolidColorBrush).Color);
            }

            TextBlock JLb = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "Album")) as TextBlock;

            if (JLb != null)
            {
                JLb.Foreground = new SolidColorBrush((Application.Current.Resources["PhoneForegroundBrush"] as SolidColorBrush).Color);
            }

            TextBlock JLc = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "Name")) as TextBlock;

            if (JLc != null)
            {
                JLc.Foreground = new SolidColorBrush((Application.Current.Resources["PhoneForegroundBrush"] as SolidColorBrush).Color);
            }

            // MPv follows the same pivot rule as in MarkContainer.
            if (pivotSelected == 2)
            {
                TextBlock JLd = item.FindVisualDescendant<TextBlock>(t => t is TextBlock && ((t as TextBlock).Name == "MPv")) as TextBlock;

                if (JLd != null)
                {
                    JLd.Foreground = new SolidColorBrush((Application.Current.Resources["PhoneForegroundBrush"] as SolidColorBrush).Color);
                }
            }
        }

        /// <summary>
        /// Leaving the page while music plays asks for confirmation, and cancelling keeps the app
        /// open. If the exit goes ahead and the stop-music option is checked, playback stops;
        /// otherwise the player is left playing. Favourites and the four settings are then saved.
        /// The quick, most-played and podcast selections are not saved, so they start empty on the
        /// next run.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            if (MediaPlayer.State == MediaState.Playing)
            {
                if (MessageBox.Show("You have music playing, are you sure you want to exit?", "Exit?", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    if ((bool)stopMusic.IsChecked)
                    {
                        timer.Stop();
                        MediaPlayer.IsRepeating = false;
                        MediaPlayer.Stop();
                    }
                }
            }

            IsoStoreHelper.SaveList<favList>("Data", "flistvalues", flist);
            IsoStoreHelper.SaveList<SingleSong>("Data", "selectedvaluesF", selectedSongsF);

            // A set nullable bool gives "True" or "False" from ToString, which is what
            // loadSettings compares against.
            appSettings["stopMusic"] = stopMusic.IsChecked.ToString();
            appSettings["battery20"] = battery20.IsChecked.ToString();
            appSettings["keepAwake"] = keepAwake.IsChecked.ToString();
            // The slider is saved as whole seconds, so 1799.6 is stored as "1799".
            appSettings["sleepSliderValue"] = Convert.ToInt32(Math.Floor(sleepSlider.Value)).ToString();
        }

        /// <summary>
        /// Turning off user idle detection keeps the screen from locking while keep-awake is
        /// checked. Unchecking gives screen lock back to the system.
        /// </summary>
        private void keepAwakeChanged(object sender, CheckedChangedEventArgs e)
        {
            var Current = PhoneApplicationService.Current;
            if (keepAwake.IsChecked == true)
            {
                Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
            else
            {
                Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
            }
        }

        /// <summary>
        /// Turning the sleep timer on saves the slider value to restore later and starts the
        /// one-second countdown. Turning it off stops the countdown and leaves the slider at its
        /// counted-down value.
        /// </summary>
        private void sleepToggleChanged(object sender, CheckedChangedEventArgs e)
        {
            if (sleepToggle.IsChecked == true)
            {
                sleepSliderVal = sleepSlider.Value;
                sleepTimer.Start();
            }
            else
            {
                sleepTimer.Stop();
            }
        }

        /// <summary>
        /// After load, moving the slider above the saved value raises the saved value, so the value
        /// restored when the countdown ends is the highest one set since the toggle went on; lower
        /// values leave it unchanged. The header is rewritten in the same h:mm:ss form used by
        /// loadSettings.
        /// </summary>
        private void sleepSliderChanged(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
            if (RJLloaded == 1)
            {
                if (sleepSlider.Value > sleepSliderVal)
                {
                    sleepSliderVal = sleepSlider.Value;
                }
                int secs = Convert.ToInt32(Math.Floor(sleepSlider.Value));
                this.sleepToggle.Header = "Sleep Timer - " + "0" + string.Format("{0}:{1:00}:{2:00}", secs / 3600, (secs / 60) % 60, secs % 60);
            }
        }

        /// <summary>
        /// Counts the slider down by one second per tick and shows the value in the toggle header.
        /// Once the value is below 1, the countdown stops, the toggle is unchecked and the slider
        /// is restored. If music is playing or paused, playback also stops and the page resets as
        /// after the stop button. A slider at 1800 reaches 0 after 1800 ticks and stops on the next
        /// one, about 30 minutes after the start.
        /// </summary>
        void sleepTimerTick(object sender, EventArgs args)
        {
            if (sleepSlider.Value >= 1)
            {
                sleepSlider.Value = sleepSlider.Value - 1;
                int secs = Convert.ToInt32(Math.Floor(sleepSlider.Value));
                this.sleepToggle.Header = "Sleep Timer - " + "0" + string.Format("{0}:{1:00}:{2:00}", secs / 3600, (secs / 60) % 60, secs % 60);
            }
            else
            {
                // The playing list's flags and remaining time go back to a full pass, and
                // playingSong returns to "X" so the next start is handled as a first start.
                if (MediaPlayer.State == MediaState.Playing || MediaPlayer.State == MediaState.Paused)
                {
                    MediaPlayer.IsRepeating = false;
                    MediaPlayer.Stop();
                    timer.Stop();
                    sleepTimer.Stop();
                    sleepToggle.IsChecked = false;
                    sleepSlider.Value = sleepSliderVal;
                    playing = "N";
                    paused = "N";
                    playingSong = "X";
                    backList.Clear();
                    JLSv2.Text = "";
                    positionv.Text = "";
                    progBar.Value = 0;
                    var image = new BitmapImage(new Uri("/Assets/Icons/Play64.png", UriKind.Relative));
                    PlayButtonImage.Source = image;
                    switch (playingPivot)
                    {
                        case 0:
                            if (qlist.Count() > 0)
                            {
                                qremain = QLtime;
                                for (int i = 0; i < qlist.Count; i++)
                                {
                                    qlist[i].played = "N";
                                }
                                int q1 = Convert.ToInt32(QLtime);
                                JLSv.Text = "Quick List tracks - " + QLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", q1 / 3600, (q1 / 60) % 60, q1 % 60) + ")";
                            }
                            else
                            {
                                JLSv.Text = "Quick List tracks - 0";
                            }
                            break;
                        case 1:
                            if (flist.Count() > 0)
                            {
                                fremain = FLtime;
                                for (int i = 0; i < flist.Count; i++)
                                {
                                    flist[i].played = "N";
                                }
                                int f1 = Convert.ToInt32(FLtime);
                                int f2 = Convert.ToInt32(fremain);
                                JLSv.Text = "Favourite tracks - " + FLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", f1 / 3600, (f1 / 60) % 60, f1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", f2 / 3600, (f2 / 60) % 60, f2 % 60);
                            }
                            else
                            {
                                JLSv.Text = "Favourite tracks - 0";
                            }
                            break;
                        case 2:
                            if (mlist.Count() > 0)
                            {
                                mremain = MLtime;
                                for (int i = 0; i < mlist.Count; i++)
                                {
                                    mlist[i].played = "N";
                                }
                                int m1 = Convert.ToInt32(MLtime);
                                int m2 = Convert.ToInt32(mremain);
                                JLSv.Text = "Most Played tracks - " + MLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", m1 / 3600, (m1 / 60) % 60, m1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", m2 / 3600, (m2 / 60) % 60, m2 % 60);
                            }
                            else
                            {
                                JLSv.Text = "Most Played tracks - 0";
                            }
                            break;
                        case 3:
                            if (plist.Count() > 0)
                            {
                                premain = PLtime;
                                for (int i = 0; i < plist.Count; i++)
                                {
                                    plist[i].played = "N";
                                }
                                int p1 = Convert.ToInt32(PLtime);
                                int p2 = Convert.ToInt32(premain);
                                JLSv.Text = "Podcasts - " + PLcount.ToString() + "  (" + string.Format("{0}:{1:00}:{2:00}", p1 / 3600, (p1 / 60) % 60, p1 % 60) + ") " + string.Format("{0}:{1:00}:{2:00}", p2 / 3600, (p2 / 60) % 60, p2 % 60);
                            }
                            else
                            {
                                JLSv.Text = "Podcasts - 0";
                            }
                            break;
                        case 4:
                            JLSv.Text = "Settings";
                            break;
                        default: break;
                    }

                }
                else
                {
                    // With nothing playing or paused, the countdown only ends, the slider is
                    // restored and the player is told to stop.
                    sleepTimer.Stop();
                    sleepToggle.IsChecked = false;
                    sleepSlider.Value = sleepSliderVal;
                    MediaPlayer.Stop();
                }
            }
        }
    }
        
}
