/*
 * Loads XACT audio banks for sound effects. Each frame while MediaPlayer plays a song, it reads
 * 256 bins of visualization data and keeps spectral and amplitude statistics in public fields for
 * the rest of the game to read. The constructor also picks the media source with the largest song
 * library and publishes it, with its songs, through WorldRules. Update builds whole-song
 * time-weighted averages and one-second rolling averages. clearData must run when a new song
 * starts, so these restart and songDuration follows WorldRules.CurrentSong.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Aria
{
    /// <summary>
    /// Play game music, uses XACT.
    /// </summary>
    public class AudioManager : GameComponent
    {
        #region Initialization

        /// <summary>
        /// The engine, wave bank and sound bank are created together in the constructor and
        /// disposed in reverse order in Dispose.
        /// </summary>
        AudioEngine engine;
        SoundBank sounds;
        WaveBank waves;
        public float averageLow;
        public float averageHigh;
        public double songDuration;
        public int beatCounter;
        /// <summary>
        /// Each rolling list holds one value per playing frame, newest first. After a second of
        /// song time, each frame adds one value and drops the oldest, so the list length stays at
        /// the number of frames seen in the first second after clearData.
        /// </summary>
        private LinkedList<float> pastSecondAverages;
        public float pastSecondAverage;
        private LinkedList<float> pastSecondLowAverages;
        public float pastSecondLowAverage;
        private LinkedList<float> pastSecondMidAverages;
        public float pastSecondMidAverage;
        private LinkedList<float> pastSecondHighAverages;
        public float pastSecondHighAverage;
        private LinkedList<float> pastSecondAmpAverages;
        public float pastSecondAmpAverage;
        public float weightedLow;
        public float weightedHigh;

        public AudioManager(Game game, string settingsFile, string waveBankFile, string soundBankFile)
            : base(game)
        {
            engine = new AudioEngine(settingsFile);
            waves = new WaveBank(engine, waveBankFile);
            sounds = new SoundBank(engine, soundBankFile);
            pastSecondAverages = new LinkedList<float>();
            pastSecondLowAverages = new LinkedList<float>();
            pastSecondMidAverages = new LinkedList<float>();
            pastSecondHighAverages = new LinkedList<float>();
            pastSecondAmpAverages = new LinkedList<float>();
            MediaPlayer.Stop();
            MediaPlayer.IsVisualizationEnabled = true;
            MediaPlayer.IsRepeating = false;
            MediaPlayer.IsShuffled = false;
            // Starts from the default library and swaps only when a source has strictly more
            // songs, so a tie keeps the earlier candidate; WorldRules.source stays null if no
            // source beats the default.
            MediaLibrary Library = new MediaLibrary();
            WorldRules.source = null;
            foreach (MediaSource source in MediaSource.GetAvailableMediaSources())
            {
                if (new MediaLibrary(source).Songs.Count > Library.Songs.Count)
                {
                    Library = new MediaLibrary(source);
                    WorldRules.source = source;
                }
            }
            WorldRules.LoadedSongs = Library.Songs;
        }
        VisualizationData visData = new VisualizationData();
        public float songTime = 0f;
        public float currentMax = 0f;
        public float averageMax = 0f;
        public float lastSum = 0f;
        public float currentSum = 0f;
        public float averageSum = 0f;
        public float waveAmp = 0f;
        public float averageAmp = 0f;
        public float[] wallAmp = new float[256];

        public override void Update(GameTime gameTime)
        {
            // The XACT engine is pumped every frame whether or not music plays; the statistics
            // below change only during playback.
            engine.Update();
            float elapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (MediaPlayer.State == MediaState.Playing)
            {
                songTime += elapsedSeconds;
                currentSum = 0f;
                weightedLow = 0f;
                weightedHigh = 0f;
                waveAmp = 0f;
                MediaPlayer.GetVisualizationData(visData);
                for (int i = 0; i < 256; i++)
                {
                    // Bins 0-21 (22 bins) feed weightedLow, bins 177-255 (79 bins) feed
                    // weightedHigh, and every bin counts toward currentSum. waveAmp ends as the
                    // largest sample, floored at zero because it was reset to zero.
                    if (i < 22)
                        weightedLow += visData.Frequencies[i];
                    else if (i > 176)
                        weightedHigh += visData.Frequencies[i];
                    currentSum += visData.Frequencies[i];
                    if (waveAmp < visData.Samples[i])
                    {
                        waveAmp = visData.Samples[i];
                    }
                    wallAmp[i] = visData.Samples[i] * WorldRules.WaveWalls;
                }
                // Time-weighted mean over the song: the old mean stands for songTime -
                // elapsedSeconds seconds and the new frame for elapsedSeconds. A mean of 2 over 1
                // s followed by a 0.5 s frame of 5 gives (2*1 + 5*0.5)/1.5 = 3. On the first frame
                // after clearData the old mean has weight zero.
                averageLow = (averageLow * (songTime - elapsedSeconds) + weightedLow * elapsedSeconds) / songTime;
                averageHigh = (averageHigh * (songTime - elapsedSeconds) + weightedHigh * elapsedSeconds) / songTime;
                averageSum = (averageSum * (songTime - elapsedSeconds) + currentSum * elapsedSeconds) / songTime;
                averageAmp = (averageAmp * (songTime - elapsedSeconds) + waveAmp * elapsedSeconds) / songTime;
                // In the first second the lists only grow and each value is an incremental mean
                // over Count samples; at Count 1 the old average is multiplied by zero, so values
                // left from a previous song drop out.
                if (songTime < 1.0)
                {
                    pastSecondAverages.AddFirst(currentSum);
                    pastSecondAverage = (pastSecondAverage * (pastSecondAverages.Count - 1) + currentSum) / pastSecondAverages.Count;
                    pastSecondLowAverages.AddFirst(weightedLow);
                    pastSecondLowAverage = (pastSecondLowAverage * (pastSecondLowAverages.Count - 1) + weightedLow) / pastSecondLowAverages.Count;
                    pastSecondHighAverages.AddFirst(weightedHigh);
                    pastSecondHighAverage = (pastSecondHighAverage * (pastSecondHighAverages.Count - 1) + weightedHigh) / pastSecondHighAverages.Count;
                    pastSecondAmpAverages.AddFirst(waveAmp);
                    pastSecondAmpAverage = (pastSecondAmpAverage * (pastSecondAmpAverages.Count - 1) + waveAmp) / pastSecondAmpAverages.Count;
                }
                else
                {
                    // After AddFirst, Count - 1 is the previous window size n, so average*n is the
                    // old window sum. Adding the new value, subtracting Last (the oldest) and
                    // dividing by n keeps an n-sample mean before RemoveLast drops it. Example: n
                    // = 4, mean 3, new 7, oldest 1 gives (12 + 7 - 1)/4 = 4.5.
                    pastSecondAverages.AddFirst(currentSum);
                    pastSecondAverage = (pastSecondAverage * (pastSecondAverages.Count - 1) + currentSum - pastSecondAverages.Last.Value) /
                        (pastSecondAverages.Count - 1);
                    pastSecondAverages.RemoveLast();
                    pastSecondLowAverages.AddFirst(weightedLow);
                    pastSecondLowAverage = (pastSecondLowAverage * (pastSecondLowAverages.Count - 1) + weightedLow - pastSecondLowAverages.Last.Value) /
                        (pastSecondLowAverages.Count - 1);
                    pastSecondLowAverages.RemoveLast();
                    pastSecondHighAverages.AddFirst(weightedHigh);
                    pastSecondHighAverage = (pastSecondHighAverage * (pastSecondHighAverages.Count - 1) + weightedHigh - pastSecondHighAverages.Last.Value) /
                        (pastSecondHighAverages.Count - 1);
                    pastSecondHighAverages.RemoveLast();
                    pastSecondAmpAverages.AddFirst(waveAmp);
                    pastSecondAmpAverage = (pastSecondAmpAverage * (pastSecondAmpAverages.Count - 1) + waveAmp - pastSecondAmpAverages.Last.Value) /
                        (pastSecondAmpAverages.Count - 1);
                    pastSecondAmpAverages.RemoveLast();
                }
            }
        }

        /// <summary>
        /// WorldRules.CurrentSong must be set before this call. The pastSecond average fields are
        /// not zeroed here, but the first Update afterwards overwrites them because the lists
        /// restart empty.
        /// </summary>
        public void clearData()
        {
            songTime = 0f;
            averageMax = 0f;
            averageSum = 0f;
            averageLow = 0f;
            averageHigh = 0f;
            averageAmp = 0f;
            pastSecondAverages.Clear();
            pastSecondLowAverages.Clear();
            pastSecondMidAverages.Clear();
            pastSecondHighAverages.Clear();
            pastSecondAmpAverages.Clear();
            songDuration = WorldRules.CurrentSong.Duration.TotalSeconds;
        }

        /// <summary>
        /// Returns the cue whatever WorldRules.Sound says, unlike PlayCue.
        /// </summary>
        public Cue GetCue(string cueName)
        {
            return sounds.GetCue(cueName);
        }

        public void PlayCue(string cueName)
        {
            if(WorldRules.Sound)
            sounds.PlayCue(cueName);
        }

        #region IDisposable Members

        /// <summary>
        /// Each bank is disposed before the engine it depends on and then nulled, so a second call
        /// skips it; base.Dispose runs even if one of them throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    MediaPlayer.Stop();
                    if (sounds != null)
                    {
                        sounds.Dispose();
                        sounds = null;
                    }
                    if (waves != null)
                    {
                        waves.Dispose();
                        waves = null;
                    }
                    if (engine != null)
                    {
                        engine.Dispose();
                        engine = null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion

        #endregion
    }
}
