/*
 * Extends tb_cari and maps to the same tb_cari table with extra display values. Every added
 * property is marked Write(false), so Dapper.Contrib leaves it out of inserts and updates. These
 * fields can therefore be filled by queries that join other data, and they are never written back
 * to tb_cari.
 */
using Dapper.Contrib.Extensions;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ws_api
{
    [Table("tb_cari")]
    public class m_tb_cari : tb_cari
    {
        /// <summary>
        /// Write(false) on this property and each one below keeps it out of the columns
        /// Dapper.Contrib writes.
        /// </summary>
        [Write(false)]
        public string kullaniciD { get; set; }
        [Write(false)]
        public string borc { get; set; }
        [Write(false)]
        public string alacak { get; set; }
        [Write(false)]
        public string bakiye { get; set; }
        [Write(false)]
        public string bakiye_tip { get; set; }
        [Write(false)]
        public string satici_kodu { get; set; }
        [Write(false)]
        public string satici_adi { get; set; }
        [Write(false)]
        public string satici_soyadi { get; set; }
        [Write(false)]
        public string telefon_cep { get; set; }
        [Write(false)]
        public string telefon_is { get; set; }
        [Write(false)]
        public string adres1 { get; set; }
        [Write(false)]
        public string adres2 { get; set; }
        [Write(false)]
        public string grup_adiC { get; set; }
        [Write(false)]
        public string il { get; set; }
        [Write(false)]
        public string ilno { get; set; }
        [Write(false)]
        public string ilce { get; set; }
        [Write(false)]
        public string ilceno { get; set; }
    }
}
