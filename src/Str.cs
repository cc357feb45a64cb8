/*
 * Two settable strings, Data and POSNO, with no logic of their own.
 */
namespace ws_api
{
    public class Str
    {
        public string Data { get; set; }
        public string POSNO { get; set; }
    }
}
