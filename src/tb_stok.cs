/*
 * Holds one stock row and is used as the Stok part of MdlStokKayit. kullanici_id, stokno and
 * hizli_menu are non-nullable ints that default to 0. The other integer fields are nullable, and
 * codes, VAT fields and both quantity fields are strings.
 */
using System;
using System.Web;

namespace ws_api
{
    public class tb_stok
    {
		public int kullanici_id { get; set; }
		public int stokno { get; set; }
		public int hizli_menu { get; set; }
		public Nullable<int> grupno { get; set; }
		public Nullable<int> ekleyen { get; set; }
		public Nullable<int> duzelten { get; set; }
		public Nullable<int> aktif_kisim { get; set; }
		public string grup_adiS { get; set; }
		public string grup_koduS { get; set; }
		public string kisim_adi { get; set; }
		public string stok_kodu { get; set; }
		public string alis_kdv { get; set; }
		public string satis_kdv { get; set; }
		public string stok_adi { get; set; }
		public string birimno { get; set; }
		public string birim_kodu { get; set; }
		public string birim_adi { get; set; }
		public string katsayi { get; set; }
		public string katsayi2 { get; set; }
		public string aktif_alis { get; set; }
		public string aktif_satis { get; set; }
		public string aktif_birim { get; set; }
		public string barkodu { get; set; }
		public string kmiktar { get; set; }
		public string Miktar { get; set; }
		/// <summary>
		/// Both prices are nullable doubles, so a missing price stays null rather than 0.
		/// </summary>
		public Nullable<double> alis_fiyat { get; set; }
		public Nullable<double> satis_fiyat { get; set; }
        		

	}
}
