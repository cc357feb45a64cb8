/*
 * Row shape of table tb_adres for Dapper.Contrib. The Table attribute names the table, and each
 * public property pairs with a column of the same name. ilno and ilceno may be null.
 */
using Dapper.Contrib.Extensions;

namespace ws_api.Models
{
    [Table("tb_adres")]
    public class tb_adres
    {
        public int refno { get; set; }
        public int tablo { get; set; }
        public int sirano { get; set; }
        public string tanim { get; set; }
        public string adres1 { get; set; }
        public string adres2 { get; set; }
        public string il { get; set; }
        public int? ilno { get; set; }
        public string ilce { get; set; }
        public int? ilceno { get; set; }
        public string telefon_is { get; set; }
        public string telefon_cep { get; set; }
        public string telefon_ev { get; set; }
    }
}
