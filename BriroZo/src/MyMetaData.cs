/*
 * Holds per-point metadata for a SciChart data series. The constructor reformats the frequency and
 * BER text once and stores all five values as settable strings beside the selection flag the
 * interface requires.
 */
using SciChart.Charting.Model.DataSeries;
using System;
using System.ComponentModel;

namespace BriroZo
{
    public class MyMetadata : IPointMetadata, INotifyPropertyChanged
    {
        #region MetaData Members

        public event PropertyChangedEventHandler PropertyChanged;

        public MyMetadata(
            string fMFrequencyValue,
            string uIFrequencyValue,
            string bERValue,
            string isPassed,
            string jTOLMargin
            )
        {
            FMFrequencyValue = fMFrequencyValue;
            string[] splitvalue = uIFrequencyValue.Split(' ');
            // Expects a number, a space, then a unit, or indexing throws. The number is rounded to
            // three decimals and the unit appended without a space, so "1.23456 GHz" becomes
            // "1.235GHz".
            UIFrequencyValue = Math.Round(double.Parse(splitvalue[0]), 3).ToString() + splitvalue[1].ToString();
            // Parses with the current culture and rewrites in three-decimal scientific form, so
            // "0.00012345" becomes "1.235e-004".
            BERValue = double.Parse(bERValue).ToString("e3");
            IsPassed = isPassed;
            JTOLMargin = jTOLMargin;
        }

        #endregion MetaData Members

        #region IPointMetadata

        /// <summary>
        /// The constructor does not set this flag, so it starts false.
        /// </summary>
        public bool IsSelected
        {
            get;
            set;
        }

        #endregion IPointMetadata

        #region Properties

        public string FMFrequencyValue
        {
            get;
            set;
        }

        public string UIFrequencyValue
        {
            get;
            set;
        }

        public string BERValue
        {
            get;
            set;
        }

        public string IsPassed
        {
            get;
            set;
        }
        public string JTOLMargin
        {
            get;
            set;
        }

        #endregion Properties
    }
}
