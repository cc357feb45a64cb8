/*
 * Plain report data holders: ClsToplam carries up to five numeric totals, each with a matching
 * heading, and ClsRapor gathers counts, balances and totals into one object with a weekly list of
 * ClsToplam.
 */
using System.Collections.Generic;
using System.Web;

namespace ws_api
{
    public class ClsToplam
    {
        /// <summary>
        /// Toplam1 through Toplam5 pair by number with Baslik1 through Baslik5.
        /// </summary>
        public double Toplam1 { get; set; }
        public double Toplam2 { get; set; } 
        public double Toplam3 { get; set; } 
        public double Toplam4 { get; set; } 
        public double Toplam5 { get; set; }
        public string Baslik1 { get; set; }
        public string Baslik2 { get; set; } 
        public string Baslik3 { get; set; } 
        public string Baslik4 { get; set; } 
        public string Baslik5 { get; set; } 

    }


    public class ClsRapor
    {


        public int MusteriSayisi { get; set; }
        public int StokSayisi { get; set; }
        public decimal CariBakiye { get; set; }
        public decimal KasiyerIptalToplam { get; set; }
        /// <summary>
        /// Most totals have a companion property ending in N2. For KasiyerIptalToplam and
        /// SiparisToplam that companion is a decimal; for the ones below it is a string.
        /// </summary>
        public decimal KasiyerIptalToplamN2 { get; set; }

        public decimal SiparisToplam { get; set; }
        public decimal SiparisToplamN2 { get; set; }
        public decimal GunlukSatisToplami { get; set; }
        public string GunlukSatisToplamiN2 { get; set; }
        public decimal CiroKart { get; set; }
        public string CiroKartN2 { get; set; }
        public decimal CiroNakit { get; set; }
        public string CiroNakitN2 { get; set; }
        public decimal Veresiye { get; set; }
        public string VeresiyeN2 { get; set; }
        public decimal CiroKartNakit { get; set; }
        public string CiroKartNakitN2 { get; set; }
        public decimal BankaToplam { get; set; }
        public string BankaToplamN2 { get; set; }
        public decimal DepoAdetToplam { get; set; }
        public decimal DepoToplam { get; set; }
        public string DepoToplamN2 { get; set; }
        public decimal KasaToplam { get; set; }
        public string KasaToplamN2 { get; set; }
        public string GunAdi { get; set; }
        /// <summary>
        /// Starts as null; it is not initialized here.
        /// </summary>
        public List<ClsToplam> HaftalikCiroKart { get; set; }



    }
}
