/*
 * Holds ten mission briefing texts in a fixed string array, filled each time the component is
 * enabled. The binocular object and BriefUI label are public fields, so Unity exposes them for
 * assignment in the Inspector.
 */
using UnityEngine;

public class ChangeAnimation : MonoBehaviour {

	public GameObject binocular;
    public UILabel BriefUI;
    /// <summary>
    /// Sized for exactly ten briefings, indices 0 to 9; every slot stays null until OnEnable runs.
    /// </summary>
    string[] Briefings = new string[10];

    void OnEnable()
	{
        // Runs on every enable and rewrites the same ten slots with the same text, so enabling
        // repeatedly never adds entries.
        Briefings[0] = "Ok young recruit.  It’s time to begin with training.  There are 6 targets in front of you.  Destroy all 6 using the ammo you have available.  Hint: The closer targets could be dealt with by pistol.";
        Briefings[1] = "We’re nearly at the village but it looks like there’s someone guarding the path.  Take him out. Hint: we must remain undetected. ";
        Briefings[2] = "Your next mission is to kill two members of the Samurai rebel group.  To remain undetected you will have to make use of all your available weapons.  Hint: Using pistol should always come before your rifle.";
        // The index decides which mission a text belongs to, not its position in this method, so
        // this text is mission slot 8 even though it is written before slot 3.
        Briefings[8] = "Stop…  Did you hear that?..  There is someone around here.  Find him and dispose of him as quickly as you can.  Hint: you haven’t got all day.";
        Briefings[3] = "The entrance to the village has another guard.  Usually there are two here but only one seems to be on duty.  Be wary.  Hint: Don’t let the second guard get to close if he shows up.";
        Briefings[4] = "We have arrived, stay low.  There are 5 Samurai around that building.  I need you to kill them all.  Hint: Speed is the key to this mission.";
        Briefings[5] = "As we get deeper in to the heart of the village, the samurai become more powerful.  They are very aware of their surroundings so make sure to kill them quickly. Hint: a blade may come in useful at some point.";
        Briefings[6] = "There is a trio of Samurai for you to dispose of here.  One of them seems to be asleep.  Hint: Mr Sleepy needs to go first.";
        Briefings[7] = "There’s a sneaky looking Samurai hiding somewhere around here.  He looks like a slippery adversary.  Take him out, but remember you only have one shot.  Hint: It’s all in the timing.";
        Briefings[9] = "You have nearly completed your objective.  There is one more kill; the grand master of the village is in his house.  Hopefully he will at least come to the window soon. Hint: you will only get one chance.";
	}

	/// <summary>
	/// Leaves the array untouched, so the texts persist until the next enable rewrites them.
	/// </summary>
	void OnDisable()
	{
	}

	void Update()
	{
	}
}
