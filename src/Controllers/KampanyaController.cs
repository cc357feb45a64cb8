/*
 * Serves two GET endpoints. One returns campaigns whose zaman_son has not yet passed, judged by
 * the database server's getdate(); the other returns the detail rows of those campaigns. Both run
 * after ParamOku(false) and use the connection ALLFUNCTION.GetConnection builds from the request.
 * Rows come back as Dapper dynamic objects in MobileResult.Data, and exceptions are returned as
 * Status false with the message.
 */
using Dapper;
using PetekKernel;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Http;

namespace ws_api.Controllers
{
    [RoutePrefix("ws_api/kampanya")]
    public class KampanyaController : ApiController
    {
        [Route("GetKampanyaList")]
        [HttpGet]
        public MobileResult GetKampanyaList()
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                string QSTR = $"select * from te_kampanya as TK where TK.zaman_son>=getdate()";
                   SqlConnection Conn = ALLFUNCTION.GetConnection(Request);
                MR.Data = Conn.Query(QSTR).ToList();
                Conn.Close();
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception hata)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258640" + Environment.NewLine + hata.Message + hata.StackTrace);
                MR.Status = false;
                MR.Message = hata.Message;
            }
            return MR;
        }

        [Route("GetKampanyaDetayList")]
        [HttpGet]
        public MobileResult GetKampanyaDetayList()
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                // A detail row is returned when a live campaign's arefno equals its arefno_b.
                // EXISTS returns each detail row at most once, even when several campaigns match.
                string QSTR = $"select * from te_kampanya_detay where exists(select * from te_kampanya as TK where TK.zaman_son>=getdate() and TK.arefno=te_kampanya_detay.arefno_b)";
                   SqlConnection Conn = ALLFUNCTION.GetConnection(Request);
                MR.Data = Conn.Query(QSTR).ToList();
                Conn.Close();
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception hata)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258639" + Environment.NewLine + hata.Message + hata.StackTrace);
                MR.Status = false;
                MR.Message = hata.Message;
            }
            return MR;
        }

    }
}
