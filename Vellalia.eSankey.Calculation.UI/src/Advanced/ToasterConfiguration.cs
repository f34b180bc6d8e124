/*
 * Settings for one toast: title, message, whether the message or type is ignored in duplicate
 * checks, and mail-to fields.
 */
namespace Vellalia.eSankey.Calculation.UI.Advanced {
  public class ToasterConfiguration {
    public string Title { get; set; }

    public string Message { get; set; }

    public bool IgnoreMessageWhenCheckingForDuplicates { get; set; }

    public bool IgnoreTypeWhenCheckingForDuplicates { get; set; }

    public string MailToAddress { get; set; }

    public string MailtoSubject { get; set; }
  }
}
