/*
 * MonoBehaviour whose constructor, game start and game over hooks are empty.
 */
using UnityEngine;

public class BannerController : MonoBehaviour {

	public BannerController()
	{
	}

	public void GameStart()
	{
	}

	public void GameOver()
	{
	}


}
