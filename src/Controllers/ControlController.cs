/*
 * Serves three endpoints under ws_api/control. Control runs one SQL statement that returns the
 * latest insert and update timestamps of vw_cari and vw_stok, and copies them into a MobileResult.
 * log_err and islemkayit append a posted text block to a daily file inside a per-POSNO subfolder.
 * log_err writes .txt files under VeriLog\Log and islemkayit writes .json files under
 * VeriLog\Json, both beneath the site root. AltKlasor builds that subfolder path and rejects a
 * POSNO that resolves outside its parent. Each endpoint catches its own exceptions, logs them and
 * reports the failure in its return value instead of throwing.
 */
using Dapper;
using Dapper.Contrib.Extensions;
using Newtonsoft.Json;
using PetekKernel;
using PetekKernel.Fonksiyon;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.Http;
using System.Web.Http.Results;
using System.Web.Management;
using ws_api;

namespace ws_api.Controllers
{
    [RoutePrefix("ws_api/control")]
    public class ControlController : ApiController
    {
        [Route("Control")]
        [HttpGet]
        public MobileResult Control()
        {
            MobileResult MR = new MobileResult();
            string QSTR = string.Empty;
            try
            {
                // ALLFUNCTION.sirket.Baglanti is read only after this call.
                ALLFUNCTION.ParamOku(false);
                // Four scalar subqueries with no FROM, so the statement always yields exactly one
                // row. The aliases match MobileResult property names, so Dapper maps them by name.
                // A subquery gives NULL when its view is empty.
                QSTR = $"select (select max(ekleme_tarih) from vw_cari)CARIEKLEME,(select max(duzeltme_tarih) from vw_cari)CARIGUNCELLEME,(select max(ekleme_tarih) from vw_stok)STOKEKLEME,(select max(duzeltme_tarih) from vw_stok)STOKGUNCELLEME";
                MobileResult SS =   
                  (new SqlConnection(ALLFUNCTION.sirket.Baglanti)).Query<MobileResult>(QSTR).FirstOrDefault();
                // Only the four timestamps are taken from SS. Status and Message are set fresh
                // below.
                MR.STOKEKLEME = SS.STOKEKLEME;
                MR.STOKGUNCELLEME = SS.STOKGUNCELLEME;
                MR.CARIEKLEME = SS.CARIEKLEME;
                MR.CARIGUNCELLEME = SS.CARIGUNCELLEME;
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception hata)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258632" + Environment.NewLine + hata.Message + hata.StackTrace);
                MR.Status = false;
                // The reply carries the exception message followed by the SQL text.
                MR.Message = "Hata Kodu: CC:125696ACK" + hata.Message + Environment.NewLine + QSTR;
            }
            return MR;
        }

        /// <summary>
        /// Appends D.Data to today's .txt file for the POS. On success it returns an empty string.
        /// On failure it returns "xxxxx" followed by the exception message, so callers tell the
        /// outcome from the content.
        /// </summary>
        [Route("log_err")]
        [HttpPost]
        public async Task<string> writelog(Str D)
        {
            try
            {
                string TR = fn.StrX(D.Data);
                string POSNO= fn.StrX(D.POSNO);
                string tt = "";
                // MapPath("~") is the site's physical root. VeriLog and then VeriLog\Log are
                // created beneath it when missing.
                if (!System.IO.Directory.Exists(HostingEnvironment.MapPath("~") + @"\VeriLog"))
                {
                    System.IO.Directory.CreateDirectory(HostingEnvironment.MapPath("~") + @"\VeriLog");
                }
                if (!System.IO.Directory.Exists(HostingEnvironment.MapPath("~") + @"\VeriLog\Log"))
                {
                    System.IO.Directory.CreateDirectory(HostingEnvironment.MapPath("~") + @"\VeriLog\Log");
                }
                // Example: POSNO "12" gives ...\VeriLog\Log\12. A POSNO such as "..\Json" makes
                // AltKlasor throw, and the catch turns that into an "xxxxx" reply.
                string KLASOR = AltKlasor(HostingEnvironment.MapPath("~") + @"\VeriLog\Log", POSNO);
                if (!System.IO.Directory.Exists(KLASOR))
                {
                    System.IO.Directory.CreateDirectory(KLASOR);
                }
                // Separators are stripped from the culture's short date. A dd.MM.yyyy pattern
                // gives an eight-digit name, so there is one file per day per POS.
                string DOSYADI = Path.Combine(KLASOR, fn.StrX(DateTime.Now.ToShortDateString()).Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Replace("\\", "") + ".txt");
                // AppendText creates the file when missing and otherwise appends. Each entry is a
                // timestamp, the data and a dashed separator, set apart by blank lines.
                StreamWriter sw11 = System.IO.File.AppendText(DOSYADI);
                sw11.WriteLine(Environment.NewLine + fn.StrX(DateTime.Now));
                sw11.WriteLine(Environment.NewLine + fn.StrX(TR) + Environment.NewLine);
                sw11.WriteLine(Environment.NewLine + "----------     ----------     ----------     ----------");
                sw11.Flush();
                // Close releases the file handle so that later requests on the same day can append
                // again.
                sw11.Close();
                tt = "";
                return tt;
            }
            catch (Exception hata)
            {
                 ConvertF.LogYazX("Hata Kodu:0x1258633" + Environment.NewLine + hata.Message + hata.StackTrace);
                return "xxxxx"+ hata.Message;
            }
        }

        /// <summary>
        /// Works like log_err, but writes to VeriLog\Json with a .json extension, and its failure
        /// reply starts with four x's instead of five.
        /// </summary>
        [Route("islemkayit")]
        [HttpPost]
        public async Task<string> writeislem(Str D)
        {
            try
            {
                string TR = fn.StrX(D.Data);
                string POSNO= fn.StrX(D.POSNO);
                string tt =""; 
               
                if (!System.IO.Directory.Exists(HostingEnvironment.MapPath("~") + @"\VeriLog")) 
                {
                    System.IO.Directory.CreateDirectory(HostingEnvironment.MapPath("~") + @"\VeriLog");
                }
                if (!System.IO.Directory.Exists(HostingEnvironment.MapPath("~") + @"\VeriLog\Json"))
                {
                    System.IO.Directory.CreateDirectory(HostingEnvironment.MapPath("~") + @"\VeriLog\Json");
                }

                string KLASOR = AltKlasor(HostingEnvironment.MapPath("~") + @"\VeriLog\Json", POSNO);
                if (!System.IO.Directory.Exists(KLASOR))
                {
                    System.IO.Directory.CreateDirectory(KLASOR);
                }
                // The content is the same timestamped text block with a separator, so the file as
                // a whole is not one JSON document.
                string DOSYADI = Path.Combine(KLASOR, fn.StrX(DateTime.Now.ToShortDateString()).Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Replace("\\", "") + ".json");
                StreamWriter sw11 = System.IO.File.AppendText(DOSYADI);
                sw11.WriteLine(Environment.NewLine + fn.StrX(DateTime.Now));
                sw11.WriteLine(Environment.NewLine + fn.StrX(TR) + Environment.NewLine);
                sw11.WriteLine(Environment.NewLine + "----------     ----------     ----------     ----------");
                sw11.Flush();
                sw11.Close();
                tt = "";
                return tt;
            }
            catch (System.Exception hata)
            {
                 ConvertF.LogYazX("Hata Kodu:0x1258631" + Environment.NewLine + hata.Message + hata.StackTrace);
                return "xxxx" + hata.Message;
            }
        }

        /// <summary>
        /// Returns the full path of ad joined to ana. It throws ArgumentException when that path
        /// does not start with ana plus a trailing separator. The added separator stops a sibling
        /// such as LogX from passing as Log. An empty ad resolves to ana itself. The comparison
        /// ignores case.
        /// </summary>
        private static string AltKlasor(string ana, string ad)
        {
            string anaTam = Path.GetFullPath(ana).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string tam = Path.GetFullPath(anaTam + ad);
            if (!tam.StartsWith(anaTam, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Geçersiz POSNO: " + ad);
            }
            return tam;
        }

        private class Tarihler
        {

        }
    }
}
