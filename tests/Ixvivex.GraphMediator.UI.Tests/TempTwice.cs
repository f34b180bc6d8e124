// TEMP-DEBUG
namespace Ixvivex.GraphMediator.UI.Tests
{
    public class TempTwice
    {
        [Xunit.Fact]
        public void Twice()
        {
            TestWorkbench.Run(() => { });
            System.Console.WriteLine("TEMP-DEBUG first done");
            TestWorkbench.Run(() => { });
        }
    }
}
