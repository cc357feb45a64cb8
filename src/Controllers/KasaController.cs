/*
 * Serves one GET endpoint that returns kasano, kasa_kodu and kasa_adi for every vw_kasa row as
 * Dapper dynamic rows in MobileResult.Data. Unlike the other list endpoints, it calls ParamOku
 * with KullaniciID instead of false. Exceptions are logged and returned as Status false with the
 * message.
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
    [RoutePrefix("ws_api/kasa")]
    public class KasaController : ApiController
    {
        [Route("GetKasaList")]
        [HttpGet]
        public MobileResult GetKasaList(int KullaniciID)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(KullaniciID);
                 string QSTR = $"select kasano,kasa_kodu,kasa_adi from vw_kasa";
                 
                 SqlConnection Conn = ALLFUNCTION.GetConnection(Request);
                MR.Data = Conn.Query(QSTR).ToList();
                Conn.Close();
                MR.Status = true;
                MR.Message = "";
            }
            catch (Exception hata)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258641" + Environment.NewLine + hata.Message + hata.StackTrace);
                MR.Status = false;
                MR.Message = hata.Message;
            }
            return MR;
        }

    }
}
