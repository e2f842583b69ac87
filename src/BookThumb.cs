/*
 * Pressing this thumbnail stores its chosen book, then loads the book reader scene.
 */
using UnityEngine;

public class BookThumb : Thumb {

	public enum BookEnum { Marco1, Marco2, Marco3, Marco4, Marco5 };
	public BookEnum BookToRead;
	
	public override void Run() {
		StateController.SetBookToRead(BookToRead);
		StateController.LoadNewScene(GameEnum.LevelEnum.BookReader);
	}
}
