/*
 * Holds one integer, saticino, with no attributes or behaviour.
 */
namespace ws_api.Models
{
    public class tb_param
    {
        public int saticino { get; set; }
    }
}
