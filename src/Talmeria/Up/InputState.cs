using UnityEngine;

namespace Talmeria.Up {
    /// <summary>
    /// One pointer's state as Touch tracks it. Fields, not properties, because Touch changes pos
    /// in place with pos.Set.
    /// </summary>
    public class InputState {
        public enum STATE {
            NONE, CLICK_LEFT, DBCLICK_LEFT, PUSHED_LEFT, PUSHED_RELEASE_LEFT, DRAG_LEFT, DRAG_RELEASE_LEFT, RELEASE_LEFT
        }

        public enum DRAG_DIRECTION {
            NONE, UP, RIGHT, DOWN, LEFT
        }

        public STATE state;
        public float eventTime;
        /// <summary>
        /// Screen position with a top-left origin.
        /// </summary>
        public Vector2 pos = new Vector2(0, 0);
        public Vector3 originPos = new Vector3(0, 0, 0);
        public Vector3 dragStartPos = new Vector3(0, 0, 0);
        public int dragCount;
        public float dragAccSpeed;
        public float dragAvgSpeed;
        public float dragDistanceX;
        public float dragDistanceY;
        public float dragWeight;
        public DRAG_DIRECTION dragDir;

        /// <summary>
        /// Puts every field back to its default.
        /// </summary>
        public void Reset() {
            state = STATE.NONE;
            eventTime = 0;
            pos = new Vector2(0, 0);
            originPos = new Vector3(0, 0, 0);
            dragStartPos = new Vector3(0, 0, 0);
            dragCount = 0;
            dragAccSpeed = 0;
            dragAvgSpeed = 0;
            dragDistanceX = 0;
            dragDistanceY = 0;
            dragWeight = 0;
            dragDir = DRAG_DIRECTION.NONE;
        }
    }
}           // end of namespace
