// Stand-in for ErrorReporterForm of the maker's shared library Agilent.TMFramework.InternalUtils.WinForms,
// which can't be had here. It shows the report read-only, with one button that closes it.
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.InternalUtils.WinForms
{
    public class ErrorReporterForm : Form
    {
        public ErrorReporterForm(ErrorReporter errorReporter)
        {
            TextBox txtReport = new TextBox();
            txtReport.Name = "txtReport";
            txtReport.Multiline = true;
            txtReport.ReadOnly = true;
            txtReport.ScrollBars = ScrollBars.Both;
            txtReport.Text = errorReporter.Report;
            txtReport.SetBounds(8, 8, 544, 308);
            Button btnClose = new Button();
            btnClose.Name = "btnClose";
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.OK;
            btnClose.SetBounds(472, 324, 80, 28);
            Controls.Add(txtReport);
            Controls.Add(btnClose);
            AcceptButton = btnClose;
            CancelButton = btnClose;
            ActiveControl = btnClose;
            ClientSize = new Size(560, 360);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Text = errorReporter.Caption;
        }
    }
}
