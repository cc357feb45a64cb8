/*
 * Accepts a list of te_fis_detay rows and picks one of two paths from the tipi of the first row.
 * For tipi 421 it overwrites document fields and converts the list to a DataTable with
 * ConvertToDataTable. It then hands that table, wrapped in a DataSet, to rvSiparisSevkKayit on
 * ALLFUNCTION.service and takes success from ALLFUNCTION.HataVar. Otherwise it takes a fiş number
 * from a new StokFisTb, normalizes currency, VAT rate and price fields on every row, and inserts
 * all rows in one SQL transaction with Dapper.Contrib.
 */
using Dapper;
using Dapper.Contrib.Extensions;
using Newtonsoft.Json;
using PetekKernel;
using PetekKernel.Fonksiyon;
using PetekKernel.NesneVT;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Results;

namespace ws_api.Controllers
{
    [RoutePrefix("ws_api/data")]
    public class DataController : ApiController
    {
        [Route("te_fis_detay_kayit")]
        [HttpPost]
        public async Task<MobileResult> AddTbStok(List<te_fis_detay> Data)
        {
            MobileResult MR = new MobileResult();
            try
            {

                // ParamOku's returned text survives only in failure replies. The 421 path replaces
                // it with HataVar's text, and a successful insert clears Message.
                MR.Message += ALLFUNCTION.ParamOku(true) + Environment.NewLine;
              
                if (fn.IntX(Data.First().tipi) == 421)
                {

                    // On this path every row gets belge_tip and belge_no "0" and kdv_tip 0.
                    // Nothing is inserted here.
                    Data.ForEach((i) => { i.belge_tip = "0"; });
                    Data.ForEach((i) => { i.belge_no = "0"; });
                    Data.ForEach((i) => { i.kdv_tip=0; });

                   DataSet DSX = new DataSet();

                    DataTable Table2 = new DataTable();
                    Table2 = this.ConvertToDataTable(Data);
                    DSX.Tables.Add(Table2);

                    DataSet DSN = ALLFUNCTION.service(false).rvSiparisSevkKayit(DSX);
                    Tuple<bool, string> HD = ALLFUNCTION.HataVar(DSN);
                    // HataVar's first item is an error flag, so Status is its negation.
                    MR.Status = !HD.Item1;
                    MR.Message = HD.Item2;
                    return MR;

                }  

                // The key is built with fisno -1. The rows then take fis.FK.fisno as it stands
                // after construction.
                StokFisTb fis = new StokFisTb((Sirket)ALLFUNCTION.sirket,
                new FisKey() { tipi = (FisTip)(short)fn.IntX(Data.First().tipi), subeno = 0, fisno = -1 }
                );

                Data.ForEach((i) => { i.fisno=fn.StrX(fis.FK.fisno); });
                Data.ForEach((i) => { i.dovizno= i.dovizno == null ? (int)PetekKernel.P.AktifDoviz : i.dovizno; });
                // Each step maps one value, and no output feeds a later step: 10 becomes 1, 80
                // becomes 8 and 180 becomes 18. Any other rate, including 18, is kept.
                Data.ForEach((i) => { i.kdv_orn= i.kdv_orn == 10 ? (float)1: i.kdv_orn; });
                Data.ForEach((i) => { i.kdv_orn= i.kdv_orn == 80 ? 8: i.kdv_orn; });
                Data.ForEach((i) => { i.kdv_orn= i.kdv_orn == 180 ? 18: i.kdv_orn; });
                // When the converted price or rate is infinite or NaN, the field becomes 0.
                // Otherwise the original value stays.
                Data.ForEach((i) => { i.dfiyat = (float.IsPositiveInfinity(fn.FltX(i.dfiyat)) || float.IsNegativeInfinity(fn.FltX(i.dfiyat)) || float.IsNaN(fn.FltX(i.dfiyat))) ? 0 : i.dfiyat; });
                Data.ForEach((i) => { i.dkur = (float.IsPositiveInfinity(fn.FltX(i.dkur)) || float.IsNegativeInfinity(fn.FltX(i.dkur)) || float.IsNaN(fn.FltX(i.dkur))) ? 0 : i.dkur; });

                // The fully normalized list is logged before the insert.
                ConvertF.LogYazX(JsonConvert.SerializeObject(Data));

                // For tipi 773 every row gets the same belge_no, made from the current local time
                // as 14 digits (ddMMyyyyHHmmss).
                if ((short)(fn.IntX(Data.First().tipi)) == 773)
                {
                    string belgeno = DateTime.Now.ToString("ddMMyyyyHHmmss").ToUpper();
                    Data.ForEach((i) => { i.belge_no = belgeno; });
                }

                using (SqlConnection conn = new SqlConnection(ALLFUNCTION.sirket.Baglanti))
                {
                    conn.Open();
                    // All rows share one transaction. A failing insert rolls back the rows already
                    // written, and the method returns at once with Status false.
                    using (SqlTransaction tran = conn.BeginTransaction())
                    {
                        try
                        {
                            await conn.InsertAsync(Data, tran);
                            tran.Commit();
                        }
                        catch (Exception hata)
                        {
                            tran.Rollback();
                            ConvertF.LogYazX("Hata Kodu:0x1258634" + Environment.NewLine + hata.Message + hata.StackTrace);
                            MR.Status = false;
                            MR.Message += Environment.NewLine + hata.Message;
                            return MR;
                        }
                    }
                }
                MR.Message = "";
                MR.Status = true;
            }
            catch (Exception hata)
            {
                ConvertF.LogYazX("Hata Kodu:0x1258634" + Environment.NewLine + hata.Message + hata.StackTrace);
                MR.Status = false;
                MR.Message += Environment.NewLine + hata.Message;
            }
            return MR;
        }
    
        /// <summary>
        /// Builds one column per property of T, unwrapping nullable types to their underlying type.
        /// Null and empty-string values leave the cell DBNull. Other values are written as text
        /// with every '.' turned into ','. For example, 1.5 becomes "1,5".
        /// </summary>
        public DataTable ConvertToDataTable<T>(IList<T> data)
        {
            PropertyDescriptorCollection properties =
              TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            foreach (PropertyDescriptor prop in properties)
            {
                table.Columns.Add(prop.Name,
                  Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            foreach (T item in data)
            {
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor prop in properties)
                {
                    if (prop.GetValue(item) != null)
                    {
                        string data1 = prop.GetValue(item).ToString();
                        if (data1 != "")
                        {
                            // Only a plain DateTime property matches this name. A DateTime?
                            // property is named Nullable`1 and takes the else branch. A value
                            // whose text equals the literal below is left DBNull, and any other
                            // DateTime keeps only its short date.
                            if (prop.PropertyType.Name == "DateTime")
                            { 
                                if (data1 != "1.01.0001 00:00:00")
                                {
                                    row[prop.Name] = fn.StrX(fn.DtmX(data1).ToShortDateString()).Replace(".", ",");
                                }
                            }
                            else {
                        
                                row[prop.Name] = data1.Replace(".", ",");
                            }
                        }
                    }

                }
                table.Rows.Add(row);
            }
            return table;
        }


    }
}
