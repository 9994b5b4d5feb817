using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace c7.Tests
{
    /// <summary>
    /// The build's identity, clock7_cnf.xml's round trip and Vup's upgrade of an old config.
    /// </summary>
    public class ConfigTests
    {
        // cnf keeps its files under LocalApplicationData, which Mono takes from XDG_DATA_HOME.
        static void NewHome()
        {
            string d = Path.Combine(Path.GetTempPath(), "c7cfg" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", d);
        }

        [Fact]
        public void ProductVersionIsExactly1130()
        {
            Assembly a = typeof(cnf).Assembly;
            Assert.Equal("1.1.3.0", a.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion);
            Assert.Equal("c7", a.GetCustomAttribute<AssemblyProductAttribute>().Product);
        }

        [Fact]
        public void SaveAndLoadKeepEnumsByName()
        {
            NewHome();
            var c = new cnf();
            Assert.False(c.load());                     // no file: defaults
            Assert.True(File.Exists(c.dsps));            // the default sound is written beside it
            Assert.Equal("緑", c.TmName);
            c.DefSetThmb3();
            c.Alrms.Add(new Alrm { title = "a1", ArType = Atype.ewek, actn = new EAction { Actn = AAction.wol, APas = "pc|00:11:22:33:44:55" } });
            c.Timrs.Add(new Timr { title = "t1", actn = new EAction { Actn = AAction.cmd, APas = "true" } });
            c.SetID();
            c.save();

            string xml = File.ReadAllText(Path.Combine(c.Lps, "clock7_cnf.xml"));
            Assert.Contains(">ewek<", xml);
            Assert.Contains(">wol<", xml);
            Assert.Contains(">cmd<", xml);

            var d = new cnf();
            Assert.True(d.load());
            Assert.Equal(Atype.ewek, d.Alrms[0].ArType);
            Assert.Equal(AAction.wol, d.Alrms[0].actn.Actn);
            Assert.Equal(AAction.cmd, d.Timrs[0].actn.Actn);
            Assert.Equal(c.Alrms[0].ID, d.Alrms[0].ID);
            Assert.NotEqual(d.Alrms[0].ID, d.Timrs[0].ID);
            Assert.Equal("アラーム", d.Tmbs[2].title);
        }

        [Fact]
        public void BrokenFileIsKeptAsideAndDefaultsLoad()
        {
            NewHome();
            var c = new cnf();
            File.WriteAllText(Path.Combine(c.Lps, "clock7_cnf.xml"), "<cnf><broken");
            using (new DialogCloser())
                Assert.False(c.load());
            Assert.Single(Directory.GetFiles(c.Lps, "clock7_cnf.xml.ErrXML*"));
            Assert.NotNull(c.M1);
        }

        [Fact]
        public void VupUpgradesA1040Config()
        {
            NewHome();
            var c = new cnf();
            c.load();
            c.DefSetThmb3();
            c.Ver = "1.0.4.0";
            c.JmpIcn = 3;
            DateTime n = DateTime.Now.Date.AddDays(1).AddHours(7);
            c.Alrms.Add(new Alrm { title = "毎日", ID = 5, Actv = true, ArType = Atype.eday, Atime = n, Nday = n, MIcon = true, actn = new EAction { Actn = AAction.sound, APas = "a.mp3" } });
            c.Alrms.Add(new Alrm { title = "一回", ID = 5, ArType = Atype.once, Atime = n, Nday = n, actn = new EAction { Actn = AAction.sound, APas = "b.wav", loop = true } });
            c.Timrs.Add(new Timr { title = "t", ID = 9, actn = new EAction { Actn = AAction.sound, APas = "c.mp3" } });
            c.Tmbs[1].title = "古いタイマー";
            c.save();

            var d = new cnf();
            Assert.True(d.load());
            using (new DialogCloser())
                Assert.True(Vup.Start(ref d));

            Assert.True(File.Exists(Path.Combine(d.Lps, "old", "1040", "clock7_cnf.xml")));
            Assert.False(d.Alrms[1].actn.loop);           // job1060: no loop for .wav
            Assert.Equal(0, d.JmpIcn);                     // job1090
            Assert.NotEqual(d.Alrms[0].ID, d.Alrms[1].ID); // job1120 renumbers
            Assert.Equal(-1, d.Timrs[0].Cnta);
            Assert.Equal("タイマー", d.Tmbs[1].title);     // job1130
            var e = new cnf();
            e.load();
            Assert.Equal("1.1.3.0", e.Ver);
            Assert.Equal(2, e.Alrms.Count);
        }

        [Fact]
        public void SetIDGivesNonNegativeIDs()
        {
            var c = new cnf { Timrs = new System.Collections.ObjectModel.Collection<Timr>(), Alrms = new System.Collections.ObjectModel.Collection<Alrm>() };
            for (int i = 0; i < 16; i++)
            {
                c.Timrs.Add(new Timr { title = "t" + i });
                c.Alrms.Add(new Alrm { title = "a" + i });
            }
            c.SetID();
            Assert.All(c.Timrs.Select(t => t.ID).Concat(c.Alrms.Select(a => a.ID)), id => Assert.True(id >= 0));
        }

        [Fact]
        public void VupUpgradesA1010ConfigWithItsThumbnailSlot()
        {
            NewHome();
            var c = new cnf();
            c.load();
            c.Ver = "1.0.1.0";
            c.Tmbs = null;
            DateTime n = DateTime.Now.Date.AddDays(1).AddHours(7);
            c.Timrs.Add(new Timr { title = "t1", Thmb = 2, actn = new EAction { Actn = AAction.sound, APas = "c.mp3" } });
            c.Timrs.Add(new Timr { title = "t2", actn = new EAction { Actn = AAction.sound, APas = "c.mp3" } });
            c.Alrms.Add(new Alrm { title = "a1", Actv = true, ArType = Atype.eday, Atime = n, Nday = n, actn = new EAction { Actn = AAction.sound, APas = "a.mp3" } });
            c.save();

            var d = new cnf();
            Assert.True(d.load());
            using (new DialogCloser())
                Assert.True(Vup.Start(ref d));

            var e = new cnf();
            e.load();
            Assert.Equal("1.1.3.0", e.Ver);
            Assert.True(File.Exists(Path.Combine(e.Lps, "old", "1010", "clock7_cnf.xml")));
            Assert.Equal(new[] { "設定", "タイマー", "アラーム" }, e.Tmbs.Take(3).Select(t => t.title));
            Assert.Equal(e.Timrs[0].ID, e.Tmbs[4].ID);
            Assert.Equal("t1", e.Tmbs[4].title);
        }
    }
}
