/*
 * Serializable pairing of a book identifier with its ordered page textures.
 */
using System;
using UnityEngine;

[Serializable]
public class BookSetup {

	public BookThumb.BookEnum BookName;
	public Texture[] Pages;
}
