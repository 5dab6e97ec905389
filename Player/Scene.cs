// The app's scene, built in code the way the inspector wires it: every object, component and field the scripts use.
using System;
using System.IO;
using System.Xml;
using UnityEngine;

public static class Scene {
	/// <summary>
	/// UI objects sit on this layer. The UI camera's event mask is 1 &lt;&lt; 5, which is 32, and
	/// Node copies a parent's layer to each child.
	/// </summary>
	const int UILayer = 5;

	/// <summary>
	/// Builds the scene into the engine (call Engine.Reset first). server is the data server's base URL
	/// (http:// or file://), or null for the scripts' defaults. Returns the app's AppLogic.
	/// </summary>
	public static AppLogic Build(bool lite, string server) {
		if (server != null) server = server.TrimEnd('/');

		GameObject app = new GameObject("App");
		AppLogic logic = app.AddComponent<AppLogic>();
		logic.version = lite ? AppLogic.AppVersion.Lite : AppLogic.AppVersion.Pro;
		AppLoader loader = app.AddComponent<AppLoader>();
		loader.enabled = false;
		app.AddComponent<AudioSource>();
		SoundManager sound = app.AddComponent<SoundManager>();
		app.AddComponent<MobileButtonListener>().onPressed = MobileButtonListener.Mode.CustomAction;
		// Without a server the scripts' own URLs stay. soundsUrl is given a trailing slash, while
		// dataUrl and connectionCheckUrl get none.
		if (server != null) {
			loader.dataUrl = server;
			sound.soundsUrl = server + "/";
			logic.connectionCheckUrl = server + "/files.xml";
		}

		GameObject ui = new GameObject("UI");
		ui.layer = UILayer;
		InterfaceManager im = ui.AddComponent<InterfaceManager>();
		// The camera sits at z -1000 and is left unrotated. A screen with a more negative z is
		// therefore nearer to it than one at 0 or above.
		GameObject cam = Node(ui, "Camera", 0, 0, -1000);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographic = true;
		cam.AddComponent<UICamera>().eventReceiverMask = 1 << UILayer;

		GameObject prefabs = new GameObject("Prefabs");
		prefabs.layer = UILayer;
		// The prefab root is inactive, so templates built under it are never active in the
		// hierarchy. Commands.PrintScreen skips them as a result.
		prefabs.SetActive(false);

		logic.loader = loader;
		logic.ui = im;
		// One LoadingScreen is shared by both the loader and the interface manager.
		loader.loadingScreen = im.loading = BuildLoading(ui);
		im.back = BuildBackground(ui);
		im.language = BuildLanguage(ui);
		im.soundScreen = BuildSound(ui);
		im.help = BuildHelp(ui);
		im.main = BuildMain(ui);
		im.exit = BuildExit(ui);
		im.trackedSign = BuildSign(ui);
		im.mapScreen = BuildMap(ui, prefabs);
		im.card = BuildCard(ui, prefabs);
		im.list = BuildList(ui, prefabs);
		im.poll = BuildPoll(ui, prefabs);
		im.twitter = BuildTwitter(ui);
		// With no server given, the AR targets come from the loader's own dataUrl. plants.xml is
		// read now, while the scene is being built.
		logic.ar = BuildAR(server ?? loader.dataUrl);
		return logic;
	}

	// SCREENS

	static LoadingScreen BuildLoading(GameObject ui) {
		GameObject go = Node(ui, "Loading");
		LoadingScreen s = go.AddComponent<LoadingScreen>();
		GameObject logos0 = Node(go, "Logos0"), logos1 = Node(go, "Logos1");
		Sprite(logos0, "Logo1", -150, 0, 200, 200);
		Sprite(logos0, "Logo2", 150, 0, 200, 200);
		// The second logo group starts fully transparent.
		Sprite(logos1, "Logo3", -150, 0, 200, 200).alpha = 0;
		Sprite(logos1, "Logo4", 150, 0, 200, 200).alpha = 0;
		s.logoGroups = new GameObject[] { logos0, logos1 };
		s.texts = new string[] { "Presented by", "With the support of" };
		s.label = Label(go, "Label", 0, 180, s.texts[0]);
		s.progress = Sprite(go, "Progress", 0, -250, 64, 64);
		s.progressText = Label(go, "ProgressText", 0, -320, "0%");
		return s;
	}

	static Background BuildBackground(GameObject ui) {
		// At z 10 the background is farther from the camera than every screen built under UI.
		GameObject go = Node(ui, "Background", 0, 0, 10);
		Background s = go.AddComponent<Background>();
		s.backgroundBlack = Sprite(go, "Black", 0, 0, 1280, 800);
		s.backgroundBlack.alpha = 0;
		// Depth -1 draws the black sprite under the white one. Both sprites start transparent.
		s.backgroundBlack.depth = -1;
		s.backgroundWhite = Sprite(go, "White", 0, 0, 1280, 800);
		s.backgroundWhite.alpha = 0;
		return s;
	}

	static LanguageScreen BuildLanguage(GameObject ui) {
		GameObject go = Hidden(ui, "Language", -5);
		LanguageScreen s = go.AddComponent<LanguageScreen>();
		s.spanishButton = MakeButton(go, "Spanish", -200, 0, 240, 100, "Español");
		s.englishButton = MakeButton(go, "English", 200, 0, 240, 100, "English");
		return s;
	}

	static SoundDownloadScreen BuildSound(GameObject ui) {
		GameObject go = Hidden(ui, "Sound", -5);
		SoundDownloadScreen s = go.AddComponent<SoundDownloadScreen>();
		s.question = Node(go, "Question");
		Label(s.question, "Label", 0, 120, "Download the narration sounds?");
		s.yes = MakeButton(s.question, "Yes", -150, -40, 200, 100, "Yes");
		s.no = MakeButton(s.question, "No", 150, -40, 200, 100, "No");
		s.progressIcon = Sprite(go, "Progress", 0, 0, 64, 64);
		s.progressLabel = Label(go, "ProgressLabel", 0, -80, "0%");
		return s;
	}

	static HelpScreen BuildHelp(GameObject ui) {
		GameObject go = Hidden(ui, "Help", -20);
		HelpScreen s = go.AddComponent<HelpScreen>();
		s.back = Widget<UISlicedSprite>(go, "Back", 0, 0, 1280, 800);
		s.back.spriteName = "Back";
		// A BoxCollider added without a size is a unit box. The back's 1280 by 800 scale stretches
		// it over the whole screen.
		s.screenCollider = s.back.gameObject.AddComponent<BoxCollider>();
		s.cardHelp = Node(go, "CardHelp", 0, 0, -1);
		Label(s.cardHelp, "Label", 0, -100, "Tap a picture to enlarge it");
		s.listHelp = Node(go, "ListHelp", 0, 0, -1);
		Label(s.listHelp, "Label", 0, 0, "Drag the rows and tap an item to open it");
		s.mapHelp = Node(go, "MapHelp", 0, 0, -1);
		Label(s.mapHelp, "Label", 0, 0, "Double tap to zoom, tap a marker to see its name");
		return s;
	}

	static MainInterface BuildMain(GameObject ui) {
		GameObject go = Hidden(ui, "Main", -3);
		MainInterface s = go.AddComponent<MainInterface>();
		s.btnList = MakeButton(go, "List", -570, -350, 100, 80, null);
		// The map button has no sprite of its own. Its two icons are its children, and both are
		// built visible.
		s.btnMap = MakeButton(go, "Map", 570, -350, 100, 80, null, false);
		s.iconMap = Sprite(s.btnMap.gameObject, "IconMap", 0, 0, 100, 80);
		s.iconOk = Sprite(s.btnMap.gameObject, "IconOk", 0, 0, 100, 80);
		s.btnClose = MakeButton(go, "Close", 570, 350, 100, 80, null);
		s.help = Label(go, "Help", 0, -300, "Point the camera at a sign");
		return s;
	}

	static ExitScreen BuildExit(GameObject ui) {
		GameObject go = Hidden(ui, "Exit", -30);
		ExitScreen s = go.AddComponent<ExitScreen>();
		Widget<UISlicedSprite>(go, "Back", 0, 0, 600, 300).spriteName = "Window";
		Label(go, "Label", 0, 80, "Leave the guide?");
		s.btnYes = MakeButton(go, "Yes", -120, -60, 180, 80, "Yes");
		s.btnNo = MakeButton(go, "No", 120, -60, 180, 80, "No");
		return s;
	}

	static TrackedSign BuildSign(GameObject ui) {
		GameObject go = Node(ui, "Sign", 0, 0, -2);
		TrackedSign s = go.AddComponent<TrackedSign>();
		// These nodes only mark places. The sign rests at y 250 when tracked and at y 560 when
		// hidden, where its button starts. The card's spot is y 340, and its hidden spot is x
		// -1000.
		s.positionTracked = Node(go, "PosTracked", 0, 250).transform;
		s.positionHidden = Node(go, "PosHidden", 0, 560).transform;
		s.positionCard = Node(go, "PosCard", 0, 340).transform;
		s.positionCardHidden = Node(go, "PosCardHidden", -1000, 340).transform;
		s.btn = MakeButton(go, "Sign", 0, 560, 500, 120, null);
		s.sign = s.btn.gameObject;
		s.title = Label(s.sign, "Title", 0, 20, "");
		s.subtitle = Label(s.sign, "Subtitle", 0, -30, "");
		return s;
	}

	static MapScreen BuildMap(GameObject ui, GameObject prefabs) {
		GameObject go = Hidden(ui, "Map", 0);
		MapScreen s = go.AddComponent<MapScreen>();
		// The background is moved to z 5, behind the map panel's content.
		s.background = Widget<UITexture>(go, "Background", 0, 0, 1280, 800);
		s.background.transform.localPosition = new Vector3(0, 0, 5);
		s.title = Node(Node(go, "Top", 0, 300), "Title", 0, 175);
		Label(s.title, "Label", 0, 0, "Map");
		s.map = Node(go, "Panel");
		s.mapRoot = s.map.AddComponent<UIPanel>();
		// The panel clips to a 1280 by 800 rectangle centred on its origin.
		s.mapRoot.clipRange = new Vector4(0, 0, 1280, 800);
		s.draggablePanel = s.map.AddComponent<UIDraggablePanel>();
		GameObject scaler = Node(s.map, "Scaler");
		Box(scaler, 1280, 800);
		s.draggableScale = scaler.AddComponent<MapScaler>();
		s.draggableScale.screen = s;
		Sprite(scaler, "Image", 0, 0, 1100, 760).transform.localPosition = new Vector3(0, 0, 1);
		// Markers and the name label go under Pois. Its origin at -540, 370 lies near the top-left
		// of the image, which spans ±550 by ±380. At z -1 it sits in front of the image.
		GameObject pois = Node(scaler, "Pois", -540, 370, -1);
		s.poisParent = pois.transform;
		GameObject label = Node(pois, "Label", 0, 0, -2);
		Box(label, 300, 80);
		s.mapPoiLabel = label.AddComponent<MapPoiLabel>();
		// The second entry is filled in below, once the label exists. widgets[1] and label end up
		// as the same UILabel.
		s.mapPoiLabel.widgets = new UIWidget[] { Widget<UISlicedSprite>(label, "Back", 0, 0, 300, 80), null };
		((UISprite)s.mapPoiLabel.widgets[0]).spriteName = "LabelBack";
		s.mapPoiLabel.widgets[1] = s.mapPoiLabel.label = Label(label, "Label", 0, 0, "");

		GameObject marker = Node(prefabs, "Marker");
		Box(marker, 60, 60);
		MapPoiSelectedBehaviour poi = marker.AddComponent<MapPoiSelectedBehaviour>();
		poi.sprite = Sprite(marker, "Sprite", 0, 0, 60, 61);
		poi.sprite.spriteName = "POI";
		s.poiPrefab = marker;
		return s;
	}

	static Card BuildCard(GameObject ui, GameObject prefabs) {
		GameObject go = Hidden(ui, "Card", -5);
		Card s = go.AddComponent<Card>();
		s.plantCategory = Label(go, "Category", -400, 110, "");
		// Body sits at (0, -200) and Panel at (-75, 100), so the description panel ends up at -75,
		// -100 within the card.
		s.dragPanel = Node(Node(go, "Body", 0, -200), "Panel", -75, 100).AddComponent<UIPanel>();
		s.dragCollider = Box(s.dragPanel.gameObject, 1500, 300);
		s.description = Label(s.dragPanel.gameObject, "Description", 0, 100, "");
		s.plantInfo = Node(go, "Info", 0, -290);
		s.plantFamily = Label(s.plantInfo, "Family", -300, 0, "");
		s.plantDistribution = Label(s.plantInfo, "Distribution", 300, 0, "");
		s.images = Node(go, "Images", 0, 200, -1).AddComponent<UIGrid>();
		s.images.cellWidth = 200;
		s.btnFacebook = MakeButton(go, "Facebook", -570, 230, 80, 80, null);
		s.btnTwitter = MakeButton(go, "Twitter", -570, 130, 80, 80, null);
		s.audioButton = MakeButton(go, "Audio", 570, 130, 80, 80, null);
		// This runs after every card widget exists, inactive ones included, so each gets a
		// FadeWidget. CardImage copies carry their own fades from the prefab.
		AddFadeWidgets(go);

		GameObject image = Node(prefabs, "CardImage");
		Box(image, 200, 200);
		CardImage ci = image.AddComponent<CardImage>();
		ci.imageMaterial = new Material();
		ci.scaleOffset = Node(image, "ScaleOffset");
		ci.back = Widget<UISlicedSprite>(ci.scaleOffset, "Back", 0, 0, 200, 200);
		ci.back.spriteName = "ImageBack";
		ci.back.border = new Vector4(8, 8, 8, 8);
		ci.image = Widget<UITexture>(ci.scaleOffset, "Image", 0, 0, 184, 184);
		// The image sits 0.1 in front of its back. At 184 by 184 inside the 200 by 200 back, it
		// leaves an 8-pixel margin on each side, the same as the back's border.
		ci.image.transform.localPosition = new Vector3(0, 0, -0.1f);
		ci.backFadeWidget = Fade(ci.back);
		ci.imageFadeWidget = Fade(ci.image);
		s.cardImagePrefab = image;
		return s;
	}

	// The list starts on (ListScreen.Init reads its new items' labels, found only in active objects), its rows
	// off to the right and its share buttons on the title board, which Init raises off the screen.
	static ListScreen BuildList(GameObject ui, GameObject prefabs) {
		GameObject go = Node(ui, "List", 0, 0, -5);
		ListScreen s = go.AddComponent<ListScreen>();
		GameObject cats = Node(go, "Categories", 0, 150);
		// The category row starts at x 2000, well past the right edge of a 1280-wide screen.
		s.categoriesRoot = Node(cats, "Root", 2000, 0);
		s.categories = Node(s.categoriesRoot, "Grid").AddComponent<UIGrid>();
		s.categories.cellWidth = 300;
		// Each row's controller sits at z -1, in front of its row, with a collider over it: 900 by
		// 100 here and 1000 by 280 for the plants row.
		GameObject cc = Node(cats, "Controller", 0, 0, -1);
		Box(cc, 900, 100);
		s.categoriesCarrouselController = cc.AddComponent<ListCategoriesController>();
		GameObject plants = Node(go, "Plants", 0, -130);
		s.plantsRoot = Node(plants, "Root");
		s.plants = Node(s.plantsRoot, "Grid").AddComponent<UIGrid>();
		s.plants.cellWidth = 250;
		GameObject pc = Node(plants, "Controller", 0, 0, -1);
		Box(pc, 1000, 280);
		s.plantsCarrouselController = pc.AddComponent<ListPlantsController>();
		// After the rows: the title's hide tween ends the screen, so the rows' tweens must finish first in a frame.
		s.title = Node(Node(go, "Top", 0, 300), "Title", 0, 175);
		Label(s.title, "Label", 0, 0, "Collections");
		s.btnFacebook = MakeButton(s.title, "Facebook", -450, 0, 80, 80, null);
		s.btnTwitter = MakeButton(s.title, "Twitter", -350, 0, 80, 80, null);
		s.progressSprite = Sprite(go, "Progress", 0, -130, 64, 64);
		// The progress sprite is moved to z -2, in front of the row controllers at -1.
		s.progressSprite.transform.localPosition = new Vector3(0, -130, -2);
		s.progressLabel = Label(go, "ProgressLabel", 0, -200, "0%");
		s.progressSprite.alpha = s.progressLabel.alpha = 0;

		GameObject cat = Node(prefabs, "Category");
		// Both row templates leave the UI layer for layer 0, which is outside the UI camera's 1 <<
		// 5 event mask. Each template also carries its own tag.
		cat.layer = 0;
		cat.tag = "ListCategory";
		Box(cat, 280, 80);
		Label(cat, "Label", 0, 0, "");
		s.categoryPrefab = cat;

		GameObject plant = Node(prefabs, "Plant");
		plant.layer = 0;
		plant.tag = "ListPlant";
		// The 220 by 260 collider spans y -130 to 130. That covers the image, which spans -80 to
		// 120, and the name labels at -100 and -125.
		Box(plant, 220, 260);
		ListPlant lp = plant.AddComponent<ListPlant>();
		lp.imageMaterial = new Material();
		lp.back = Widget<UISlicedSprite>(plant, "Back", 0, 20, 200, 200);
		lp.back.spriteName = "ImageBack";
		lp.back.border = new Vector4(8, 8, 8, 8);
		lp.image = Widget<UITexture>(plant, "Image", 0, 20, 184, 184);
		lp.plantName = Label(plant, "Name", 0, -100, "");
		lp.latinName = Label(plant, "Latin", 0, -125, "");
		s.plantPrefab = plant;
		return s;
	}

	static PollScreen BuildPoll(GameObject ui, GameObject prefabs) {
		GameObject go = Hidden(ui, "Poll", -5);
		PollScreen s = go.AddComponent<PollScreen>();
		// Questions are stacked vertically 130 apart, starting from y 170.
		s.questionsGO = Node(go, "Questions", 0, 170).AddComponent<UIGrid>();
		s.questionsGO.arrangement = UIGrid.Arrangement.Vertical;
		s.questionsGO.cellHeight = 130;
		GameObject age = Node(go, "Age");
		s.ageQuestion = age.AddComponent<AgeQuestion>();
		s.ageQuestion.label = Label(age, "Label", 0, 220, "");
		s.ageAnswers = Node(age, "Answers", -300, 60);
		s.ageQuestion.questionPoints = new AgeQuestionPoint[5];
		for (int i = 0; i < 5; i++) {
			// Point i sits at x 150·i inside Answers, which is itself at x -300. The five points
			// therefore span -300 to 300.
			GameObject p = Node(s.ageAnswers, i.ToString(), i * 150, 0);
			AgeQuestionPoint point = p.AddComponent<AgeQuestionPoint>();
			point.value = i;
			point.icon = Sprite(p, "Icon", 0, 0, 60, 60);
			// A 1 by 1 box on a 60 by 60 sprite gives a 60 by 60 collider, because the scale
			// carries the size. The Button goes on the icon, not on the point's own node.
			Box(point.icon.gameObject, 1, 1);
			point.button = point.icon.gameObject.AddComponent<Button>();
			point.label = Label(p, "Label", 0, -55, "");
			s.ageQuestion.questionPoints[i] = point;
		}
		s.sendText = Label(go, "SendText", 440, -350, "");
		s.progressSprite = Sprite(go, "Progress", 0, -250, 64, 64);
		s.progressLabel = Label(go, "ProgressLabel", 0, -320, "0%");

		GameObject q = Node(prefabs, "Question");
		Question question = q.AddComponent<Question>();
		question.label = Label(q, "Label", -300, 0, "");
		question.points = new QuestionPoint[5];
		for (int i = 0; i < 5; i++) {
			// The stars run from x 100 to x 460 in steps of 90, to the right of the label at -300.
			// Their values are 0 to 4.
			UISprite icon = Sprite(q, i.ToString(), 100 + i * 90, 0, 60, 60);
			icon.spriteName = "Star";
			Box(icon.gameObject, 1, 1);
			question.points[i] = icon.gameObject.AddComponent<QuestionPoint>();
			question.points[i].value = i;
			question.points[i].icon = icon;
		}
		s.questionPrefab = q;
		return s;
	}

	static TwitterMessageScreen BuildTwitter(GameObject ui) {
		GameObject go = Hidden(ui, "Twitter", -40);
		TwitterMessageScreen s = go.AddComponent<TwitterMessageScreen>();
		UISlicedSprite back = Widget<UISlicedSprite>(go, "Back", 0, 0, 1280, 800);
		back.spriteName = "Back";
		// As in Help, a 1 by 1 box on the 1280 by 800 back covers the whole screen.
		s.backCollider = Box(back.gameObject, 1, 1);
		UISlicedSprite field = Widget<UISlicedSprite>(go, "Input", 0, 100, 800, 200);
		field.spriteName = "Field";
		// The field and both buttons are moved to z -1, in front of the full-screen back and its
		// collider.
		field.transform.localPosition = new Vector3(0, 100, -1);
		Box(field.gameObject, 1, 1);
		s.tweet = field.gameObject.AddComponent<UIInput>();
		s.messageLength = Label(go, "Length", 300, -50, "");
		s.send = MakeButton(go, "Send", 150, -200, 200, 80, "Send");
		s.cancel = MakeButton(go, "Cancel", -150, -200, 200, 80, "Cancel");
		s.send.transform.localPosition = new Vector3(150, -200, -1);
		s.cancel.transform.localPosition = new Vector3(-150, -200, -1);
		AddFadeWidgets(go);
		return s;
	}

	// The AR camera and one image target per tracker id of the served plants.xml; both start off.
	static ARController BuildAR(string server) {
		GameObject ar = new GameObject("AR");
		ar.layer = UILayer;
		ARController s = ar.AddComponent<ARController>();
		s.arCameraGO = Node(ar, "ARCamera");
		// The camera object is switched off before its components are added.
		s.arCameraGO.SetActive(false);
		s.arCameraGO.AddComponent<QCARBehaviour>();
		s.arCameraGO.AddComponent<DefaultInitializationErrorHandler>();
		s.arCameraGO.AddComponent<CameraFocus>();
		s.arTrackables = Node(ar, "Trackables", 0, -40, 5);
		s.arTrackables.SetActive(false);
		foreach (string id in TrackerIds(server)) {
			GameObject target = Node(s.arTrackables, id);
			// The node's name and its TrackableName are both the id. Commands' show and lose check
			// targets by that id.
			target.AddComponent<ImageTargetBehaviour>().TrackableName = id;
			target.AddComponent<PlantTrackable>();
			Sprite(target, "Sprite", 0, 0, 300, 300).spriteName = "Target";
		}
		return s;
	}

	static string[] TrackerIds(string server) {
		try {
			WWW www = new WWW(server + "/plants.xml");
			// Any failure, whether a download error or bad XML, ends in the catch. The catch logs
			// it and returns no ids, so no targets are built.
			if (www.error != null) throw new Exception(www.error);
			XmlDocument doc = new XmlDocument();
			doc.Load(new MemoryStream(www.bytes));
			// This selects every trackerId attribute at any depth, in document order. Repeated ids
			// are kept and produce repeated targets.
			XmlNodeList nodes = doc.SelectNodes("//@trackerId");
			string[] ids = new string[nodes.Count];
			for (int i = 0; i < ids.Length; i++) ids[i] = nodes[i].Value;
			return ids;
		} catch (Exception e) {
			Debug.LogError("Scene: no image targets, plants.xml unread: " + e.Message);
			return new string[0];
		}
	}

	// HELPERS

	static GameObject Node(GameObject parent, string name, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		// Children take their parent's layer, so everything under UI and AR is on layer 5 unless
		// changed afterwards.
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A screen that starts off.
	static GameObject Hidden(GameObject ui, string name, float z) {
		GameObject go = Node(ui, name, 0, 0, z);
		go.SetActive(false);
		return go;
	}

	// NGUI 2 keeps a widget's size in its transform's scale.
	static T Widget<T>(GameObject parent, string name, float x, float y, float w, float h) where T : UIWidget {
		GameObject go = Node(parent, name, x, y);
		// w and h become the x and y scale. A collider added to the same object is scaled by this
		// too, which is why callers give widget objects a 1 by 1 box.
		go.transform.localScale = new Vector3(w, h, 1);
		return go.AddComponent<T>();
	}

	static UISprite Sprite(GameObject parent, string name, float x, float y, float w, float h) {
		UISprite s = Widget<UISprite>(parent, name, x, y, w, h);
		// The sprite takes the node's name as its sprite name unless a caller sets another.
		s.spriteName = name;
		return s;
	}

	static UILabel Label(GameObject parent, string name, float x, float y, string text) {
		// Every label gets the same 30 by 30 scale.
		UILabel l = Widget<UILabel>(parent, name, x, y, 30, 30);
		l.text = text;
		return l;
	}

	static BoxCollider Box(GameObject go, float w, float h) {
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, 1);
		return b;
	}

	static Button MakeButton(GameObject parent, string name, float x, float y, float w, float h, string text, bool sprite = true) {
		GameObject go = Node(parent, name, x, y);
		// The collider is on the unscaled button node, so w and h are its real size. The sprite
		// child is scaled to that same size.
		Box(go, w, h);
		Button b = go.AddComponent<Button>();
		if (sprite) Sprite(go, "Sprite", 0, 0, w, h).spriteName = "Button" + name;
		// The label sits 0.1 in front of the sprite.
		if (text != null) Label(go, "Label", 0, 0, text).transform.localPosition = new Vector3(0, 0, -0.1f);
		return b;
	}

	static FadeWidget Fade(UIWidget w) {
		FadeWidget f = w.gameObject.AddComponent<FadeWidget>();
		f.widget = w;
		return f;
	}

	static void AddFadeWidgets(GameObject go) {
		// Inactive children are included, so hidden parts get fades too. Only widgets that exist
		// at the time of the call are covered.
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) Fade(w);
	}
}
