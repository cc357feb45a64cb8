/*
 * Maps a row of the tb_cari table for Dapper.Contrib through the Table attribute. Every column is
 * a string except the date and time columns, which are Nullable<DateTime>, so a missing date stays
 * null instead of DateTime.MinValue. Numeric meaning in the string columns has to be parsed by the
 * code that uses them. m_tb_cari derives from this class, so these columns are shared with it.
 */
using Dapper.Contrib.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ws_api
{
    [Table("tb_cari")]
	public  class tb_cari
	{
		/// <summary>
		/// The identifying columns, such as carino, subeno and cari_kodu, are plain strings like
		/// the rest, with no key attribute on them.
		/// </summary>
		public string carino { get; set; }
		public string subeno { get; set; }
		public string cari_kodu { get; set; }
		public string cari_unvani { get; set; }
		public string yetkili { get; set; }
		public string yetkili_tanim { get; set; }
		public string iptal { get; set; }
		public string durum { get; set; }
		public string kart_tip { get; set; }
		public string cari_tip { get; set; }
		public string tc_kimlikno { get; set; }
		public string ust_carino { get; set; }
		public string ref_carino { get; set; }
		public string alis_fiyatno { get; set; }
		public string satis_fiyatno { get; set; }
		public string flistno { get; set; }
		public string alis_odm { get; set; }
		public string satis_odm { get; set; }
		public string alis_isk { get; set; }
		public string satis_isk { get; set; }
		public string dovizno { get; set; }
		public string stopaj_oran { get; set; }
		public string puan_oran { get; set; }
		public string ihbarno { get; set; }
		public string teminat { get; set; }
		public string risk_tutar { get; set; }
		public string risk_kontrol { get; set; }
		public string adres_sirano { get; set; }
		public string grup_koduC { get; set; }
		public string ozel_koduC { get; set; }
		public string rapor_grupC { get; set; }
		public string ana_grupC { get; set; }
		public string tali_grupC { get; set; }
		public string alt_grupC { get; set; }
		public string bolge_kodu { get; set; }
		public string yetki_kodu { get; set; }
		public string aktif_satici { get; set; }
		public string rut_gunu { get; set; }
		public string ziyaret_gunu { get; set; }
		public string e_fatura { get; set; }
		public string e_irsaliye { get; set; }
		public string e_arsiv { get; set; }
		public string e_kurum { get; set; }
		public string fatura_unvan { get; set; }
		public string posta_kutu { get; set; }
		public string posta_kutu_irs { get; set; }
		public string senaryo_fat { get; set; }
		public string senaryo_irs { get; set; }
		public string web_sifre { get; set; }
		public string parcali_d { get; set; }
		public string acik_hesap { get; set; }
		public string taksit_adet { get; set; }
		public string gecikme_hes { get; set; }
		public string opsiyon_gun { get; set; }
		/// <summary>
		/// evlilik_tarih is one of several nullable date columns here; the others are giris_tarih,
		/// cikis_tarih, giris_saat and cikis_saat.
		/// </summary>
		public Nullable<System.DateTime> evlilik_tarih { get; set; }
		public string cocuk_adet { get; set; }
		public string cinsiyet { get; set; }
		public string gorevno { get; set; }
		public string egitimno { get; set; }
		public string referansno { get; set; }
		public string abone_bayi { get; set; }
		public string bayi_adet { get; set; }
		public string bayi_fiyat { get; set; }
		public string kisi_adet { get; set; }
		public string aciklama { get; set; }
		public string calisma_yili { get; set; }
		public string aylik_gelir { get; set; }
		/// <summary>
		/// giris_tarih and cikis_tarih hold full DateTime values, and so do giris_saat and
		/// cikis_saat further down.
		/// </summary>
		public Nullable<System.DateTime> giris_tarih { get; set; }
		public Nullable<System.DateTime> cikis_tarih { get; set; }
		public string is_gun { get; set; }
		public string is_saat { get; set; }
		public string mesai_gun { get; set; }
		public string mesai_saat { get; set; }
		public string mesai_gun_k { get; set; }
		public string mesai_saat_k { get; set; }
		public Nullable<System.DateTime> giris_saat { get; set; }
		public Nullable<System.DateTime> cikis_saat { get; set; }
		/// <summary>
		/// ekleyen, duzelten and silen are each followed by a nullable date column: ekleme_tarih,
		/// duzeltme_tarih and silme_tarih.
		/// </summary>
		public string ekleyen { get; set; }
		public Nullable<System.DateTime> ekleme_tarih { get; set; }
		public string duzelten { get; set; }
		public Nullable<System.DateTime> duzeltme_tarih { get; set; }
		public string silen { get; set; }
		public Nullable<System.DateTime> silme_tarih { get; set; }
		/// <summary>
		/// The columns from here to the end of the class are all strings as well.
		/// </summary>
		public string epostaC { get; set; }
		public string vergi_no { get; set; }
		public string cari_fiyat { get; set; }
		public string vergi_daire { get; set; }

	}
}
