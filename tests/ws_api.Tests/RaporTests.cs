/*
 * Checks the report endpoints against sums worked out from rows each test inserts. Row asserts
 * success and picks the one row for a seeded key from a list. Kullanici seeds a user, and
 * StokHareketli seeds a stock with one entry and one exit. The tests cover cash box and bank
 * totals, paged running balances in customer and stock statements, warehouse in/out totals and a
 * cashier's day. They also cover a cash box's last week, statements with an opening balance,
 * collections, the manager home cards and a paged statement table.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace ws_api.Tests
{
    public class RaporTests
    {
        /// <summary>
        /// Single fails if the key is missing or repeated, so each test seeds its own key.
        /// </summary>
        static JsonNode Row(JsonNode r, string key, int value)
        {
            Assert.True((bool)r["Status"], (string)r["Message"]);
            return r["Data"].AsArray().Single(x => (int)x[key] == value);
        }

        static int Kullanici(string adi, string soyadi)
        {
            var k = Db.NewKey();
            Db.Insert("sistem.tb_kullanici", new { kullanicino = k, kodu = "u" + k, sifre = "x", adi, soyadi });
            return k;
        }

        [Fact]
        public void YoneticiKasaAndBankaSumTheirMovements()
        {
            var kasa = Data.Kasa("Gün Kasası");
            var banka = Data.Banka("Ziraat");
            Data.Satis(773, DateTime.Today, 50, kasano: kasa);
            Data.Hareket(150, DateTime.Today, 20, kasano: kasa, gcTip: 1);
            Data.Satis(773, DateTime.Today, 80, bankano: banka);

            var k = Row(Api.Get("ws_api/rapor/GetYoneticiKasa"), "kasano", kasa);
            Assert.Equal("Gün Kasası", (string)k["Title"]);
            // The paid sale of 50 enters the box (Borc) and the gc_tip 1 movement of 20 leaves it
            // (Alacak), so Total is 50 − 20 = 30.
            Assert.Equal((30m, 50m, 20m), ((decimal)k["Total"], (decimal)k["Borc"], (decimal)k["Alacak"]));
            var b = Row(Api.Get("ws_api/rapor/GetYoneticiBanka"), "bankano", banka);
            // The bank sees only the sale of 80.
            Assert.Equal(("Ziraat", 80m), ((string)b["Title"], (decimal)b["Total"]));
        }

        [Fact]
        public void YoneticiCariEkstrePagesTheRunningBalance()
        {
            var cari = Data.Cari("Ekstre");
            Data.Satis(773, DateTime.Today.AddDays(-3), 100, carino: cari, pesin: 0);
            Data.Hareket(145, DateTime.Today.AddDays(-2), 30, carino: cari, kasano: Data.Kasa("K"));
            Data.Satis(773, DateTime.Today.AddDays(-1), 50, carino: cari, pesin: 0);

            var ilk = Api.Post($"ws_api/rapor/YoneticiCariEkstre?carino={cari}", new { PageNumber = 0, RequestCount = 2 });
            Assert.True((bool)ilk["Status"], (string)ilk["Message"]);
            // Running balance in date order: the on-account sale of 100 gives 100, the collection
            // of 30 gives 70, and the sale of 50 gives 120.
            Assert.Equal(new[] { 100m, 70m }, ilk["Data"].AsArray().Select(x => (decimal)x["bakiye"]));
            // TotalCount counts all three rows although the page holds two.
            Assert.Equal(3, (int)ilk["TotalCount"]);
            var son = Api.Post($"ws_api/rapor/YoneticiCariEkstre?carino={cari}", new { PageNumber = 1, RequestCount = 2 });
            // Page 1 carries on the balance from the rows before it instead of starting from zero.
            Assert.Equal(120m, (decimal)Assert.Single(son["Data"].AsArray())["bakiye"]);

            // A page size of 0 is refused.
            Assert.False((bool)Api.Post($"ws_api/rapor/YoneticiCariEkstre?carino={cari}", new { PageNumber = 0, RequestCount = 0 })["Status"]);
        }

        [Fact]
        public void YoneticiCariEkstreDetayListsTheFisLines()
        {
            var stok = Data.Stok("Pirinç");
            var fisno = Data.Satis(773, DateTime.Today, 42, stokno: stok, miktar: 2);
            // With fisno and tipi, the same endpoint lists the fiş lines instead of the statement.
            var r = Api.Post($"ws_api/rapor/YoneticiCariEkstre?fisno={fisno}&tipi=773", new { PageNumber = 0, RequestCount = 10 });
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var satir = Assert.Single(r["Data"].AsArray());
            // Only the stock line shows, labelled with the stock's name; the payment row is left
            // out.
            Assert.Equal(("Pirinç", 2m, 42m), ((string)satir["aciklama"], (decimal)satir["miktar"], (decimal)satir["net_tutar"]));
            Assert.Equal(1, (int)r["TotalCount"]);
        }

        static int StokHareketli(int depono)
        {
            var stok = Data.Stok("Mercimek");
            // An entry of 10 two days ago (gc_tip 0), then an exit of 4 yesterday. tutar and
            // net_tutar differ so a total shows which column a report used.
            Db.Insert("te_fis_detay", new { tipi = 761, fisno = Db.NewKey(), stokno = stok, depono, dr_tip = 0, gc_tip = 0, miktar = 10m, tutar = 100m, net_tutar = 118m, tarih = DateTime.Today.AddDays(-2), ekleme_tarih = DateTime.Today.AddDays(-2) });
            Db.Insert("te_fis_detay", new { tipi = 773, fisno = Db.NewKey(), stokno = stok, depono, dr_tip = 0, gc_tip = 1, miktar = 4m, tutar = 60m, net_tutar = 70.8m, tarih = DateTime.Today.AddDays(-1), ekleme_tarih = DateTime.Today.AddDays(-1) });
            return stok;
        }

        [Fact]
        public void StokEkstrelerCarryTheRemainingQuantity()
        {
            var stok = StokHareketli(0);
            var r = Api.Post($"ws_api/rapor/YoneticiStokEkstre?stokno={stok}", new { PageNumber = 0, RequestCount = 10 });
            Assert.True((bool)r["Status"], (string)r["Message"]);
            // Remaining quantity is 10 after the entry and 10 − 4 = 6 after the exit.
            Assert.Equal(new[] { 10m, 6m }, r["Data"].AsArray().Select(x => (decimal)x["kmiktar"]));

            var e = Api.Get($"ws_api/rapor/GetStokEkstre?StokNo={stok}&IlkTarih={DateTime.Today.AddDays(-1):yyyy-MM-dd}&SonTarih={DateTime.Today:yyyy-MM-dd}");
            Assert.True((bool)e["Status"], (string)e["Message"]);
            var satir = Assert.Single(e["Data"].AsArray());
            // The range starts yesterday, so only the exit shows, yet its remaining quantity of 6
            // includes the earlier entry. Values come back as strings with two decimals.
            Assert.Equal(("4.00", "6.00"), ((string)satir["miktar"], (string)satir["kmiktar"]));
        }

        [Fact]
        public void YoneticiDepoGivesInAndOutTotals()
        {
            var depo = Db.NewKey();
            Db.Insert("tb_depo", new { depono = depo, depo_kodu = "D" + depo, depo_adi = "Yan Depo" });
            StokHareketli(depo);
            var r = Api.Get("ws_api/rapor/GetYoneticiDepo");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var satirlar = r["Data"].AsArray().Where(x => (int)x["Arefno"] == depo).ToDictionary(x => (string)x["Tip"], x => (decimal)x["Total"]);
            // Tip 1 and 2 are the tutar totals of entries and exits, and Tip 3 and 4 are their
            // net_tutar totals.
            Assert.Equal((100m, 60m, 118m, 70.8m), (satirlar["1"], satirlar["2"], satirlar["3"], satirlar["4"]));
        }

        [Fact]
        public void KasaTeslimAndKasaRaporSumTheCashiersDay()
        {
            // A fixed day that no other test here seeds, so the cashier's totals hold only these
            // two sales.
            var gun = new DateTime(2037, 4, 5);
            var u = Kullanici("Zeynep", "Demir");
            Data.Satis(773, gun, 40, kasano: Data.Kasa("K"), ekleyen: u);
            Data.Satis(773, gun, 25, bankano: Data.Banka("B"), ekleyen: u);

            var t = Api.Get("ws_api/rapor/GetYoneticiKasaTeslim?tarih=2037-04-05");
            Assert.True((bool)t["Status"], (string)t["Message"]);
            var satir = t["Data"].AsArray().Single(x => (string)x["Title"] == "Zeynep Demir");
            // Cash is 40 from the cash box sale and card is 25 from the bank sale, giving 2
            // receipts and a total of 65. The row is titled with the user's first and last name.
            Assert.Equal((40m, 25m, 2, 65m), ((decimal)satir["nakit"], (decimal)satir["kkart"], (int)satir["adet"], (decimal)satir["Total"]));

            var k = Api.Get("ws_api/rapor/KasaRapor?date=2037-04-05");
            // KasaRapor gives the same 65 turnover for this user and day.
            Assert.Equal(65m, (decimal)k["Data"].AsArray().Single(x => (string)x["kullanici_adi"] == "Zeynep Demir")["ciro"]);
        }

        [Fact]
        public void KasaHaftalikTakesTheLastWeek()
        {
            var kasa = Data.Kasa("Haftalık Kasa");
            Data.Hareket(150, DateTime.Today.AddDays(-390), 99, kasano: kasa);
            Data.Hareket(150, DateTime.Today.AddDays(-10), 99, kasano: kasa);
            Data.Hareket(150, DateTime.Today.AddDays(-3), 15, kasano: kasa);
            var r = Row(Api.Get("ws_api/rapor/GetYoneticiKasaHaftalik"), "Arefno", kasa);
            Assert.Equal(15m, (decimal)r["Total"]);
            // The movements 390 and 10 days back fall outside the week, so only the 15 from three
            // days back counts, dated that day.
            Assert.Equal(DateTime.Today.AddDays(-3), (DateTime)r["Tarih"]);
        }

        [Fact]
        public void KasaAndBankaEkstreCarryBalanceAndOpening()
        {
            var kasa = Data.Kasa("Ekstre Kasası");
            Data.Hareket(150, DateTime.Today.AddDays(-10), 100, kasano: kasa);
            Data.Satis(773, DateTime.Today.AddDays(-2), 50, kasano: kasa);
            Data.Hareket(150, DateTime.Today.AddDays(-1), 20, kasano: kasa, gcTip: 1);
            var tarihler = $"IlkTarih={DateTime.Today.AddDays(-5):yyyy-MM-dd}&SonTarih={DateTime.Today:yyyy-MM-dd}";

            var k = Api.Get($"ws_api/rapor/GetKasaEkstre?KasaNo={kasa}&{tarihler}");
            Assert.True((bool)k["Status"], (string)k["Message"]);
            // The range starts five days back, so the 100 from ten days back becomes the opening
            // balance (devir) on every row. The sale of 50 then gives 150, and the exit of 20
            // gives 130.
            Assert.Equal(new[] { 150m, 130m }, k["Data"].AsArray().Select(x => (decimal)x["bakiye"]));
            Assert.All(k["Data"].AsArray(), x => Assert.Equal(100m, (decimal)x["devir"]));

            var banka = Data.Banka("Ekstre Bankası");
            Data.Hareket(146, DateTime.Today.AddDays(-9), 70, bankano: banka);
            Data.Satis(773, DateTime.Today.AddDays(-1), 30, bankano: banka);
            var b = Api.Get($"ws_api/rapor/GetBankaEkstre?BankaNo={banka}&{tarihler}");
            Assert.True((bool)b["Status"], (string)b["Message"]);
            var satir = Assert.Single(b["Data"].AsArray());
            // Bank: opening balance 70 from nine days back, the sale of 30 as borc, and a balance
            // of 100.
            Assert.Equal((30m, 100m, 70m), ((decimal)satir["borc"], (decimal)satir["bakiye"], (decimal)satir["devir"]));
        }

        [Fact]
        public void BankaNakitRaporListsCollections()
        {
            var gun = new DateTime(2037, 6, 7);
            var satici = Db.NewKey();
            Db.Insert("tb_satici", new { saticino = satici, satici_adi = "Can", satici_soyadi = "Er" });
            var cari = Data.Cari("Tahsilat Müşterisi");
            Data.Hareket(145, gun, 30, carino: cari, kasano: Data.Kasa("Tahsil Kasası"), saticino: satici);
            Data.Hareket(146, gun, 45, carino: cari, bankano: Data.Banka("Tahsil Bankası"), saticino: satici);

            var r = Api.Get("ws_api/rapor/BankaNakitRapor?date=2037-06-07");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            // Keeps this customer's rows, whose title comes back in barkodu, and orders them by
            // tipi: 145 cash first, then 146 bank.
            var satirlar = r["Data"].AsArray().Where(x => (string)x["barkodu"] == "Tahsilat Müşterisi").OrderBy(x => (int)x["tipi"]).ToList();
            // fis_not holds the cash box or bank name, and satici holds the salesperson's first
            // and last name.
            Assert.Equal(("Tahsil Kasası", 30m, "Can Er"), ((string)satirlar[0]["fis_not"], (decimal)satirlar[0]["tutar"], (string)satirlar[0]["satici"]));
            Assert.Equal(("Tahsil Bankası", 45m), ((string)satirlar[1]["fis_not"], (decimal)satirlar[1]["tutar"]));
        }

        [Fact]
        public void YoneticiAnasayfaBuildsEveryCard()
        {
            var gun = new DateTime(2037, 8, 9);
            // The cashier-cancel card sums this dr_tip 1 row of 13.5 on that day.
            Db.Insert("te_fis_detay", new { tipi = 773, fisno = Db.NewKey(), dr_tip = 1, net_tutar = 13.5m, tarih = gun });
            Data.Satis(773, DateTime.Today, 10, kasano: Data.Kasa("K"));
            Db.Scalar("delete from tb_cari where kart_tip=1"); // no customer cards: their balance card sums nothing

            var r = Api.Get("ws_api/rapor/GetYoneticiAnasayfa?tarih=2037-08-09");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            // Cards are keyed by title plus ToplamDevami, which tells apart cards that share a
            // title.
            var kart = r["Data"].AsArray().ToDictionary(x => (string)x["Baslik"] + (string)x["ToplamDevami"], x => (decimal)x["Toplam"]);
            // The product card counts every tb_stok row.
            Assert.Equal(Convert.ToDecimal(Db.Scalar("select count(*) from tb_stok")), kart["ÜRÜN LİSTESİ Ürün"]);
            Assert.Equal(13.5m, kart["KASİYER İPTAL"]);
            Assert.Equal(0m, kart["MÜŞTERİ BAKİYE LİSTESİ Müşteri"]);
            // At least today's cash sale of 10; other tests' sales may add more.
            Assert.True(kart["TOPLAM NAKİT"] >= 10m);
            // The open-account total is turnover minus the card and cash totals.
            Assert.Equal(kart["CİRO KART NAKİT"] - kart["TOPLAM KART"] - kart["TOPLAM NAKİT"], kart["TOPLAM AÇIK HESAP"]);
        }

        [Fact]
        public void GetCEkstrePagesTheStatementTable()
        {
            Data.Satis(773, DateTime.Today, 5, carino: Data.Cari("Sayfa"), pesin: 0);
            var r = Api.Get("ws_api/rapor/getcekstre?page=0");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var toplam = Convert.ToInt32(Db.Scalar("select count(*) from tb_cekstre"));
            Assert.Equal(toplam, (int)r["TotalCount"]);
            // Page 0 holds at most 1000 rows.
            Assert.Equal(Math.Min(1000, toplam), (int)r["Count"]);
        }
    }
}
