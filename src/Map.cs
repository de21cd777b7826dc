/*
 * Keeps a grid of map tiles linked to their four neighbours, and adds or drops tiles as the main
 * camera moves. Each tile is centred on its transform. While the camera is inside a tile, a Move
 * method creates a missing neighbour through the parent MapController. Once the camera crosses an
 * edge, it recycles the tile on the far side and returns the neighbour the camera entered. New
 * tiles are linked to the diagonal neighbours of this tile so that rows and columns stay
 * connected.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
    public float width;
    public float height;
    public Map left;
    public Map right;
    public Map under;
    public Map upper;

    private MapController _mapController;

    /// <summary>
    /// Bounds are centred on the transform: a 10×4 tile at (3, 1) spans x from −2 to 8 and y from
    /// −1 to 3.
    /// </summary>
    public Rect rect
    {
        get
        {
            return new Rect(transform.position.x - width / 2, transform.position.y - height / 2, width, height);
        }
    }

    /// <summary>
    /// Centre for the left neighbour that makes the two edges touch. It reads left.width, so left
    /// must be assigned first: width 10 at x 0 with a left tile of width 6 gives x −8.
    /// </summary>
    public Vector3 leftPosition
    {
        get
        {
            return new Vector3(transform.position.x - width / 2 - left.width / 2, transform.position.y, transform.position.z);
        }
    }

    public Vector3 rightPosition
    {
        get
        {
            return new Vector3(transform.position.x + width / 2 + right.width / 2, transform.position.y, transform.position.z);
        }
    }

    public Vector3 underPosition
    {
        get
        {
            return new Vector3(transform.position.x, transform.position.y - height / 2 - under.height / 2, transform.position.z);
        }
    }

    public Vector3 upperPosition
    {
        get
        {
            return new Vector3(transform.position.x, transform.position.y + height / 2 + upper.height / 2, transform.position.z);
        }
    }

    /// <summary>
    /// The cached lookup finds the controller because CreateMap parents every new tile under it.
    /// </summary>
    public MapController mapController
    {
        get
        {
            if (_mapController == null)
            {
                _mapController = GetComponentInParent<MapController>();
            }
            return _mapController;
        }
    }

    /// <summary>
    /// Removes this tile from the grid by pointing each neighbour past it. With A–B–C in a row,
    /// unlinking B sets A.right to C and C.left to A. A null side leaves the opposite neighbour
    /// with null there, which lets that side be created again later.
    /// </summary>
    public void Unlink()
    {
        if (left != null)
        {
            left.right = right;
        }
        if (right != null)
        {
            right.left = left;
        }
        if (under != null)
        {
            under.upper = upper;
        }
        if (upper != null)
        {
            upper.under = under;
        }
    }

    public void Remove()
    {
        Unlink();
        // Unlink runs first so no neighbour keeps a reference to the destroyed tile.
        Destroy(gameObject);
    }

    public Map MoveLeft()
    {
        // Once the camera is past the left edge, the left tile becomes current and the right one
        // is dropped. If no left tile exists, nothing changes. Otherwise a missing left tile is
        // made ahead of time.
        if (Camera.main.transform.position.x < rect.xMin)
        {
            if (left != null)
            {
                // RecycleMap ignores null, so a missing right tile is harmless here.
                mapController.RecycleMap(right);
                return left;
            }
        }
        else
        {
            if (left == null)
            {
                left = mapController.CreateMap();
                left.right = this;
                left.transform.position = leftPosition;

                // The new tile adopts the left tile of the row below as its under neighbour and
                // links back. If that row has no left tile yet, the link stays null until that
                // tile is made.
                if (under != null)
                {
                    left.under = under.left;
                    if (under.left != null)
                    {
                        under.left.upper = left;
                    }
                }

                if (upper != null)
                {
                    left.upper = upper.left;
                    if (upper.left != null)
                    {
                        upper.left.under = left;
                    }
                }
            }
        }

        // Returning this keeps the caller's current tile unchanged.
        return this;
    }

    /// <summary>
    /// Mirror of MoveLeft along +x: passing xMax recycles the left tile and returns right.
    /// </summary>
    public Map MoveRight()
    {
        if (Camera.main.transform.position.x > rect.xMax)
        {
            if (right != null)
            {
                mapController.RecycleMap(left);
                return right;
            }
        }
        else
        {
            if (right == null)
            {
                right = mapController.CreateMap();
                right.left = this;
                right.transform.position = rightPosition;

                if (under != null)
                {
                    right.under = under.right;
                    if (under.right != null)
                    {
                        under.right.upper = right;
                    }
                }

                if (upper != null)
                {
                    right.upper = upper.right;
                    if (upper.right != null)
                    {
                        upper.right.under = right;
                    }
                }
            }
        }

        return this;
    }

    /// <summary>
    /// Vertical counterpart: below yMin the upper tile is dropped and under is returned. Otherwise
    /// a missing under tile is created and linked to left.under and right.under.
    /// </summary>
    public Map MoveUnder()
    {
        if (Camera.main.transform.position.y < rect.yMin)
        {
            if (under != null)
            {
                mapController.RecycleMap(upper);
                return under;
            }
        }
        else
        {
            if (under == null)
            {
                under = mapController.CreateMap();
                under.upper = this;
                under.transform.position = underPosition;

                if (left != null)
                {
                    under.left = left.under;
                    if (left.under != null)
                    {
                        left.under.right = under;
                    }
                }

                if (right != null)
                {
                    under.right = right.under;
                    if (right.under != null)
                    {
                        right.under.left = under;
                    }
                }
            }
        }

        return this;
    }

    public Map MoveUpper()
    {
        if (Camera.main.transform.position.y > rect.yMax)
        {
            if (upper != null)
            {
                mapController.RecycleMap(under);
                return upper;
            }
        }
        else
        {
            if (upper == null)
            {
                upper = mapController.CreateMap();
                upper.under = this;
                upper.transform.position = upperPosition;

                if (left != null)
                {
                    upper.left = left.upper;
                    if (left.upper != null)
                    {
                        left.upper.right = upper;
                    }
                }

                if (right != null)
                {
                    upper.right = right.upper;
                    if (right.upper != null)
                    {
                        right.upper.left = upper;
                    }
                }
            }
        }

        return this;
    }
}
