/*
 * Authenticates a user and lists all users for a mobile client. Each user row carries its
 * tb_param, tb_cari and tb_parametre columns plus its visible menu entries for the current
 * company, all wrapped in a MobileResult. Both actions take the company code from
 * ALLFUNCTION.sirket.RaviFirma, get a connection from the request through
 * ALLFUNCTION.GetConnection, and query through Dapper. Menu rows are serialized to JSON and
 * stripped of their outer brackets before being stored in kullanici_yetki. Failures are logged
 * with a fixed code and come back as Status false with the exception message.
 */
using Dapper;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Web.Http;

namespace ws_api.Controllers
{
    [RoutePrefix("ws_api/kullanici")]
    public class KullaniciController : ApiController
    {


        [Route("KullaniciKontrol")]
        [HttpGet]
        public MobileResult KullaniciKontrol(string kullaniciadi, string sifre)
        {
            var ret = new MobileResult();

            try
            {
                // Called first, ahead of GetConnection and every read of ALLFUNCTION.sirket in
                // this method.
                ALLFUNCTION.ParamOku();

                // The login value is compared with both kodu and adi, and the password must equal
                // sifre. tb_param and tb_cari are left-joined, so a user without them still
                // matches with null columns. The 1=1 join attaches tb_parametre's columns to every
                // user row.
                var sql = @"
                SELECT TK.kullanicino,
                TK.kodu,
                TK.adi,
                TK.soyadi,
                TK.sifre,
                TP.islem_kod,
                TP.saticino,
                TP.depono,
                TP.depono_i,
                TP.kasano,
                TP.bankano,
                TP.carino,
                TC.cari_unvani,
                TP.pos_islem,
                TP.fiyat_yetki,
                TP.pos_yetki,
                TP.ozel as ozel_yetki,
                TPR.earsiv_var,
                TPR.e_firma,
                TPR.indirim_gir,
				TPR.isim_gir
                FROM sistem..tb_kullanici as TK
                left join tb_param as TP on(TK.kullanicino = TP.kullanicino)
                left join tb_cari as TC on(TP.carino=TC.carino) 
				left join tb_parametre as TPR on(1=1) 
                where (TK.kodu=@kodu or TK.adi=@kodu) and (TK.sifre=@sifre)";

                var connection = ALLFUNCTION.GetConnection(Request);

                // FirstOrDefault keeps only the first matching row. It yields null when the name
                // and password pair matches nothing, which leads to the else branch.
                var kullanici = connection.Query<tb_kullanici>(sql, new { kodu = kullaniciadi, sifre = sifre }).FirstOrDefault();

                if (kullanici != null)
                {
                    // Menu rows are limited to this user, to goster = 1, and to the firmano of the
                    // first tb_firma row whose kodu equals the current company code.
                    var menu = connection.Query<tb_menu>("select * from sistem..tb_menu where kullanicino = @kullanicino and firmano=(select TOP(1)firmano from sistem..tb_firma where kodu=@firma) and goster = 1", new { kullanicino = kullanici.kullanicino, firma = ALLFUNCTION.sirket.RaviFirma }).ToList();
                    kullanici.kullanici_yetki = JsonConvert.SerializeObject(menu.Where(i => i.kullanicino == kullanici.kullanicino).ToList());
                    // Serialization gives a JSON array, and cutting the first and last characters
                    // leaves the bare object list. For example, [{...},{...}] becomes {...},{...},
                    // while an empty list "[]" (length 2) becomes an empty string.
                    kullanici.kullanici_yetki = kullanici.kullanici_yetki.Length > 2 ? kullanici.kullanici_yetki.Substring(1, kullanici.kullanici_yetki.Length - 2) : "";

                    connection.Close();

                    ret.Count = 1;
                    ret.Data = kullanici;
                    ret.Status = true;
                    // On success Message carries the company code rather than text.
                    ret.Message = ALLFUNCTION.sirket.RaviFirma;
                }
                else
                {
                    ret.Status = false;
                    ret.Message = "Kullanıcı Adı veya Şifre Hatalı";
                }
            }
            catch (Exception ex)
            {
                // Each handler in these controllers logs with its own distinct code prefix,
                // followed by the message and stack trace.
                ConvertF.LogYazX("Hata Kodu:0x1258643" + Environment.NewLine + ex.Message + ex.StackTrace);
                ret.Status = false;
                ret.Message = ex.Message;
            }

            return ret;
        }

        [Route("GetAllKullanici")]
        [HttpGet]
        public MobileResult GetKullanici()
        {
            var ret = new MobileResult();

            try
            {
                // Uses the login query's columns without sifre and depono_i, adds guncel_doviz and
                // aktif_depo, and has no WHERE, so every user row is returned.
                var sql = @"
                SELECT TK.kullanicino,
                TK.kodu,
                TK.adi,
                TK.soyadi,
                TP.islem_kod,
                TP.saticino,
                TP.depono,
                TP.kasano,
                TP.bankano,
                TP.carino,
                TC.cari_unvani,
                TPR.guncel_doviz,
                TP.pos_islem,
                TP.fiyat_yetki,
                TP.pos_yetki,
                TP.ozel as ozel_yetki,
                TPR.aktif_depo,
                TPR.earsiv_var,
                TPR.e_firma,
                TPR.indirim_gir,
				TPR.isim_gir
                FROM sistem..tb_kullanici as TK
                left join tb_param as TP on(TK.kullanicino = TP.kullanicino)
                left join tb_cari as TC on(TP.carino=TC.carino) 
				left join tb_parametre as TPR on(1=1) ";

                var connection = ALLFUNCTION.GetConnection(Request);

                var kullanicilar = connection.Query<tb_kullanici>(sql).ToList();
                // Fetches menus for all listed users in one query; Dapper expands the list in
                // @kullanicinolar into one parameter per user number.
                var menu = connection.Query<tb_menu>("select * from sistem..tb_menu where kullanicino in @kullanicinolar and firmano=(select TOP(1)firmano from sistem..tb_firma where kodu=@firma) and goster=1", new { kullanicinolar = kullanicilar.Select(c => c.kullanicino).ToList(), firma = ALLFUNCTION.sirket.RaviFirma }).ToList();
                
                // Each user's menu rows are picked out of the shared list in memory. A user with
                // no menus serializes to "[]", and the next pass turns that into an empty string.
                kullanicilar.ForEach(c => c.kullanici_yetki = JsonConvert.SerializeObject(menu.Where(i => i.kullanicino == c.kullanicino).ToList()));
                kullanicilar.ForEach(c => c.kullanici_yetki = c.kullanici_yetki.Length > 2 ? c.kullanici_yetki.Substring(1, c.kullanici_yetki.Length - 2) : "");

                connection.Close();

                // Count is the number of user rows, not the number of menu entries.
                ret.Count = kullanicilar.Count;
                ret.Data = kullanicilar;
                ret.Status = true;
                ret.Message = ALLFUNCTION.sirket.RaviFirma;

            }
            catch (Exception ex)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258666" + Environment.NewLine + ex.Message + ex.StackTrace);
                ret.Status = false;
                ret.Message = ex.Message;
            }

            return ret;
        }


    }
}
