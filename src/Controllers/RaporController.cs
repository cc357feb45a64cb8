/*
 * Serves management reports under ws_api/rapor, and each action returns a MobileResult envelope
 * with Data, counts, Status and Message. Most actions call ALLFUNCTION.ParamOku(false), take a
 * SqlConnection from ALLFUNCTION.GetConnection(Request) and run one SQL query through Dapper.
 * Three actions read a DataSet from the ws_mobel service instead. The dashboard path runs from
 * GetYoneticiAnasayfa into Toplamlar, which stacks count and sum cards, sets the property r and
 * then calls RaporOlustur; that method fills the DsRapor set through the command and adapter held
 * on ALLFUNCTION.sirket. Each routed action catches its own exceptions, logs them with
 * ConvertF.LogYazX and answers Status false with the exception text instead of an HTTP error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using ws_api.Models;
using System.Data.SqlClient;
using Dapper;
using System.Data;
using ws_api.web_servis;
using PetekKernel.Fonksiyon;
using PetekKernel;
using System.Dynamic;
using PetekKernel.PetekRapor;

namespace ws_api.Controllers
{
    /// <summary>
    /// ws_api/rapor
    /// </summary>
    [RoutePrefix("ws_api/rapor")]
    public class RaporController : ApiController
    {
        /// <summary>
        /// Holds the tables RaporOlustur fills by name: "stok", plus "kart_nakit" and "kasa_teslim"
        /// for the ZRaviPos branch. Toplamlar reads "stok" right after the fill. Web API builds a
        /// new controller for each request, so this set starts empty for every request.
        /// </summary>
        private DataSet DsRapor { get; set; } = new DataSet();

        /// <summary>
        /// ws_api/rapor/GetYoneticiKasa
        /// </summary>
        /// <returns></returns>
        [Route("GetYoneticiKasa"), HttpGet]
        public MobileResult YoneticiKasa()
        {
            // The result fields are set only on the success path or in the catch. A failed query
            // leaves Data and Count at their defaults and reports through Status and Message.
            MobileResult MR = new MobileResult();
            try
            {
                // Runs before the connection is taken, as in every action here. Its return value
                // is not used.
                ALLFUNCTION.ParamOku(false);
                // When a connection is closed, Dapper's Query opens it for the call and closes it
                // again. Close below therefore matters only when GetConnection hands back an open
                // connection.
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);

                // TOPLAM Burada sql tarafında toplam hesaplatıyoruz çünkü eski sürümlerde totalde hata olabiliyordu sorun yok
                string query = @"select vr_kasa_ekstre_hizli.kasano,tb_kasa.kasa_adi as Title,(sum(borc)-sum(alacak))Total,(sum(borc))Borc,(sum(alacak))Alacak from vr_kasa_ekstre_hizli 
                                    left join tb_kasa on (tb_kasa.kasano=vr_kasa_ekstre_hizli.kasano)
                                    group by vr_kasa_ekstre_hizli.kasano,tb_kasa.kasa_adi";
                // The non-generic Query yields dynamic rows keyed by the select aliases, so the
                // client gets kasano, Title, Total, Borc and Alacak. The left join keeps a box
                // that has ledger rows but no tb_kasa row, with Title null. Sums of borc 500 and
                // alacak 200 give Total 300.
                var users = scoon.Query(query).ToList();
                scoon.Close();
                MR.Data = users;
                // Count is the number of rows returned. Status true with an empty Message is the
                // success signal, and an empty result is still a success with Count 0.
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                // The code string keeps this action's entries apart in the log. The client
                // receives only ex.Message, not the stack trace.
                ConvertF.LogYazX("Hata Kodu:0x1258674" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// Paged ledger of one account. GMR carries the paging request: PageNumber counts from zero
        /// and RequestCount is the page size. PageNumber 2 with RequestCount 50 skips 100 rows and
        /// returns rows 101 to 150 in carino, ekleme_tarih order.
        /// </summary>
        [Route("YoneticiCariEkstre"), HttpPost]
        public MobileResult YoneticiCariEkstre(int carino, MobileResult GMR)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);

                // The two paging numbers are formatted into the SQL text, while carino goes in as
                // a Dapper parameter. ROW_NUMBER is evaluated before OFFSET, so arefno keeps
                // counting across pages, and the first row of page 2 above gets 101. bakiye_tip is
                // a constant empty string column. A RequestCount of 0 makes SQL Server reject
                // FETCH FIRST 0 ROWS, and that error lands in the catch. A null GMR throws here,
                // before any connection is taken.
                string query = string.Format(@"SELECT (ROW_NUMBER() OVER(ORDER BY carino,ekleme_tarih))arefno,carino,fis_aciklama,tarih,tipi,fisno,coalesce(belge_no,'')belge_no,
                                    borc,alacak,bakiye,('')bakiye_tip FROM vr_cari_ekstre_detay with(NoLock) 
                                    WHERE carino= @carino ORDER BY carino, ekleme_tarih OFFSET {0} ROWS FETCH FIRST {1} ROWS ONLY;",GMR.PageNumber * GMR.RequestCount, GMR.RequestCount);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // The anonymous object binds @carino. The rows are dynamic objects keyed by the
                // column aliases in the select.
                var users = scoon.Query(query, new { carino }).ToList();
                scoon.Close();
                MR.Data = users;
                // ResultCount is the size of this page and TotalCount below is the size of the
                // whole ledger. The request's paging values are echoed back, so comparing
                // (PageNumber + 1) * RequestCount with TotalCount tells whether more rows remain.
                MR.ResultCount= users.Count;
                MR.RequestCount=GMR.RequestCount;
                MR.PageNumber=GMR.PageNumber;
                // Runs after Close, and Dapper reopens the closed connection for this call. The
                // count uses the same carino filter without paging. For example, 130 rows with a
                // page size of 50 means pages 0 to 2, and the last page holds 30 rows.
                MR.TotalCount = scoon.Query<int>("SELECT count(carino) FROM vr_cari_ekstre_detay with(NoLock) " + 
                    " where carino=@carino", new { carino }).FirstOrDefault();
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258668" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// Pages the line items of one document, chosen by tipi and fisno, from the stock ledger
        /// view, ordered by sirano.
        /// </summary>
        [Route("YoneticiCariEkstre"), HttpPost]
        public MobileResult YoneticiCariEkstreDetay(int fisno, int tipi, MobileResult GMR)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);

                // Paging works as in YoneticiCariEkstre: OFFSET PageNumber * RequestCount, then
                // FETCH RequestCount rows. The five discount columns isk_1 to isk_5 come back side
                // by side as stored.
                string query = string.Format(@"SELECT sirano, aciklama, miktar, birim_kodu, bfiyat, isk_1, isk_2, isk_3, isk_4, isk_5, net_tutar, barkodu FROM vr_stok_ekstre_detay with(NoLock) 
                                    WHERE tipi= @tipi and fisno= @fisno ORDER BY sirano ASC OFFSET {0} ROWS FETCH FIRST {1} ROWS ONLY;", GMR.PageNumber * GMR.RequestCount, GMR.RequestCount);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // Both filter values are bound as parameters. Only the paging numbers are part of
                // the SQL text.
                var users = scoon.Query(query, new { tipi, fisno }).ToList();
                scoon.Close();
                MR.Data = users;
                MR.ResultCount = users.Count;
                MR.RequestCount = GMR.RequestCount;
                MR.PageNumber = GMR.PageNumber;
                // Unpaged count for the same tipi and fisno filter, so TotalCount covers every
                // line of the document.
                MR.TotalCount = scoon.Query<int>("SELECT count(sirano) FROM vr_stok_ekstre_detay with(NoLock) " +
                    " where tipi= @tipi and fisno= @fisno", new { tipi, fisno }).FirstOrDefault();
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258669" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// Paged movements of one stock item, each with a running remaining quantity.
        /// </summary>
        [Route("YoneticiStokEkstre"), HttpPost]
        public MobileResult YoneticiStokEkstre(int stokno, MobileResult GMR)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);

                // kmiktar is a running balance. For each row, the subquery sums gmiktar minus
                // cmiktar over all rows of the same stokno whose ekleme_tarih and tarih are not
                // later than this row's. A row bringing in 10 and then a row taking out 3 give
                // kmiktar 10, then 7. The subquery reads the whole view, not just the page, so
                // page 2 continues from the balance reached by page 1.
                string query = string.Format(@"select tipi,fisno,fis_aciklama,tarih,aciklama,belge_no,stokno,barkodu,miktar,net_fiyat as bfiyat,birim_adi,ekleme_tarih,gmiktar,cmiktar,
                                (select sum(v1.gmiktar) - sum(v1.cmiktar) from vr_stok_ekstre_detay as v1 
                                where v1.stokno=v2.stokno and v1.ekleme_tarih <=v2.ekleme_tarih and v1.tarih<=v2.tarih  )kmiktar,
                                net_tutar
                                from vr_stok_ekstre_detay as v2 
                                where  stokno=@stokno  order by v2.ekleme_tarih asc OFFSET {0} ROWS FETCH FIRST {1} ROWS ONLY;", GMR.PageNumber * GMR.RequestCount, GMR.RequestCount);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // stokno is a parameter, and the rows keep the ekleme_tarih order that the running
                // balance follows.
                var users = scoon.Query(query, new { stokno }).ToList();
                scoon.Close();
                MR.Data = users;
                MR.ResultCount= users.Count;
                MR.RequestCount=GMR.RequestCount;
                MR.PageNumber=GMR.PageNumber;
                // count(tipi) skips rows whose tipi is null, so it matches the paged row count
                // only where tipi is filled.
                MR.TotalCount = scoon.Query<int>("select count(tipi) from vr_stok_ekstre_detay where stokno=@stokno", new { stokno }).FirstOrDefault();
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258670" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// Dashboard endpoint. tarih picks the day used by the day-based cards.
        /// </summary>
        [Route("GetYoneticiAnasayfa"), HttpGet]
        public MobileResult GetYoneticiAnasayfa(string tarih)
        {
            MobileResult MR = new MobileResult();
            try
            {
                // An empty or missing tarih means today; otherwise the value returned by fn.DtmX
                // is used. STOKEKLEME carries the chosen day into Toplamlar, where the daily
                // order, cancellation and general sales cards bind it as @tarih.
                MR.STOKEKLEME= String.IsNullOrEmpty(tarih)? DateTime.Today :   fn.DtmX(tarih) ;
                ALLFUNCTION.ParamOku(false);
                // Toplamlar catches its own exceptions, so a failing card query does not reach the
                // catch below. The failure shows up only as text in MR.Message.
                var users = Toplamlar(MR);
                MR.Data = users;
                // Status comes from the message. Any text left by Toplamlar or RaporOlustur turns
                // it false, while Data still holds the cards built before the failure.
                MR.Status = string.IsNullOrEmpty(MR.Message);
                // Keeps Message non-null for the client when no error text was written.
                MR.Message = MR.Message ?? "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258671" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// Selects the SQL that RaporOlustur runs; Toplamlar sets it to "CKartNakit" just before
        /// the call. Toplamlar also reads it while building the dr_tip condition, and on a fresh
        /// controller it is still unset at that point.
        /// </summary>
        public string r { get; set; }
        /// <summary>
        /// Builds the dashboard cards in the order the client shows them. Each card is one count or
        /// sum query on the same connection. If any step throws, the catch keeps the cards already
        /// added and returns that partial list with a message set on MR; the caller then answers
        /// Status false.
        /// </summary>
        public List<ClsAnasayfaRapor> Toplamlar(MobileResult MR)
        {
            // Cards are added in a different order from the one they are built in. The two product
            // cards come first, then the five account-type counts, depot, box and bank counts, the
            // two daily cards, the optional balance cards, the account balances and the four
            // turnover cards.
            List<ClsAnasayfaRapor> list = new List<ClsAnasayfaRapor>();
            try
            {
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // 7 - gunlu siparis topm
                // 8 - kasiyer iptal toplam

                ClsAnasayfaRapor lA1 = new ClsAnasayfaRapor() { No = 1, Toplam = scoon.Query<int>("select count(carino) from tb_cari where kart_tip in (0)").FirstOrDefault(),
                    Baslik = "CARİ LİSTESİ", ToplamDevami = " Cari", BColor = "#ffc107", DetayButton = true, Icon = "\uf0c0", RaporTipi = 6, TextColor = "#ffffff", N2 = false, TasarimTipi = 1, Tag = 0 };

                // lA1 to lA5 differ only in the kart_tip they count, their labels and Tag; Tag
                // repeats the kart_tip each card filters (0, 1, 3, 4, 6). count over no matching
                // rows returns 0, so an empty type shows 0 rather than being skipped.
                ClsAnasayfaRapor lA2 = new ClsAnasayfaRapor() { No = 1, Toplam = scoon.Query<int>("select count(carino) from tb_cari where kart_tip in (1)").FirstOrDefault(),
                    Baslik = "MÜŞTERİ LİSTESİ", ToplamDevami = " Müşteri", BColor = "#ffc107", DetayButton = true, Icon = "\uf007", RaporTipi = 6, TextColor = "#ffffff", N2 = false, TasarimTipi = 1, Tag = 1 };

                ClsAnasayfaRapor lA3 = new ClsAnasayfaRapor() { No = 1, Toplam = scoon.Query<int>("select count(carino) from tb_cari where kart_tip in (3)").FirstOrDefault(),
                    Baslik = "BAĞIŞÇI LİSTESİ", ToplamDevami = " Bağışçı", BColor = "#ffc107", DetayButton = true, Icon = "\uf007", RaporTipi = 6, TextColor = "#ffffff", N2 = false, TasarimTipi = 1, Tag = 3 };

                ClsAnasayfaRapor lA4 = new ClsAnasayfaRapor() { No = 1, Toplam = scoon.Query<int>("select count(carino) from tb_cari where kart_tip in (4)").FirstOrDefault(),
                    Baslik = "PERSONEL LİSTESİ", ToplamDevami = " Personel", BColor = "#ffc107", DetayButton = true, Icon = "\uf007", RaporTipi = 6, TextColor = "#ffffff", N2 = false, TasarimTipi = 1, Tag = 4 };

                ClsAnasayfaRapor lA5 = new ClsAnasayfaRapor() { No = 1, Toplam = scoon.Query<int>("select count(carino) from tb_cari where kart_tip in (6)").FirstOrDefault(),
                    Baslik = "WEB KULLANICI LİSTESİ", ToplamDevami = " Web Kullanıcısı", BColor = "#ffc107", DetayButton = true, Icon = "\uf007", RaporTipi = 6, TextColor = "#ffffff", N2 = false, TasarimTipi = 1, Tag = 6 };

                // lA6 counts every product in tb_stok. lA7 counts products whose kmiktar in
                // vw_stok is zero or below, so negative stock also counts as used up.
                ClsAnasayfaRapor lA6 = new ClsAnasayfaRapor() { No = 2, Toplam = scoon.Query<int>("select count(stokno) from tb_stok").FirstOrDefault(),
                    Baslik = "ÜRÜN LİSTESİ", ToplamDevami = " Ürün", BColor = "#1E90FF", DetayButton = true, Icon = "\uf468", RaporTipi = 7, TextColor = "#ffffff", N2 = false, TasarimTipi = 1 };

                ClsAnasayfaRapor lA7 = new ClsAnasayfaRapor() { No = 2, Toplam = scoon.Query<int>("select count(stokno) from vw_stok where kmiktar<=0").FirstOrDefault(),
                    Baslik = "TÜKENEN ÜRÜN LİSTESİ", ToplamDevami = " Ürün Tükendi", BColor = "#1E90FF", DetayButton = true, Icon = "\uf468", RaporTipi = 7, TextColor = "#ffffff", N2 = false, TasarimTipi = 1 };

                list.Add(lA6);
                list.Add(lA7);
                list.Add(lA1);
                list.Add(lA2);
                list.Add(lA3);
                list.Add(lA4);
                list.Add(lA5);

                // The depot, box and bank count cards have an empty Baslik and RaporTipi -1. Boxes
                // and banks are counted only when raporla=1, while depots are counted without that
                // filter.
                ClsAnasayfaRapor lB1 = new ClsAnasayfaRapor() { No = 2, Toplam = scoon.Query<int>("select count(depono) from tb_depo").FirstOrDefault(),
                    Baslik = "", ToplamDevami = "Depo", BColor = "#1E90FF", DetayButton = true, Icon = "\uf494", RaporTipi = -1, TextColor = "#ffffff", N2 = false, TasarimTipi = 1 };

                ClsAnasayfaRapor lB2 = new ClsAnasayfaRapor() { No = 2, Toplam = scoon.Query<int>("select count(kasano) from tb_kasa where raporla=1").FirstOrDefault(),
                    Baslik = "", ToplamDevami = " Kasa", BColor = "#1E90FF", DetayButton = true, Icon = "\uf0b1", RaporTipi = -1, TextColor = "#ffffff", N2 = false, TasarimTipi = 1 };

                ClsAnasayfaRapor lB3 = new ClsAnasayfaRapor() { No = 2, Toplam = scoon.Query<int>("select count(bankano) from tb_banka where raporla=1").FirstOrDefault(),
                    Baslik = "", ToplamDevami = " Banka", BColor = "#1E90FF", DetayButton = true, Icon = "\uf19c", RaporTipi = -1, TextColor = "#ffffff", N2 = false, TasarimTipi = 1 };

                list.Add(lB1);
                list.Add(lB2);
                list.Add(lB3);
                
                // Daily order total: rows with sip_yaz '1' and dr_tip other than 1 on the chosen
                // day. COALESCE turns a day with no rows into 0 instead of null. lG2 below sums
                // only the dr_tip 1 rows of the same day and has no sip_yaz filter.
                ClsAnasayfaRapor lG1 = new ClsAnasayfaRapor() { No = 7, Toplam = scoon.Query<decimal>("select COALESCE(sum(net_tutar),0) from te_fis_detay where sip_yaz='1' and dr_tip!=1 and tarih=@tarih", new { tarih = MR.STOKEKLEME }).FirstOrDefault(),
                    Baslik = "GÜNLÜK SİPARİŞ TOPLAM (Ravires)", BColor = "#F509F9", DetayButton = false, Icon = "\uf195", RaporTipi = 0, TextColor = "#ffffff", N2 = true };

                ClsAnasayfaRapor lG2 = new ClsAnasayfaRapor() { No = 8, Toplam = scoon.Query<decimal>("select COALESCE(sum(net_tutar),0) from te_fis_detay where dr_tip='1' and tarih=@tarih", new { tarih = MR.STOKEKLEME }).FirstOrDefault(),
                    Baslik = "KASİYER İPTAL", BColor = "#D609E5", DetayButton = false, Icon = "\uf195", RaporTipi = 0, TextColor = "#ffffff", N2 = true };

                list.Add(lG1);
                list.Add(lG2);

                // Each balance block runs only when at least one row has raporla=1. With no
                // reporting banks, the card is left out of the list rather than shown as 0.
                if (scoon.Query("select * from tb_banka where raporla=1").FirstOrDefault() != null)
                {
                    // Sums borc minus alacak only for banks that pass the EXISTS test on
                    // raporla=1. FLOOR rounds toward negative infinity, so 1234.75 becomes 1234
                    // and -10.25 becomes -11; FORMAT with N2 then renders the result with two
                    // decimals.
                    ClsAnasayfaRapor lC1 = new ClsAnasayfaRapor() { No = 3, Toplam = scoon.Query<decimal>("select FORMAT(COALESCE(FLOOR(sum(borc - alacak)),0),'N2') from vr_banka_ekstre_hizli where exists(select * from tb_banka where tb_banka.bankano=vr_banka_ekstre_hizli.bankano and tb_banka.raporla=1)").FirstOrDefault(),
                        Baslik = "BANKA GENEL TOPLAM", BColor = "#6A5ACD", DetayButton = true, Icon = "\uf19c", RaporTipi = 1, TextColor = "#ffffff", N2 = true };
                    list.Add(lC1);
                }
                // Same presence test for boxes: the box total card appears only when some tb_kasa
                // row has raporla=1.
                if (scoon.Query("select * from tb_kasa where raporla=1").FirstOrDefault() != null)
                {
                    // Same FLOOR and FORMAT pattern as the bank total, over the box ledger of
                    // boxes flagged raporla=1.
                    ClsAnasayfaRapor lC2 = new ClsAnasayfaRapor() { No = 4, Toplam = scoon.Query<decimal>(" select FORMAT(COALESCE(FLOOR(sum(borc - alacak)),0),'N2') from vr_kasa_ekstre_hizli " +
                        " where exists(select * from tb_kasa where tb_kasa.kasano=vr_kasa_ekstre_hizli.kasano and tb_kasa.raporla=1)").FirstOrDefault(),
                        Baslik = "KASA GENEL TOPLAM", BColor = "#ff8c00", DetayButton = true, Icon = "\uf552", RaporTipi = 2, TextColor = "#ffffff", N2 = true };
                    list.Add(lC2);
                }
                // One presence check gates two cards: lC3, net value in minus net value out, and
                // lC4, remaining quantity for rows with durumS 0. Both are limited to depots
                // flagged raporla=1.
                if (scoon.Query("select * from tb_depo where raporla=1").FirstOrDefault() != null)
                {
                    // Example: net_giris 5000 and net_cikis 3200.40 give FLOOR(1799.60) = 1799.
                    ClsAnasayfaRapor lC3 = new ClsAnasayfaRapor() { No = 5, Toplam = scoon.Query<decimal>("select FORMAT(COALESCE(FLOOR(sum(net_giris-net_cikis)),0),'N2') from vw_stok_dt where exists(select * from tb_depo where tb_depo.depono=vw_stok_dt.depono and tb_depo.raporla=1)").FirstOrDefault(),
                        Baslik = "DEPO GENEL TL TOPLAM", BColor = "#ff4500", DetayButton = true, Icon = "\uf494", RaporTipi = 3, TextColor = "#ffffff", N2 = true };
                    // Unlike lC3 there is no FLOOR here, so fractional kmiktar values stay in the
                    // total.
                    ClsAnasayfaRapor lC4 = new ClsAnasayfaRapor() { No = 6, Toplam = scoon.Query<decimal>("select FORMAT(COALESCE(sum(kmiktar),0),'N2') from vr_stok_ekstre_detay where durumS=0 and exists(select * from tb_depo where tb_depo.depono=vr_stok_ekstre_detay.depono and tb_depo.raporla=1)").FirstOrDefault(),
                        Baslik = "DEPO KALAN", BColor = "#ff4500", DetayButton = true, Icon = "\uf494", RaporTipi = 3, TextColor = "#ffffff", N2 = true };
                    list.Add(lC3);
                    list.Add(lC4);
                }
                // COALESCE gives 0 when there are no accounts of the card type.
                ClsAnasayfaRapor lD1 = new ClsAnasayfaRapor()
                {
                    No = 9,
                    Toplam = scoon.Query<decimal>("select FORMAT(COALESCE(sum(bakiye),0),'N2') from vw_cari where kart_tip=0").FirstOrDefault(),
                    Baslik = "CARİ BAKİYE LİSTESİ",
                    BColor = "#ffc107",
                    DetayButton = true,
                    Icon = "\uf0c0",
                    RaporTipi = 12,
                    TextColor = "#ffffff",
                    N2 = true
                };
                // Same bakiye sum as lD1 for kart_tip 1. Unlike lD1, it sets ToplamDevami.
                ClsAnasayfaRapor lD2 = new ClsAnasayfaRapor()
                {
                    No = 9,
                    Toplam = scoon.Query<decimal>("select FORMAT(COALESCE(sum(bakiye),0),'N2') from vw_cari where kart_tip=1").FirstOrDefault(),
                    Baslik = "MÜŞTERİ BAKİYE LİSTESİ",
                    ToplamDevami = " Müşteri",
                    BColor = "#ffc107",
                    DetayButton = true,
                    Icon = "\uf0c0",
                    RaporTipi = 12,
                    TextColor = "#ffffff",
                    N2 = true
                };
                // Daily general sales: takings (pesin, pesinat, kasa_tah, tahsil) minus outflows
                // (nakit_iade, kasa_odm, kkart_iade) on the chosen day. Takings of 1000, 200, 50
                // and 150 less outflows of 80, 20 and 30 give 1270. A day with no rows makes every
                // sum null, and COALESCE turns that into 0.
                ClsAnasayfaRapor lD3 = new ClsAnasayfaRapor()
                {
                    No = 10,
                    Toplam = scoon.Query<decimal>("SELECT FORMAT(COALESCE(((Sum(pesin)+Sum(pesinat)+Sum(kasa_tah)+Sum(tahsil))-(Sum(nakit_iade)+Sum(kasa_odm)+Sum(kkart_iade))),0),'N2') " +
                            "FROM ve_kasa_teslim WHERE 0=0 and tarih=@tarih", new { tarih = MR.STOKEKLEME }).FirstOrDefault(),
                    Baslik = "GÜNLÜK GENEL SATIŞ",
                    BColor = "#222C22",
                    DetayButton = false,
                    Icon = "\uf080",
                    RaporTipi = 12,
                    TextColor = "#ffffff",
                    N2 = true
                };

                // lD1 to lD3 come after the conditional balance cards, so their position in the
                // list moves forward when those cards are skipped.
                list.Add(lD1);
                list.Add(lD2);
                list.Add(lD3);

                // Builds the conditions that RaporOlustur turns into WHERE fragments and SQL
                // parameters. In the belge_tip value, the interpolated string holds literal
                // integers, so $"{0},{1},{2}" yields the text "0,1,2".
                GetKosul kos = new GetKosul();
                kos.Add("belge_tip", new Kosul($"{0},{1},{2}", DegerTip.StrMaliyetCiro)); //- [ fis_tipi 0=Giris,1=Cikis,2=AlisSatis ]         
                // Both date keys take DateTime.Today, not MR.STOKEKLEME. RaporOlustur reads these
                // keys only into its WKosulTarih fragment.
                kos.Add("dtmTarihI", new Kosul(DateTime.Today, DegerIsle.EsitVeBuyuk, DegerTip.Tarih, DegerYon.Sol));
                kos.Add("dtmTarihS", new Kosul(DateTime.Today, DegerIsle.EsitVeBuyuk, DegerTip.Tarih, DegerYon.Sag));
                // paketSatisOrDevam is ",7,8" only when the belge_tip text contains that sequence;
                // otherwise it is empty. It is appended to the dr_tip value below.
                var paketSatisOrDevam = fn.StrX(kos["belge_tip"].Deger).Contains(",7,8") ? ",7,8" : "";

                // The ternary groups as r == "IptalSatis" ? "1" : ("0" + paketSatisOrDevam). r has
                // not been assigned yet in this method, so on a fresh controller the value is "0"
                // plus the suffix.
                kos.Add("dr_tip", new Kosul(r == "IptalSatis" ? "1" : "0"+ paketSatisOrDevam, DegerTip.StrMaliyetCiro));

                // Must come before RaporOlustur, which picks its SQL from r.
                r = "CKartNakit";
                // If RaporOlustur fails, it writes MR.Message and leaves no "stok" table. The
                // Compute calls below then throw, and the catch here replaces that message with
                // its own.
                RaporOlustur(kos, MR);
                // DataTable.Compute with an empty filter sums the column over every row of the
                // filled table. With no rows, Sum yields DBNull, which is passed to fn.DecX as is.
                ClsAnasayfaRapor lI01 = new ClsAnasayfaRapor() { No = 11, Toplam = fn.DecX(DsRapor.Tables["stok"].Compute("Sum(ciro)", String.Empty)), Baslik = "CİRO KART NAKİT", BColor = "#17a2b8", DetayButton = false, Icon = "\uf07a", RaporTipi = 0, TextColor = "#ffffff", N2 = true };
                // kkart and nakit are the per-group sums of the CKartNakit query. Adding them
                // across all rows gives the card and cash totals for the cards.
                ClsAnasayfaRapor lI02 = new ClsAnasayfaRapor() { No = 12, Toplam = fn.DecX(DsRapor.Tables["stok"].Compute("Sum(kkart)", String.Empty)), Baslik = "TOPLAM KART", BColor = "#357ec7", DetayButton = false, Icon = "\uf09d", RaporTipi = 0, TextColor = "#ffffff", N2 = true };
                ClsAnasayfaRapor lI03 = new ClsAnasayfaRapor() { No = 13, Toplam = fn.DecX(DsRapor.Tables["stok"].Compute("Sum(nakit)", String.Empty)), Baslik = "TOPLAM NAKİT", BColor = "#E1AD01", DetayButton = false, Icon = "\uf195", RaporTipi = 0, TextColor = "#ffffff", N2 = true };
                // Open account is the turnover left after card and cash: ciro 1000, kkart 600 and
                // nakit 300 give 100. It reads the Toplam of the three cards just built, so it
                // must stay after them.
                ClsAnasayfaRapor lI04 = new ClsAnasayfaRapor() { No = 14, Toplam = fn.DecX(Convert.ToDecimal(lI01.Toplam) - (Convert.ToDecimal(lI02.Toplam) + Convert.ToDecimal(lI03.Toplam))), Baslik = "TOPLAM AÇIK HESAP", BColor = "#FF0000", DetayButton = false, Icon = "\uf02d", RaporTipi = 12, TextColor = "#ffffff", N2 = true };

                list.Add(lI01);
                list.Add(lI02);
                list.Add(lI03);
                list.Add(lI04);
            }
            catch (Exception ex)
            {
                // The message includes the stack trace. This full text, not ex.Message alone,
                // reaches the client through GetYoneticiAnasayfa, which sets Status false because
                // it is non-empty.
                MR.Message = "Beklenmeyen Bir Hata Oluştu" + Environment.NewLine + "Hata Kodu: MRx121536T" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace;
                ConvertF.LogYazX(MR.Message);
            }
            return list;
        }

        /// <summary>
        /// Fills DsRapor for the report named by r, using the conditions in kos. Errors are caught
        /// here and reported only through MR.Message, so the caller must check that message or the
        /// presence of the table.
        /// </summary>
        public void RaporOlustur(GetKosul kos, MobileResult MR)
        {
            try
            {
                // The command lives on ALLFUNCTION.sirket and is reused across calls, so
                // parameters left from an earlier report are cleared first. If the Fill below
                // throws, the clear after it is skipped, and this clear resets the command on the
                // next call.
                ALLFUNCTION.sirket.cmd.Parameters.Clear();

                #region Kosul
                // The three fragments come from different key sets. WKosulStok uses dr_tip and the
                // two group keys with a first argument of false, WKosulStokDt uses the same keys
                // with true, and WKosulTarih uses the date and POS keys. Each branch appends only
                // the fragments that fit its view.
                string WKosulStok = kos.GetWhere(false, "dr_tip", "txtGrupS1", "txtGrupS2");
                string WKosulStokDt = kos.GetWhere(true, "dr_tip", "txtGrupS1", "txtGrupS2");
                string WKosulTarih = kos.GetWhere(true, "dtmTarihI", "dtmTarihS", "txtPosI", "txtPosS");
                #endregion                
                #region Parametre Ekle
                // The parameters for every condition are added at once, including those whose
                // fragment a branch does not use.
                ALLFUNCTION.sirket.cmd.Parameters.AddRange(kos.KosulParams.ToArray());
                #endregion

                // Each branch only sets CommandText; the single Fill at the end runs it into the
                // "stok" table. Because the chain compares whole strings, r must match a branch
                // name exactly, including case.
                if (r == "PaketSatis")
                {
                    // DENSE_RANK numbers each customer's receipts by fisno: lines with fisno 5, 5
                    // and 9 for one cari_kodu get satis_adet 1, 1 and 2. WHERE 0=0 is always true,
                    // so the fragments can be appended straight after it.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT kullanici,kullanici_adi,satici_kodu,satici_adi,satici_soyadi,depo_kodu,depo_adi,fis_aciklama,cari_kodu,cari_unvani,barkodu,grup_koduS,grup_adiS,stok_kodu,stok_adi,aciklama,bfiyat,alis_fiyat,kdv_orn,
DENSE_RANK() OVER(PARTITION BY cari_kodu ORDER BY fisno)satis_adet,fisno,tarih,ekleme_tarih,dr_tip,miktar,btutar,kdv_tutar,isk_tutar,isk_tutar_g,net_tutar,(tutar)kdvsiz_tutar,maliyet 
FROM ve_ravipos t WHERE 0=0 " + WKosulStok + WKosulStokDt;
                }
                else if (r == "CKartNakit")
                {
                    // Groups by user, account, box and bank. kodu is 'K.' plus the box code when
                    // any cash or cash refund exists, otherwise 'B.' plus the bank code when any
                    // card amount exists, otherwise a fixed label; aciklama follows the same
                    // order. HAVING drops groups in which none of the five sums is positive. Only
                    // WKosulStok is appended.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT kullanici, kullanici_adi, cari_kodu, cari_unvani, grup_koduC, grup_adiC,  (case when sum(nakit)>0 OR sum(nakit_iade)>0 then 'K.' + kasa_kodu when sum(kkart)>0 OR sum(kkart_iade)>0 then 'B.' + banka_kodu else '.Kart Nakit' end)'kodu',  (case when sum(nakit)>0 OR sum(nakit_iade)>0 then kasa_adi when sum(kkart)>0 OR sum(kkart_iade)>0 then banka_adi else '.Kart Nakit İşlemi' end)'aciklama',  count(cari_kodu)adet, sum(ciro)ciro, sum(nakit)nakit, sum(nakit_iade)nakit_iade, sum(kkart)kkart, sum(kkart_iade)kkart_iade  FROM ve_ciro_kart_nakit WHERE 0=0 " + WKosulStok + @" GROUP BY kullanici, kullanici_adi, cari_kodu, cari_unvani, grup_koduC, grup_adiC, kasa_kodu,kasa_adi, banka_kodu,banka_adi  HAVING sum(ciro)>0 OR sum(nakit)>0 OR sum(nakit_iade)>0 OR sum(kkart)>0 OR sum(kkart_iade)>0";
                }
                else if (r == "KasaTeslim")
                {
                    // Per-user and per-account sums from the register handover view, filtered by
                    // WKosulStok only.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT kullanici, kullanici_adi, cari_kodu, cari_unvani, grup_koduC, grup_adiC, 
                                                        sum(adet)adet, sum(pesin)pesin, sum(tahsil)tahsil, sum(pesinat)pesinat, sum(vadeli)vadeli, sum(nakit)nakit, sum(kkart)kkart, sum(indirim)indirim, sum(yuvarla)yuvarla, sum(alinan)alinan, sum(pustu)pustu,  
                                                    sum(nakit_iade)nakit_iade, sum(kkart_iade)kkart_iade, sum(pesin_iade)pesin_iade, sum(pesinat_iade)pesinat_iade, sum(vadeli_iade)vadeli_iade, sum(tahsil_nakit)tahsil_nakit, sum(tahsil_kkart)tahsil_kkart 
                                                    FROM ve_kasa_teslim WHERE 0=0 " + WKosulStok + @" GROUP BY kullanici, kullanici_adi, cari_kodu, cari_unvani, grup_koduC, grup_adiC";
                }
                else if (r == "SaatliSatis")
                {
                    // Line-level sales with POS number and payment method, without grouping.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT posno,kullanici,kullanici_adi,depo_kodu,depo_adi,fis_aciklama,cari_kodu,cari_unvani,barkodu,grup_koduS,grup_adiS,stok_kodu,stok_adi,aciklama,bfiyat,alis_fiyat,kdv_orn, 
tipi,fisno,tarih,belge_no,odeme_islem,ekleme_tarih,dr_tip,miktar,btutar,kdv_tutar,isk_tutar,isk_tutar_g,ara_tutar,net_tutar,(tutar)kdvsiz_tutar,maliyet 
FROM ve_ravipos WHERE 0=0 " + WKosulStok + WKosulStokDt;
                }
                else if (r == "IptalSatis")
                {
                    // Same columns and filters as SaatliSatis, read from the cancellation view.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT posno,kullanici,kullanici_adi,depo_kodu,depo_adi,fis_aciklama,cari_kodu,cari_unvani,barkodu,grup_koduS,grup_adiS,stok_kodu,stok_adi,aciklama,bfiyat,alis_fiyat,kdv_orn, 
tipi,fisno,tarih,belge_no,odeme_islem,ekleme_tarih,dr_tip,miktar,btutar,kdv_tutar,isk_tutar,isk_tutar_g,ara_tutar,net_tutar,(tutar)kdvsiz_tutar,maliyet 
FROM ve_ravipos_iptal WHERE 0=0 " + WKosulStok + WKosulStokDt;
                }
                else if (r == "IndirimSatis")
                {
                    // tipi==8 diye uğraşmayacağız. Çünkü Indirimde Yapılan Satış İşlemi null gönderiyorsa oda indirim işlemi oluyor

                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT posno,kullanici,kullanici_adi,depo_kodu,depo_adi,fis_aciklama,cari_kodu,cari_unvani,barkodu,grup_koduS,grup_adiS,stok_kodu,stok_adi,aciklama,bfiyat,alis_fiyat,kdv_orn, 
tipi,fisno,tarih,belge_no,odeme_islem,ekleme_tarih,dr_tip,miktar,btutar,kdv_tutar,isk_tutar,isk_tutar_g,ara_tutar,net_tutar,(tutar)kdvsiz_tutar,maliyet 
FROM ve_ravipos WHERE (isk_tutar>0 OR isk_tutar_g>0)" + WKosulStok + WKosulStokDt;
                }
                else if (r == "SatisGrafik")
                {
                    // Blank group codes and names come out as 'BelirsizK' and 'BelirsizA'. GROUP
                    // BY uses the raw columns, so the blank rows still form one group of their
                    // own. The sums are per product group.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT (case when grup_koduS='' then 'BelirsizK' else grup_koduS end)grup_koduS,(case when grup_adiS='' then 'BelirsizA' else grup_adiS end)grup_adiS, 
count(stok_kodu)adet,sum(miktar)miktar,sum(btutar)btutar,sum(kdv_tutar)kdv_tutar,sum(isk_tutar)isk_tutar,sum(isk_tutar_g)isk_tutar_g,sum(net_tutar)net_tutar,sum(tutar)kdvsiz_tutar,sum(maliyet)maliyet 
FROM ve_ravipos WHERE 0=0 " + WKosulStok + WKosulStokDt + @"
GROUP BY grup_koduS,grup_adiS";
                }
                else if (r == "FisOzet")
                {
                    // One row per receipt: user, fisno, date and payment method, with its line
                    // count and sums.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT kullanici,kullanici_adi,fis_aciklama,fisno,tarih,odeme_islem, 
count(stok_kodu)adet,sum(miktar)miktar,sum(btutar)btutar,sum(kdv_tutar)kdv_tutar,sum(isk_tutar)isk_tutar,sum(isk_tutar_g)isk_tutar_g,sum(net_tutar)net_tutar,sum(tutar)kdvsiz_tutar,sum(maliyet)maliyet 
FROM ve_ravipos WHERE 0=0 " + WKosulStok + WKosulStokDt + @"
GROUP BY kullanici,kullanici_adi,fis_aciklama,fisno,tarih,odeme_islem";
                }
                else if (r == "SatisAktarim")
                {
                    // Compares the two amount sets of the transfer view per POS, depot and
                    // product. fark_tutar is their difference: r_net_tutar 150 and net_tutar 140
                    // give 10. Only the date and POS fragment WKosulTarih filters this query.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT pos_kodu, pos_adi, depo_kodu, depo_adi, barkodu, stok_kodu, stok_adi, bfiyat, 
sum(r_miktar)r_miktar, sum(r_net_tutar)r_net_tutar, sum(miktar)miktar,sum(net_tutar)net_tutar,(sum(r_net_tutar)-sum(net_tutar))fark_tutar 
FROM ve_fisdetay_aktar WHERE 0=0 " + WKosulTarih + @"
GROUP BY pos_kodu, pos_adi, depo_kodu, depo_adi, barkodu, stok_kodu, stok_adi, bfiyat";
                }
                else if (r == "SatisKalan")
                {
                    // dmiktar looks up the remaining quantity for the same depot and product in
                    // the stock detail view. depono and stokno are in GROUP BY so that the
                    // correlated subquery may refer to them through the alias r.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT kullanici,kullanici_adi,depo_kodu,depo_adi,stok_kodu,stok_adi, 
count(stok_kodu)adet,sum(miktar)miktar,(SELECT SUM(kmiktar) FROM vw_stok_dt WHERE depono=r.depono AND stokno=r.stokno)dmiktar,sum(btutar)btutar,sum(kdv_tutar)kdv_tutar,sum(isk_tutar)isk_tutar,sum(isk_tutar_g)isk_tutar_g,sum(net_tutar)net_tutar,sum(maliyet)maliyet 
FROM ve_ravipos r WHERE 0=0 " + WKosulStok + WKosulStokDt + @"
GROUP BY kullanici,kullanici_adi,depono,depo_kodu,depo_adi,stokno,stok_kodu,stok_adi";
                }
                else if (r == "ZRaviPos")
                {
                    // This branch fills three tables. The first query, payment totals by box or
                    // bank, goes into "kart_nakit"; its WHERE keeps only rows with some cash or
                    // card movement, and tutar adds nakit and kkart per row before summing.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT (case when sum(nakit)>0 OR sum(nakit_iade)>0 then 'K.' + kasa_kodu else 'B.' + banka_kodu end)'kodu', (case when sum(nakit)>0 OR sum(nakit_iade)>0 then kasa_adi else banka_adi end)'aciklama', 
count(cari_kodu)adet, sum((nakit + kkart) )tutar, sum(nakit_iade + kkart_iade)tutar_iade 
FROM ve_ciro_kart_nakit WHERE (nakit>0 OR nakit_iade>0 OR kkart>0 OR kkart_iade>0) " + WKosulStok + @"
GROUP BY kasa_kodu, kasa_adi, banka_kodu, banka_adi";
                    // Parameters stay on the command across these Fills, so all three queries
                    // share the same bound values.
                    ALLFUNCTION.sirket.dap.Fill(DsRapor, "kart_nakit");

                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT cari_kodu,cari_unvani, 
sum(adet)adet,sum(pesin)pesin,sum(tahsil)tahsil,sum(vadeli)vadeli,sum(pesinat)pesinat,sum(nakit)nakit,sum(kkart)kkart,sum(indirim)indirim,sum(nakit_iade)nakit_iade,sum(kkart_iade)kkart_iade,sum(pesin_iade)pesin_iade,sum(pesinat_iade)pesinat_iade,sum(tahsil_nakit)tahsil_nakit,sum(tahsil_kkart)tahsil_kkart 
FROM ve_kasa_teslim WHERE 0=0 " + WKosulStok + @"
GROUP BY cari_kodu,cari_unvani";
                    // Handover sums per account go into "kasa_teslim" before the command text is
                    // replaced again.
                    ALLFUNCTION.sirket.dap.Fill(DsRapor, "kasa_teslim");

                    // One row per product group and VAT rate. The shared Fill at the end stores
                    // this result as "stok".
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT grup_koduS,grup_adiS, kdv_orn, count(stok_kodu)adet,sum(miktar)miktar,sum(kdv_tutar)kdv_tutar,sum(net_tutar)net_tutar 
FROM ve_ravipos WHERE 0=0 " + WKosulStok + WKosulStokDt + @"
GROUP BY grup_koduS,grup_adiS, kdv_orn";
                }
                else if (r == "KarZarar")
                {
                    // Groups down to account, document type, product group, product and prices,
                    // and returns cost (maliyet) beside the net amounts.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT cari_kodu,cari_unvani,fis_aciklama,grup_koduS,grup_adiS,stok_kodu,stok_adi,(stok_adi)aciklama,bfiyat,alis_fiyat,kdv_orn, 
count(stok_kodu)adet,sum(miktar)miktar,sum(btutar)btutar,sum(kdv_tutar)kdv_tutar,sum(isk_tutar)isk_tutar,sum(isk_tutar_g)isk_tutar_g,sum(ara_tutar)ara_tutar,sum(net_tutar)net_tutar,sum(tutar)kdvsiz_tutar,sum(maliyet)maliyet 
FROM ve_ravipos WHERE 0=0 " + WKosulStok + WKosulStokDt + @"
GROUP BY cari_kodu,cari_unvani,fis_aciklama,grup_koduS,grup_adiS,stok_kodu,stok_adi,bfiyat,alis_fiyat,kdv_orn";
                }
                else if (r == "GunlukSatis")
                {
                    // Same columns, filters and grouping as the KarZarar branch.
                    ALLFUNCTION.sirket.cmd.CommandText = @"SELECT cari_kodu,cari_unvani,fis_aciklama,grup_koduS,grup_adiS,stok_kodu,stok_adi,(stok_adi)aciklama,bfiyat,alis_fiyat,kdv_orn, 
count(stok_kodu)adet,sum(miktar)miktar,sum(btutar)btutar,sum(kdv_tutar)kdv_tutar,sum(isk_tutar)isk_tutar,sum(isk_tutar_g)isk_tutar_g,sum(ara_tutar)ara_tutar,sum(net_tutar)net_tutar,sum(tutar)kdvsiz_tutar,sum(maliyet)maliyet 
FROM ve_ravipos WHERE 0=0 " + WKosulStok + WKosulStokDt + @"
GROUP BY cari_kodu,cari_unvani,fis_aciklama,grup_koduS,grup_adiS,stok_kodu,stok_adi,bfiyat,alis_fiyat,kdv_orn";
                }
                // The adapter runs cmd with the added parameters and creates or extends the "stok"
                // table in DsRapor. Dapper is not involved here.
                ALLFUNCTION.sirket.dap.Fill(DsRapor, "stok");
                // Leaves the shared command without this report's parameters for the next caller.
                ALLFUNCTION.sirket.cmd.Parameters.Clear();
            }
            catch (Exception ex)
            {
                // The message is only written here. The caller decides the response status from
                // it.
                MR.Message = "Beklenmeyen Bir Hata Oluştu" + Environment.NewLine + "Hata Kodu: MRx1217789PFO" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace;
                ConvertF.LogYazX(MR.Message);
            }
        }

        /// <summary>
        /// ws_api/rapor/GetYoneticiDepo
        /// </summary>
        /// <returns></returns>
        [Route("GetYoneticiDepo"), HttpGet]
        public MobileResult YoneticiDepo()
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);

                // Toplam
                // tip 1 giris
                // tip 2 cikis
                // tip 3 netgiris
                // tip 4 netcikis
                // tip 5 kalan
                string query = @"select vw_stok_dt.depono as Arefno,tb_depo.depo_adi as Title,sum(giren_tut)Total,('1')Tip from vw_stok_dt 
                                    inner join tb_depo on (tb_depo.depono=vw_stok_dt.depono)
                                    group by vw_stok_dt.depono,tb_depo.depo_adi
                                    UNION ALL
                                    select vw_stok_dt.depono,tb_depo.depo_adi as Title,sum(cikan_tut)Total,('2')Tip from vw_stok_dt 
                                    inner join tb_depo on (tb_depo.depono=vw_stok_dt.depono)
                                    group by vw_stok_dt.depono,tb_depo.depo_adi
                                    UNION ALL
                                    select vw_stok_dt.depono,tb_depo.depo_adi as Title,sum(net_giris)Total,('3')Tip from vw_stok_dt 
                                    inner join tb_depo on (tb_depo.depono=vw_stok_dt.depono)
                                    group by vw_stok_dt.depono,tb_depo.depo_adi
                                    UNION ALL
                                    select vw_stok_dt.depono,tb_depo.depo_adi as Title,sum(net_cikis)Total,('4')Tip from vw_stok_dt 
                                    inner join tb_depo on (tb_depo.depono=vw_stok_dt.depono)
                                    group by vw_stok_dt.depono,tb_depo.depo_adi
                                    UNION ALL
                                    select vw_stok_dt.depono,tb_depo.depo_adi as Title,sum(ktutar)Total,('5')Tip from vw_stok_dt 
                                    inner join tb_depo on (tb_depo.depono=vw_stok_dt.depono)
                                    group by vw_stok_dt.depono,tb_depo.depo_adi";
                // Five UNION ALL blocks return one row per depot per measure, tagged Tip '1' to
                // '5', so 3 depots give 15 rows. The inner join drops stock rows without a tb_depo
                // match, and a depot with no stock rows does not appear. UNION ALL takes its
                // column names from the first block, so every row carries Arefno, Title, Total and
                // Tip.
                var users = scoon.Query(query).ToList();
                scoon.Close();
                MR.Data = users;
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258676" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// ws_api/rapor/GetYoneticiKasaTeslim
        /// </summary>
        /// <returns></returns>
        [Route("GetYoneticiKasaTeslim"), HttpGet]
        public MobileResult YoneticiKasaTeslim(string tarih)
        {
            MobileResult MR = new MobileResult();
            try
            {
                // An empty tarih becomes today's date as yyyy-MM-dd text. The value is bound as a
                // string parameter, and the server converts it when comparing it with tarih.
                tarih = String.IsNullOrEmpty(tarih) ? DateTime.Now.ToString("yyyy-MM-dd") : tarih;
                ALLFUNCTION.ParamOku(false);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // Per-cashier totals for one day. count(pesin) counts rows with a non-null pesin.
                // Total adds pesin, pesinat and tahsil per row before summing, so a row with any
                // of the three null contributes nothing: 100 + 20 + null is null and SUM skips it.
                string query = @"select 
                                kullanici_adi as Title,
                                sum(nakit)nakit,
                                sum(nakit_iade)nakit_iade,
                                sum(kkart)kkart,
                                sum(kkart_iade)kkart_iade,
                                count(pesin)adet,
                                sum(pesin+pesinat+tahsil)Total
                                from ve_kasa_teslim where tarih=@tarih group by kullanici_adi";
                // Binds @tarih to the string from above, not to a DateTime.
                var users = scoon.Query(query, new { tarih = tarih }).ToList();
                scoon.Close();
                MR.Data = users;
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258672" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// ws_api/rapor/GetYoneticiKasaHaftalik
        /// </summary>
        /// <returns></returns>
        [Route("GetYoneticiKasaHaftalik"), HttpGet]
        public MobileResult YoneticiKasaHaftalik()
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // Covers the last week up to now, one row per box and day. The lower bound is cut
                // to a date so it starts at midnight.
                string query = @"select vr_kasa_ekstre_hizli.kasano Arefno,tb_kasa.kasa_adi as Title,(sum(borc)-sum(alacak))Total,
                                    convert(date, vr_kasa_ekstre_hizli.tarih, 105)Tarih from vr_kasa_ekstre_hizli 
                                    left join tb_kasa on (tb_kasa.kasano=vr_kasa_ekstre_hizli.kasano)
                                    where vr_kasa_ekstre_hizli.tarih<= getdate() and vr_kasa_ekstre_hizli.tarih>=convert(date, DATEADD(DAY,-7,getdate()), 105)
                                    group by vr_kasa_ekstre_hizli.kasano,tb_kasa.kasa_adi,vr_kasa_ekstre_hizli.tarih";
                // Grouping includes the raw tarih, so each box gets one row per distinct tarih
                // value, with Total as borc minus alacak. At 15:00 on day N the lower bound is
                // midnight of day N-7, so rows from eight calendar dates qualify.
                var users = scoon.Query(query).ToList();
                scoon.Close();
                MR.Data = users;
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258675" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// ws_api/rapor/GetYoneticiBanka
        /// </summary>
        /// <returns></returns>
        [Route("GetYoneticiBanka"), HttpGet]
        public MobileResult YoneticiBanka()
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                string query = @"select vr_banka_ekstre_hizli.bankano,tb_banka.banka_adi as Title,(sum(borc)-sum(alacak))Total,(sum(borc))Borc,(sum(alacak))Alacak from vr_banka_ekstre_hizli 
                                    left join tb_banka on (tb_banka.bankano=vr_banka_ekstre_hizli.bankano)
                                    group by vr_banka_ekstre_hizli.bankano,tb_banka.banka_adi";
                // Same shape as YoneticiKasa for banks: the left join keeps ledger banks missing
                // from tb_banka with a null Title, and Total is Borc minus Alacak.
                var users = scoon.Query(query).ToList();
                scoon.Close();
                MR.Data = users;
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258673" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// Box statement for one box between two dates, with an opening balance and a running
        /// balance on each row.
        /// </summary>
        [Route("GetKasaEkstre"), HttpGet]
        public MobileResult KasaEkstre(int KasaNo, string IlkTarih, string SonTarih)
        {
            MobileResult MR = new MobileResult();
            try
            {
                // Both bounds come from fn.DtmX and are matched inclusively at both ends by the
                // query below.
                DateTime DIlkTarih = fn.DtmX(IlkTarih);
                DateTime DSonTarih = fn.DtmX(SonTarih);

                ALLFUNCTION.ParamOku(false);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // bakiye runs per box: the subquery sums borc minus alacak over rows of the same
                // box up to this row's ekleme_tarih and tarih. It has no lower date bound, so it
                // already includes everything before IlkTarih. devir is the balance before
                // IlkTarih, joined by branch (subeno) and box, rounded to two places and set to 0
                // when nothing precedes. Earlier borc 1000 and alacak 400 give devir 600.
                string query = @"select 
										VBED.tipi,
										VBED.kasano,
										VBED.fis_aciklama,
                                        VBED.fisno,
										VBED.tarih,
										VBED.belge_no,
										VBED.kasa_adi,
										VBED.cari_unvani,
										VBED.carino,
                                        VBED.aciklama,
										VBED.borc,
										VBED.alacak,
										(select sum(v1.borc) - sum(v1.alacak) from vr_kasa_ekstre_detay as v1 
										where v1.kasano=VBED.kasano and v1.ekleme_tarih <=VBED.ekleme_tarih and v1.tarih<=VBED.tarih)bakiye,
										VBED.ekleme_tarih,
										(Round(coalesce((VBDE1.devir),0),2))devir
										from vr_kasa_ekstre_detay as VBED 
										LEFT JOIN (SELECT subeno,kasano,(sum(borc)-sum(alacak))devir FROM vr_kasa_ekstre_hizli 
										WHERE tarih< @IlkTarih
										GROUP BY subeno, kasano) VBDE1 ON VBDE1.subeno = VBED.subeno AND VBDE1.kasano=VBED.kasano 
                                    where VBED.tarih<=@SonTarih and VBED.tarih>=@IlkTarih and VBED.kasano=@kasano order by ekleme_tarih asc";
                // Binds kasano, SonTarih and IlkTarih by name. Rows come in ekleme_tarih order,
                // the same order the running balance accumulates in.
                var users = scoon.Query(query, new { kasano = KasaNo, SonTarih = DSonTarih, IlkTarih = DIlkTarih }).ToList();
                scoon.Close();
                MR.Data = users;
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258651" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// Bank statement between two dates, shaped like KasaEkstre.
        /// </summary>
        [Route("GetBankaEkstre"), HttpGet]
        public MobileResult BankaEkstre(int BankaNo, string IlkTarih, string SonTarih)
        {
            MobileResult MR = new MobileResult();
            try
            {
                DateTime DIlkTarih = fn.DtmX(IlkTarih);
                DateTime DSonTarih = fn.DtmX(SonTarih);
                ALLFUNCTION.ParamOku(false);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // Differs from KasaEkstre in three ways: bakiye is taken as stored in the view,
                // the opening-balance join matches bankano against @bankano instead of the row's
                // column, and rows are sorted by tarih. devir is still borc minus alacak before
                // IlkTarih, rounded and defaulting to 0.
                string query = @"select 
										VBED.tipi,
										VBED.bankano,
										VBED.fis_aciklama,
                                        VBED.fisno,
										VBED.tarih,
										VBED.belge_no,
										VBED.banka_adi,
										VBED.cari_unvani,
										VBED.carino,
                                        VBED.aciklama,
										VBED.borc,
										VBED.alacak,
										VBED.bakiye,
										VBED.ekleme_tarih,
										(Round(coalesce((VBDE1.devir),0),2))devir
										from vr_banka_ekstre_detay as VBED
										LEFT JOIN (SELECT subeno,bankano,(sum(borc)-sum(alacak))devir FROM vr_banka_ekstre_hizli WHERE tarih< @IlkTarih
										GROUP BY subeno, bankano) VBDE1 ON VBDE1.subeno = VBED.subeno AND VBDE1.bankano=@bankano where VBED.tarih<=@SonTarih and VBED.tarih>=@IlkTarih and VBED.bankano=@bankano order by tarih asc";
                var users = scoon.Query(query, new { bankano = BankaNo, SonTarih = DSonTarih, IlkTarih = DIlkTarih }).ToList();
                scoon.Close();
                MR.Data = users;
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258652" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        [Route("GetStokEkstre"), HttpGet]
        public MobileResult StokEkstre(int StokNo, string IlkTarih, string SonTarih)
        {
            MobileResult MR = new MobileResult();
            try
            {
                DateTime DIlkTarih = fn.DtmX(IlkTarih);
                DateTime DSonTarih = fn.DtmX(SonTarih);
                ALLFUNCTION.ParamOku(false);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // FORMAT with N2 turns each quantity and price into text with two decimals, so the
                // client receives strings here, unlike YoneticiStokEkstre. kmiktar is the same
                // running balance computed over the whole history, so a date range starts from the
                // quantity carried before IlkTarih.
                string query = @"select 
                                    tipi,
                                    fisno,
										fis_aciklama,
                                    tarih,
                                    aciklama,
										belge_no,
                                    stokno,
                                    barkodu,
                                    FORMAT(miktar,'N2')miktar,
                                    FORMAT(net_fiyat,'N2') as bfiyat,
                                    birim_adi,
										ekleme_tarih,
                                    FORMAT(gmiktar,'N2')gmiktar,
                                    FORMAT(cmiktar,'N2')cmiktar,
										FORMAT((select sum(v1.gmiktar) - sum(v1.cmiktar) from vr_stok_ekstre_detay as v1 where v1.stokno=v2.stokno and v1.ekleme_tarih <=v2.ekleme_tarih and v1.tarih<=v2.tarih),'N2')kmiktar,
                                    FORMAT(net_tutar,'N2')
                                    from vr_stok_ekstre_detay as v2 
                                    where  tarih<=@SonTarih and tarih>=@IlkTarih  AND stokno=@stokno  order by v2.ekleme_tarih asc";
                // The rows keep ekleme_tarih order, so kmiktar grows row by row as the client
                // reads it.
                var users = scoon.Query(query, new { stokno = StokNo, SonTarih = DSonTarih, IlkTarih = DIlkTarih }).ToList();
                scoon.Close();
                MR.Data = users;
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258653" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        [Route("KasaRapor"), HttpGet]
        public MobileResult KasaRapor(string date)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // Same aggregation as YoneticiKasaTeslim, except that the user column keeps its
                // name and the sum is called ciro. The date goes through fn.DtmX, with no fallback
                // for empty input.
                string query = @"select 
                                kullanici_adi,
                                sum(nakit)nakit,
                                sum(nakit_iade)nakit_iade,
                                sum(kkart)kkart,
                                sum(kkart_iade)kkart_iade,
                                count(pesin)adet,
                                sum(pesin+pesinat+tahsil)ciro
                                from ve_kasa_teslim where tarih=@tarih group by kullanici_adi";
                var users = scoon.Query(query, new { tarih = fn.DtmX(date) }).ToList();
                scoon.Close();
                MR.Data = users;
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258654" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// ws_api/rapor/BankaNakitRapor
        /// </summary>
        /// <returns></returns>
        [Route("BankaNakitRapor"), HttpGet]
        public MobileResult GetBankaNakitRapor(string date)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // Combines two sources mapped onto one row shape. The first block takes tipi 145
                // rows from the seller collections view, with the box name as fis_not; the second
                // takes tipi 146 rows from the bank ledger, with the bank name. Column names come
                // from the first SELECT. satici joins first and last name with a space, and under
                // SQL Server's default null handling a null part makes the whole value null.
                string query = @"select 
                                    fis_aciklama as aciklama,
                                    tipi,
                                    cari_unvani as barkodu,
                                    borc as tutar,
                                    alacak as net_tutar,
                                    kasa_adi as fis_not ,
									satici_adi + ' '+ satici_soyadi as satici
                                    from 
                                    vr_satici_tahsilat 
                                    where tarih=@tarih and tipi=145

                                    union all

                                    select 
                                    fis_aciklama as aciklama,
                                    tipi,
                                    cari_unvani as barkodu,
                                    borc as tutar,
                                    alacak as net_tutar,
                                    banka_adi as fis_not ,
									satici_adi + ' '+ satici_soyadi as satici
                                    from 
                                    vr_banka_ekstre_detay
                                    where  tarih=@tarih and tipi=146";
                // The same @tarih value serves both blocks of the union.
                var users = scoon.Query(query, new { tarih =fn.DtmX(date) }).ToList();
                scoon.Close();
                MR.Data = users;
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258655" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// ws_api/rapor/GetCariEkstre
        /// </summary>
        /// <returns></returns>
        [Route("GetCariEkstre"), HttpGet]
        public MobileResult GetCariEkstre(int CariNo)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                // A null service object is reported with the same text as a null result set below.
                ws_mobel cs = ALLFUNCTION.service(false);

                if (cs != null)
                {
                    // There are three outcomes. A null set gives the connection message; a set
                    // without a "tb_cekstre" table gives Status false with a not-found message;
                    // otherwise the table becomes Data and its row count becomes Count. An empty
                    // table still counts as success.
                    DataSet mbekstre = cs.rvCEkstreList(CariNo);
                    if (mbekstre != null)
                    {
                        DataTable tbekstre = mbekstre.Tables["tb_cekstre"];
                        if (tbekstre != null)
                        {
                            MR.Count = tbekstre.Rows.Count;
                            MR.Data = tbekstre;
                            MR.Status = true;
                            MR.Message = "";
                        }
                        else
                        {
                            // Data is set to the null table here, so the client gets null Data
                            // with the message.
                            MR.Data = tbekstre;
                            MR.Status = false;
                            MR.Message = "Cariye Ait Ekstre Bulunamadı";
                        }
                    }
                    else
                    {
                        MR.Status = false;
                        MR.Message = "Uzak Sunucu İle Bağlantı Kurulamadı";
                    }
                }
                else
                {
                    MR.Status = false;
                    MR.Message = "Uzak Sunucu İle Bağlantı Kurulamadı";
                }
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258656" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// ws_api/rapor/getcariyaslandirma
        /// </summary>
        [Route("getcariyaslandirma"), HttpGet]
        public MobileResult GetCariYaslandirma(int carino)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                ws_mobel cs = ALLFUNCTION.service(false);

                if (cs != null)
                {
                    // Same pattern as GetCariEkstre, reading the "tb_detay" table. A null set here
                    // gets different message text from a null service.
                    DataSet mbekstre = cs.rvCBorcList(carino);
                    if (mbekstre != null)
                    {
                        DataTable tbekstre = mbekstre.Tables["tb_detay"];
                        if (tbekstre != null)
                        {
                            MR.Count = tbekstre.Rows.Count;
                            MR.Data = tbekstre;
                            MR.Status = true;
                            MR.Message = "";
                        }
                        else
                        {
                            MR.Data = tbekstre;
                            MR.Status = false;
                            MR.Message = "Cariye Ait Yaşlandırma Bulunamadı";
                        }
                    }
                    else
                    {
                        MR.Status = false;
                        MR.Message = "Uzak Sunucu'da Hata Oluştu";
                    }
                }
                else
                {
                    MR.Status = false;
                    MR.Message = "Uzak Sunucu İle Bağlantı Kurulamadı";
                }
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258677" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

        /// <summary>
        /// ws_api/rapor/GetCariEkstreDetay
        /// </summary>
        /// <returns></returns>
        [Route("GetCariEkstreDetay"), HttpGet]
        public MobileResult GetCariEkstreDetay(int Tipi, int FisNo)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                ws_mobel cs = ALLFUNCTION.service(false);
                // A null cs throws here and is answered by the catch.
                DataSet mbekstre = cs.rvCEkstreListDetay(Tipi, FisNo);
                // The returned set is checked through ALLFUNCTION.HataVar. Item1 false leads to
                // the success path, and when it is true, Item2 goes to the client as Message.
                Tuple<bool, String> hatavarmi = ALLFUNCTION.HataVar(mbekstre);
                if (hatavarmi.Item1 == false)
                {
                    DataTable tbekstre = mbekstre.Tables["tb_cekstre"];
                    if (tbekstre != null)
                    {
                        MR.Count = tbekstre.Rows.Count;
                        MR.Data = tbekstre;
                        MR.Status = true;
                        MR.Message = "";
                    }
                    else
                    {
                        MR.Data = tbekstre;
                        MR.Status = false;
                        MR.Message = "Cariye Ait Ekstre Bulunamadı";
                    }
                }
                else
                {
                    MR.Status = false;
                    MR.Message = hatavarmi.Item2;
                }
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258650" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }


        /// <summary>
        /// ws_api/rapor/getcekstre
        /// </summary>
        [Route("getcekstre"), HttpGet]
        public MobileResult GetCEkstre(int page)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                SqlConnection scoon = ALLFUNCTION.GetConnection(Request);
                // page is a row offset, not a page number: page 2000 skips 2000 rows and returns
                // up to the next 1000 in arefno order. Advancing it by 1000 walks the table
                // without gaps or overlap.
                var users = scoon.Query(string.Format("select * from tb_cekstre order by arefno asc OFFSET {0} ROWS FETCH FIRST 1000 ROWS ONLY;", page)).ToList();
                // Counts the whole table, regardless of page, so TotalCount can be compared with
                // the offset.
                MR.TotalCount = scoon.Query<int>("select count(arefno) from tb_cekstre").FirstOrDefault();
                MR.Data = users;
                // Count is the number of rows in this slice, at most 1000.
                MR.Count = users.Count;
                MR.Status = true;
                MR.Message = String.Empty;
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258656" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = ex.Message;
            }
            return MR;
        }

    }
}
