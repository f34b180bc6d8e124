using System;
using System.IO;
using System.Windows.Forms;
using OfficeOpenXml;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Windows.Forms;
using Vellalia.LiveLinks.Xls;

// Opens Manage Live Links as a host program would: its main window supplies the service's window
// handle, two links to a workbook it writes (in the folder given as argument, or a temp folder)
// are read, the workbook is changed, and LiveLinkService.Edit shows the dialog. After Update and
// OK or Cancel it prints what the dialog left in the links.
internal static class Program
{
    private class HostForm : Form, IHandleProvider
    {
        public bool TryGetLastHandle(out IntPtr handle)
        {
            handle = IsHandleCreated ? Handle : IntPtr.Zero;
            return IsHandleCreated;
        }
    }

    // A place in the host's document that shows a link's value.
    private class Target : ILiveLinkTarget
    {
        public string Description { get; set; }
        public ILiveLink Link { get; set; }
        public event EventHandler<LiveLinkTargetChangedEventArgs> Changed;
        public bool Linked => Link != null;
        public bool ValidateValue(object value, out string validationError) => (validationError = null) == null;
    }

    [STAThread]
    private static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "LiveLinksDialogExample");
        Directory.CreateDirectory(folder);
        string workbook = Path.Combine(folder, "Prices.xlsx");
        WriteWorkbook(workbook, 12.5, 3);

        var host = new HostForm { Text = "Live Links host" };
        using (var service = new LiveLinkService(new DefaultLiveLinkServiceWinFormsConfiguration(host), new NullLog()))
        {
            ILiveLink[] links = { Link(service, workbook, "B2", "Price"), Link(service, workbook, "B3", "Quantity") };
            service.CreateUpdater().Update(links, new LiveLinksOperationConfiguration());
            Print("Read", links);
            WriteWorkbook(workbook, 14, 5);
            Console.WriteLine($"{workbook} now holds 14 and 5: click Update, then OK or Cancel.");
            host.Shown += (sender, e) =>
            {
                bool ok = service.Edit(links, new LiveLinksOperationConfiguration());
                Print(ok ? "After OK" : "After Cancel", links);
                host.Close();
            };
            Application.Run(host);
        }
    }

    private static ILiveLink Link(ILiveLinkService service, string workbook, string cell, string description)
    {
        ILiveLink link = service.CreateFromSource(new XlsSource(workbook, "Data", cell), LiveLinkUpdateMethod.Automatic, null);
        link.AddTarget(new Target { Description = description, Link = link });
        return link;
    }

    private static void Print(string title, ILiveLink[] links)
    {
        Console.WriteLine(title + ":");
        foreach (ILiveLink link in links)
        {
            Console.WriteLine($"  {link.Source} = {link.Value} ({link.State})");
        }
    }

    private static void WriteWorkbook(string filename, double price, double quantity)
    {
        File.Delete(filename);
        using (var package = new ExcelPackage(new FileInfo(filename)))
        {
            // Sheet "Data" with B2 = price and B3 = quantity.
            package.Workbook.Worksheets.Add("Data").Cells["B2"].LoadFromArrays(new[] { new object[] { price }, new object[] { quantity } });
            package.Save();
        }
    }
}
