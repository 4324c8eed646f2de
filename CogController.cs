/*
 * Lets the player drag a cog by an opaque part of its texture and rotates it, along with its
 * shadow, while it is marked as turning. On release, AxelController.SnapToAxel tries to seat the
 * cog. If it then lies outside both screen regions, it goes back to the origin. The driving cog
 * ignores all mouse input.
 */
using UnityEngine;

public class CogController : MonoBehaviour {

    private Vector3 _screenSpace;
    private Vector3 _offSet;
    private bool _canMove;

    public bool isConnected;
    public bool isRotating;
    public bool isDrivingCog;
    public int size;
    public int direction;
    public float rotatingSpeed;
    public Transform cogShadow;

    void Start ()
    {
        _canMove = false;
        audio.volume = Settings.GetInstance().SoundVolume;
    }

    void Update () {
        if (isRotating)
        {
            // The rate is rotatingSpeed degrees per second, with its sign set by direction.
            transform.Rotate(0, 0, Time.deltaTime * rotatingSpeed * direction);
            cogShadow.Rotate(0, 0, Time.deltaTime * rotatingSpeed * direction);
        }
	}

    void OnMouseDown()
    {
        if (isDrivingCog)
        {
            return;
        }
        RaycastHit hit;
        if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            return;
        
        Debug.Log(gameObject.name);
        var tex = (Texture2D)hit.collider.renderer.material.mainTexture;
        // The texture is sampled at the hit point, so clicks on transparent pixels around the
        // teeth don't start a drag.
        var color = tex.GetPixel((int)(hit.textureCoord.x * tex.width), (int)(hit.textureCoord.y * tex.height));

        if (color.a != 0)
        {
            _canMove = true;
        }

        // Storing the depth and the cursor offset keeps the cog from jumping to the cursor when
        // dragging starts.
        _screenSpace = Camera.main.WorldToScreenPoint(transform.position);//screen posstion if the object
        _offSet = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));//convert axis
    }

    void OnMouseUp()
    {
        if (isDrivingCog)
        {
            return;
        }
        _canMove = false;

        AxelController.SnapToAxel(gameObject);
//        Check is not on Time Mechanic
        if (new Rect(-1.8f, -0.55f, 3.6f, 2.6f).Contains(transform.position))
            return;

//        Check is not on save status box
        if (new Rect(-0.795f, -1.05f, 2.695f, 0.5f).Contains(transform.position))
            return;

        transform.position = new Vector3(0,0,transform.position.z);
        cogShadow.position = new Vector3(0.02f, -0.02f, transform.position.z + 0.1f);
    }


    void OnMouseDrag()
    {
        if (isDrivingCog || !_canMove)
        {
            return;
        }
        //getmousepoistion
        var curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenSpace.z);//the move to position
        //move to curscreenspace
        var curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + _offSet;
        isRotating = false;
        isConnected = false;
        transform.position = new Vector3(curPosition.x,curPosition.y,9f);//update target position
        cogShadow.position = new Vector3(curPosition.x + 0.02f, curPosition.y -0.02f, 9.16f);
    }
}
