/*
 * Builds small scenes from bare objects and checks the scripts in them: AI trains on paths, the
 * slider-driven Level1 train, the point order of path types, trigger zones that react to the
 * player, and ads. Objects come from Make and Points and triggers from Box, and sound and ad
 * effects are checked through the log text that Logged captures.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The scripts that the example level does not hold, each in the smallest scene that
/// holds it.
/// </summary>
public class SceneTests : SceneTest {

	/// <summary>
	/// Makes a parent at the origin with one child per z value, named name plus value and added in
	/// argument order, so path scripts on the parent see children in that order.
	/// </summary>
	static Transform Points (string name, params float[] z) {
		Transform parent = Make (name, Vector3.zero).transform;
		foreach (float point in z) Make (name + point, new Vector3 (0f, 0f, point)).transform.SetParent (parent);
		return parent;
	}

	[Fact]
	public void AITrainsFollowTheirPaths () {
		AIPath path = Points ("AIPath", 200f, 20f).gameObject.AddComponent<AIPath> ();
		AITrainSimulation ahead = Make ("Ahead", new Vector3 (0f, 0f, 10f)).AddComponent<AITrainSimulation> ();
		ahead.path = path;
		ahead.speed = 18f;
		AITrainSimulation follower = Make ("Follower", Vector3.zero).AddComponent<AITrainSimulation> ();
		follower.path = path;
		follower.SelfFrontTrain = ahead.gameObject;
		AIPathChange change = Points ("AIPathChange", 100f).gameObject.AddComponent<AIPathChange> ();
		Level1AITrain late = Make ("Late", new Vector3 (0f, 0f, -50f)).AddComponent<Level1AITrain> ();
		late.path = change;
		// Ahead starts at 10 with speed 18 and passes 40 within 1.9 s; Late holds at −50 past 1.9
		// s and has moved by 2.9 s.
		Run (1.9f);
		Assert.True (ahead.transform.position.z > 40f);
		Assert.Equal (-50f, late.transform.position.z);
		Run (1f);
		Assert.True (late.transform.position.z > -40f);
		// The follower gains 2 m/s on the train ahead, and every 2 s it restores its gap of 10.
		float least = 10f;
		bool restored = false;
		for (int frame = 0; frame < 150; frame++) {
			Engine.Frame (FrameSeconds);
			float gap = Vector3.Distance (follower.transform.position, ahead.transform.position);
			// A restore counts only after the gap dropped below 7 on an earlier frame, because
			// least is updated after this check.
			restored |= least < 7f && gap > 9.5f;
			least = System.Math.Min (least, gap);
		}
		Assert.True (restored);
	}

	[Fact]
	public void Level1TrainFollowsTheSliderAndBrakesToRest () {
		Slider slider = Make ("Slider", Vector3.zero).AddComponent<Slider> ();
		Level1TrainSimulation train = Make ("Train", Vector3.zero).AddComponent<Level1TrainSimulation> ();
		train.path = Points ("AIPath", 500f, 50f).gameObject.AddComponent<AIPath> ();
		train.speedValue = slider;
		slider.value = 1f;
		// Full throttle for 20 s must lift the gear above 0.3 and move the train forward.
		Run (20f);
		Assert.True (train.gearLevel > 0.3f);
		Assert.True (train.transform.position.z > 2f);
		// Braking forces the slider to 0 within 0.1 s; after 50 s the gear is 0 and the train no
		// longer moves.
		Global.BrakeState = true;
		Run (0.1f);
		Assert.Equal (0f, slider.value);
		Run (50f);
		Assert.Equal (0f, train.gearLevel);
		float rest = train.transform.position.z;
		Run (1f);
		Assert.Equal (rest, train.transform.position.z);
	}

	[Fact]
	public void PathsTakeTheirChildrenInOrderAndAIPathInReverse () {
		MonoBehaviour[] forward = {
			Points ("Path1", 1f, 2f, 3f).gameObject.AddComponent<Path1> (),
			Points ("AIPathChange", 1f, 2f, 3f).gameObject.AddComponent<AIPathChange> (),
			Points ("TurnPath", 1f, 2f, 3f).gameObject.AddComponent<TurnPath> (),
			Points ("TurnPath_2", 1f, 2f, 3f).gameObject.AddComponent<TurnPath_2> (),
			Points ("TurnPath_3", 1f, 2f, 3f).gameObject.AddComponent<TurnPath_3> (),
			Points ("TurnPath_4", 1f, 2f, 3f).gameObject.AddComponent<TurnPath_4> (),
		};
		AIPath reverse = Points ("AIPath", 1f, 2f, 3f).gameObject.AddComponent<AIPath> ();
		Run (FrameSeconds);
		// The array is typed MonoBehaviour, so dynamic reaches Length and GetPoint on each path
		// type at run time.
		foreach (dynamic path in forward) {
			Assert.Equal (3f, (float)path.Length);
			Assert.Equal (1f, ((Vector3)path.GetPoint (0)).z);
			Assert.Equal (3f, ((Vector3)path.GetPoint (2)).z);
		}
		Assert.Equal (3f, reverse.Length);
		Assert.Equal (3f, reverse.GetPoint (0).z);
		Assert.Equal (1f, reverse.GetPoint (2).z);
	}

	[Fact]
	public void AITriggersRespondToThePlayer () {
		GameObject light = Make ("Light", Vector3.zero);
		GameObject ai = Make ("AI", new Vector3 (0f, 0f, 50f));
		ai.AddComponent<hoMove> ();
		GameObject car = Make ("Car", new Vector3 (0f, 0f, 60f));
		car.transform.SetParent (ai.transform);
		car.AddComponent<hoMove> ();
		GameObject zone = Make ("AIZone", Vector3.zero);
		Box (zone, true).size = new Vector3 (4f, 4f, 4f);
		AIMove move = zone.AddComponent<AIMove> ();
		move.AI = ai.transform;
		move.Light = new[] { light };
		GameObject horn = Make ("Whistle", new Vector3 (20f, 0f, 0f));
		Box (horn, true);
		AITrainWhistle whistle = horn.AddComponent<AITrainWhistle> ();
		whistle.AIHorn = new AudioClip ("ai horn");
		whistle.AIHornsource = horn.AddComponent<AudioSource> ();
		GameObject player = Make ("Player", new Vector3 (0f, 0f, -10f), "Player");
		Box (player, false);
		GameObject other = Make ("Other", new Vector3 (20f, 0f, -10f));
		Box (other, false);
		// The player starts at z −10, outside the 4 m zone, so the AI must stay at 50 until the
		// player moves in.
		Run (0.5f);
		Assert.Equal (50f, ai.transform.position.z);
		player.transform.position = Vector3.zero;
		Run (1f);
		Assert.True (ai.transform.position.z > 52f);

		// RequireReceiver reports a message nobody handles; the handler must turn off the lights
		// and remove hoMove from the AI's child car.
		zone.SendMessage ("LightDisabled", true, SendMessageOptions.RequireReceiver);
		Run (FrameSeconds);
		Assert.False (light.activeSelf);
		Assert.Null (car.GetComponent<hoMove> ());

		// Other is made without the "Player" argument, so its entry must not sound the horn, while
		// the player's entry must.
		Assert.DoesNotContain ("ai horn", Logged (() => {
			other.transform.position = new Vector3 (20f, 0f, 0f);
			Run (0.1f);
		}));
		Assert.Contains ("Whistle plays ai horn", Logged (() => {
			player.transform.position = new Vector3 (20f, 0f, 0f);
			Run (0.1f);
		}));
	}

	static OnClickAd Ad (AdTriggerType trigger, AdCategory category, AdType type) {
		GameObject button = Make ("Ad", Vector3.zero);
		// Starting inactive lets the later SetActive call raise OnEnable for the ad.
		button.SetActive (false);
		OnClickAd ad = button.AddComponent<OnClickAd> ();
		ad.adTriggerType = trigger;
		ad.adCategory = category;
		ad.adType = type;
		return ad;
	}

	[Fact]
	public void AdsShowOnEnableOrClickUnlessNoAds () {
		OnClickAd onEnable = Ad (AdTriggerType.OnEnable, AdCategory.Interstitial, AdType.HideBanner);
		OnClickAd show = Ad (AdTriggerType.OnClick, AdCategory.Banner, AdType.ShowBanner);
		OnClickAd hide = Ad (AdTriggerType.OnClick, AdCategory.Banner, AdType.HideBanner);
		OnClickAd click = Ad (AdTriggerType.OnClick, AdCategory.Interstitial, AdType.ShowBanner);
		// Of the four ads enabled in one frame only the OnEnable trigger may log, and Single fails
		// on zero or several Ad lines.
		Assert.Equal ("Ad: interstitial 1", Logged (() => {
			foreach (OnClickAd ad in new[] { onEnable, show, hide, click }) ad.gameObject.SetActive (true);
			Run (FrameSeconds);
		}).Split ('\n').Single (line => line.StartsWith ("Ad:")).Trim ());
		Assert.Contains ("Ad: banner shown", Logged (() => show.OnPointerClick (new PointerEventData ())));
		Assert.Contains ("Ad: banner hidden", Logged (() => hide.OnPointerClick (new PointerEventData ())));
		// An Interstitial category with ShowBanner type logs an interstitial, so the category
		// decides what a click shows.
		Assert.Contains ("Ad: interstitial 0", Logged (() => click.OnPointerClick (new PointerEventData ())));

		// With NoAds set, clicks show neither interstitials nor banners; finally writes the key
		// back even when an assertion throws, so it does not reach later tests.
		PlayerPrefs.SetString ("NoAds", "true");
		try {
			Assert.DoesNotContain ("Ad: interstitial", Logged (() => click.OnPointerClick (new PointerEventData ())));
			Assert.DoesNotContain ("Ad: banner shown", Logged (() => show.OnPointerClick (new PointerEventData ())));
		} finally {
			PlayerPrefs.SetString ("NoAds", "");
		}
	}
}
