// Stand-in for the parts of XNA's Microsoft.Xna.Framework.Media that MonoGame's DesktopGL build
// lacks. Playback is handed to MonoGame's MediaPlayer. Visualization data are computed from the
// playing song's own samples at its play position (decoded with NVorbis, spectrum with
// FftSharp). The media library lists the user's music folder: its *.ogg files are the songs and
// each subfolder is a playlist.
extern alias MonoGame;
extern alias NVorbisPackage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NVorbisPackage::NVorbis;
using Player = MonoGame::Microsoft.Xna.Framework.Media.MediaPlayer;

namespace Microsoft.Xna.Framework.Media
{
    public static class MediaPlayer
    {
        const int WindowSize = 512;
        static float[] samples = new float[0];
        static int sampleRate = 44100;
        /// <summary>The file whose samples are decoded, or being decoded.</summary>
        static string decodedPath;
        /// <summary>MonoGame reports the play position in whole seconds, so it is timed here.</summary>
        static readonly Stopwatch clock = new Stopwatch();
        /// <summary>The files of the songs that the media library made.</summary>
        internal static readonly ConditionalWeakTable<Song, string> Files = new ConditionalWeakTable<Song, string>();

        public static event EventHandler ActiveSongChanged;
        public static event EventHandler MediaStateChanged;

        /// <summary>Set while Play hands a song to MonoGame, which raises ActiveSongChanged there
        /// only for a song whose name differs from the last one; Play raises it itself.</summary>
        static bool starting;

        static MediaPlayer()
        {
            Player.ActiveSongChanged += (sender, e) => { if (!starting && ActiveSongChanged != null) ActiveSongChanged(sender, e); };
            Player.MediaStateChanged += (sender, e) => { if (MediaStateChanged != null) MediaStateChanged(sender, e); };
        }

        public static bool IsVisualizationEnabled { get; set; }
        public static bool IsRepeating { get { return Player.IsRepeating; } set { Player.IsRepeating = value; } }
        public static bool IsShuffled { get { return Player.IsShuffled; } set { Player.IsShuffled = value; } }
        public static bool GameHasControl { get { return Player.GameHasControl; } }
        public static MediaState State { get { return Player.State; } }

        /// <summary>
        /// Plays the song and raises ActiveSongChanged once, also when the same song is played
        /// again. Its samples are decoded in the background for visualization, once: replaying
        /// the same file keeps them.
        /// </summary>
        public static void Play(Song song)
        {
            string path;
            if (!Files.TryGetValue(song, out path))
                path = (string)typeof(Song).GetProperty("FilePath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(song);
            if (path != decodedPath)
            {
                decodedPath = path;
                samples = new float[0];
                Task.Run(() => Decode(path));
            }
            starting = true;
            try
            {
                Player.Play(song);
            }
            finally
            {
                starting = false;
            }
            clock.Restart();
            if (ActiveSongChanged != null)
                ActiveSongChanged(null, EventArgs.Empty);
        }

        public static void Pause() { Player.Pause(); clock.Stop(); }
        public static void Resume() { Player.Resume(); clock.Start(); }
        public static void Stop() { Player.Stop(); clock.Reset(); }

        /// <summary>
        /// Mono samples of the whole file; a file that cannot be decoded gives none. A decode
        /// that ends after another song has started is dropped.
        /// </summary>
        static void Decode(string path)
        {
            try
            {
                using (VorbisReader reader = new VorbisReader(File.Exists(path) ? path : Path.Combine(AppContext.BaseDirectory, path)))
                {
                    int channels = reader.Channels;
                    float[] buffer = new float[channels * 4096];
                    List<float> mono = new List<float>();
                    int read;
                    while ((read = reader.ReadSamples(buffer, 0, buffer.Length)) > 0)
                    {
                        for (int i = 0; i + channels <= read; i += channels)
                        {
                            float sum = 0;
                            for (int c = 0; c < channels; c++)
                                sum += buffer[i + c];
                            mono.Add(sum / channels);
                        }
                    }
                    if (path == decodedPath)
                    {
                        sampleRate = reader.SampleRate;
                        samples = mono.ToArray();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills 256 samples (-1..1) and 256 frequencies (0..1, log-spaced from 20 Hz, level
        /// from -60 dB to 0 dB) at the play position. Zero while disabled, stopped or undecoded.
        /// </summary>
        public static void GetVisualizationData(VisualizationData data)
        {
            Array.Clear(data.frequencies, 0, 256);
            Array.Clear(data.samples, 0, 256);
            float[] source = samples;
            int start = (int)(clock.Elapsed.TotalSeconds * sampleRate);
            if (!IsVisualizationEnabled || State != MediaState.Playing || start + WindowSize > source.Length)
                return;
            double[] window = new double[WindowSize];
            for (int i = 0; i < WindowSize; i++)
                window[i] = source[start + i] * (0.5 - 0.5 * Math.Cos(2 * Math.PI * i / (WindowSize - 1)));
            double[] magnitude = FftSharp.FFT.Magnitude(FftSharp.FFT.Forward(window), true);
            for (int i = 0; i < 256; i++)
            {
                data.samples[i] = source[start + i * 2];
                double frequency = 20 * Math.Pow(1000, i / 255.0);
                int bin = Math.Min(magnitude.Length - 1, (int)Math.Round(frequency * WindowSize / sampleRate));
                double level = 1 + 20 * Math.Log10(magnitude[bin] + 1e-9) / 60;
                data.frequencies[i] = (float)Math.Max(0, Math.Min(1, level));
            }
        }
    }

    public sealed class VisualizationData
    {
        internal readonly float[] frequencies = new float[256];
        internal readonly float[] samples = new float[256];

        public ReadOnlyCollection<float> Frequencies { get; private set; }
        public ReadOnlyCollection<float> Samples { get; private set; }

        public VisualizationData()
        {
            Frequencies = Array.AsReadOnly(frequencies);
            Samples = Array.AsReadOnly(samples);
        }
    }

    /// <summary>The user's music folder is the one source.</summary>
    public sealed class MediaSource
    {
        public string Name { get; private set; }
        internal string Folder { get; private set; }

        MediaSource(string name, string folder)
        {
            Name = name;
            Folder = folder;
        }

        public static IList<MediaSource> GetAvailableMediaSources()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            if (folder.Length == 0)
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Music");
            return new List<MediaSource> { new MediaSource("Music", folder) };
        }
    }

    public sealed class MediaLibrary
    {
        readonly string folder;

        public MediaLibrary()
            : this(MediaSource.GetAvailableMediaSources()[0])
        {
        }

        public MediaLibrary(MediaSource source)
        {
            folder = source.Folder;
        }

        /// <summary>Every *.ogg file in the folder and its subfolders.</summary>
        public SongCollection Songs
        {
            get { return new SongCollection(Files(folder, SearchOption.AllDirectories)); }
        }

        /// <summary>One playlist per subfolder, with the *.ogg files under it.</summary>
        public PlaylistCollection Playlists
        {
            get
            {
                List<Playlist> lists = new List<Playlist>();
                if (Directory.Exists(folder))
                    foreach (string dir in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal))
                        lists.Add(new Playlist(Path.GetFileName(dir), new SongCollection(Files(dir, SearchOption.AllDirectories))));
                return new PlaylistCollection(lists);
            }
        }

        static List<string> Files(string dir, SearchOption option)
        {
            if (!Directory.Exists(dir))
                return new List<string>();
            return Directory.GetFiles(dir, "*.ogg", option).OrderBy(f => f, StringComparer.Ordinal).ToList();
        }
    }

    /// <summary>Songs are made from their files when first asked for.</summary>
    public sealed class SongCollection : IEnumerable<Song>
    {
        readonly List<string> files;
        readonly Song[] songs;

        internal SongCollection(List<string> files)
        {
            this.files = files;
            songs = new Song[files.Count];
        }

        public int Count
        {
            get { return files.Count; }
        }

        public Song this[int index]
        {
            get
            {
                if (songs[index] == null)
                {
                    string relative = Path.GetRelativePath(Directory.GetCurrentDirectory(), files[index]);
                    songs[index] = Song.FromUri(Path.GetFileNameWithoutExtension(files[index]), new Uri(relative, UriKind.Relative));
                    MediaPlayer.Files.Add(songs[index], files[index]);
                }
                return songs[index];
            }
        }

        public IEnumerator<Song> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class Playlist
    {
        public string Name { get; private set; }
        public SongCollection Songs { get; private set; }

        internal Playlist(string name, SongCollection songs)
        {
            Name = name;
            Songs = songs;
        }
    }

    public sealed class PlaylistCollection : ReadOnlyCollection<Playlist>
    {
        internal PlaylistCollection(IList<Playlist> list)
            : base(list)
        {
        }
    }
}
