/*
 * Holds one price row. fiyat is a nullable float and all other fields are strings; no Table
 * attribute maps it.
 */
using System;
using System.Web;

namespace ws_api
{
    public class tb_fiyat
    {
		public string fiyatno { get; set; }
		public string dovizno { get; set; }
		public Nullable<float> fiyat { get; set; }
		public string fiyat_tip { get; set; }
		public string fiyat_adi { get; set; }
		public string fiyat_kodu { get; set; }
		public string oncelik { get; set; }
        
    }
}
