/*
 * Feeds a chart view with points in which each x has two y values, taken from an RF perturbation
 * command's graph points at construction. The view is created with this object as its DataContext.
 * The add and clear methods work on whatever series DataSeries currently holds, so a series
 * replaced through binding receives later points. Focus changes reach listeners through
 * CurrentParameterDescription and ParameterSelected.
 */
using Abt.Controls.SciChart.Model.DataSeries;
using GalaSoft.MvvmLight;
using LanraRa.ScriptCommand.RfPerturbation.AddPerturbation;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views;
using System;
using System.Collections.Generic;
using System.Windows;

namespace LanraRa.ViewModels
{
    public class PerturbatorChartPropertyViewModel : ViewModelBase, IParameterViewModel
    {
        private readonly AddRfPerturbationCommand _command;
        private XyyDataSeries<double, double> _dataSeries = new XyyDataSeries<double, double>();

        public XyyDataSeries<double, double> DataSeries
        {
            // Setter must be public to allow binding two ways, else it is not updated properly from the view to the view model
            get { return _dataSeries;}
            set
            {
                _dataSeries = value; 
                RaisePropertyChanged("DataSeries");
            }
        }

        public PerturbatorChartPropertyViewModel( AddRfPerturbationCommand command)
        {
            _command = command;
            View = new PerturbatorChartProperty { DataContext = this };
            AddPoints(_command.GraphPoints);
        }

        public void AddPoints(PointLists graphPoints)
        {
            // Forwards the command's three parallel sequences, with each XPoints entry paired by
            // position with YPoints1 and YPoints2.
            AddPoints(graphPoints.XPoints, graphPoints.YPoints1, graphPoints.YPoints2);
        }

        public void AddPoint(double xPoint, double yPoint1, double yPoint2)
        {
            DataSeries.Append( xPoint, yPoint1, yPoint2);
        }

        public void AddPoints(IEnumerable<double> xPoints, IEnumerable<double> yPoints1, IEnumerable<double> yPoints2)
        {
            DataSeries.Append(xPoints, yPoints1, yPoints2);
        }

        public void ElementTookFocus(string elementDescription)
        {
            // The description is set before the event fires, so handlers read the new value.
            CurrentParameterDescription = elementDescription;
            ParameterSelected?.Invoke(this, EventArgs.Empty);
        }

        public FrameworkElement View { get; private set; }
        /// <summary>
        /// Nothing in this class assigns it, so it reads null.
        /// </summary>
        public string Error { get; private set; }
        public string CurrentParameterDescription { get; private set; }
        public event EventHandler ParameterSelected;

        public void ClearPoints()
        {
            DataSeries.Clear();
        }
    }
}
