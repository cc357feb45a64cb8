// Test data: rows each test puts into the database, with keys no other test uses.
using System;

namespace ws_api.Tests
{
    public static class Data
    {
        /// <summary>
        /// Inserts an active card (durum 0) whose code is "C" plus its key, so code and key always
        /// match. ekleme_tarih falls back to now when no date is given. Returns the key.
        /// </summary>
        public static int Cari(string unvan, DateTime? ekleme = null, int kartTip = 0)
        {
            var k = Db.NewKey();
            Db.Insert("tb_cari", new { carino = k, cari_kodu = "C" + k, cari_unvani = unvan, kart_tip = kartTip, durum = 0, ekleme_tarih = ekleme ?? DateTime.Now });
            return k;
        }

        public static int Kasa(string adi)
        {
            var k = Db.NewKey();
            Db.Insert("tb_kasa", new { kasano = k, kasa_kodu = "K" + k, kasa_adi = adi, raporla = 1 });
            return k;
        }

        public static int Banka(string adi)
        {
            var k = Db.NewKey();
            Db.Insert("tb_banka", new { bankano = k, banka_kodu = "B" + k, banka_adi = adi, raporla = 1 });
            return k;
        }

        public static int Stok(string adi, string barkod = null)
        {
            var k = Db.NewKey();
            // The barcode defaults to "869" followed by the key, so each stock gets a distinct
            // barcode unless one is passed.
            Db.Insert("tb_stok", new { stokno = k, stok_kodu = "S" + k, stok_adi = adi, barkodu = barkod ?? "869" + k, durum = 0, terminal = 1 });
            return k;
        }

        /// <summary>A POS sale of one line (dr_tip 0) and its payment row (dr_tip 10): pesin 0 = on account, 1 = paid.</summary>
        public static int Satis(int tipi, DateTime tarih, decimal tutar, int carino = 0, int kasano = 0, int bankano = 0,
            int stokno = 0, int pesin = 1, int posno = 0, decimal miktar = 1, int ekleyen = 1)
        {
            // Both rows share this fisno, and each has ekleme_tarih equal to tarih, so date
            // filters treat the sale as entered on its own day. The returned fisno is what tests
            // look up.
            var fisno = Db.NewKey();
            Db.Insert("te_fis_detay", new { posno, tipi, fisno, tarih, ekleme_tarih = tarih, carino, stokno, miktar, dr_tip = 0, gc_tip = 1, net_tutar = tutar, tutar, ekleyen = (long)ekleyen });
            // Only this row holds kasano, bankano and pesin, so anything that sorts sales into
            // cash, card or account reads it. stokno and miktar sit on the stock line only.
            Db.Insert("te_fis_detay", new { posno, tipi, fisno, tarih, ekleme_tarih = tarih, carino, kasano, bankano, pesin, dr_tip = 10, gc_tip = 1, net_tutar = tutar, ekleyen = (long)ekleyen });
            return fisno;
        }

        /// <summary>Money movement: gc_tip 0 = into the cash box / bank (a collection from the customer), 1 = out.</summary>
        public static void Hareket(int tipi, DateTime tarih, decimal tutar, int carino = 0, int kasano = 0, int bankano = 0, int saticino = 0, int gcTip = 0)
        {
            // Each movement gets its own fresh fisno, and nothing is returned.
            Db.Insert("tb_hareket", new { tipi, fisno = Db.NewKey(), tarih, ekleme_tarih = tarih, carino, kasano, bankano, saticino, gc_tip = gcTip, tutar });
        }
    }
}
