// Stand-in for SevenZip.ExtractionFailedException of SevenZipSharp: thrown when an archive cannot be
// extracted (bad data, wrong password).
using System;

namespace SevenZip
{
  public class ExtractionFailedException : Exception
  {
    public ExtractionFailedException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
