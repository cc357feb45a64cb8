// Stand-in for the maker's kernel library (PetekKernel), written from how this project calls it:
// connection to the company database, settings file ravi.ini, the user's parameters (P).
using System;
using System.Data.SqlClient;
using System.IO;
using PetekKernel.Fonksiyon;
using PetekKernel.Yardimci;

namespace PetekKernel
{
    public enum BaglanY { Evet, N, WS, Tamir }
    public enum EYazilim { rvSqlEksper, rvSql }
    public enum EH { Hayir, Evet }

    public class Kernel
    {
        string baglanti;

        public Kernel()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory ?? "";
            if (!d.EndsWith("/") && !d.EndsWith("\\")) d += Path.DirectorySeparatorChar;
            AnaDizin = d;
            cmd = new SqlCommand();
            dap = new SqlDataAdapter(cmd);
        }

        /// <summary>Install folder, ends with a separator; ravi.ini and Tasarim\ live here.</summary>
        public string AnaDizin { get; set; }
        public SqlCommand cmd { get; }
        public SqlDataAdapter dap { get; }

        public string Baglanti
        {
            get => baglanti;
            set
            {
                baglanti = value;
                cmd.Connection = string.IsNullOrEmpty(value) ? null : new SqlConnection(value);
            }
        }
    }

    public class Sirket : Kernel
    {
        /// <summary>Builds the connection string from section [connect] of ravi.ini.</summary>
        public Sirket(BaglanY baglanY = default, string firma = "")
        {
            string Oku(string anahtar) => ReadIni.IniReadValue(this, "connect", anahtar);
            string vt = string.IsNullOrEmpty(firma) ? Oku("veritabani") : firma;
            Baglanti = $"Data Source={Oku("sunucu")};Initial Catalog={vt};User ID={Oku("kullanici")};Password={Oku("sifre")};";
        }

        public Sirket(string baglanti) { Baglanti = baglanti; }

        /// <summary>Opens a connection to test it; throws when the database cannot be reached.</summary>
        public void Baglan()
        {
            try
            {
                using (var c = new SqlConnection(Baglanti)) c.Open();
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Veritabanına bağlanılamadı: " + ex.Message, ex);
            }
        }

        /// <summary>First value of a one-parameter query (null when no row).</summary>
        public object GetirCmd(string sql, string paramName, object value)
        {
            using (var c = new SqlConnection(Baglanti))
            using (var k = new SqlCommand(sql, c))
            {
                k.Parameters.AddWithValue(paramName, value ?? DBNull.Value);
                c.Open();
                return k.ExecuteScalar();
            }
        }
    }

    /// <summary>The signed-in user's parameters (tb_param) and the company parameters (tb_parametre).</summary>
    public class P
    {
        readonly Sirket sirket;
        public P(Sirket sirket) { this.sirket = sirket; }

        public static string RaviFirma { get; set; } = "";
        public static string RaviKullanici { get; set; } = "";
        public static EYazilim EYazilim { get; set; }
        public static int AktifDoviz { get; set; }
        public static int AktifKasa { get; set; }
        public static int AktifDepo { get; set; }
        public static int AktifSatici { get; set; }
        public static EH EArsivVar { get; set; }

        public void Getir(string kullaniciKodu)
        {
            using (var c = new SqlConnection(sirket.Baglanti))
            {
                c.Open();
                int satici = 0, depo = 0, kasa = 0;
                using (var k = new SqlCommand("SELECT TOP(1) p.saticino, p.depono, p.kasano FROM tb_param p INNER JOIN sistem..tb_kullanici k ON k.kullanicino = p.kullanicino WHERE k.kodu = @kodu", c))
                {
                    k.Parameters.AddWithValue("@kodu", kullaniciKodu ?? "");
                    using (var r = k.ExecuteReader())
                        if (r.Read()) { satici = r[0].IntX(); depo = r[1].IntX(); kasa = r[2].IntX(); }
                }
                using (var k = new SqlCommand("SELECT TOP(1) guncel_doviz, aktif_depo, earsiv_var, yazilim FROM tb_parametre", c))
                using (var r = k.ExecuteReader())
                {
                    if (r.Read())
                    {
                        AktifDoviz = r[0].IntX();
                        if (depo == 0) depo = r[1].IntX();
                        EArsivVar = (EH)r[2].IntX();
                        EYazilim = (EYazilim)r[3].IntX();
                    }
                }
                AktifSatici = satici; AktifDepo = depo; AktifKasa = kasa;
            }
        }
    }
}

namespace PetekKernel.Yardimci
{
    public static class ReadIni
    {
        /// <summary>Value of key in [section] of AnaDizin + "ravi.ini"; "" when the file, section or key is missing.</summary>
        public static string IniReadValue(Kernel k, string section, string key)
        {
            string yol = (k?.AnaDizin ?? AppDomain.CurrentDomain.BaseDirectory) + "ravi.ini";
            if (!File.Exists(yol)) return "";
            string bolum = null;
            foreach (string satir in File.ReadAllLines(yol))
            {
                string t = satir.Trim();
                if (t.Length == 0 || t[0] == ';' || t[0] == '#') continue;
                if (t[0] == '[' && t.EndsWith("]")) { bolum = t.Substring(1, t.Length - 2).Trim(); continue; }
                int i = t.IndexOf('=');
                if (i <= 0 || !string.Equals(bolum, section, StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(t.Substring(0, i).Trim(), key, StringComparison.OrdinalIgnoreCase)) continue;
                string v = t.Substring(i + 1).Trim();
                return v.Length > 1 && v[0] == '"' && v[v.Length - 1] == '"' ? v.Substring(1, v.Length - 2) : v;
            }
            return "";
        }
    }
}
