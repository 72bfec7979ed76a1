using IXROREL.BERT2;
using SELRIRA;
using SELRIRA.DataManagerNet;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 1, connect by IP, as UC_ConnectionScreen and MainWindow.ConnectionScreen_OnSuccessEvent
    /// run it (without their WPF controls): the address checks, the driver connect to the board
    /// stand-in on 127.0.0.1, adapter detection, the saved history, then the board information
    /// handed to MainUserControlWindow.AddBERT.
    /// </summary>
    [Collection("board")]
    public class ConnectionJobTests
    {
        [Fact]
        public void ConnectByIp_ChecksTheAddressConnectsAndReadsWhatTheBoardWindowGets()
        {
            const string typed = "127.0.0.1";
            var bertAcqMgr = new BertAcquisitionManager();
            var acquisitionManager = new AcquisitionManager(bertAcqMgr.mlbertmgr, typed);

            Assert.True(acquisitionManager.Connect());
            Assert.True(IPValition.ValidIPMask(typed));
            Assert.True(IPValition.ValidIPFormat(typed));
            Assert.True(bertAcqMgr.Connect(typed));
            ADAPTERTYPEVALUES adapter = bertAcqMgr.DetectAdapter();
            string history = IPValition.AppendAndSplit(IPValition.AppendAndSplit(string.Empty, typed, ';'), typed, ';');
            BoardInfo boardInfo = bertAcqMgr.GetBoardInformation();
            FWOptionsDetails options = bertAcqMgr.ReadFWoption(true);

            Assert.Equal("127.0.0.1;", history);
            Assert.Equal(typed, BoardInfo.getIPString(boardInfo.ipAddress));
            Assert.Equal(adapter, boardInfo.adapterType);
            Assert.Equal(bertAcqMgr.ReadBoardID(), boardInfo.deviceID);
            Assert.NotEmpty(options.BERChannels);
        }

        [Theory]
        [InlineData("")]
        [InlineData("127.0.0")]
        [InlineData("127.0.0.0")]
        [InlineData("127.0.0.255")]
        [InlineData("256.0.0.1")]
        [InlineData("127.00.0.1")]
        public void AnEmptyOrMalformedAddress_IsRefusedBeforeTheDriver(string typed)
        {
            // Connect throws ErrorIPException on this result, which shows "Invalid IP address".
            Assert.False(IPValition.ValidIPMask(typed));
        }

        [Fact]
        public void AnAddressNoBoardAnswers_FailsInTheDriver()
        {
            const string typed = "224.0.0.1";
            var bertAcqMgr = new BertAcquisitionManager();

            Assert.True(IPValition.ValidIPMask(typed) && IPValition.ValidIPFormat(typed));
            // Connect turns this into OnFailureEvent, which shows "Failed to connect!".
            Assert.Throws<BertAcquisitionManagerException>(() => bertAcqMgr.Connect(typed));
        }
    }
}
