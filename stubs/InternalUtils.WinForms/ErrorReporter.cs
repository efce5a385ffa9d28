// Stand-in for ErrorReporter of the maker's shared library Agilent.TMFramework.InternalUtils.WinForms,
// which can't be had here, nor can the report service behind it. It builds the report's text from
// what it is given and sends nothing.
using System;
using System.Text;

namespace Agilent.TMFramework.InternalUtils.WinForms
{
    public class ErrorReporter
    {
        public ErrorReporter(string destination, string caption, Exception ex)
        {
            Caption = caption;
            StringBuilder report = new StringBuilder(caption + "\r\nTo: " + destination + "\r\n");
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                report.Append("\r\n" + e.GetType().FullName + ": " + e.Message + "\r\n" + e.StackTrace + "\r\n");
            }
            Report = report.ToString();
        }

        public string Caption { get; }

        public string Report { get; }
    }
}
