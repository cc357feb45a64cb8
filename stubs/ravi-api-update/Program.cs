// Stand-in for the maker's updater program (update/ravi-api-update starts it from AnaDizin with -n).
// It updates nothing: it records that it ran, when and with which arguments, in ravi-api-update.log beside it.
using System;
using System.IO;

static class Program
{
    static void Main(string[] args)
    {
        var log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ravi-api-update.log");
        File.AppendAllText(log, DateTime.Now.ToString("s") + " ran with: " + string.Join(" ", args) + Environment.NewLine);
    }
}
