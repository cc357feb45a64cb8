/*
 * Holds two strings, earsiv_seri and efatura_seri, with no logic.
 */
namespace ws_api.Models
{
    public class tb_pos
    {
        public string earsiv_seri { get; set; }
        public string efatura_seri { get; set; }
    }
}
