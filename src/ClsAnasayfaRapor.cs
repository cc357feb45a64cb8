/*
 * A mutable record of twelve public auto-properties with no behaviour of its own. Toplam is typed
 * object, so it takes a value of any type, or null, unchanged.
 */
namespace ws_api
{
    public class ClsAnasayfaRapor
    {
        public int No { get; set; }
        public object Toplam { get; set; }
        public string ToplamDevami { get; set; }
        public string Baslik { get; set; }
        public string BColor { get; set; }
        public string TextColor { get; set; }
        public string Icon { get; set; }
        public bool DetayButton { get; set; }
        public int RaporTipi { get; set; }
        public bool N2 { get; set; }
        public int TasarimTipi { get; set; }
        public int Tag { get; set; }
    }
}
