/*
 * Exercises AcquisitionManager through the frames it is fed. Each test starts an acquisition and
 * adds FrameContent batches. It then checks either the CSV text written by SaveAllData and
 * SaveLastData or the MeasurementPoints passed to OnAcquisitionDataReceived. One helper builds the
 * frames, and its cumulative bits and errors let the expected BER columns be worked out by hand.
 * The expected strings fix the CSV layout: a header, then one row per frame and channel, with
 * frame and channel numbers starting at 1.
 */
using SELRIRA.DataManagerNet;
using SELRIRA.GUI_Elements.BoardModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, so these never overlap with other
    /// classes that share this collection name.
    /// </summary>
    [Collection("ApplicationData")]
    public class AcquisitionManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder, named with
        /// a fresh GUID, created in the constructor and removed with its contents in Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "acqmgr_" + Guid.NewGuid().ToString("N"));

        public AcquisitionManagerTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A frame whose channels 0..n-1 report time (ms), total bits and accumulated errors.
        /// </summary>
        private static FrameContent Frame(double timeMs, double bits, params double[] errorsPerChannel)
        {
            // Frame(500, 1000, 1, 7) gives two locked channels at 0.5 s with 1000 bits each,
            // holding 1 and 7 accumulated errors.
            return new FrameContent
            {
                channelFrame = errorsPerChannel.Select(e => new ChannelFrame
                {
                    IsLocked = true,
                    [MEASUREMENTSCONTROL.TIME] = timeMs,
                    [MEASUREMENTSCONTROL.TBC] = bits,
                    [MEASUREMENTSCONTROL.TBPC] = e
                }).ToArray()
            };
        }

        /// <summary>
        /// Mask 0x3 sets bits 0 and 1, the two channels Frame builds from two error values; the
        /// test using 0x2 expects only ChannelId 1 to be sent.
        /// </summary>
        private static AcquisitionManager Started(ushort mask = 0x3)
        {
            AcquisitionManager manager = new AcquisitionManager(new IntPtr(1), "127.0.0.1");
            manager.StartAcquisition(mask, 0, true);
            return manager;
        }

        /// <summary>
        /// Fails the test unless the save reports success, and drops carriage returns so the
        /// expected text can use \n whatever line ending the file was written with.
        /// </summary>
        private string Save(Func<string, bool> save)
        {
            string file = Path.Combine(dir, "data.csv");
            Assert.True(save(file));
            return File.ReadAllText(file).Replace("\r", "");
        }

        [Fact]
        public void SaveAllDataWritesTheSelectedMeasurementsOfTheSelectedChannelsForEveryFrame()
        {
            AcquisitionManager manager = Started();
            manager.AddFrames(new List<FrameContent> { Frame(500, 1000, 1, 7), Frame(1000, 2000, 3, 9) });
            SessionLog log = new SessionLog { MType = NetMeasurementType.Measurement_BER };
            log.SelectedMeasurement.Add(MEASUREMENTSCONTROL.TBPC);
            log.SelectedMeasurement.Add(MEASUREMENTSCONTROL.ELAPSEDTIME);
            log.SelectedChannels.Add(1);

            string csv = Save(f => manager.SaveAllData(f, log));

            // Only the channel at index 1 is written, numbered 2. Its errors 7 and 9 come from
            // TBPC, which is headed AccumulatedErrorCount. ELAPSEDTIME is the frame time in
            // seconds, so 500 ms gives 0.5.
            Assert.Equal("Frame,Channel,Locked,AccumulatedErrorCount,ELAPSEDTIME\n1,2,1,7,0.5\n2,2,1,9,1\n", csv);
        }

        [Fact]
        public void SaveLastDataWritesOnlyTheNewestFrame()
        {
            AcquisitionManager manager = Started();
            manager.AddFrames(new List<FrameContent> { Frame(500, 1000, 1), Frame(1000, 2000, 4) });
            SessionLog log = new SessionLog { MType = NetMeasurementType.Measurement_BER };
            log.SelectedMeasurement.Add(MEASUREMENTSCONTROL.TBPC);

            string csv = Save(f => manager.SaveLastData(f, log));

            // Only frame 2 is written, with its single channel's 4 errors; selecting no channel
            // here means every channel.
            Assert.Equal("Frame,Channel,Locked,AccumulatedErrorCount\n2,1,1,4\n", csv);
        }

        [Fact]
        public void FecSessionsAreSavedFromTheLinkFramesAndAMissingValueStaysEmpty()
        {
            AcquisitionManager manager = Started();
            FrameContent frame = Frame(500, 1000, 1);
            frame.linkFrame = new[] { null, new ChannelFrame { IsLocked = false, [MEASUREMENTSCONTROL.PROCA] = 12 } };
            manager.AddFrames(new List<FrameContent> { frame });
            SessionLog log = new SessionLog { MType = NetMeasurementType.Measurement_FEC };
            log.SelectedMeasurement.Add(MEASUREMENTSCONTROL.CW_COUNT);
            log.SelectedMeasurement.Add(MEASUREMENTSCONTROL.TBPC);

            string csv = Save(f => manager.SaveAllData(f, log));

            // Rows come from linkFrame and are headed Link. The null link at index 0 gives no row,
            // and link 2 is written as unlocked. Its CW_COUNT column shows the 12 stored under
            // PROCA, and the TBPC it lacks leaves the last cell empty; the channel frame's TBPC of
            // 1 is not used.
            Assert.Equal("Frame,Link,Locked,CW_COUNT,AccumulatedErrorCount\n1,2,0,12,\n", csv);
        }

        [Fact]
        public void WithNothingSelectedEveryValueOfEveryChannelIsSaved()
        {
            AcquisitionManager manager = Started();
            manager.AddFrames(new List<FrameContent> { new FrameContent { channelFrame = new[] { new ChannelFrame { [MEASUREMENTSCONTROL.BPC] = 2 } } } });

            string csv = Save(f => manager.SaveAllData(f, new SessionLog()));

            // With no measurement selected, the columns are the values the frame holds, here only
            // BPC, headed InstantErrorCount; IsLocked was never set, so Locked is 0.
            Assert.Equal("Frame,Channel,Locked,InstantErrorCount\n1,1,0,2\n", csv);
        }

        [Fact]
        public void AnEmptySessionIsNotSaved()
        {
            AcquisitionManager manager = Started();
            string file = Path.Combine(dir, "none.csv");

            // With no frames, both saves report false and neither creates the file.
            Assert.False(manager.SaveAllData(file, new SessionLog()));
            Assert.False(manager.SaveLastData(file, new SessionLog()));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void FramesArrivingWhileStoppedAreNotKept()
        {
            AcquisitionManager manager = Started();
            manager.AddFrames(new List<FrameContent> { Frame(500, 1000, 1) });
            manager.StopAcquisition();
            manager.AddFrames(new List<FrameContent> { Frame(1000, 2000, 2) });
            SessionLog log = new SessionLog();
            log.SelectedMeasurement.Add(MEASUREMENTSCONTROL.TBPC);

            Assert.Equal("Frame,Channel,Locked,AccumulatedErrorCount\n1,1,1,1\n", Save(f => manager.SaveAllData(f, log)));
        }

        [Fact]
        public void WithoutAWindowTheBerCountsFromTheStartOfTheSession()
        {
            AcquisitionManager manager = Started();
            manager.AddFrames(new List<FrameContent> { Frame(1000, 1000, 10), Frame(2000, 2000, 10), Frame(3000, 4000, 30) });

            SessionLog log = new SessionLog();
            log.SelectedMeasurement.Add(MEASUREMENTSCONTROL.Wbytes);
            // Wbytes is errors over bits counted from the start: 10 / 1000 = 0.01, 10 / 2000 =
            // 0.005, 30 / 4000 = 0.0075.
            Assert.Equal("Frame,Channel,Locked,Wbytes\n1,1,1,0.01\n2,1,1,0.005\n3,1,1,0.0075\n", Save(f => manager.SaveAllData(f, log)));
        }

        [Fact]
        public void TheMovingWindowBerCountsFromTheNewestFrameAtLeastAWindowOlder()
        {
            AcquisitionManager manager = Started();
            manager.SetWindowSize(2);
            // At 3 s the frame at 1 s is the base: (30 - 10) / (4000 - 1000). At 1 s and 2 s no
            // frame is 2 s older, so the session start is the base.
            manager.AddFrames(new List<FrameContent> { Frame(1000, 1000, 10), Frame(2000, 2000, 10), Frame(3000, 4000, 30) });

            SessionLog log = new SessionLog();
            log.SelectedMeasurement.Add(MEASUREMENTSCONTROL.Wbytes);
            string csv = Save(f => manager.SaveAllData(f, log));

            // 20 / 3000 has no short decimal form, so the fourth cell of the third data row is
            // compared with its round-trip "R" text in the invariant culture.
            Assert.Equal(((30.0 - 10) / 3000).ToString("R", System.Globalization.CultureInfo.InvariantCulture), csv.Split('\n')[3].Split(',')[3]);
            Assert.StartsWith("Frame,Channel,Locked,Wbytes\n1,1,1,0.01\n2,1,1,0.005\n", csv);
        }

        [Fact]
        public void ChangingTheWindowWorksTheStoredFramesOutAgain()
        {
            AcquisitionManager manager = Started();
            manager.SetWindowSize(1);
            manager.AddFrames(new List<FrameContent> { Frame(1000, 1000, 10), Frame(2000, 2000, 10) });
            var sent = new System.Threading.ManualResetEventSlim();
            MeasurementPoints[] received = null;
            bool append = true;
            // The handler keeps the last points and append flag and signals the event, so the
            // later part can wait for the send that SetWindowSize causes.
            manager.OnAcquisitionDataReceived += (data, points, ct, a, r, e) => { received = points; append = a; sent.Set(); };

            // A moving window of 1 s draws the curve's last second, not only the newest batch.
            manager.AddFrames(new List<FrameContent> { Frame(3000, 4000, 30) });
            // received is read without waiting, so this expects the event to be raised before
            // AddFrames returns; X is time in seconds, giving the frames at 2 and 3 s.
            Assert.Equal(new[] { 2.0, 3.0 }, received.Single(p => p.measurement == MEASUREMENTSCONTROL.TBPC).X);

            // Cumulative again draws the whole run anew.
            sent.Reset();
            manager.SetWindowSize(0);
            Assert.True(sent.Wait(5000));
            // append false means these points replace what was drawn rather than extend it.
            Assert.False(append);
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, received.Single(p => p.measurement == MEASUREMENTSCONTROL.TBPC).X);

            SessionLog log = new SessionLog();
            log.SelectedMeasurement.Add(MEASUREMENTSCONTROL.Wbytes);
            // Going back to 0 recomputes the stored frames from the session start: 10 / 2000 =
            // 0.005 and 30 / 4000 = 0.0075, not the windowed values.
            Assert.EndsWith("2,1,1,0.005\n3,1,1,0.0075\n", Save(f => manager.SaveAllData(f, log)));
        }

        [Fact]
        public void NewFramesAreSentWithTimePointsOfTheMaskedChannels()
        {
            AcquisitionManager manager = Started(mask: 0x2);
            MeasurementPoints[] received = null;
            bool append = false, remove = true;
            manager.OnAcquisitionDataReceived += (data, points, ct, a, r, e) => { received = points; append = a; remove = r; };

            manager.AddFrames(new List<FrameContent> { Frame(500, 1000, 1, 5), Frame(1500, 2000, 2, 6) });

            MeasurementPoints errors = received.Single(p => p.measurement == MEASUREMENTSCONTROL.TBPC);
            Assert.Equal(1, errors.ChannelId);
            // X is each frame's time in seconds (500 and 1500 ms) and Y is the second channel's
            // accumulated errors 5 and 6; the points are appended and nothing is removed.
            Assert.Equal(new[] { 0.5, 1.5 }, errors.X);
            Assert.Equal(new[] { 5.0, 6.0 }, errors.Y);
            Assert.True(append);
            Assert.False(remove);
        }

        [Fact]
        public void AwayFromTheNewestDataTheSliderWindowIsDrawnAgainFromTheSession()
        {
            AcquisitionManager manager = Started(mask: 0x1);
            manager.AddFrames(new List<FrameContent> { Frame(1000, 1, 1), Frame(2000, 2, 2), Frame(3000, 3, 3) });
            var replayed = new System.Threading.ManualResetEventSlim();
            MeasurementPoints[] received = null;
            bool append = true;
            manager.OnAcquisitionDataReceived += (data, points, ct, a, r, e) => { received = points; append = a; replayed.Set(); };

            // After this call the test expects a resend that replaces the drawing and holds only
            // the second frame's point, Y 2.
            manager.SetSliderData(1, 1, false, true);

            Assert.True(replayed.Wait(5000));
            Assert.False(append);
            Assert.Equal(new[] { 2.0 }, received.Single(p => p.measurement == MEASUREMENTSCONTROL.TBPC).Y);

            // Newer frames are kept but not drawn while the view stays on the older stretch.
            replayed.Reset();
            manager.AddFrames(new List<FrameContent> { Frame(4000, 4, 4) });
            Assert.True(replayed.Wait(5000));
            // The resend caused by the newer frame carries an empty points array.
            Assert.Empty(received);
        }

        [Fact]
        public void PerSymbolValuesAreDrawnAgainstTheSymbolNumber()
        {
            AcquisitionManager manager = Started();
            // Restarts the acquisition with mask 0 and 1 as the second argument; under these
            // settings the link frame's per-symbol values are sent.
            manager.StartAcquisition(0, 1, true);
            ChannelFrame link = new ChannelFrame
            {
                [MEASUREMENTSCONTROL.TIME] = 500,
                [MEASUREMENTSCONTROL.FIRSTSERMEASENUM] = 0.1,
                [MEASUREMENTSCONTROL.FIRSTSERMEASENUM + 1] = 0.2,
                [MEASUREMENTSCONTROL.FIRSTSERMEASENUM + 2] = 0.3,
                [MEASUREMENTSCONTROL.FIRSTSERMEASENUM + 3] = 0.4
            };
            MeasurementPoints[] received = null;
            manager.OnAcquisitionDataReceived += (data, points, ct, a, r, e) => received = points;

            manager.AddFrames(new List<FrameContent> { new FrameContent { linkFrame = new[] { link } } });

            MeasurementPoints accumulated = received.Single(p => p.measurement == MEASUREMENTSCONTROL.SER1x);
            // Of the four values stored from FIRSTSERMEASENUM on, only the second and fourth (0.2
            // and 0.4) are expected, drawn at symbol numbers 1 and 2.
            Assert.Equal(new[] { 1.0, 2.0 }, accumulated.X);
            Assert.Equal(new[] { 0.2, 0.4 }, accumulated.Y);
        }

        [Fact]
        public void TheChartRangeGivesTheFramesInsideIt()
        {
            AcquisitionManager manager = Started();
            manager.AddFrames(new List<FrameContent> { Frame(1000, 1, 0), Frame(2000, 2, 0), Frame(3000, 3, 0), Frame(4000, 4, 0) });
            long start = 0, end = 0;

            manager.GetSliderFrameNb(false, 1.5, 3.5, ref start, ref end);
            // Frames lie at 1, 2, 3 and 4 s, so 1.5 to 3.5 s holds the frames at 2 and 3 s,
            // returned as indices 1 and 2 counted from 0.
            Assert.Equal((1L, 2L), (start, end));

            manager.GetSliderFrameNb(true, 1.5, 3.5, ref start, ref end);
            // With true as the first argument the expected range is 0 to 3, that is, all four
            // frames.
            Assert.Equal((0L, 3L), (start, end));
        }
    }
}
