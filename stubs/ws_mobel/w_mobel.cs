// Stand-in for the maker's ws_mobel web service (w_mobel.asmx, binding ws_mobelSoap, namespace http://tempuri.org/),
// written from how the back end calls it through web_servis.ws_mobel: only the operations it calls. Each answers a
// DataSet with table tb_islem (islem, bilgi, hata) beside its data and works on the company database through
// the SQL Server stand-in (connection and AnaDizin from Web.config appSettings).
using PetekKernel.Fonksiyon;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using System.Web.Services;
using System.Xml.Linq;

namespace ws_mobel
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(Name = "ws_mobelSoap", Namespace = "http://tempuri.org/")]
    public class w_mobel : WebService
    {
        /// <summary>The API's app root (Web.config AnaDizin, relative to this folder), ending with '/'.</summary>
        static string AnaDizin
        {
            get
            {
                string kok = HostingEnvironment.ApplicationPhysicalPath ?? AppDomain.CurrentDomain.BaseDirectory;
                string d = Path.GetFullPath(Path.Combine(kok, (ConfigurationManager.AppSettings["AnaDizin"] ?? "../../").Replace('\\', '/')));
                return d.EndsWith("/") ? d : d + "/";
            }
        }

        static string Baglanti => ConfigurationManager.AppSettings["Baglanti"];

        /// <summary>Runs one operation: its tables go into the answer, then tb_islem with one row (hata true and the message on any exception).</summary>
        static DataSet Calis(string islem, Func<SqlConnection, DataSet, string> is_)
        {
            var ds = new DataSet("ws_mobel");
            try
            {
                using (var c = new SqlConnection(Baglanti))
                {
                    c.Open();
                    return Islem(ds, islem, is_(c, ds), false);
                }
            }
            catch (Exception ex) { return Islem(new DataSet("ws_mobel"), islem, ":" + ex.Message, true); }
        }

        static DataSet Islem(DataSet ds, string islem, string bilgi, bool hata)
        {
            var ti = ds.Tables.Add("tb_islem");
            ti.Columns.Add("islem", typeof(string));
            ti.Columns.Add("bilgi", typeof(string));
            ti.Columns.Add("hata", typeof(bool));
            ti.Rows.Add(islem, bilgi ?? "", hata);
            return ds;
        }

        /// <summary>Fills table ad of ds with a query whose parameters are @p0, @p1, ...</summary>
        static DataTable Tablo(SqlConnection c, DataSet ds, string ad, string sql, params object[] prm)
        {
            var t = new DataTable(ad);
            using (var k = Komut(c, null, sql, prm))
            using (var a = new SqlDataAdapter(k)) a.Fill(t);
            if (ds != null) ds.Tables.Add(t);
            return t;
        }

        static SqlCommand Komut(SqlConnection c, SqlTransaction tr, string sql, params object[] prm)
        {
            var k = new SqlCommand(sql, c, tr);
            for (int i = 0; i < prm.Length; i++) k.Parameters.AddWithValue("@p" + i, prm[i] ?? DBNull.Value);
            return k;
        }

        static object Deger(SqlConnection c, SqlTransaction tr, string sql, params object[] prm)
        {
            using (var k = Komut(c, tr, sql, prm)) return k.ExecuteScalar();
        }

        static int Calistir(SqlConnection c, SqlTransaction tr, string sql, params object[] prm)
        {
            using (var k = Komut(c, tr, sql, prm)) return k.ExecuteNonQuery();
        }

        /// <summary>A design path inside AnaDizin/klasor (with '\' turned into '/'); throws when outside it or missing.</summary>
        static string Tasarim(string yol, string klasor)
        {
            string kok = Path.GetFullPath(AnaDizin + klasor).TrimEnd('/') + "/";
            string tam = Path.GetFullPath((yol ?? "").Replace('\\', '/'));
            if (!tam.StartsWith(kok, StringComparison.Ordinal) || !tam.EndsWith(".frx", StringComparison.OrdinalIgnoreCase))
                throw new Exception("Geçersiz tasarım: " + yol);
            if (!File.Exists(tam)) throw new Exception("Tasarım bulunamadı: " + tam);
            return tam;
        }

        static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

        static string Yaz(object o)
        {
            switch (o)
            {
                case DateTime t: return t.TimeOfDay == TimeSpan.Zero ? t.ToString("dd.MM.yyyy") : t.ToString("dd.MM.yyyy HH:mm");
                case decimal _: case double _: case float _: return Convert.ToDecimal(o).ToString("#,0.00", Tr);
                case null: return "";
                default: return o == DBNull.Value ? "" : o.ToString().Trim();
            }
        }

        /// <summary>Fills [table.column] placeholders: from satir when it is of that table, else from the table's first row.</summary>
        static string Yerlestir(string metin, DataSet ds, DataRow satir)
        {
            return Regex.Replace(metin ?? "", @"\[(\w+)\.(\w+)\]", m =>
            {
                DataRow r = satir != null && satir.Table.TableName == m.Groups[1].Value ? satir
                    : ds.Tables.Contains(m.Groups[1].Value) && ds.Tables[m.Groups[1].Value].Rows.Count > 0 ? ds.Tables[m.Groups[1].Value].Rows[0] : null;
                return r != null && r.Table.Columns.Contains(m.Groups[2].Value) ? Yaz(r[m.Groups[2].Value]) : "";
            });
        }

        /// <summary>The lines of a design: each band's text objects, a band with a DataSource once per row of that table.</summary>
        static List<string> Satirlar(XDocument frx, DataSet ds)
        {
            var s = new List<string>();
            foreach (var band in frx.Descendants().Where(e => e.Name.LocalName.EndsWith("Band")))
            {
                var metin = band.Elements().Where(e => e.Name.LocalName == "TextObject").Select(e => (string)e.Attribute("Text")).ToList();
                string kaynak = (string)band.Attribute("DataSource");
                var satirlar = kaynak != null && ds.Tables.Contains(kaynak) ? ds.Tables[kaynak].Rows.Cast<DataRow>() : new DataRow[] { null };
                foreach (DataRow r in satirlar) s.AddRange(metin.Select(m => Yerlestir(m, ds, r)));
            }
            return s;
        }

        // ---------------------------------------------------------------- operations

        /// <summary>Licence server: this stand-in never grants a licence.</summary>
        [WebMethod]
        public DataSet LSFirma(string deviceid) =>
            Islem(new DataSet("ws_mobel"), "LSFirma", ":Lisans bulunamadı (cihaz " + deviceid + "): bu lisans sunucusu taklidi lisans vermez.", true);

        /// <summary>Creates the customer (tb_cari, next number after tb_sonref 101) and its address (tb_adres, tablo 101).</summary>
        [WebMethod]
        public DataSet rvCariKayit(int kullanici, string cari_unvani, int ilno, string il, int ilceno, string ilce, string adres1, string adres2,
            string telefon_is, string telefon_cep, string vergi_daire, string vergi_no, string tc_kimlikno)
        {
            return Calis("rvCariKayit", (c, ds) =>
            {
                if (string.IsNullOrWhiteSpace(cari_unvani)) throw new Exception("Cari ünvanı boş olamaz.");
                using (var tr = c.BeginTransaction())
                {
                    int son = fn.IntX(Deger(c, tr, "SELECT coalesce(max(refno), 0) FROM tb_sonref WHERE tablo = 101"));
                    int carino = son + 1;
                    if (Calistir(c, tr, "UPDATE tb_sonref SET refno = @p0 WHERE tablo = 101", carino) == 0)
                        Calistir(c, tr, "INSERT INTO tb_sonref (tablo, refno) VALUES (101, @p0)", carino);
                    object satici = Deger(c, tr, "SELECT saticino FROM tb_param WHERE kullanicino = @p0", kullanici);
                    Calistir(c, tr, @"INSERT INTO tb_cari (carino, subeno, cari_kodu, cari_unvani, tc_kimlikno, vergi_daire, vergi_no, aktif_satici,
                        adres_sirano, durum, iptal, ekleyen, ekleme_tarih) VALUES (@p0, 0, @p1, @p2, @p3, @p4, @p5, @p6, 1, 0, 0, @p7, @p8)",
                        carino, "M" + carino.ToString("D6"), cari_unvani.Trim(), tc_kimlikno, vergi_daire, vergi_no, satici, kullanici, DateTime.Now);
                    Calistir(c, tr, @"INSERT INTO tb_adres (refno, tablo, sirano, tanim, adres1, adres2, il, ilno, ilce, ilceno, telefon_is, telefon_cep)
                        VALUES (@p0, 101, 1, 'MERKEZ', @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                        carino, adres1, adres2, il, ilno, ilce, ilceno, telefon_is, telefon_cep);
                    tr.Commit();
                    return "CARINO:" + carino;
                }
            });
        }

        /// <summary>The stock of a barcode (vw_stok: tb_stok with unit, prices and quantity left) as table tb_stok.</summary>
        [WebMethod]
        public DataSet rvStokGetirLogo(string barkod)
        {
            return Calis("rvStokGetirLogo", (c, ds) =>
            {
                var t = Tablo(c, ds, "tb_stok", "SELECT * FROM vw_stok WHERE barkodu = @p0", (barkod ?? "").Trim());
                if (t.Rows.Count == 0) throw new Exception("Barkod bulunamadı: " + barkod);
                return "";
            });
        }

        /// <summary>Orders of a type (tb_stok_fis) with the customer, as table tb_siparis_fis.</summary>
        [WebMethod]
        public DataSet rvSiparisList(int tipi)
        {
            return Calis("rvSiparisList", (c, ds) =>
            {
                Tablo(c, ds, "tb_siparis_fis", @"SELECT f.*, c.cari_kodu, c.cari_unvani FROM tb_stok_fis f LEFT JOIN tb_cari c ON c.carino = f.carino
                    WHERE f.tipi = @p0 ORDER BY f.tarih DESC, f.fisno DESC", tipi);
                return "";
            });
        }

        /// <summary>One order's lines (tb_stok_fis_detay) with the stock and what was shipped of them (tb_siparis_sevk), as table tb_siparis_fisdetay.</summary>
        [WebMethod]
        public DataSet rvSiparisListDetay(int tipi, int fisno)
        {
            return Calis("rvSiparisListDetay", (c, ds) =>
            {
                if (Deger(c, null, "SELECT fisno FROM tb_stok_fis WHERE tipi = @p0 AND fisno = @p1", tipi, fisno) == null)
                    throw new Exception("Sipariş bulunamadı: " + tipi + "/" + fisno);
                Tablo(c, ds, "tb_siparis_fisdetay", @"SELECT d.*, s.stok_kodu, s.stok_adi, s.barkodu stok_barkodu,
                    (SELECT coalesce(sum(v.miktar), 0) FROM tb_siparis_sevk v WHERE v.tipi = d.tipi AND v.fisno = d.fisno AND v.sirano = d.sirano) sevk_miktar
                    FROM tb_stok_fis_detay d LEFT JOIN tb_stok s ON s.stokno = d.stokno WHERE d.tipi = @p0 AND d.fisno = @p1 ORDER BY d.sirano", tipi, fisno);
                return "";
            });
        }

        static string Metin(DataRow r, string k) => r.Table.Columns.Contains(k) && r[k] != DBNull.Value ? Convert.ToString(r[k], CultureInfo.InvariantCulture).Trim() : "";

        /// <summary>A number sent as text with ',' as the decimal separator (or as a number); 0 when empty.</summary>
        static decimal Sayi(DataRow r, string k)
        {
            if (!r.Table.Columns.Contains(k) || r[k] == DBNull.Value) return 0;
            if (!(r[k] is string s)) return Convert.ToDecimal(r[k], CultureInfo.InvariantCulture);
            return s.Trim().Length == 0 ? 0 : decimal.Parse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        static object Bos0(decimal d) => d == 0 ? (object)DBNull.Value : (int)d;

        /// <summary>Records shipped order lines (first table: te_fis_detay columns) into tb_siparis_sevk. The order is sip_fisno (else fisno),
        /// its line sip_sirano (else the order's first line of that stock); the stock is stokno (else found by barkodu).</summary>
        [WebMethod]
        public DataSet rvSiparisSevkKayit(DataSet ds)
        {
            return Calis("rvSiparisSevkKayit", (c, cevap) =>
            {
                DataTable t = ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
                if (t == null || t.Rows.Count == 0) throw new Exception("Kaydedilecek sevk satırı yok.");
                using (var tr = c.BeginTransaction())
                {
                    int n = 0;
                    foreach (DataRow r in t.Rows)
                    {
                        int tipi = Sayi(r, "tipi") == 0 ? 421 : (int)Sayi(r, "tipi");
                        int fisno = (int)(Sayi(r, "sip_fisno") != 0 ? Sayi(r, "sip_fisno") : Sayi(r, "fisno"));
                        int stokno = (int)Sayi(r, "stokno");
                        string barkod = Metin(r, "barkodu");
                        if (stokno == 0 && barkod != "")
                            stokno = fn.IntX(Deger(c, tr, "SELECT stokno FROM tb_stok WHERE barkodu = @p0", barkod));
                        if (Deger(c, tr, "SELECT fisno FROM tb_stok_fis WHERE tipi = @p0 AND fisno = @p1", tipi, fisno) == null)
                            throw new Exception("Sipariş bulunamadı: " + tipi + "/" + fisno);
                        int sirano = (int)Sayi(r, "sip_sirano");
                        if (sirano == 0)
                            sirano = fn.IntX(Deger(c, tr, "SELECT min(sirano) FROM tb_stok_fis_detay WHERE tipi = @p0 AND fisno = @p1 AND stokno = @p2", tipi, fisno, stokno));
                        object satir = sirano == 0 ? null : Deger(c, tr, "SELECT stokno FROM tb_stok_fis_detay WHERE tipi = @p0 AND fisno = @p1 AND sirano = @p2", tipi, fisno, sirano);
                        if (satir == null) throw new Exception("Siparişte bu stok yok: " + fisno + " / " + (barkod != "" ? barkod : stokno + "/" + sirano));
                        if (stokno == 0) stokno = fn.IntX(satir);
                        decimal miktar = Sayi(r, "miktar");
                        if (miktar <= 0) throw new Exception("Geçersiz sevk miktarı: " + Metin(r, "miktar"));
                        object tarih = r.Table.Columns.Contains("tarih") && r["tarih"] is DateTime d ? d : DateTime.Now;
                        Calistir(c, tr, @"INSERT INTO tb_siparis_sevk (tipi, fisno, sirano, stokno, barkodu, miktar, depono, posno, saticino, ekleyen, tarih, ekleme_tarih)
                            VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)", tipi, fisno, sirano, stokno, barkod == "" ? null : barkod, miktar,
                            Bos0(Sayi(r, "depono")), Bos0(Sayi(r, "posno")), Bos0(Sayi(r, "saticino")), Bos0(Sayi(r, "ekleyen")), tarih, DateTime.Now);
                        n++;
                    }
                    tr.Commit();
                    return ":" + n + " sevk satırı kaydedildi.";
                }
            });
        }

        const string EkstreSql = "SELECT * FROM tb_cekstre WHERE carino = @p0 ORDER BY arefno";

        /// <summary>The customer's statement (view tb_cekstre) as table tb_cekstre; no table when it has no movements.</summary>
        [WebMethod]
        public DataSet rvCEkstreList(int carino)
        {
            return Calis("rvCEkstreList", (c, ds) =>
            {
                if (Tablo(c, ds, "tb_cekstre", EkstreSql, carino).Rows.Count > 0) return "";
                ds.Tables.Remove("tb_cekstre");
                return ":Cariye ait ekstre yok.";
            });
        }

        /// <summary>One statement document's lines as table tb_cekstre: its stock lines (vr_stok_ekstre_detay), else its money movements (tb_hareket).</summary>
        [WebMethod]
        public DataSet rvCEkstreListDetay(int tipi, int fisno)
        {
            return Calis("rvCEkstreListDetay", (c, ds) =>
            {
                if (Tablo(c, ds, "tb_cekstre", "SELECT * FROM vr_stok_ekstre_detay WHERE tipi = @p0 AND fisno = @p1 ORDER BY sirano", tipi, fisno).Rows.Count > 0) return "";
                ds.Tables.Remove("tb_cekstre");
                if (Tablo(c, ds, "tb_cekstre", @"SELECT h.tipi, h.fisno, h.arefno sirano, h.carino, h.tarih, h.vade_tarih, h.belge_no, h.aciklama, h.gc_tip,
                    h.tutar net_tutar, h.kasano, h.bankano, fn_fis_adi(h.tipi) fis_aciklama FROM tb_hareket h WHERE h.tipi = @p0 AND h.fisno = @p1 ORDER BY h.arefno",
                    tipi, fisno).Rows.Count > 0) return "";
                ds.Tables.Remove("tb_cekstre");
                return ":Belge bulunamadı.";
            });
        }

        /// <summary>Ageing of what the customer owes, as table tb_detay: credits paid off the oldest debts first; one row per document
        /// still open, with the days past its due date (vade_tarih, else tarih) and the band. No table when nothing is owed.</summary>
        [WebMethod]
        public DataSet rvCBorcList(int carino)
        {
            return Calis("rvCBorcList", (c, ds) =>
            {
                var e = Tablo(c, null, "e", EkstreSql, carino);
                decimal odenen = e.Rows.Cast<DataRow>().Sum(r => Sayi(r, "alacak"));
                var t = new DataTable("tb_detay");
                foreach (var k in new[] { "carino", "tipi", "fisno", "sirano" }) t.Columns.Add(k, typeof(int));
                foreach (var k in new[] { "fis_aciklama", "belge_no" }) t.Columns.Add(k, typeof(string));
                t.Columns.Add("tarih", typeof(DateTime)); t.Columns.Add("vade_tarih", typeof(DateTime));
                t.Columns.Add("borc", typeof(decimal)); t.Columns.Add("kalan", typeof(decimal));
                t.Columns.Add("gun", typeof(int)); t.Columns.Add("aralik", typeof(string));
                foreach (DataRow r in e.Rows)
                {
                    decimal borc = Sayi(r, "borc");
                    if (borc <= 0) continue;
                    decimal kapanan = Math.Min(borc, odenen);
                    odenen -= kapanan;
                    if (borc - kapanan <= 0) continue;
                    DateTime vade = r["vade_tarih"] is DateTime v ? v : r["tarih"] is DateTime d ? d : DateTime.Today;
                    int gun = Math.Max(0, (int)(DateTime.Today - vade.Date).TotalDays);
                    t.Rows.Add(carino, r["tipi"], r["fisno"], t.Rows.Count + 1, r["fis_aciklama"], r["belge_no"], r["tarih"], vade, borc, borc - kapanan, gun,
                        gun <= 30 ? "0-30" : gun <= 60 ? "31-60" : gun <= 90 ? "61-90" : "90+");
                }
                if (t.Rows.Count == 0) return ":Carinin açık borcu yok.";
                ds.Tables.Add(t);
                return "";
            });
        }

        /// <summary>Writes the customer's statement (carikodu = cari_kodu, else carino) with the design's text objects as
        /// &lt;design folder&gt;/&lt;design name&gt;&lt;pdf_adi&gt;.pdf (plain PDF through the kernel's PdfYazici).</summary>
        [WebMethod]
        public DataSet MCEkstreYazdir(string carikodu, string tasarim, string pdf_adi)
        {
            return Calis("MCEkstreYazdir", (c, cevap) =>
            {
                string frx = Tasarim(tasarim, "Tasarim/frxRapor/friCariSec/");
                if (string.IsNullOrWhiteSpace(pdf_adi) || pdf_adi.IndexOfAny(new[] { '/', '\\' }) >= 0 || pdf_adi.Contains(".."))
                    throw new Exception("Geçersiz pdf adı: " + pdf_adi);
                var ds = new DataSet();
                var cari = Tablo(c, ds, "tb_cari", "SELECT * FROM vw_cari WHERE cari_kodu = @p0", carikodu ?? "");
                if (cari.Rows.Count == 0 && int.TryParse(carikodu, out int no))
                {
                    ds.Tables.Remove(cari);
                    cari = Tablo(c, ds, "tb_cari", "SELECT * FROM vw_cari WHERE carino = @p0", no);
                }
                if (cari.Rows.Count == 0) throw new Exception("Cari bulunamadı: " + carikodu);
                Tablo(c, ds, "tb_cekstre", EkstreSql, cari.Rows[0]["carino"]);
                string pdf = Path.Combine(Path.GetDirectoryName(frx), Path.GetFileNameWithoutExtension(frx) + pdf_adi + ".pdf");
                PetekKernel.PetekRapor.PdfYazici.Yaz(pdf, Satirlar(XDocument.Load(frx), ds));
                return ":" + Path.GetFileName(pdf);
            });
        }

        /// <summary>Prints the stock's label: the design AnaDizin/Tasarim/frxEtiket/friStokSec/&lt;tasarim&gt; with its [tb_stok.column]
        /// placeholders filled from vw_stok, through FastReport on the named printer.</summary>
        [WebMethod]
        public DataSet rvStokEtiket(int kullanici, int stokno, string tasarim, string yazici)
        {
            return Calis("rvStokEtiket", (c, cevap) =>
            {
                const string klasor = "Tasarim/frxEtiket/friStokSec/";
                string frx = Tasarim(AnaDizin + klasor + (tasarim ?? ""), klasor);
                if (string.IsNullOrWhiteSpace(yazici)) throw new Exception("Yazıcı seçilmedi.");
                // Mono's PrinterSettings.PrinterName throws NullReferenceException for an unknown printer: check first.
                if (!System.Drawing.Printing.PrinterSettings.InstalledPrinters.Cast<string>().Contains(yazici)) throw new Exception("Yazıcı bulunamadı: " + yazici);
                var ds = new DataSet();
                var stok = Tablo(c, ds, "tb_stok", "SELECT * FROM vw_stok WHERE stokno = @p0", stokno);
                if (stok.Rows.Count == 0) throw new Exception("Stok bulunamadı: " + stokno);
                var x = XDocument.Load(frx);
                foreach (var a in x.Descendants().Attributes("Text").ToList()) a.Value = Yerlestir(a.Value, ds, null);
                string gecici = Path.Combine(Path.GetTempPath(), "ws_mobel_" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(gecici);
                try
                {
                    string yol = Path.Combine(gecici, Path.GetFileName(frx));
                    x.Save(yol);
                    var rapor = FastReport.Report.FromFile(yol);
                    rapor.PrintSettings.Printer = yazici;
                    rapor.PrintSettings.ShowDialog = false;
                    rapor.Print();
                }
                finally { Directory.Delete(gecici, true); }
                return ":" + Metin(stok.Rows[0], "stok_adi") + " etiketi " + yazici + " yazıcısına gönderildi.";
            });
        }
    }
}
