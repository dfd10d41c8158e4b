/*
 * Keeps the list of tiles for the board and answers questions about it. The scene adds one tile
 * for each layout cell, then uses the unassigned and marker lookups to pair them and the index
 * lookup to place them. During play, tiles ask it for the currently selected tile, whether a tile
 * is blocked, and how many tiles are still active, and it starts the push animation for a matched
 * pair. The game state manager is found by object name in Init and stays null if that object is
 * missing.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MahjongTileFactory
{
    [NonSerialized]
    public System.Collections.Generic.List<MahjongTile> tiles;

    public GameStateManager gameStateManager;

    public MahjongTileFactory()
    {
        tiles = new System.Collections.Generic.List<MahjongTile>();
    }
	
    public virtual void Init()
    {
        var gameStateManagerObj = UnityEngine.GameObject.Find("gameStateManager");
        if (null != gameStateManagerObj)
        {
            this.gameStateManager = (GameStateManager) gameStateManagerObj.GetComponent(typeof(GameStateManager));
        }
    }
	
    public virtual void add(int gridLevel, int gridX, int gridY, int marker)
    {
        var tile = new MahjongTile();
        
        tile.gridLevel = gridLevel;
        tile.gridX = gridX;
        tile.gridY = gridY;
        tile.marker = marker;
        
        // Each tile keeps a reference back to this factory for its selection and matching checks.
        tile.myFactory = this;
        tile.active = true;
        
        tiles.Add(tile);
    }

    public virtual void clear()
    {
        tiles.Clear();
    }

    public virtual MahjongTile getTileUsingIndex(int index)
    {
        // Returns null rather than throwing when the index is past the end.
        if (index >= tiles.Count)
        {
            return null;
        }
        
        return tiles[index];
    }

    /// <summary>
    /// Returns the first tile, in the order added, whose id is still 0, or null once all have been
    /// assigned.
    /// </summary>
    public virtual MahjongTile getNextNonAssignedTile()
    {
        for (var i = 0; i < tiles.Count; i++)
        {
            if (tiles[i].id == 0)
            {
                return tiles[i];
            }
        }

        return null;
    }

    public virtual MahjongTile getTileUsingMarker(int marker)
    {
        //as this could take a long time!
        var startPoint = UnityEngine.Random.Range(0, tiles.Count);
        
        // The search starts at a random index and wraps around; with 10 tiles and a start of 6, it
        // scans 6 to 9 and then 0 to 9, so any unassigned tile with that marker is found, and null
        // means none exists.
        for (var i = startPoint; i < tiles.Count; i++)
        {
            if (null != tiles[i] && tiles[i].marker == marker && tiles[i].id == 0)
            {
                return tiles[i];
            }
        }
        
        for (var i = 0; i < tiles.Count; i++)
        {
            if (null != tiles[i] && tiles[i].marker == marker && tiles[i].id == 0)
            {
                return tiles[i];
            }
        }
        
        return null;
    }

    public virtual int getNumberOfTiles()
    {
        return tiles.Count;
    }

    /// <summary>
    /// Counts tiles still in play; a tile stops counting as soon as its pair is matched.
    /// </summary>
    public virtual int getNumberOfActiveTiles()
    {
        var counter = 0;
        for (var i = 0; i < tiles.Count; i++)
        {
            if (tiles[i].active)
            {
                counter++;
            }
        }

        return counter;
    }

    /// <summary>
    /// Returns the first selected tile in the list; select keeps at most one tile selected at a
    /// time.
    /// </summary>
    public virtual MahjongTile getSelectedTile()
    {
        foreach (var myTile in tiles)
        {
            if (myTile.isSelected())
            {
                return myTile;

            }
        }

        return null;
    }

    /// <summary>
    /// A tile is blocked only when active tiles sit directly to its left and right on the same
    /// level and row; tiles on other levels do not affect the result.
    /// </summary>
    public virtual bool isThisSelectable(MahjongTile targetTile)
    {
        var returnValue = true;
        var foundLeft = false;
        var foundRight = false;

        foreach (var myTile in tiles)
        {
            if (	myTile.active && 
            myTile.gridLevel == targetTile.gridLevel &&
            myTile.gridY == targetTile.gridY)
            {
                if (myTile.gridX == targetTile.gridX - 1)
                {
                    foundLeft = true;
                    // Storing the neighbours here is what lets the tile shake them when it is
                    // blocked.
                    targetTile.leftNeighbour = myTile;
                }
                
                if (myTile.gridX == targetTile.gridX + 1)
                {
                    foundRight = true;
                    targetTile.rightNeighbour = myTile;
                }
            }
        }

        // A tile with only one active neighbour, or none, stays selectable.
        if (foundLeft && foundRight)
        {
            returnValue = false;
        }
        
        return returnValue;
    }
    
    /// <summary>
    /// Gives both boxes gravity-free rigidbodies and equal, opposite impulses of 40 toward each
    /// other, so they collide and trigger the collision response on the tile boxes.
    /// </summary>
    public virtual void animationLovingTiles(UnityEngine.GameObject box1, UnityEngine.GameObject box2)
    {
        var forceVector = (box2.transform.position-box1.transform.position).normalized;
        
        box1.AddComponent(typeof(UnityEngine.Rigidbody));
        box1.GetComponent<UnityEngine.Rigidbody>().useGravity = false;
        box1.GetComponent<UnityEngine.Rigidbody>().AddForce(forceVector*40, UnityEngine.ForceMode.Impulse);
        
        box2.AddComponent(typeof(UnityEngine.Rigidbody));
        box2.GetComponent<UnityEngine.Rigidbody>().useGravity = false;
        box2.GetComponent<UnityEngine.Rigidbody>().AddForce(-forceVector*40, UnityEngine.ForceMode.Impulse);
    }
}
