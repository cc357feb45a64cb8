/*
 * Posts rows to the fiş-saving endpoint, then reads the database to check the fisno and document
 * number it assigned.
 */
using System;
using Xunit;

namespace ws_api.Tests
{
    public class DataTests
    {
        [Fact]
        public void TeFisDetayKayitGivesANewFisNo()
        {
            var satir = new { posno = "3", tipi = 761, miktar = "1", stokno = "9", kdv_orn = 180f, net_tutar = 11.8f, tarih = DateTime.Today };
            // Takes the highest fisno of type 761 in either te_fis_detay or tb_stok_fis, or 0 if
            // there is none. Both posted rows should get this value plus one.
            var onceki = Convert.ToInt32(Db.Scalar("select coalesce(greatest((select max(fisno) from te_fis_detay where tipi=761), (select max(fisno) from tb_stok_fis where tipi=761)),0)"));

            var r = Api.Post("ws_api/data/te_fis_detay_kayit", new[] { satir, satir });
            Assert.True((bool)r["Status"], (string)r["Message"]);
            // The rate of 180 that was sent is expected back as 18, and dovizno as 1 although it
            // was not sent.
            Assert.Equal(2L, Db.Scalar("select count(*) from te_fis_detay where tipi=761 and fisno=$1 and kdv_orn=18 and dovizno=1", onceki + 1));
        }

        [Fact]
        public void TeFisDetayKayitNumbersRetailInvoicesByTime()
        {
            var r = Api.Post("ws_api/data/te_fis_detay_kayit", new[] { new { tipi = 773, miktar = "1", stokno = "9", net_tutar = 5f } });
            Assert.True((bool)r["Status"], (string)r["Message"]);
            var belge = (string)Db.Scalar("select belge_no from te_fis_detay where tipi=773 order by arefno desc limit 1");
            // Reads the newest 773 row by arefno. Its belge_no has 14 characters, and the first
            // eight end in the current year.
            Assert.Equal(14, belge.Length);
            Assert.EndsWith(DateTime.Now.ToString("yyyy"), belge.Substring(0, 8));
        }
    }
}
