using UnityEngine;

//Define all game events in this enum
public enum GameEventType {
	
	/// <summary>
	/// Events the game raises; the note above asks that every one be defined here.
	/// </summary>
	FlightStarted, 
	FlightEnded,
	AltitudeHeight,
	BounceFloor,
	ItemHit,
	PlayerLevelUp,
	ConsumableUsed,
	ToyBoxItemPurchased,
	RewardBoxCoins,
	RewardBoxConsumable,
	MissionAchieved,
    NewGame

}
