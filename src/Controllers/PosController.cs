/*
 * Serves read queries over the tb_pos and tb_sonbelge tables and one update of tb_sonbelge, each
 * returning a MobileResult. Every action first calls ALLFUNCTION.ParamOku, then opens a connection
 * with ALLFUNCTION.GetConnection for the current request, runs one Dapper statement and closes it.
 * Exceptions are logged with a fixed code and returned as Status false with the exception message.
 */
using Dapper;
using PetekKernel;
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using ws_api.web_servis;
using System.Data.SqlClient;



namespace ws_api.Controllers
{
    [RoutePrefix("ws_api/pos")]
    public class PosController : ApiController
    {
       


        /// <summary>
        /// Returns each distinct arac_plaka and posno pair; grouping on both columns removes
        /// duplicates, and rows without a plate are left out.
        /// </summary>
        [Route("getsubeliste")]
        [HttpGet]
        public MobileResult GetSubeListe()
        {
            MobileResult mRes = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                string query = @"select arac_plaka,posno from tb_pos where arac_plaka is not null group by arac_plaka,posno";

                SqlConnection connection = ALLFUNCTION.GetConnection(Request);
                // Untyped Query returns dynamic rows keyed by column name; ToList reads them all
                // before the connection is closed.
                mRes.Data = connection.Query(query).ToList();
                connection.Close();

                mRes.Status = true;
                mRes.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258648" + Environment.NewLine + ex.Message + ex.StackTrace);
                mRes.Status = false;
                mRes.Message = ex.Message;

            }
            return mRes;
        }


        [Route("GetPosList")]
        [HttpGet]
        public MobileResult GetPosList(int KullaniciID)
        {
            MobileResult mRes = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(KullaniciID);
                string query = @"select * from tb_pos";

                SqlConnection connection = ALLFUNCTION.GetConnection(Request);
                mRes.Data = connection.Query(query).ToList();
                connection.Close();

                mRes.Status = true;
                mRes.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258667" + Environment.NewLine + ex.Message + ex.StackTrace);
                mRes.Status = false;
                mRes.Message = ex.Message;

            }
            return mRes;
        }


        [Route("GetSonBelge")]
        [HttpGet]
        public MobileResult GetSonBelgeListe(int KullaniciID)
        {
            MobileResult mRes = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(KullaniciID);
                // Only rows with tipi 761 are returned, the same rows SetSonBelge updates.
                string query = @"select * from tb_sonbelge where tipi=761";

                SqlConnection connection = ALLFUNCTION.GetConnection(Request);
                mRes.Data = connection.Query(query).ToList();
                connection.Close();

                mRes.Status = true;
                mRes.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258649" + Environment.NewLine + ex.Message + ex.StackTrace);
                mRes.Status = false;
                mRes.Message = ex.Message;

            }
            return mRes;
        }

        /// <summary>
        /// Stores belge_no as the last document number for the given series within tipi 761.
        /// </summary>
        [Route("SetSonBelge")]
        [HttpGet]
        public MobileResult SetSonBelge(int KullaniciID, string belge_no,string belge_seri)
        {
            MobileResult mRes = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(KullaniciID);
                string query = @"update tb_sonbelge set belge_no=@belge_no where tipi=761 and belge_seri=@belge_seri";

                SqlConnection connection = ALLFUNCTION.GetConnection(Request);
                // Null arguments become empty strings, so a missing belge_seri matches only a row
                // whose series is empty. Status is true even when no row matched, because the
                // affected count is not checked.
                connection.Execute(query, new { belge_no = belge_no ?? "", belge_seri = belge_seri ?? "" });
                connection.Close();

                mRes.Status = true;
                mRes.Message = "";
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258647" + Environment.NewLine + ex.Message + ex.StackTrace);
                mRes.Status = false;
                mRes.Message = ex.Message;

            }
            return mRes;
        }
    }
}
