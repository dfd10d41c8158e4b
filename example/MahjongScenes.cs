/*
 * Builds the menu and game scenes in code and registers both with the host under level names, so
 * loading either name runs its builder. Menu makes two cameras, the managers, two camera buttons
 * and a swipe panel with one button per configured level, then hands them to the menu state
 * manager. Game makes a camera that carries touch, rotation, sound and particle scripts. It also
 * makes a tile template, which it takes out of the scene as a prefab, the play manager with its
 * stars and the events its state machine runs, and a top-left menu button. The helpers below keep
 * object creation uniform.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The two scenes of the game, built in code as the engine would load them: only the objects and
/// fields that the scripts look up or use.
/// </summary>
public static class MahjongScenes
{
    public static void Register()
    {
        Host.RegisterScene("mahjongMenu", Menu);
        Host.RegisterScene("mahjongGame", Game);
    }

    static void Menu()
    {
        // The third argument is the field of view; this camera sits 100 units above the swipe
        // camera.
        var startCamera = NewCamera("startCamera", new Vector3(0, 100, -10), 60);
        startCamera.tag = "MainCamera";
        startCamera.AddComponent<MahjongAudio>().softWood = Sound("softWood");
        var swipeCamera = NewCamera("swipeCamera", new Vector3(0, 0, -10), 60);

        // The configuration manager is made before the panel below asks it for the level list.
        New("gameConfigManager").AddComponent<GameConfigManager>();
        New("gameStateManager").AddComponent<GameStateManager>();
        var touchManager = New("touchManager").AddComponent<TouchManager>();

        Button("play", new Vector3(0, 100, 0), null).AddComponent<ButtonChangeCamera>().menuStatus = 0;
        Button("back", new Vector3(0, -4, 0), null).AddComponent<ButtonChangeCamera>().menuStatus = 1;

        // One page, pageWidth units wide, a level; half the screen's width swipes one page.
        var panel = New("swipePanel");
        var swipe = panel.AddComponent<SwipeControlXY>();
        // With no configuration, levels is empty. The swipe's maximum then becomes (-1, 0) and no
        // level buttons are made.
        var levels = GameConfigManager.getManager().config?.levels ?? new MahjongLevel[0];
        swipe.activeArea = new Rect(0, 0, Screen.width, Screen.height);
        // On the host's 1024 x 768 screen a 512-pixel horizontal swipe moves the value by one,
        // which moves the panel by one pageWidth. Screen.width / 2 is integer division.
        swipe.pxDistBetweenValues = new Vector2(Screen.width / 2, 50);
        // The x value runs from 0 to the last level's index, one step per page.
        swipe.maxValue = new Vector2(levels.Length - 1, 0);
        var swipeMenu = panel.AddComponent<SwipeMenu01>();
        swipeMenu.swipeControl = swipe;
        // Button i sits at i * pageWidth inside the panel, and the panel stands at -value *
        // pageWidth. With the default pageWidth of 20 and value 2, the panel is at -40 and button
        // 2 at 40, so button 2 lands at world x 0.
        for (var i = 0; i < levels.Length; i++)
            Button(levels[i].name, new Vector3(i * swipeMenu.pageWidth, 0, 0), panel).AddComponent<ButtonStartGame>().targetLevelName = levels[i].name;

        // This is wired last, after every object it references exists.
        var menuState = New("menuStateManager").AddComponent<MenuStateManager>();
        menuState.startCamera = startCamera.GetComponent<Camera>();
        menuState.swipeCamera = swipeCamera.GetComponent<Camera>();
        menuState.mySwipeMenu01 = swipeMenu;
        menuState.myTouchManager = touchManager;
    }

    static void Game()
    {
        var board = New("BackgroundPlane");

        // The board lies in the x-y plane; tiles lift toward -z, the camera looks down on it at 30 degrees.
        var camera = NewCamera("mainCamera", new Vector3(0, 50, -86.6f), 30);
        camera.tag = "MainCamera";
        // TouchManager raycasts only through inputCamera; left unset, no object would get
        // OnTouchDown or OnTouchTap.
        var touchManager = camera.AddComponent<TouchManager>();
        touchManager.inputCamera = camera.GetComponent<Camera>();
        var rotate = camera.AddComponent<CameraRotate>();
        rotate.touchManager = touchManager;
        rotate.target = board.transform;
        camera.AddComponent<MahjongSounds>().tapSound = Sound("tap");
        camera.AddComponent<AudioSource>();
        camera.AddComponent<MahjongAudio>().softWood = Sound("softWood");
        // The particle object is pulled out of the scene at once and serves only as a template.
        camera.AddComponent<MahjongParticleCreator>().particlePrefab = Host.Prefab(New("particles"));

        var tile = New("tile");
        // The box collider is what the touch raycast hits, so it must cover the tile's visible
        // size.
        tile.AddComponent<BoxCollider>().size = new Vector3(3.6f, 4.6f, 1.8f);
        tile.AddComponent<MahjongTileBox>();
        tile.AddComponent<Animation>();
        // Player.Show finds tileFace and _selectionPlane by name, so renaming these parts breaks
        // it.
        foreach (var part in new[] { "tileFace", "side1", "side2", "side3", "side4", "_selectionPlane" })
            New(part, tile).AddComponent<Renderer>();
        var scene = New("mahjongScene").AddComponent<MahjongScene>();
        // Prefab removes the tile and its children from the scene, so only copies made from it are
        // found, updated or hit.
        scene.prefab = Host.Prefab(tile);
        scene.gridColumnSize = 4;
        scene.gridRowSize = 5;
        scene.gridLevelSize = 2;
        scene.xOffset = -4;
        scene.yOffset = -5;

        var stars = new[] { New("star1"), New("star2"), New("star3") };
        var playManager = New("playManager");
        var play = playManager.AddComponent<playManagerScripts>();
        play.star1 = stars[0];
        play.star2 = stars[1];
        play.star3 = stars[2];
        play.star1Sound = Sound("star1");
        play.star2Sound = Sound("star2");
        play.star3Sound = Sound("star3");
        // The stars start hidden; Player.Show reports each one as on or off.
        foreach (var star in stars)
            star.active = false;
        playManager.AddComponent<AudioSource>().clip = Sound("scoreCount");

        New("scoreText").AddComponent<GUIText>();
        New("highScoreText").AddComponent<GUIText>();
        New("yourScore").AddComponent<TextMesh>();
        var next = Button("next", new Vector3(20, 10, 0), null);
        var nextTap = next.AddComponent<buttonTouchTapPlayMaker01>();
        nextTap.targetGameObject = playManager;
        nextTap.targetEvent = "nextLevel";
        // The next button stays hidden, and so cannot be hit, until the score screen shows it.
        next.active = false;

        // The play manager's state machine: the score screen shows the next button and counts the score.
        var fsm = playManager.AddComponent<PlayMakerFSM>();
        // The next button is shown before the score count starts.
        fsm.Fsm.wired["toScoreScreen"] = () =>
        {
            next.active = true;
            play.scoreScreenStart();
        };
        // NextLevel runs as a coroutine on the FSM component, so it keeps going over several
        // frames.
        fsm.Fsm.wired["nextLevel"] = () => fsm.StartCoroutine(NextLevel(play));

        // Top left: viewport (0, 1) and an inset below it.
        var menu = New("menu");
        // A GUITexture's position is in viewport units, so (0, 1) is the top left corner. The
        // inset then puts a 200 x 200 rect from x 40 to 240, with its top edge 40 pixels below the
        // screen's top.
        menu.transform.position = new Vector3(0, 1, 0);
        menu.AddComponent<GUITexture>().pixelInset = new Rect(40, -240, 200, 200);
        menu.AddComponent<GUIButton>();
        menu.AddComponent<GUIResizer>();
    }

    /// <summary>
    /// Waits until FadeOutSound's coroutine ends, then calls setNextLevel and reloads the game
    /// scene.
    /// </summary>
    static IEnumerator NextLevel(playManagerScripts play)
    {
        yield return play.FadeOutSound();
        play.setNextLevel();
        Application.LoadLevel("mahjongGame");
    }

    static GameObject New(string name, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        // A null parent gives a null transform parent, which makes a root object.
        gameObject.transform.parent = parent?.transform;
        return gameObject;
    }

    static GameObject NewCamera(string name, Vector3 position, float fieldOfView)
    {
        var camera = New(name);
        camera.transform.position = position;
        camera.AddComponent<Camera>().fieldOfView = fieldOfView;
        return camera;
    }

    static GameObject Button(string name, Vector3 localPosition, GameObject parent)
    {
        var button = New(name, parent);
        // The position is local, so a level button moves with its swipe panel.
        button.transform.localPosition = localPosition;
        // A 4 x 2 x 1 collider makes the button a raycast target for TouchManager.
        button.AddComponent<BoxCollider>().size = new Vector3(4, 2, 1);
        return button;
    }

    /// <summary>
    /// Resources.Load gives null for a missing clip, and the cast keeps that null.
    /// </summary>
    static AudioClip Sound(string name) => (AudioClip) Resources.Load(name, typeof(AudioClip));
}
