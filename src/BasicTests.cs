/*
 * Drives the shared JukeboxInstance singleton in real time. Each test queues songs or commercials
 * with short durations and reads the playlist as XML. It then sleeps past those durations and
 * checks that the items have left the playlist. Because every test uses the same static Instance,
 * items left over from one test stay in the playlist the next test reads.
 */
using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Threading;
using System.Xml.Linq;
using System.Xml.XPath;
using Jukebox;

namespace JukeboxTest
{
    [TestClass]
    public class BasicTests
    {
        [TestMethod]
        public void GetPlaylist()
        {
            XElement playlist = JukeboxInstance.Instance.GetPlaylist();
            Assert.IsNotNull(playlist);
        }

        [TestMethod]
        public void PlaySong()
        {
            // AddSong returns a nullable Guid, and here only its presence is checked, not its
            // value.
            Guid? id = JukeboxInstance.Instance.AddSong(new SongData() { Title = "Testing", Duration = new TimeSpan(0, 0, 5) });
            Assert.IsNotNull(id);

            XElement playlist = JukeboxInstance.Instance.GetPlaylist();
            Assert.IsNotNull(playlist);
            // XPathSelectElement returns the first matching child or null, so these checks prove a
            // song element with title and duration children exists.
            Assert.IsNotNull(playlist.XPathSelectElement("./song"));
            Assert.IsNotNull(playlist.XPathSelectElement("./song/title"));
            Assert.IsNotNull(playlist.XPathSelectElement("./song/duration"));
            Assert.AreEqual("Testing", playlist.XPathSelectElement("./song/title").Value);

            // The song lasts 5 seconds, so sleeping 6 leaves about one second of margin before
            // expecting it gone.
            Thread.Sleep(6000);
            playlist = JukeboxInstance.Instance.GetPlaylist();
            Assert.IsNull(playlist.XPathSelectElement("./song"));
        }

        [TestMethod]
        public void PlayCommercial()
        {
            JukeboxInstance.Instance.AddCommercial(new CommercialData() { Title = "Commercial", Duration = new TimeSpan(0, 0, 5) });

            XElement playlist = JukeboxInstance.Instance.GetPlaylist();
            Assert.IsNotNull(playlist);
            Assert.IsNotNull(playlist.XPathSelectElement("./commercial"));
            // Value of the commercial element is its whole text content, so the title must be its
            // only text.
            Assert.AreEqual("Commercial", playlist.XPathSelectElement("./commercial").Value);

            Thread.Sleep(6000);
            playlist = JukeboxInstance.Instance.GetPlaylist();
            Assert.IsNull(playlist.XPathSelectElement("./commercial"));
        }

        [TestMethod]
        public void PlaySongAndCommercial()
        {
            JukeboxInstance.Instance.AddSong(new SongData() { Title = "Testing", Duration = new TimeSpan(0, 0, 5) });
            JukeboxInstance.Instance.AddCommercial(new CommercialData() { Title = "Commercial", Duration = new TimeSpan(0, 0, 5) });

            XElement playlist = JukeboxInstance.Instance.GetPlaylist();
            Assert.IsNotNull(playlist);
            // The commercial is expected before the song: if it plays from 0 to 5 seconds, the
            // song plays from 5 to 10.
            Assert.IsNotNull(playlist.XPathSelectElement("./commercial"));
            Assert.AreEqual("Commercial", playlist.XPathSelectElement("./commercial").Value);

            // At 6 seconds the commercial should be gone and the song should still be present.
            Thread.Sleep(6000);
            playlist = JukeboxInstance.Instance.GetPlaylist();
            Assert.IsNotNull(playlist);
            Assert.IsNotNull(playlist.XPathSelectElement("./song"));
            Assert.IsNotNull(playlist.XPathSelectElement("./song/title"));
            Assert.IsNotNull(playlist.XPathSelectElement("./song/duration"));
            Assert.AreEqual("Testing", playlist.XPathSelectElement("./song/title").Value);

            // At 11 seconds in total the song, ending near 10, should also be gone.
            Thread.Sleep(5000);
            playlist = JukeboxInstance.Instance.GetPlaylist();
            Assert.IsNull(playlist.XPathSelectElement("./song"));
        }

        [TestMethod]
        public void CommercialAfterPlayingSong()
        {
            JukeboxInstance.Instance.AddSong(new SongData() { Title = "Playing", Duration = new TimeSpan(0, 0, 2) });

            // After one second the song is playing, and a commercial never goes before the playing item.
            Thread.Sleep(1000);
            JukeboxInstance.Instance.AddCommercial(new CommercialData() { Title = "Commercial", Duration = new TimeSpan(0, 0, 1) });
            XElement playlist = JukeboxInstance.Instance.GetPlaylist();
            // The wildcard selects children of any name, so index 1 is the first item in document
            // order whatever its kind.
            Assert.AreEqual("Playing", playlist.XPathSelectElement("./*[1]/title").Value);
            Assert.AreEqual("Commercial", playlist.XPathSelectElement("./*[2]").Value);

            // The song ends near 2 seconds and the commercial near 3, so the playlist is empty by 4.
            Thread.Sleep(3000);
            // HasElements being false means neither songs nor commercials remain.
            Assert.IsFalse(JukeboxInstance.Instance.GetPlaylist().HasElements);
        }
    }
}
