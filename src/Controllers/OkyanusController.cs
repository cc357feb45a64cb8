/*
 * Exposes HTTP endpoints under the "okyanus" prefix that read user, cari, stok, tanim and
 * te_fis_detay data with Dapper and write te_fis_detay rows and new cari records. Every action
 * first calls Load, which builds the SSirket from its ini settings, connects it and copies it into
 * ALLFUNCTION.sirket and P's static values; a null sirket then tells the action that Load failed.
 * Reads use the SqlConnection from ALLFUNCTION.GetConnection(Request), and several filter on the
 * optional "posno" request header, which defaults to "-1". The two POST actions open that
 * connection themselves and do all their writes in one transaction. Results go back in a
 * MobileResult with Status, Message and Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using ws_api.Models;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Data.SqlClient;
using Dapper;
using Dapper.Contrib.Extensions;
using PetekKernel;
using PetekKernel.Fonksiyon;

namespace ws_api.Controllers
{
    /// <summary>
    /// Every route below is relative to this prefix, so "getlist" is served at okyanus/getlist.
    /// </summary>
    [RoutePrefix("okyanus")]
    public class OkyanusController : ApiController
    {

        #region GET-İŞLEMLER
        /// <summary>
        /// Holds the error text from a failed Load; it stays null when Load succeeds, which is what
        /// Control and the else branches report back.
        /// </summary>
        private string Message { get; set; }
        /// <summary>
        /// Set by Load and reset to null when Load throws; each action checks it for null before it
        /// queries.
        /// </summary>
        private SSirket sirket { get; set; }
        #region KONTROL
        /// <summary>
        /// Runs Load only and reports whether it worked: Status is true exactly when Load left
        /// Message null or empty, so a Load failure comes back as Status false with the exception
        /// text in Message.
        /// </summary>
        [Route("control")]
        [HttpGet]
        public MobileResult Control()
        {
            MobileResult MR = new MobileResult();
            string aysd = string.Empty;
            try
            {
                Load();
                MR.Status = string.IsNullOrEmpty(Message);
                MR.Message = Message;
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258888" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message ="Hata Kodu: CC:125696OCK" + ex.Message + Environment.NewLine + aysd;
            }
            return MR;
        }
        #endregion
        /// <summary>
        /// Loads and connects the company settings for this request and publishes them to the
        /// static ALLFUNCTION.sirket and P values that later code reads. Load catches its own
        /// exceptions, so callers learn of a failure only through a null sirket and a non-empty
        /// Message.
        /// </summary>
        void Load()
        {
            try
            {
                // The object is built, then LoadIni runs, then Baglan; the connection call comes
                // after the ini values have been read.
                this.sirket = new SSirket(BaglanY.Tamir, "");
                this.sirket.LoadIni();
                sirket.Baglan();

                // These are static members, so every call to Load overwrites values that are
                // shared with other requests.
                ws_api.ALLFUNCTION.sirket = this.sirket;
                P.RaviFirma = ws_api.ALLFUNCTION.sirket.RaviFirma;
                P.RaviKullanici = "petek";

                // KULLANICI PARAMETRELERİ //
                var p = new P(sirket);
                // Loads the user parameters for the fixed user key that was just stored in
                // P.RaviKullanici.
                p.Getir(P.RaviKullanici);
            }
            catch (Exception ex)
            {
                // Clearing sirket here is the signal every action checks; the exception text goes
                // to Message and to the log.
                this.sirket = null;
                this.Message = ex.Message + ex.StackTrace;
                ConvertF.LogYazX(ex.ToString());
            }
        }

        //** KULLANICI İŞLEMLERİ 
        #region KULLANICILAR
        [Route("getkullanici")]
        public MobileResult GetKullaniciList()
        {
            MobileResult mobilemsj = new MobileResult();
            // Load runs outside the try, which is safe because Load never throws; its outcome is
            // read from sirket below.
            Load();
            try
            {
                if (sirket != null)
                {
                    // Returns one row per user from sistem..tb_kullanici, with that user's
                    // tb_param settings and cari title where they exist. tb_parametre is joined on
                    // 1=1, so each of its rows is repeated on every user row; with one
                    // tb_parametre row each user appears once.
                    string query = @"
                SELECT TK.kullanicino,
                TK.kodu,
                TK.adi,
                TK.soyadi,
                TP.islem_kod,
                TP.saticino,
                TP.depono,
                TP.kasano,
                TP.bankano,
                TP.carino,
                TC.cari_unvani,
                TP.pos_islem,
                TP.pos_yetki,
                TP.ozel as ozel_yetki,
                TPR.aktif_depo,
                TPR.earsiv_var,
                TPR.e_firma,
                TPR.indirim_gir,
				TPR.isim_gir
                FROM sistem..tb_kullanici as TK
                left join tb_param as TP on(TK.kullanicino = TP.kullanicino)
                left join tb_cari as TC on(TP.carino=TC.carino) 
				left join tb_parametre as TPR on(1=1) ";

                    SqlConnection conn = ALLFUNCTION.GetConnection(Request);
                    // The query takes no parameters, and its columns are mapped by name onto
                    // tb_kullanici objects.
                    var query2 = conn.Query<tb_kullanici>(query).ToList();
                    mobilemsj.Data = query2;
                    mobilemsj.Status = true;
                    mobilemsj.Message = string.Empty;
                }
                else
                {
                    mobilemsj.Status = false;
                    mobilemsj.Message = Message;
                    // In this branch sirket is null, so Data goes back as null next to the Load
                    // error text.
                    mobilemsj.Data = sirket;
                    ConvertF.LogYazX(Message);
                }
            }
            catch (Exception ex)
            {
                mobilemsj.Status = false;
                mobilemsj.Message = ex.Message;
                mobilemsj.Data = sirket;
                ConvertF.LogYazX(ex.ToString());
            }
            return mobilemsj;
        }
        #endregion

        //** CARI İŞLEMLER  
        #region CARİLER
        [Route("getcarilist")]
        public MobileResult GetCariList(int tipi, string search)
        {
            MobileResult mobilemsj = new MobileResult();
            Load();
            try
            {
                if (sirket != null)
                {
                    string where = "";
                    // An empty or null search adds no filter; otherwise the extra clause matches
                    // the code or the title anywhere in the text.
                    if (string.IsNullOrEmpty(search))
                        where = "";
                    else where = "and (cari_kodu like @search or cari_unvani like @search)";

                    string query = GetCariQuery(where);

                    SqlConnection conn = ALLFUNCTION.GetConnection(Request);
                    // The search is wrapped in % signs, so search "ab" becomes "%ab%" and matches
                    // "xaby". durum is fixed to 0, and tipi is compared with kart_tip.
                    var query2 = conn.Query(query, new { tipi, durum = 0, search = "%" + search + "%" }).ToList();
                    mobilemsj.Data = query2;
                    mobilemsj.ResultCount = query2.Count;
                    mobilemsj.Status = true;
                    mobilemsj.Message = string.Empty;
                }
                else
                {
                    mobilemsj.Status = false;
                    mobilemsj.Message = Message;
                    mobilemsj.Data = sirket;
                    ConvertF.LogYazX(Message);
                }
            }
            catch (Exception ex)
            {
                mobilemsj.Status = false;
                mobilemsj.Message = ex.Message;
                mobilemsj.Data = sirket;
                ConvertF.LogYazX(ex.ToString());
            }
            return mobilemsj;
        }
        /// <summary>
        /// Builds the cari list SQL. The caller's where text is appended after the fixed filters,
        /// so it must start with "and". TOP(200) caps the result, a missing vw_cari_t row gives a
        /// balance of 0, and phone numbers come from the tb_adres row that matches the cari's
        /// adres_sirano.
        /// </summary>
        string GetCariQuery(string where)
        {
            string query = @"
SELECT TOP(200)b.*, 
coalesce(BB.bakiye,0)bakiye,
--coalesce(BB.borc,0)borc, coalesce(BB.alacak,0)alacak, coalesce(BB.bakiye,0)bakiye, coalesce(BB.pbakiye,0)pbakiye,
--(case when coalesce(BB.borc,0) > coalesce(BB.alacak,0) then 'Borç' when coalesce(BB.borc,0) < coalesce(BB.alacak,0) then 'Alck' else '' end)bakiye_tip ,
A.telefon_is, A.telefon_cep, A.telefon_ev
FROM tb_cari b with(nolock)
LEFT JOIN vw_cari_t BB with(nolock) ON B.carino = BB.carino
LEFT JOIN tb_adres A with(nolock) ON A.tablo = 101 AND B.carino = A.refno AND B.adres_sirano = A.sirano
where kart_tip=@tipi and durum=@durum " + where + @"
";
            return query;
        }

        #endregion

        //** STOK İŞLEMLER
        #region STOKLAR
        string GetStokQuery(string where)
        {
            // Builds the stok SQL used by GetStokList and GetFis. The purchase columns come from
            // the price named by aktif_alis and the sales columns from aktif_satis; the unit comes
            // from aktif_birim. Missing discount values become 0, and the currency factor is the
            // constant 1, so doviz_afiyat equals alis_fiyat. Only rows with durum=@durum and
            // terminal=1 come back, at most 200, and any where text passed in must begin with
            // "and".
            string query = @"
SELECT TOP(200)S.*,
--fiyat
(F1.fiyatno)afiyatno,
(FF1.fiyat_kodu)afiyat_kodu, (FF1.fiyat_adi)afiyat_adi, (F1.fiyat)alis_fiyat, (F1.dovizno)alis_dovizno, (D1.doviz_kodu)alis_dkodu, (D1.doviz_adi)alis_dadi, (1)alis_dfiyat, (F1.fiyat * 1)doviz_afiyat, 
coalesce(F1.isk_1,0)aisk1, coalesce(F1.isk_2,0)aisk2, coalesce(F1.isk_3,0)aisk3, coalesce(F1.isk_4,0)aisk4, coalesce(F1.isk_5,0)aisk5, 
(FF2.fiyat_kodu)sfiyat_kodu, (FF2.fiyat_adi)sfiyat_adi, (F2.fiyat)satis_fiyat, (F2.dovizno)satis_dovizno, (D2.doviz_kodu)satis_dkodu, (D2.doviz_adi)satis_dadi, (1)satis_dfiyat, (F2.fiyat * 1)doviz_sfiyat, 
coalesce(F2.isk_1,0)sisk1, coalesce(F2.isk_2,0)sisk2, coalesce(F2.isk_3,0)sisk3, coalesce(F2.isk_4,0)sisk4, coalesce(F2.isk_5,0)sisk5, 
--birim
coalesce(B.birimno,0)birimno, B.birim_kodu, B.birim_adi, BB.katsayi, BB.katsayi2
FROM tb_stok s with(nolock)
LEFT JOIN tb_stok_fiyat F1 with(nolock)ON S.stokno = F1.stokno AND S.aktif_alis = F1.fiyatno
LEFT JOIN tb_fiyat FF1 with(nolock)ON S.aktif_alis = FF1.fiyatno
LEFT JOIN sistem..tb_doviz D1 with(nolock)ON F1.dovizno = D1.dovizno
LEFT JOIN tb_stok_fiyat F2 with(nolock)ON S.stokno = F2.stokno AND S.aktif_satis = F2.fiyatno
LEFT JOIN tb_fiyat FF2 with(nolock)ON S.aktif_satis = FF2.fiyatno 
LEFT JOIN sistem..tb_doviz D2 with(nolock)ON F2.dovizno = D2.dovizno
LEFT JOIN tb_birim B with(nolock)ON S.aktif_birim = B.birimno
LEFT JOIN tb_stok_birim BB with(nolock)ON S.stokno = BB.stokno AND S.aktif_birim = BB.birimno
where durum=@durum and terminal=1 " + where + @"
";
            return query;
        }
        /// <summary>
        /// Same flow as GetCariList but over stok code and name. For example, search "12" adds the
        /// stok_kodu/stok_adi LIKE "%12%" clause, and an empty search returns up to 200 stok rows
        /// with durum 0.
        /// </summary>
        [Route("getstoklist")]
        public MobileResult GetStokList(string search)
        {
            MobileResult mobilemsj = new MobileResult();
            Load();
            try
            {
                if (sirket != null)
                {
                    string where = "";
                    if (string.IsNullOrEmpty(search))
                        where = "";
                    else where = " and (stok_kodu like @search or stok_adi like @search)";

                    string query = GetStokQuery(where);

                    SqlConnection conn = ALLFUNCTION.GetConnection(Request);
                    var query2 = conn.Query(query, new { durum = 0, search = "%" + search + "%" }).ToList();
                    mobilemsj.Data = query2;
                    mobilemsj.ResultCount = query2.Count;
                    mobilemsj.Status = true;
                    mobilemsj.Message = string.Empty;
                }
                else
                {
                    mobilemsj.Status = false;
                    mobilemsj.Message = Message;
                    mobilemsj.Data = sirket;
                    ConvertF.LogYazX(Message);
                }
            }
            catch (Exception ex)
            {
                mobilemsj.Status = false;
                mobilemsj.Message = ex.Message;
                mobilemsj.Data = sirket;
                ConvertF.LogYazX(ex.ToString());
            }
            return mobilemsj;
        }
        #endregion

        //** TANIM İŞLEMLER
        #region TANIMLAR
        [Route("gettanimlist")]
        public MobileResult GetTanimList(int tipi, string search)
        {
            MobileResult mobilemsj = new MobileResult();
            Load();
            try
            {
                if (sirket != null)
                {
                    string where = "";
                    // Without a search, every tb_tanim row for the reftip is returned. With a
                    // search, a row matches when aciklama contains the text or refkodu equals it
                    // exactly.
                    if (string.IsNullOrEmpty(search))
                        where = "select * from tb_tanim where reftip=@tipi";
                    else where = "select * from tb_tanim where reftip=@tipi and (aciklama like @search or refkodu=@refkodu)";

                    SqlConnection conn = ALLFUNCTION.GetConnection(Request);
                    // The same search value is bound twice: as-is for the exact refkodu test and
                    // wrapped as "%search%" for the LIKE test.
                    var query2 = conn.Query(where, new { tipi = tipi, refkodu = search, search = "%" + search + "%" }).ToList();
                    mobilemsj.Data = query2;
                    mobilemsj.ResultCount = query2.Count;
                    mobilemsj.Status = true;
                    mobilemsj.Message = string.Empty;
                }
                else
                {
                    mobilemsj.Status = false;
                    mobilemsj.Message = Message;
                    mobilemsj.Data = sirket;
                    ConvertF.LogYazX(Message);
                }
            }
            catch (Exception ex)
            {
                mobilemsj.Status = false;
                mobilemsj.Message = ex.Message;
                mobilemsj.Data = sirket;
                ConvertF.LogYazX(ex.ToString());
            }
            return mobilemsj;
        }
        #endregion


        //** FİŞ İŞLEMLER
        #region FİŞLER
        [Route("getlist")]
        public MobileResult GetFisList(int tipi, int pesin)
        {
            MobileResult mobilemsj = new MobileResult();
            Load();
            try
            {
                // Receipts are scoped to the caller's POS through this header; without it the
                // filter uses "-1".
                string posno = "-1";
                if (Request.Headers.Contains("posno"))
                {
                    posno = Request.Headers.GetValues("posno").First();
                }

                if (sirket != null)
                {
                    SqlConnection conn = ALLFUNCTION.GetConnection(Request);
                    // string.Format only inserts fixed text: the two reftip numbers for the tanim
                    // joins and the first condition. With pesin -1 the list filters on dr_tip=10;
                    // any other value filters on tfd.pesin=@pesin. Every case matches tipi, posno,
                    // and tarih set to today's date as a "yyyy-MM-dd" string, so only today's rows
                    // come back.
                    var query2 = conn.Query(string.Format(@"
                                    select 
                                        tc.cari_kodu,
                                        tc.cari_unvani,
										tfd.belge_tip,
										tfd.seri_kodu,
										CONCAT(tk.adi,' ',tk.soyadi) as kullanici_adiE,
                                        tfd.* ,
                                        tt.aciklama as satir_not,
										ttB.aciklama as fis_not
                                    from te_fis_detay tfd
                                    left join tb_cari as tc on (tfd.carino=tc.carino) 
                                    left join tb_tanim as tt on (tfd.seri_kodu=tt.refno and tt.reftip={0})
									left join tb_tanim as ttB on (tfd.belge_tip=ttB.refno and ttB.reftip={1})
									left join sistem..tb_kullanici as tk on (tfd.ekleyen=tk.kullanicino)
                                    where 
                                        {2} 
                                        tfd.tipi=@tipi and 
                                        tfd.posno=@posno and 
                                        tfd.tarih=@tarih"
                                        , 81, 84, pesin == -1 ? "tfd.dr_tip=10 and " : "tfd.pesin=@pesin and "
                                    ), new { tipi = tipi, pesin = pesin, posno = posno, tarih = DateTime.Now.Date.ToString("yyyy-MM-dd") }).ToList();
                    mobilemsj.Data = query2;
                    mobilemsj.Status = true;
                    mobilemsj.Message = "ok";
                }
                else
                {
                    mobilemsj.Status = false;
                    mobilemsj.Message = Message;
                }
            }
            catch (Exception ex)
            {
                mobilemsj.Status = false;
                mobilemsj.Message = ex.Message;
                ConvertF.LogYazX(ex.ToString());
            }
            return mobilemsj;
        }
        /// <summary>
        /// Returns one receipt by fisno, tipi and the posno header as an anonymous object with
        /// Header, Customer and Detail parts. Types other than 770 also get a Stok part. Each part
        /// is a separate query on the same connection, and none of them runs in a transaction.
        /// </summary>
        [Route("get")]
        public MobileResult GetFis(int tipi, int fisno)
        {
            MobileResult mobilemsj = new MobileResult();
            Load();
            try
            {
                string posno = "-1";
                if (Request.Headers.Contains("posno"))
                {
                    posno = Request.Headers.GetValues("posno").First();
                }

                if (sirket != null)
                {

                    SqlConnection conn = ALLFUNCTION.GetConnection(Request);

                    if (tipi == 770)//Hal Çıkış
                    {
                        // For this type the header is the first dr_tip 10 row with pesin 0; if
                        // there is none, header is null.
                        var header = conn.Query(string.Format(@"
                                    select 
                                        tc.cari_kodu,
                                        tc.cari_unvani,
                                        CONCAT(tk.adi,' ',tk.soyadi) as kullanici_adiE,
                                        tfd.* ,
                                        tt.aciklama as satir_not,
										ttB.aciklama as fis_not
                                    from te_fis_detay tfd
                                    left join tb_cari as tc on (tfd.carino=tc.carino) 
                                    left join tb_tanim as tt on (tfd.seri_kodu=tt.refno and tt.reftip={0})
									left join tb_tanim as ttB on (tfd.belge_tip=ttB.refno and ttB.reftip={1})
									left join sistem..tb_kullanici as tk on (tfd.ekleyen=tk.kullanicino)
                                    where 
                                        tfd.fisno=@fisno and 
                                        tfd.tipi=@tipi and 
                                        tfd.posno=@posno and
                                        tfd.dr_tip=10 and pesin=0"
                                        , 81, 84
                                    ), new { tipi = tipi, fisno = fisno, posno = posno }).FirstOrDefault();

                        // Looks up the full tb_cari row for the header. When header is null the
                        // parameter is null, and carino=NULL matches nothing in SQL, so Customer
                        // comes back null.
                        var carino = conn.Query("select * from tb_cari where carino=@carino", new { carino = header?.carino }).FirstOrDefault();

                        // The detail rows of this type are the dr_tip 10 rows with pesin 5, unlike
                        // other types, where detail uses dr_tip 0.
                        var detail = conn.Query(string.Format(@"
                                    select 
                                        tc.cari_kodu,
                                        tc.cari_unvani,
                                        CONCAT(tk.adi,' ',tk.soyadi) as kullanici_adiE,
                                        tfd.* ,
                                        tt.aciklama as satir_not,
										ttB.aciklama as fis_not
                                    from te_fis_detay tfd
                                    left join tb_cari as tc on (tfd.carino=tc.carino) 
                                    left join tb_tanim as tt on (tfd.seri_kodu=tt.refno and tt.reftip={0})
									left join tb_tanim as ttB on (tfd.belge_tip=ttB.refno and ttB.reftip={1})
									left join sistem..tb_kullanici as tk on (tfd.ekleyen=tk.kullanicino)
                                    where 
                                        tfd.fisno=@fisno and 
                                        tfd.tipi=@tipi and 
                                        tfd.posno=@posno and
                                        tfd.dr_tip=10 and pesin=5"
                                        , 81, 84
                                    ), new { tipi = tipi, fisno = fisno, posno = posno }).ToList();

                        mobilemsj.Data = new
                        {
                            Header = header,
                            Customer = carino,
                            Detail = detail
                        };

                    }
                    else
                    {
                        // For every other type the header is the first dr_tip 10 row, whatever its
                        // pesin value.
                        var query2 = conn.Query(string.Format(@"
                                    select 
                                        tc.cari_kodu,
                                        tc.cari_unvani,
                                        CONCAT(tk.adi,' ',tk.soyadi) as kullanici_adiE,
                                        tfd.* ,
                                        tt.aciklama as satir_not,
										ttB.aciklama as fis_not
                                    from te_fis_detay tfd
                                    left join tb_cari as tc on (tfd.carino=tc.carino) 
                                    left join tb_tanim as tt on (tfd.seri_kodu=tt.refno and tt.reftip={0})
									left join tb_tanim as ttB on (tfd.belge_tip=ttB.refno and ttB.reftip={1})
									left join sistem..tb_kullanici as tk on (tfd.ekleyen=tk.kullanicino)
                                    where 
                                        tfd.fisno=@fisno and 
                                        tfd.tipi=@tipi and 
                                        tfd.posno=@posno and
                                        tfd.dr_tip=10"
                                        , 81, 84
                                    ), new { tipi = tipi, fisno = fisno, posno = posno }).FirstOrDefault();



                        var carino = conn.Query("select * from tb_cari where carino=@carino", new { carino = query2?.carino }).FirstOrDefault();


                        // The detail lines are the dr_tip 0 rows of the same fisno, tipi and
                        // posno.
                        var query21 = conn.Query(string.Format(@"
                                    select 
                                        tc.cari_kodu,
                                        tc.cari_unvani,
                                        CONCAT(tk.adi,' ',tk.soyadi) as kullanici_adiE,
                                        tfd.* ,
                                        tt.aciklama as satir_not,
										ttB.aciklama as fis_not
                                    from te_fis_detay tfd
                                    left join tb_cari as tc on (tfd.carino=tc.carino) 
                                    left join tb_tanim as tt on (tfd.seri_kodu=tt.refno and tt.reftip={0})
									left join tb_tanim as ttB on (tfd.belge_tip=ttB.refno and ttB.reftip={1})
									left join sistem..tb_kullanici as tk on (tfd.ekleyen=tk.kullanicino)
                                    where 
                                        tfd.fisno=@fisno and 
                                        tfd.tipi=@tipi and 
                                        tfd.posno=@posno and
                                        tfd.dr_tip=0"
                                        , 81, 84
                                    ), new { tipi = tipi, fisno = fisno, posno = posno }).ToList();

                        // Collects the stokno of every detail line, so the stok query below can
                        // return their current prices and units.
                        var stok = conn.Query<string>("select tfd.stokno from te_fis_detay as tfd where tfd.fisno=@fisno and tfd.tipi=@tipi and tfd.posno=@posno and dr_tip=0", new { tipi = tipi, posno = posno, fisno = fisno }).ToList();
                        string where = " and s.stokno in @stok";
                        string query = GetStokQuery(where);


                        // Dapper expands the list parameter into an IN list. GetStokQuery still
                        // applies durum 0, terminal 1 and TOP(200), so stok rows outside those
                        // filters are missing from Stok even when a detail line refers to them.
                        var query3 = conn.Query(query, new { durum = 0, stok }).ToList();

                        mobilemsj.Data = new
                        {
                            Header = query2,
                            Customer = carino,
                            Stok = query3,
                            Detail = query21
                        };
                    }
                    mobilemsj.Status = true;
                    mobilemsj.Message = "ok";
                }
                else
                {
                    mobilemsj.Status = false;
                    mobilemsj.Message = Message;
                }
            }
            catch (Exception ex)
            {
                mobilemsj.Status = false;
                mobilemsj.Message = ex.Message;
                ConvertF.LogYazX(ex.ToString());
            }
            return mobilemsj;
        }

        /// <summary>
        /// Saves a posted list of te_fis_detay rows as one receipt. Every row gets the same fisno
        /// from a new StokFisTb, the active currency, kasa, depo and satici from P, and for the two
        /// invoice types the next belge_no of the POS series. The insert and the series update
        /// share one transaction. An empty list makes Data.First() throw, which the outer catch
        /// reports as Status false.
        /// </summary>
        [Route("te_fis_detay_kayit")]
        [HttpPost]
        public async Task<MobileResult> AddTbStok(List<te_fis_detay> Data)
        {
            MobileResult MR = new MobileResult();

            Load();
            try
            {
                if (sirket != null)
                {
                    ALLFUNCTION.ParamOku(true);
                    SqlConnection conn = ALLFUNCTION.GetConnection(Request);

                    var sonbelgeno = "";
                    // The tipi of the first row decides both the fis key and which number series
                    // is used for the whole list.
                    FisTip tipi = (FisTip)Data.First().tipi.IntX();
                    string posno = "-1";

                    String yeni_belge = "";
                    if (Request.Headers.Contains("posno"))
                    {
                        posno = Request.Headers.GetValues("posno").First();
                    }
                    // Reads the POS row whose earsiv_seri or efatura_seri selects the series. If
                    // no row matches, pos is null and reading the series inside the transaction
                    // throws, which rolls everything back.
                    var pos = conn.Query<tb_pos>("select * from tb_pos where posno=@posno", new { posno }).FirstOrDefault();

                    // The key is built with fisno -1; the fisno that fis.FK holds after
                    // construction is copied onto every row and returned in MR.Data, even if the
                    // save later fails.
                    var fis = new StokFisTb(ALLFUNCTION.sirket, new FisKey { tipi = (FisTip)Data.First().tipi.IntX(), subeno = 0, fisno = -1 });
                    Data.ForEach(i => i.fisno = fis.FK.fisno.StrX());

                    MR.Data = fis.FK.fisno.StrX();

                    // These come from P's static values, which Load and ParamOku set up earlier in
                    // this request, and they overwrite whatever the client sent.
                    Data.ForEach(i => i.dovizno = (int)P.AktifDoviz);
                    Data.ForEach(i => i.kasano = P.AktifKasa.ToString());
                    Data.ForEach(i => i.depono = P.AktifDepo.ToString());
                    Data.ForEach(i => i.saticino = P.AktifSatici);

                    // conn2 is the same object as conn, so leaving this block disposes the
                    // request's connection, including on the early return in the catch below.
                    using (SqlConnection conn2 = conn)
                    {
                        conn2.Open();
                        using (SqlTransaction tran = conn.BeginTransaction())
                        {
                            try
                            {
                                // the last number is read under an update lock, so a second receipt of the POS waits for this one
                                if (tipi == FisTip.StokPerakendeFatura)
                                {
                                    sonbelgeno = conn.Query<string>("select TOP(1)belge_no from tb_sonbelge with (updlock) where tipi=761 and belge_seri=@belge_seri and posno=@posno", new { belge_seri = pos.earsiv_seri, posno }, tran).FirstOrDefault();
                                }
                                else if (tipi == FisTip.FaturaCikis)
                                {
                                    sonbelgeno = conn.Query<string>("select TOP(1)belge_no from tb_sonbelge with (updlock) where tipi=761 and belge_seri=@belge_seri and posno=@posno", new { belge_seri = pos.efatura_seri, posno }, tran).FirstOrDefault();

                                }

                                // The new number keeps the first character and adds one to the
                                // rest. For example, "A000123" splits into 'A' and 123; 124 goes
                                // through RightX(6, '0') and is appended after 'A', and that value
                                // is put on every row. When no previous number is found, the rows
                                // keep the belge_no they were sent with.
                                if (!string.IsNullOrEmpty(sonbelgeno))
                                {
                                    char ilk_karakter = sonbelgeno[0];
                                    string diger_karakterler = sonbelgeno.Remove(0, 1);
                                    int int_belge_no = diger_karakterler.IntX();

                                    yeni_belge = ilk_karakter.ToString() + (int_belge_no + 1).RightX(6, '0');
                                    Data.ForEach(x => x.belge_no = yeni_belge);
                                }
                                // Dapper.Contrib inserts every element of the list as its own
                                // te_fis_detay row within the transaction.
                                await conn.InsertAsync<List<te_fis_detay>>(Data, tran);

                                // The series row is moved to the new number only after the rows
                                // are inserted; both steps commit together or roll back together.
                                if (tipi == FisTip.StokPerakendeFatura)
                                {
                                    conn.Execute("update tb_sonbelge set belge_no=@belge_no where tipi=761 and belge_seri=@belge_seri and posno=@posno", new { belge_no = yeni_belge, belge_seri = pos.earsiv_seri, posno }, tran);
                                }
                                else if (tipi == FisTip.FaturaCikis)
                                {
                                    conn.Execute("update tb_sonbelge set belge_no=@belge_no where tipi=761 and belge_seri=@belge_seri and posno=@posno", new { belge_no = yeni_belge, belge_seri = pos.efatura_seri, posno }, tran);

                                }
                                tran.Commit();
                            }
                            catch (Exception ex)
                            {
                                // A failure at any step undoes both the inserts and the series
                                // update, and the method returns Status false at once.
                                tran.Rollback();
                                ConvertF.LogYazX("Hata Kodu:0x1258890" + Environment.NewLine + ex.Message + ex.StackTrace);
                                MR.Status = false;
                                MR.Message = MR.Message + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace;
                                return MR;
                            }
                        }
                        MR.Message = "";
                        MR.Status = true;
                    }
                }
                else
                {
                    MR.Status = false;
                    MR.Message = Message;
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the transaction, such as an empty Data list, a
                // connection error or a failed tb_pos lookup.
                ConvertF.LogYazX("Hata Kodu:0x1258889" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = MR.Message + Environment.NewLine + ex.Message + " ex";
            }

            return MR;
        }

        #endregion
        #endregion


        /// <summary>
        /// The request body for the bagisci-kayit route: the m_tb_cari record and its tb_adres row,
        /// which are saved together.
        /// </summary>
        public class TCTA
        {
            public m_tb_cari Bagisci { get; set; }
            public tb_adres Adres { get; set; }
        }
        /// <summary>
        /// Saves a new or given cari with its address and links it to the satici of the user in
        /// Bagisci.ekleyen. A carino of "0" takes a new number from tb_sonref; any other carino is
        /// inserted as sent and leaves the counter alone.
        /// </summary>
        [Route("bagisci-kayit")]
        [HttpPost]
        public async Task<MobileResult> Bagisci(TCTA Data)
        {
            MobileResult MR = new MobileResult();

            Load();
            try
            {
                if (sirket != null)
                {
                    ALLFUNCTION.ParamOku(true);
                    SqlConnection conn = ALLFUNCTION.GetConnection(Request);
                    var posno = "-1";
                    int yeni_carino = -1;
                    if (Request.Headers.Contains("posno"))
                    {
                        posno = Request.Headers.GetValues("posno").First();
                    }

                    // The user's tb_param row supplies saticino. If it is missing, Param is null
                    // and the first use inside the transaction throws, which rolls the save back.
                    var Param = conn.Query<tb_param>("select * from tb_param where kullanicino=@kullanicino", new { kullanicino = Data.Bagisci.ekleyen }).FirstOrDefault();
                    // As in AddTbStok, this using disposes the request connection itself once the
                    // save ends.
                    using (SqlConnection conn2 = conn)
                    {
                        conn2.Open();
                        using (SqlTransaction tran = conn.BeginTransaction())
                        {
                            try
                            {
                                // the counter is read under an update lock, so a second donor waits for this one's number
                                if (Data.Bagisci.carino == "0")
                                {
                                    yeni_carino = conn.Query<int>("select refno from tb_sonref with (updlock) where tablo=@tablo", new { tablo = (int)tablonox.m_cari }, tran).FirstOrDefault();
                                    // Example: a stored refno of 500 gives carino "501", cari_kodu
                                    // "MBL-500" and an address refno of 501. With no tb_sonref
                                    // row, FirstOrDefault gives 0, so carino becomes "1".
                                    Data.Bagisci.carino = (yeni_carino + 1).ToString();
                                    Data.Bagisci.cari_kodu = "MBL-" + yeni_carino.ToString();
                                    Data.Adres.refno = yeni_carino + 1;
                                    Data.Bagisci.aktif_satici = Param.saticino.ToString();
                                }
                                // The cari and the address are inserted in the same transaction,
                                // so a failed address insert also removes the cari.
                                await conn.InsertAsync<m_tb_cari>(Data.Bagisci, tran);
                                await conn.InsertAsync<tb_adres>(Data.Adres, tran);
                                var cs = new tb_cari_satici
                                {
                                    carino = Data.Bagisci.carino.IntX(),
                                    saticino = Param.saticino,
                                    oncelik = 0
                                };
                                // The cari–satici link is inserted only if that pair is not
                                // already stored, so saving an existing carino again adds no
                                // duplicate link.
                                if (conn.Query<tb_cari_satici>("select * from tb_cari_satici where carino=@carino and saticino=@saticino", cs, tran).FirstOrDefault() == null)
                                {
                                    await conn.InsertAsync<tb_cari_satici>(cs, tran);
                                }

                                // yeni_carino stays -1 unless a number was taken above, so the
                                // counter is written back only for new cari records, and then with
                                // the carino just used.
                                if (yeni_carino >= 0)
                                {
                                    conn.Execute("update tb_sonref set refno=@refno where tablo=@tablo", new { refno = Data.Bagisci.carino, tablo = (int)tablonox.m_cari }, tran);
                                }
                                tran.Commit();
                            }
                            catch (Exception ex)
                            {
                                // Rolls back the cari, address, link and counter changes together
                                // and returns the error text with its code.
                                tran.Rollback();
                                ConvertF.LogYazX("Hata Kodu:Okynsx1258891" + Environment.NewLine + ex.Message + ex.StackTrace);
                                MR.Status = false;
                                MR.Message = "Hata Kodu:Okynsx1258891" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace;
                                return MR;
                            }
                        }
                        MR.Message = "";
                        MR.Status = true;
                    }
                }
                else
                {
                    MR.Status = false;
                    MR.Message = Message;
                }
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258889" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                // Reached for failures outside the transaction, such as a connection that fails to
                // open or a missing Bagisci or Adres in the body.
                MR.Message = Environment.NewLine + ex.Message + " ex";
            }
            return MR;
        }
    }

}
