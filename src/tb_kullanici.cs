/*
 * Holds one user row with initialized defaults. String fields start as "" and most Nullable<int>
 * fields start at 0, so an unset field shows as empty or zero rather than null.
 */
using System;
using System.Web;

namespace ws_api
{
    public class tb_kullanici
    {
		public int kullanicino { get; set; }
		public string kodu { get; set; } = "";
		public string sifre { get; set; } = "";
		public string adi { get; set; } = "";
		public string soyadi { get; set; } = "";
		/// <summary>
		/// saticino defaults to "-1", not "" like the other strings.
		/// </summary>
		public string saticino { get; set; } = "-1";
		public string islem_kod { get; set; } = "";
		public string kullanici_yetki { get; set; } = "";
		public Nullable<int> aktif_depo { get; set; } = 0;
		public Nullable<int> depono { get; set; } = 0;
		public Nullable<int> guncel_doviz { get; set; } = 0;
		public Nullable<int> depono_i { get; set; } = 0;
		public Nullable<int> e_firma { get; set; } = 0;
		public Nullable<int> ozel_yetki { get; set; } = 0;
		public Nullable<int> earsiv_var { get; set; } = 0;
		public Nullable<int> isim_gir { get; set; } = 0;
		public Nullable<int> indirim_gir { get; set; } = 0;
		public string kasano { get; set; } = "";
		public string bankano { get; set; } = "";
		public string carino { get; set; } = "";
		public string cari_unvani { get; set; } = "";
		public string fiyat_yetki { get; set; } = "";
		/// <summary>
		/// pos_islem and pos_yetki have no initializer, so they stay null until assigned.
		/// </summary>
		public Nullable<long> pos_islem { get; set; }
		public Nullable<long> pos_yetki { get; set; }
        
    }
}
