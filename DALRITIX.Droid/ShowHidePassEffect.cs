/*
 * Registered as Xamarin.ShowHidePassEffect, this effect gives a Forms Entry's native EditText an
 * end drawable and a touch handler. A finger lifted over that drawable flips the Entry's
 * IsPassword and swaps the drawable between showpass and hidepass.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("Xamarin")]
[assembly: ExportEffect(typeof(DALRITIX.Droid.ShowHidePassEffect), "ShowHidePassEffect")]
namespace DALRITIX.Droid
{
    /// <summary>
    /// Puts an eye at the end of the password field; a touch on it shows the password, the next
    /// touch hides it again.
    /// </summary>
    public class ShowHidePassEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            SetEye("showpass");
            Control.Touch += OnTouch;
        }

        protected override void OnDetached()
        {
            Control.Touch -= OnTouch;
        }

        void OnTouch(object sender, Android.Views.View.TouchEventArgs e)
        {
            var editText = (EditText)Control;
            var eye = editText.GetCompoundDrawablesRelative()[2];
            // Slot 2 of the relative compound drawables is the end one. For example, with a
            // 600-wide field and a 72-wide eye, only an Up at x 528 or more toggles; everything
            // else, including the tap's Down, stays unhandled and goes to the field.
            if (e.Event.Action != MotionEventActions.Up || eye == null || e.Event.GetX() < editText.Width - eye.IntrinsicWidth)
            {
                e.Handled = false;
                return;
            }
            var entry = (Entry)Element;
            entry.IsPassword = !entry.IsPassword;
            SetEye(entry.IsPassword ? "showpass" : "hidepass");
            e.Handled = true;
        }

        void SetEye(string name)
        {
            int id = Control.Resources.GetIdentifier(name, "drawable", Control.Context.PackageName);
            ((EditText)Control).SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, ContextCompat.GetDrawable(Control.Context, id), null);
        }
    }
}
