/*
 * Tests the okyanus endpoints. They cover a health check, the user, customer, stock and definition
 * lists filtered by type and search text, the receipts of one POS, and a single receipt with its
 * customer, lines and stocks. They also cover saving receipt lines under the POS's next e-archive
 * number and saving donors numbered from a counter. Two tests fire concurrent calls, then check
 * that the shared counters in tb_sonbelge and tb_sonref moved once per call, so no two receipts or
 * donors took the same number.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ws_api.Tests
{
    public class OkyanusTests
    {
        [Fact]
        public void ControlAndUserList()
        {
            var c = Api.Get("okyanus/control");
            Assert.True((bool)c["Status"], (string)c["Message"]);
            var k = Db.NewKey();
            Db.Insert("sistem.tb_kullanici", new { kullanicino = k, kodu = "oky" + k, sifre = "gizli" });
            var r = Api.Get("okyanus/getkullanici");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            // Expects a user with this code to exist already; this test does not insert it.
            Assert.Contains(r["Data"].AsArray(), u => (string)u["kodu"] == "petek");
            // Passwords come back blank.
            Assert.Equal("", (string)r["Data"].AsArray().Single(u => (int)u["kullanicino"] == k)["sifre"]);
        }

        [Fact]
        public void CariStokTanimListsSearch()
        {
            // The unique key, as text, goes into every name and code, so each search matches only
            // this test's rows.
            var tag = Db.NewKey().ToString();
            var cari = Data.Cari("Bağışçı " + tag, kartTip: 3);
            // Same tag but card type 0, which tipi=3 leaves out, so Single sees only the donor
            // card.
            Data.Cari("Başka " + tag, kartTip: 0);
            var stok = Data.Stok("Un " + tag);
            Db.Insert("tb_tanim", new { refno = Db.NewKey(), reftip = 81, refkodu = "R" + tag, aciklama = "Not " + tag });

            var cariler = Api.Get($"okyanus/getcarilist?tipi=3&search={tag}")["Data"].AsArray();
            Assert.Equal(cari, (int)Assert.Single(cariler)["carino"]);
            var stoklar = Api.Get($"okyanus/getstoklist?search={tag}")["Data"].AsArray();
            Assert.Equal(stok, (int)Assert.Single(stoklar)["stokno"]);
            Assert.Equal("Not " + tag, (string)Assert.Single(Api.Get($"okyanus/gettanimlist?tipi=81&search=R{tag}")["Data"].AsArray())["aciklama"]);
            // An empty search lists every definition of type 81, this one included.
            Assert.Contains(Api.Get("okyanus/gettanimlist?tipi=81&search=")["Data"].AsArray(), t => (string)t["refkodu"] == "R" + tag);
        }

        [Fact]
        public void GetListListsTodaysFislerOfThePos()
        {
            var posno = Db.NewKey();
            // A fresh POS key, so the list holds only this receipt.
            var fisno = Data.Satis(773, DateTime.Today, 20, pesin: 1, posno: posno);
            var r = Api.Get("okyanus/getlist?tipi=773&pesin=-1", ("posno", posno.ToString()));
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal(fisno, (int)Assert.Single(r["Data"].AsArray())["fisno"]);
            // pesin -1 takes any payment kind. pesin 0 takes on-account sales only, and this sale
            // is paid (1), so the second list is empty.
            Assert.Empty(Api.Get("okyanus/getlist?tipi=773&pesin=0", ("posno", posno.ToString()))["Data"].AsArray());
        }

        [Fact]
        public void GetReadsOneFisWithCustomerAndStocks()
        {
            var posno = Db.NewKey();
            var cari = Data.Cari("Fiş Müşterisi");
            var stok = Data.Stok("Şeker");
            var fisno = Data.Satis(773, DateTime.Today, 20, carino: cari, stokno: stok, posno: posno);
            var r = Api.Get($"okyanus/get?tipi=773&fisno={fisno}", ("posno", posno.ToString()));
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal(cari, (int)r["Data"]["Customer"]["carino"]);
            Assert.Equal(stok, (int)Assert.Single(r["Data"]["Stok"].AsArray())["stokno"]);
            Assert.Equal(stok, (int)Assert.Single(r["Data"]["Detail"].AsArray())["stokno"]);

            // a fiş with its payment row alone: no stock lines, no stocks
            var bos = Db.NewKey();
            // Only a payment row (dr_tip 10), with no stokno.
            Db.Insert("te_fis_detay", new { posno, tipi = 773, fisno = bos, carino = cari, dr_tip = 10, pesin = 1, net_tutar = 3m });
            var b = Api.Get($"okyanus/get?tipi=773&fisno={bos}", ("posno", posno.ToString()));
            Assert.True((bool)b["Status"], (string)b["Message"]);
            Assert.Empty(b["Data"]["Stok"].AsArray());
        }

        [Fact]
        public void GetOfHalCikisReadsHeaderAndPesin5Lines()
        {
            var posno = Db.NewKey();
            var cari = Data.Cari("Hal Müşterisi");
            var fisno = Db.NewKey();
            // For type 770 the pesin 0 row is the header (net 9), and the two pesin 5 rows make up
            // Detail.
            Db.Insert("te_fis_detay", new { posno, tipi = 770, fisno, carino = cari, dr_tip = 10, pesin = 0, net_tutar = 9m });
            Db.Insert("te_fis_detay", new { posno, tipi = 770, fisno, carino = cari, dr_tip = 10, pesin = 5, net_tutar = 4m });
            Db.Insert("te_fis_detay", new { posno, tipi = 770, fisno, carino = cari, dr_tip = 10, pesin = 5, net_tutar = 5m });
            var r = Api.Get($"okyanus/get?tipi=770&fisno={fisno}", ("posno", posno.ToString()));
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal(9m, (decimal)r["Data"]["Header"]["net_tutar"]);
            Assert.Equal("Hal Müşterisi", (string)r["Data"]["Customer"]["cari_unvani"]);
            Assert.Equal(2, r["Data"]["Detail"].AsArray().Count);
        }

        [Fact]
        public void TeFisDetayKayitRaisesTheEArchiveNumber()
        {
            var posno = Db.NewKey();
            // The POS's e-archive and e-invoice series, both built from posno.
            Db.Insert("tb_pos", new { posno, earsiv_seri = "EA" + posno, efatura_seri = "EF" + posno });
            // The last number issued for this POS is E000041. It is stored under tipi 761 although
            // the sale is type 773.
            Db.Insert("tb_sonbelge", new { tipi = 761, posno, belge_seri = "EA" + posno, belge_no = "E000041" });
            var satir = new { posno = posno.ToString(), tipi = 773, miktar = "2", dr_tip = "0", stokno = "5", net_tutar = 12.5, tarih = DateTime.Today };

            var r = Api.Post("okyanus/te_fis_detay_kayit", new[] { satir, satir }, ("posno", posno.ToString()));
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var fisno = int.Parse((string)r["Data"]);
            // Both lines of one call share a fisno and the next number, E000042, which then
            // becomes the last number.
            Assert.Equal(2L, Db.Scalar("select count(*) from te_fis_detay where tipi=773 and fisno=$1 and belge_no='E000042'", fisno));
            Assert.Equal("E000042", Db.Scalar("select belge_no from tb_sonbelge where posno=$1", posno));

            // three receipts of the POS at once take three numbers
            var ayni = Enumerable.Range(0, 3).Select(_ => Task.Factory.StartNew(() => Api.Post("okyanus/te_fis_detay_kayit", new[] { satir }, ("posno", posno.ToString())), TaskCreationOptions.LongRunning)).ToArray();
            // Three concurrent single-line posts must all succeed.
            Assert.All(ayni, t => Assert.True((bool)t.Result["Status"], (string)t.Result["Message"]));
            // Expects three distinct numbers above E000042, that is 43, 44 and 45, with the
            // counter ending at E000045. If two calls read the same last number they would share
            // it, and the count would fall below 3.
            Assert.Equal(3L, Db.Scalar("select count(distinct belge_no) from te_fis_detay where tipi=773 and posno=$1 and belge_no>'E000042'", posno));
            Assert.Equal("E000045", Db.Scalar("select belge_no from tb_sonbelge where posno=$1", posno));
        }

        [Fact]
        public void BagisciKayitNumbersDonorsFromTheCounter()
        {
            var kullanici = Db.NewKey();
            // The donor's ekleyen points at this tb_param row, whose saticino 77 must end up in
            // tb_cari_satici.
            Db.Insert("tb_param", new { kullanicino = kullanici, saticino = 77 });
            // a company that has numbered no customer yet: counter 0, numbers 1 to 5 free
            Db.Scalar("delete from tb_cari where carino<=5; delete from tb_adres where tablo=101 and refno<=5; delete from tb_cari_satici where carino<=5");
            Db.Scalar("update tb_sonref set refno=0 where tablo=101");

            foreach (var (carino, adres) in new[] { (1, "Lale Cad. 1"), (2, "Gül Sok. 2") })
            {
                // carino "0" asks for a new number.
                var r = Api.Post("okyanus/bagisci-kayit", new
                {
                    Bagisci = new { carino = "0", cari_unvani = "Bağışçı " + carino, kart_tip = "3", ekleyen = kullanici.ToString() },
                    Adres = new { tablo = 101, sirano = 1, adres1 = adres, telefon_cep = "5551112233" }
                });
                Assert.True((bool)r["Status"], (string)r["Message"]);
                // Donor n gets carino n and code MBL- followed by n−1, so the first gets carino 1
                // and MBL-0.
                Assert.Equal("MBL-" + (carino - 1), Db.Scalar("select cari_kodu from tb_cari where carino=$1", carino));
                Assert.Equal(adres, Db.Scalar("select adres1 from tb_adres where tablo=101 and refno=$1", carino));
                // Salesperson 77 is taken from the tb_param row of ekleyen.
                Assert.Equal(77, Db.Scalar("select saticino from tb_cari_satici where carino=$1", carino));
            }
            // Two donors moved the counter from 0 to 2.
            Assert.Equal(2, Db.Scalar("select refno from tb_sonref where tablo=101"));

            // three donors at once take three numbers
            var ayni = Enumerable.Range(3, 3).Select(n => Task.Factory.StartNew(() => Api.Post("okyanus/bagisci-kayit", new
            {
                Bagisci = new { carino = "0", cari_unvani = "Eşzamanlı " + n, kart_tip = "3", ekleyen = kullanici.ToString() },
                Adres = new { tablo = 101, sirano = 1, adres1 = "Adres " + n }
            }), TaskCreationOptions.LongRunning)).ToArray();
            Assert.All(ayni, t => Assert.True((bool)t.Result["Status"], (string)t.Result["Message"]));
            // The three concurrent donors move it from 2 to 5, one step each, with no number
            // shared.
            Assert.Equal(5, Db.Scalar("select refno from tb_sonref where tablo=101"));
        }
    }
}
