/*
 * Saved state of one level: its name, filter step, completion and whether its loop is on. The
 * parameterless constructor is for the serializer; the others start with step 0 and sound off.
 */
using UnityEngine;

[System.Serializable]
public class SerializedLevel {

    [SerializeField()]
	public GameEnum.LevelEnum Name;
    [SerializeField()]
	public int FilterStep;
	[SerializeField()]
	public bool IsCompleted;
	[SerializeField()]
	public bool IsSoundOn;
	
	public SerializedLevel(){}
	
	public SerializedLevel(GameEnum.LevelEnum levelName){
		Name = levelName;
		FilterStep = 0;
		IsCompleted = false;
		IsSoundOn = false;
	}
	public SerializedLevel(GameEnum.LevelEnum levelName, bool isCompleted){
		Name = levelName;
		IsCompleted = isCompleted;
		IsSoundOn = false;
		FilterStep = 0;
	}
}
