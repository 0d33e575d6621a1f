/*
 * Drag handler for a sheet. It moves the target view vertically with the finger, never above minY,
 * and fades a cover from maxAlpha at minY toward zero at height. The first event of a gesture only
 * records the start point. Up or Cancel raises TouchReleased so the owner can settle the view.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;

namespace GCamator.Classes.Controllers
{
    class OnTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        public Context Context { get; set; }
        public ViewGroup Target { get; }

        private bool _isDragged;
        /// <summary>
        /// Setting false raises TouchReleased, which happens on every Up or Cancel, even when no
        /// drag began.
        /// </summary>
        private bool IsDragged
        {
            set
            {
                _isDragged = value;
                if (!IsDragged)
                    TouchReleased.Invoke();
            }
            get => _isDragged;
        }

        public event Action TouchReleased;

        private float minY;
        private float prevY;
        private float maxAlpha;
        private float height;
        private FrameLayout cover;
        public OnTouchListener(Context context, ViewGroup target, float minYVal, FrameLayout cover, float height)
        {
            Context = context;
            Target = target;
            minY = minYVal;
            this.cover = cover;
            maxAlpha = 0.85f;
            this.height = height;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if(e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
            {
                IsDragged = false;
                return true;
            }

            if (!IsDragged)
            {
                prevY = e.RawY;
                IsDragged = true;
                return true;
            }
            var currentY = e.RawY;
            // Uses raw screen Y, so the delta does not depend on the position of the view being
            // moved.
            var translate = e.RawY - prevY;
            var translationY = Target.TranslationY + translate;
            // Moves above minY are skipped, but prevY still updates, so tracking resumes from the
            // finger's new position.
            if(translationY >= minY)
            {
                Target.TranslationY = translationY;
                // Gives the percent of the way from minY to height. With minY 500 and height 2000,
                // a translation of 1250 gives 50, so the alpha becomes 0.85 * 50 / 100 = 0.425.
                var result = (translationY - minY) / (height - minY) * 100;

                cover.Alpha = maxAlpha * (100 - result) / 100;
            }

            
            prevY = currentY;
           
            return true;
        }
    }
}
