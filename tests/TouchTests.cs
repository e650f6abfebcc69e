using Talmeria.Up;
using Xunit;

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
}
