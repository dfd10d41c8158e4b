/*
 * Holds the state and behaviour of one board tile, without being a Unity component itself. A tap
 * reaches select through the tile's box. select refuses tiles that are blocked on both sides and
 * shakes them, toggles the selection when no match is made, and when the selected tile has the
 * same id it scores the pair and lifts both tiles to one height. When the lift ends, the box calls
 * back into nowStartMoving, which hides both selections, pushes the two boxes into each other and
 * shows the score screen once no active tiles remain.
 */
using System;

[Serializable]
public class MahjongTile
{
    public int gridLevel;
    public int gridX;
    public int gridY;
    public int marker;
    public int prefabIndex;
    public UnityEngine.GameObject box;
    
    /// <summary>
    /// Zero means the source-language face; any other value marks the target-language tile of a
    /// pair.
    /// </summary>
    public int foreignLanguage;
    
    /// <summary>
    /// Two tiles share an id exactly when they form a pair; 0 means unassigned.
    /// </summary>
    public int id;
    
    public MahjongTileFactory myFactory;

    /// <summary>
    /// Inactive tiles ignore taps and are not counted as remaining; a tile becomes inactive as soon
    /// as its pair is matched.
    /// </summary>
    [NonSerialized]
    public bool active;

    /// <summary>
    /// Set on both tiles of a matched pair so that each can find its partner for the deactivate and
    /// collision steps.
    /// </summary>
    public MahjongTile savedTile;
    
    /// <summary>
    /// Filled in as a side effect of the factory's selectability check and used only for the shake
    /// animation.
    /// </summary>
    public MahjongTile leftNeighbour;
    public MahjongTile rightNeighbour;
    
    
    [NonSerialized]
    bool selected;
    


    UnityEngine.Vector3 startPos;

    float moveTime = 0.3f;
    /// <summary>
    /// moveDelta sets how far tiles move along negative z: half of it when selected, all of it when
    /// matched.
    /// </summary>
    float moveDelta = 30;

    /// <summary>
    /// Must run after box is assigned, because it stores the box position as the rest point that
    /// every later move returns to.
    /// </summary>
    public virtual void Start()
    {
        selected = false;
        active = true;
        startPos = this.box.transform.position;
    }

    public virtual bool isSelected()
    {
        return selected;
    }


    public virtual void selectOff()
    {
        box.SendMessage("selectOff");
        
        selected = false;

        iTween.MoveTo(box,
                   iTween.Hash("x", startPos.x,
                   "y", startPos.y, 
                   "z", startPos.z,
                   "time", moveTime,
                   "easetype", "easeinquart",
                   "space", UnityEngine.Space.World));
    }

    public virtual void selectOn()
    {
        box.SendMessage("selectOn");
        selected = true;
        
        // Selection lifts the tile by moveDelta/2, 15 units with the default values, along
        // negative z.
        iTween.MoveTo(box,
                   iTween.Hash("x", startPos.x,
                   "y", startPos.y,
                   "z", startPos.z - moveDelta/2,
                   "time", moveTime,
                   "easetype", "easeinquart",
                   "space", UnityEngine.Space.World));
    }

    /// <summary>
    /// Hides the selection plane without moving the box, and takes the tile out of play.
    /// </summary>
    public virtual void deactivate()
    {
        (box.GetComponent(typeof(MahjongTileBox)) as MahjongTileBox).selectOff();
        active = false;
        selected = false;
    }

    public virtual void select()
    {
        if (!active)
        {
            return;
        }
        
        if (isSelected())
        {
            selectOff();
        }
        else 
        {
            if (0 != foreignLanguage)
            {
                MahjongAudio.Audio().Play(id);
            }

            // A tile with active neighbours on both sides in the same row and level is blocked; in
            // that case both neighbours were set by this check, so they can be used below.
            if (! myFactory.isThisSelectable(this))
            {
                var animation = box.GetComponent(typeof(UnityEngine.Animation)) as UnityEngine.Animation;
                if (null != animation)
                {
                    animation.Play("shakeAnim1");
                }
                animation = leftNeighbour.box.GetComponent(typeof(UnityEngine.Animation)) as UnityEngine.Animation;
                if (null != animation)
                {
                    animation.Play("shakeAnim2");
                }
                animation = rightNeighbour.box.GetComponent(typeof(UnityEngine.Animation)) as UnityEngine.Animation;
                if (null != animation)
                {
                    animation.Play("shakeAnim2");
                }
            }
            else
            {
                MahjongSounds.tap();

                // Any tile that is already selected; it cannot be this tile, because that case
                // returned through selectOff above.
                var tile = myFactory.getSelectedTile();  // Already selected
                
                // No matching selected tile => select this one
                if (null == tile || tile.id != id)
                {
                    // A selected tile with a different id is not a match, so selection moves from
                    // it to this tile.
                    if (null != tile)
                    {
                        tile.selectOff();
                    }
                    
                    selectOn();
                    return;
                }

                if (null != myFactory.gameStateManager)
                {
                    myFactory.gameStateManager.scoreManager.tileAssignedCorrectly();
                }
                
                // tile selected is (tile.id == this.id). The pair leaves play now, so taps during
                // the lift neither score it again nor select it.
                active = false;
                tile.active = false;
                tile.selected = false;
                // Linking both tiles both ways lets either box find its partner later.
                savedTile = tile;
                savedTile.savedTile = this;

                // Both tiles are lifted to the same z, the larger of the two lifted positions;
                // with rest z values of -2 and -12 and a moveDelta of 30, that gives max(-32, -42)
                // = -32.
                var newZPos = UnityEngine.Mathf.Max(tile.startPos.z - moveDelta, startPos.z - moveDelta);
                
                iTween.MoveTo(tile.box,
                   iTween.Hash("x", tile.startPos.x,
                   "y", tile.startPos.y,
                   "z", newZPos,
                   "time", moveTime,
                   "easetype", "easeinquart",
                   "space", UnityEngine.Space.World));
            
                
                // Only this tile's move has a completion callback, so the follow-up runs once for
                // each pair, through the box's nowStartMovingCaller.
                iTween.MoveTo(box,
                    iTween.Hash("x", startPos.x,
                                "y", startPos.y,
                                "z", newZPos,
                                "time", moveTime,
                                "easetype", "easeinquart",
                                "oncomplete", "nowStartMovingCaller",
                                "oncompletetarget", box,
                                "space", UnityEngine.Space.World));
            }
        }
    }

    public virtual void nowStartMoving()
    {
        // Runs when the lift ends: both tiles are deactivated before the push, and the factory
        // gives both boxes rigidbodies and impulses toward each other.
        deactivate();
        savedTile.deactivate();
        
        myFactory.animationLovingTiles(box, savedTile.box);

        // Both tiles were already made inactive in select, so a count of zero here means this was
        // the last pair.
        if (0 == myFactory.getNumberOfActiveTiles() && null != myFactory.gameStateManager)
        {
            myFactory.gameStateManager.showScoreScreen();
        }
    }
}
