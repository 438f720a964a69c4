/*
 * Runs one shared jukebox whose background thread plays a queue of songs and commercials by
 * sleeping for each item's duration. Callers add songs at the end, put commercials ahead of the
 * waiting songs, and read the queue as XML. The list and the playing item are changed only under a
 * lock on the list. The sleep runs outside that lock, so callers are not blocked while an item
 * plays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace Jukebox
{
    public class JukeboxInstance
    {
        // How long the idle player waits before it looks at the playlist again.
        private static readonly TimeSpan IdlePause = TimeSpan.FromMilliseconds(250);

        public static JukeboxInstance Instance { get; } = new JukeboxInstance();

        // Songs and commercials in play order; the playing item, if any, stays first until it ends.
        private readonly List<object> playlist = new List<object>();
        /// <summary>
        /// The item the player thread is sleeping through. Only that thread sets it, and
        /// AddCommercial reads it to know whether slot 0 is taken.
        /// </summary>
        private object playing;

        private JukeboxInstance()
        {
            // A background thread does not keep the process alive once the caller's foreground
            // threads have ended.
            new Thread(Play) { IsBackground = true }.Start();
        }

        public Guid? AddSong(SongData song)
        {
            lock (playlist)
            {
                playlist.Add(song);
            }
            return Guid.NewGuid();
        }

        // A commercial goes before the first waiting song, behind the waiting commercials.
        public void AddCommercial(CommercialData commercial)
        {
            lock (playlist)
            {
                // Slot 0 is skipped while it holds the playing item. Example: with [A playing, C1,
                // B], index starts at 1, passes C1 to reach 2, stops at song B, and the list
                // becomes [A, C1, C2, B].
                int index = playing == null ? 0 : 1;
                while (index < playlist.Count && !(playlist[index] is SongData))
                {
                    index++;
                }
                playlist.Insert(index, commercial);
            }
        }

        public XElement GetPlaylist()
        {
            lock (playlist)
            {
                // XElement enumerates the lazy Select while it is being built, so the snapshot is
                // taken inside the lock. Commercials are written by title only.
                return new XElement("playlist", playlist.Select(item => item is SongData song
                    ? new XElement("song", new XElement("title", song.Title), new XElement("duration", song.Duration))
                    : new XElement("commercial", ((CommercialData)item).Title)));
            }
        }

        private void Play()
        {
            while (true)
            {
                lock (playlist)
                {
                    playing = playlist.FirstOrDefault();
                }
                if (playing == null)
                {
                    Thread.Sleep(IdlePause);
                    continue;
                }
                // Sleeping outside the lock lets adds and reads go on while an item plays.
                Thread.Sleep(playing is SongData song ? song.Duration : ((CommercialData)playing).Duration);
                lock (playlist)
                {
                    // The item is removed and cleared in one step under the lock, so AddCommercial
                    // never sees a playing item that has already left the list.
                    playlist.Remove(playing);
                    playing = null;
                }
            }
        }
    }
}
