using UnityEngine;

/// <summary>
/// A dancer in the AR scene: its faces follow the number of playing loops, and its dance follows
/// that number and the world.
/// </summary>
public class ARDanceTarget : MonoBehaviour {

	public FaceRenderInfo[] Faces;
	public Animation AnimSet;

	internal int audioCount;

	/// <summary>
	/// Shows each face whose EnabledAtAudioNum holds the count, and hides the others; a hidden
	/// dancer shows none.
	/// </summary>
	public void ChangeFaceRender(int count){
		audioCount = count;
		foreach (FaceRenderInfo info in Faces){
			info.Face.SetActiveRecursively(gameObject.active && System.Array.IndexOf(info.EnabledAtAudioNum, count) >= 0);
		}
	}

	/// <summary>
	/// Plays the mapping's dance for the number of playing loops (the last one past its end), or
	/// idle when nothing plays or the world has no mapping.
	/// </summary>
	public void ChangeDance(SequencerLevelCluster.ClusterEnum world, WorldDanceMapping mapping){
		DanceMap.ARDances dance = DanceMap.ARDances.idle;
		if (mapping != null && audioCount > 0 && mapping.Dances.Length > 0){
			dance = mapping.Dances[Mathf.Min(audioCount, mapping.Dances.Length) - 1].DanceMove;
		}
		AnimSet.Play(dance.ToString());
	}
}
