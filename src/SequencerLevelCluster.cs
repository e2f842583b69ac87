/*
 * Groups the level buttons of one world and names its neighbours for forward and back navigation,
 * with None marking no neighbour. Awake collects the child levels, which the audio code maps onto
 * its sources.
 */
using UnityEngine;

public class SequencerLevelCluster : MonoBehaviour {

    //for determine which levels are shown in the cluster
	
	public enum ClusterEnum
	{
		LevelCluster1,
		LevelCluster2,
		LevelCluster3,
		LevelCluster4,
		PurchaseFullGamePanel,
		None		
	}
	
	SequencerLevel[] levels;
	
	public ClusterEnum MyCluster;
	public ClusterEnum NextCluster;
	public ClusterEnum PreviousCluster;

    void Awake() {
		levels = GetComponentsInChildren<SequencerLevel>();
    }
	
    void Start() {
	}
	
	private string GetLevelSpriteText()
	{
		string levelText = "WORLD ";
		// Takes the character at index 12, so LevelCluster3 gives "WORLD 3"; None is shorter than
		// 13 characters.
		levelText += MyCluster.ToString().Substring(12, 1);
		
		return levelText;		
	}
	private void dummyUnlock()
	{
		foreach (SequencerLevel lvl in levels) {
			// Marks only the first episode as completed.
			if(lvl.MyLevel == GameEnum.LevelEnum.level_s01e01)
				StateController.CompleteLevel(lvl.MyLevel, true);
		}
	}

	public SequencerLevel[] GetLevels()
	{
		return this.levels;
	}

	internal SequencerLevel GetLevel(GameEnum.LevelEnum levelEnum) {
		foreach (SequencerLevel lvl in levels) {
			if(lvl.MyLevel == levelEnum)
				return lvl;
		}
		// Callers get an exception, not null, for a level outside this world.
		throw new System.Exception("NO SUCH LEVEL AVALIABLE");
	}
}
