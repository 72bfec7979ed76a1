/*
 * Keeps track of which monitor flags are enabled on an IMonitor and relays the worker's progress
 * reports as monitor events. Flags are kept in five groups: a basic group and four optional
 * groups, each paired with an enabled property behind its own lock. Each Enable or Stop method
 * first rebuilds the full list from EnabledMonitors, adds or filters flags, and sends it to
 * monitor_.EnableMonitor. Only after that does it store the group array and set the enabled
 * property, so the list sent to the monitor is built from the state before the call. A progress
 * report of -1 becomes OnMonitorError, and any other report becomes OnMonitorUpdate carrying the
 * report's MonitorValues.
 */
using IXROREL.BERT2;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;

namespace SELRIRA
{
    /// <summary>
    /// Main loop for running monitoring processes in BERT
    /// </summary>
    public partial class MonitorBackgroundWorker : BackgroundWorker, INotifyPropertyChanged
    {
        // Delegate for updating monitor values
        public delegate void MonitorBackgroundWorkerEventHandler(MonitorValues temp);

        // Event for when the monitors have been updated
        public event MonitorBackgroundWorkerEventHandler OnMonitorUpdate;

        // Delegate for notifiying errors in the monitor loop
        public delegate void MonitorError();

        // Event for when the monitor loop sees an error
        public event MonitorError OnMonitorError;

        /// <summary>
        /// Raised by the property setters below.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Receives the complete flag list on every Enable, Stop or ClearMonitorFlags call.
        /// </summary>
        private IMonitor monitor_;
        Random randNumber;

        /// <summary>
        /// Each lock guards one enabled flag and is taken when that flag's group array is replaced;
        /// diagSyncLock also guards IsOptimizationEnabled and FFeTapsListVal.
        /// </summary>
        readonly object diagSyncLock = new object();
        readonly object adaptSyncLock = new object();
        readonly object transMntrSyncLock = new object();
        readonly object transCtrlSyncLock = new object();

        // Selected channel that is being measured
        public int SelectedChannel;

        // Number of Channels
        protected int nChannels;

        // Previous transceiver state
        protected bool previousTransState;

        // Basic info of the module last put in
        protected TransBasicInfo moduleInfo;

        // Adapter Type
        protected ADAPTERTYPEVALUES adapterType;

        // Monitor Flag Values
        public bool[] _losarr = new bool[16];
        /// <summary>
        /// These per-channel arrays have 16 slots, so SelectedChannel must stay in 0 to 15 or the
        /// channel property getters throw IndexOutOfRangeException.
        /// </summary>
        public bool[] _CDR_Lock_arr = new bool[16];
        public bool[] _PRBS_Lock_arr = new bool[16];
        public int[] _VGAgain_arr = new int[16];
        public double _currentAmp;
        public int _eppsActivity;
        public bool _eppsActivitybool;
        public int _eppsFrequency;
        public int _eppsDutyCycle;
        public double _eppsModulationPeriod;

        // Public Monitors
        public Dictionary<MONITORFLAGS, ushort[]> multiVal;
        /// <summary>
        /// The getter reads the slot for SelectedChannel, and the setter discards its value and
        /// only raises PropertyChanged, so the array element must be written first and the property
        /// then assigned to notify bindings.
        /// </summary>
        public bool Los { get { return _losarr[SelectedChannel]; } set { if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("Los")); } } }
        public bool CDR_Lock { get { return _CDR_Lock_arr[SelectedChannel]; } set { if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("CDR_Lock")); } } }
        public bool PRBS_Lock { get { return _PRBS_Lock_arr[SelectedChannel]; } set { if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("PRBS_Lock")); } } }
        public int VGAgain { get { return _VGAgain_arr[SelectedChannel]; } set { if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("VGAgain")); } } }
        /// <summary>
        /// Unlike the channel properties, these store the value before raising PropertyChanged.
        /// </summary>
        public double CurrentAmp { get { return _currentAmp; } set { _currentAmp = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("CurrentAmp")); } } }
        public int EppsActivity { get { return _eppsActivity; } set { _eppsActivity = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("EppsActivity")); } } }
        public bool EppsActivityBool { get { return _eppsActivitybool; } set { _eppsActivitybool = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("EppsActivityBool")); } } }
        public int EppsFrequency { get { return _eppsFrequency; } set { _eppsFrequency = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("EppsFrequency")); } } }
        public int EppsDutyCycle { get { return _eppsDutyCycle; } set { _eppsDutyCycle = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("EppsDutyCycle")); } } }
        public double EppsModulationPeriod { get { return _eppsModulationPeriod; } set { _eppsModulationPeriod = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("EppsModulationPeriod")); } } }

        // Enabled monitor flags in current monitor loop cycle
        public MONITORFLAGS[] EnabledMonitors
        {
            get
            {
                // Basic monitors are always included. Each other group is appended only while its
                // enabled flag is set, in the order diagnostics, adapter, transceiver monitor,
                // transceiver control.
                MONITORFLAGS[] flags = DiagnosticsEnabled ? basicMonitors.Concat(diagMonitors).ToArray() : basicMonitors;
                // Example: with the default basic group, diagnostics enabled with defaults and the
                // adapter monitor enabled with defaults, this yields PRBSLOCK, LOS,
                // MONITOR_FFETAPS, MONITOR_CDR, MONITOR_GAIN.
                flags = AdapterMonitorEnabled ? flags.Concat(adapterMonitors).ToArray() : flags;
                flags = TransceiverMonitorEnabled ? flags.Concat(transceiverMonitors).ToArray() : flags;
                flags = TransceiverControlEnabled ? flags.Concat(transceiverControls).ToArray() : flags;
                return flags;
            }
        }

        // Saved enabled monitor flags
        MONITORFLAGS[] basicMonitors = new MONITORFLAGS[] { MONITORFLAGS.PRBSLOCK, MONITORFLAGS.LOS };
        /// <summary>
        /// Empty until the matching Enable method stores its flags; the Stop methods and
        /// ClearMonitorFlags set them back to empty.
        /// </summary>
        MONITORFLAGS[] diagMonitors = new MONITORFLAGS[] { };
        MONITORFLAGS[] adapterMonitors = new MONITORFLAGS[] { };
        MONITORFLAGS[] transceiverMonitors = new MONITORFLAGS[] { };
        MONITORFLAGS[] transceiverControls = new MONITORFLAGS[] { };

        // Current enabled state for diagnostics
        bool diagnosticsEnabled_ = false;
        bool adapterMonitorEnabled_ = false;
        bool transceiverMonitorEnabled_ = false;
        bool transceiverControlEnabled_ = false;
        bool _isOptimizationEnabled = false;
        /// <summary>
        /// Replaced as a whole through FFeTapsListVal.
        /// </summary>
        List<Int16> _ffeTapsListVal = new List<Int16>();

        /// <summary>
        /// Instantiates new instance of monitor background work
        /// </summary>
        public MonitorBackgroundWorker(IMonitor monitor, int numChannels, ADAPTERTYPEVALUES adapType)
        {
            monitor_ = monitor;
            randNumber = new Random();
            // Registers the work and progress handlers and turns on progress reporting and
            // cancellation; BackgroundWorker throws InvalidOperationException from ReportProgress
            // or CancelAsync when the matching property is false.
            this.DoWork += BWorker_DoWork;
            WorkerReportsProgress = true;
            this.ProgressChanged += BWorker_ProgressChanged;
            WorkerSupportsCancellation = true;

            nChannels = numChannels;
            adapterType = adapType;
        }

        /// <summary>
        /// BackgroundWorker raises ProgressChanged through the synchronization context captured by
        /// RunWorkerAsync, so both events are normally raised on the thread that started the
        /// worker.
        /// </summary>
        private void BWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // -1 is the error signal; the handler returns without raising OnMonitorUpdate for it.
            if (e.ProgressPercentage == -1)
            {
                if (OnMonitorError != null)
                    OnMonitorError();
                return;
            }

            // UserState is cast directly, so any other report must carry a MonitorValues object or
            // the cast throws InvalidCastException.
            if (OnMonitorUpdate != null)
                OnMonitorUpdate((MonitorValues)e.UserState);
        }

        /// <summary>
        /// The setter is private, so only EnableDiagnostics and StopDiagnostics change this flag.
        /// </summary>
        public bool DiagnosticsEnabled
        {
            get { lock (this.diagSyncLock) return this.diagnosticsEnabled_; }
            private set { lock (this.diagSyncLock) diagnosticsEnabled_ = value; }
        }

        public bool AdapterMonitorEnabled
        {
            get { lock (this.adaptSyncLock) return this.adapterMonitorEnabled_; }
            set { lock (this.adaptSyncLock) adapterMonitorEnabled_ = value; }
        }

        public bool TransceiverMonitorEnabled
        {
            get { lock (this.transMntrSyncLock) return this.transceiverMonitorEnabled_; }
            set { lock (this.transMntrSyncLock) transceiverMonitorEnabled_ = value; }
        }

        public bool TransceiverControlEnabled
        {
            get { lock (this.transCtrlSyncLock) return this.transceiverControlEnabled_; }
            set { lock (this.transCtrlSyncLock) transceiverControlEnabled_ = value; }
        }

        /// <summary>
        /// Enables diagnostics in ThunderBERT Monitor
        /// </summary>
        /// <param name="flags">The list of diagnostics: TAPS or CDR. Will use TAPS and CDR by default</param>
        public void EnableDiagnostics(params MONITORFLAGS[] flags)
        {
            // No arguments means MONITOR_FFETAPS and MONITOR_CDR.
            MONITORFLAGS[] temp = flags.Length == 0 ? new MONITORFLAGS[] { MONITORFLAGS.MONITOR_FFETAPS, MONITORFLAGS.MONITOR_CDR } : flags.ToArray();
            // Calling this again while diagnostics is enabled sends the old group and the new
            // flags together, so EnableDiagnostics(MONITOR_CDR) after the default call sends CDR
            // twice; the stored group is then just the new flags.
            monitor_.EnableMonitor(EnabledMonitors.Concat(temp).ToArray());
            lock (this.diagSyncLock) diagMonitors = temp.ToArray();
            DiagnosticsEnabled = true;
        }

        /// <summary>
        /// Empties the basic group too, so EnabledMonitors returns nothing for groups whose enabled
        /// flags are off; the enabled flags themselves are left as they were.
        /// </summary>
        public void ClearMonitorFlags()
        {
            basicMonitors = new MONITORFLAGS[] { };
            diagMonitors = new MONITORFLAGS[] { };
            adapterMonitors = new MONITORFLAGS[] { };
            transceiverMonitors = new MONITORFLAGS[] { };
            transceiverControls = new MONITORFLAGS[] { };
            monitor_.EnableMonitor(new MONITORFLAGS[] { });
        }

        /// <summary>
        /// Disable diagnostics in ThunderBERT Monitor
        /// </summary>
        public void StopDiagnostics()
        {
            // Filters by the two default diagnostic flags rather than by diagMonitors, so other
            // flags passed to EnableDiagnostics stay in the list sent here, and these two are
            // removed from every group.
            MONITORFLAGS[] temp = EnabledMonitors.Where(val => val != MONITORFLAGS.MONITOR_FFETAPS).ToArray();
            temp = temp.Where(val => val != MONITORFLAGS.MONITOR_CDR).ToArray();
            monitor_.EnableMonitor(temp);
            DiagnosticsEnabled = false;
            lock (this.diagSyncLock)
                diagMonitors = new MONITORFLAGS[] { };
        }

        public void EnableAdapterMonitor(params MONITORFLAGS[] flag)
        {
            // No arguments means MONITOR_GAIN, which the matching Stop method removes wherever it
            // appears.
            MONITORFLAGS[] temp = flag.Length == 0 ? temp = new MONITORFLAGS[] { MONITORFLAGS.MONITOR_GAIN } : flag.ToArray();
            monitor_.EnableMonitor(EnabledMonitors.Concat(temp).ToArray());
            lock (this.adaptSyncLock)
                adapterMonitors = temp.ToArray();
            AdapterMonitorEnabled = true;
        }


        public void StopAdapterMonitor()
        {
            MONITORFLAGS[] temp = EnabledMonitors.Where(val => val != MONITORFLAGS.MONITOR_GAIN).ToArray();
            monitor_.EnableMonitor(temp);
            AdapterMonitorEnabled = false;
            lock (this.adaptSyncLock)
                adapterMonitors = new MONITORFLAGS[] { };
        }

        public void EnableTransceiverMonitor(params MONITORFLAGS[] flag)
        {
            // No arguments means MONITOR_EPPSACT.
            MONITORFLAGS[] temp = flag.Length == 0 ? temp = new MONITORFLAGS[] { MONITORFLAGS.MONITOR_EPPSACT } : flag.ToArray();
            monitor_.EnableMonitor(EnabledMonitors.Concat(temp).ToArray());
            lock (this.transMntrSyncLock)
                transceiverMonitors = temp.ToArray();
            TransceiverMonitorEnabled = true;
        }


        public void StopTransceiverMonitor()
        {
            // Removes MONITOR_EPPSACT from every group in the list sent, including the transceiver
            // control group, while TransceiverControlEnabled keeps its value.
            MONITORFLAGS[] temp = EnabledMonitors.Where(val => val != MONITORFLAGS.MONITOR_EPPSACT).ToArray();
            monitor_.EnableMonitor(temp);
            TransceiverMonitorEnabled = false;
            lock (this.transMntrSyncLock)
                transceiverMonitors = new MONITORFLAGS[] { };
        }

        public void EnableTransceiverControl(params MONITORFLAGS[] flag)
        {
            // Uses the same default flag as EnableTransceiverMonitor, and the group array is
            // replaced under transMntrSyncLock.
            MONITORFLAGS[] temp = flag.Length == 0 ? temp = new MONITORFLAGS[] { MONITORFLAGS.MONITOR_EPPSACT } : flag.ToArray();
            monitor_.EnableMonitor(EnabledMonitors.Concat(temp).ToArray());
            lock (this.transMntrSyncLock)
                transceiverControls = temp.ToArray();
            TransceiverControlEnabled = true;
        }


        public void StopTransceiverControl()
        {
            // Removes MONITOR_EPPSACT from the list sent, including from the transceiver monitor
            // group.
            MONITORFLAGS[] temp = EnabledMonitors.Where(val => val != MONITORFLAGS.MONITOR_EPPSACT).ToArray();
            monitor_.EnableMonitor(temp);
            TransceiverControlEnabled = false;
            lock (this.transMntrSyncLock)
                transceiverControls = new MONITORFLAGS[] { };
        }

        public bool IsOptimizationEnabled
        {
            get { lock (this.diagSyncLock) return this._isOptimizationEnabled; }
            set { lock (this.diagSyncLock) _isOptimizationEnabled = value; }
        }

        public List<Int16> FFeTapsListVal
        {
            // The lock covers only reading or replacing the list reference; the returned list
            // itself is shared, and editing it happens outside the lock.
            get { lock (this.diagSyncLock) return this._ffeTapsListVal; }
            set { lock (this.diagSyncLock) _ffeTapsListVal = value; }
        }
    }
}
