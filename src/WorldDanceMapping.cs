/*
 * Serializable list of dance entries for one sequencer world, looked up by world in
 * DanceController.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldDanceMapping {
	public SequencerLevelCluster.ClusterEnum World;
	public DanceMap[] Dances;
}
