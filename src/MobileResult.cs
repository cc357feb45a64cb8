/*
 * Response envelope for API calls: a message, a payload, a success flag, paging counts, search and
 * filter text, optional Borc/Alacak/Bakiye amounts that stay null unless set, and four DateTime
 * stamps. The stamps are not nullable, so they hold DateTime.MinValue when unset.
 */
using System;
using System.Web;

namespace ws_api
{
    public class MobileResult
    {
        
        public string Message { get; set; }
        public object Data { get; set;}
        public bool Status { get; set; }
        public int Count { get; set; }
        public int TotalCount { get; set; }
        public int ResultCount { get; set; }
        public int RequestCount { get; set; }
        public int PageNumber { get; set; }
        public string SearchText { get; set; }
        public string Where { get; set; }
        public decimal? Borc { get; set; }
        public decimal? Alacak { get; set; }
        public decimal? Bakiye { get; set; }
        public DateTime STOKEKLEME { get; set; }
        public DateTime STOKGUNCELLEME { get; set; }
        public DateTime CARIEKLEME { get; set; }
        public DateTime CARIGUNCELLEME { get; set; }

    }
   
}
