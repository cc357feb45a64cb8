/*
 * Holds two string lists, Yazicilar and Tasarimlar, which start empty rather than null.
 */
using System.Collections.Generic;
using System.Web;

namespace ws_api
{
    public class MdlDosyaYazici
    {
        public List<string> Yazicilar { get; set; } =new List<string> { };
        public List<string> Tasarimlar { get; set; } = new List<string> { };
        
    }
}
