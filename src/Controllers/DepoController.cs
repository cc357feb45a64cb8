/*
 * Serves one GET endpoint that returns depono, depo_adi, depo_kodu, subeno and eksi_stokD for
 * every tb_depo row as Dapper dynamic rows in MobileResult.Data. It runs after ParamOku(false), on
 * the connection ALLFUNCTION.GetConnection builds from the request. Exceptions are logged and
 * returned as Status false with the message.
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
    [RoutePrefix("ws_api/depo")]
    public class DepoController : ApiController
    {
        [Route("GetDepoList")]
        [HttpGet]
        public MobileResult GetCariList(int KullaniciID)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                string QSTR = $"select depono,depo_adi,depo_kodu,subeno,eksi_stokD from tb_depo";
                SqlConnection Conn = ALLFUNCTION.GetConnection(Request);
                MR.Data = Conn.Query(QSTR).ToList();
                Conn.Close();
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception hata)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258635" + Environment.NewLine + hata.Message + hata.StackTrace);
                MR.Status = false;
                MR.Message = hata.Message;
            }
            return MR;
        }

    }
}
