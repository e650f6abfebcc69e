/*
 * Turns the left mouse button or a single touch into per-frame input states that other code reads
 * through this singleton. Each frame Update picks UpdateModern or UpdateClassic by CurTouchMode,
 * and both run one press, held, release or idle branch that writes the shared curState (state,
 * timing, positions, drag distances and direction) and refreshes its drag weight. Held input moves
 * curState from a click into push or drag states, and GetDragAngle with GetDragDir turn the drag
 * start and current point into one of four directions. CLICK_LEFT, DBCLICK_LEFT and the release
 * states last a single frame, so readers must poll every frame.
 */
using UnityEngine;

namespace Talmeria.Up {
    /// <summary>
    ///   터치에 대한 기능 처리
    /// </summary>
    public class Touch : Singleton<Touch> {
        #region constant variable declaration

        /// <summary>
        /// Seconds allowed between two presses for them to pair as a double click; the pairing is
        /// checked against lastLeftClick.eventTime.
        /// </summary>
        private const float DB_CLICK_TIME = 0.25f;

        /// <summary>
        /// Fraction of a screen side a point must move to count as a drag; on a 1920x1080 screen
        /// Mathf.Min picks 1080, giving 1080 * 0.03 = 32.4 pixels.
        /// </summary>
        private const float DRAG_DISTANCE_RATE = 0.03f;

        /// <summary>
        /// Seconds a modern-mode press must be held without dragging before it becomes PUSHED_LEFT;
        /// classic mode does not read it.
        /// </summary>
        private const float PUSHED_TIME = 0.13f;

        #endregion

        #region variable declaration        



        /// <summary>
        /// Earliest time the drag start point may be moved forward on elapsed time alone; it starts
        /// at 0 and is not cleared on a new press.
        /// </summary>
        private float startPosUpdateTime = 0;

        /// <summary>
        /// The one state object rewritten every frame and read back through CurrentState and the
        /// Is... properties.
        /// </summary>
        private InputState curState = new InputState();

        /// <summary>
        /// Only its eventTime is used: the time of the last press that could open a double click,
        /// or 0 once a pair has been recognised.
        /// </summary>
        private InputState lastLeftClick = new InputState();

        private DragSensitive dragSens = new DragSensitive();

        public DragSensitive DragSens { get { return dragSens; } }

        public bool IsKeyBlock {
            get; set;
        }

        public enum TouchMode {
            MODERN, CLASSIC
        }

        /// <summary>
        /// An unset CurTouchMode reads as MODERN, the enum's first value.
        /// </summary>
        public TouchMode CurTouchMode {
            get; set;
        }


        #endregion

        #region method

        /// <summary>
        /// 매 프레임 마다 처리
        /// </summary>    
        void Update()
        {

            switch (CurTouchMode) {
                case TouchMode.CLASSIC:
                    UpdateClassic();
                    break;
                case TouchMode.MODERN:
                    UpdateModern();
                    break;
            }
        }

        void UpdateModern() {
            // GetMouseButtonDown is tested before GetMouseButton because both are true on the
            // press frame; this order makes that frame a click and leaves held handling to later
            // frames.
            if (Input.GetMouseButtonDown(0)) {
                // Both branches set CLICK_LEFT in modern mode and differ only in the stored
                // timestamp: presses at 1.00 s and 1.20 s pass 1.00 + 0.25 > 1.20, the stamp drops
                // to 0, and a third press at 1.40 s starts a new pair instead of chaining.
                if (lastLeftClick.eventTime + DB_CLICK_TIME > Time.time) {
                    curState.Reset();
                    curState.state = InputState.STATE.CLICK_LEFT;
                    curState.eventTime = Time.time;
                    // pos flips y to a top-left origin, so on a 1080-high screen a mouse y of 100
                    // is stored as 980, while originPos and dragStartPos keep Unity's bottom-left
                    // mouse coordinates.
                    curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    curState.originPos = Input.mousePosition;
                    // dragStartPos begins at the press point and is later moved forward by the
                    // direction and timer rules of the drag branches.
                    curState.dragStartPos = Input.mousePosition;

                    lastLeftClick.eventTime = 0;
                }
                else {
                    curState.Reset();
                    curState.state = InputState.STATE.CLICK_LEFT;
                    curState.eventTime = Time.time;
                    curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    curState.originPos = Input.mousePosition;
                    curState.dragStartPos = Input.mousePosition;

                    lastLeftClick.eventTime = Time.time;
                }
            }
            else if (Input.GetMouseButton(0)) {

                // Drag Ready
                if (curState.state == InputState.STATE.CLICK_LEFT || curState.state == InputState.STATE.NONE) {
                    // While the press is still a click or an undecided hold, originPos is still
                    // the press point, so this measures total movement since the press.
                    float dist = Vector3.Distance(curState.originPos, Input.mousePosition);
                    // Movement wins over the hold timer, so a press that travels past the
                    // threshold within 0.13 s goes straight to DRAG_LEFT.
                    if (dist > Mathf.Min(Screen.width, Screen.height) * DRAG_DISTANCE_RATE) {
                        curState.dragCount++;
                        // dragAccSpeed is set to the seconds since the previous event and
                        // dragAvgSpeed divides it by the count: a 0.05 s gap on the third sample
                        // gives 0.05 / 3 ≈ 0.0167.
                        curState.dragAccSpeed = Time.time - curState.eventTime;
                        curState.dragAvgSpeed = curState.dragAccSpeed / curState.dragCount;
                        curState.state = InputState.STATE.DRAG_LEFT;
                        curState.eventTime = Time.time;
                        curState.dragDistanceX = Input.mousePosition.x - curState.originPos.x;
                        // X grows to the right and Y is origin minus current, so Y grows as the
                        // point moves down, in step with pos; moving from y 500 to 470 gives +30.
                        curState.dragDistanceY = curState.originPos.y - Input.mousePosition.y;
                        curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                        // originPos becomes the current point, so later distances are per-frame
                        // deltas rather than totals from the press.
                        curState.originPos = Input.mousePosition;

                        // 드래그 sensitivity
                        if (Vector3.Distance(curState.originPos, curState.dragStartPos) > Mathf.Min(Screen.width, Screen.height) * DRAG_DISTANCE_RATE * 0.7f) {
                            // Direction is only recomputed once the point is more than 0.7 of the
                            // drag threshold from dragStartPos, 22.68 pixels on a 1080-high
                            // screen, so small jitter keeps the previous dragDir.
                            float dragAngle = GetDragAngle(curState);
                            InputState.DRAG_DIRECTION newDir = GetDragDir(dragAngle);

                            // 방향 새로 설정
                            if (curState.dragDir != newDir) {
                                // Rebasing on a turn makes later angles measure the new leg of the
                                // drag instead of the whole path since the press.
                                curState.dragStartPos = Input.mousePosition;
                            }

                            // 시간 초과
                            if (startPosUpdateTime < Time.time) {
                                curState.dragStartPos = Input.mousePosition;
                                // At most every 0.1 s the start point also follows the pointer, so
                                // the angle reflects recent motion; this timer is shared by every
                                // drag.
                                startPosUpdateTime = Time.time + 0.1f;
                            }

                            curState.dragDir = newDir;
                        }
                    }
                    else if (curState.eventTime + PUSHED_TIME <= Time.time) {
                        // The hold is timed from this press, so the second tap of a pair is held
                        // the same 0.13 s as a first one.
                        curState.state = InputState.STATE.PUSHED_LEFT;
                        // Restarting the clock and origin here makes the later push-to-drag test
                        // measure from where the hold was recognised.
                        curState.eventTime = Time.time;
                        curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                        curState.originPos = Input.mousePosition;
                    }
                    else {
                        // NONE keeps eventTime and originPos from the press, so the next held
                        // frame retests both distance and hold time.
                        curState.state = InputState.STATE.NONE;
                    }
                }

                // End push
                else if (curState.state == InputState.STATE.PUSHED_LEFT) {
                    float dist = Vector3.Distance(curState.originPos, Input.mousePosition);
                    // From a push the threshold uses Screen.height alone: on a 1080x1920 portrait
                    // screen that is 57.6 pixels, against 32.4 for a drag straight from a click.
                    if (dist > Screen.height * DRAG_DISTANCE_RATE) {
                        curState.dragCount++;
                        curState.dragAccSpeed = Time.time - curState.eventTime;
                        curState.dragAvgSpeed = curState.dragAccSpeed / curState.dragCount;
                        curState.state = InputState.STATE.DRAG_LEFT;
                        curState.eventTime = Time.time;
                        curState.dragDistanceX = Input.mousePosition.x - curState.originPos.x;
                        curState.dragDistanceY = curState.originPos.y - Input.mousePosition.y;
                        curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                        curState.originPos = Input.mousePosition;
                        // A drag that starts from a push takes DOWN without computing an angle,
                        // until the sensitivity rule recomputes it on a later move.
                        curState.dragDir = InputState.DRAG_DIRECTION.DOWN;
                    }
                }

                // End drag
                else if (curState.state == InputState.STATE.DRAG_LEFT) {
                    // 모바일 터치 화면 인텐시브한 사용의 경우 이동이 없더라도 이와같은 조건을 충족하여 드래깅오류발생 ///
                    if (curState.originPos != Input.mousePosition) {
                        curState.dragCount++;
                        curState.dragAccSpeed = Time.time - curState.eventTime;
                        curState.dragAvgSpeed = curState.dragAccSpeed / curState.dragCount;
                        curState.eventTime = Time.time;
                        curState.dragDistanceX = Input.mousePosition.x - curState.originPos.x;
                        curState.dragDistanceY = curState.originPos.y - Input.mousePosition.y;
                        curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                        curState.originPos = Input.mousePosition;

                        // 드래그 sensitivity
                        if (Vector3.Distance(curState.originPos, curState.dragStartPos) > Mathf.Min(Screen.width, Screen.height) * DRAG_DISTANCE_RATE * 0.7f) {
                            float dragAngle = GetDragAngle(curState);
                            InputState.DRAG_DIRECTION newDir = GetDragDir(dragAngle);

                            // 방향 새로 설정
                            if (curState.dragDir != newDir) {
                                curState.dragStartPos = Input.mousePosition;
                            }

                            // 시간 초과
                            if (startPosUpdateTime < Time.time) {
                                curState.dragStartPos = Input.mousePosition;
                                startPosUpdateTime = Time.time + 0.1f;
                            }

                            curState.dragDir = newDir;
                        }
                    }
                    else {
                        // With no movement the state stays DRAG_LEFT but the per-frame distances
                        // read zero, and eventTime is kept so the next gap spans the pause.
                        curState.dragDistanceX = 0;
                        curState.dragDistanceY = 0;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0)) {
                if (curState.state == InputState.STATE.DRAG_LEFT) {
                    // Setting originPos to the release point first makes the final direction span
                    // from dragStartPos to where the button was let go.
                    curState.originPos = Input.mousePosition;

                    float dragAngle = GetDragAngle(curState);
                    curState.state = InputState.STATE.DRAG_RELEASE_LEFT;
                    curState.dragDir = GetDragDir(dragAngle);
                }
                else if (curState.state == InputState.STATE.PUSHED_LEFT) {
                    curState.state = InputState.STATE.PUSHED_RELEASE_LEFT;
                }
                else {
                    // A release from CLICK_LEFT or NONE, before any push or drag, reports as a
                    // plain RELEASE_LEFT.
                    curState.state = InputState.STATE.RELEASE_LEFT;
                }
                curState.eventTime = Time.time;
                curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                curState.originPos = Input.mousePosition;
            }
            else {
                // Idle frames clear only the state; positions and drag values keep what the last
                // active frame wrote.
                curState.state = InputState.STATE.NONE;
            }

            // dragWeight is refreshed on every frame, idle ones included, whichever branch ran.
            curState.dragWeight = dragSens.GetDragWeight();
        }

        /// <summary>
        /// Classic mode differs from modern: a quick second press gives DBCLICK_LEFT, any held
        /// frame after the press becomes PUSHED_LEFT without waiting for PUSHED_TIME, drag
        /// direction is recomputed on every move, and a push ends in RELEASE_LEFT.
        /// </summary>
        void UpdateClassic() {
            if (Input.GetMouseButtonDown(0)) {
                if (lastLeftClick.eventTime + DB_CLICK_TIME > Time.time) {
                    curState.Reset();
                    curState.state = InputState.STATE.DBCLICK_LEFT;
                    curState.eventTime = Time.time;
                    curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    curState.originPos = Input.mousePosition;
                    curState.dragStartPos = Input.mousePosition;

                    // Clearing the stamp stops a third quick press from forming a second double
                    // click with the second press.
                    lastLeftClick.eventTime = 0;
                }
                else {
                    curState.Reset();
                    curState.state = InputState.STATE.CLICK_LEFT;
                    curState.eventTime = Time.time;
                    curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    curState.originPos = Input.mousePosition;
                    curState.dragStartPos = Input.mousePosition;

                    lastLeftClick.eventTime = Time.time;
                }
            }
            else if (Input.GetMouseButton(0)) {
                if (curState.state == InputState.STATE.PUSHED_LEFT) {
                    float dist = Vector3.Distance(curState.originPos, Input.mousePosition);
                    if (dist > Screen.height * DRAG_DISTANCE_RATE) {
                        curState.dragCount++;
                        curState.dragAccSpeed = Time.time - curState.eventTime;
                        curState.dragAvgSpeed = curState.dragAccSpeed / curState.dragCount;
                        curState.state = InputState.STATE.DRAG_LEFT;
                        curState.eventTime = Time.time;
                        curState.dragDistanceX = Input.mousePosition.x - curState.originPos.x;
                        curState.dragDistanceY = curState.originPos.y - Input.mousePosition.y;
                        curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                        curState.originPos = Input.mousePosition;
                    }
                }
                else if (curState.state == InputState.STATE.DRAG_LEFT) {
                    // 모바일 터치 화면 인텐시브한 사용의 경우 이동이 없더라도 이와같은 조건을 충족하여 드래깅오류발생 ///
                    if (curState.originPos != Input.mousePosition) {
                        curState.dragCount++;
                        curState.dragAccSpeed = Time.time - curState.eventTime;
                        curState.dragAvgSpeed = curState.dragAccSpeed / curState.dragCount;
                        curState.eventTime = Time.time;
                        curState.dragDistanceX = Input.mousePosition.x - curState.originPos.x;
                        curState.dragDistanceY = curState.originPos.y - Input.mousePosition.y;
                        curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                        curState.originPos = Input.mousePosition;
                        // dragStartPos is only set on the press in this mode, so the angle always
                        // spans from the press point to the current point.
                        float dragAngle = GetDragAngle(curState);
                        curState.dragDir = GetDragDir(dragAngle);
                    }
                    else {
                        curState.dragDistanceX = 0;
                        curState.dragDistanceY = 0;
                    }
                }
                else {
                    // CLICK_LEFT, DBCLICK_LEFT, NONE and any other held state land here, so the
                    // frame after a press already reads as PUSHED_LEFT.
                    curState.state = InputState.STATE.PUSHED_LEFT;
                    curState.dragDistanceX = 0;
                    curState.dragDistanceY = 0;
                    curState.eventTime = Time.time;
                    curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    curState.originPos = Input.mousePosition;
                }
            }
            else if (Input.GetMouseButtonUp(0)) {
                if (curState.state == InputState.STATE.DRAG_LEFT) {
                    curState.originPos = Input.mousePosition;

                    float dragAngle = GetDragAngle(curState);
                    curState.state = InputState.STATE.DRAG_RELEASE_LEFT;
                    curState.dragDir = GetDragDir(dragAngle);
                }
                else {
                    // Releases after a push also land here; classic mode never produces
                    // PUSHED_RELEASE_LEFT.
                    curState.state = InputState.STATE.RELEASE_LEFT;
                }
                curState.eventTime = Time.time;
                curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                curState.originPos = Input.mousePosition;
            }
            else {
                curState.state = InputState.STATE.NONE;
            }

            curState.dragWeight = dragSens.GetDragWeight();
        }

        protected float GetDragAngle(InputState state) {
            // The first vector is always (0, -1), since both points share x and differ by one in
            // y; the second runs from originPos back to dragStartPos, the reverse of the drag's
            // movement, and Util.GetAngle compares the two.
            Vector2 startVect = new Vector2(state.dragStartPos.x, state.dragStartPos.y - 1) - Util.Vector3To2(state.dragStartPos);
            Vector2 endVect = Util.Vector3To2(state.dragStartPos) - Util.Vector3To2(state.originPos);

            return Util.GetAngle(startVect, endVect);
        }

        protected InputState.DRAG_DIRECTION GetDragDir(float dragAngle) {
            // At the edges, exactly 45 gives RIGHT, -45 gives UP, 135 gives DOWN and -135 gives
            // LEFT, because -135 fails the strict < -135 test.
            InputState.DRAG_DIRECTION curDir;
            // The bands are: UP [-45, 45), RIGHT [45, 135), DOWN at or above 135 or below -135,
            // and LEFT [-135, -45). Any angle that fails every test, NaN included, lands on LEFT.
            if (dragAngle >= -45 && dragAngle < 45)             // 상
            {
                curDir = InputState.DRAG_DIRECTION.UP;
            }
            else if (dragAngle >= 45 && dragAngle < 135)        // 우
            {
                curDir = InputState.DRAG_DIRECTION.RIGHT;
            }
            else if (dragAngle >= 135 || dragAngle < -135)      // 하
            {
                curDir = InputState.DRAG_DIRECTION.DOWN;
            }
            else                                                // 좌
            {
                curDir = InputState.DRAG_DIRECTION.LEFT;
            }

            return curDir;
        }

        #endregion

        #region getter & setter

        /// <summary>
        /// 현재 터치 상태를 리턴한다.
        /// </summary>
        public InputState CurrentState {
            // Reflects whatever the last Update wrote into curState.
            get { return curState; }
        }

        /// <summary>
        /// 단계 클릭 여부를 리턴한다.
        /// </summary>
        public bool IsClickLeft {
            // True only on the press frame: in modern mode for every press, in classic mode for a
            // press that did not form a double click.
            get { return curState.state == InputState.STATE.CLICK_LEFT; }
        }

        /// <summary>
        /// 더블클릭 여부를 리턴한다.
        /// </summary>
        public bool IsDoubleClickLeft {
            get {
                // Only classic mode sets DBCLICK_LEFT, so this stays false in modern mode.
                return curState.state == InputState.STATE.DBCLICK_LEFT;
            }
        }

        /// <summary>
        /// 푸쉬 여부를 리턴한다.
        /// </summary>
        public bool IsPushedLeft {
            get {
                // In classic mode this is true from the frame after a press until a drag or
                // release; in modern mode only after 0.13 s of holding without dragging.
                return curState.state == InputState.STATE.PUSHED_LEFT;
            }
        }

        /// <summary>
        /// 단계 드래그 여부를 리턴한다.
        /// </summary>
        public bool IsDragLeft {
            get {
                // Stays true through motionless frames of a drag, when the per-frame distances
                // read zero.
                return curState.state == InputState.STATE.DRAG_LEFT;
            }
        }

        /// <summary>
        /// 단계 Release 여부를 리턴한다.
        /// </summary>
        public bool IsReleaseLeft {
            get {
                // False on frames that end a drag, and in modern mode a push, since those report
                // DRAG_RELEASE_LEFT or PUSHED_RELEASE_LEFT.
                return curState.state == InputState.STATE.RELEASE_LEFT;
            }
        }


        #endregion
    }
}           // end of namespace
