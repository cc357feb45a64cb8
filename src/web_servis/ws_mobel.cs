namespace ws_api.web_servis
{
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ws_mobelSoap", Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarshalByRefObject))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MGrup[]))]
    public partial class ws_mobel : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback rvKEkstreListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvBEkstreListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvStokKalanOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvCEkstreFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvCEkstreFirmaDetayOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvCEkstreListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvCEkstreListDetayOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvCBorcListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvKasaListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvBankaListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvDepoListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvCariListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvStokListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGrupListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvKullaniciListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvKullaniciSifreOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvServerDatOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSiparisIrsaliyeKayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_bolge_listeOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_siparis_listeOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_siparis_detayOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_transferOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_siparis_irsaliye_kayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_irsaliye_kayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_ambar_kayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_sevkiyat_silOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_sevkiyat_listeOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_sevkiyat_getirOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_sevkiyat_kayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_fis_detay_varOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_terminal_yraporOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_terminal_yraporcOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_terminal_sayim_aktarOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_terminal_hizliOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_terminal_aktarOperationCompleted;
        
        private System.Threading.SendOrPostCallback MusteriKontrolOperationCompleted;
        
        private System.Threading.SendOrPostCallback MusteriListeOperationCompleted;
        
        private System.Threading.SendOrPostCallback StokKontrolOperationCompleted;
        
        private System.Threading.SendOrPostCallback y_kontrolOperationCompleted;
        
        private System.Threading.SendOrPostCallback y_kontrol_rutOperationCompleted;
        
        private System.Threading.SendOrPostCallback y_cihaz_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback y_stok_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback y_fiyat_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_cihaz_sdfOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_cihaz_sdf_resOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_cihaz_testOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_cihazOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_cihaz_altOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_stok_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_stok_kart_ozelOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_cari_fiyat_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_fiyat_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_fiyat_kart_ozelOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_birim_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_birim_kart_ozelOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_cari_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_adres_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_odeme_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_isyeri_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_banka_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_hizmet_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_yetki_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_bolum_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_bolge_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_proje_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_ambar_kartOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_ekstre_bilgiOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_emanet_bilgiOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_kosul_bilgiOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_kampanya_bilgiOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_sdf_testOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_dosya_indirOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_dataOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_kurceOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_kurwmOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_kurfileOperationCompleted;
        
        private System.Threading.SendOrPostCallback x_versiyonOperationCompleted;
        
        private System.Threading.SendOrPostCallback rStokBilgiOperationCompleted;
        
        private System.Threading.SendOrPostCallback rCariBilgiOperationCompleted;
        
        private System.Threading.SendOrPostCallback rTanimBilgiOperationCompleted;
        
        private System.Threading.SendOrPostCallback rPosFisKayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback rPosFisOkuOperationCompleted;
        
        private System.Threading.SendOrPostCallback MBolumGetirOperationCompleted;
        
        private System.Threading.SendOrPostCallback MMasaGetirOperationCompleted;
        
        private System.Threading.SendOrPostCallback MasaGetirOperationCompleted;
        
        private System.Threading.SendOrPostCallback MGrupGetirOperationCompleted;
        
        private System.Threading.SendOrPostCallback MGStokGetirOperationCompleted;
        
        private System.Threading.SendOrPostCallback MGStokEkstraGetirOperationCompleted;
        
        private System.Threading.SendOrPostCallback MSonFisNoOperationCompleted;
        
        private System.Threading.SendOrPostCallback MMasaGuncelleOperationCompleted;
        
        private System.Threading.SendOrPostCallback MasaAktarOperationCompleted;
        
        private System.Threading.SendOrPostCallback MAdisyonYazdirOperationCompleted;
        
        private System.Threading.SendOrPostCallback MSiparisYazdirOperationCompleted;
        
        private System.Threading.SendOrPostCallback MCEkstreSecOperationCompleted;
        
        private System.Threading.SendOrPostCallback MCEkstreYazdirOperationCompleted;
        
        private System.Threading.SendOrPostCallback MMasaFisGetirOperationCompleted;
        
        private System.Threading.SendOrPostCallback MMenuIptalOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSiparisListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSiparisListDetayOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSiparisSevkKayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvUretimGirisKayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSiparisKayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvTbSdfHazirlaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvTbFisKayitUlasOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvCariKayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvStokKayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvEtiketYaziciSecOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvEtiketSecOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvEtiketYazOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetStokROperationCompleted;
        
        private System.Threading.SendOrPostCallback rvStokEtiketSecOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvStokEtiketOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSFiyatDegisOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvCariGetirOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvStokGetirLogoOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvStokGetirPosOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvPaketGetirOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSeriKodGetirOperationCompleted;
        
        private System.Threading.SendOrPostCallback LSFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback LSTalepOperationCompleted;
        
        private System.Threading.SendOrPostCallback LSInceleOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetIslemOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSetIslemOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetTanimOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetCariOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetStokOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetKalanOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetFisOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvTbFisKayitOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvKontrolOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvKontrolFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetIslemFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSetIslemFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetArsivFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetTanimFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetCariFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetStokFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetKalanFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetFisFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvTbFisKayitFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetMesajOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSetMesajOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetTumOkuOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSetTumOkuOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetCariRowOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetAdresRowOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvGetDataTbOperationCompleted;
        
        private System.Threading.SendOrPostCallback tb_KullaniciOperationCompleted;
        
        private System.Threading.SendOrPostCallback tb_ParametreOperationCompleted;
        
        private System.Threading.SendOrPostCallback tb_ParamOperationCompleted;
        
        private System.Threading.SendOrPostCallback tb_PosOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvYoneticiListOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvYoneticiListOzelOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSEkstreFisOperationCompleted;
        
        private System.Threading.SendOrPostCallback rvSEkstreListOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

        public ws_mobel() {
            this.Url = ws_api.Properties.Settings.Default.ws_api_web_servis_ws_mobel;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event rvKEkstreListCompletedEventHandler rvKEkstreListCompleted;
        
        public event rvBEkstreListCompletedEventHandler rvBEkstreListCompleted;
        
        public event rvStokKalanCompletedEventHandler rvStokKalanCompleted;
        
        public event rvCEkstreFirmaCompletedEventHandler rvCEkstreFirmaCompleted;
        
        public event rvCEkstreFirmaDetayCompletedEventHandler rvCEkstreFirmaDetayCompleted;
        
        public event rvCEkstreListCompletedEventHandler rvCEkstreListCompleted;
        
        public event rvCEkstreListDetayCompletedEventHandler rvCEkstreListDetayCompleted;
        
        public event rvCBorcListCompletedEventHandler rvCBorcListCompleted;
        
        public event rvKasaListCompletedEventHandler rvKasaListCompleted;
        
        public event rvBankaListCompletedEventHandler rvBankaListCompleted;
        
        public event rvDepoListCompletedEventHandler rvDepoListCompleted;
        
        public event rvCariListCompletedEventHandler rvCariListCompleted;
        
        public event rvStokListCompletedEventHandler rvStokListCompleted;
        
        public event rvGrupListCompletedEventHandler rvGrupListCompleted;
        
        public event rvKullaniciListCompletedEventHandler rvKullaniciListCompleted;
        
        public event rvKullaniciSifreCompletedEventHandler rvKullaniciSifreCompleted;
        
        public event rvServerDatCompletedEventHandler rvServerDatCompleted;
        
        public event rvSiparisIrsaliyeKayitCompletedEventHandler rvSiparisIrsaliyeKayitCompleted;
        
        public event x_bolge_listeCompletedEventHandler x_bolge_listeCompleted;
        
        public event x_siparis_listeCompletedEventHandler x_siparis_listeCompleted;
        
        public event x_siparis_detayCompletedEventHandler x_siparis_detayCompleted;
        
        public event x_transferCompletedEventHandler x_transferCompleted;
        
        public event x_siparis_irsaliye_kayitCompletedEventHandler x_siparis_irsaliye_kayitCompleted;
        
        public event x_irsaliye_kayitCompletedEventHandler x_irsaliye_kayitCompleted;
        
        public event x_ambar_kayitCompletedEventHandler x_ambar_kayitCompleted;
        
        public event x_sevkiyat_silCompletedEventHandler x_sevkiyat_silCompleted;
        
        public event x_sevkiyat_listeCompletedEventHandler x_sevkiyat_listeCompleted;
        
        public event x_sevkiyat_getirCompletedEventHandler x_sevkiyat_getirCompleted;
        
        public event x_sevkiyat_kayitCompletedEventHandler x_sevkiyat_kayitCompleted;
        
        public event x_fis_detay_varCompletedEventHandler x_fis_detay_varCompleted;
        
        public event x_terminal_yraporCompletedEventHandler x_terminal_yraporCompleted;
        
        public event x_terminal_yraporcCompletedEventHandler x_terminal_yraporcCompleted;
        
        public event x_terminal_sayim_aktarCompletedEventHandler x_terminal_sayim_aktarCompleted;
        
        public event x_terminal_hizliCompletedEventHandler x_terminal_hizliCompleted;
        
        public event x_terminal_aktarCompletedEventHandler x_terminal_aktarCompleted;
        
        public event MusteriKontrolCompletedEventHandler MusteriKontrolCompleted;
        
        public event MusteriListeCompletedEventHandler MusteriListeCompleted;
        
        public event StokKontrolCompletedEventHandler StokKontrolCompleted;
        
        public event y_kontrolCompletedEventHandler y_kontrolCompleted;
        
        public event y_kontrol_rutCompletedEventHandler y_kontrol_rutCompleted;
        
        public event y_cihaz_kartCompletedEventHandler y_cihaz_kartCompleted;
        
        public event y_stok_kartCompletedEventHandler y_stok_kartCompleted;
        
        public event y_fiyat_kartCompletedEventHandler y_fiyat_kartCompleted;
        
        public event x_cihaz_sdfCompletedEventHandler x_cihaz_sdfCompleted;
        
        public event x_cihaz_sdf_resCompletedEventHandler x_cihaz_sdf_resCompleted;
        
        public event x_cihaz_testCompletedEventHandler x_cihaz_testCompleted;
        
        public event x_cihazCompletedEventHandler x_cihazCompleted;
        
        public event x_cihaz_altCompletedEventHandler x_cihaz_altCompleted;
        
        public event x_stok_kartCompletedEventHandler x_stok_kartCompleted;
        
        public event x_stok_kart_ozelCompletedEventHandler x_stok_kart_ozelCompleted;
        
        public event x_cari_fiyat_kartCompletedEventHandler x_cari_fiyat_kartCompleted;
        
        public event x_fiyat_kartCompletedEventHandler x_fiyat_kartCompleted;
        
        public event x_fiyat_kart_ozelCompletedEventHandler x_fiyat_kart_ozelCompleted;
        
        public event x_birim_kartCompletedEventHandler x_birim_kartCompleted;
        
        public event x_birim_kart_ozelCompletedEventHandler x_birim_kart_ozelCompleted;
        
        public event x_cari_kartCompletedEventHandler x_cari_kartCompleted;
        
        public event x_adres_kartCompletedEventHandler x_adres_kartCompleted;
        
        public event x_odeme_kartCompletedEventHandler x_odeme_kartCompleted;
        
        public event x_isyeri_kartCompletedEventHandler x_isyeri_kartCompleted;
        
        public event x_banka_kartCompletedEventHandler x_banka_kartCompleted;
        
        public event x_hizmet_kartCompletedEventHandler x_hizmet_kartCompleted;
        
        public event x_yetki_kartCompletedEventHandler x_yetki_kartCompleted;
        
        public event x_bolum_kartCompletedEventHandler x_bolum_kartCompleted;
        
        public event x_bolge_kartCompletedEventHandler x_bolge_kartCompleted;
        
        public event x_proje_kartCompletedEventHandler x_proje_kartCompleted;
        
        public event x_ambar_kartCompletedEventHandler x_ambar_kartCompleted;
        
        public event x_ekstre_bilgiCompletedEventHandler x_ekstre_bilgiCompleted;
        
        public event x_emanet_bilgiCompletedEventHandler x_emanet_bilgiCompleted;
        
        public event x_kosul_bilgiCompletedEventHandler x_kosul_bilgiCompleted;
        
        public event x_kampanya_bilgiCompletedEventHandler x_kampanya_bilgiCompleted;
        
        public event x_sdf_testCompletedEventHandler x_sdf_testCompleted;
        
        public event x_dosya_indirCompletedEventHandler x_dosya_indirCompleted;
        
        public event x_dataCompletedEventHandler x_dataCompleted;
        
        public event x_kurceCompletedEventHandler x_kurceCompleted;
        
        public event x_kurwmCompletedEventHandler x_kurwmCompleted;
        
        public event x_kurfileCompletedEventHandler x_kurfileCompleted;
        
        public event x_versiyonCompletedEventHandler x_versiyonCompleted;
        
        public event rStokBilgiCompletedEventHandler rStokBilgiCompleted;
        
        public event rCariBilgiCompletedEventHandler rCariBilgiCompleted;
        
        public event rTanimBilgiCompletedEventHandler rTanimBilgiCompleted;
        
        public event rPosFisKayitCompletedEventHandler rPosFisKayitCompleted;
        
        public event rPosFisOkuCompletedEventHandler rPosFisOkuCompleted;
        
        public event MBolumGetirCompletedEventHandler MBolumGetirCompleted;
        
        public event MMasaGetirCompletedEventHandler MMasaGetirCompleted;
        
        public event MasaGetirCompletedEventHandler MasaGetirCompleted;
        
        public event MGrupGetirCompletedEventHandler MGrupGetirCompleted;
        
        public event MGStokGetirCompletedEventHandler MGStokGetirCompleted;
        
        public event MGStokEkstraGetirCompletedEventHandler MGStokEkstraGetirCompleted;
        
        public event MSonFisNoCompletedEventHandler MSonFisNoCompleted;
        
        public event MMasaGuncelleCompletedEventHandler MMasaGuncelleCompleted;
        
        public event MasaAktarCompletedEventHandler MasaAktarCompleted;
        
        public event MAdisyonYazdirCompletedEventHandler MAdisyonYazdirCompleted;
        
        public event MSiparisYazdirCompletedEventHandler MSiparisYazdirCompleted;
        
        public event MCEkstreSecCompletedEventHandler MCEkstreSecCompleted;
        
        public event MCEkstreYazdirCompletedEventHandler MCEkstreYazdirCompleted;
        
        public event MMasaFisGetirCompletedEventHandler MMasaFisGetirCompleted;
        
        public event MMenuIptalCompletedEventHandler MMenuIptalCompleted;
        
        public event rvSiparisListCompletedEventHandler rvSiparisListCompleted;
        
        public event rvSiparisListDetayCompletedEventHandler rvSiparisListDetayCompleted;
        
        public event rvSiparisSevkKayitCompletedEventHandler rvSiparisSevkKayitCompleted;
        
        public event rvUretimGirisKayitCompletedEventHandler rvUretimGirisKayitCompleted;
        
        public event rvSiparisKayitCompletedEventHandler rvSiparisKayitCompleted;
        
        public event rvTbSdfHazirlaCompletedEventHandler rvTbSdfHazirlaCompleted;
        
        public event rvTbFisKayitUlasCompletedEventHandler rvTbFisKayitUlasCompleted;
        
        public event rvCariKayitCompletedEventHandler rvCariKayitCompleted;
        
        public event rvStokKayitCompletedEventHandler rvStokKayitCompleted;
        
        public event rvEtiketYaziciSecCompletedEventHandler rvEtiketYaziciSecCompleted;
        
        public event rvEtiketSecCompletedEventHandler rvEtiketSecCompleted;
        
        public event rvEtiketYazCompletedEventHandler rvEtiketYazCompleted;
        
        public event rvGetStokRCompletedEventHandler rvGetStokRCompleted;
        
        public event rvStokEtiketSecCompletedEventHandler rvStokEtiketSecCompleted;
        
        public event rvStokEtiketCompletedEventHandler rvStokEtiketCompleted;
        
        public event rvSFiyatDegisCompletedEventHandler rvSFiyatDegisCompleted;
        
        public event rvCariGetirCompletedEventHandler rvCariGetirCompleted;
        
        public event rvStokGetirLogoCompletedEventHandler rvStokGetirLogoCompleted;
        
        public event rvStokGetirPosCompletedEventHandler rvStokGetirPosCompleted;
        
        public event rvPaketGetirCompletedEventHandler rvPaketGetirCompleted;
        
        public event rvSeriKodGetirCompletedEventHandler rvSeriKodGetirCompleted;
        
        public event LSFirmaCompletedEventHandler LSFirmaCompleted;
        
        public event LSTalepCompletedEventHandler LSTalepCompleted;
        
        public event LSInceleCompletedEventHandler LSInceleCompleted;
        
        public event rvGetIslemCompletedEventHandler rvGetIslemCompleted;
        
        public event rvSetIslemCompletedEventHandler rvSetIslemCompleted;
        
        public event rvGetTanimCompletedEventHandler rvGetTanimCompleted;
        
        public event rvGetCariCompletedEventHandler rvGetCariCompleted;
        
        public event rvGetStokCompletedEventHandler rvGetStokCompleted;
        
        public event rvGetKalanCompletedEventHandler rvGetKalanCompleted;
        
        public event rvGetFisCompletedEventHandler rvGetFisCompleted;
        
        public event rvTbFisKayitCompletedEventHandler rvTbFisKayitCompleted;
        
        public event rvKontrolCompletedEventHandler rvKontrolCompleted;
        
        public event rvKontrolFirmaCompletedEventHandler rvKontrolFirmaCompleted;
        
        public event rvGetIslemFirmaCompletedEventHandler rvGetIslemFirmaCompleted;
        
        public event rvSetIslemFirmaCompletedEventHandler rvSetIslemFirmaCompleted;
        
        public event rvGetArsivFirmaCompletedEventHandler rvGetArsivFirmaCompleted;
        
        public event rvGetTanimFirmaCompletedEventHandler rvGetTanimFirmaCompleted;
        
        public event rvGetCariFirmaCompletedEventHandler rvGetCariFirmaCompleted;
        
        public event rvGetStokFirmaCompletedEventHandler rvGetStokFirmaCompleted;
        
        public event rvGetKalanFirmaCompletedEventHandler rvGetKalanFirmaCompleted;
        
        public event rvGetFisFirmaCompletedEventHandler rvGetFisFirmaCompleted;
        
        public event rvTbFisKayitFirmaCompletedEventHandler rvTbFisKayitFirmaCompleted;
        
        public event rvGetMesajCompletedEventHandler rvGetMesajCompleted;
        
        public event rvSetMesajCompletedEventHandler rvSetMesajCompleted;
        
        public event rvGetTumOkuCompletedEventHandler rvGetTumOkuCompleted;
        
        public event rvSetTumOkuCompletedEventHandler rvSetTumOkuCompleted;
        
        public event rvGetCariRowCompletedEventHandler rvGetCariRowCompleted;
        
        public event rvGetAdresRowCompletedEventHandler rvGetAdresRowCompleted;
        
        public event rvGetDataTbCompletedEventHandler rvGetDataTbCompleted;
        
        public event tb_KullaniciCompletedEventHandler tb_KullaniciCompleted;
        
        public event tb_ParametreCompletedEventHandler tb_ParametreCompleted;
        
        public event tb_ParamCompletedEventHandler tb_ParamCompleted;
        
        public event tb_PosCompletedEventHandler tb_PosCompleted;
        
        public event rvYoneticiListCompletedEventHandler rvYoneticiListCompleted;
        
        public event rvYoneticiListOzelCompletedEventHandler rvYoneticiListOzelCompleted;
        
        public event rvSEkstreFisCompletedEventHandler rvSEkstreFisCompleted;
        
        public event rvSEkstreListCompletedEventHandler rvSEkstreListCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvKEkstreList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvKEkstreList(int kasano) {
            object[] results = this.Invoke("rvKEkstreList", new object[] {
                        kasano});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void rvKEkstreListAsync(int kasano) {
            this.rvKEkstreListAsync(kasano, null);
        }
        
        public void rvKEkstreListAsync(int kasano, object userState) {
            if ((this.rvKEkstreListOperationCompleted == null)) {
                this.rvKEkstreListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrvKEkstreListOperationCompleted);
            }
            this.InvokeAsync("rvKEkstreList", new object[] {
                        kasano}, this.rvKEkstreListOperationCompleted, userState);
        }
        
        private void OnrvKEkstreListOperationCompleted(object arg) {
            if ((this.rvKEkstreListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.rvKEkstreListCompleted(this, new rvKEkstreListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvBEkstreList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvBEkstreList(int bankano) {
            object[] results = this.Invoke("rvBEkstreList", new object[] {
                        bankano});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void rvBEkstreListAsync(int bankano) {
            this.rvBEkstreListAsync(bankano, null);
        }
        
        public void rvBEkstreListAsync(int bankano, object userState) {
            if ((this.rvBEkstreListOperationCompleted == null)) {
                this.rvBEkstreListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrvBEkstreListOperationCompleted);
            }
            this.InvokeAsync("rvBEkstreList", new object[] {
                        bankano}, this.rvBEkstreListOperationCompleted, userState);
        }
        
        private void OnrvBEkstreListOperationCompleted(object arg) {
            if ((this.rvBEkstreListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.rvBEkstreListCompleted(this, new rvBEkstreListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvStokKalan", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvStokKalan(string firma_kodu, int depono) {
            object[] results = this.Invoke("rvStokKalan", new object[] {
                        firma_kodu,
                        depono});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void rvStokKalanAsync(string firma_kodu, int depono) {
            this.rvStokKalanAsync(firma_kodu, depono, null);
        }
        
        public void rvStokKalanAsync(string firma_kodu, int depono, object userState) {
            if ((this.rvStokKalanOperationCompleted == null)) {
                this.rvStokKalanOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrvStokKalanOperationCompleted);
            }
            this.InvokeAsync("rvStokKalan", new object[] {
                        firma_kodu,
                        depono}, this.rvStokKalanOperationCompleted, userState);
        }
        
        private void OnrvStokKalanOperationCompleted(object arg) {
            if ((this.rvStokKalanCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.rvStokKalanCompleted(this, new rvStokKalanCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
            private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LSFirma", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet LSFirma(string deviceid) {
            object[] results = this.Invoke("LSFirma", new object[] {
                        deviceid});
            return ((System.Data.DataSet)(results[0]));
        }
                [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvCariKayit", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvCariKayit(int kullanici, string cari_unvani, int ilno, string il, int ilceno, string ilce, string adres1, string adres2, string telefon_is, string telefon_cep, string vergi_daire, string vergi_no, string tc_kimlikno) {
            object[] results = this.Invoke("rvCariKayit", new object[] {
                        kullanici,
                        cari_unvani,
                        ilno,
                        il,
                        ilceno,
                        ilce,
                        adres1,
                        adres2,
                        telefon_is,
                        telefon_cep,
                        vergi_daire,
                        vergi_no,
                        tc_kimlikno});
            return ((System.Data.DataSet)(results[0]));
        }
                [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvStokGetirLogo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvStokGetirLogo(string barkod) {
            object[] results = this.Invoke("rvStokGetirLogo", new object[] {
                        barkod});
            return ((System.Data.DataSet)(results[0]));
        }
                [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvSiparisList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvSiparisList(int tipi) {
            object[] results = this.Invoke("rvSiparisList", new object[] {
                        tipi});
            return ((System.Data.DataSet)(results[0]));
        }
                [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvSiparisListDetay", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvSiparisListDetay(int tipi, int fisno) {
            object[] results = this.Invoke("rvSiparisListDetay", new object[] {
                        tipi,
                        fisno});
            return ((System.Data.DataSet)(results[0]));
        }
                [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvStokEtiket", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvStokEtiket(int kullanici, int stokno, string tasarim, string yazici) {
            object[] results = this.Invoke("rvStokEtiket", new object[] {
                        kullanici,
                        stokno,
                        tasarim,
                        yazici});
            return ((System.Data.DataSet)(results[0]));
        }
                [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MCEkstreYazdir", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet MCEkstreYazdir(string carikodu, string tasarim, string pdf_adi) {
            object[] results = this.Invoke("MCEkstreYazdir", new object[] {
                        carikodu,
                        tasarim,
                        pdf_adi});
            return ((System.Data.DataSet)(results[0]));
        }
                [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvCEkstreList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvCEkstreList(int carino) {
            object[] results = this.Invoke("rvCEkstreList", new object[] {
                        carino});
            return ((System.Data.DataSet)(results[0]));
        }
                [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvCBorcList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvCBorcList(int carino) {
            object[] results = this.Invoke("rvCBorcList", new object[] {
                        carino});
            return ((System.Data.DataSet)(results[0]));
        }
                [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvCEkstreListDetay", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvCEkstreListDetay(int tipi, int fisno) {
            object[] results = this.Invoke("rvCEkstreListDetay", new object[] {
                        tipi,
                        fisno});
            return ((System.Data.DataSet)(results[0]));
        }
                [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/rvSiparisSevkKayit", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet rvSiparisSevkKayit(System.Data.DataSet ds) {
            object[] results = this.Invoke("rvSiparisSevkKayit", new object[] {
                        ds});
            return ((System.Data.DataSet)(results[0]));
        }
        }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MGrup {
    }
    public delegate void rvKEkstreListCompletedEventHandler(object sender, rvKEkstreListCompletedEventArgs e);
    public delegate void rvBEkstreListCompletedEventHandler(object sender, rvBEkstreListCompletedEventArgs e);
    public delegate void rvStokKalanCompletedEventHandler(object sender, rvStokKalanCompletedEventArgs e);
    public delegate void rvCEkstreFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvCEkstreFirmaDetayCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvCEkstreListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvCEkstreListDetayCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvCBorcListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvKasaListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvBankaListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvDepoListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvCariListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvStokListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGrupListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvKullaniciListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvKullaniciSifreCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvServerDatCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSiparisIrsaliyeKayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_bolge_listeCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_siparis_listeCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_siparis_detayCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_transferCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_siparis_irsaliye_kayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_irsaliye_kayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_ambar_kayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_sevkiyat_silCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_sevkiyat_listeCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_sevkiyat_getirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_sevkiyat_kayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_fis_detay_varCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_terminal_yraporCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_terminal_yraporcCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_terminal_sayim_aktarCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_terminal_hizliCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_terminal_aktarCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MusteriKontrolCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MusteriListeCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void StokKontrolCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void y_kontrolCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void y_kontrol_rutCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void y_cihaz_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void y_stok_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void y_fiyat_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_cihaz_sdfCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_cihaz_sdf_resCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_cihaz_testCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_cihazCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_cihaz_altCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_stok_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_stok_kart_ozelCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_cari_fiyat_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_fiyat_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_fiyat_kart_ozelCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_birim_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_birim_kart_ozelCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_cari_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_adres_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_odeme_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_isyeri_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_banka_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_hizmet_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_yetki_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_bolum_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_bolge_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_proje_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_ambar_kartCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_ekstre_bilgiCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_emanet_bilgiCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_kosul_bilgiCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_kampanya_bilgiCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_sdf_testCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_dosya_indirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_dataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_kurceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_kurwmCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_kurfileCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void x_versiyonCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rStokBilgiCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rCariBilgiCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rTanimBilgiCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rPosFisKayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rPosFisOkuCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MBolumGetirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MMasaGetirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MasaGetirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MGrupGetirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MGStokGetirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MGStokEkstraGetirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MSonFisNoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MMasaGuncelleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MasaAktarCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MAdisyonYazdirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MSiparisYazdirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MCEkstreSecCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MCEkstreYazdirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MMasaFisGetirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MMenuIptalCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSiparisListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSiparisListDetayCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSiparisSevkKayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvUretimGirisKayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSiparisKayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvTbSdfHazirlaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvTbFisKayitUlasCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvCariKayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvStokKayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvEtiketYaziciSecCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvEtiketSecCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvEtiketYazCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetStokRCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvStokEtiketSecCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvStokEtiketCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSFiyatDegisCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvCariGetirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvStokGetirLogoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvStokGetirPosCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvPaketGetirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSeriKodGetirCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void LSFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void LSTalepCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void LSInceleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetIslemCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSetIslemCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetTanimCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetCariCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetStokCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetKalanCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetFisCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvTbFisKayitCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvKontrolCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvKontrolFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetIslemFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSetIslemFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetArsivFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetTanimFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetCariFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetStokFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetKalanFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetFisFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvTbFisKayitFirmaCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetMesajCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSetMesajCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetTumOkuCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSetTumOkuCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetCariRowCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetAdresRowCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvGetDataTbCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void tb_KullaniciCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void tb_ParametreCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void tb_ParamCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void tb_PosCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvYoneticiListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvYoneticiListOzelCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSEkstreFisCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void rvSEkstreListCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public partial class rvKEkstreListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal rvKEkstreListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }
    
    public partial class rvBEkstreListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal rvBEkstreListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }
    
    public partial class rvStokKalanCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal rvStokKalanCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }
}
