/*
 * Tests the customer endpoints: reading one customer, the paged list with and without date
 * filters, provinces and districts, seller priorities, and the manager search with balance sums.
 * Each test seeds its own rows and then looks for its own keys in the answer, because the database
 * is shared and never cleared. Only TotalCount is compared with a live count of the table.
 */
using System;
using System.Linq;
using Xunit;

namespace ws_api.Tests
{
    public class CariTests
    {
        [Fact]
        public void ControlAnswersLatestCustomerAndStockDates()
        {
            // A far-future date keeps this customer the latest one added, since the other tests
            // use earlier dates such as 2036.
            var ekleme = new DateTime(2040, 5, 6, 7, 8, 9);
            Data.Cari("Kontrol", ekleme);
            // The stock's added date is one year after its edited date, so the answer shows which
            // of the two columns STOKEKLEME reports.
            Db.Scalar("update tb_stok set ekleme_tarih=$1, duzeltme_tarih=$2 where stokno=$3", ekleme.AddYears(1), ekleme, Data.Stok("Kontrol"));
            var r = Api.Get("ws_api/control/Control");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal(ekleme, (DateTime)r["CARIEKLEME"]);
            Assert.Equal(ekleme.AddYears(1), (DateTime)r["STOKEKLEME"]);
        }

        [Fact]
        public void GetCariReadsOneCustomer()
        {
            var k = Data.Cari("Ahmet Yılmaz");
            var r = Api.Get($"api/cari?CariNo={k}");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal("Ahmet Yılmaz", (string)Assert.Single(r["Data"].AsArray())["cari_unvani"]);
        }

        [Fact]
        public void GetAllCariListWithoutDatesPagesEveryCustomer()
        {
            var k = Data.Cari("Liste");
            var r = Api.Get("ws_api/cari/GetAllCariList?Page=0");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            // A customer without a group code is expected to come back with grup_koduC null.
            Assert.Contains(r["Data"].AsArray(), c => (int)c["carino"] == k && (string)c["grup_koduC"] == null);
            // TotalCount counts every customer, not just the rows on page 0.
            Assert.Equal(Convert.ToInt32(Db.Scalar("select count(*) from tb_cari")), (int)r["TotalCount"]);
        }

        [Fact]
        public void GetAllCariListWithDatesTakesNewAndChangedStatements()
        {
            var yeni = Data.Cari("Yeni", new DateTime(2036, 1, 2));
            var eski = Data.Cari("Eski", new DateTime(2020, 1, 2));
            var hareketli = Data.Cari("Hareketli", new DateTime(2020, 1, 2));
            // This customer was added in 2020, but it has a movement dated 2036-02-03, after the
            // filter date, so it should still be listed.
            Data.Hareket(145, new DateTime(2036, 2, 3), 10, carino: hareketli, kasano: Data.Kasa("Kasa"));

            // With filter 2036-01-01: the customer added 2036-01-02 passes, the one added
            // 2020-01-02 with no movement does not.
            var r = Api.Get("ws_api/cari/GetAllCariList?Page=0&ekleme_tarih=2036-01-01&duzeltme_tarih=2036-01-01");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var carinos = r["Data"].AsArray().Select(c => (int)c["carino"]).ToList();
            Assert.Contains(yeni, carinos);
            Assert.Contains(hareketli, carinos);
            Assert.DoesNotContain(eski, carinos);
        }

        [Fact]
        public void GetIlIlceListsProvincesAndDistricts()
        {
            var k = Db.NewKey();
            // Types 21 and 22 are expected in the list and type 23 is not. The key suffix keeps
            // the names unique across runs.
            Db.Insert("te_adres_g", new { tipi = 21, refno = k, kodu = "34", adi = "İstanbul" + k });
            Db.Insert("te_adres_g", new { tipi = 22, refno = k + 1, ust_refno = k, kodu = "01", adi = "Kadıköy" + k });
            Db.Insert("te_adres_g", new { tipi = 23, refno = k + 2, kodu = "x", adi = "Mahalle" + k });
            var r = Api.Get("ws_api/cari/GetIlIlce");
            var adlar = r["Data"].AsArray().Select(a => (string)a["adi"]).ToList();
            Assert.Contains("İstanbul" + k, adlar);
            Assert.Contains("Kadıköy" + k, adlar);
            Assert.DoesNotContain("Mahalle" + k, adlar);
        }

        [Fact]
        public void GetAllCariSaticiListSetsMissingPriority()
        {
            var k = Data.Cari("Satıcılı");
            // A null priority is expected to come back as 0.
            Db.Insert("tb_cari_satici", new { carino = k, saticino = 7, oncelik = (int?)null });
            var r = Api.Get("ws_api/cari/GetAllCariSaticiList");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal(0, (int)r["Data"].AsArray().Single(c => (int)c["carino"] == k)["oncelik"]);
        }

        [Fact]
        public void GetYoneticiCariSearchesAndSumsBalances()
        {
            // A GUID in the title lets the search match this customer alone.
            var k = Data.Cari("Yönetici Arama " + Guid.NewGuid().ToString("N"));
            Data.Satis(773, DateTime.Today, 100, carino: k, pesin: 0);
            Data.Hareket(145, DateTime.Today, 30, carino: k, kasano: Data.Kasa("Tahsilat"));
            var unvan = (string)Db.Scalar("select cari_unvani from tb_cari where carino=$1", k);

            // Substring(15) drops the 15-character "Yönetici Arama " prefix, so SearchText is just
            // the GUID hex. The Where text is appended as a raw SQL fragment that narrows the
            // search to this carino.
            var r = Api.Post("ws_api/cari/GetYoneticiCari", new { PageNumber = 0, RequestCount = 10, SearchText = unvan.Substring(15), Where = $" and carino={k} and cari_unvani like '%Arama%'" });
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var cari = Assert.Single(r["Data"].AsArray());
            // 100 debit minus 30 credit gives the balance of 70, both per row and in the totals.
            Assert.Equal(70m, (decimal)cari["bakiye"]);
            Assert.Equal(1, (int)r["TotalCount"]);
            Assert.Equal(100m, (decimal)r["Borc"]);
            Assert.Equal(30m, (decimal)r["Alacak"]);
            Assert.Equal(70m, (decimal)r["Bakiye"]);
        }
    }
}
