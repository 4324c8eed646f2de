/*
 * Models a chain of numbered axels that cogs are dragged onto, and decides which snapped cogs
 * turn. Each axel's Start fills two static arrays shared by every instance and links axel 0 to
 * Cog_0 and each later axel to the one before it. SnapToAxel releases a dropped cog from its old
 * axel and seats it on a free axel in range. It then runs CheckConnections to pass rotation down
 * the chain, and AlignAll to turn meshing cogs so they line up.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AxelController : MonoBehaviour {

    public int index;
    public GameObject attachedCog;
    public GameObject previousAxel;

    /// <summary>
    /// Shared by all axels and rewritten by each Start, so SnapToAxel depends on at least one Start
    /// having run.
    /// </summary>
    private static GameObject[] _cogs;
    private static GameObject[] _axels;

    public int requiredSize = 1;
    public int direction = 1;

    /// <summary>
    /// Orders objects by the integer after the first underscore, so "Axel_10" sorts after "Axel_2",
    /// where a plain string sort would put it first; nulls sort before everything.
    /// </summary>
    private class GameObjectComparer : IComparer<GameObject>
    {
        public int Compare(GameObject first, GameObject second)
        {
            if (first == null && second == null)
                return 0;
            if (first == null)
                return -1;
            if (second == null)
                return 1;
            if (int.Parse(first.name.Split('_')[1]) < int.Parse(second.name.Split('_')[1]))
                return -1;
            if (int.Parse(first.name.Split('_')[1]) == int.Parse(second.name.Split('_')[1]))
                return 0;

            return 1;
        }
    }

    void Start()
    {
        _cogs = GameObject.FindGameObjectsWithTag("Cog");
        _axels = GameObject.FindGameObjectsWithTag("Axel");

        Array.Sort(_cogs, new GameObjectComparer());
        Array.Sort(_axels, new GameObjectComparer());

        // Axel 0 is tied to Cog_0 here, and SnapToAxel and CheckConnections skip it, so that link
        // never changes.
        if (index == 0)
        {
            attachedCog = GameObject.Find("Cog_0");
        }
        if (index>0) {
            previousAxel = GameObject.Find("Axel_" + (index - 1));
        }
        
    }
        
    /// <summary>
    /// Flags are cleared first, so a cog dropped away from every axel stays disconnected and still.
    /// </summary>
    public static void SnapToAxel(GameObject c)
    {
        var cs = c.GetComponent<CogController>();
        cs.isConnected = false;
        cs.isRotating = false;
        var alignAxelIndex = -1;
        foreach (GameObject axel in _axels)
        {
            var ac = axel.GetComponent<AxelController>();
            if (ac.index >0) {
                //when is cog attached to this axel
                if (ac.attachedCog == c)
                {
                    ac.attachedCog = null;
                }

                // The cog is seated only on an axel within 0.3 world units whose slot is free; the
                // shadow sits 0.02 right and below it.
                if (Vector2.Distance(axel.transform.position, c.transform.position) < 0.3 &&
                    ac.attachedCog == null)
                {
                    c.transform.position = axel.transform.position;
                    cs.cogShadow.position = new Vector3(c.transform.position.x + 0.02f, c.transform.position.y - 0.02f,
                                                        10.16f);
                    cs.isConnected = true;
                    ac.attachedCog = c;
                    alignAxelIndex = ac.index;
                    cs.direction = ac.direction;
                    c.audio.Play();
                }
            }
        }

        CheckConnections();
        if (alignAxelIndex!=-1) {
            AlignAll(alignAxelIndex);
        }
    }

    /// <summary>
    /// The arrays are sorted by name number, so when an axel's index matches its name, its previous
    /// cog is settled earlier in the same pass. A cog turns only if the previous cog turns and its
    /// size equals requiredSize. The driving cog on axel 0 is never reset here.
    /// </summary>
    static void CheckConnections()
    {
        foreach (var axel in _axels)
        {
            var ac = axel.GetComponent<AxelController>();
            if (ac.index >0) {
                if (ac.attachedCog!=null) {
                    var cogScript = ac.attachedCog.GetComponent<CogController>();
                    cogScript.isRotating = false;
                    var prevAxelScript = ac.previousAxel.GetComponent<AxelController>();
                    if (prevAxelScript.attachedCog==null) {
                        continue;
                    }
                    var prevCogScript = prevAxelScript.attachedCog.GetComponent<CogController>();
                
                    if (prevCogScript.isRotating) {
                        cogScript.isRotating = ac.requiredSize == cogScript.size;
                    }
                }   
            }   
        }
    }

    static void AlignAll(int index)
    {
        for (var i = index; i < 10; i++)
        {
            var cog1 = GameObject.Find("Axel_" + (i-1)).GetComponent<AxelController>().attachedCog;
            var cog2 = GameObject.Find("Axel_" + i).GetComponent<AxelController>().attachedCog;
            if (cog1 != null && cog2 !=null)
            {
                var deltaY = cog2.transform.position.y - cog1.transform.position.y;
                var deltaX = cog2.transform.position.x - cog1.transform.position.x;
                //align cog 2
                var angle = Mathf.Atan(deltaY/ deltaX) * Mathf.Rad2Deg;
                var cognewDirection = cog2.GetComponent<CogController>().rotatingSpeed / cog1.GetComponent<CogController>().rotatingSpeed;
                cog2.transform.eulerAngles = new Vector3(0, 0, (cog1.transform.eulerAngles.z - angle) * -cognewDirection);
                cog2.GetComponent<CogController>().cogShadow.transform.eulerAngles = new Vector3(0, 0, (cog1.transform.eulerAngles.z - angle) * -cognewDirection);
            }
        }
    }
}
