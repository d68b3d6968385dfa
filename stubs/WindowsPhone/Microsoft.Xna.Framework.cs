// Stand-in for XNA's Microsoft.Xna.Framework and Microsoft.Xna.Framework.Media on Windows Phone 8: the
// phone's music library, read from the host's library file, and the phone's one media player, which
// outlives the app and runs on the host's virtual clock. No sound is made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Microsoft.Xna.Framework
{
    /// <summary>Nothing to pump: the stand-in player reads the clock.</summary>
    public static class FrameworkDispatcher
    {
        public static void Update()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState
    {
        Stopped,
        Playing,
        Paused
    }

    public sealed class Artist
    {
        public string Name { get; internal set; }
    }

    public sealed class Album
    {
        public string Name { get; internal set; }
    }

    public sealed class Genre
    {
        public string Name { get; internal set; }
    }

    public sealed class Song
    {
        public string Name { get; internal set; }
        public Artist Artist { get; internal set; }
        public Album Album { get; internal set; }
        public Genre Genre { get; internal set; }
        public int TrackNumber { get; internal set; }
        public TimeSpan Duration { get; internal set; }
        public int PlayCount { get; internal set; }
    }

    public sealed class SongCollection : IEnumerable<Song>
    {
        private readonly List<Song> songs;

        internal SongCollection(List<Song> songs)
        {
            this.songs = songs;
        }

        public Song this[int index]
        {
            get { return songs[index]; }
        }

        public IEnumerator<Song> GetEnumerator()
        {
            return songs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The library file: UTF-8, one song a line, tab-separated Artist, Album, Genre, TrackNumber, Name,
    /// Seconds, PlayCount; blank lines and lines starting with # are skipped.
    /// </summary>
    public sealed class MediaLibrary : IDisposable
    {
        internal static string File;

        public SongCollection Songs
        {
            get
            {
                List<Song> songs = new List<Song>();
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    string[] f = line.Split('\t');
                    songs.Add(new Song
                    {
                        Artist = new Artist { Name = f[0] },
                        Album = new Album { Name = f[1] },
                        Genre = new Genre { Name = f[2] },
                        TrackNumber = int.Parse(f[3], CultureInfo.InvariantCulture),
                        Name = f[4],
                        Duration = TimeSpan.FromSeconds(double.Parse(f[5], CultureInfo.InvariantCulture)),
                        PlayCount = int.Parse(f[6], CultureInfo.InvariantCulture)
                    });
                }
                return new SongCollection(songs);
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed class MediaQueue
    {
        public Song ActiveSong { get; internal set; }
    }

    /// <summary>
    /// Play makes the song active at 0 and Playing; while Playing the position moves with the clock; at
    /// the song's end it starts again from 0 if IsRepeating, else it is Stopped. Stop keeps ActiveSong.
    /// </summary>
    public static class MediaPlayer
    {
        public static MediaState State { get; private set; }
        public static bool IsRepeating { get; set; }
        public static TimeSpan PlayPosition { get; private set; }
        public static MediaQueue Queue { get; private set; } = new MediaQueue();
        public static bool GameHasControl { get; internal set; }

        public static void Play(Song song)
        {
            Queue.ActiveSong = song;
            PlayPosition = TimeSpan.Zero;
            State = MediaState.Playing;
        }

        public static void Pause()
        {
            if (State == MediaState.Playing)
            {
                State = MediaState.Paused;
            }
        }

        public static void Resume()
        {
            if (State == MediaState.Paused)
            {
                State = MediaState.Playing;
            }
        }

        public static void Stop()
        {
            State = MediaState.Stopped;
            PlayPosition = TimeSpan.Zero;
        }

        /// <summary>The host's clock moved on by span.</summary>
        internal static void Advance(TimeSpan span)
        {
            if (State != MediaState.Playing)
            {
                return;
            }
            PlayPosition += span;
            TimeSpan duration = Queue.ActiveSong.Duration;
            if (PlayPosition >= duration)
            {
                if (IsRepeating)
                {
                    PlayPosition = TimeSpan.FromTicks((PlayPosition - duration).Ticks % duration.Ticks);
                }
                else
                {
                    Stop();
                }
            }
        }

        /// <summary>A new phone: nothing active, stopped, no game.</summary>
        internal static void Reset()
        {
            Stop();
            Queue = new MediaQueue();
            IsRepeating = false;
            GameHasControl = false;
        }
    }
}
