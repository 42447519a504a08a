// Stand-in for the control library's chart of a measurement series
// (WPFControls.Charts.ViewModels.DynamicMeasureChartViewModel). The chart renderer is not rebuilt:
// the stand-in keeps the series and draws nothing.
namespace WPFControls.Charts.ViewModels
{
    public class DynamicMeasureChartViewModel
    {
        public DynamicMeasureChartViewModel(string unit, int[] values)
        {
            Unit = unit;
            Values = values;
        }

        public string Unit { get; private set; }

        public int[] Values { get; private set; }

        /// <summary>
        /// Would open the chart window.
        /// </summary>
        public void BuildView()
        {
        }
    }
}
