/*
 * Holds the title and play length of one song waiting in the jukebox.
 */
using System;

namespace Jukebox
{
    public class SongData
    {
        public string Title { get; set; }

        public TimeSpan Duration { get; set; }
    }
}
