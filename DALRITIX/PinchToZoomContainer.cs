/*
 * Scales its Content by pinch. Started reads the current scale and anchors the content at its
 * top-left corner. Running adds to the scale and shifts the content so the pinched point stays
 * under the fingers. Completed saves the translation as the offset the next pinch starts from.
 */
using DALRITIX.Components;
using Xamarin.Forms;

namespace DALRITIX
{
    /// <summary>
    /// A pinch scales the Content around the pinch point, never below 1, and keeps it inside the
    /// container.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        double startScale = 1;
        double currentScale = 1;
        double xOffset;
        double yOffset;

        public PinchToZoomContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            switch (e.Status)
            {
                case GestureStatus.Started:
                    startScale = Content.Scale;
                    Content.AnchorX = 0;
                    Content.AnchorY = 0;
                    break;
                case GestureStatus.Running:
                    // e.Scale is relative to the last update, so each update adds (e.Scale - 1) ×
                    // startScale; for example, from a start scale of 2, an update of 1.1 adds 0.2.
                    currentScale = (currentScale + (e.Scale - 1) * startScale).Clamp(1, double.MaxValue);

                    // The pinch point, in the content's own coordinates, stays where it is.
                    double pointX = (-xOffset * startScale + e.ScaleOrigin.X * Content.Width) / (Content.Width * startScale);
                    double pointY = (-yOffset * startScale + e.ScaleOrigin.Y * Content.Height) / (Content.Height * startScale);
                    double targetX = xOffset - pointX * Content.Width * (currentScale - startScale);
                    double targetY = yOffset - pointY * Content.Height * (currentScale - startScale);

                    // The range -Width × (scale - 1) to 0 keeps the scaled content covering the
                    // container; at width 300 and scale 2 that range is -300 to 0.
                    Content.TranslationX = targetX.Clamp(-Content.Width * (currentScale - 1), 0);
                    Content.TranslationY = targetY.Clamp(-Content.Height * (currentScale - 1), 0);
                    Content.Scale = currentScale;
                    break;
                case GestureStatus.Completed:
                    xOffset = Content.TranslationX;
                    yOffset = Content.TranslationY;
                    break;
            }
        }
    }
}
