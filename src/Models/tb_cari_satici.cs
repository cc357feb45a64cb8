/*
 * Row shape of table tb_cari_satici, where each property pairs with a same-named column.
 */
using Dapper.Contrib.Extensions;

namespace ws_api.Models
{
    [Table("tb_cari_satici")]
    public class tb_cari_satici
    {
        public int carino { get; set; }
        public int saticino { get; set; }
        public int oncelik { get; set; }
    }
}
