/*
 * Defines the contract for a graph that reports and sets its acquisition state and can reset its
 * timeline. It draws incoming frame contents either from a plain list or together with measurement
 * points and extra flags.
 */
using SELRIRA.GUI_Elements.BoardModel;
using System.Collections.Generic;

namespace SELRIRA.GUI_Elements.Interfaces
{
    internal interface IGraphUpdater
    {
        ACQUISITIONSTATE GetAcquisitionState();
        void SetAcquisitionState(ACQUISITIONSTATE acquisitionState);
        void UpdateMeasurementsDisplay(List<FrameContent> channelsValues);
        void UpdateMeasurementsDisplay(List<FrameContent> frameContent, MeasurementPoints[] measurementPoints, int ct, bool append, bool remove, bool enable);
        void ResetTimeLine();
    }
}
