using Talmeria.Up;
using Xunit;
using S = Talmeria.Up.InputState.STATE;
using D = Talmeria.Up.InputState.DRAG_DIRECTION;

public class TouchTests
{
	[Fact]
	public void ModernPressDragAndReleaseToTheRight()
	{
		Engine.Fresh();
		Touch touch = Singleton<Touch>.Instance;

		Engine.Frame(true, 100, 500);
		Assert.Equal(InputState.STATE.CLICK_LEFT, touch.CurrentState.state);
		Engine.Frame(true, 200, 500);
		Assert.Equal(InputState.STATE.DRAG_LEFT, touch.CurrentState.state);
		Engine.Frame(false, 300, 500);
		Assert.Equal(InputState.STATE.DRAG_RELEASE_LEFT, touch.CurrentState.state);
		Assert.Equal(InputState.DRAG_DIRECTION.RIGHT, touch.CurrentState.dragDir);
	}

	/// <summary>A touch past the first pair window (Time.time and the last click start at 0).</summary>
	static Touch Fresh(Touch.TouchMode mode, float weight)
	{
		Engine.Fresh();
		Touch touch = Singleton<Touch>.Instance;
		touch.CurTouchMode = mode;
		touch.DragSens.weight = weight;
		Engine.Frame(false, 500, 1000, 1);
		return touch;
	}

	/// <summary>One frame, then its state and the weight every frame carries.</summary>
	static InputState Step(Touch touch, bool held, float x, float y, S expected, float seconds = 1.0f / 60)
	{
		Engine.Frame(held, x, y, seconds);
		Assert.Equal(expected, touch.CurrentState.state);
		Assert.Equal(touch.DragSens.weight, touch.CurrentState.dragWeight);
		return touch.CurrentState;
	}

	[Fact]
	public void ModernTapHoldAndDrag()
	{
		Touch touch = Fresh(Touch.TouchMode.MODERN, 0.5f);

		Step(touch, true, 500, 1000, S.CLICK_LEFT);
		Step(touch, true, 500, 1000, S.NONE);
		Step(touch, false, 500, 1000, S.RELEASE_LEFT);
		Step(touch, false, 500, 1000, S.NONE, 0.1f);

		// The second press of a quick pair is held the same 0.13 s before it pushes.
		Step(touch, true, 500, 1000, S.CLICK_LEFT);
		Step(touch, true, 500, 1000, S.NONE, 0.1f);
		Step(touch, true, 500, 1000, S.PUSHED_LEFT, 0.05f);
		Step(touch, false, 500, 1000, S.PUSHED_RELEASE_LEFT);
		touch.DragSens.weight = 2;
		Step(touch, false, 500, 1000, S.NONE, 1);

		// A long press drags past 3% of the height (1920), 57.6 px, and starts as DOWN whichever way it went.
		Step(touch, true, 500, 1000, S.CLICK_LEFT);
		Step(touch, true, 500, 1000, S.NONE, 0.1f);
		Step(touch, true, 500, 1000, S.PUSHED_LEFT, 0.05f);
		Step(touch, true, 500, 1050, S.PUSHED_LEFT);
		Assert.Equal(D.DOWN, Step(touch, true, 500, 1100, S.DRAG_LEFT).dragDir);
		Step(touch, false, 500, 1100, S.DRAG_RELEASE_LEFT);
		Step(touch, false, 500, 1100, S.NONE, 1);

		// 3% of the shorter side (1080) is 32.4 px.
		Step(touch, true, 500, 1000, S.CLICK_LEFT);
		Step(touch, true, 530, 1000, S.NONE);
		InputState started = Step(touch, true, 540, 1000, S.DRAG_LEFT);
		Assert.Equal(D.RIGHT, started.dragDir);
		Assert.Equal(40, started.dragDistanceX);
		InputState moved = Step(touch, true, 550, 990, S.DRAG_LEFT);
		Assert.Equal(10, moved.dragDistanceX);
		Assert.Equal(10, moved.dragDistanceY);
		// Past 70% of the threshold from the anchor the frame keeps its movement.
		Assert.Equal(30, Step(touch, true, 580, 990, S.DRAG_LEFT).dragDistanceX);
		// From the anchor (540, 1000) the release point lies below, though the drag went right.
		Assert.Equal(D.DOWN, Step(touch, false, 540, 900, S.DRAG_RELEASE_LEFT).dragDir);
	}

	[Fact]
	public void ClassicDoubleClickPushAndDrag()
	{
		Touch touch = Fresh(Touch.TouchMode.CLASSIC, 0.5f);

		Step(touch, true, 500, 1000, S.CLICK_LEFT);
		Step(touch, true, 500, 1000, S.PUSHED_LEFT);
		Step(touch, false, 500, 1000, S.RELEASE_LEFT);
		Step(touch, true, 500, 1000, S.DBCLICK_LEFT, 0.2f);

		// The first held frame pushes however far it moved; 3% of the height (1920) is 57.6 px.
		Step(touch, true, 500, 900, S.PUSHED_LEFT);
		Step(touch, true, 500, 850, S.PUSHED_LEFT);
		InputState drag = Step(touch, true, 520, 840, S.DRAG_LEFT);
		Assert.Equal(20, drag.dragDistanceX);
		Assert.Equal(60, drag.dragDistanceY);
		// Measured from the press point (500, 1000), not from the last frame, the turn to the right still reads DOWN.
		Assert.Equal(D.DOWN, Step(touch, true, 600, 860, S.DRAG_LEFT).dragDir);
	}

	[Fact]
	public void DragDirections()
	{
		Touch touch = Fresh(Touch.TouchMode.MODERN, 1);
		// Degrees clockwise from up, each band edge tried a degree either side.
		var moves = new[] { (0, D.UP), (180, D.DOWN), (-90, D.LEFT), (44, D.UP), (46, D.RIGHT), (134, D.RIGHT), (136, D.DOWN), (-44, D.UP), (-46, D.LEFT), (-134, D.LEFT), (-136, D.DOWN) };

		foreach (var (angle, dir) in moves)
		{
			double radians = angle * System.Math.PI / 180;
			Engine.Frame(false, 500, 1000, 1);
			Engine.Frame(true, 500, 1000);
			Engine.Frame(true, 500 + (float)(100 * System.Math.Sin(radians)), 1000 + (float)(100 * System.Math.Cos(radians)));
			Assert.Equal(dir, touch.CurrentState.dragDir);
		}
	}
}
