/*
 * Pairs one tb_stok record with its list of tb_fiyat rows.
 */
using System.Collections.Generic;
using System.Web;

namespace ws_api
{
    public class MdlStokKayit
    {
        public tb_stok Stok { get; set; }
        public List<tb_fiyat> FiyatList { get; set; }
    }
}
