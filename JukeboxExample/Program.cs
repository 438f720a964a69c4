/*
 * Queues two three-second songs and a two-second commercial, then prints the playlist XML each
 * second until the player has emptied it.
 */
using System;
using System.Threading;
using System.Xml.Linq;
using Jukebox;

namespace JukeboxExample
{
    public class Program
    {
        public static void Main()
        {
            JukeboxInstance.Instance.AddSong(new SongData() { Title = "First song", Duration = new TimeSpan(0, 0, 3) });
            JukeboxInstance.Instance.AddSong(new SongData() { Title = "Second song", Duration = new TimeSpan(0, 0, 3) });
            // The commercial lands ahead of Second song. It also lands ahead of First song if the
            // player thread has not picked that one up yet.
            JukeboxInstance.Instance.AddCommercial(new CommercialData() { Title = "Commercial", Duration = new TimeSpan(0, 0, 2) });

            // Prints the playlist once a second until every item has played.
            while (true)
            {
                XElement playlist = JukeboxInstance.Instance.GetPlaylist();
                Console.WriteLine(playlist);
                // An empty playlist element has no children, which happens once all three items
                // have played, after about eight seconds.
                if (!playlist.HasElements)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
        }
    }
}
