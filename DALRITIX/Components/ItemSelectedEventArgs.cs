/*
 * Event data that carries the index of a selected item as a settable int.
 */
using System;

namespace DALRITIX.Components
{
    public class ItemSelectedEventArgs : EventArgs
    {
        public int SelectedIndex { get; set; }
    }
}
