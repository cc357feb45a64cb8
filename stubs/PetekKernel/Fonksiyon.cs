// Stand-in for the maker's kernel library (PetekKernel), written from how this project calls it:
// forgiving conversions; null, DBNull and unreadable values give "", 0 or 1900-01-01.
using System;
using System.Globalization;

namespace PetekKernel.Fonksiyon
{
    public static class fn
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly CultureInfo Tr = new CultureInfo("tr-TR");
        /// <summary>What DtmX gives for an empty or unreadable value (SQL Server datetime accepts it).</summary>
        public static readonly DateTime BosTarih = new DateTime(1900, 1, 1);
        static readonly string[] Bicimler = { "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
            "d.M.yyyy", "d.M.yyyy H:mm", "d.M.yyyy H:mm:ss" };

        static bool Bos(object o) => o == null || o is DBNull;

        // Decimal separator: the last of ',' and '.' in the text ("12,5" and "1.234,5" are Turkish).
        static CultureInfo Kultur(string s) => s.LastIndexOf(',') > s.LastIndexOf('.') ? Tr : Inv;

        public static string StrX(this object o) => Bos(o) ? "" : Convert.ToString(o);

        public static decimal DecX(this object o)
        {
            if (Bos(o)) return 0;
            if (!(o is string))
                try { return Convert.ToDecimal(o, Inv); } catch { }
            string s = o.ToString().Trim();
            return decimal.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, Kultur(s), out decimal d) ? d : 0;
        }

        public static int IntX(this object o)
        {
            decimal d = DecX(o);
            return d > int.MaxValue || d < int.MinValue ? 0 : (int)decimal.Truncate(d);
        }

        public static float FltX(this object o)
        {
            if (Bos(o)) return 0;
            if (!(o is string))
                try { return Convert.ToSingle(o, Inv); } catch { }
            string s = o.ToString().Trim();
            return float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, Kultur(s), out float f) ? f : 0;
        }

        public static DateTime DtmX(this object o)
        {
            if (o is DateTime t) return t;
            if (o is DateTimeOffset dto) return dto.LocalDateTime;
            string s = StrX(o).Trim();
            if (s.Length == 0) return BosTarih;
            if (DateTime.TryParseExact(s, Bicimler, Inv, DateTimeStyles.AllowWhiteSpaces, out t)
                || DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out t)
                || DateTime.TryParse(s, Inv, DateTimeStyles.None, out t)
                || DateTime.TryParse(s, Tr, DateTimeStyles.None, out t))
                return t;
            return BosTarih;
        }

        /// <summary>Left-pads the text to len with pad and keeps the right len characters: (5).RightX(6,'0') == "000005".</summary>
        public static string RightX(this object o, int len, char pad)
        {
            if (len <= 0) return "";
            string s = StrX(o).PadLeft(len, pad);
            return s.Substring(s.Length - len);
        }
    }
}
