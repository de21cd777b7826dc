/*
 * Drives the Map tile grid every frame. It first shifts its own transform for parallax, then runs
 * each enabled directional move. Each move steps the neighbouring row or column before the current
 * tile. New tiles come from a queued index list first, then at random; they are instantiated under
 * this transform and announced through the create and recycle events.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class MapController : MonoBehaviour
{
    [System.Serializable]
    public class CreateMapEvent : UnityEvent<Map>
    {
    }

    [System.Serializable]
    public class RecycleMapEvent : UnityEvent<Map>
    {
    }

    public GameObject[] mapPrefabs;
    public bool moveLeft = true;
    public bool moveRight = true;
    public bool moveUnder = true;
    public bool moveUpper = true;
    public int randomMinIndex = 0;
    public List<int> mapIndices;
    public Map currentMap;
    public float parallax = 0;
    public float smooth;
    public CreateMapEvent onCreateMap;
    public RecycleMapEvent onRecycleMap;
    /// <summary>
    /// Camera position at the previous parallax step; the difference gives the per-frame movement.
    /// </summary>
    private Vector3 lastCameraPos;
    /// <summary>
    /// Target position that accumulates the scaled camera movement; it is only followed when
    /// smoothing is on.
    /// </summary>
    private Vector3 parallaxPos;

    public int randomMapIndex
    {
        get
        {
            // Random.Range with ints excludes the upper bound, so randomMinIndex 1 with four
            // prefabs gives 1, 2 or 3.
            return Random.Range(randomMinIndex, mapPrefabs.Length);
        }
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }

    protected virtual void OnStart()
    {
        currentMap = CreateMap();
        lastCameraPos = Camera.main.transform.position;
        parallaxPos = transform.position;
    }

    protected virtual void OnUpdate()
    {
        // Parallax runs before the moves, so child tile bounds already include this frame's layer
        // shift.
        if (parallax != 0)
        {
            MoveParallax();
        }
        if (moveLeft)
        {
            MoveLeft();
        }
        if (moveRight)
        {
            MoveRight();
        }
        if (moveUnder)
        {
            MoveUnder();
        }
        if (moveUpper)
        {
            MoveUpper();
        }
    }

    protected virtual void MoveParallax()
    {
        // Example: parallax 0.5 with the camera moving 2 units moves the layer 1 unit. The Vector2
        // conversion drops z.
        Vector2 deltaPos = Camera.main.transform.position - lastCameraPos;
        parallaxPos += deltaPos.ToV3() * parallax;
        if (smooth > 0)
        {
            // With smoothing, the layer eases toward the offset accumulated over all frames.
            transform.position = Vector3.Lerp(transform.position, parallaxPos, smooth * Time.deltaTime);
        }
        else
        {
            transform.position += deltaPos.ToV3() * parallax;
        }
        lastCameraPos = Camera.main.transform.position;
    }

    protected virtual void MoveLeft()
    {
        // Neighbour rows go first so their new left tiles already exist when the current tile
        // creates its own and links upper and under. Their return values are discarded; only the
        // current tile's result changes currentMap.
        if (currentMap.upper != null)
        {
            currentMap.upper.MoveLeft();
        }
        if (currentMap.under != null)
        {
            currentMap.under.MoveLeft();
        }

        currentMap = currentMap.MoveLeft();
    }

    protected virtual void MoveRight()
    {
        if (currentMap.upper != null)
        {
            currentMap.upper.MoveRight();
        }
        if (currentMap.under != null)
        {
            currentMap.under.MoveRight();
        }

        currentMap = currentMap.MoveRight();
    }

    protected virtual void MoveUnder()
    {
        if (currentMap.left != null)
        {
            currentMap.left.MoveUnder();
        }
        if (currentMap.right != null)
        {
            currentMap.right.MoveUnder();
        }

        currentMap = currentMap.MoveUnder();
    }

    protected virtual void MoveUpper()
    {
        if (currentMap.left != null)
        {
            currentMap.left.MoveUpper();
        }
        if (currentMap.right != null)
        {
            currentMap.right.MoveUpper();
        }

        currentMap = currentMap.MoveUpper();
    }

    protected virtual int SelectMap()
    {
        // Queued indices are used front first: with mapIndices [2, 0], the first two tiles use
        // prefabs 2 and 0 and later tiles are random.
        if (mapIndices.Count > 0)
        {
            int mapIndex = mapIndices[0];
            mapIndices.RemoveAt(0);
            return mapIndex;
        }

        return randomMapIndex;
    }

    public virtual Map CreateMap()
    {
        int mapIndex = SelectMap();
        GameObject prefab = mapPrefabs[mapIndex];
        GameObject gameObject = Instantiate(prefab);
        // Instantiate appends "(Clone)" to the name; copying the prefab name removes it.
        gameObject.name = prefab.name;
        // Parenting makes parallax move every tile with this layer and lets Map.mapController find
        // this controller.
        gameObject.transform.SetParent(transform);
        Map map = gameObject.GetComponent<Map>();
        // Listeners receive the tile before the calling Map sets its position and links.
        onCreateMap.Invoke(map);
        return map;
    }

    public virtual void RecycleMap(Map map)
    {
        if (map != null)
        {
            // The event fires before Remove, while the tile is still linked and alive.
            onRecycleMap.Invoke(map);
            map.Remove();
        }
    }
}
