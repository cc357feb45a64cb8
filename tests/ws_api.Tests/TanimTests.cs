/*
 * Checks the lookup endpoints against rows the tests insert straight into the database: depot,
 * section and cash-box lists, campaign headers and lines filtered by their date window, and POS
 * lists with the last document number, which is both read and written through the API. Each test
 * draws a key from Db.NewKey, builds its codes from it, and then finds its own rows in the
 * returned Data arrays, so rows already in the tables don't disturb the checks.
 */
using System;
using System.Linq;
using Xunit;

namespace ws_api.Tests
{
    /// <summary>The plain lists: depots, cash boxes, sections, campaigns, POS terminals and their last documents.</summary>
    public class TanimTests
    {
        [Fact]
        public void DepoKasaKisimListsHoldNewRows()
        {
            // Single fails if more than one row in a list carries k, so the key has to be unique
            // in each table.
            var k = Db.NewKey();
            Db.Insert("tb_depo", new { depono = k, depo_kodu = "D" + k, depo_adi = "Ana Depo" });
            Db.Insert("tb_kisim", new { kisimno = k, kisim_kodu = "KS" + k, kisim_adi = "Manav" });
            var kasa = Data.Kasa("Merkez Kasa");

            Assert.Equal("Ana Depo", (string)Api.Get("ws_api/depo/GetDepoList?KullaniciID=1")["Data"].AsArray().Single(d => (int)d["depono"] == k)["depo_adi"]);
            Assert.Equal("Manav", (string)Api.Get("ws_api/kisim/GetKisimList?KullaniciID=1")["Data"].AsArray().Single(d => (int)d["kisimno"] == k)["kisim_adi"]);
            Assert.Equal("Merkez Kasa", (string)Api.Get("ws_api/kasa/GetKasaList?KullaniciID=1")["Data"].AsArray().Single(d => (int)d["kasano"] == kasa)["kasa_adi"]);
        }

        [Fact]
        public void KampanyaListsOnlyRunningCampaigns()
        {
            var k = Db.NewKey();
            // Running means today lies between zaman_ilk and zaman_son: this row spans yesterday
            // to five days ahead, and the next one ended two days ago.
            Db.Insert("te_kampanya", new { arefno = k, kamp_kodu = "AKTIF" + k, zaman_ilk = DateTime.Today.AddDays(-1), zaman_son = DateTime.Today.AddDays(5) });
            Db.Insert("te_kampanya", new { arefno = k + 1, kamp_kodu = "BITTI" + k, zaman_ilk = DateTime.Today.AddDays(-9), zaman_son = DateTime.Today.AddDays(-2) });
            // Campaign lines hang on arefno_b, and only the running campaign's line should come
            // back from the detail list.
            Db.Insert("te_kampanya_detay", new { arefno_b = k, stokno = 1, miktar = 3m });
            Db.Insert("te_kampanya_detay", new { arefno_b = k + 1, stokno = 2, miktar = 4m });

            var liste = Api.Get("ws_api/kampanya/GetKampanyaList")["Data"].AsArray().Select(c => (string)c["kamp_kodu"]).ToList();
            Assert.Contains("AKTIF" + k, liste);
            Assert.DoesNotContain("BITTI" + k, liste);
            var detay = Api.Get("ws_api/kampanya/GetKampanyaDetayList")["Data"].AsArray().Select(d => (int)d["arefno_b"]).ToList();
            Assert.Contains(k, detay);
            Assert.DoesNotContain(k + 1, detay);
        }

        [Fact]
        public void PosListsAndLastDocumentNumbers()
        {
            var k = Db.NewKey();
            Db.Insert("tb_pos", new { posno = k, pos_kodu = "P" + k, arac_plaka = "34 AB " + k, earsiv_seri = "S" + k });
            Db.Insert("tb_sonbelge", new { tipi = 761, posno = k, belge_seri = "S" + k, belge_no = "A000010" });

            Assert.Contains(Api.Get("ws_api/pos/getsubeliste")["Data"].AsArray(), p => (string)p["arac_plaka"] == "34 AB " + k);
            Assert.Contains(Api.Get("ws_api/pos/GetPosList?KullaniciID=1")["Data"].AsArray(), p => (int)p["posno"] == k);
            Assert.Contains(Api.Get("ws_api/pos/GetSonBelge?KullaniciID=1")["Data"].AsArray(), p => (string)p["belge_seri"] == "S" + k);

            // SetSonBelge moves the stored number for serial S{k} from A000010 to A000011. The
            // database read proves the row was actually updated, not just reported as saved.
            Assert.True((bool)Api.Get($"ws_api/pos/SetSonBelge?KullaniciID=1&belge_no=A000011&belge_seri=S{k}")["Status"]);
            Assert.Equal("A000011", Db.Scalar("select belge_no from tb_sonbelge where posno=$1", k));
        }
    }
}
