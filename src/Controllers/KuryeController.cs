/*
 * Serves a mobile client working with sellers whose yetki_kodu is KURYE. It lists those sellers,
 * lists one seller's orders for a date and a set of states, returns an order's stored address, and
 * changes an order's state with a te_islem log row. Every action first calls Load, which builds
 * and connects a new SSirket and publishes it through ALLFUNCTION.sirket; if that fails, the
 * action returns the stored Message without touching the database. The seller number comes from
 * the saticino request header and scopes every order query and update. Results and errors return
 * in a MobileResult, and errors are also written through ConvertF.LogYazX.
 */
using Dapper;
using Newtonsoft.Json;
using PetekKernel;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using ws_api.Models;

namespace ws_api.Controllers
{
    /// <summary>
    /// Routes here sit under kurye, without the ws_api prefix used by the other controllers.
    /// </summary>
    [RoutePrefix("kurye")]
    public class KuryeController : ApiController
    {
        /// <summary>
        /// Holds the failure text from Load; the actions return it when sirket is null.
        /// </summary>
        private string Message { get; set; }
        /// <summary>
        /// Null after a failed Load; every action checks it before querying.
        /// </summary>
        private SSirket sirket { get; set; }
        public KuryeController()
        {

        }

        /// <summary>
        /// Runs at the start of every action. It loads settings into a new SSirket and connects it.
        /// It then stores the instance in the static ALLFUNCTION.sirket, which KullaniciController
        /// also reads, and calls P with a fixed user name.
        /// </summary>
        private void Load()
        {
            try
            {
                sirket = new SSirket(BaglanY.WS, "");
                sirket.LoadIni();
                sirket.Baglan();
                ALLFUNCTION.sirket = sirket;
                P.RaviFirma = ALLFUNCTION.sirket.RaviFirma;
                P.RaviKullanici = "petek";
                new P(sirket).Getir(P.RaviKullanici);

            }
            catch (Exception ex)
            {
                // On any failure sirket is reset to null, which is the signal the actions check; a
                // partly built instance is not kept.
                sirket = null;
                Message = ex.Message + ex.StackTrace;
                ConvertF.LogYazX(ex.ToString());
            }

        }


        [Route("getkullanici")]
        [HttpGet]
        public MobileResult GetKullaniciList()
        {
            var ret = new MobileResult();
            // Load handles its own exceptions and reports failure only through sirket and Message.
            Load();
            try
            {
                if (sirket != null)
                {
                    // Returns every column of sellers whose yetki_kodu is KURYE, as dynamic rows.
                    var sql = @"select * from tb_satici WHERE yetki_kodu='KURYE'";

                    var connection = ALLFUNCTION.GetConnection(Request);
                    var sonuc = connection.Query(sql).ToList();
                    ret.Data = sonuc;
                    ret.Status = true;
                    ret.Message = string.Empty;
                }
                else
                {
                    ret.Status = false;
                    ret.Message = Message;
                    // sirket is null in this branch, so Data is null.
                    ret.Data = sirket;
                    ConvertF.LogYazX(Message);
                }
            }
            catch (Exception ex)
            {
                ret.Status = false;
                ret.Message = ex.Message;
                ret.Data = sirket;
                ConvertF.LogYazX(ex.ToString());
            }

            return ret;
        }

        [Route("getsiparisliste")]
        [HttpGet]
        public MobileResult GetSiparisListe(string durum,string tarih)
        {
            var ret = new MobileResult();
            Load();
            try
            {
                // A missing saticino header leaves "-1". The empty check below therefore fails
                // only when the header is present with an empty first value.
                string saticino = "-1";
                if (Request.Headers.Contains("saticino"))
                {
                    saticino = Request.Headers.GetValues("saticino").First();
                }

                if (sirket != null)
                {
                    if(!string.IsNullOrEmpty(saticino))
                    {
                        // durum is a comma list of states. Empty entries are dropped, and spaces
                        // and single quotes are trimmed, so "'1', '3'," becomes ["1","3"] and a
                        // null durum gives an empty list.
                        var durumlar = (durum ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(d => d.Trim().Trim('\'')).ToList();
                        // Selects detail rows with dr_tip 10 and tipi 764 or 761 on the given
                        // date. OdemeYontemiStr prefers tb_banka.banka_adi and falls back to
                        // tb_kasa.kasa_adi. detay_sayisi counts dr_tip 0 rows that share the same
                        // ettn_no. Although tb_satici and te_arayan are left joins, the WHERE
                        // conditions on their columns drop rows with no matching KURYE seller or
                        // te_arayan row.
                        var sql = @"
            select 
				(tb_adres.tanim)adres_baslik,
				(tb_cari.cari_unvani)cari_unvani,
				(coalesce(tb_banka.banka_adi,tb_kasa.kasa_adi))OdemeYontemiStr,
				(te_arayan.islem)arayan_islem,
				(tb_satici.satici_kodu)satici_kodu,
				(select count(tfdalt.arefno) from te_fis_detay as tfdalt where tfdalt.ettn_no=tfd.ettn_no and tfdalt.dr_tip=0)detay_sayisi,tfd.* 
			from te_fis_detay as tfd 
				left join tb_adres on (tb_adres.refno=tfd.carino and tb_adres.sirano=tfd.aktif_adres)
				left join tb_banka on (tb_banka.bankano=tfd.bankano)
				left join tb_kasa on (tb_kasa.kasano=tfd.kasano)
				left join tb_cari on (tb_cari.carino=tfd.carino)
				left join te_arayan on (te_arayan.fisno=tfd.fisno)
				left join tb_satici on (tb_satici.saticino=tfd.saticino and tb_satici.yetki_kodu='KURYE')
				where tfd.dr_tip=10 and tfd.tipi in (764,761) and tb_satici.saticino=@saticino and te_arayan.islem in @durumlar and tfd.tarih=@tarih
				order by tfd.tarih desc";

                        var connection = ALLFUNCTION.GetConnection(Request);
                        // Dapper expands durumlar into an IN list; tarih is sent as the raw query
                        // string.
                        var sonuc = connection.Query(sql,new { saticino = saticino, durumlar = durumlar, tarih = tarih }).ToList();
                        ret.Data = sonuc;
                        ret.Status = true;
                        ret.Message = string.Empty;
                    }
                    else
                    {
                        ret.Status = false;
                        ret.Message = "Satıcı Kodu Tanımsız!";
                    }
                }
                else
                {
                    ret.Status = false;
                    ret.Message = Message;
                    ret.Data = sirket;
                    ConvertF.LogYazX(Message);
                }
            }
            catch (Exception ex)
            {
                ret.Status = false;
                ret.Message = ex.Message;
                ret.Data = sirket;
                ConvertF.LogYazX(ex.ToString());
            }

            return ret;
        }

        [Route("getsiparisadres")]
        [HttpGet]
        public MobileResult GetSiparisAdres(int fisno,int tipi)
        {
            var ret = new MobileResult();
            Load();
            try
            {
                string saticino = "-1";
                if (Request.Headers.Contains("saticino"))
                {
                    saticino = Request.Headers.GetValues("saticino").First();
                }

                if (sirket != null)
                {
                    if (!string.IsNullOrEmpty(saticino))
                    {
                        // The address is stored as JSON text in te_arayan.sip_adres, and only the
                        // row whose fisno, tipi and saticino all match is read.
                        var sql = @"select sip_adres from te_arayan where fisno=@fisno and tipi=@tipi and saticino=@saticino";

                        var connection = ALLFUNCTION.GetConnection(Request);
                        // If no row matches, FirstOrDefault yields null and DeserializeObject
                        // throws on it, so the catch block reports the exception instead of an
                        // empty address.
                        var sonuc = JsonConvert.DeserializeObject<tb_adres>(connection.Query<string>(sql, new { saticino = saticino,fisno= fisno,tipi= tipi }).FirstOrDefault());
                        ret.Data = sonuc;
                        ret.Status = true;
                        ret.Message = string.Empty;
                    }
                    else
                    {
                        ret.Status = false;
                        ret.Message = "Satıcı Kodu Tanımsız!";
                    }
                }
                else
                {
                    ret.Status = false;
                    ret.Message = Message;
                    ret.Data = sirket;
                    ConvertF.LogYazX(Message);
                }
            }
            catch (Exception ex)
            {
                ret.Status = false;
                ret.Message = ex.Message;
                ret.Data = sirket;
                ConvertF.LogYazX(ex.ToString());
            }

            return ret;
        }

        [Route("siparisdurumdegistir")]
        [HttpGet]
        public MobileResult DurumDegistir(int fisno, int tipi,int durum)
        {
            var ret = new MobileResult();
            Load();
            try
            {
                string saticino = "-1";
                if (Request.Headers.Contains("saticino"))
                {
                    saticino = Request.Headers.GetValues("saticino").First();
                }

                if (sirket != null)
                {
                    if (!string.IsNullOrEmpty(saticino))
                    {
                        // Sets the state only on the row owned by the header's seller; Execute
                        // returns the number of rows changed.
                        var sql = @"update te_arayan set islem=@durum where fisno=@fisno and tipi=@tipi and saticino=@saticino";

                        var connection = ALLFUNCTION.GetConnection(Request);
                        var sonuc = connection.Execute(sql, new { saticino = saticino, durum=durum, fisno = fisno, tipi = tipi });
                        // The te_islem row is written only after exactly one row was updated. It
                        // records tipi, fisno, the new state and the seller as ekleyen, with
                        // today's date in tarih and the current time in ekleme_tarih.
                        if (sonuc == 1)
                            connection.Execute(@"insert into te_islem
                                        (posno,tarih,islem,istipi,isrefno,isdetay,onay,ekleyen,ekleme_tarih,smarketno)
                                        values(0,@tarih,32,@istipi,@isrefno,@isdetay,0,@ekleyen,@ekleme_tarih,9)", new { tarih = DateTime.Today, istipi = tipi, isrefno = fisno, isdetay = durum, ekleme_tarih = DateTime.Now, ekleyen = saticino });
                        // Any count other than one, including zero when fisno, tipi or seller do
                        // not match, gives Status false and skips the te_islem insert.
                        ret.Status = sonuc == 1;
                        ret.Message = sonuc==1? string.Empty : "Güncellenecek Sipariş Bulunamadı!";
                    }
                    else
                    {
                        ret.Status = false;
                        ret.Message = "Satıcı Kodu Tanımsız!";
                    }
                }
                else
                {
                    ret.Status = false;
                    ret.Message = Message;
                    ret.Data = sirket;
                    ConvertF.LogYazX(Message);
                }
            }
            catch (Exception ex)
            {
                ret.Status = false;
                ret.Message = ex.Message;
                ret.Data = sirket;
                ConvertF.LogYazX(ex.ToString());
            }

            return ret;
        }
    }
}
