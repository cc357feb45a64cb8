/*
 * Exercises the courier endpoints on one seeded order. Siparis creates a courier, a customer with
 * address row 1, a sale assigned to that courier, and a te_arayan row holding the order's state
 * and a JSON delivery address. The tests list couriers, list a courier's orders by state and day
 * through the saticino header, read the delivery address and change the state.
 */
using System;
using System.Linq;
using Xunit;

namespace ws_api.Tests
{
    public class KuryeTests
    {
        /// <summary>A courier, a customer with an address and an invoice (761) waiting in state 1 for that courier.</summary>
        static (int satici, int fisno, int cari) Siparis()
        {
            var satici = Db.NewKey();
            Db.Insert("tb_satici", new { saticino = satici, satici_kodu = "KRY" + satici, satici_adi = "Ali", yetki_kodu = "KURYE" });
            var cari = Data.Cari("Sipariş Müşterisi");
            Db.Insert("tb_adres", new { refno = cari, tablo = 101, sirano = 1, tanim = "Ev", adres1 = "Çiçek Sok. 5" });
            var fisno = Data.Satis(761, DateTime.Today, 55, carino: cari, kasano: 1);
            // Assigns the sale to the courier on both of its rows and points it at address 1, the
            // row inserted above.
            Db.Scalar("update te_fis_detay set saticino=$1, aktif_adres=1, ettn_no='E'||fisno where fisno=$2", satici, fisno);
            // islem 1 is the order's state, which the durum filter reads and the state change
            // updates.
            Db.Insert("te_arayan", new { tipi = 761, fisno, saticino = satici, carino = cari, islem = 1, sip_adres = "{\"adres1\":\"Çiçek Sok. 5\",\"il\":\"İzmir\"}" });
            return (satici, fisno, cari);
        }

        [Fact]
        public void GetKullaniciListsCouriers()
        {
            var (satici, _, _) = Siparis();
            var r = Api.Get("kurye/getkullanici");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Contains(r["Data"].AsArray(), s => (int)s["saticino"] == satici);
        }

        [Fact]
        public void GetSiparisListeListsTheCouriersOrdersOfTheDay()
        {
            var (satici, fisno, _) = Siparis();
            var tarih = DateTime.Today.ToString("yyyy-MM-dd");
            var r = Api.Get($"kurye/getsiparisliste?durum=1,2&tarih={tarih}", ("saticino", satici.ToString()));
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var siparis = Assert.Single(r["Data"].AsArray());
            Assert.Equal(fisno, (int)siparis["fisno"]);
            // adres_baslik is the tanim of address 1, the row that aktif_adres names.
            Assert.Equal("Ev", (string)siparis["adres_baslik"]);
            Assert.Equal("Sipariş Müşterisi", (string)siparis["cari_unvani"]);
            // Only the stock line counts here, not the payment row, although Satis writes both.
            Assert.Equal(1, (int)siparis["detay_sayisi"]);

            // The order is in state 1, so state 3 lists nothing.
            Assert.Empty(Api.Get($"kurye/getsiparisliste?durum=3&tarih={tarih}", ("saticino", satici.ToString()))["Data"].AsArray());
        }

        [Fact]
        public void GetSiparisListeWithoutSaticiHeaderFindsNone()
        {
            Siparis();
            // Without the header no courier matches, so the list is empty even though orders
            // exist.
            var r = Api.Get($"kurye/getsiparisliste?durum=1&tarih={DateTime.Today:yyyy-MM-dd}");
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Empty(r["Data"].AsArray());
        }

        [Fact]
        public void GetSiparisAdresReadsTheDeliveryAddress()
        {
            var (satici, fisno, _) = Siparis();
            var r = Api.Get($"kurye/getsiparisadres?fisno={fisno}&tipi=761", ("saticino", satici.ToString()));
            Assert.True((bool)r["Status"], (string)r["Message"]);
            Assert.Equal("Çiçek Sok. 5", (string)r["Data"]["adres1"]);
            // These fields come from the JSON stored in sip_adres.
            Assert.Equal("İzmir", (string)r["Data"]["il"]);
        }

        [Fact]
        public void SiparisDurumDegistirMovesTheOrderAndRecordsIt()
        {
            var (satici, fisno, _) = Siparis();
            var r = Api.Get($"kurye/siparisdurumdegistir?fisno={fisno}&tipi=761&durum=2", ("saticino", satici.ToString()));
            Assert.True((bool)r["Status"], (string)r["Message"]);
            // The state moves from 1 to 2, and a te_islem row with islem 32 records 2 in isdetay.
            Assert.Equal(2, Db.Scalar("select islem from te_arayan where fisno=$1", fisno));
            Assert.Equal(2, Db.Scalar("select isdetay from te_islem where isrefno=$1 and islem=32", fisno));

            // A different courier's header matches no order, so the call fails.
            var yok = Api.Get($"kurye/siparisdurumdegistir?fisno={fisno}&tipi=761&durum=2", ("saticino", (satici + 1).ToString()));
            Assert.False((bool)yok["Status"]);
            Assert.Equal("Güncellenecek Sipariş Bulunamadı!", (string)yok["Message"]);
        }
    }
}
