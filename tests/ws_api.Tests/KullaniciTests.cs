/*
 * Tests login and user listing. A helper seeds a user, their tb_param row and one visible menu
 * entry. The tests log in by code and password, check the returned parameters and menu rights,
 * refuse a wrong password and list all users. One test runs logins alongside requests that carry a
 * POS header, and the login reply must stay unchanged.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ws_api.Tests
{
    public class KullaniciTests
    {
        /// <summary>
        /// The assertions look for saticino 5 and menu 42 for company 1.
        /// </summary>
        static int Kullanici(string kodu, string sifre)
        {
            var k = Db.NewKey();
            Db.Insert("sistem.tb_kullanici", new { kullanicino = k, kodu, sifre, adi = "Ayşe", soyadi = "Kaya" });
            Db.Insert("tb_param", new { kullanicino = k, saticino = 5, kasano = 2, depono = 3 });
            Db.Insert("sistem.tb_menu", new { mno = 42, kullanicino = k, firmano = 1, goster = 1 });
            return k;
        }

        [Fact]
        public void KullaniciKontrolLogsInWithMenu()
        {
            var k = Kullanici("ayse" + Db.NewKey(), "gizli");
            var kodu = (string)Db.Scalar("select kodu from sistem.tb_kullanici where kullanicino=$1", k);
            var r = Api.Get($"ws_api/kullanici/KullaniciKontrol?kullaniciadi={kodu}&sifre=gizli");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal("RAVI", (string)r["Message"]);
            Assert.Equal(k, (int)r["Data"]["kullanicino"]);
            // saticino comes back as a string.
            Assert.Equal("5", (string)r["Data"]["saticino"]);
            Assert.Contains("\"mno\":42", (string)r["Data"]["kullanici_yetki"]);
        }

        [Fact]
        public void KullaniciKontrolRefusesWrongPassword()
        {
            Kullanici("mehmet" + Db.NewKey(), "dogru");
            // Takes the newest user, which is the one just inserted as long as no other test adds
            // a higher key in the meantime.
            var kodu = (string)Db.Scalar("select kodu from sistem.tb_kullanici order by kullanicino desc limit 1");
            var r = Api.Get($"ws_api/kullanici/KullaniciKontrol?kullaniciadi={kodu}&sifre=yanlis");
            Assert.False((bool)r["Status"]);
            Assert.Equal("Kullanıcı Adı veya Şifre Hatalı", (string)r["Message"]);
        }

        [Fact]
        public void KullaniciKontrolKeepsItsCompanyBesideRequestsOfAPosDatabase()
        {
            var posno = Db.NewKey();
            Db.Insert("tb_pos", new { posno, baglanti = "Data Source=127.0.0.1,1433;Initial Catalog=RAVI;User ID=sa;Password=ravi;" });
            var kodu = "kasa" + Db.NewKey();
            Kullanici(kodu, "s");
            // Builds twenty pairs, each a POS-header request followed by a login. LongRunning
            // gives each task its own thread so the calls overlap.
            var istekler = Enumerable.Range(0, 20).SelectMany(_ => new[]
            {
                Task.Factory.StartNew(() => Api.Get("ws_api/depo/GetDepoList?KullaniciID=1", ("posno", posno.ToString())), TaskCreationOptions.LongRunning),
                Task.Factory.StartNew(() => Api.Get($"ws_api/kullanici/KullaniciKontrol?kullaniciadi={kodu}&sifre=s"), TaskCreationOptions.LongRunning)
            }).ToArray();
            Task.WaitAll(istekler);
            // Odd indexes are the logins. Each must return the same company message, whatever the
            // POS requests were doing at the same time.
            Assert.All(istekler.Where((_, i) => i % 2 == 1), t => Assert.Equal("RAVI", (string)t.Result["Message"]));
        }

        [Fact]
        public void GetAllKullaniciListsUsersWithMenus()
        {
            var k = Kullanici("liste" + Db.NewKey(), "x");
            var r = Api.Get("ws_api/kullanici/GetAllKullanici");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var kullanici = r["Data"].AsArray().Single(u => (int)u["kullanicino"] == k);
            Assert.Contains("\"mno\":42", (string)kullanici["kullanici_yetki"]);
            // Passwords come back blank in the list.
            Assert.Equal("", (string)kullanici["sifre"]);
        }
    }
}
