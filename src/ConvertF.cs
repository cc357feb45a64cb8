/*
 * Static helpers used across the API: a string extension for a single replacement, a file logger
 * writing into a Log folder under the application base directory, and helpers for a Pdf folder
 * there. Every method except ReplaceLastOccurrence catches its own exceptions, so logging or
 * folder failures do not reach the caller.
 */
using Dapper;
using Dapper.Contrib.Extensions;
using Newtonsoft.Json;
using PetekKernel.Fonksiyon;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net.Http.Headers;
using System.Web.Http;
using System.Web.Http.Results;
using static PetekKernel.Fonksiyon.fn;

namespace ws_api
{
    public static class ConvertF
    {
        /// <summary>
        /// Replaces the match found by IndexOf, which is the first one: "a-b-c" with "-" and "+"
        /// gives "a+b-c". An empty Find matches at index 0, so Replace is inserted at the front.
        /// </summary>
        public static string ReplaceLastOccurrence(this string Source, string Find, string Replace)
        {
            int place = Source.IndexOf(Find);

            // make sure that the find value was found
            if (place == -1)
                return Source;

            // remove and update
            string result = Source.Remove(place, Find.Length).Insert(place, Replace);

            return result;
        }
        public static void LogYazX(this string error)
        {
            try
            {
                // The file name is built from a two-digit year, day and month, so one file is used
                // per calendar day.
                string RaviYol = AppDomain.CurrentDomain.BaseDirectory + @"\Log\" + DateTime.Now.ToString("yy-dd-MM") + ".txt";
                if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\Log"))
                {
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + @"\Log");
                }

                if (!File.Exists(RaviYol))
                {
                    File.Create(RaviYol).Dispose();
                }
                using (StreamWriter sw = File.AppendText(RaviYol))
                {
                    // Each entry is written as a timestamp line, a blank line, the message and
                    // another blank line.
                    sw.WriteLine(DateTime.Now.ToString() + Environment.NewLine);
                    sw.WriteLine(error + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // Loglama sirasinda herhangi bir hata olusursa bu fonksiyon onu basitce yutar ve diger isleri yapmaya devam eder.
            }
        }

        /// <summary>
        /// Creates the Pdf folder if it is missing; any failure is ignored.
        /// </summary>
        public static void PdfKlasorOlustur()
        {
            try
            {

                if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\Pdf"))
                {
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + @"\Pdf");
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Logs and returns the Pdf folder path without creating it; call PdfKlasorOlustur first if
        /// the folder must exist.
        /// </summary>
        public static string GetPdfYolu()
        {
            try
            {

                LogYazX(AppDomain.CurrentDomain.BaseDirectory + @"\Pdf");
                return AppDomain.CurrentDomain.BaseDirectory + @"\Pdf";
            }
            catch (Exception ex)
            {
                return "";

            }
        }
    }
}
