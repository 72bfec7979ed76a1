namespace IXROREL.BERT2
{
    /// <summary>
    /// Phase modulation settings; the types match the SetPhaseModulation* parameters.
    /// </summary>
    public struct PhaseModulationParams
    {
        public bool PMEnabled;
        public bool PMRJEnabled;
        public ushort PMAmplitude;
        public ulong PMFrequency;
        public ushort PMRJAmplitude;
        public ushort PMShifter;
        public ushort PRBSAmplitude;
        public ushort PMSwing;
        public ushort PMPattern;
    }

    /// <summary>
    /// Frequency modulation settings; the types match the SetFrequencyModulation* parameters.
    /// </summary>
    public struct FrequencyModulationParams
    {
        public bool FMEnabled;
        public bool FMRJEnabled;
        public ushort FMAmplitude;
        public ulong FMFrequency;
        public ushort FMRJAmplitude;
        public ushort FMShifter;
    }
}
