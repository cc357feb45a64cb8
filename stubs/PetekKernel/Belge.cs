// Stand-in for the maker's kernel library (PetekKernel), written from how this project calls it:
// document keys and the DataTable-based document objects, filled from the company database.
using System;
using System.Data;
using System.Data.SqlClient;
using PetekKernel.Fonksiyon;
using PetekKernel.NesneVT;

namespace PetekKernel.NesneVT
{
    /// <summary>Base of the DataTable-based document objects: holds the Sirket and fills itself by SQL.</summary>
    public class NesneTb : DataTable
    {
        public NesneTb() { }
        public NesneTb(Sirket sirket, string ad) : base(ad) { Sirket = sirket; }

        public Sirket Sirket { get; set; }

        static SqlCommand Komut(SqlConnection c, string sql, object[] prm)
        {
            var k = new SqlCommand(sql, c);
            for (int i = 0; i + 1 < prm.Length; i += 2) k.Parameters.AddWithValue((string)prm[i], prm[i + 1] ?? DBNull.Value);
            return k;
        }

        /// <summary>Replaces the table's columns and rows by the result of sql; prm = name, value, name, value ...</summary>
        protected void Doldur(string sql, params object[] prm)
        {
            Clear();
            Columns.Clear();
            using (var c = new SqlConnection(Sirket.Baglanti))
            using (var k = Komut(c, sql, prm))
            using (var a = new SqlDataAdapter(k))
                a.Fill(this);
        }

        protected object Skaler(string sql, params object[] prm)
        {
            using (var c = new SqlConnection(Sirket.Baglanti))
            using (var k = Komut(c, sql, prm))
            {
                c.Open();
                return k.ExecuteScalar();
            }
        }
    }
}

namespace PetekKernel
{
    public enum FisTip : short { Fatura = 761, Irsaliye = 764, FaturaCikis = 770, StokPerakendeFatura = 773 }
    public enum tablonox { m_cari = 101 }

    public class FisKey
    {
        public FisTip tipi { get; set; }
        public int subeno { get; set; }
        public int fisno { get; set; }
        public bool yeni { get; set; }
    }

    /// <summary>Stock document; with fisno -1 the key gets a new number (1 + the largest of that tipi).</summary>
    public class StokFisTb : NesneTb
    {
        public StokFisTb(Sirket sirket, FisKey key) : base(sirket, "tb_stok_fis")
        {
            FK = key ?? new FisKey { fisno = -1 };
            if (FK.fisno < 0)
            {
                int t = (int)FK.tipi;
                int a = Skaler("SELECT MAX(fisno) FROM te_fis_detay WHERE tipi = @tipi", "@tipi", t).IntX();
                int b = Skaler("SELECT MAX(fisno) FROM tb_stok_fis WHERE tipi = @tipi", "@tipi", t).IntX();
                FK.fisno = Math.Max(a, b) + 1;
                FK.yeni = true;
            }
        }

        public FisKey FK { get; set; }
    }

    static class Sql
    {
        public const string Fis = "SELECT * FROM tb_stok_fis WHERE tipi = @tipi AND fisno = @fisno";
        public const string Detay = "SELECT d.*, s.stok_kodu, s.stok_adi FROM tb_stok_fis_detay d LEFT JOIN tb_stok s ON s.stokno = d.stokno WHERE d.tipi = @tipi AND d.fisno = @fisno ORDER BY d.sirano";
    }

    public class FaturaTb : NesneTb
    {
        public FaturaTb(Sirket sirket) : base(sirket, "fis") { }
        public FaturaTb Getir(FisTip tipi, int fisno) { Doldur(Sql.Fis, "@tipi", (int)tipi, "@fisno", fisno); return this; }
    }

    public class FaturaDetayTb : NesneTb
    {
        public FaturaDetayTb(Sirket sirket) : base(sirket, "detay") { }
        public FaturaDetayTb Getir(FisTip tipi, int fisno) { Doldur(Sql.Detay, "@tipi", (int)tipi, "@fisno", fisno); return this; }
    }

    public class IrsaliyeTb : NesneTb
    {
        public IrsaliyeTb(Sirket sirket, FisKey key) : base(sirket, "fis") { FK = key; }
        public FisKey FK { get; set; }
        public IrsaliyeTb Getir(FisKey key) { FK = key; Doldur(Sql.Fis, "@tipi", (int)key.tipi, "@fisno", key.fisno); return this; }
    }

    public class IrsaliyeDetayTb : NesneTb
    {
        public IrsaliyeDetayTb(Sirket sirket, FisKey key) : base(sirket, "detay") { FK = key; }
        public FisKey FK { get; set; }
        public IrsaliyeDetayTb Getir(FisTip tipi, int fisno) { Doldur(Sql.Detay, "@tipi", (int)tipi, "@fisno", fisno); return this; }
    }

    /// <summary>One customer row with its e-document settings (tb_cari e_fatura, senaryo_fat, e_arsiv, e_irsaliye, senaryo_irs).</summary>
    public class CariSatir
    {
        public CariSatir(DataRow r)
        {
            Satir = r;
            int Al(string kolon) => r.Table.Columns.Contains(kolon) ? r[kolon].IntX() : 0;
            carino = Al("carino"); EFatura = Al("e_fatura"); SenaryoFat = Al("senaryo_fat");
            EArsiv = Al("e_arsiv"); EIrsaliye = Al("e_irsaliye"); SenaryoIrs = Al("senaryo_irs");
        }
        public DataRow Satir { get; }
        public int carino { get; set; }
        public int EFatura { get; set; }
        public int SenaryoFat { get; set; }
        public int EArsiv { get; set; }
        public int EIrsaliye { get; set; }
        public int SenaryoIrs { get; set; }
    }

    public class CariTb : NesneTb
    {
        public CariTb(Sirket sirket) : base(sirket, "kart") { }
        public CariTb Getir(int carino) { Doldur("SELECT * FROM tb_cari WHERE carino = @carino", "@carino", carino); return this; }
        public CariSatir this[int i] => new CariSatir(Rows[i]);
    }

    public class CariPlakaTb : NesneTb
    {
        public CariPlakaTb(Sirket sirket) : base(sirket, "c_plaka") { }
        /// <summary>The customer's plate; with an empty plate and tumu = true, all the customer's plates.</summary>
        public CariPlakaTb Getir(string plaka, int carino, bool tumu)
        {
            if (string.IsNullOrEmpty(plaka) && tumu) Doldur("SELECT * FROM tb_cari_plaka WHERE carino = @carino", "@carino", carino);
            else Doldur("SELECT * FROM tb_cari_plaka WHERE carino = @carino AND plaka = @plaka", "@carino", carino, "@plaka", plaka ?? "");
            return this;
        }
    }

    public class AciklamaTb : NesneTb
    {
        public AciklamaTb(Sirket sirket) : base(sirket, "fis_not") { }
        public AciklamaTb Getir(short tipi, int fisno) { Doldur("SELECT * FROM tb_aciklama WHERE tipi = @tipi AND fisno = @fisno ORDER BY sirano", "@tipi", (int)tipi, "@fisno", fisno); return this; }
    }

    public class ArsivTb : NesneTb
    {
        public ArsivTb(Sirket sirket) : base(sirket, "arsiv") { }
        public ArsivTb Getir(short tipi, int fisno, bool yeni) { Doldur("SELECT * FROM tb_arsiv WHERE tipi = @tipi AND fisno = @fisno", "@tipi", (int)tipi, "@fisno", fisno); return this; }
    }
}
