/*
 * Declares a dropdown view whose item list and selected position are two-way bindable. Outside
 * code reports a pick by calling OnItemSelected, which raises ItemSelected for subscribers.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace DALRITIX.Components
{
   public class Dropdown : View

    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(List<string>), typeof(List<string>), null, BindingMode.TwoWay);


        /// <summary>
        /// Adding to the list in place doesn't change the property value, so bindings are notified
        /// only when a new list is assigned.
        /// </summary>
        public List<string> ItemsSource
        {
            get { return (List<string>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Defaults to -1 until a value is set.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(int), -1, BindingMode.TwoWay);

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>
        /// Only raises the event; SelectedIndex is not updated here, so the bound index must be set
        /// separately.
        /// </summary>
        public void OnItemSelected(int pos)
        {
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs { SelectedIndex = pos });
        }
    }
}
