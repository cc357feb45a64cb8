/*
 * Holds four integer fields: mkey, mno, kullanicino and firmano.
 */
using System.Web;

namespace ws_api
{
    public class tb_menu
    {
		public int mkey { get; set; }
		public int mno { get; set; }
		public int kullanicino { get; set; }
		public int firmano { get; set; }
    }
}
