/*
 * Serializable holder of one dance choice. The nested enums name the dance, head, left and right
 * moves, but each entry stores only the whole-body dance.
 */
using UnityEngine;
using System;

[Serializable]
public class DanceMap {
	
	public enum ARDances { arAnim1_01, arAnim1_02, arAnim1_03, arAnim1_04, arAnim1_05, arAnim1_06, arAnim1_07, arAnim1_08, arAnim1_09, arAnim1_10, idle }
	public enum DanceMoves { AR_dance0, AR_dance1, AR_dance2, AR_dance3, Ar_Dance4 }
	public enum HeadMoves { Ar_head0, Ar_head1, Ar_head2, Ar_head3, Ar_head4 }
	public enum LeftMoves { Ar_left0, Ar_left1, Ar_left2, Ar_left3}
	public enum RightMoves { ArRight4, ArRight5, ArRight6, ArRight7 }
	
	public ARDances DanceMove;
}
