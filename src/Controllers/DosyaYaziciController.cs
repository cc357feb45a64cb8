/*
 * Serves three GET endpoints around FastReport designs and printers. GetDosyaYazici lists .frx
 * design names from one of two folders under ALLFUNCTION.sirket.AnaDizin, chosen by Tasarim, and
 * for Tasarim 0 also lists the printers installed on the server. Yazdir passes a stock number, a
 * design file name and a printer to rvStokEtiket on ALLFUNCTION.service and reports HataVar's
 * result. SinamaYazdir prints testt.frx from the application base folder to the named printer.
 */
using Dapper;
using PetekKernel;
using PetekKernel.Fonksiyon;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Http;
using FastReport;

namespace ws_api.Controllers
{
    [RoutePrefix("ws_api/dsyz")]
    public class DosyaYaziciController : ApiController
    {
        [Route("GetDosyaYazici")]
        [HttpGet]
        public MobileResult GetDosyaYazici(int KullaniciID, int Tasarim = 0)
        {
            MobileResult MR = new MobileResult();
            try
            {
                MdlDosyaYazici MDY = new MdlDosyaYazici();
                ALLFUNCTION.ParamOku(false);
                string[] sourcesDirf;
                // Tasarim 1 reads frxRapor\friCariSec, and any other value reads
                // frxEtiket\friStokSec. A missing folder makes GetFiles throw, which ends in
                // Status false.
                if (Tasarim == 1)
                {
                    sourcesDirf = System.IO.Directory.GetFiles(ALLFUNCTION.sirket.AnaDizin + "Tasarim\\frxRapor\\friCariSec");
                }
                else
                {
                    sourcesDirf = System.IO.Directory.GetFiles(ALLFUNCTION.sirket.AnaDizin + "Tasarim\\frxEtiket\\friStokSec");
                }

                foreach (string currentFilef in sourcesDirf)
                {
                    System.IO.FileInfo direinfof = new System.IO.FileInfo(currentFilef);

                    string Dosvar = direinfof.Name;

                    // The test is Contains, not an extension check. Replace then strips every
                    // ".frx", so "a.frx.bak" is listed as "a.bak".
                    if (Dosvar.Contains(".frx"))
                    {
                        MDY.Tasarimlar.Add(Dosvar.Replace(".frx", ""));
                    }
                }

                // Printers are added only for Tasarim 0. Any other value leaves Yazicilar as
                // MdlDosyaYazici created it.
                if (Tasarim == 0)
                    foreach (string yazici in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                    {
                        MDY.Yazicilar.Add(yazici);
                    }

                MR.Message = "";
                MR.Data = MDY;
                MR.Status = true;
            }
            catch (Exception hata)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258637" + Environment.NewLine + hata.Message + hata.StackTrace);
                MR.Status = false;
                MR.Message = hata.Message;
            }
            return MR;
        }


        [Route("Yazdir")]
        [HttpGet]
        public MobileResult Yazdir(int KullaniciID, int StokNo, string Tasarim, string Yazici)
        {
            MobileResult MR = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(KullaniciID);
                // ".frx" is appended here, which matches the extension-less names GetDosyaYazici
                // returns.
                DataSet SET = ALLFUNCTION.service(false).rvStokEtiket(KullaniciID, StokNo, Tasarim + ".frx", Yazici);
                Tuple<bool, string> Hata = ALLFUNCTION.HataVar(SET);
                MR.Status = !Hata.Item1;
                MR.Message = Hata.Item2;
            }
            catch (Exception hata)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258638" + Environment.NewLine + hata.Message + hata.StackTrace);
                MR.Status = false;
                MR.Message = Environment.NewLine+hata.Message+ Environment.NewLine + hata.StackTrace;
            }
            return MR;
        }


        [Route("SinamaYazdir")]
        [HttpGet]
        public MobileResult SinamaYazdir(int KullaniciID, string Yazici)
        {
            MobileResult MR = new MobileResult();
            try
            {


                string Yazic = Yazici;
                string RaporAdi = AppDomain.CurrentDomain.BaseDirectory + "testt.frx";
                Report oRapor = Report.FromFile(RaporAdi);
                oRapor.PrintSettings.Printer = Yazic;
                // With the dialog off, Print sends the page straight to the named printer on the
                // server.
                oRapor.PrintSettings.ShowDialog = false;
                oRapor.Print();

                MR.Message = "Sınama Sayfası Yazdrıldı .";
                MR.Status = true;
            }
            catch (Exception hata)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258636" + Environment.NewLine + hata.Message + hata.StackTrace);
                MR.Status = false;
                MR.Message = hata.Message;
            }
            return MR;
        }



    }
}
