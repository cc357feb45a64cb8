// Stand-in for the maker's kernel library (PetekKernel), written from how this project calls it:
// report conditions (GetKosul) and the receipt renderer (MakbuzFrx), which writes a plain PDF.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using PetekKernel.Fonksiyon;

namespace PetekKernel.PetekRapor
{
    public enum DegerTip { StrMaliyetCiro, Tarih }
    public enum DegerIsle { EsitVeBuyuk }
    public enum DegerYon { Sol, Sag }

    public class Kosul
    {
        public Kosul(object deger, DegerTip tip) : this(deger, DegerIsle.EsitVeBuyuk, tip, DegerYon.Sol) { }
        public Kosul(object deger, DegerIsle isle, DegerTip tip, DegerYon yon) { Deger = deger; Isle = isle; Tip = tip; Yon = yon; }
        public object Deger { get; set; }
        public DegerIsle Isle { get; set; }
        public DegerTip Tip { get; set; }
        public DegerYon Yon { get; set; }
    }

    /// <summary>Named report conditions. Column of a key: a leading dtm/txt and then a trailing I/S dropped (dtmTarihI -> tarih).</summary>
    public class GetKosul
    {
        readonly List<KeyValuePair<string, Kosul>> liste = new List<KeyValuePair<string, Kosul>>();

        public void Add(string key, Kosul kosul)
        {
            int i = liste.FindIndex(x => x.Key == key);
            var kv = new KeyValuePair<string, Kosul>(key, kosul);
            if (i < 0) liste.Add(kv); else liste[i] = kv;
        }

        public Kosul this[string key]
        {
            get => liste.FirstOrDefault(x => x.Key == key).Value;
            set => Add(key, value);
        }

        /// <summary>" AND ..." fragments: only = false gives all conditions but keys, only = true only the keys.</summary>
        public string GetWhere(bool only, params string[] keys)
        {
            var sb = new StringBuilder();
            foreach (var kv in liste)
                if (keys.Contains(kv.Key) == only) sb.Append(Parca(kv.Key, kv.Value, null));
            return sb.ToString();
        }

        /// <summary>New parameter objects for every condition.</summary>
        public List<SqlParameter> KosulParams
        {
            get
            {
                var l = new List<SqlParameter>();
                foreach (var kv in liste) Parca(kv.Key, kv.Value, l);
                return l;
            }
        }

        static string Kolon(string key)
        {
            string c = key;
            if (c.Length > 3 && (c.StartsWith("dtm", StringComparison.Ordinal) || c.StartsWith("txt", StringComparison.Ordinal)))
            {
                c = c.Substring(3);
                if (c.Length > 1 && (c.EndsWith("I", StringComparison.Ordinal) || c.EndsWith("S", StringComparison.Ordinal))) c = c.Substring(0, c.Length - 1);
            }
            return char.ToLowerInvariant(c[0]) + c.Substring(1);
        }

        static string Parca(string key, Kosul k, List<SqlParameter> prm)
        {
            if (k == null) return "";
            string kol = Kolon(key), ad = "@" + key;
            if (k.Tip == DegerTip.Tarih)
            {
                // Day precision: the date part of the column against the date, on the side DegerYon names.
                prm?.Add(new SqlParameter(ad, SqlDbType.DateTime) { Value = fn.DtmX(k.Deger).Date });
                return k.Yon == DegerYon.Sol ? $" AND CAST({kol} AS date) >= {ad}" : $" AND {ad} >= CAST({kol} AS date)";
            }
            var degerler = fn.StrX(k.Deger).Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            if (degerler.Count == 0) return "";
            var adlar = new List<string>();
            for (int i = 0; i < degerler.Count; i++)
            {
                adlar.Add(ad + i);
                if (prm == null) continue;
                prm.Add(int.TryParse(degerler[i], out int n)
                    ? new SqlParameter(ad + i, SqlDbType.Int) { Value = n }
                    : new SqlParameter(ad + i, SqlDbType.NVarChar, 4000) { Value = degerler[i] });
            }
            return $" AND {kol} IN ({string.Join(",", adlar)})";
        }
    }

    /// <summary>Receipt renderer stand-in: instead of a FastReport design it writes the data as a plain PDF
    /// to AnaDizin/Tasarim/frxMakbuz/&lt;FisTip&gt;/&lt;FxAdi without .frx&gt;.pdf.</summary>
    public class MakbuzFrx : IDisposable
    {
        public enum Yazici { PDF }

        readonly Sirket sirket;
        readonly Dictionary<string, DataTable> tablolar = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);

        public MakbuzFrx(Sirket sirket, string dsAdi) { this.sirket = sirket; DsAdi = dsAdi; }

        public string FxAdi { get; set; }
        public FisKey FKey { get; set; }
        public string DsAdi { get; set; }

        // PdfController calls these unqualified through "using static MakbuzFrx" (extension methods
        // of fn are not imported as plain static methods by "using static fn").
        public static string StrX(object o) => fn.StrX(o);
        public static int IntX(object o) => fn.IntX(o);

        public void DtEkle(DataTable dt, string ad) { if (dt != null) tablolar[ad] = dt; }

        /// <summary>Adds table "matrah": per kdv_orn of the "detay" lines, the VAT base (sum of tutar) and sum of kdv_tutar.</summary>
        public void MatrahEk()
        {
            if (!tablolar.TryGetValue("detay", out DataTable d)) return;
            var m = new DataTable("matrah");
            m.Columns.Add("kdv_orn", typeof(decimal));
            m.Columns.Add("matrah", typeof(decimal));
            m.Columns.Add("kdv_tutar", typeof(decimal));
            foreach (var g in d.Rows.Cast<DataRow>().GroupBy(r => Al(r, "kdv_orn").DecX()).OrderBy(g => g.Key))
                m.Rows.Add(g.Key, g.Sum(r => Al(r, "tutar").DecX()), g.Sum(r => Al(r, "kdv_tutar").DecX()));
            tablolar["matrah"] = m;
        }

        static object Al(DataRow r, string kolon) => r.Table.Columns.Contains(kolon) ? r[kolon] : null;

        static string Yaz(object o)
        {
            switch (o)
            {
                case DateTime t: return t.TimeOfDay == TimeSpan.Zero ? t.ToString("dd.MM.yyyy") : t.ToString("dd.MM.yyyy HH:mm");
                case decimal _: case double _: case float _: return Convert.ToDecimal(o).ToString("#,0.##", CultureInfo.GetCultureInfo("tr-TR"));
                default: return fn.StrX(o).Trim();
            }
        }

        // Every non-empty field of each row as "column: value", separated by "  |  ".
        void Alanlar(List<string> s, string baslik, string tablo)
        {
            if (!tablolar.TryGetValue(tablo, out DataTable t) || t.Rows.Count == 0) return;
            s.Add(""); s.Add("== " + baslik + " ==");
            foreach (DataRow r in t.Rows)
                s.Add(string.Join("  |  ", t.Columns.Cast<DataColumn>().Select(c => (c.ColumnName, Yaz(r[c])))
                    .Where(x => x.Item2.Length > 0).Select(x => x.ColumnName + ": " + x.Item2)));
        }

        public string Makbuz(Yazici yazici)
        {
            if (string.IsNullOrWhiteSpace(FxAdi)) return "Tasarım adı (FxAdi) boş.";
            foreach (string t in new[] { "fis", "detay" })
                if (!tablolar.ContainsKey(t)) return "Makbuz için '" + t + "' tablosu eklenmemiş.";
            if (tablolar["fis"].Rows.Count == 0) return "Fiş bulunamadı.";
            try
            {
                string tip = FKey != null ? FKey.tipi.ToString() : DsAdi;
                string klasor = Path.Combine(sirket.AnaDizin, "Tasarim", "frxMakbuz", tip);
                Directory.CreateDirectory(klasor);
                string yol = Path.Combine(klasor, Path.GetFileNameWithoutExtension(FxAdi) + ".pdf");

                var s = new List<string> { "Tasarım: " + FxAdi + "   Veri: " + DsAdi + "   " + tip + (FKey != null ? " no " + FKey.fisno : "") };
                Alanlar(s, "Fiş", "fis");
                Alanlar(s, "Cari", "kart");
                Alanlar(s, "Plaka", "c_plaka");
                Alanlar(s, "Arşiv", "arsiv");
                s.Add(""); s.Add("== Satırlar ==");
                string[] kolonlar = { "sirano", "stok_kodu", "stok_adi", "aciklama", "miktar", "bfiyat", "kdv_orn", "tutar", "kdv_tutar", "net_tutar" };
                DataTable d = tablolar["detay"];
                var kol = kolonlar.Where(d.Columns.Contains).ToList();
                s.Add(string.Join("  |  ", kol));
                foreach (DataRow r in d.Rows) s.Add(string.Join("  |  ", kol.Select(c => Yaz(r[c]))));
                if (tablolar.TryGetValue("matrah", out DataTable m))
                {
                    s.Add(""); s.Add("== KDV matrahı ==");
                    foreach (DataRow r in m.Rows) s.Add("%" + Yaz(r["kdv_orn"]) + "  matrah: " + Yaz(r["matrah"]) + "  KDV: " + Yaz(r["kdv_tutar"]));
                }
                if (tablolar.TryGetValue("fis_not", out DataTable n) && n.Rows.Count > 0)
                {
                    s.Add(""); s.Add("== Notlar ==");
                    foreach (DataRow r in n.Rows) s.Add(Yaz(Al(r, "aciklama")));
                }
                PdfYazici.Yaz(yol, s);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public void Dispose() { tablolar.Clear(); }
    }

    /// <summary>Minimal PDF writer: A4 pages of text lines, Helvetica, WinAnsiEncoding.</summary>
    public static class PdfYazici
    {
        const int SayfaSatir = 62, Genislik = 100;

        public static void Yaz(string yol, IEnumerable<string> satirlar)
        {
            var tum = new List<string>();
            foreach (string s in satirlar) Sar(s ?? "", tum);
            var sayfalar = new List<List<string>>();
            for (int i = 0; i < tum.Count || sayfalar.Count == 0; i += SayfaSatir)
                sayfalar.Add(tum.Skip(i).Take(SayfaSatir).ToList());

            var ms = new MemoryStream();
            var ofs = new List<long>();
            void Ek(string t) { byte[] b = Encoding.ASCII.GetBytes(t); ms.Write(b, 0, b.Length); }
            void Nesne(string govde) { ofs.Add(ms.Position); Ek(ofs.Count + " 0 obj\n" + govde + "\nendobj\n"); }

            Ek("%PDF-1.4\n");
            ms.Write(new byte[] { 0x25, 0xE2, 0xE3, 0xCF, 0xD3, 0x0A }, 0, 6);
            int n = sayfalar.Count;
            Nesne("<< /Type /Catalog /Pages 2 0 R >>");
            Nesne("<< /Type /Pages /Count " + n + " /Kids [" + string.Join(" ", Enumerable.Range(0, n).Select(i => (4 + 2 * i) + " 0 R")) + "] >>");
            Nesne("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int p = 0; p < n; p++)
            {
                var c = new StringBuilder("BT\n/F1 9 Tf\n12 TL\n40 800 Td\n");
                foreach (string s in sayfalar[p]) c.Append('(').Append(Kacis(s)).Append(") Tj T*\n");
                c.Append("ET\nBT\n/F1 8 Tf\n500 25 Td\n(").Append(p + 1).Append(" / ").Append(n).Append(") Tj\nET\n");
                Nesne("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * p) + " 0 R >>");
                Nesne("<< /Length " + c.Length + " >>\nstream\n" + c + "endstream");
            }
            long xref = ms.Position;
            var x = new StringBuilder("xref\n0 " + (ofs.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long o in ofs) x.Append(o.ToString("D10")).Append(" 00000 n \n");
            x.Append("trailer\n<< /Size " + (ofs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            Ek(x.ToString());
            string klasor = Path.GetDirectoryName(Path.GetFullPath(yol));
            if (!string.IsNullOrEmpty(klasor)) Directory.CreateDirectory(klasor);
            File.WriteAllBytes(yol, ms.ToArray());
        }

        static void Sar(string s, List<string> cikti)
        {
            s = s.Replace("\t", "    ").Replace("\r", "");
            foreach (string satir in s.Split('\n'))
            {
                string t = satir;
                while (t.Length > Genislik)
                {
                    int k = t.LastIndexOf(' ', Genislik);
                    if (k < Genislik / 2) k = Genislik;
                    cikti.Add(t.Substring(0, k));
                    t = t.Substring(k).TrimStart();
                }
                cikti.Add(t);
            }
        }

        const string Harfler = "şŞğĞıİ", Karsilik = "sSgGiI";
        const string Ozel = "€‚ƒ„…†‡ˆ‰Š‹ŒŽ‘’“”•–—˜™š›œžŸ"; // WinAnsi 0x80..0x9F
        static readonly byte[] OzelKod = { 0x80, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89, 0x8A, 0x8B, 0x8C, 0x8E, 0x91, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9A, 0x9B, 0x9C, 0x9E, 0x9F };

        // PDF string body: ( ) \ escaped, non-ASCII WinAnsi bytes as octal.
        static string Kacis(string s)
        {
            var sb = new StringBuilder();
            foreach (char ch in s)
            {
                char c = ch;
                int h = Harfler.IndexOf(c);
                if (h >= 0) c = Karsilik[h];
                int kod = c >= 0x20 && c < 0x7F ? c : c >= 0xA0 && c <= 0xFF ? c : Ozel.IndexOf(c) is int o && o >= 0 ? OzelKod[o] : '?';
                if (kod == '(' || kod == ')' || kod == '\\') sb.Append('\\').Append((char)kod);
                else if (kod < 0x80) sb.Append((char)kod);
                else sb.Append('\\').Append(Convert.ToString(kod, 8));
            }
            return sb.ToString();
        }
    }
}
