/*
 * Drives the ws_api endpoints end to end. Each test seeds rows through the Data and Db helpers,
 * calls Api.Get or Api.Post, and checks the Status, Message and Data fields of the JSON reply,
 * sometimes also reading the database or the files the service writes. Siparis and
 * CariWithStatement are seeders shared by several tests, and each call creates fresh rows, so
 * tests don't depend on one another's data.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ws_api.Tests
{
    /// <summary>Jobs that go through the ws_mobel web service.</summary>
    public class WsTests
    {
        [Fact]
        public void LisansKontrolIsRefused()
        {
            // For this device id, the licence check must answer with Status false and a message
            // starting with LSFirma.
            var r = Api.Post("ws_api/lisans/kontrol?deviceid=ABC-123", null);
            Assert.False((bool)r["Status"]);
            Assert.StartsWith("LSFirma", (string)r["Message"]);
        }

        [Fact]
        public void CariKayitCreatesTheCustomerAndReadsItBack()
        {
            var r = Api.Post("ws_api/cari/CariKayit", new
            {
                kullaniciD = "1", cari_unvani = "Deniz Gıda", il = "Bursa", ilno = "16", ilce = "Nilüfer", ilceno = "5",
                adres1 = "Zambak Sok. 3", telefon_cep = "5550001122", vergi_daire = "Uludağ", vergi_no = "1234567890"
            });
            // Message is passed as the assertion text so that a refusal shows the server's reason.
            // On success the same field carries the new carino as a string, which is checked
            // below.
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var cari = Assert.Single(r["Data"].AsArray());
            Assert.Equal(("Deniz Gıda", "Zambak Sok. 3", "Bursa"), ((string)cari["cari_unvani"], (string)cari["adres1"], (string)cari["il"]));
            Assert.Equal(((int)cari["carino"]).ToString(), (string)r["Message"]);
        }

        [Fact]
        public void GetStokLogoFindsTheBarcode()
        {
            var stok = Data.Stok("Zeytinyağı", "BRK" + Db.NewKey());
            var barkod = (string)Db.Scalar("select barkodu from tb_stok where stokno=$1", stok);
            var r = Api.Get($"ws_api/Ozel/GetStokLogo?Barkod={barkod}");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal(stok, (int)Assert.Single(r["Data"].AsArray())["stokno"]);

            // An unknown barcode gives Status false and no Data value.
            var yok = Api.Get("ws_api/Ozel/GetStokLogo?Barkod=YOK-" + Db.NewKey());
            Assert.False((bool)yok["Status"]);
            Assert.Null(yok["Data"]);
        }

        /// <summary>
        /// Seeds a tipi 421 header for a new customer, dated today, with one line of 12 units of a
        /// new stock item. It returns the header and stock numbers for the tests to look up.
        /// </summary>
        static (int fisno, int stok) Siparis()
        {
            var fisno = Db.NewKey();
            var stok = Data.Stok("Makarna");
            Db.Insert("tb_stok_fis", new { tipi = 421, fisno, carino = Data.Cari("Sipariş Veren"), tarih = DateTime.Today });
            Db.Insert("tb_stok_fis_detay", new { tipi = 421, fisno, sirano = 1, stokno = stok, miktar = 12m });
            return (fisno, stok);
        }

        [Fact]
        public void GetSiparisListeLogoListsOrdersAndLines()
        {
            var (fisno, stok) = Siparis();
            var liste = Api.Get("ws_api/Ozel/GetSiparisListeLogo");
            Assert.True((bool)liste["Status"], (string)liste["Message"]);
            Assert.Contains(liste["Data"].AsArray(), s => (int)s["fisno"] == fisno && (string)s["cari_unvani"] == "Sipariş Veren");

            // With FisNo the same endpoint returns that header's lines instead of the header list,
            // and Data[0] is the single seeded line.
            var detay = Api.Get($"ws_api/Ozel/GetSiparisListeLogo?FisNo={fisno}");
            Assert.True((bool)detay["Status"], (string)detay["Message"]);
            Assert.Equal((stok, 12m), ((int)detay["Data"][0]["stokno"], (decimal)detay["Data"][0]["miktar"]));
        }

        [Fact]
        public void TeFisDetayKayitOfAnOrderRecordsTheShipment()
        {
            var (fisno, stok) = Siparis();
            // stokno and miktar are sent as strings, while sip_fisno and sip_sirano point at the
            // seeded line. Posting 5 of the 12 units must leave a tb_siparis_sevk total of 5 for
            // that header.
            var r = Api.Post("ws_api/data/te_fis_detay_kayit", new[] { new { tipi = 421, sip_fisno = fisno, sip_sirano = 1, stokno = stok.ToString(), miktar = "5" } });
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal(5m, Db.Scalar("select sum(miktar) from tb_siparis_sevk where fisno=$1", fisno));
        }

        /// <summary>
        /// Builds a customer with a tipi 773 sale of 100 forty days ago, with pesin 0, and a tipi
        /// 145 movement of 30 through a new cash box yesterday.
        /// </summary>
        static int CariWithStatement()
        {
            var cari = Data.Cari("Ekstreli");
            Data.Satis(773, DateTime.Today.AddDays(-40), 100, carino: cari, pesin: 0, stokno: Data.Stok("Çay"));
            Data.Hareket(145, DateTime.Today.AddDays(-1), 30, carino: cari, kasano: Data.Kasa("K"));
            return cari;
        }

        [Fact]
        public void GetCariEkstreGivesTheStatement()
        {
            var cari = CariWithStatement();
            var r = Api.Get($"ws_api/rapor/GetCariEkstre?CariNo={cari}");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            // The running balance is 100 after the sale, then 100 − 30 = 70 after the movement.
            Assert.Equal(new[] { 100m, 70m }, r["Data"].AsArray().Select(x => (decimal)x["bakiye"]));

            var bos = Api.Get($"ws_api/rapor/GetCariEkstre?CariNo={Data.Cari("Hareketsiz")}");
            Assert.False((bool)bos["Status"]);
            Assert.Equal("Cariye Ait Ekstre Bulunamadı", (string)bos["Message"]);
        }

        [Fact]
        public void GetCariYaslandirmaAgesTheOpenDebt()
        {
            var cari = CariWithStatement();
            var r = Api.Get($"ws_api/rapor/getcariyaslandirma?carino={cari}");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var satir = Assert.Single(r["Data"].AsArray());
            // Ageing leaves one row: the 70 still open, counted from the sale 40 days back.
            Assert.Equal((70m, 40), ((decimal)satir["kalan"], (int)satir["gun"]));
        }

        [Fact]
        public void GetCariEkstreDetayListsTheDocumentLines()
        {
            var stok = Data.Stok("Kahve");
            // A sale of two units for 64 today. Its Tipi and FisNo pick out the document, whose
            // only line must carry the stock item.
            var fisno = Data.Satis(773, DateTime.Today, 64, carino: Data.Cari("Detaylı"), stokno: stok, miktar: 2);
            var r = Api.Get($"ws_api/rapor/GetCariEkstreDetay?Tipi=773&FisNo={fisno}");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal(stok, (int)Assert.Single(r["Data"].AsArray())["stokno"]);
        }

        [Fact]
        public void CariEkstrePdfLandsInPdf()
        {
            var cari = CariWithStatement();
            // The customer is addressed by "C" plus its number, and the PDF is expected under Pdf,
            // named after that code.
            var kodu = "C" + cari;
            var r = Api.Get($"ws_api/pdf/cariekstrepdf?carikodu={kodu}&tasarim=CariEkstre");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var pdf = File.ReadAllText(Path.Combine(Api.Root, "Pdf", kodu + ".pdf"));
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("Ekstreli", pdf);
            // The friCariSec report folder must hold no PDF afterwards, so the output lands only
            // in the Pdf folder.
            Assert.Empty(Directory.GetFiles(Path.Combine(Api.Root, "Tasarim", "frxRapor", "friCariSec"), "*.pdf"));

            var yok = Api.Get($"ws_api/pdf/cariekstrepdf?carikodu=YOK{cari}&tasarim=CariEkstre");
            Assert.False((bool)yok["Status"]);
            Assert.Contains("Cari bulunamadı", (string)yok["Message"]);
        }
    }
}
