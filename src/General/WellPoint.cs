/*
 * Holds one grid cell's one-based position, fixed at construction, and two flags that call
 * OnPropertyChanged only when their value actually changes.
 */
using System;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain.General
{
    public class WellPoint : NotifyBaseClass
    {
        private bool _isVisible;
        private bool _isSelected;


        public WellPoint(int column, int row)
        {
            if (column < 0)
            {
                throw new ArgumentOutOfRangeException("column");
            }
            if (row < 0)
            {
                throw new ArgumentOutOfRangeException("row");
            }
            // The inputs are zero-based array indexes and are stored one-based, so (0,0) becomes
            // Column 1, Row 1.
            Column = column + 1;
            Row = row + 1;
            _isVisible = false;
            _isSelected = false;
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // Assigning the current value returns early, so no change notification is raised
                // for it.
                if (value.Equals(_isVisible))
                {
                    return;
                }
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value.Equals(_isSelected))
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// Column and Row can only be set inside this class, so a point's position cannot change
        /// after construction.
        /// </summary>
        public int Column { get; private set; }

        public int Row { get; private set; }
    }
}
