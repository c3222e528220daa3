/*
 * Holds game-wide state as static fields, so scripts can read and write it without references to
 * each other. For example, the passenger spawners read _state, StationNumber, door_state and
 * Passenger_Number_2 every frame.
 */
using UnityEngine;

public class Global : MonoBehaviour {
	/// <summary>
	/// Unreached is this enum's zero value, so _state starts out Unreached until another script
	/// assigns it.
	/// </summary>
	public enum StationState
	{
		Unreached,
		Reached,
	}

	public enum GameState
	{
		Briefing,
		Starting,
		Failed,
		Complete,
	}

	public static bool admob_banner_show_flag;
	public static bool admob_banner_hide_falg;

	public static bool SoundState = true;
	public static bool BrifingEndflag = true;

	public static bool BrakeState;
	public static bool DirectionState;
	public static bool Direction_Enabled;
	public static bool dicator_flag;
	public static bool door_state;
	public static bool Crashed;
	public static bool Level3FirstChangePath;
	public static bool clear_flag = true;
	public static bool UIHide;
	public static bool LastStationReached;
	public static bool StartTrainRun;
	public static bool OpenDoor_flag;
	public static bool CloseTextEnd_flag;
	public static bool ClearLevelFlag;
	public static bool isLeadBolt = true;

	public static int levelnumber;
	public static int DisLevelNumber;
	public static int StationNumber;
	public static int Passenger_Number_2;

	public static bool level_5_succese_flag;

	public static StationState _state; 
	/// <summary>
	/// Briefing is GameState's zero value, so gamestate holds Briefing until it is set.
	/// </summary>
	public static GameState gamestate; //State of overall game, as in briefing, starting, failed or complete

	public static bool opendoor_flag = false;
	public static bool closedoor_flag = false;
}
