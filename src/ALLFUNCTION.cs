/*
 * Sets up the company context for each request and hands it out to the rest of the web API.
 * SSirket extends Sirket with two settings read from the ini "connect" section. ALLFUNCTION keeps
 * the current SSirket in an AsyncLocal, so each request flow sees its own. ParamOku builds and
 * connects that company, then fills static fields on P. GetConnection returns a SqlConnection for
 * the company, and it may switch to a POS database chosen by the posno header. service builds the
 * SOAP client from the same company's settings, so a company must already be set. OFFSETQUERY and
 * HataVar only build SQL text or read a DataSet and touch no shared state.
 */
using Dapper;
using Dapper.Contrib.Extensions;
using Newtonsoft.Json;
using PetekKernel;
using PetekKernel.Fonksiyon;
using PetekKernel.Yardimci;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Hosting;

namespace ws_api
{
    /// <summary>
    /// Adds RaviFirma and RaviIp to Sirket; both stay null until LoadIni runs, and the two
    /// constructors only pass their arguments on to Sirket.
    /// </summary>
    public class SSirket:Sirket
    {
        public SSirket(BaglanY baglanY = default(BaglanY), string firma = "") : base(baglanY, firma)
        {
        }
        public SSirket(string baglanti) : base(baglanti)
        {
        }
        public void LoadIni()
        {
            string RaviFirmalar = ReadIni.IniReadValue((PetekKernel.Kernel)this, "connect", "ravi_firmalar");
            // Only the first comma-separated entry is kept: "A,B,C" gives "A", a value with no
            // comma is taken whole, and an empty value gives "".
            RaviFirma = RaviFirmalar.Split(',')[Convert.ToInt32("0")];
            RaviIp= ReadIni.IniReadValue((PetekKernel.Kernel)this, "connect", "ravi_ip");
        }
        public string RaviFirma { get; set; }
        public string RaviIp { get; set; }
    }
    public class ALLFUNCTION
    {
        // per request: a request's company (and the POS database its posno header picks) stays its own
        static readonly System.Threading.AsyncLocal<SSirket> istekSirket = new System.Threading.AsyncLocal<SSirket>();
        /// <summary>
        /// A value set here is seen by later code in the same flow, such as the posno switch inside
        /// GetConnection, but not by other concurrent requests.
        /// </summary>
        public static SSirket sirket { get { return istekSirket.Value; } set { istekSirket.Value = value; } }
        public static Kernel kernel { get; set; }
        /// <summary>
        /// ParamOku and HataVar each declare a local XBilgi, so none of them writes this field.
        /// </summary>
        public static string XBilgi = "";
        public enum gc
        {
            Giris = 0,
            Cikis = 1
        }
        /// <summary>
        /// Returns an empty string on success; on failure it logs the exception under one code and
        /// returns the message and stack trace under another.
        /// </summary>
        public static string ParamOku(bool PrmOku = false)
        {
            string XBilgi = string.Empty;
            try
            {
                // A fresh SSirket replaces whatever this flow held, so the GetConnection calls
                // below find it non-null and use it instead of lazily creating their own.
                sirket = new SSirket(BaglanY.Evet);
                sirket.LoadIni();
                sirket.Baglan();

                // Clears the pool for this company's connection string, so later connections are
                // opened new rather than reused from the pool.
                SqlConnection.ClearPool(GetConnection());
                
                // P's members are set through the type name, so they are static and shared by
                // every request, unlike the per-flow sirket.
                P.RaviFirma = sirket.RaviFirma;
                var conn = GetConnection();
                P.RaviKullanici = "petek";
                conn.Close();

                // With PrmOku false only the company and user fields are set; with true, P's
                // parameters are also loaded for the fixed user "petek".
                if (PrmOku)
                {
                    var Stprm = new P(sirket);
                    Stprm.Getir(P.RaviKullanici);
                }
                
                
                XBilgi = string.Empty;
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258610 | " + Environment.NewLine + ex.Message + ex.StackTrace);
                XBilgi += "Hata Kodu ALFx0125896PO" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace;
            }
            return XBilgi;
        }
        /// <summary>
        /// Joins the parts as raw text: join and where are appended verbatim, so they must carry
        /// their own JOIN/WHERE keywords and spacing. An empty Columns or TableName returns "".
        /// Example with Count 0: Columns "a,b", TableName "t", OrderByColumns "a", OrderBy "DESC"
        /// gives " SELECT a,b FROM t  GROUP BY a,b ORDER BY a DESC".
        /// </summary>
        public static string OFFSETQUERY(string Columns,string TableName,string OrderByColumns,string OrderBy,int Start,int Count,string where="",string join="")
        {
            string RaviQuery = string.Empty;
            var NumberX = Start + Count;
            if (string.IsNullOrEmpty(Columns) || string.IsNullOrEmpty(TableName))
            {
                return "";
            }
            RaviQuery = $@" SELECT {Columns} FROM {TableName} ";
            RaviQuery += join;
            RaviQuery += where;
            if (!string.IsNullOrEmpty(OrderBy) && !string.IsNullOrEmpty(OrderByColumns))
            {
                // GROUP BY repeats the whole select list and is added only when both ordering
                // parts are given; with either one empty there is neither GROUP BY nor ORDER BY.
                RaviQuery += $" GROUP BY {Columns} ORDER BY {OrderByColumns} {OrderBy}";
            }
            // A Count of zero or less leaves out the paging clause, so every matching row is
            // selected.
            if (Count > 0)
            {
                RaviQuery += $" OFFSET {Start.StrX()} ROWS  FETCH FIRST {Count.StrX()} ROWS ONLY;";

            }
           

            return RaviQuery;
        }
        /// <summary>
        /// Same as the overload above, except that it groups by GroupByColumns instead of the
        /// select list.
        /// </summary>
        public static string OFFSETQUERY(string Columns, string TableName, string OrderByColumns, string OrderBy,string GroupByColumns, int Start, int Count, string where = "", string join = "")
        {
            string RaviQuery = string.Empty;
            var NumberX = Start + Count;
            if (string.IsNullOrEmpty(Columns) || string.IsNullOrEmpty(TableName))
            {
                return "";
            }
            RaviQuery = $@" SELECT {Columns} FROM {TableName} ";
            RaviQuery += join;
            RaviQuery += where;
            if (!string.IsNullOrEmpty(OrderBy) && !string.IsNullOrEmpty(OrderByColumns))
            {
                RaviQuery += $" GROUP BY {GroupByColumns} ORDER BY {OrderByColumns} {OrderBy} ";
            }
            if (Count > 0)
            {
                RaviQuery += $" OFFSET {Start.StrX()} ROWS  FETCH FIRST {Count.StrX()} ROWS ONLY;";

            }


            return RaviQuery;
        }
        /// <summary>
        /// Concatenates islem and bilgi of each row of tb_islem and stops at the first row whose
        /// hata is true. Example: rows (false, "A", "1") then (true, "B", "2") give (true,
        /// "A1\nB2\n"), and rows after the error are not read. No rows give (false, "").
        /// </summary>
        public static Tuple<bool,string> HataVar(DataSet ds)
        {
            string XBilgi = string.Empty;
            bool Hata = false;
            foreach (DataRow Satir in ds.Tables["tb_islem"].Rows)
            {
                XBilgi += Satir["islem"].ToString() + Satir["bilgi"].ToString() + "\n";
              Hata = Convert.ToBoolean(Satir["hata"]);
                if (Hata)
                {
                    return Tuple.Create(true, XBilgi);
                }
            }
            return Tuple.Create(Hata, XBilgi);
        }
        /// <summary>
        /// Looks up the user code for the given number, then loads P's parameters for that user; it
        /// returns "" on success or the error text on failure.
        /// </summary>
        public static string ParamOku(int kullanici)
        {
            // Progress marker: one digit is appended after each step and it is logged on failure,
            // so "0x1234" means the failure happened in the user query.
            string RaviJson = "0x";
            string XBilgi = string.Empty;
            try
            {
                sirket = new SSirket(BaglanY.Evet);
                sirket.LoadIni();
                RaviJson += "1";
                sirket.Baglan();
                RaviJson += "2";
                P.RaviFirma = sirket.RaviFirma;
                RaviJson += "3";
                var conn = GetConnection();
                RaviJson += "4";
                // FirstOrDefault gives null when no user has this number.
                var kullanicix = conn.Query<string>("SELECT kodu FROM sistem..tb_kullanici WHERE kullanicino= @kullanici", new { kullanici = kullanici }).FirstOrDefault();
                RaviJson += "5";
                conn.Close();
                RaviJson += "6";
                P.RaviKullanici = kullanicix;
                RaviJson += "7";
                // The GetirCmd result replaces the Dapper result above, so this is the value Getir
                // receives.
                P.RaviKullanici = sirket.GetirCmd("SELECT kodu FROM sistem..tb_kullanici WHERE kullanicino= @kullanici", "@kullanici", kullanici).StrX();
                var Stprm = new P(sirket);
                Stprm.Getir(P.RaviKullanici);
                XBilgi = string.Empty;
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258611 | " + RaviJson + Environment.NewLine + ex.Message + ex.StackTrace);
                XBilgi = "Hata Kodu: ALFx1125962PO" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace;
            }
            return XBilgi;
        }
        /// <summary>
        /// Returns a new, unopened connection that the caller must open and dispose; it returns
        /// null if anything throws.
        /// </summary>
        public static SqlConnection GetConnection(HttpRequestMessage Request = null)
        {
            try
            {
                // Lazy creation only loads the ini and does not call Baglan, unlike ParamOku.
                if (sirket == null)
                {
                    sirket = new SSirket(BaglanY.Evet);
                    sirket.LoadIni();
                   
                }
                    if (Request == null)
                    {
                        return new SqlConnection(sirket.Baglanti);
                    }
                    // Logs all headers of every request passed in.
                    ConvertF.LogYazX(Request.Headers.StrX());
                    if (Request.Headers.Contains("posno"))
                    {
                        var symbol = Request.Headers.GetValues("posno").First();
                    }
                    // Takes the first posno value and looks up its connection string in tb_pos of
                    // the current company. If a row is found, this flow's sirket is replaced with
                    // a company built from that string, so later calls in the flow, including
                    // service and GetConnection without a request, use the POS database. With no
                    // row, the company's own connection is returned.
                    if (Request.Headers.Contains("posno"))
                    {
                        var posno = Request.Headers.GetValues("posno").First();
                        if (posno != null)
                        {
                            var Baglanti = new SqlConnection(sirket.Baglanti).Query<string>("select baglanti from tb_pos where posno=@posno", new { posno = posno }).FirstOrDefault();
                            if (Baglanti!=null)
                            {
                                sirket = new SSirket(Baglanti);
                                sirket.Baglan();
                                return new SqlConnection(Baglanti);
                            }
                        else
                        {
                            return new SqlConnection(sirket.Baglanti);
                        }
                        }
                        else
                        {
                            return new SqlConnection(sirket.Baglanti);
                        }
                    }
                    else
                    {
                        return new SqlConnection(sirket.Baglanti);
                    }
            }
            catch (Exception e)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258612" + Environment.NewLine + e.Message + e.StackTrace);

                return null;
            }


        }
        /// <summary>
        /// Builds the SOAP client for the current company; sirket must already be set, because the
        /// first access throws when it is null, and then null is returned.
        /// </summary>
        public static web_servis.ws_mobel service(bool lisans =false)
        {
        web_servis.ws_mobel web_Servis=new web_servis.ws_mobel();
            try
            {
                ConvertF.LogYazX(sirket.RaviIp);
                web_Servis = new web_servis.ws_mobel();
                web_Servis.UseDefaultCredentials = true;
                // The user name and password come from the ws_kullanici and ws_sifre keys of the
                // ini "connect" section.
                web_Servis.Credentials = new NetworkCredential(ReadIni.IniReadValue(sirket, "connect", "ws_kullanici"), ReadIni.IniReadValue(sirket, "connect", "ws_sifre"));
                if (lisans)
                {
                    // The lisans flag uses one fixed service host and ignores RaviIp.
                    web_Servis.Url = "http://203.0.113.10/ws_mobel/w_mobel.asmx";
                }
                else
                {
                    // A RaviIp containing "demo" maps to w_mobel.asmx directly under that host;
                    // any other value gets the extra ws_mobel path segment.
                    if (sirket.RaviIp.Contains("demo"))
                    {
                        web_Servis.Url = "http://" + sirket.RaviIp + "/w_mobel.asmx";
                    }
                    else
                    {
                        web_Servis.Url = "http://" + sirket.RaviIp + "/ws_mobel/w_mobel.asmx";
                    }

                }
                web_Servis.AllowAutoRedirect = true;
                ConvertF.LogYazX("W.Url"+ web_Servis.Url);
               
            }
            catch(Exception ex)
            {
                // Logs the URL built so far together with the error; callers must handle the null
                // return.
                ConvertF.LogYazX("W.Url" + web_Servis.Url);
                ConvertF.LogYazX(ex.Message);
                ConvertF.LogYazX(ex.StackTrace);
                web_Servis = null;
            }
            return web_Servis;
        }

    }
}
