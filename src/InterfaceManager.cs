/*
 * Drives the app's screen flow as a state machine over the screen field. Init wires each child
 * screen's callbacks, and control then moves through language, an optional sound download, main,
 * card, list, map, exit, poll and tweet screens. Most transitions set screen to Transitioning,
 * start a fade or hide animation, and set the final screen in the callback that follows, so button
 * handlers ignore clicks in between. The hide methods store a continuation in a field that the
 * matching hidden callback runs, which is how one screen chains into the next. The Pro and non-Pro
 * versions differ mainly in where Close and List lead.
 */
using UnityEngine;

public class InterfaceManager : MonoBehaviour{
	
	public Background back;
	public LoadingScreen loading;
	public LanguageScreen language;
	public SoundDownloadScreen soundScreen;
	public HelpScreen help;
	public MainInterface main;
	public ExitScreen exit;
	public TrackedSign trackedSign;
	public MapScreen mapScreen;
	public Card card;
	public ListScreen list;
	public PollScreen poll;
	
	/// <summary>
	/// Continuations stored by HideMap, HideCard and HideList and run once that screen has finished
	/// hiding. Each is overwritten by the next call to its hide method.
	/// </summary>
	private System.Action OnMapScreenHidden;
	private System.Action OnCardScreenHidden;
	private System.Action OnListScreenHidden;
	/// <summary>
	/// Set on the first visit to the card, list and map screens so that each one's help page is
	/// shown only once per run, since nothing here resets them.
	/// </summary>
	private bool cardShown;
	private bool listShown;
	private bool mapShown;
	
	public TwitterMessageScreen twitter;
	
	public delegate void InitHandler();
	public event InitHandler OnInited;
	
	/// <summary>
	/// Subscribes to each child screen's events before calling its Init, then raises OnInited. Call
	/// it once: a second call would add the event handlers again, and they would then fire twice.
	/// </summary>
	public void Init(){
		language.OnSelected += OnLanguageSelected;
		language.Init();
		
		soundScreen.OnSoundSelected += OnSoundSelected;
		soundScreen.Init();
		
		help.gameObject.SetActiveRecursively(true);
		help.Init();
		
		// main exposes plain delegate fields assigned with =, so these replace any earlier handler
		// instead of adding to it.
		main.OnCloseClicked = OnCloseClick;
		main.OnListClicked = OnListClick;
		main.OnMapClicked = OnMapClick;
		main.Init();
		
		trackedSign.OnPlantClicked += OnTrackedSignClickedPlant;
		trackedSign.OnCategoryClicked += OnTrackedSignClickedCategory;
		trackedSign.Init();
		
		card.OnHidden += OnCardHidden;
		card.Init();
		
		mapScreen.OnMapHidden += OnMapHidden;
		mapScreen.Init();
		
		list.OnListHidden += OnListHidden;
		list.Init();
		
		exit.OnNoClicked += OnExitNoClicked;
		exit.OnYesClicked += OnExitYesClicked;
		exit.Init();
		
		poll.Init ();
		
		twitter.Init();
		twitter.OnTwitterHidden += OnTwitterScreenHidden;
		
		if(OnInited != null)
		OnInited();
	}
	
	
	// LOADING SCREEN
	public void StopLoadingScreen(){
		// ShowLanguageScreen is passed as the completion callback, so the language screen appears
		// only after the loading screen has stopped.
		loading.Stop(ShowLanguageScreen);
	}
	
	// LANGUAGE SCREEN
	public void ShowLanguageScreen(){
		loading.gameObject.SetActiveRecursively(false);
		language.gameObject.SetActiveRecursively(true);
		language.FadeTo(1);
	}
	private void OnLanguageSelected(){
		language.gameObject.SetActiveRecursively(false);
		// Off Android, when the current language's sounds are not yet downloaded, the sound screen
		// runs first. On Android, or with sounds already present, the flow goes straight to the
		// main view.
		if(Application.platform!=RuntimePlatform.Android && !SoundManager.Instance.SoundsDownloaded){
			soundScreen.gameObject.SetActiveRecursively(true);
			soundScreen.Show();
		} else {
			OnHelpAdvanceClicked();
		}
	}
	
	// SOUND SCREEN
	private void OnSoundSelected(){
		soundScreen.gameObject.SetActiveRecursively(false);
		OnHelpAdvanceClicked();
	}
	
	// HELP
	private void OnHelpAdvanceClicked(){
		main.gameObject.SetActiveRecursively(true);
		main.EnableButtons();
		screen = Screen.Main;
		trackedSign.SetCategory(DataManager.Instance.Categories[0]);
		ShowCard(DataManager.Instance.Categories[0]);
	}
	
	// CLOSE BUTTON
	public void OnCloseClick(){
		// Clicks during an animation are dropped so that two transitions never overlap.
		if(screen==Screen.Transitioning)return;
		// In Poll the close button ends the app. In Main it opens the exit dialog. On map, card or
		// list it hides that screen and then shows main's help in Pro, or the list outside Pro.
		if(screen==Screen.Poll){
			AppLogic.Instance.Exit();
		} else if(screen==Screen.Main){
			ShowExit();
		} else if(screen==Screen.Map){
			if(AppLogic.Instance.version == AppLogic.AppVersion.Pro){
				HideMap(main.ShowHelp);
			}
			else{
				HideMap(ShowList);
			}
		} else if(screen==Screen.Card){
			if(AppLogic.Instance.version == AppLogic.AppVersion.Pro){
				HideCard(main.ShowHelp);
			}
			else{
				HideCard(ShowList);
			}
		} else if(screen==Screen.List){
			if(AppLogic.Instance.version == AppLogic.AppVersion.Pro){
				HideList(main.ShowHelp);
			}
			else{
				// Outside Pro, leaving the list from Close leads to the exit dialog rather than
				// back to the main view.
				HideList(ShowExit);
			}
		}
	}
	
	// LIST BUTTON
	private void OnListClick(){
		if(screen==Screen.Transitioning)return;
		if(screen==Screen.Main){
			main.HideHelp();
			ShowList();
		} else if(screen==Screen.List){
			// Pressing the list button on the list closes it only in Pro. Outside Pro that press
			// does nothing.
			if(AppLogic.Instance.version == AppLogic.AppVersion.Pro){
				HideList(main.ShowHelp);
			}
		} else if(screen==Screen.Map){
			HideMap(ShowList);
		} else if(screen==Screen.Card){
			HideCard(ShowList);
		}
	}
	// MAP BUTTON
	private void OnMapClick(){
		if(screen==Screen.Transitioning)return;
		
		// In poll mode the map button drives the poll. From Questions it shows progress and sends
		// the answers before exiting; from any other poll state it switches to the questions.
		if(screen==Screen.Poll){
			if(poll.state==PollScreen.State.Questions){
				poll.ShowProgress();
				AppLogic.Instance.SendAndExit();
			} else {
				poll.ShowQuestions();
			}
		} else if(screen==Screen.Main){
			main.HideHelp();
			// The tracked sign is hidden before the map opens from the main view.
			HideTrackedSign();
			ShowMap();
		} else if(screen==Screen.Map){
			if(AppLogic.Instance.version == AppLogic.AppVersion.Pro){
				HideMap(main.ShowHelp);
			}
		} else if(screen==Screen.Card){
			HideCard(ShowMap);
		} else if(screen==Screen.List){
			HideList(ShowMap);
		}
	}
	
	// TRACKED SIGN
	public void ShowTrackedSign(Plant p){
		trackedSign.SetPlant(p);
		trackedSign.Show();
	}
	
	public void ShowTrackedSign(Category c){
		trackedSign.SetCategory(c);
		trackedSign.Show();
	}
	
	public void HideTrackedSign(){
		trackedSign.Hide();
	}
	
	private void OnTrackedSignClickedPlant(Plant plant){
		// Sign clicks open a card only from Main. In any other state, Transitioning included, they
		// are ignored.
		if(screen==Screen.Main){
			main.HideHelp();
			ShowCard(plant);
		}
	}
	
	private void OnTrackedSignClickedCategory(Category category){
		if(screen==Screen.Main){
			main.HideHelp();
			ShowCard(category);
		}
	}
	
	// EXIT BUTTON
	private void ShowExit(){
		// In Pro, tracking stops and the sign is hidden before the dialog. The black background is
		// then raised on top and faded to 0.5, and OnExitBackgroundFadedIn shows the dialog once
		// that fade completes.
		if(AppLogic.Instance.version == AppLogic.AppVersion.Pro){
			HideTrackedSign();
			AppLogic.Instance.StopTracking();
		}
		screen = Screen.Transitioning;
		// Raised to the on-top depth so it covers the UI behind the dialog. Both exit answers
		// lower it again to the back depth.
		back.SetDepth(Background.BackgroundColor.Black,Constants.BlackBackgroundOnTopDepth);
		back.OnFaded += OnExitBackgroundFadedIn;
		back.Fade(Background.BackgroundColor.Black,0.5f);
		main.HideHelp();
	}
	
	private void OnExitBackgroundFadedIn(){
		// Every OnFaded handler in this class removes itself first, so it runs only for the fade
		// it was added for.
		back.OnFaded -= OnExitBackgroundFadedIn;
		exit.gameObject.SetActiveRecursively(true);
		exit.Show();
	}
	
	/// <summary>
	/// Both answers fade the black overlay to 0 and differ only in the handler that runs
	/// afterwards.
	/// </summary>
	private void OnExitYesClicked(){
		exit.Hide();
		screen = Screen.Transitioning;
		
		back.OnFaded += OnExitFadedToExit;
		back.Fade(Background.BackgroundColor.Black,0);
		
	}
	
	private void OnExitNoClicked(){
		exit.Hide();
		screen = Screen.Transitioning;
		
		back.OnFaded += OnExitFadedContinue;
		back.Fade(Background.BackgroundColor.Black,0);
	}
	
	
	private void OnExitFadedToExit(){
		exit.gameObject.SetActiveRecursively(false);
		back.OnFaded -= OnExitFadedToExit;
		back.SetDepth(Background.BackgroundColor.Black,Constants.BlackBackgroundOnBackDepth);
		
		back.OnFaded += ShowPoll;
		// OnFaded fires ShowPoll when the white fade to 1 finishes. Main switches to poll mode
		// right away, without waiting for the fade.
		back.Fade(Background.BackgroundColor.White,1f);
		
		main.SetPollMode();
	}
	
	private void OnExitFadedContinue(){
		main.ShowHelp();
		exit.gameObject.SetActiveRecursively(false);
		back.OnFaded -= OnExitFadedContinue;
		back.SetDepth(Background.BackgroundColor.Black,Constants.BlackBackgroundOnBackDepth);
		// Only Pro stopped tracking in ShowExit, so only Pro restarts it here. The non-Pro branch
		// goes to ShowList, which sets its own state.
		if(AppLogic.Instance.version == AppLogic.AppVersion.Pro){
			screen = Screen.Main;
			AppLogic.Instance.StartTracking();
		}
		else{
			ShowList();
		}
	}
	
	private void ShowPoll(){
		screen = Screen.Poll;
		back.OnFaded -= ShowPoll;
		poll.gameObject.SetActiveRecursively(true);
		poll.Show();
	}
	
	// MAP SCREEN
	private void ShowMap(){
		// Passes Screen.Map so that help shows the page for the map.
		if(!mapShown){
			help.Show(Screen.Map);
			mapShown = true;
		}
		
		// The map opens without waiting on a fade, so the state goes from Transitioning straight
		// to Map. Tracking stays stopped until OnMapHidden restarts it.
		screen = Screen.Transitioning;
		AppLogic.Instance.StopTracking();
		screen = Screen.Map;
		mapScreen.gameObject.SetActiveRecursively(true);
		mapScreen.Show();
	}
	
	/// <summary>
	/// A null continuation simply returns to Main with tracking restarted.
	/// </summary>
	private void HideMap(System.Action onMapScreenHidden=null){
		screen = Screen.Transitioning;
		OnMapScreenHidden = onMapScreenHidden;
		mapScreen.Hide();
	}
	
	private void OnMapHidden(){
		mapScreen.gameObject.SetActiveRecursively(false);
		// The state returns to Main before the continuation runs. For example, HideMap(ShowCard)
		// only works because ShowCard then finds Main.
		screen = Screen.Main;
		AppLogic.Instance.StartTracking();
		if(OnMapScreenHidden!=null)
		OnMapScreenHidden();
	}
	
	// CARD SCREEN
	public void ShowCard(Plant plant){
		// The card waits for the item's images. The handler is added before LoadImages and removes
		// itself when it fires, so each load leads to one show.
		plant.OnTexturesDownloaded += OnPlantTexturesLoaded;
		plant.LoadImages();
	}
	
	private void OnPlantTexturesLoaded(Plant plant){
		plant.OnTexturesDownloaded -= OnPlantTexturesLoaded;
		// Selects the plant's point on the map before filling the card.
		mapScreen.SelectPoi(plant.Id);
		card.SetPlant(plant);
		ShowCard();
	}
	
	public void ShowCardFromMap(Category category){
		trackedSign.SetCategory(category);
		// Setting Transitioning now blocks the buttons while the images load. The loaded handler
		// then hides the map with ShowCard as its continuation.
		screen = Screen.Transitioning;
		category.OnTexturesDownloaded += OnCategoryTexturesLoadedFromMap;
		category.LoadImages();
	}
	
	private void OnCategoryTexturesLoadedFromMap(Category category){
		category.OnTexturesDownloaded -= OnCategoryTexturesLoadedFromMap;
		mapScreen.SelectPoi(category.Id);
		card.SetCategory(category);
		HideMap(ShowCard);
	}
	
	public void ShowCardFromMap(Plant plant){
		trackedSign.SetPlant(plant);
		screen = Screen.Transitioning;
		plant.OnTexturesDownloaded += OnPlantTexturesLoadedFromMap;
		plant.LoadImages();
	}
	
	private void OnPlantTexturesLoadedFromMap(Plant plant){
		plant.OnTexturesDownloaded -= OnPlantTexturesLoadedFromMap;
		mapScreen.SelectPoi(plant.Id);
		card.SetPlant(plant);
		HideMap(ShowCard);
	}
	
	public void ShowCardFromList(Category category){
		trackedSign.SetCategory(category);
		// Same as the map path, but the list is hidden instead. OnBackgroundFadedOutFromList sets
		// Main before ShowCard runs.
		screen = Screen.Transitioning;
		category.OnTexturesDownloaded += OnCategoryTexturesLoadedFromList;
		category.LoadImages();
	}
	
	private void OnCategoryTexturesLoadedFromList(Category category){
		category.OnTexturesDownloaded -= OnCategoryTexturesLoadedFromList;
		mapScreen.SelectPoi(category.Id);
		card.SetCategory(category);
		HideList(ShowCard);
	}
	
	public void ShowCardFromList(Plant plant){
		trackedSign.SetPlant(plant);
		screen = Screen.Transitioning;
		plant.OnTexturesDownloaded += OnPlantTexturesLoadedFromList;
		plant.LoadImages();
	}
	
	private void OnPlantTexturesLoadedFromList(Plant plant){
		plant.OnTexturesDownloaded -= OnPlantTexturesLoadedFromList;
		mapScreen.SelectPoi(plant.Id);
		card.SetPlant(plant);
		HideList(ShowCard);
	}
	
	public void ShowCard(Category category){
		category.OnTexturesDownloaded += OnCategoryTexturesLoaded;
		category.LoadImages();
	}
	
	/// <summary>
	/// Unlike the other loaded handlers, this one selects no map point.
	/// </summary>
	private void OnCategoryTexturesLoaded(Category category){
		category.OnTexturesDownloaded -= OnCategoryTexturesLoaded;
		card.SetCategory(category);
		ShowCard();
	}
	
	private void ShowCard(){
		// Proceeds only from Main; in any other state the call is dropped and the card data
		// already set stays hidden. From Main, the white background fades to 0.9 and
		// OnCardBackgroundFadedIn then shows the card.
		if(screen==Screen.Main){
		AppLogic.Instance.StopTracking();
			screen = Screen.Transitioning;
			back.OnFaded += OnCardBackgroundFadedIn;
			back.Fade(Background.BackgroundColor.White, 0.9f);
		}
	}
	
	private void OnCardBackgroundFadedIn(){
		if(!cardShown){
			help.Show(Screen.Card);
			cardShown = true;
		}
		
		trackedSign.ShowCard();
		back.OnFaded -= OnCardBackgroundFadedIn;
		card.gameObject.SetActiveRecursively(true);
		card.Show();
		// The state becomes Card only after the card is shown, which lifts the Transitioning
		// guard.
		screen = Screen.Card;
	}
	
	private void HideCard(System.Action onCardScreenHidden=null){
		
		// OnCardHidden later restarts tracking and fades the white background out.
		// OnCardBackgroundHidden then sets Main and runs this continuation.
		OnCardScreenHidden = onCardScreenHidden;
			
		screen = Screen.Transitioning;
		card.Hide();
		
		trackedSign.Hide();
	}
	
	private void OnCardHidden(){
		AppLogic.Instance.StartTracking();
		
		card.gameObject.SetActiveRecursively(false);
		back.OnFaded += OnCardBackgroundHidden;
		back.Fade(Background.BackgroundColor.White, 0);
	}
	
	private void OnCardBackgroundHidden(){
		back.OnFaded -= OnCardBackgroundHidden;
		screen = Screen.Main;
		if(OnCardScreenHidden!=null)
		OnCardScreenHidden();
	}
	
	// LIST SCREEN
	private void ShowList(){
		// Follows the card pattern: stop tracking, fade the white background in, then show the
		// list and set List in the fade callback.
		AppLogic.Instance.StopTracking();
		screen = Screen.Transitioning;
		back.OnFaded += OnBackgroundFadedInForList;
		back.Fade(Background.BackgroundColor.White, 0.9f);
	}
	
	private void OnBackgroundFadedInForList(){
		if(!listShown){
			help.Show(Screen.List);
			listShown = true;
		}
		back.OnFaded -= OnBackgroundFadedInForList;
		list.gameObject.SetActiveRecursively(true);
		list.Show();
		screen = Screen.List;
	}
	
	private void HideList(System.Action onListScreenHidden=null){
		screen = Screen.Transitioning;
		OnListScreenHidden = onListScreenHidden;
		list.Hide();
	}
	
	private void OnListHidden(){
		// Mirrors OnCardHidden: tracking restarts and the white background fades to 0 before the
		// state returns to Main.
		AppLogic.Instance.StartTracking();
		
		list.gameObject.SetActiveRecursively(false);
		back.OnFaded += OnBackgroundFadedOutFromList;
		back.Fade(Background.BackgroundColor.White, 0);
	}
	
	private void OnBackgroundFadedOutFromList(){
		back.OnFaded -= OnBackgroundFadedOutFromList;
		screen = Screen.Main;
		if(OnListScreenHidden!=null)
		OnListScreenHidden();
	}
	
	// TWITTER SCREEN
	public void ShowTwitterFromCard(string message){
		// Each tweet screen has its own state so OnTwitterScreenHidden knows whether to go back to
		// Card or List. In these states the close, list and map buttons match no branch and do
		// nothing.
		screen = Screen.PlantTwitter;
		twitter.gameObject.SetActiveRecursively(true);
		twitter.Show(message);
	}
	
	public void ShowTwitterFromList(string message){
		screen = Screen.CategoryTwitter;
		twitter.gameObject.SetActiveRecursively(true);
		twitter.Show(message);
	}
	
	private void OnTwitterScreenHidden(){
		// From any other state the screen value is left unchanged and the tweet object is only
		// deactivated.
		if(screen == Screen.CategoryTwitter){
			screen = Screen.List;
		}
		else if(screen == Screen.PlantTwitter){
			screen = Screen.Card;
		}
		twitter.gameObject.SetActiveRecursively(false);
	}
	
	
	/// <summary>
	/// Inside this class, this nested enum hides UnityEngine.Screen.
	/// </summary>
	public enum Screen{
		Start,Main,List,Map,Card,Exit,Poll,Transitioning,PlantTwitter,CategoryTwitter
	}
	
	/// <summary>
	/// Current state, read by every handler here and by SocialNetworkController to decide where a
	/// tweet returns.
	/// </summary>
	public Screen screen;
}
