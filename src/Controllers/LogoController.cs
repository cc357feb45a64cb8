/*
 * Exposes three read-only calls that forward to the shared service object: a lookup by barcode, an
 * order list, and the detail rows for one order. Each runs ALLFUNCTION.ParamOku, calls the
 * service, and lets ALLFUNCTION.HataVar decide whether the result carries an error. On success it
 * returns one named table with its row count. The methods are marked async but contain no await,
 * so they run synchronously and return a completed task.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Web.Http;

namespace ws_api.Controllers
{
    [RoutePrefix("ws_api/Ozel")]
    public class LogoController : ApiController
    {
        [Route("GetStokLogo")]
        [HttpGet]
        public async Task<MobileResult> GetStokLogo(string Barkod)
        {
            MobileResult ret = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku();
                var res = ALLFUNCTION.service().rvStokGetirLogo(Barkod);
                var err = ALLFUNCTION.HataVar(res);
                if (!err.Item1)
                {
                    // Data and Count both read the tb_stok table from the service result.
                    ret.Data = res.Tables["tb_stok"];
                    ret.Message = "";
                    ret.Count = res.Tables["tb_stok"].Rows.Count;
                    ret.Status = true;
                }
                else
                {
                    ret.Data = null;
                    ret.Message = err.Item2;
                    ret.Status = false;
                }
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258645" + Environment.NewLine + ex.Message + ex.StackTrace);
                ret.Status = false;
                // The error text includes the requested barcode between the "ex" prefix and the
                // exception message.
                ret.Message = "ex" + Environment.NewLine + Barkod + Environment.NewLine + ex.Message;
            }
            return ret;
        }

        [Route("GetSiparisListeLogo")]
        [HttpGet]
        public async Task<MobileResult> GetSiparisListeLogo()
        {
            MobileResult ret = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku();
                // The fixed argument 421 is passed as given, here and in the detail call below.
                var res = ALLFUNCTION.service().rvSiparisList(421);
                var err = ALLFUNCTION.HataVar(res);
                if (!err.Item1)
                {
                    ret.Data = res.Tables["tb_siparis_fis"];
                    ret.Message = "";
                    ret.Count = res.Tables["tb_siparis_fis"].Rows.Count;
                    ret.Status = true;
                }
                else
                {
                    ret.Data = null;
                    ret.Message = err.Item2;
                    ret.Status = false;
                }
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258646" + Environment.NewLine + ex.Message + ex.StackTrace);
                ret.Status = false;
                ret.Message = "ex" + Environment.NewLine + ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// This overload shares its route with the parameterless one; Web API picks it when a FisNo
        /// query value is supplied.
        /// </summary>
        [Route("GetSiparisListeLogo")]
        [HttpGet]
        public async Task<MobileResult> GetSiparisListeLogo(int FisNo)
        {
            MobileResult ret = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku();
                var res = ALLFUNCTION.service().rvSiparisListDetay(421, FisNo);
                var err = ALLFUNCTION.HataVar(res);
                if (!err.Item1)
                {
                    ret.Data = res.Tables["tb_siparis_fisdetay"];
                    ret.Message = "";
                    ret.Count = res.Tables["tb_siparis_fisdetay"].Rows.Count;
                    ret.Status = true;
                }
                else
                {
                    ret.Data = null;
                    ret.Message = err.Item2;
                    ret.Status = false;
                }
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258644" + Environment.NewLine + ex.Message + ex.StackTrace);
                ret.Status = false;
                ret.Message = "ex" + Environment.NewLine + ex.Message;
            }
            return ret;
        }
    }
}
