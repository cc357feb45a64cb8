/*
 * Serves one GET endpoint, routed as GetKisimList, that returns every column of every tb_kisim row
 * as Dapper dynamic rows in MobileResult.Data. It uses the connection ALLFUNCTION.GetConnection
 * builds from the request after ParamOku(false). Exceptions are logged and come back as Status
 * false with the message.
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
    [RoutePrefix("ws_api/kisim")]
    public class KisimController : ApiController
    {
        [Route("GetKisimList")]
        [HttpGet]
        public MobileResult GetCariList(int KullaniciID)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(false);
                string QSTR = $"select * from tb_kisim";
                SqlConnection Conn = ALLFUNCTION.GetConnection(Request);
                MR.Data = Conn.Query(QSTR).ToList();
                Conn.Close();
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception hata)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258642" + Environment.NewLine + hata.Message + hata.StackTrace);
                MR.Status = false;
                MR.Message = hata.Message;
            }
            return MR;
        }

    }
}
