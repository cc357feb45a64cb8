using System.Linq;
using Xunit;

namespace ws_api.Tests
{
    public class KullaniciTests
    {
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
            Assert.Equal("5", (string)r["Data"]["saticino"]);
            Assert.Contains("\"mno\":42", (string)r["Data"]["kullanici_yetki"]);
        }

        [Fact]
        public void KullaniciKontrolRefusesWrongPassword()
        {
            Kullanici("mehmet" + Db.NewKey(), "dogru");
            var kodu = (string)Db.Scalar("select kodu from sistem.tb_kullanici order by kullanicino desc limit 1");
            var r = Api.Get($"ws_api/kullanici/KullaniciKontrol?kullaniciadi={kodu}&sifre=yanlis");
            Assert.False((bool)r["Status"]);
            Assert.Equal("Kullanıcı Adı veya Şifre Hatalı", (string)r["Message"]);
        }

        [Fact]
        public void GetAllKullaniciListsUsersWithMenus()
        {
            var k = Kullanici("liste" + Db.NewKey(), "x");
            var r = Api.Get("ws_api/kullanici/GetAllKullanici");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Contains("\"mno\":42", (string)r["Data"].AsArray().Single(u => (int)u["kullanicino"] == k)["kullanici_yetki"]);
        }
    }
}
