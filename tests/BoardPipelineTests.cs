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
            pipeline.SetErrorRate(0, 10, out double actual, true);
            pipeline.SetErrorRate(1, 1000, out double highest, true);

            // OptimalTXChSettings_OnErrorInjection reads the insertion back: continuous (duration
            // the 0xFF mask) with the gap whose rate by CalculateErrorInsertionRate (LSB pattern:
            // 53125 Mb/s over 64 x (gap + 1) bits) is nearest the one asked, which comes back.
            ConfigurationSettings active = mgr.GetActiveConfiguration();
            Assert.True(active.errorState[0]);
            Assert.Equal(0xFF, active.duration[0]);
            Assert.Equal(82, active.gap[0]);
            Assert.Equal(53125.0 / (64 * (active.gap[0] + 1)), actual, 9);
            Assert.Equal(53125.0 / 64, highest, 9);
        }
    }
}
