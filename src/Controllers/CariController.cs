/*
 * Serves customer-account (cari) data to a mobile client under the ws_api/cari route prefix. Each
 * action first calls ALLFUNCTION.ParamOku, gets a connection for the current request from
 * ALLFUNCTION.GetConnection, runs Dapper queries against vw_cari or nearby tables, and packs the
 * outcome into a MobileResult with Status and Message. Exceptions are caught inside each action,
 * logged through ConvertF.LogYazX with their own hex code, and returned as Status false. CariKayit
 * creates an account through an external web service and then reuses GetCari to return the new
 * row. GetYoneticiCari passes the client's filter through WhereParametre, which turns it into
 * parameterized SQL.
 */
using Dapper;
using PetekKernel;
using PetekKernel.Fonksiyon;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Timers;
using System.Web.Http;
using System.Web.Http.Description;
using ws_api.web_servis;

namespace ws_api.Controllers
{
    [RoutePrefix("ws_api/cari")]
    public class CariController : ApiController
    {
        /// <summary>
        /// Returns the vw_cari rows whose carino equals CariNo, with CariNo sent as a SQL
        /// parameter. If nothing matches, Data is an empty list and Status is still true. CariKayit
        /// calls this to read back a newly created account.
        /// </summary>
        public MobileResult GetCari(string CariNo)
        {
            SqlConnection Con = null;
            MobileResult result = new MobileResult();
            string selectSql = "";
            try
            {
                // GetCari, GetIlIlce, GetAllCariSaticiList and CariKayit pass false here;
                // GetAllCariList and GetYoneticiCari pass true.
                ALLFUNCTION.ParamOku(false);

                selectSql = "select * from vw_cari where carino=@CariNo";
                Con = ALLFUNCTION.GetConnection(Request);
                result.Data = Con.Query<object>(selectSql, new { CariNo = CariNo }).ToList();
                Con.Close();
                result.Status = true;
                result.Message = "";
            }
            catch (Exception ex_)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258626" + Environment.NewLine + ex_.Message + ex_.StackTrace);
                result.Status = false;
                result.Message = ex_.Message;
            }

            return result;
        }

        /// <summary>
        /// The explicit column list that GetAllCariList reads through the VC alias. The rvSqlEksper
        /// branch finds the exact text "VC.bakiye," (with its trailing comma) in the generated SQL,
        /// so that entry must stay written as it is.
        /// </summary>
        string CariColumn = @"VC.carino,
                                VC.subeno,
                                VC.cari_kodu,
                                VC.cari_unvani,
                                VC.durum,
                                VC.dovizno,
                                VC.alis_fiyatno,
                                VC.satis_fiyatno,
                                VC.alis_isk,
                                VC.satis_isk,
                                VC.risk_kontrol,
                                VC.risk_tutar,
                                VC.rut_gunu,
                                VC.e_fatura,
                                VC.e_irsaliye,
                                VC.e_arsiv,
                                VC.e_kurum,
                                VC.ekleyen,
                                VC.ekleme_tarih,
                                VC.duzelten,
                                VC.duzeltme_tarih,
                                VC.cari_fiyat,
                                VC.borc,
                                VC.alacak,
                                VC.il,
                                VC.ilno,
                                VC.ilce,
                                VC.ilceno,
                                VC.vergi_daire,
                                VC.vergi_no,
                                VC.tc_kimlikno,
                                VC.bakiye,
                                VC.bakiye_tip,
                                VC.satici_kodu,
                                VC.satici_adi,
                                VC.satici_soyadi,
                                VC.telefon_cep,
                                VC.telefon_is,
                                VC.yetkili,
                                VC.yetkili_tanim,
                                VC.adres1,
                                VC.adres2,
                                VC.grup_adiC,
                                VC.grup_koduC ";
        /// <summary>
        /// Returns 1000 rows per page, ordered by carino descending, so Page 2 skips 2000 rows. If
        /// either date is given, only rows added or changed after it are returned, plus accounts
        /// whose statement changed.
        /// </summary>
        [Route("GetAllCariList")]
        [HttpGet]
        public MobileResult GetAllCariList(int Page,string ekleme_tarih="",string duzeltme_tarih="")
        {
            string selectSql = "";
            MobileResult result = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(true);

                SqlConnection Con = ALLFUNCTION.GetConnection(Request);
                string where = " where (ekleme_tarih>@ekleme_tarih or duzeltme_tarih>@duzeltme_tarih) ";
                // With no dates the where clause is dropped and the full list is paged.
                if (string.IsNullOrEmpty(ekleme_tarih) && string.IsNullOrEmpty(duzeltme_tarih))
                {
                    where = string.Empty;
                }

                // Builds one comma-separated carino string from the changed statement rows, using
                // a table variable and COALESCE concatenation capped at VARCHAR(4000). When no
                // rows match, @StringBox stays NULL, so the result is null and the block below is
                // skipped.
                var EkstresiDegisen = Con.Query<string>(@"DECLARE @TABLE TABLE(AD VARCHAR(50))
                        INSERT INTO @TABLE (AD)
                        select carino from vr_cari_ekstre_hizli where tarih>=@ekleme_tarih or tarih>@duzeltme_tarih
                        DECLARE  @StringBox VARCHAR(4000)
                        SELECT   @StringBox = COALESCE(@StringBox + ',', '') + AD  FROM @TABLE 
                        SELECT   @StringBox AS SONUC"
                         , new
                         {
                             ekleme_tarih = PetekKernel.Fonksiyon.fn.DtmX(ekleme_tarih)
                             ,
                             duzeltme_tarih = PetekKernel.Fonksiyon.fn.DtmX(duzeltme_tarih)
                         }).FirstOrDefault();

                if (!string.IsNullOrEmpty(EkstresiDegisen))
                {
                    // Trims a trailing comma, so "12,15," becomes "12,15" before it goes into the
                    // IN list.
                    if (EkstresiDegisen.ToCharArray()[EkstresiDegisen.Length-1] == ',')//Eger son karakter ise silsin
                    {
                        EkstresiDegisen= EkstresiDegisen.Substring(0, EkstresiDegisen.Length-1);
                    }
                    // The OR clause is added only when a date filter exists, because appending it
                    // to an empty where would yield SQL that starts with "or" and no WHERE.
                    // Example: " where (...) or VC.carino in(12,15)".
                    if(!string.IsNullOrEmpty(where))
                        where = where+ " or VC.carino in(" + EkstresiDegisen + ")";
                }
                
                var Column = CariColumn;
                string sTbl = " vw_cari as VC ";
                // Offset is Page * 1000 with a fetch of 1000, and the same where applies, so it
                // has to match the count query below.
                selectSql = ALLFUNCTION.OFFSETQUERY(Column, sTbl, " VC.carino ", " DESC ", Page * 1000, 1000, where);

                // For rvSqlEksper, the last "VC.bakiye," becomes mesai_gun aliased as bakiye, and
                // every earlier one becomes plain VC.mesai_gun. This order is required: if Replace
                // ran first, ReplaceLastOccurrence would find no occurrence left.
                if (P.EYazilim == EYazilim.rvSqlEksper)
                {
                    selectSql = ConvertF.ReplaceLastOccurrence(selectSql, "VC.bakiye,", "VC.mesai_gun as bakiye,");
                    selectSql = selectSql.Replace("VC.bakiye,", "VC.mesai_gun,");
                }
                // Logs the generated SQL text on every call.
                ConvertF.LogYazX(selectSql + Environment.NewLine);
                var ListX = Con.Query<object>(selectSql, new
                {
                    ekleme_tarih = PetekKernel.Fonksiyon.fn.DtmX(ekleme_tarih)
                    ,
                    duzeltme_tarih = PetekKernel.Fonksiyon.fn.DtmX(duzeltme_tarih)
                }).ToList();

                // Counts with the same where but no paging, so a client can work out the page
                // count: 2500 rows means pages 0 to 2.
                result.TotalCount = Con.Query<int>("select count(carino) from vw_cari as VC " + where, param: new
                {
                    ekleme_tarih = PetekKernel.Fonksiyon.fn.DtmX(ekleme_tarih)
                    ,
                    duzeltme_tarih = PetekKernel.Fonksiyon.fn.DtmX(duzeltme_tarih)
                }).FirstOrDefault();

                Con.Close();

                // Count is the number of rows on this page, while TotalCount is the number across
                // all pages.
                result.Count = ListX.Count();
                result.Data = ListX;
                result.Status = true;
                result.Message = string.Empty;
            }
            catch (Exception ex_)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258627" + Environment.NewLine + ex_.Message + ex_.StackTrace);

                result.Status = false;
                result.Message = ex_.Message + Environment.NewLine;
            }
            return result;
        }

        [Route("GetIlIlce")]
        [HttpGet]
        public MobileResult GetIlIlce()
        {
            string selectSql = "";
            MobileResult result = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);

                SqlConnection Con = ALLFUNCTION.GetConnection(Request);
                // Returns the te_adres_g rows whose tipi is 21 or 22, without paging.
                selectSql = "select * from te_adres_g where tipi in (21,22)";
                var ListX = Con.Query<object>(selectSql).ToList();
                Con.Close();

                result.Count = ListX.Count();
                result.Data = ListX;
                result.Status = true;
                result.Message = string.Empty;
            }
            catch (Exception ex_)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258662" + Environment.NewLine + ex_.Message + ex_.StackTrace);
                result.Status = false;
                result.Message = ex_.Message + Environment.NewLine;
            }
            return result;
        }

        [Route("GetAllCariSaticiList")]
        [HttpGet]
        public MobileResult GetAllCariSaticiList()
        {
            string selectSql = "";
            MobileResult result = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);

                // Runs as one batch: it first writes 0 into every null oncelik in tb_cari_satici,
                // then selects all rows. Each call therefore changes data before it reads, and
                // Dapper maps the select's rows.
                selectSql = @"update tb_cari_satici set oncelik = 0 where oncelik is null select * from  tb_cari_satici ";
                SqlConnection Con = ALLFUNCTION.GetConnection(Request);
                result.Data = Con.Query<object>(selectSql).ToList();
                Con.Close();
                result.Status = true;
                result.Message = "";
            }
            catch (Exception ex_)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258629" + Environment.NewLine + ex_.Message + ex_.StackTrace);

                result.Status = false;
                // On failure, the message also carries the SQL text.
                result.Message = ex_.Message + Environment.NewLine + selectSql;
            }
            return result;
        }
        

        /// <summary>
        /// Sends the posted fields to the web service's rvCariKayit. Numbers go through fn.IntX and
        /// text through fn.StrX, except cari_unvani and tc_kimlikno, which are passed as they are.
        /// The call returns a DataSet, which is checked with ALLFUNCTION.HataVar.
        /// </summary>
        [Route("CariKayit")]
        [HttpPost]
        public MobileResult CariKayit(m_tb_cari cari)
        {
            MobileResult result = new MobileResult();

            try
            {
                ALLFUNCTION.ParamOku(false);
                var _ws = ALLFUNCTION.service(false);
                // ALLFUNCTION.service returns null when no service is available, and the action
                // then reports a connection failure.
                if (_ws != null)
                {
                    var kod = _ws.rvCariKayit(fn.IntX(cari.kullaniciD),cari.cari_unvani,fn.IntX(cari.ilno), fn.StrX(cari.il), fn.IntX(cari.ilceno), fn.StrX(cari.ilce), fn.StrX(cari.adres1), fn.StrX(cari.adres2),fn.StrX(cari.telefon_is), fn.StrX(cari.telefon_cep), fn.StrX(cari.vergi_daire), fn.StrX(cari.vergi_no), cari.tc_kimlikno);
                    var HataVar = ALLFUNCTION.HataVar(kod);
                    // HataVar returns a tuple: Item1 is true when the DataSet reports an error,
                    // and Item2 holds the error text.
                    if (!HataVar.Item1)
                    {

                        string CariNo = string.Empty;
                        string Message = "";
                        // Scans tb_islem for rows whose islem is rvCariKayit and whose bilgi
                        // contains CARINO. If several rows match, the last one wins.
                        foreach (DataRow dr in kod.Tables["tb_islem"].Rows)
                        {
                            if (fn.StrX(dr["islem"]) == "rvCariKayit" && fn.StrX(dr["bilgi"]).Contains("CARINO")) 
                            {
                                CariNo = fn.StrX(dr["bilgi"]);
                            }
                            Message = Message + fn.StrX(dr["islem"]) + Environment.NewLine;
                        }
                        // Strips the prefix, so "CARINO:123" becomes "123".
                        CariNo = CariNo.Replace("CARINO:","");
                        // A positive number counts as success: the new row is read back through
                        // GetCari and the number goes in Message. Anything else, including an
                        // empty string, counts as failure.
                        if (fn.IntX(CariNo)>0)
                        {
                            result.Data = this.GetCari(CariNo).Data;
                            result.Status = true;
                            result.Message = CariNo;
                        }
                        else
                        {
                            result.Status = false;
                            result.Message = CariNo;
                        }
                        // On failure, Message is replaced with the posted field values and
                        // HataVar's text, one per line.
                        if (!result.Status)
                            result.Message = fn.StrX(cari.carino) + Environment.NewLine
                            + "test" +fn.StrX(CariNo) + Environment.NewLine
                            + fn.StrX(cari.cari_unvani) + Environment.NewLine
                            + fn.StrX(cari.adres1) + Environment.NewLine
                            + fn.StrX(cari.adres2) + Environment.NewLine
                            + fn.StrX(cari.telefon_is) + Environment.NewLine
                            + fn.StrX(cari.telefon_cep) + Environment.NewLine
                            + cari.vergi_daire + Environment.NewLine
                            + fn.StrX(cari.vergi_no) + Environment.NewLine
                            + HataVar.Item2;
                    }
                    else
                    {
                        result.Status = false;
                        // A service-reported error returns the company's RaviIp, the error text
                        // and ALLFUNCTION.XBilgi.
                        result.Message = ALLFUNCTION.sirket.RaviIp + Environment.NewLine + HataVar.Item2 + Environment.NewLine + ALLFUNCTION.XBilgi;
                    }
                }
                else
                {
                    result.Status = false;
                    result.Message = "Web Servis ile bağlantı kurulamadı";
                }

            }
            catch (Exception ex_)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258630" + Environment.NewLine + ex_.Message + ex_.StackTrace);
                result.Status = false;
                result.Message = ex_.Message;
            }
            return result;
        }


        /// <summary>
        /// Searches by cari_unvani or cari_kodu with a LIKE on %SearchText%, ordered by cari_unvani
        /// ascending. The offset is PageNumber * RequestCount, so page 3 with 50 per page skips 150
        /// rows. The totals are returned along with the page.
        /// </summary>
        [Route("GetYoneticiCari")]
        [HttpPost]
        public MobileResult GetYoneticiCari(MobileResult GMR)
        {
            MobileResult result = new MobileResult();
            string selectSql = "";
            try
            {
                ALLFUNCTION.ParamOku(true);
                // A null SearchText concatenates to "%%", which matches every row.
                var prm = new DynamicParameters(new { SearchText = "%" + GMR.SearchText + "%" });
                // WhereParametre adds its values to this same prm, so every query below shares the
                // filter parameters.
                string where = WhereParametre(GMR.Where, prm);

                selectSql = ALLFUNCTION.OFFSETQUERY(" carino,cari_kodu,cari_unvani,bakiye,bakiye_tip,borc,alacak,d_borc,d_alacak,d_bakiye ", " vw_cari ", "cari_unvani", "ASC", " carino,cari_kodu,cari_unvani,bakiye,bakiye_tip,borc,alacak,d_borc,d_alacak,d_bakiye ", GMR.PageNumber * GMR.RequestCount, GMR.RequestCount, "where (cari_unvani like @SearchText or cari_kodu like @SearchText) " + where + "");

                SqlConnection Con = ALLFUNCTION.GetConnection(Request);

                var ListX = Con.Query<object>(selectSql, prm).ToList();
                result.Data = ListX;

                result.ResultCount = ListX.Count();
                result.RequestCount = GMR.RequestCount;
                result.PageNumber = GMR.PageNumber;



                result.TotalCount = Con.Query<int>("select count(carino) from vw_cari where (cari_unvani like @SearchText or cari_kodu like @SearchText) " + where + " ", param: prm).FirstOrDefault();

                // The Borc, Alacak and Bakiye sums apply only the client filter, not the search
                // text, so they cover every account that passes the filter. COALESCE makes them 0
                // when no rows match.
                result.Borc = Con.Query<decimal>("select coalesce(sum(borc),0) from vw_cari where 1=1 " + where + "", param: prm).FirstOrDefault();
                result.Alacak = Con.Query<decimal>("select coalesce(sum(alacak),0) from vw_cari where 1=1 " + where + "", param: prm).FirstOrDefault();

                result.Bakiye = Con.Query<decimal>("select coalesce(sum(bakiye),0) from vw_cari where 1=1 " + where + "", param: prm).FirstOrDefault();



                Con.Close();
                result.Status = true;
                // On success, Message returns the generated page SQL.
                result.Message = selectSql;
            }
            catch (Exception ex_)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258661" + Environment.NewLine + ex_.Message + ex_.StackTrace);
                result.Status = false;
                result.Message = ex_.Message + Environment.NewLine + selectSql;
            }

            return result;
        }

        // The client's Where: " and|or <column> <op> <value>" conditions; each value goes to the query as a parameter.
        static readonly Regex WhereKosulu = new Regex(@"\G\s*(and|or)\s+(\w+)\s*(=|<>|!=|<=|>=|<|>|like)\s*('(?:[^']|'')*'|-?\d+(?:\.\d+)?)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Parses the client's filter into SQL with parameters. The \G anchor makes each match
        /// start exactly where the previous one ended, and son records that end. Any non-blank text
        /// left over throws ArgumentException, which the caller turns into Status false. A null or
        /// empty filter returns "". Only the column name and operator are copied into the SQL; each
        /// value becomes a parameter.
        /// </summary>
        static string WhereParametre(string where, DynamicParameters prm)
        {
            string sonuc = "";
            int son = 0;
            foreach (Match m in WhereKosulu.Matches(where ?? ""))
            {
                // Each parameter is named after son, the end of the previous match, so names are
                // unique. In " and durum = 1 or cari_kodu like 'A%'", the first value is w0, the
                // first match ends at 14, and the second value is w14.
                string ad = "w" + son, deger = m.Groups[4].Value;
                // A quoted value loses its quotes and has doubled quotes restored, so 'O''Brien'
                // becomes O'Brien. Other values are parsed as invariant-culture decimals, so -2.5
                // stays -2.5. A number too large for decimal throws OverflowException.
                prm.Add(ad, deger.StartsWith("'") ? (object)deger.Substring(1, deger.Length - 2).Replace("''", "'") : decimal.Parse(deger, CultureInfo.InvariantCulture));
                // Keeps the and/or keyword and the column exactly as the client typed them, then
                // adds the operator and the parameter placeholder.
                sonuc += $" {m.Groups[1].Value} {m.Groups[2].Value} {m.Groups[3].Value} @{ad}";
                son = m.Index + m.Length;
            }
            if (!string.IsNullOrWhiteSpace((where ?? "").Substring(son)))
                throw new ArgumentException("Geçersiz filtre: " + where);
            return sonuc;
        }
    }
}
