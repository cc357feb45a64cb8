/*
 * Defines a plain row type that Dapper and Dapper.Contrib map to and from the te_fis_detay table.
 * Each public property matches a column by name: queries fill instances, and Contrib's insert and
 * update helpers read every property back out. The class holds no logic or shared state, so all
 * behaviour comes from the mapper.
 */
namespace ws_api
{
    using System;
    using Dapper;
    using Dapper.Contrib;
    using Dapper.Contrib.Extensions;

    /// <summary>
    /// Dapper.Contrib uses this attribute instead of its default pluralised class name, so renaming
    /// the class leaves the table name unchanged. No property carries a [Key] or [ExplicitKey]
    /// attribute and none is named Id, so Contrib finds no key here and Insert lists every property
    /// as a column.
    /// </summary>
    [Table("te_fis_detay")]
    public class te_fis_detay
    {

        public string posno { get; set; }
        /// <summary>
        /// Non-nullable value properties such as this one hold 0 on a freshly constructed instance.
        /// An Insert therefore writes 0 rather than NULL when the caller leaves them unset, unlike
        /// the int? properties below.
        /// </summary>
        public int tipi { get; set; }
        public string fisno { get; set; }
        /// <summary>
        /// Held as a string, so the value crosses the mapper as text and any arithmetic needs
        /// explicit parsing, unlike float? fields such as miktar_b.
        /// </summary>
        public string miktar { get; set; }
        /// <summary>
        /// Nullable DateTime lets a NULL column come back as null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? tarih { get; set; }
        public int aktarim { get; set; }
        public int entegre { get; set; }
        public int carino { get; set; }
        public string bankano { get; set; }
        public int? subeno { get; set; }
        public string kasano { get; set; }
        public string depono { get; set; }
        public string xdepono { get; set; }
        public int? saticino { get; set; }
        public string stokno { get; set; }
        public string barkodu { get; set; }
        public string seri_kodu { get; set; }
        public string seri_detay { get; set; }
        public string belge_tip { get; set; }
        public string belge_seri { get; set; }
        public string belge_no { get; set; }
        public string ettn_no { get; set; }
        public DateTime? vade_tarih { get; set; }
        public string aciklama { get; set; }
        public string fis_not { get; set; }
        public string dr_tip { get; set; }
        public string ia_tip { get; set; }
        public string gc_tip { get; set; }
        /// <summary>
        /// float is single precision, about seven significant digits. A value such as 1234567.89 is
        /// held as 1234567.875 in every float? property here.
        /// </summary>
        public float? miktar_b { get; set; }
        public int? birimno { get; set; }
        public string katsayi { get; set; }
        public string katsayi2 { get; set; }
        public int? fiyatno { get; set; }
        public float? bfiyat { get; set; }
        public float? btutar { get; set; }
        public float? tutar { get; set; }
        public int? kdv_tip { get; set; }
        public float? kdv_orn { get; set; }
        public float? isk_1 { get; set; }
        public float? isk_2 { get; set; }
        public float? isk_3 { get; set; }
        public float? isk_4 { get; set; }
        public float? isk_5 { get; set; }
        public float? isk_g1 { get; set; }
        public float? isk_g2 { get; set; }
        public float? isk_g3 { get; set; }
        public float? isk_g4 { get; set; }
        public float? isk_g5 { get; set; }
        public float? isk_tutar_1 { get; set; }
        public float? isk_tutar_2 { get; set; }
        public float? isk_tutar_3 { get; set; }
        public float? isk_tutar_4 { get; set; }
        public float? isk_tutar_5 { get; set; }
        public float? isk_tutar_g1 { get; set; }
        public float? isk_tutar_g2 { get; set; }
        public float? isk_tutar_g3 { get; set; }
        public float? isk_tutar_g4 { get; set; }
        public float? isk_tutar_g5 { get; set; }
        public float? isk_tutar { get; set; }
        public float? isk_tutar_g { get; set; }
        public float? ara_tutar { get; set; }
        public float? kdv_tutar { get; set; }
        public float? net_tutar { get; set; }
        public float? net_fiyat { get; set; }
        public int? dovizno { get; set; }
        public float? dkur { get; set; }
        public float? dfiyat { get; set; }
        public string alinan { get; set; }
        /// <summary>
        /// Typed long? while silen is a string, so comparing the two needs a conversion.
        /// </summary>
        public long? ekleyen { get; set; }
        public DateTime? ekleme_tarih { get; set; }
        public string silen { get; set; }
        public DateTime? silme_tarih { get; set; }
        public int? pesin { get; set; }
        public int? kayit { get; set; }
        public int? yz_tip { get; set; }
        public int? sip_yaz { get; set; }
        public int? ipt_yaz { get; set; }
        public long? masano { get; set; }
        public float? otv_orn { get; set; }
        public float? otv_tutar { get; set; }
        public float? stp_orn { get; set; }
        public float? stp_tutar { get; set; }
        public float? sgk_orn { get; set; }
        public float? sgk_tutar { get; set; }
        public float? bor_orn { get; set; }
        public float? bor_tutar { get; set; }
        public float? tev_orn { get; set; }
        public float? tev_tutar { get; set; }
        public int? sip_fisno { get; set; }
        public int? sip_sirano { get; set; }
        public float? sip_miktar { get; set; }
        public long? bag_tipi { get; set; }
        public int? bag_fisno { get; set; }
        public int? isk_tip { get; set; }
        public string satir_not { get; set; }
        public int? kamp_tip { get; set; }
        public int? kamp_arefno { get; set; }
    }
}
