/*
 * Checks BackgroundManager on a court that Program.Start brings up in time-attack mode from
 * freshly published bundles. xUnit builds a new instance for each test, so the constructor gives
 * every test its own engine and court. The tests cover where loading places the stand, effects,
 * rim and lightmaps; the stand rising and returning together with the rim; the rim-net goal checks
 * and the fever effect; and the order in which goal checks record a passing ball.
 */
using System.Linq;
using Talmeria.Up;
using UnityEngine;
using Xunit;

public class CourtTests
{
	BackgroundManager court;

	public CourtTests()
	{
		// Start returns a bool, so a failed start fails the test here, before any court lookup.
		Assert.True(Program.Start(GameMode.TimeAttack, Engine.Bundles(Engine.Fresh())));
		court = Singleton<BackgroundManager>.Instance;
	}

	[Fact]
	public void LoadPlacesTheCourtFromTheBundles()
	{
		GameObject stand = GameObject.Find("ballstand_01");
		Assert.False(stand.transform.FindChild("Fever_Fx").gameObject.activeSelf);
		Assert.Same(stand.transform.FindChild("ballstand_03"), court.dunkEffect.transform.parent);
		// The position is compared with Vector3's == operator rather than Assert.Equal.
		Assert.True(new Vector3(0, 300, 373) == court.dunkEffect.transform.localPosition);
		Assert.Equal(2, court.dunkEffectParticle.Count);
		Assert.All(court.dunkEffectParticle, particle => Assert.False(particle.isPlaying));
		Assert.All(GameObject.Find("background_01").GetComponentsInChildren<SetLightmapsManually>(true), light => Assert.True(light.m_setLightmapArray && light.m_setLightmapValues));
		// 305 is the rim height with the stand at rest. The stand test below adds the stand's rise
		// to it.
		Assert.Equal(305, court.rimnetObj.transform.position.y);
		Assert.Equal("L1-min", court.minObj.name);
		Assert.Equal("L1-max", court.maxObj.name);
		Assert.Same(Resources.Load("Skybox/background_01"), RenderSettings.skybox);
	}

	[Fact]
	public void StandMovesAndReturnsWithTheRim()
	{
		Transform stand = GameObject.Find("ballstand_01").transform;
		string[] moving = { "ballstand_02", "ballstand_03", "ballstand_backboard" };

		court.BallStandRandomMove();
		float height = stand.FindChild("ballstand_02").position.y;
		// The random rise lies between 0 and 60. For example, a rise of 42 puts all three moving
		// parts at 42 and the rim at 305 + 42 = 347.
		Assert.InRange(height, 0, 60);
		Assert.All(moving, part => Assert.Equal(height, stand.FindChild(part).position.y));
		Assert.Equal(305 + height, court.rimnetObj.transform.position.y);

		court.BallStandDefaultMove();
		Assert.All(moving, part => Assert.Equal(0, stand.FindChild(part).position.y));
		Assert.Equal(305, court.rimnetObj.transform.position.y);
	}

	[Fact]
	public void RimnetChecksAndFeverEffectSwitch()
	{
		GameObject check2 = court.rimnetObj.transform.FindChild("GoalCheck2").gameObject;
		// GoalCheck2 is switched off by hand, so the test can see RimnetColliderActive switch it
		// back on. After load, check 1 is on and check 3 is off.
		check2.SetActive(false);
		Assert.True(court.GetRimnetActiveState(1));
		Assert.False(court.GetRimnetActiveState(2));
		Assert.False(court.GetRimnetActiveState(3));
		court.RimnetColliderActive();
		Assert.True(court.GetRimnetActiveState(2));

		GameObject fever = GameObject.Find("ballstand_01").transform.FindChild("Fever_Fx").gameObject;
		court.FeverFxActive(true);
		Assert.True(fever.activeSelf);
		court.FeverFxActive(false);
		Assert.False(fever.activeSelf);
	}

	[Fact]
	public void GoalChecksRecordTheBallPassingInOrder()
	{
		AssetBundleManager bundles = Singleton<AssetBundleManager>.Instance;
		Collider ball = bundles.AssetInstantiate("ball", "ball_01").GetComponent<Collider>();
		Collider wall = Host.Build("Wall", ":Collider").GetComponent<Collider>();
		Transform rim = court.rimnetObj.transform;

		rim.FindChild("GoalCheck1").gameObject.SendMessage("OnTriggerEnter", ball);
		// The wall enters between the two ball hits. Only the ball's own Ball component records a
		// check, and it stores the names in the order the ball entered them.
		rim.FindChild("GoalCheck2").gameObject.SendMessage("OnTriggerEnter", wall);
		rim.FindChild("GoalCheck2").gameObject.SendMessage("OnTriggerEnter", ball);

		Assert.Equal(new[] { "GoalCheck1", "GoalCheck2" }, ball.GetComponent<Ball>().collisionName);
		// A new ball instance starts with an empty list, so the record belongs to each instance
		// and not to the asset.
		Assert.Empty(bundles.AssetInstantiate("ball", "ball_01").GetComponent<Ball>().collisionName);
	}
}
