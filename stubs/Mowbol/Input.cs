/*
 * Small working replacement of the maker's input framework (own code, written from its callers):
 * the touch screen's strokes become drag and flick calls on the current panel. Touch points are
 * screen pixels with y growing downward; a flick's velocity is its stroke's speed on each axis in
 * pixels per frame, and its direction the stroke's unit vector.
 */
using System;
using Mowbol.Unity.Core.Director;
using Mowbol.Unity.InputManagement.Interfaces;
using UnityEngine;

namespace Mowbol.Unity.InputManagement.Interfaces
{
    public interface IScrollable
    {
        void Scroll(Vector2 delta);
    }

    public interface IDraggable
    {
        void StartDrag(Vector2 delta);

        void Drag(Vector2 delta);

        void EndDrag(Vector2 delta);

        void Flick(Vector2 delta);
    }
}

namespace Mowbol.Unity.InputManagement
{
    public static class InputManager
    {
        #region Constants

        private const float TOUCH_DEPTH = 1f;

        #endregion

        #region Fields

        public static Camera CurrentCamera;
        public static Vector2 FlickVelocity;
        public static Vector2 FlickDirection;
        public static Vector3 TouchHitPosition;
        private static Vector2 _strokeStart;
        private static Vector2 _lastPoint;
        private static int _strokeStartFrame;
        private static bool _flickEnded;

        #endregion

        #region Properties

        private static IDraggable Draggable
        {
            get { return DirectorBase.Navigation == null ? null : DirectorBase.Navigation.CurrentPanel as IDraggable; }
        }

        #endregion

        #region Methods(Public)

        public static void ForcefullyEndFlick()
        {
            _flickEnded = true;
        }

        public static void TouchBegan(Vector2 point)
        {
            _strokeStart = _lastPoint = point;
            _strokeStartFrame = Time.frameCount;
            _flickEnded = false;
            Hit(point);
            if (Draggable != null)
            {
                Draggable.StartDrag(Vector2.zero);
            }
        }

        public static void TouchMoved(Vector2 point)
        {
            var delta = point - _lastPoint;
            _lastPoint = point;
            Hit(point);
            if (Draggable != null)
            {
                Draggable.Drag(delta);
            }
        }

        public static void TouchEnded(Vector2 point)
        {
            var stroke = point - _strokeStart;
            var frames = Math.Max(1, Time.frameCount - _strokeStartFrame);
            FlickVelocity = new Vector2(Math.Abs(stroke.x) / frames, Math.Abs(stroke.y) / frames);
            FlickDirection = stroke.magnitude > 0 ? stroke / stroke.magnitude : Vector2.zero;
            Hit(point);
            if (Draggable == null)
            {
                return;
            }

            Draggable.EndDrag(point - _lastPoint);
            if (!_flickEnded)
            {
                Draggable.Flick(stroke);
            }
        }

        #endregion

        #region Methods(Private)

        private static void Hit(Vector2 point)
        {
            if (CurrentCamera != null)
            {
                TouchHitPosition = CurrentCamera.ScreenToWorldPoint(new Vector3(point.x, Screen.height - point.y, TOUCH_DEPTH));
            }
        }

        #endregion
    }
}
