// Stand-in for the FastReport report engine (not served here), written from how this project calls it:
// Report.FromFile reads a .frx design (a missing or broken file throws), Print() prints the text of the
// design's text objects through System.Drawing.Printing to PrintSettings.Printer. No designer, no dialogs.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace FastReport
{
    public class PrintSettings
    {
        public string Printer { get; set; } = "";
        public bool ShowDialog { get; set; } = true;
    }

    public class Report
    {
        private XDocument design;
        private string name;

        public PrintSettings PrintSettings { get; } = new PrintSettings();

        public static Report FromFile(string fileName)
        {
            return new Report { design = XDocument.Load(fileName), name = Path.GetFileNameWithoutExtension(fileName) };
        }

        public void Print()
        {
            var lines = design.Descendants().Select(e => (string)e.Attribute("Text")).Where(t => t != null).ToList();
            using (var document = new PrintDocument())
            {
                document.DocumentName = name;
                // Mono throws a NullReferenceException for a printer it does not know: say which one is missing.
                if (!PrinterSettings.InstalledPrinters.Cast<string>().Contains(PrintSettings.Printer))
                    throw new InvalidOperationException("Yazıcı bulunamadı: " + PrintSettings.Printer);
                document.PrinterSettings.PrinterName = PrintSettings.Printer;
                document.PrintPage += (sender, e) =>
                {
                    using (var font = new Font(FontFamily.GenericSansSerif, 10))
                    {
                        float y = e.MarginBounds.Top;
                        foreach (var line in lines)
                        {
                            e.Graphics.DrawString(line, font, Brushes.Black, e.MarginBounds.Left, y);
                            y += font.GetHeight(e.Graphics);
                        }
                    }
                };
                document.Print();
            }
        }
    }
}
