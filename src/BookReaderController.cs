/*
 * Reads a picture book by trading two page objects. The current page sits in front at z 0, and the
 * other sits behind at z 1, loaded with the next or previous texture. A control event hides the
 * buttons and starts a turn animation. When a page fires its turn event, the index moves and the
 * buttons are shown again to fit the new position. The book comes from StateController in Awake,
 * so Books must hold a matching entry.
 */
using System;
using UnityEngine;

public class BookReaderController : MonoBehaviour {

	public enum ControlState { MovingForward, MovingBack, Stationary}

	/// <summary>
	/// Static, so this movement state is shared by every reader instance and can be read elsewhere
	/// while a turn animates.
	/// </summary>
	static public ControlState State = ControlState.Stationary;

	public UIActionBtn ForwardBtn;
	public UIActionBtn BackBtn;

	public BookSetup[] Books;
	private BookSetup currentBook;

	public Page Page1;
	public Page Page2;

	private Page currentPage;

	/// <summary>
	/// Index into currentBook.Pages of the texture on the current page, kept within 0 to
	/// Pages.Length - 1 by the button rules.
	/// </summary>
	private int currentIndex;

	public void Awake(){
		// OnDisable removes these handlers; a new delegate for the same method and target compares
		// equal, so the removal matches.
		BookControls.BookControlEvent += new BookControls.BookControlEventHandler(BookControls_BookControlEvent);
		Page.PageTurnEvent += new Page.PageTurnEventHandler(Page_PageTurnEvent);

		BookThumb.BookEnum currentBookName = StateController.GetBookToRead();
		currentBook = getBookSetup(currentBookName);

		showBtns();
	}

	public void OnDisable(){
		BookControls.BookControlEvent -= new BookControls.BookControlEventHandler(BookControls_BookControlEvent);
		Page.PageTurnEvent -= new Page.PageTurnEventHandler(Page_PageTurnEvent);
	}

	private void Start(){
		currentPage = Page1;
		// The book needs at least two pages, or this indexing throws.
		Page1.SetTexture(currentBook.Pages[0]);
		Page2.SetTexture(currentBook.Pages[1]);
		setPagePos();

	}

	private void goBack(){
		// On a backward turn the pages were already swapped when the control event fired, so only
		// the index changes here.
		currentIndex--;
		showBtns();
	}

	private void goForward(){
		// The page that turned forward is reset and placed behind, and the other page, already
		// holding the next texture, becomes current.
		currentPage.Reset();
		currentPage = getOtherPage();
		setPagePos();
		currentIndex+=1;
		showBtns();
	}

	private Page getOtherPage(){
		return currentPage == Page1 ? Page2 : Page1;
	}

	private void setPagePos(){
		currentPage.transform.localPosition = new Vector3(0,0,0);
		(currentPage == Page1 ? Page2 : Page1).transform.localPosition = new Vector3(0,0,1);
	}

	private void Page_PageTurnEvent(BookControls.ReadDirection direction){
		State = ControlState.Stationary;
		if(direction == BookControls.ReadDirection.Forward)
			goForward();
		else
			goBack();
	}

	private void BookControls_BookControlEvent(BookControls.ReadDirection direction){
		hideBtns();
		(currentPage == Page1 ? Page2 : Page1).MakeVisible();
		
		if(direction == BookControls.ReadDirection.Forward){
			(currentPage == Page1 ? Page2 : Page1).SetTexture( currentBook.Pages[currentIndex+1] );
			currentPage.PlayForward();
			State = ControlState.MovingForward;
		}
		else{
			//load the next texture (which is in fact the one before) into the opposite page
			(currentPage == Page1 ? Page2 : Page1).SetTexture( currentBook.Pages[currentIndex-1] );

			//play backwards – then when the event fires above, index will change
			(currentPage == Page1 ? Page2 : Page1).PlayBackwards();
			// On a backward turn the rear page, holding Pages[index-1], animates back over the
			// front and becomes current before the turn event arrives.
			currentPage = currentPage == Page1 ? Page2 : Page1;
			setPagePos();
			State = ControlState.MovingBack;
		}
	}

	private BookSetup getBookSetup(BookThumb.BookEnum currentBookName){
		foreach (var book in Books)
		{
			if(book.BookName == currentBookName)
				return book;
		}

		// Reached only when no setup matches; with duplicates the first match wins.
		throw new Exception ("NO SUCH BOOK PRESENT");
	}

	private void hideBtns(){
		BackBtn.gameObject.active = false;
		ForwardBtn.gameObject.active = false;
	}

	private void showBtns(){
		// Back is hidden on the first page and forward on the last, so a control event never
		// indexes outside Pages.
		if(currentIndex == 0){
			BackBtn.gameObject.active = false;
		}
		else{
			BackBtn.gameObject.active = true;
		}

		if(currentIndex < currentBook.Pages.Length-1){
			ForwardBtn.gameObject.active = true;
		}
		else{
			ForwardBtn.gameObject.active = false;
		}
	}
	
}
