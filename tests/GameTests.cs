/*
 * Plays the game through the same Build and Play the console host uses and checks what the scene
 * holds at given moments of game time. Time runs at 60 frames a second, so each Play(s) advances
 * round(s * 60) frames and a timing check can be traced to a frame count. State is looked up again
 * by name or type because reloads replace the objects; a reference held across a reload then
 * compares equal to null through the stub's ==. Deleting the stored preferences before each test
 * makes every high score start from the default 0.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Each test starts the game afresh through the start's own scene and plays it as a player does.
// The tests of one class run one after another, as the stand-in is shared.
public class GameTests
{
	public GameTests()
	{
		File.Delete("playerprefs.txt");
		Application.Start(Program.Build);
	}
	
	/// <summary>
	/// Each of these looks up again on every use, so it follows the objects a reload makes.
	/// </summary>
	static GameManagerScript Gms => GameObject.Find("_World").GetComponent<GameManagerScript>();
	static Transform Bird => GameObject.Find("Bird").transform;
	static Enemy[] Saucers => Object.FindObjectsOfType<Enemy>();
	static int Lives => Gms.lives.Count(life => life != null);
	
	static void Until(Func<bool> done)
	{
		while(!done())
		{
			// Bounds the wait by game time: at about a minute the game sets timeScale to 0, time
			// stops, and without this the loop would never end.
			Assert.True(Time.time < 60, "not reached before the hosting check");
			Program.Play(0);
		}
	}
	
	static void Key()
	{
		Input.anyKeyDown = true;
		Program.Play(0);
	}
	
	// Jumps as a saucer at hover height comes near from the left.
	static void JumpIntoSaucer()
	{
		// Below 40 means the saucer has come down from its start at 50 to hover height; between
		// -30 and -22 degrees it is left of the bird, and the 1.2 s after the one-frame tap cover
		// the jump.
		Until(() => Saucers.Any(s => s.transform.localPosition.y < 40 && Program.Angle(s.transform) is > -30 and < -22));
		Program.Play(0, 400, 500);
		Program.Play(1.2f);
	}
	
	[Fact]
	public void SaucersSpawnSoonerEachTime()
	{
		// With spawnTime 20: none at 19.9 s, one at 20.1 s, still one at 37.9 s, two at 38.2 s, so
		// the second comes about 18 s after the first.
		Program.Play(19.9f);
		Assert.Empty(Saucers);
		Program.Play(0.2f);
		Assert.Single(Saucers);
		Program.Play(17.8f);
		Assert.Single(Saucers);
		Program.Play(0.3f);
		Assert.Equal(2, Saucers.Length);
	}
	
	[Fact]
	public void TouchesSteerTheWorldAndEaseBack()
	{
		Transform house = GameObject.Find("01").transform;
		// House 01 starts at 60; half a second of touch at x 100 pushes it past 70.
		Program.Play(0.5f, 100, 100);
		Assert.False(GameObject.Find("Controls").GetComponent<Image>().enabled);
		Assert.NotEqual(Quaternion.identity, Bird.rotation);
		Assert.True(Program.Angle(house) > 70);
		Program.Play(3);
		float stopped = Program.Angle(house);
		Program.Play(1);
		Assert.Equal(stopped, Program.Angle(house));
		Program.Play(0.5f, 700, 100);
		Assert.True(Program.Angle(house) < stopped - 10);
	}
	
	[Fact]
	public void TapLiftsTheBirdWhichLandsWithAnEffect()
	{
		// A one-frame tap; 0.3 s later the bird is above 30, and by 1.3 s it is back at exactly
		// the ground height.
		Program.Play(0, 400, 500);
		Program.Play(0.3f);
		Assert.True(Bird.position.y > 30);
		Program.Play(1);
		Assert.Equal(12.124f, Bird.position.y);
		LandingEffect effect = Object.FindObjectsOfType<LandingEffect>().Single();
		Assert.Equal(GameObject.Find("_World").transform, effect.transform.parent);
		Program.Play(2.1f);
		Assert.True(effect == null);
	}
	
	[Fact]
	public void SaucerBeamsAHouseUp()
	{
		Until(() => Gms.warningSign.enabled);
		Enemy saucer = Saucers.Single();
		// The attacked house is the one whose target collider is turned off.
		Building house = Object.FindObjectsOfType<Building>().Single(b => !b.target.GetComponent<Collider>().enabled);
		// The house outlasts 13.5 s of the attack and is gone within one more second.
		Program.Play(13.5f);
		Assert.True(house != null);
		Assert.Equal(3, Lives);
		Program.Play(1);
		Assert.True(house == null);
		Assert.Equal(2, Lives);
		Assert.False(Gms.warningSign.enabled);
		Program.Play(2.5f);
		Assert.True(saucer == null);
	}
	
	[Fact]
	public void BirdHitsASaucerAndSparesItsHouse()
	{
		Until(() => Saucers.Any(s => s.targetRenderer != null));
		Enemy saucer = Saucers.Single();
		Renderer house = saucer.targetRenderer;
		Assert.NotEqual(Color.white, house.material.color);
		// Steps one frame at a time until the marked house is within 13 degrees, then taps to jump
		// into the saucer above it.
		while(Program.Angle(house.transform) > 13)
		{
			Program.Play(0, 700, 100);
		}
		Program.Play(0, 400, 500);
		Program.Play(0.5f);
		Assert.True(saucer == null);
		Assert.Equal("1", Gms.points.text);
		Assert.True(GameObject.Find("_World").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(Color.white, house.material.color);
		Assert.True(house.GetComponent<Building>().target.GetComponent<Collider>().enabled);
	}
	
	[Fact]
	public void SaucerHitBeforeItAttacksLeavesTheWarningForTheNext()
	{
		JumpIntoSaucer();
		Assert.Equal("1", Gms.points.text);
		// A later saucer dropping under 39.7 turns the warning on again.
		Until(() => Saucers.Any(s => s.transform.localPosition.y < 39.7f));
		Assert.True(Gms.warningSign.enabled);
	}
	
	[Fact]
	public void BirdRunsIntoAHouse()
	{
		GameObject house = GameObject.Find("01");
		// Two seconds of touch at x 700 bring house 01, which starts at 60 degrees, into the bird.
		Program.Play(2, 700, 100);
		Assert.True(house == null);
		Assert.Equal(2, Lives);
	}
	
	[Fact]
	public void ThirdHouseLostEndsTheRound()
	{
		JumpIntoSaucer();
		Program.Play(7.5f, 700, 100);
		Assert.True(Gms.gameOver.enabled && Gms.showScore.enabled && Gms.newRecord.enabled);
		Assert.Equal("SCORE : 1", Gms.showScore.text);
		Assert.Equal("NEW RECORD!?!", Gms.newRecord.text);
		// Score 1 beats the default 0, so it is stored as the new best.
		Assert.Equal(1, PlayerPrefs.GetFloat("Highscore", 0));
		Program.Play(5);
		Assert.Empty(Saucers);
		Key();
		Program.Play(7.5f, 700, 100);
		// The second round scores nothing, so it sets no record and the stored best is shown
		// instead.
		Assert.False(Gms.newRecord.enabled);
		Assert.Equal("Best : 1", Gms.showHighscore.text);
	}
	
	[Fact]
	public void KeyAfterTheEndRestartsWithOneMusic()
	{
		Program.Play(2);
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		Assert.InRange(music.volume, 0.39f, 0.41f);
		Program.Play(7.5f, 700, 100);
		GameManagerScript ended = Gms;
		Key();
		// The first key has not yet reloaded; 1.5 s later the end animation has moved from -30 to
		// the origin, and the second key reloads.
		Assert.True(ended != null);
		Program.Play(1.5f);
		Assert.Equal(Vector3.zero, Object.FindObjectsOfType<SimpleAnimateScript>().Single().transform.position);
		Key();
		Assert.True(ended == null);
		Assert.Single(GameObject.FindGameObjectsWithTag("MainCamera"));
		Program.Play(1);
		Assert.True(Gms.lives.All(life => life != null));
		// The same AudioSource is still live after the reload and its volume has gone up to about
		// 0.8.
		Assert.InRange(music.volume, 0.79f, 0.8f);
	}
	
	[Fact]
	public void CopyHostedElsewhereStandsStillAfterAMinute()
	{
		Program.Play(59.9f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Gms.pirateText[0].enabled || Gms.pirateImages[0].enabled);
		Program.Play(0.2f);
		Assert.True(Gms.pirateText[0].enabled && Gms.pirateImages[0].enabled);
		// With timeScale 0 each frame's deltaTime is 0, so game time no longer moves.
		Assert.Equal(0, Time.timeScale);
		float time = Time.time;
		Program.Play(1);
		Assert.Equal(time, Time.time);
	}
	
	[Fact]
	public void SceneHelpersDoTheirParts()
	{
		Program.Play(1);
		// A turn about z alone has z = sin(angle / 2), so this reads the Sun's angle: 10 degrees
		// after one second at speed 10.
		Assert.Equal(10, 2 * MathF.Asin(GameObject.Find("Sun").transform.rotation.z) / Mathf.Deg2Rad, 2);
		Assert.Equal(0.2f, GameObject.Find("Snow").GetComponent<ParticleSystem>().playbackSpeed);
		Program.Play(0, 400, 500);
		Program.Play(0.3f);
		Assert.Equal(Bird.position.y - 0.5f, GameObject.Find("Shadow").transform.position.y, 3);
		GameObject world = GameObject.Find("_World");
		// A Restart component is enough for _World to be destroyed by the end of one frame.
		new GameObject("Restart").AddComponent<Restart>();
		Program.Play(0);
		Assert.True(world == null);
	}
}
