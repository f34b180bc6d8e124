/*
 * Creates three links through one LiveLinkService: a sheet and cell, a workbook name, and a sheet
 * the file lacks. It updates them twice around a rewrite of the workbook, printing each link's
 * source, value and state, and any errors. Then the price link's XML content is written inside a
 * livelink element and read back as a new link by the same service. Update and WriteWorkbook share
 * nothing but the workbook path, and every link call runs inside the service's using block.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using OfficeOpenXml;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks;
using Vellalia.LiveLinks.Windows;
using Vellalia.LiveLinks.Xls;

// Links values to cells of a workbook it writes, updates them, changes the workbook, updates again,
// and stores and reloads the links. Excel is not available here, so the Windows extension reads
// the file itself.
internal static class Program
{
    private static void Main()
    {
        string folder = Path.Combine(Path.GetTempPath(), "LiveLinksExample");
        Directory.CreateDirectory(folder);
        string workbook = Path.Combine(folder, "Prices.xlsx");
        WriteWorkbook(workbook, 12.5, 3);

        using (var service = new LiveLinkService(new DefaultLiveLinkServiceWindowsConfiguration(), new NullLog()))
        {
            ILiveLink price = service.CreateFromSource(new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Automatic, null);
            // Sheet and cell are left null; the link names Quantity, which WriteWorkbook defines
            // on B3.
            ILiveLink quantity = service.CreateFromSource(new XlsSource(workbook, null, null, "Quantity", null), LiveLinkUpdateMethod.Automatic, null);
            // WriteWorkbook never adds a sheet named Nowhere, so this link points at a sheet the
            // file lacks.
            ILiveLink missing = service.CreateFromSource(new XlsSource(workbook, "Nowhere", "A1"), LiveLinkUpdateMethod.Manual, null);
            ILiveLink[] links = { price, quantity, missing };

            Update(service, links, "First update");
            // The rewrite changes 12.5 and 3 into 14 and 5, so the second update reads values that
            // differ from the first.
            WriteWorkbook(workbook, 14.0, 5);
            Update(service, links, "After the workbook changed");

            var xml = new StringBuilder();
            // Leaving out the declaration keeps the builder to the bare element, which the reader
            // below starts on.
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("livelink");
                price.WriteXmlContent(writer);
                writer.WriteEndElement();
            }
            Console.WriteLine("Stored: " + xml);
            using (XmlReader reader = XmlReader.Create(new StringReader(xml.ToString())))
            {
                // The element name must match the one written above.
                ILiveLink reloaded = service.CreateFromXml(reader, "livelink");
                Console.WriteLine($"Reloaded: {reloaded.Source} = {reloaded.Value}");
            }
        }
    }

    private static void Update(ILiveLinkService service, ILiveLink[] links, string title)
    {
        // Each call takes a fresh updater and a default configuration; the values are printed
        // whether or not the update succeeded.
        ILiveLinkOperationResult result = service.CreateUpdater().Update(links, new LiveLinksOperationConfiguration());
        Console.WriteLine(title + ":");
        foreach (ILiveLink link in links)
        {
            Console.WriteLine($"  {link.Source} = {link.Value} ({link.State})");
        }
        if (!result.Succeeded)
        {
            Console.WriteLine(LiveLinkOperationResultRenderer.Create(result).GetErrors(true));
        }
    }

    private static void WriteWorkbook(string filename, double price, int quantity)
    {
        // Deleting first makes ExcelPackage start a new workbook instead of opening the previous
        // one; File.Delete does nothing when there is no file.
        File.Delete(filename);
        using (var package = new ExcelPackage(new FileInfo(filename)))
        {
            ExcelWorksheet sheet = package.Workbook.Worksheets.Add("Data");
            sheet.Cells["A2"].Value = "Price";
            sheet.Cells["B2"].Value = price;
            sheet.Cells["A3"].Value = "Quantity";
            sheet.Cells["B3"].Value = quantity;
            package.Workbook.Names.Add("Quantity", sheet.Cells["B3"]);
            package.Save();
        }
    }
}
