/*
 * Holds the title and play length of one commercial waiting in the jukebox.
 */
using System;

namespace Jukebox
{
    public class CommercialData
    {
        public string Title { get; set; }

        public TimeSpan Duration { get; set; }
    }
}
