using SELRIRA.GUI_Elements.BoardModel;
using SELRIRA.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace SELRIRA.DataManagerNet
{
    /// <summary>
    /// data: the frames just received (empty when a stored stretch is drawn again); ct: frames in
    /// the session; append: add the points to the curves instead of replacing them; remove: drop
    /// curve points that fell out of the moving window; enable: the timeline can be used.
    /// </summary>
    public delegate void AcquisitionDataReceivedEventHandler(List<FrameContent> data, MeasurementPoints[] measurementPoints, int ct, bool append, bool remove, bool enable);

    /// <summary>
    /// Keeps the frames of one acquisition session, as the board view's capture pipeline hands
    /// them over (AddFrames), and turns them into graph points.
    /// Every channel or link frame gets the values the views read from it:
    /// ELAPSEDTIME and E_Seconds (TIME, which is in ms, in seconds), BIT_COUNT (the total bit
    /// count TBC, else TESTTIME), ERROR_COUNT (accumulated errors: TBPC for channels, FBERA for
    /// links), CW_COUNT (processed codewords PROCA, links) and Wbytes, the BER over the moving
    /// window: the errors since the newest earlier frame at least window seconds older, divided by
    /// the bits since then; with no window, or before the session is that long, since the start.
    /// Graph points use the elapsed time as X. Per-symbol values (40 + 2j instant, 41 + 2j
    /// accumulated) are drawn against the symbol number 1..n from the newest frame.
    /// </summary>
    public class AcquisitionManager
    {
        private static readonly Dictionary<MEASUREMENTSCONTROL, string> ColumnNames = GetColumnNames();

        private const int FirstSymbolKey = (int)MEASUREMENTSCONTROL.FIRSTSERMEASENUM;
        private const int LastSymbolKey = (int)MEASUREMENTSCONTROL.AccumulatedCodewordErrorsCorrected31;

        private readonly IntPtr mlbertmgr;
        private readonly string ip;
        private readonly object sync = new object();
        private readonly List<FrameContent> frames = new List<FrameContent>();

        private bool connected;
        private bool acquiring;
        private ushort channelMask;
        private int linkCount;
        private int windowSize;
        private bool sliderAnchored = true;
        private DateTime sessionStart = DateTime.Now;
        private string lastLogHeader;

        public event AcquisitionDataReceivedEventHandler OnAcquisitionDataReceived;

        /// <param name="mlbertmgr">Handle of the driver's acquisition manager instance.</param>
        /// <param name="ip">Board address; names the device folder of the session log.</param>
        public AcquisitionManager(IntPtr mlbertmgr, string ip)
        {
            this.mlbertmgr = mlbertmgr;
            this.ip = ip;
        }

        /// <summary>
        /// Attaches to the driver instance; fails when there is none.
        /// </summary>
        public bool Connect()
        {
            lock (sync)
            {
                connected = mlbertmgr != IntPtr.Zero;
                return connected;
            }
        }

        public bool IsConnected()
        {
            lock (sync)
            {
                return connected;
            }
        }

        /// <param name="channelMask">Bit n set: channel n is drawn.</param>
        /// <param name="linkCount">Links drawn (0: every link the frames hold).</param>
        /// <param name="newSession">Forget the frames of the previous session.</param>
        public void StartAcquisition(ushort channelMask, int linkCount, bool newSession)
        {
            lock (sync)
            {
                this.channelMask = channelMask;
                this.linkCount = linkCount;
                if (newSession)
                {
                    frames.Clear();
                    sessionStart = DateTime.Now;
                    lastLogHeader = null;
                    sliderAnchored = true;
                }
                acquiring = true;
            }
        }

        public void StopAcquisition()
        {
            lock (sync)
            {
                acquiring = false;
            }
        }

        /// <summary>
        /// Takes a batch of frames from the capture pipeline into the session and raises
        /// OnAcquisitionDataReceived with them and their graph points (with a moving window, the
        /// points of the window's last seconds, whose lowest X the chart trims the curve to).
        /// Frames that arrive while no acquisition runs are dropped. While the timeline shows an
        /// older stretch, the frames are kept but no points are sent.
        /// </summary>
        public void AddFrames(List<FrameContent> newFrames)
        {
            if (newFrames == null || newFrames.Count == 0)
            {
                return;
            }
            MeasurementPoints[] points;
            int count;
            int window;
            lock (sync)
            {
                if (!acquiring)
                {
                    return;
                }
                foreach (FrameContent frame in newFrames)
                {
                    frames.Add(frame);
                    AddDerivedValues(frames.Count - 1);
                }
                count = frames.Count;
                window = windowSize;
                points = sliderAnchored ? GetPoints(window > 0 ? LastSeconds() : newFrames) : new MeasurementPoints[0];
            }
            OnAcquisitionDataReceived?.Invoke(newFrames, points, count, true, window > 0, window == 0);
        }

        /// <summary>
        /// Sets the moving window, in seconds (0: cumulative from the start of the session), works
        /// the window BER of the stored frames out again and draws the newest frames again: the
        /// window's last seconds, or the whole session.
        /// </summary>
        public void SetWindowSize(int windowSize)
        {
            MeasurementPoints[] points;
            int count;
            int window;
            lock (sync)
            {
                this.windowSize = Math.Max(0, windowSize);
                for (int i = 0; i < frames.Count; i++)
                {
                    AddDerivedValues(i);
                }
                if (frames.Count == 0)
                {
                    return;
                }
                sliderAnchored = true;
                window = this.windowSize;
                points = GetPoints(window > 0 ? LastSeconds() : frames);
                count = frames.Count;
            }
            // Raised off the caller's thread, as in SetSliderData.
            Task.Run(() => OnAcquisitionDataReceived?.Invoke(new List<FrameContent>(), points, count, false, false, window == 0));
        }

        /// <summary>
        /// Follows the timeline. Anchored, the view follows the newest frames: the last
        /// windowWidth of them, or all of them while maximizing. Otherwise it shows the frames
        /// from windowStart on. A window with frames in it is drawn again from the session.
        /// </summary>
        public void SetSliderData(long windowStart, long windowWidth, bool anchored, bool maximizing)
        {
            List<FrameContent> shown;
            MeasurementPoints[] points;
            int count;
            int window;
            lock (sync)
            {
                sliderAnchored = anchored;
                long start = anchored ? (maximizing ? 0 : frames.Count - windowWidth) : windowStart;
                long end = anchored ? frames.Count : windowStart + windowWidth;
                start = Math.Max(0, start);
                end = Math.Min(frames.Count, end);
                if (windowWidth <= 0 || start >= end)
                {
                    return;
                }
                shown = frames.GetRange((int)start, (int)(end - start));
                points = GetPoints(shown);
                count = frames.Count;
                window = windowSize;
            }
            // Raised off the caller's thread: subscribers take the capture worker's lock, which
            // the worker may hold while it waits for the UI thread that moved the slider.
            Task.Run(() => OnAcquisitionDataReceived?.Invoke(new List<FrameContent>(), points, count, false, false, window == 0));
        }

        /// <summary>
        /// Frame numbers (0-based) of the first and last frame whose elapsed time lies in
        /// [min, max] seconds; when zoomed out, the whole session. Both are 0 when none does.
        /// </summary>
        public void GetSliderFrameNb(bool zoomedOut, double min, double max, ref long startframe, ref long endframe)
        {
            lock (sync)
            {
                startframe = 0;
                endframe = 0;
                if (frames.Count == 0)
                {
                    return;
                }
                if (zoomedOut)
                {
                    endframe = frames.Count - 1;
                    return;
                }
                long first = -1, last = -1;
                for (int i = 0; i < frames.Count; i++)
                {
                    double x = FrameTime(frames[i]);
                    if (double.IsNaN(x))
                    {
                        continue;
                    }
                    if (first < 0 && x >= min)
                    {
                        first = i;
                    }
                    if (x <= max)
                    {
                        last = i;
                    }
                }
                if (first >= 0 && last >= first)
                {
                    startframe = first;
                    endframe = last;
                }
            }
        }

        /// <summary>
        /// Writes every frame of the session as CSV; false when the session is empty or the file
        /// cannot be written.
        /// </summary>
        public bool SaveAllData(string file, SessionLog sessionLog)
        {
            lock (sync)
            {
                return WriteCsv(file, sessionLog, 0, frames.Count);
            }
        }

        /// <summary>
        /// Writes the newest frame of the session as CSV; false when the session is empty or the
        /// file cannot be written.
        /// </summary>
        public bool SaveLastData(string file, SessionLog sessionLog)
        {
            lock (sync)
            {
                return WriteCsv(file, sessionLog, frames.Count - 1, frames.Count);
            }
        }

        /// <summary>
        /// Appends the table's values (title: one value per enabled channel) to the session log,
        /// session_&lt;start&gt;.csv in the device's log folder (the shared one while the address
        /// is unknown): one line per channel position, a header line whenever the titles change.
        /// </summary>
        public void SaveLog(Dictionary<string, List<double>> log)
        {
            if (log == null || log.Count == 0)
            {
                return;
            }
            lock (sync)
            {
                try
                {
                    string path = GetSessionLogPath();
                    if (path == null)
                    {
                        return;
                    }
                    StringBuilder text = new StringBuilder();
                    string header = "Time," + string.Join(",", log.Keys.Select(Quote));
                    if (header != lastLogHeader || !File.Exists(path))
                    {
                        text.AppendLine(header);
                        lastLogHeader = header;
                    }
                    string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                    int lines = log.Values.Max(v => v == null ? 0 : v.Count);
                    for (int j = 0; j < lines; j++)
                    {
                        text.Append(time);
                        foreach (List<double> values in log.Values)
                        {
                            text.Append(',');
                            if (values != null && j < values.Count)
                            {
                                text.Append(Format(values[j]));
                            }
                        }
                        text.AppendLine();
                    }
                    File.AppendAllText(path, text.ToString());
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
                {
                    Logger.Log(ex, ip);
                }
            }
        }

        private string GetSessionLogPath()
        {
            if (ApplicationDataManager.RootPath == null || ApplicationDataManager.LogFileDir == null)
            {
                return null;
            }
            string dir;
            if (string.IsNullOrWhiteSpace(ip))
            {
                ApplicationDataManager.EnsureRootPaths();
                dir = Path.Combine(ApplicationDataManager.RootPath, ApplicationDataManager.LogFileDir);
            }
            else
            {
                ApplicationDataManager.EnsureDirectoryStructure(ip);
                dir = Path.Combine(ApplicationDataManager.RootPath, ip, ApplicationDataManager.LogFileDir);
            }
            return Path.Combine(dir, "session_" + sessionStart.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture) + ".csv");
        }

        /// <summary>
        /// One line per frame and channel (link for FEC sessions): frame number and channel
        /// number from 1, lock state, then the selected measurements; a value the frame lacks
        /// stays empty.
        /// </summary>
        private bool WriteCsv(string file, SessionLog sessionLog, int from, int to)
        {
            if (from < 0 || from >= to || sessionLog == null)
            {
                return false;
            }
            bool links = sessionLog.MType == NetMeasurementType.Measurement_FEC;

            List<MEASUREMENTSCONTROL> columns = sessionLog.SelectedMeasurement.Distinct().ToList();
            if (columns.Count == 0)
            {
                columns = frames.Skip(from).Take(to - from)
                    .SelectMany(f => Rows(f, links) ?? new ChannelFrame[0])
                    .Where(r => r != null)
                    .SelectMany(r => r.Keys)
                    .Distinct()
                    .OrderBy(k => (int)k)
                    .ToList();
            }

            StringBuilder text = new StringBuilder();
            text.Append("Frame,").Append(links ? "Link" : "Channel").Append(",Locked");
            foreach (MEASUREMENTSCONTROL column in columns)
            {
                text.Append(',').Append(ColumnNames.TryGetValue(column, out string name) ? name : ((int)column).ToString(CultureInfo.InvariantCulture));
            }
            text.AppendLine();

            for (int f = from; f < to; f++)
            {
                ChannelFrame[] rows = Rows(frames[f], links);
                if (rows == null)
                {
                    continue;
                }
                for (int r = 0; r < rows.Length; r++)
                {
                    if (rows[r] == null || (sessionLog.SelectedChannels.Count > 0 && !sessionLog.SelectedChannels.Contains(r)))
                    {
                        continue;
                    }
                    text.Append(f + 1).Append(',').Append(r + 1).Append(',').Append(rows[r].IsLocked ? 1 : 0);
                    foreach (MEASUREMENTSCONTROL column in columns)
                    {
                        text.Append(',');
                        if (rows[r].TryGetValue(column, out double value))
                        {
                            text.Append(Format(value));
                        }
                    }
                    text.AppendLine();
                }
            }

            try
            {
                File.WriteAllText(file, text.ToString());
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                Logger.Log(ex, ip);
                return false;
            }
        }

        private static ChannelFrame[] Rows(FrameContent frame, bool links)
        {
            return links ? frame.linkFrame : frame.channelFrame;
        }

        /// <summary>
        /// Sets the values the views read on every row of frame number index; the window BER
        /// looks back at the same row of the earlier frames.
        /// </summary>
        private void AddDerivedValues(int index)
        {
            FrameContent frame = frames[index];
            if (frame.channelFrame != null)
            {
                for (int i = 0; i < frame.channelFrame.Length; i++)
                {
                    AddDerivedValues(index, i, false, MEASUREMENTSCONTROL.TBPC);
                }
            }
            if (frame.linkFrame != null)
            {
                for (int i = 0; i < frame.linkFrame.Length; i++)
                {
                    AddDerivedValues(index, i, true, MEASUREMENTSCONTROL.FBERA);
                }
            }
        }

        private void AddDerivedValues(int index, int row, bool links, MEASUREMENTSCONTROL errorKey)
        {
            ChannelFrame values = Row(index, row, links);
            if (values == null)
            {
                return;
            }
            if (values.TryGetValue(MEASUREMENTSCONTROL.TIME, out double time))
            {
                values[MEASUREMENTSCONTROL.ELAPSEDTIME] = time / 1000;
                values[MEASUREMENTSCONTROL.E_Seconds] = time / 1000;
            }
            if (values.TryGetValue(MEASUREMENTSCONTROL.TBC, out double bits) || values.TryGetValue(MEASUREMENTSCONTROL.TESTTIME, out bits))
            {
                values[MEASUREMENTSCONTROL.BIT_COUNT] = bits;
            }
            if (values.TryGetValue(errorKey, out double errors))
            {
                values[MEASUREMENTSCONTROL.ERROR_COUNT] = errors;
            }
            if (links && values.TryGetValue(MEASUREMENTSCONTROL.PROCA, out double codewords))
            {
                values[MEASUREMENTSCONTROL.CW_COUNT] = codewords;
            }

            double ber = WindowBER(index, row, links);
            if (!double.IsNaN(ber))
            {
                values[MEASUREMENTSCONTROL.Wbytes] = ber;
            }
        }

        private ChannelFrame Row(int index, int row, bool links)
        {
            ChannelFrame[] rows = Rows(frames[index], links);
            return rows != null && row < rows.Length ? rows[row] : null;
        }

        /// <summary>
        /// BER of the row of frame number index over the moving window; NaN without counts.
        /// </summary>
        private double WindowBER(int index, int row, bool links)
        {
            ChannelFrame now = Row(index, row, links);
            if (!now.TryGetValue(MEASUREMENTSCONTROL.BIT_COUNT, out double bits) ||
                !now.TryGetValue(MEASUREMENTSCONTROL.ERROR_COUNT, out double errors))
            {
                return double.NaN;
            }
            double baseBits = 0, baseErrors = 0;
            if (windowSize > 0 && now.TryGetValue(MEASUREMENTSCONTROL.ELAPSEDTIME, out double time))
            {
                for (int k = index - 1; k >= 0; k--)
                {
                    ChannelFrame earlier = Row(k, row, links);
                    if (earlier != null &&
                        earlier.TryGetValue(MEASUREMENTSCONTROL.ELAPSEDTIME, out double earlierTime) &&
                        earlierTime <= time - windowSize &&
                        earlier.TryGetValue(MEASUREMENTSCONTROL.BIT_COUNT, out double earlierBits) &&
                        earlier.TryGetValue(MEASUREMENTSCONTROL.ERROR_COUNT, out double earlierErrors))
                    {
                        baseBits = earlierBits;
                        baseErrors = earlierErrors;
                        break;
                    }
                }
            }
            double span = bits - baseBits;
            return span > 0 ? (errors - baseErrors) / span : double.NaN;
        }

        /// <summary>
        /// The frames no more than the moving window older than the newest one.
        /// </summary>
        private List<FrameContent> LastSeconds()
        {
            double from = FrameTime(frames[frames.Count - 1]) - windowSize;
            return frames.Where(f => FrameTime(f) >= from).ToList();
        }

        private static double FrameTime(FrameContent frame)
        {
            foreach (ChannelFrame[] rows in new[] { frame.channelFrame, frame.linkFrame })
            {
                if (rows == null)
                {
                    continue;
                }
                foreach (ChannelFrame row in rows)
                {
                    if (row != null && row.TryGetValue(MEASUREMENTSCONTROL.ELAPSEDTIME, out double time))
                    {
                        return time;
                    }
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// One curve per drawn channel (or link, when the frames carry links) and measurement:
        /// the elapsed time against the value. Per-symbol values give two curves per row, the
        /// instant (FIRSTSERMEASENUM) and the accumulated (FIRSTSERMEASENUM + 1) values of the
        /// newest frame against the symbol number.
        /// </summary>
        private MeasurementPoints[] GetPoints(List<FrameContent> batch)
        {
            bool links = batch.Any(f => f.linkFrame != null && f.linkFrame.Any(r => r != null));
            Dictionary<Tuple<int, MEASUREMENTSCONTROL>, Tuple<List<double>, List<double>>> curves = new Dictionary<Tuple<int, MEASUREMENTSCONTROL>, Tuple<List<double>, List<double>>>();
            Dictionary<int, ChannelFrame> newest = new Dictionary<int, ChannelFrame>();

            foreach (FrameContent frame in batch)
            {
                ChannelFrame[] rows = Rows(frame, links);
                if (rows == null)
                {
                    continue;
                }
                for (int r = 0; r < rows.Length; r++)
                {
                    if (rows[r] == null || !IsDrawn(r, links))
                    {
                        continue;
                    }
                    newest[r] = rows[r];
                    if (!rows[r].TryGetValue(MEASUREMENTSCONTROL.ELAPSEDTIME, out double x))
                    {
                        continue;
                    }
                    foreach (KeyValuePair<MEASUREMENTSCONTROL, double> value in rows[r])
                    {
                        if (IsSymbolKey(value.Key) || value.Key == MEASUREMENTSCONTROL.ELAPSEDTIME)
                        {
                            continue;
                        }
                        Tuple<int, MEASUREMENTSCONTROL> key = Tuple.Create(r, value.Key);
                        if (!curves.TryGetValue(key, out Tuple<List<double>, List<double>> curve))
                        {
                            curve = Tuple.Create(new List<double>(), new List<double>());
                            curves[key] = curve;
                        }
                        curve.Item1.Add(x);
                        curve.Item2.Add(value.Value);
                    }
                }
            }

            List<MeasurementPoints> points = curves.Select(c => new MeasurementPoints
            {
                ChannelId = c.Key.Item1,
                measurement = c.Key.Item2,
                X = c.Value.Item1.ToArray(),
                Y = c.Value.Item2.ToArray()
            }).ToList();

            foreach (KeyValuePair<int, ChannelFrame> row in newest)
            {
                List<double> instant = new List<double>(), accumulated = new List<double>();
                for (int key = FirstSymbolKey; key < LastSymbolKey; key += 2)
                {
                    if (!row.Value.TryGetValue((MEASUREMENTSCONTROL)key, out double i) ||
                        !row.Value.TryGetValue((MEASUREMENTSCONTROL)(key + 1), out double a))
                    {
                        break;
                    }
                    instant.Add(i);
                    accumulated.Add(a);
                }
                if (instant.Count == 0)
                {
                    continue;
                }
                double[] symbols = Enumerable.Range(1, instant.Count).Select(s => (double)s).ToArray();
                points.Add(new MeasurementPoints { ChannelId = row.Key, measurement = MEASUREMENTSCONTROL.FIRSTSERMEASENUM, X = symbols, Y = instant.ToArray() });
                points.Add(new MeasurementPoints { ChannelId = row.Key, measurement = MEASUREMENTSCONTROL.FIRSTSERMEASENUM + 1, X = symbols, Y = accumulated.ToArray() });
            }
            return points.ToArray();
        }

        private bool IsDrawn(int row, bool links)
        {
            return links ? (linkCount <= 0 || row < linkCount) : row < 16 && (channelMask & (1 << row)) != 0;
        }

        private static bool IsSymbolKey(MEASUREMENTSCONTROL key)
        {
            return (int)key >= FirstSymbolKey && (int)key <= LastSymbolKey;
        }

        private static string Format(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Quote(string text)
        {
            return text.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Column name of each value: its first declared name (the per-symbol block has further
        /// names for its first and last values).
        /// </summary>
        private static Dictionary<MEASUREMENTSCONTROL, string> GetColumnNames()
        {
            Dictionary<MEASUREMENTSCONTROL, string> names = new Dictionary<MEASUREMENTSCONTROL, string>();
            foreach (FieldInfo field in typeof(MEASUREMENTSCONTROL).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                MEASUREMENTSCONTROL value = (MEASUREMENTSCONTROL)field.GetValue(null);
                if (!names.ContainsKey(value))
                {
                    names[value] = field.Name;
                }
            }
            return names;
        }
    }
}
