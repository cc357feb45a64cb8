/*
 * Exposes an HTTP GET endpoint at update/ravi-api-update that runs an external updater executable,
 * ravi-api-update.exe, with the argument "-n". Each call first runs Load to build SSirket
 * settings, because the executable's folder comes from AnaDizin. The call returns a MobileResult
 * that reports success or the error text.
 */
using PetekKernel;
using System;
using System.Diagnostics;
using System.Web.Http;
namespace ws_api.Controllers
{
    [RoutePrefix("update")]
    public class UpdateController : ApiController
    {


        private string Message { get; set; }

        private SSirket sirket { get; set; }

        public UpdateController()
        {

        }

        /// <summary>
        /// If loading fails, sirket is left null and Message keeps the error and stack trace, so
        /// DurumDegistir can report the real cause.
        /// </summary>
        private void Load()
        {
            try
            {
                sirket = new SSirket(BaglanY.N,"");
                sirket.LoadIni();
            }
            catch (Exception ex)
            {
                sirket = null;
                Message = ex.Message + ex.StackTrace;
                ConvertF.LogYazX(ex.ToString());
            }
        }

        [Route("ravi-api-update")]
        [HttpGet]
        public MobileResult DurumDegistir()
        {
            var result = new MobileResult();
            Load();
            try
            {
                var proc = new Process();
                // After a failed Load, sirket is null here, so this line throws and the catch
                // returns the stored Message.
                proc.StartInfo.FileName = sirket.AnaDizin+ "ravi-api-update.exe";
                proc.StartInfo.Arguments = "-n";
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                proc.Start();
                // Dispose frees only this handle; the started updater keeps running and is not
                // waited for.
                proc.Dispose();
                result.Status = true;
                result.Message = "OK";

            }
            catch (Exception ex)
            {
                result.Status = false;
                result.Message = sirket == null ? Message : ex.Message;
                result.Data = ex;
            }
            return result;
        }
    }
}
