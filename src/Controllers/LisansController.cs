/*
 * Checks a device by passing its id to the service's LSFirma call and returns either the first
 * result table or the error text from HataVar.
 */
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.Net.Http;
using System.Web.Http;

namespace ws_api.Controllers
{
    [RoutePrefix("ws_api/lisans")]
    public class LisansController : ApiController
    {

        [Route("kontrol")]
        public MobileResult LisansKontrol(string deviceid)
        {
            MobileResult ret = new MobileResult();
            try
            {
                // ParamOku is called with false here, unlike the parameterless calls in the other
                // controllers.
                ALLFUNCTION.ParamOku(false);
                var res = ALLFUNCTION.service().LSFirma(deviceid);
                var err = ALLFUNCTION.HataVar(res);
                // HataVar's first item is true on error, and its second item is the message
                // returned to the client.
                if (!err.Item1)
                {
                    ret.Status = true;
                    ret.Data = res.Tables[0];
                }
                else
                {
                    ret.Status = false;
                    ret.Message = err.Item2;
                }
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258664" + Environment.NewLine + ex.Message + ex.StackTrace);
                ret.Status = false;
                ret.Message = ex.Message;
            }

            return ret;
        }

    }
}
