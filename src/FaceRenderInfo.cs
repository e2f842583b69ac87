/*
 * Serializable pairing of a face object with a list of audio source counts.
 */
using System;
using UnityEngine;

[Serializable]
public class FaceRenderInfo {
	public int[] EnabledAtAudioNum;
	public GameObject Face;
}
