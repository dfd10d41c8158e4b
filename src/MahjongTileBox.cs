/*
 * Unity component on each tile's prefab that connects the scene to its MahjongTile. It forwards
 * touches and the end-of-lift callback to its tile, turns the selection plane child on or off, and
 * reacts when it collides with its partner's box.
 */
using System;

[Serializable]
public class MahjongTileBox : UnityEngine.MonoBehaviour
{
    MahjongTile myParent;
    public bool selected;
    /// <summary>
    /// Makes the collision response run only once for each box.
    /// </summary>
    bool bounced;

    public virtual void selectOn()
    {
        this.selected = true;
        
        foreach (UnityEngine.Transform go in this.transform)
        {
            if (go.name == "_selectionPlane")
            {
                go.GetComponent<UnityEngine.Renderer>().enabled = true;
            }
        }
    }

    public virtual void selectOff()
    {
        selected = false;
        
        foreach (UnityEngine.Transform go in transform)
        {
            if (go.name == "_selectionPlane")
            {
                go.GetComponent<UnityEngine.Renderer>().enabled = false;
            }
        }
    }

    public virtual void deactivate()
    {
        this.enabled = false;

        UnityEngine.Debug.Log("DISAPPEAR BOX");

        this.gameObject.SetActiveRecursively(false);

        this.gameObject.active = false;
    }

    /// <summary>
    /// Reacts only to the partner box stored in the tile's savedTile; collisions with other objects
    /// and hits before the tiles are matched are ignored.
    /// </summary>
    public virtual void OnCollisionEnter(UnityEngine.Collision collinfo)
    {
        if (bounced)
        {
            return;
        }

        if (null == myParent || null == myParent.savedTile)
        {
            return;
        }
        
        if (collinfo.gameObject == myParent.savedTile.box)
        {
            this.gameObject.AddComponent(typeof(UnityEngine.ConstantForce));
            // An impulse of ten times gravity, plus a push of strength 5 away from the partner at
            // the contact point, throws the box off after the two meet.
            this.GetComponent<UnityEngine.Rigidbody>().AddForce(UnityEngine.Physics.gravity*10, 
                                                        UnityEngine.ForceMode.Impulse);
            
            this.GetComponent<UnityEngine.Rigidbody>().AddForceAtPosition((this.transform.position-collinfo.gameObject.transform.position).normalized*5,
                                                        collinfo.contacts[0].point,
                                                        UnityEngine.ForceMode.Impulse);
            
            bounced = true;
            
            MahjongParticleCreator.Instance().
                CreateEffect(collinfo.contacts[0].point);
        }
    }

    public virtual void OnTouchDown()
    {
        myParent.select();
    }

    /// <summary>
    /// Receives the tile through SendMessage while the scene builds the board, so the parameter is
    /// typed as object and cast here.
    /// </summary>
    public virtual void setMyParent(object pMyParent)
    {
        myParent = (MahjongTile) pMyParent;
    }

    public virtual void tileLoveFulfilled()
    {
        
    }

    /// <summary>
    /// Named as the completion callback of the match lift, since that callback is sent to the box
    /// GameObject rather than to the plain tile object.
    /// </summary>
    public virtual void nowStartMovingCaller()
    {
        myParent.nowStartMoving();
    }
}
