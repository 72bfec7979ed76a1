using IXROREL.BERT2;
using Xunit;

namespace Tests
{
    public class SmokeTests
    {
        [Fact]
        public void DriverLibraryNameIsTheBoardLibrary()
        {
            Assert.Equal("BertAcquisitionManagerLib.dll", BertAcquisitionManager.DLLPATH);
        }
    }
}
