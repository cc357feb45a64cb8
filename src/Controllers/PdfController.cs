/*
 * Produces PDF documents on request and moves them into a shared PDF output folder. CariEkstre has
 * a remote service render an account statement from a chosen design file. PdfOlustur looks up a
 * stock voucher by its ettn_no and hands invoices to FaturaPdfOlustur and dispatch notes to
 * IrsaliyePdfOlustur, which fill a MakbuzFrx report with the voucher's tables and print it to PDF.
 * Both paths end in DosyaKopyala, which moves the rendered file from its design folder to the
 * output folder after KlasorIcinde has checked each built path against its expected folder.
 * Results and errors go back in a MobileResult, not as HTTP errors, and ALLFUNCTION.ParamOku runs
 * before ALLFUNCTION.sirket is read.
 */
using System;

using System.Linq;
using System.Net.Http;

using System.Web.Http;

using ws_api.web_servis;
using Dapper;
using Dapper.Contrib.Extensions;
using PetekKernel;
using PetekKernel.Fonksiyon;
using PetekKernel.PetekRapor;
using System.Data;
using System.IO;
using static PetekKernel.PetekRapor.MakbuzFrx;
using System.Data.SqlClient;

namespace ws_api.Controllers
{
    [RoutePrefix("ws_api/pdf")]
    public class PdfController : ApiController
    {

        /// <summary>
        /// Renders the statement for carikodu with the design named by tasarim; on success Message
        /// holds tasarim followed by the generated GUID.
        /// </summary>
        [Route("cariekstrepdf")]
        [HttpGet]
        public MobileResult CariEkstre(string carikodu, string tasarim)
        {
            MobileResult mr = new MobileResult();
            try
            {

                // Settings are loaded here, before ALLFUNCTION.service and ALLFUNCTION.sirket are
                // used below.
                ALLFUNCTION.ParamOku(false);
                var ws = ALLFUNCTION.service(false);
                if (ws != null)
                {
                    // A lowercase GUID gives each request its own file name, so statements
                    // rendered at the same time do not share a file.
                    string pdf_adi = Guid.NewGuid().ToString().ToLower();

                    string tasarimKlasoru = ALLFUNCTION.sirket.AnaDizin + "Tasarim\\frxRapor\\friCariSec\\";
                    string tasarimYolu = tasarimKlasoru + tasarim + ".frx";
                    // tasarim comes from the query string, so the combined path must stay inside
                    // the design folder; a value like ..\x resolves outside it and throws an
                    // ArgumentException, which the catch below reports.
                    if (!KlasorIcinde(tasarimKlasoru, tasarimYolu))
                        throw new ArgumentException("Geçersiz tasarım adı.");

                    DataSet ds = ws.MCEkstreYazdir(carikodu, tasarimYolu, pdf_adi);
                    // HataVar returns a pair: Item1 is true when the returned DataSet reports an
                    // error, and Item2 carries the message.
                    var hatavar = ALLFUNCTION.HataVar(ds);
                    mr.Status = !hatavar.Item1;
                    mr.Data = ds;
                    mr.Message = hatavar.Item2;

                    // On a service error its message is kept and nothing is copied. Otherwise the
                    // file named tasarim plus GUID is moved. Without an eticaret request header
                    // the output is named after carikodu; with it, after tasarim plus GUID.
                    string hataKontrol = hatavar.Item1 ? hatavar.Item2 : DosyaKopyala(carikodu, -1, tasarim + pdf_adi, !Request.Headers.Contains("eticaret"));
                    // An empty string from DosyaKopyala means success, and Status is recomputed
                    // from it.
                    mr.Status = string.IsNullOrEmpty(hataKontrol);
                    mr.Message = mr.Status ? tasarim+ pdf_adi : hataKontrol;
                }
                else
                {
                    // Data becomes false and Status is not touched when the service cannot be
                    // reached.
                    mr.Data = false;
                    mr.Message = "Web Servis ile bağlantı kurulamadı.";
                }

            }
            catch (Exception ex)
            {
                // Any failure, including the design path check, is logged with a fixed code and
                // returned through Status and Message.
                ConvertF.LogYazX("Hata Kodu:0x1258663" + Environment.NewLine + ex.Message + ex.StackTrace);
                mr.Status = false;
                mr.Message = ex.Message;
            }

            return mr;
        }

        /// <summary>
        /// Finds the voucher carrying ettn_no and builds its PDF when it is an invoice or a
        /// dispatch note; the called helper writes the outcome into mr.
        /// </summary>
        [Route("PdfOlustur")]
        [HttpGet]
        public MobileResult PdfOlustur(int KullaniciID,string ettn_no)
        {
            MobileResult mr = new MobileResult();
            try
            {
                ALLFUNCTION.ParamOku(KullaniciID);
                // Type and number come back packed into one comma-separated string that is split
                // below; for example, a result of 12,345 gives tipi 12 and fisno 345.
                string sorgu = "select convert(varchar, tipi, 3)+','+convert(varchar, fisno, 3) from tb_stok_fis where ettn_no=@ettn_no ";
                // FirstOrDefault yields null when no voucher has this ettn_no, which leads to the
                // not-found message below.
                var strTipiFisNo = ALLFUNCTION.GetConnection(Request).Query<string>(sorgu,new { ettn_no}).FirstOrDefault();
                if (!string.IsNullOrEmpty(strTipiFisNo))
                {
                    int tipi = PetekKernel.Fonksiyon.fn.IntX(strTipiFisNo.Split(',')[0]);
                    int fisno = PetekKernel.Fonksiyon.fn.IntX(strTipiFisNo.Split(',')[1]);
                    // Only the Fatura and Irsaliye types have a PDF path; any other type returns
                    // Tip Yok with Status false.
                    if (tipi == Convert.ToInt16(FisTip.Fatura))
                    {
                        FaturaPdfOlustur(mr, ettn_no, tipi, fisno);
                    }
                    else if (tipi == (Int16)FisTip.Irsaliye)
                    {
                        IrsaliyePdfOlustur(mr, ettn_no, tipi, fisno);
                    }
                    else
                    {
                        mr.Message = "Tip Yok";
                        mr.Status = false;
                    }
                }
                else
                {
                    mr.Message = "Fatura bilgisi bulunamadı yada aktarımı henüz tamamlanmadı. Lütfen daha sonra tekrar deneyiniz";
                    mr.Status = false;
                }


            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258641" + Environment.NewLine + ex.Message + ex.StackTrace);
                mr.Status = false;
                // Message is appended to, so any text already set stays in front of the error.
                mr.Message += "Hata Kodu:0x1258657 " + Environment.NewLine + ex.Message;
            }

            return mr;
        }


        /// <summary>
        /// Moves a rendered PDF into the output folder and returns an empty string on success or
        /// the exception message on failure. tipi -1 marks an account statement read from
        /// friCariSec. Any other value is cast to FisTip, and its name picks the subfolder under
        /// frxMakbuz. The output file is named after cari_kodu when mobil is true, and after
        /// pdf_adi otherwise.
        /// </summary>
        private string DosyaKopyala(string cari_kodu, int tipi, string pdf_adi, bool mobil = true)
        {
            try
            {
                string hedefAdres = ConvertF.GetPdfYolu() + "\\" + (mobil ? cari_kodu : pdf_adi) + ".pdf";
                string kaynakAdres = ALLFUNCTION.sirket.AnaDizin + "Tasarim\\frxRapor\\friCariSec\\" + pdf_adi + ".pdf";
                string EArsiv = ALLFUNCTION.sirket.AnaDizin + "Tasarim\\frxMakbuz\\" + (PetekKernel.FisTip)(Int16)tipi + "\\" + pdf_adi + ".pdf";
                ConvertF.LogYazX(hedefAdres);
                ConvertF.LogYazX(kaynakAdres);
                ConvertF.LogYazX(EArsiv);

                // The target and the chosen source are both checked against their folders, because
                // cari_kodu and pdf_adi can come from request values.
                if (!KlasorIcinde(ConvertF.GetPdfYolu() + "\\", hedefAdres))
                    throw new ArgumentException("Geçersiz dosya adı.");
                if (tipi == -1)
                {
                    if (!KlasorIcinde(ALLFUNCTION.sirket.AnaDizin + "Tasarim\\frxRapor\\friCariSec\\", kaynakAdres))
                        throw new ArgumentException("Geçersiz dosya adı.");
                }
                else
                {
                    if (!KlasorIcinde(ALLFUNCTION.sirket.AnaDizin + "Tasarim\\frxMakbuz\\" + (PetekKernel.FisTip)(Int16)tipi + "\\", EArsiv))
                        throw new ArgumentException("Geçersiz dosya adı.");
                }

                ConvertF.PdfKlasorOlustur();

                // File.Copy without overwrite throws when the target exists, so an earlier file
                // with the same name is removed first.
                if (File.Exists(hedefAdres))
                File.Delete(hedefAdres);
               
                
                if (tipi == -1)
                {
                    // Copy followed by delete moves the file; if the copy throws, the source stays
                    // in place and the error text is returned.
                    File.Copy(kaynakAdres, hedefAdres);
                    File.Delete(kaynakAdres);

                }
                else
                {
                    File.Copy(EArsiv, hedefAdres);
                    File.Delete(EArsiv);
                }
                return "";
            }
            catch (Exception ex)
            {
                // Only the paths involved are logged here; the caller receives the exception's own
                // message.
                if (tipi == -1)
                {
                    ConvertF.LogYazX(ALLFUNCTION.sirket.AnaDizin + "Tasarim\\frxRapor\\friCariSec\\" + pdf_adi + ".pdf");
                    ConvertF.LogYazX(Path.Combine(ConvertF.GetPdfYolu(), cari_kodu + ".pdf"));
                }
                else
                {
                    ConvertF.LogYazX(Path.Combine(ConvertF.GetPdfYolu(), cari_kodu + ".pdf"));
                }

                ConvertF.LogYazX("Hata Kodu:0x1258660" + Environment.NewLine + ex.Message + ex.StackTrace);
                return ex.Message;
            }
        }

        /// <summary>
        /// Tells whether yol, once resolved to a full path, lies under klasor. A separator is
        /// appended to the root, so C:\A\Tasarim does not match C:\A\TasarimX\f.pdf. Dot segments
        /// are resolved first, so C:\A\Tasarim\..\f.pdf becomes C:\A\f.pdf and fails. An empty
        /// klasor means the current directory, and case is ignored.
        /// </summary>
        private static bool KlasorIcinde(string klasor, string yol)
        {
            string kok = Path.GetFullPath(string.IsNullOrEmpty(klasor) ? "." : klasor);
            if (!kok.EndsWith(Path.DirectorySeparatorChar.ToString()))
                kok += Path.DirectorySeparatorChar;
            string tamYol = Path.GetFullPath(yol);
            return tamYol.StartsWith(kok, StringComparison.OrdinalIgnoreCase);
        }

        

        /// <summary>
        /// Builds the dispatch note PDF for tipi and fisno into MR. It loads the header, lines,
        /// account card, plate, notes and archive rows, prints them through the Eİrsaliye design,
        /// then moves the file via DosyaKopyala under the name ettn_no. Any message set along the
        /// way marks failure.
        /// </summary>
        private void IrsaliyePdfOlustur(MobileResult MR, string ettn_no, int tipi, int fisno)
        {
            try
            {
                string pdfIsmi = String.Empty;
                FisKey k = new FisKey()
                {
                    tipi = (PetekKernel.FisTip)Convert.ToInt16(tipi),
                    yeni = false,
                    fisno = fisno,
                };



                IrsaliyeTb ff = new IrsaliyeTb(ALLFUNCTION.sirket, k);
                ff.Getir(k);
                IrsaliyeDetayTb ss = new IrsaliyeDetayTb(ALLFUNCTION.sirket, k);

                ss = ss.Getir((PetekKernel.FisTip)Convert.ToInt16(tipi), fisno);


                MR.Data = new { key = k, fis = ff, detay = ss };
                CariTb c = new CariTb(ALLFUNCTION.sirket);
                CariPlakaTb p = new CariPlakaTb(ALLFUNCTION.sirket);
                PetekKernel.AciklamaTb asp = new PetekKernel.AciklamaTb(ALLFUNCTION.sirket);
                ArsivTb ArsivTbx = new ArsivTb(ALLFUNCTION.sirket);
                // Rows[0] expects the header to have been found; an empty table throws here and
                // the catch below reports it.
                c.Getir(IntX(ff.Rows[0]["carino"]));
                p.Getir(StrX(ff.Rows[0]["arac_plaka"]), IntX(ff.Rows[0]["carino"]), true);
                asp.Getir((Int16)k.tipi, k.fisno);
                ArsivTbx.Getir((Int16)k.tipi, k.fisno, false);


                using (MakbuzFrx Mak = new MakbuzFrx(ALLFUNCTION.sirket, StrX(k.tipi)))
                {

                    // When this setting is not Evet, no design is chosen, pdfIsmi stays empty, and
                    // the report block below is skipped.
                    if (P.EArsivVar == EH.Evet)
                    {
                        // The e-dispatch design is used only when the account has both EIrsaliye
                        // and SenaryoIrs equal to 1.
                        if (c[0].EIrsaliye == 1 && (c[0].SenaryoIrs == 1))
                        {
                            Mak.FxAdi = "Eİrsaliye.frx";

                            pdfIsmi = "Eİrsaliye";

                        }
                        else
                        {
                            // Setting Message here both tells the user how to fix the account and
                            // stops the report and copy steps, because both require an empty
                            // Message.
                            MR.Message = "İrsaliye pdf dosyasını oluşturulabilmesi için Ravi > Cari > Cari Tanıtımı > EDevlet > Gib Senaryoyu TEMELIRSALIYE olarak geçerli cariyi güncelleyiniz";
                        }
                    }
                    if (string.IsNullOrEmpty(MR.Message) && !string.IsNullOrEmpty(pdfIsmi))
                    {
                        Mak.FKey = k;
                        Mak.DsAdi = StrX(k.tipi);
                        // Each table is added to the report under a fixed name before MatrahEk and
                        // Makbuz run.
                        Mak.DtEkle(ff, "fis");
                        Mak.DtEkle(ss, "detay");
                        if (c == null)
                        {
                            c = new CariTb(ALLFUNCTION.sirket);
                            c.Getir(IntX(ff.Rows[0]["carino"]));
                        }

                        if (p == null && ff.Columns.Contains("arac_plaka"))
                        {
                            p = new CariPlakaTb(ALLFUNCTION.sirket);
                            p.Getir(StrX(ff.Rows[0]["arac_plaka"]), IntX(ff.Rows[0]["carino"]), true);
                        }

                        if (asp == null)
                        {
                            asp = new PetekKernel.AciklamaTb(ALLFUNCTION.sirket);
                            asp.Getir((Int16)k.tipi, k.fisno);
                        }
                        if (ArsivTbx == null)
                        {
                            ArsivTbx = new ArsivTb(ALLFUNCTION.sirket);
                            ArsivTbx.Getir((Int16)k.tipi, k.fisno, false);
                        }

                        Mak.DtEkle(c, "kart");

                        if (asp != null)
                            Mak.DtEkle((DataTable)asp, "fis_not");

                        if (ArsivTbx != null)
                            Mak.DtEkle((DataTable)ArsivTbx, "arsiv");

                        if (c != null)
                            Mak.DtEkle((DataTable)p, "c_plaka");

                        Mak.MatrahEk();

                        // Makbuz returns an empty string when printing to PDF succeeded; any other
                        // text is treated as an error below.
                        MR.Message = Mak.Makbuz(Yazici.PDF);
                    }
                }

                if (string.IsNullOrEmpty(MR.Message))
                {

                    // ettn_no becomes the output file name, and pdfIsmi names the source file
                    // inside frxMakbuz under the FisTip subfolder.
                    string hataKontrol = DosyaKopyala(ettn_no, tipi, pdfIsmi);
                    if (String.IsNullOrEmpty(hataKontrol))
                    {
                        MR.Message = " OK ";
                        MR.Status = true;
                    }
                    else
                    {
                        MR.Message = hataKontrol;
                        MR.Status = false;
                    }


                }
                else
                {
                    MR.Status = false;
                }


            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258658" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = MR.Message + "Hata Kodu:0x1258658 " + Environment.NewLine + ex.Message;
            }
        }

        /// <summary>
        /// Builds the invoice PDF in the same steps as IrsaliyePdfOlustur; only the choice of
        /// design differs.
        /// </summary>
        private void FaturaPdfOlustur(MobileResult MR, string ettn_no, int tipi, int fisno)
        {
            try
            {
                string pdfIsmi = String.Empty;

                FisKey k = new FisKey()
                {
                    tipi = (PetekKernel.FisTip)Convert.ToInt16(tipi),
                    yeni = false,
                    fisno = fisno,
                };


                FaturaTb ff = new FaturaTb(ALLFUNCTION.sirket);
                ff = ff.Getir((PetekKernel.FisTip)Convert.ToInt16(tipi), fisno);
                FaturaDetayTb ss = new FaturaDetayTb(ALLFUNCTION.sirket);
                ss = ss.Getir((PetekKernel.FisTip)Convert.ToInt16(tipi), fisno);
                CariTb c = new CariTb(ALLFUNCTION.sirket);
                CariPlakaTb p = new CariPlakaTb(ALLFUNCTION.sirket);
                PetekKernel.AciklamaTb asp = new PetekKernel.AciklamaTb(ALLFUNCTION.sirket);
                ArsivTb ArsivTbx = new ArsivTb(ALLFUNCTION.sirket);
                c.Getir(IntX(ff.Rows[0]["carino"]));
                p.Getir(StrX(ff.Rows[0]["arac_plaka"]), IntX(ff.Rows[0]["carino"]), true);
                asp.Getir((Int16)k.tipi, k.fisno);
                ArsivTbx.Getir((Int16)k.tipi, k.fisno, false);
                using (MakbuzFrx Mak = new MakbuzFrx(ALLFUNCTION.sirket, StrX(k.tipi)))
                {
                    if (P.EArsivVar == EH.Evet)
                    {

                        // EFatura is used when the account has EFatura 1 and SenaryoFat of at
                        // least 1. Otherwise EArşiv is used when its EArsiv field is 0, and any
                        // other combination returns the guidance message. For example, EFatura 1
                        // with SenaryoFat 0 and EArsiv 0 falls through to EArşiv.
                        if (c[0].EFatura == 1 && c[0].SenaryoFat >= 1)
                        {
                            Mak.FxAdi = "EFatura.frx";
                            pdfIsmi = "EFatura";

                        }
                        else if (c[0].EArsiv == 0)
                        {
                            Mak.FxAdi = "EArşiv.frx";
                            pdfIsmi = "EArşiv";
                        }
                        else
                        {
                            MR.Message = "Fatura pdf dosyasını oluşturulabilmesi için Ravi > Cari > Cari Tanıtımı > EDevlet > EArsiv Şeklini EARSIVFATURA olarak geçerli cariyi güncelleyiniz";
                        }
                    }
                    if (string.IsNullOrEmpty(MR.Message) && !string.IsNullOrEmpty(pdfIsmi))
                    {
                        Mak.FKey = k;
                        Mak.DsAdi = StrX(k.tipi);
                        Mak.DtEkle(ff, "fis");
                        Mak.DtEkle(ss, "detay");
                        if (c == null)
                        {
                            c = new CariTb(ALLFUNCTION.sirket);
                            c.Getir(IntX(ff.Rows[0]["carino"]));
                        }

                        if (p == null && ff.Columns.Contains("arac_plaka"))
                        {
                            p = new CariPlakaTb(ALLFUNCTION.sirket);
                            p.Getir(StrX(ff.Rows[0]["arac_plaka"]), IntX(ff.Rows[0]["carino"]), true);
                        }

                        if (asp == null)
                        {
                            asp = new PetekKernel.AciklamaTb(ALLFUNCTION.sirket);
                            asp.Getir((Int16)k.tipi, k.fisno);
                        }
                        if (ArsivTbx == null)
                        {
                            ArsivTbx = new ArsivTb(ALLFUNCTION.sirket);
                            ArsivTbx.Getir((Int16)k.tipi, k.fisno, false);
                        }

                        Mak.DtEkle(c, "kart");

                        if (asp != null)
                            Mak.DtEkle((DataTable)asp, "fis_not");

                        if (ArsivTbx != null)
                            Mak.DtEkle((DataTable)ArsivTbx, "arsiv");

                        if (c != null)
                            Mak.DtEkle((DataTable)p, "c_plaka");

                        Mak.MatrahEk();

                        // An empty return means the PDF was printed; it is then moved under the
                        // name ettn_no.
                        MR.Message = Mak.Makbuz(Yazici.PDF);
                    }
                }

                if (string.IsNullOrEmpty(MR.Message))
                {

                    string hataKontrol = DosyaKopyala(ettn_no, tipi, pdfIsmi);
                    if (String.IsNullOrEmpty(hataKontrol))
                    {
                        MR.Message = " OK ";
                        MR.Status = true;
                    }
                    else
                    {
                        MR.Message = hataKontrol;
                        MR.Status = false;
                    }


                }
                else
                {
                    MR.Status = false;
                }
            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258659" + Environment.NewLine + ex.Message + ex.StackTrace);
                MR.Status = false;
                MR.Message = MR.Message + "Hata Kodu:0x1258659 " + Environment.NewLine + ex.Message;
            }
        }
    }
}
