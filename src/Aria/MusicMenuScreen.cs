using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Media;

namespace Aria
{
    /// <summary>
    /// The music menu screen is popped up when the music menu entry is
    /// selected from the options screen. 
    /// </summary>
    class MusicMenuScreen : MenuScreen
    {
        /// <summary>
        /// These are the playlists of the current source. playlistNames must hold their names in
        /// the same order, because Update indexes it with playlist.
        /// </summary>
        private PlaylistCollection playlists;
        /// <summary>
        /// An index into playlists, where -1 means no playlist is chosen.
        /// </summary>
        private int playlist;
        private IList<MediaSource> sources;
        /// <summary>
        /// An index into sources, where -1 means the default library.
        /// </summary>
        private int source;
        private int availableSongs;



        MenuEntry loopMusicMenuEntry = new MenuEntry(string.Empty);

        MenuEntry shuffleMusicMenuEntry = new MenuEntry(string.Empty);

        MenuEntry loadPlaylistMenuEntry = new MenuEntry(string.Empty);

        MenuEntry soundEffectsMenuEntry = new MenuEntry(string.Empty);

        MenuEntry mediaSourceMenuEntry = new MenuEntry(string.Empty);

        List<string> playlistNames = new List<string>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public MusicMenuScreen()
        {
            // Hook up our menu entries.
            loopMusicMenuEntry.Selected += new EventHandler<PlayerEventArgs>(LoopMusicMenuEntrySelected);
            // For the on/off entries, all three inputs just flip the value.
            loopMusicMenuEntry.Decremented += new EventHandler<EventArgs>(LoopMusicMenuEntrySelected);
            loopMusicMenuEntry.Incremented += new EventHandler<EventArgs>(LoopMusicMenuEntrySelected);

            shuffleMusicMenuEntry.Selected += new EventHandler<PlayerEventArgs>(ShuffleMusicMenuEntrySelected);
            shuffleMusicMenuEntry.Decremented += new EventHandler<EventArgs>(ShuffleMusicMenuEntrySelected);
            shuffleMusicMenuEntry.Incremented += new EventHandler<EventArgs>(ShuffleMusicMenuEntrySelected);


            soundEffectsMenuEntry.Selected += new EventHandler<PlayerEventArgs>(SoundEffectsMenuEntrySelected);
            soundEffectsMenuEntry.Decremented += new EventHandler<EventArgs>(SoundEffectsMenuEntrySelected);
            soundEffectsMenuEntry.Incremented += new EventHandler<EventArgs>(SoundEffectsMenuEntrySelected);



            loadPlaylistMenuEntry.Selected += new EventHandler<PlayerEventArgs>(LoadPlaylistMenuEntrySelected);
            loadPlaylistMenuEntry.Decremented += new EventHandler<EventArgs>(LoadPlaylistMenuEntryDecremented);
            loadPlaylistMenuEntry.Incremented += new EventHandler<EventArgs>(LoadPlaylistMenuEntrySelected);

             mediaSourceMenuEntry.Selected += new EventHandler<PlayerEventArgs>(MediaSourceMenuEntrySelected);
            mediaSourceMenuEntry.Decremented += new EventHandler<EventArgs>(MediaSourceMenuEntryDecremented);
            mediaSourceMenuEntry.Incremented += new EventHandler<EventArgs>(MediaSourceMenuEntrySelected);

           



            // Add entries to the menu.
            MenuEntries.Add(loopMusicMenuEntry);
            MenuEntries.Add(shuffleMusicMenuEntry);
            MenuEntries.Add(soundEffectsMenuEntry);
            MenuEntries.Add(loadPlaylistMenuEntry);
            MenuEntries.Add(mediaSourceMenuEntry);

            

            // If the saved source is not found among these by name, source stays -1 while
            // WorldRules.source still holds it.
            sources = MediaSource.GetAvailableMediaSources();

            source = -1;


            if (WorldRules.source != null)
            {
                for (int i = 0; i < sources.Count; i++)
                {
                    // Sources are matched by Name. If several share a name, the last match wins.
                    if (sources[i].Name == WorldRules.source.Name)
                        source = i;
                }


                availableSongs = new MediaLibrary(WorldRules.source).Songs.Count;
                playlists = new MediaLibrary(WorldRules.source).Playlists;
            }
            else
            {
                availableSongs = new MediaLibrary().Songs.Count;
                playlists = new MediaLibrary().Playlists;
            }

            // The saved index is used against the playlists of the library loaded just above.
            playlist = WorldRules.Playlist;


            // This loop variable is a local Playlist and shadows the playlist index field, which
            // it does not touch.
            foreach (var playlist in playlists)
            {
                playlistNames.Add(playlist.Name);
            }


        }




        /// <summary>
        /// Fills in the latest values for the music menu entries.
        /// </summary>
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            loopMusicMenuEntry.Text = "Loop music : " + WorldRules.Loop ;
            shuffleMusicMenuEntry.Text = "Shuffle music : " + WorldRules.Shuffle ;
            soundEffectsMenuEntry.Text = "Sound effects on : " + WorldRules.Sound;
            // A negative playlist means none is chosen. Any other value must be a valid index into
            // playlistNames.
            if(playlist>=0)
                loadPlaylistMenuEntry.Text = "Playlist : " + playlistNames[playlist];
            else
                loadPlaylistMenuEntry.Text =  "Playlist : None loaded";

            
                
            if(WorldRules.source!=null)
                mediaSourceMenuEntry.Text = "Media Source : " + WorldRules.source.Name + " with " + availableSongs + " songs";
            else
                mediaSourceMenuEntry.Text = "Media Source : Default with " + availableSongs + " songs";
           
            

        }
        /// <summary>
        /// Event handler for when the music loop menu entry is selected.
        /// </summary>
        void LoopMusicMenuEntrySelected(object sender,EventArgs e)
        {
            WorldRules.Loop = !WorldRules.Loop;

        }

        /// <summary>
        /// Event handler for when the music shuffle menu entry is selected.
        /// </summary>
        void ShuffleMusicMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.Shuffle = !WorldRules.Shuffle;

        }

        /// <summary>
        /// Event handler for when the sound effects menu entry is selected.
        /// </summary>
        void SoundEffectsMenuEntrySelected(object sender, EventArgs e)
        {
            WorldRules.Sound = !WorldRules.Sound;
        }



        /// <summary>
        /// Event handler for when the load playlist menu entry is selected.
        /// </summary>
        void LoadPlaylistMenuEntrySelected(object sender, EventArgs e)
        {
          
            // If there are no playlists this does nothing. From -1 the first step selects 0, and
            // the last index wraps to 0.
            if (playlists.Count > 0)
                playlist = (playlist + 1) % playlists.Count;

            
        }

        /// <summary>
        /// Event handler for when the load playlist menu entry is decremented.
        /// </summary>
        void LoadPlaylistMenuEntryDecremented(object sender, EventArgs e)
        {

            // From -1 or 0, going down wraps to the last playlist.
            if (playlists.Count > 0)
            {
                playlist--;
                if (playlist < 0)
                {
                    playlist = playlists.Count - 1;
                }
            }
            
        }
        /// <summary>
        /// Event handler for when the load media source menu entry is selected.
        /// </summary>
        void MediaSourceMenuEntrySelected(object sender, EventArgs e)
        {
            // The old index is kept so the library is reloaded only when the source actually
            // changes.
            var test = source;

            // This cycles through -1 (the default library) and then 0 to Count-1. With no sources
            // the index stays -1 and nothing reloads.
            if (source < sources.Count - 1)
                source++;
            else
                source = -1;

            if (source != test)
            {
                MediaLibrary library;

                if (source >= 0)
                {
                    WorldRules.source = sources[source];
                    library = new MediaLibrary(WorldRules.source);
                }
                else
                {
                    
                    WorldRules.source = null;
                    library = new MediaLibrary();
                }

                
                // A new source invalidates the old playlist index, so the selection is cleared.
                // The names are then rebuilt to stay in step with playlists.
                playlists = library.Playlists;
                playlist = -1;

                playlistNames.Clear();
                foreach (var playlist in playlists)
                {
                    playlistNames.Add(playlist.Name);
                }

                // Switching source takes effect immediately, loading every song of the new
                // library, before any playlist is chosen.
                WorldRules.LoadedSongs = library.Songs;
                availableSongs = library.Songs.Count;

            }
        }

        /// <summary>
        /// Event handler for when the load media source menu entry is decremented.
        /// </summary>
        void MediaSourceMenuEntryDecremented(object sender, EventArgs e)
        {
            var test = source;

            // Going down from the default library wraps to the last source. With no sources,
            // Count-1 is -1, so nothing changes.
            if (source == -1)
                source = sources.Count - 1;
            else
                source--;

            if (source != test)
            {

                MediaLibrary library;

                if (source >= 0)
                {
                    WorldRules.source = sources[source];
                    library = new MediaLibrary(WorldRules.source);
                }
                else
                {

                    WorldRules.source = null;
                    library = new MediaLibrary();
                }


                playlists = library.Playlists;
                playlist = -1;

                playlistNames.Clear();
                foreach (var playlist in playlists)
                {
                    playlistNames.Add(playlist.Name);
                }


                WorldRules.LoadedSongs = library.Songs;
                availableSongs = library.Songs.Count;

            }

        }


        /// <summary>
        /// Stores the chosen playlist, if any, before leaving the screen.
        /// </summary>
        protected override void OnCancel()
        {
            // The playlist is committed only on leaving the screen. If none is chosen, the songs
            // loaded by a source switch stay in place, and no saved playlist index is kept for
            // them.
            if (playlist >= 0)
            {
                WorldRules.LoadedSongs= playlists[playlist].Songs;


                WorldRules.Playlist = playlist;
                WorldRules.PlaylistName = playlists[playlist].Name;

            }
            else
            {
                WorldRules.Playlist = -1;
                WorldRules.PlaylistName = "All Music";
            }

            // Leaving the screen always happens, whether or not a playlist was stored.
            ExitScreen();
        }
    }
}
