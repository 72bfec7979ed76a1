using IXROREL.BERT2;
using SELRIRA;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The board view's configuration pipeline (SELRIRA.BertPipeline, the myPipeline every
    /// BaseBoardGUI setter forwards to) against the board stand-in on 127.0.0.1.
    /// </summary>
    [Collection("board")]
    public class BoardPipelineTests
    {
        [Fact]
        public void ChainedSettings_ReachTheBoardConfiguration()
        {
            BertAcquisitionManager mgr = BoardDriverTests.Connected();
            IConfiguratorPipeline pipeline = new BertPipeline(mgr);

            pipeline.setLineRate(new[] { 25.78125 }, true)
                    .setTXPattern(1, new PatternConfig { pattern = PATTERN.PRBS13, invert = true, repetition = 0 }, true);

            ConfigurationSettings active = mgr.GetActiveConfiguration();
            Assert.Equal(25.78125, active.linerate);
            Assert.Equal(PATTERN.PRBS13, active.txPattern[1]);
            Assert.True(active.txInvert[1]);
        }

        [Fact]
        public void RefusedSetting_ThrowsAndLeavesTheBoardAsItWas()
        {
            BertAcquisitionManager mgr = BoardDriverTests.Connected();
            IConfiguratorPipeline pipeline = new BertPipeline(mgr);
            pipeline.setLineRate(new[] { 10.3125 }, true);

            Assert.Throws<ConfigurationException>(() => pipeline.setLineRate(new[] { -1.0 }, true));

            Assert.Equal(10.3125, mgr.GetActiveConfiguration().linerate);
        }

        [Fact]
        public void ErrorRate_ReportsTheRateTheBoardApplied()
        {
            BertAcquisitionManager mgr = BoardDriverTests.Connected();
            IConfiguratorPipeline pipeline = new BertPipeline(mgr);
            pipeline.setLineRate(new[] { 53.125 }, true);

            // OptimalErrorInsertion sends million errors per second, 0 to 1000.
            pipeline.SetErrorRate(0, 0.3, out double actual, true);
            pipeline.SetErrorRate(1, 1000, out double highest, true);

            // The board inserts one error every whole number of bits: 53125 Mb/s over 0.3 rounds
            // to 177083 bits, over 1000 to 53; the actual rate comes back in million errors per second.
            Assert.Equal(53125.0 / 177083, actual, 9);
            Assert.Equal(53125.0 / 53, highest, 9);
            Assert.True(mgr.GetActiveConfiguration().errorState[0]);
        }
    }
}
