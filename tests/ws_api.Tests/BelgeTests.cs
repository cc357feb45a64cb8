/*
 * Tests the back end's printer list, test page, label printing and PDF endpoints over HTTP,
 * seeding rows with Db. A print is detected by counting files in $HOME/PDF before the call and
 * polling until the count changes. A generated PDF is checked by reading the file written under
 * the app root's Pdf folder. Belge rewrites the e-document flags of the customer row it gets from
 * Data.Cari and adds a header and one line under a fresh key, so each test gets its own ettn_no.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace ws_api.Tests
{
    /// <summary>Printers, the test page, labels and the invoice / dispatch-note PDFs.</summary>
    public class BelgeTests
    {
        /// <summary>
        /// Falls back to /root when HOME is unset.
        /// </summary>
        static string PdfKlasoru => Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");

        /// <summary>
        /// A missing folder counts as zero files, so the first print ever still shows up as one
        /// more file.
        /// </summary>
        static int Basilan() => Directory.Exists(PdfKlasoru) ? Directory.GetFiles(PdfKlasoru).Length : 0;

        static void BasildiMi(int onceki)
        {
            // Polls at most 150 times at 200 ms, about 30 seconds, and stops as soon as the count
            // moves off the earlier value.
            for (var i = 0; i < 150 && Basilan() == onceki; i++) Thread.Sleep(200);
            // Demands exactly one new file: no file, or two, fails the test.
            Assert.Equal(onceki + 1, Basilan());
        }

        [Fact]
        public void GetDosyaYaziciListsDesignsAndPrinters()
        {
            // Tasarim=0 is expected to list the label design together with the printers, PDF among
            // them.
            var etiket = Api.Get("ws_api/dsyz/GetDosyaYazici?KullaniciID=1&Tasarim=0");
            Assert.True((bool)etiket["Status"], (string)etiket["Message"]);
            Assert.Contains("Etiket", etiket["Data"]["Tasarimlar"].AsArray().Select(t => (string)t));
            Assert.Contains("PDF", etiket["Data"]["Yazicilar"].AsArray().Select(t => (string)t));

            var cari = Api.Get("ws_api/dsyz/GetDosyaYazici?KullaniciID=1&Tasarim=1");
            Assert.Contains("CariEkstre", cari["Data"]["Tasarimlar"].AsArray().Select(t => (string)t));
            // Tasarim=1 lists the customer-statement design but no printers.
            Assert.Empty(cari["Data"]["Yazicilar"].AsArray());
        }

        [Fact]
        public void SinamaYazdirPrintsTheTestPage()
        {
            var onceki = Basilan();
            var r = Api.Get("ws_api/dsyz/SinamaYazdir?KullaniciID=1&Yazici=PDF");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            BasildiMi(onceki);

            // An unknown printer name gives Status false rather than an HTTP error, which Api.Get
            // would throw on.
            Assert.False((bool)Api.Get("ws_api/dsyz/SinamaYazdir?KullaniciID=1&Yazici=YOK")["Status"]);
        }

        [Fact]
        public void YazdirPrintsTheStockLabel()
        {
            var onceki = Basilan();
            var r = Api.Get($"ws_api/dsyz/Yazdir?KullaniciID=1&StokNo={Data.Stok("Etiketli Ürün")}&Tasarim=Etiket&Yazici=PDF");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            BasildiMi(onceki);

            // An unknown design name is refused in the same way.
            Assert.False((bool)Api.Get($"ws_api/dsyz/Yazdir?KullaniciID=1&StokNo=1&Tasarim=YokTasarim&Yazici=PDF")["Status"]);
        }

        /// <summary>A document with one line for a customer with the given e-document settings; answers its ettn_no.</summary>
        static string Belge(int tipi, int eFatura = 0, int senaryoFat = 0, int eArsiv = 0, int eIrsaliye = 0, int senaryoIrs = 0)
        {
            var cari = Data.Cari("Belge Müşterisi");
            // Every call writes all five flags, so settings left by an earlier call never carry
            // over; omitted arguments become 0.
            Db.Scalar("update tb_cari set e_fatura=$1, senaryo_fat=$2, e_arsiv=$3, e_irsaliye=$4, senaryo_irs=$5 where carino=$6", eFatura, senaryoFat, eArsiv, eIrsaliye, senaryoIrs, cari);
            var fisno = Db.NewKey();
            // With key 100000 this gives ETTN-100000 and belge_no GIB100000.
            var ettn = "ETTN-" + fisno;
            // The header total of 118 matches the single line: 100 plus 18 percent VAT.
            Db.Insert("tb_stok_fis", new { tipi, fisno, carino = cari, tarih = DateTime.Today, ettn_no = ettn, belge_no = "GIB" + fisno, net_tutar = 118m });
            Db.Insert("tb_stok_fis_detay", new { tipi, fisno, sirano = 1, stokno = Data.Stok("Belge Urunu"), miktar = 1m, tutar = 100m, kdv_orn = 18m, kdv_tutar = 18m, net_tutar = 118m });
            return ettn;
        }

        static void PdfOlustu(string ettn)
        {
            var r = Api.Get($"ws_api/pdf/PdfOlustur?KullaniciID=1&ettn_no={ettn}");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            // ReadAllText throws when no file was written, which fails the test.
            var pdf = File.ReadAllText(Path.Combine(Api.Root, "Pdf", ettn + ".pdf"));
            Assert.StartsWith("%PDF", pdf);
            // The product name has to appear as plain text in the PDF bytes.
            Assert.Contains("Belge Urunu", pdf);
        }

        [Fact]
        public void PdfOlusturWritesTheEArchiveInvoice() => PdfOlustu(Belge(761));

        /// <summary>
        /// Type 761 again, now with the customer's e-invoice flag and scenario set to 1.
        /// </summary>
        [Fact]
        public void PdfOlusturWritesTheEInvoice() => PdfOlustu(Belge(761, eFatura: 1, senaryoFat: 1));

        [Fact]
        public void PdfOlusturWritesTheDispatchNote() => PdfOlustu(Belge(764, eIrsaliye: 1, senaryoIrs: 1));

        [Fact]
        public void PdfOlusturRefusesWhatItCannotPrint()
        {
            // A fresh key guarantees that no document carries this ettn_no.
            var yok = Api.Get("ws_api/pdf/PdfOlustur?KullaniciID=1&ettn_no=YOK-" + Db.NewKey());
            Assert.False((bool)yok["Status"]);
            Assert.StartsWith("Fatura bilgisi bulunamadı", (string)yok["Message"]);

            // Type 773 is expected to come back with the message "Tip Yok".
            Assert.Equal("Tip Yok", (string)Api.Get($"ws_api/pdf/PdfOlustur?KullaniciID=1&ettn_no={Belge(773)}")["Message"]);

            // e_arsiv=1 with the other flags at 0 is refused with a message naming EARSIVFATURA.
            var arsivsiz = Api.Get($"ws_api/pdf/PdfOlustur?KullaniciID=1&ettn_no={Belge(761, eArsiv: 1)}");
            Assert.False((bool)arsivsiz["Status"]);
            Assert.Contains("EARSIVFATURA", (string)arsivsiz["Message"]);

            // e_irsaliye=1 with senaryo_irs left at 0 is expected to mention TEMELIRSALIYE.
            var senaryosuz = Api.Get($"ws_api/pdf/PdfOlustur?KullaniciID=1&ettn_no={Belge(764, eIrsaliye: 1)}");
            Assert.Contains("TEMELIRSALIYE", (string)senaryosuz["Message"]);
        }

        [Fact]
        public void PdfOlusturWithEArchiveOffWritesNothing()
        {
            var ettn = Belge(761);
            // The flag is global for every later test. The finally block sets it back to 1 even
            // when an assert throws.
            Db.Scalar("update tb_parametre set earsiv_var=0");
            try
            {
                Assert.False((bool)Api.Get($"ws_api/pdf/PdfOlustur?KullaniciID=1&ettn_no={ettn}")["Status"]);
                Assert.False(File.Exists(Path.Combine(Api.Root, "Pdf", ettn + ".pdf")));
            }
            finally
            {
                Db.Scalar("update tb_parametre set earsiv_var=1");
            }
        }
    }
}
