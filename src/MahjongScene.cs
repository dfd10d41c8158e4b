/*
 * Builds the board for the chosen level when the game scene starts. It reads the level from the
 * game state and configuration, registers one tile for each nonzero grid marker, and gives every
 * two tiles with the same marker a shared random id. One tile of each pair shows the
 * source-language face and the other shows the target-language face and carries a voice clip. Each
 * tile then gets a prefab box placed by its grid position and textured. Taps and matching are
 * handled afterwards by the tiles and their factory.
 */
using System;

[Serializable]
public class MahjongScene : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject prefab;

    public MahjongLayoutGrid layout;

    public float gridLevelSize;
    public float gridColumnSize;
    public float gridRowSize;

    public UnityScript.Lang.Array mahjongTile = new UnityScript.Lang.Array();
    public int numberOfPairs;

    public float xOffset;
    public float yOffset;
    
    MahjongTileFactory tileFactory;

    UnityScript.Lang.Array pairing = new UnityScript.Lang.Array();

    public virtual void Start()
    {
        MahjongAudio.Audio().SetAudioSources(12);
        var marker = 0;

        // Every tile box is created with the background plane's rotation so that the tiles face
        // the same way as the board.
        var backgroundRotation = UnityEngine.GameObject.Find("BackgroundPlane").transform.rotation;

        tileFactory = new MahjongTileFactory();
        tileFactory.Init();

        var gameStateManagerObj = UnityEngine.GameObject.Find("gameStateManager");
        var gameStateManager = default(GameStateManager);
        if (null != gameStateManagerObj)
            {
                gameStateManager = (GameStateManager) gameStateManagerObj.GetComponent(typeof(GameStateManager));
            }
        
        // Without the game state manager or a loaded configuration, Start returns early and no
        // tiles are built.
        if (null == gameStateManager)
            {
                UnityEngine.Debug.LogError("GameStateManager error");
                return;
            }
        
        var myGameConfigManager = GameConfigManager.getManager();
        if (null == myGameConfigManager || !(myGameConfigManager.loaded))
            {
                UnityEngine.Debug.LogError("Configuration load error");
                return;
            }
        
        // The level chosen by name in the menu is resolved to its configuration here; the layout,
        // scores and face assignments all come from it.
        gameStateManager.actualLevel = myGameConfigManager.getLevel(gameStateManager.levelName);
        
        gameStateManager.scoreManager.resetScore();
        gameStateManager.scoreManager.loadAndSetOldHighScore(gameStateManager.actualLevel.name);
        gameStateManager.scoreManager.updateHighScoreText();
       
        // The face manager looks up the game state itself; its paths depend on actualLevel, which
        // must be set first, as it is just above.
        var tileFaceManager = new MahjongTileFaceManager("enen", "chmn", gameStateManager.levelName);

        // With no prefab the score is still reset, but no board is built.
        if (prefab != null)
        {
            layout = new MahjongLayoutGrid(gameStateManager.actualLevel.layout);

            gameStateManager.scoreManager.setStarScores(layout.twoStarsScore, layout.threeStarsScore);

            tileFactory.clear();

            // Walks every level, row and column; a zero marker is an empty cell, and any other
            // value is stored as the tile's marker for pairing.
            for (var level = 0; level < layout.levels; level++)
            {
                for (var y = 0; y < layout.height; y++)
                {
                    for (var x = 0; x < layout.width; x++)
                    {
                        marker = layout.grid[level, y, x];

                        if (marker != 0)
                        {
                            tileFactory.add(level, x, y, marker);
                        }
                    }
                }
            }

            // Integer division: a layout with 10 tiles gives 5 pairs and ids 1 to 5.
            numberOfPairs = tileFactory.getNumberOfTiles() / 2;
            
            //random pairing generation
            //1. Generate n pairs. It is 1..numberOfPairs
            for (var i = 0; i < numberOfPairs; i++)
            {
                // Ids start at 1 because id 0 means a tile is not yet assigned, and the face
                // manager indexes assignments with id - 1.
                pairing.Push(i+1);
            }
            
            //2. pairing all tiles
            for (var i=0; i < numberOfPairs; i++)
            {
                    // Picking a random entry and removing it afterwards hands out each id exactly
                    // once; with ids [1,2,3] and an index of 1, both tiles get 2 and [1,3] is
                    // left.
                    var randIndex = UnityEngine.Random.Range(0, pairing.length);

                    var tileA = tileFactory.getNextNonAssignedTile();
                    // The id is set before the partner search, so the search, which only accepts
                    // tiles with id 0, cannot return tileA itself.
                    tileA.id = (int)(pairing[randIndex]);

                    // The partner is an unassigned tile with the same marker, so pairs follow the
                    // markers in the layout.
                    var tileB = tileFactory.getTileUsingMarker(tileA.marker);
                    tileB.id = (int)(pairing[randIndex]);
                    tileB.foreignLanguage = 1; // 1 = target language is visible on this tile

                    pairing.RemoveAt(randIndex);
            }
            
            // Tiles are placed in the order they were added, and the index is used as each box's
            // name.
            for (var i = 0; i < numberOfPairs * 2; i++)
            {
                var mahjongTile = tileFactory.getTileUsingIndex(i);

                // Column and row scale x and y from the offsets, and higher levels get a more
                // negative z; for example, gridX 2 with a column size of 10 and an xOffset of -5
                // gives x = 15.
                var pos = new UnityEngine.Vector3(
                                xOffset + mahjongTile.gridX * gridColumnSize, 
                                yOffset + mahjongTile.gridY * gridRowSize, 
                                -1 * mahjongTile.gridLevel * gridLevelSize);

                UnityEngine.Texture2D pTileFace = null;
             
                // The same side texture is loaded for every tile and is used on all four side
                // children below.
                var pTileSide = UnityEngine.Resources.Load("_mahjong/mahjong_01_zhong_side_V02") as UnityEngine.Texture2D;
                
                mahjongTile.box = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, pos, backgroundRotation);
                mahjongTile.box.name = i.ToString();
                // The box component keeps a link to its tile so that touches and collisions can
                // reach the tile; the tile's Start then records the box's position as the rest
                // position for its lift animations.
                mahjongTile.box.SendMessage("setMyParent", mahjongTile);
                mahjongTile.Start();
                
                foreach (UnityEngine.Transform go in mahjongTile.box.transform)
                {
                    if (go.name == "tileFace")
                    {
                        string faceUrl;
                        string voiceUrl;

                        // Only target-language tiles load a voice clip; it is registered under the
                        // pair id, which is what a tap on that tile plays.
                        if (0 != mahjongTile.foreignLanguage)
                        {
                            faceUrl = tileFaceManager.getFaceUrl(mahjongTile.id, mahjongTile.foreignLanguage);
                            voiceUrl = tileFaceManager.getVoiceUrl(mahjongTile.id, mahjongTile.foreignLanguage);

                            var voice = UnityEngine.Resources.Load(voiceUrl, typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip;
                            MahjongAudio.Audio().SetAudio(mahjongTile.id, voice);
                        }
                        else
                        {
                            faceUrl = tileFaceManager.getFaceUrl(mahjongTile.id, mahjongTile.foreignLanguage);
                        }

                        pTileFace = UnityEngine.Resources.Load(faceUrl) as UnityEngine.Texture2D;

                        // The face image goes into the material's _DecalTex slot, not its main
                        // texture.
                        go.GetComponent<UnityEngine.Renderer>().material.SetTexture ("_DecalTex", pTileFace);
                    }
                    else if (go.name == "side1" ||
                        go.name == "side2" ||
                        go.name == "side3" ||
                        go.name == "side4")
                    {
                        go.GetComponent<UnityEngine.Renderer>().material.mainTexture = pTileSide;
                    }
                }

                // Each box starts with its selection plane hidden.
                mahjongTile.box.SendMessage("selectOff");
            }
        }
    }

    public virtual void Update()
    {
    }
    public virtual void Main()
    {
    }
}
