/*
 * Checks helper methods and small components directly on engine objects, without scenes. xUnit
 * builds a new instance for each test, so Engine.Reset in the constructor runs before each one.
 */
using System.Collections.Generic;
using PrefabEvolution;
using UnityEngine;
using Xunit;

/// <summary>
/// The helpers that other code calls, on the stand-in's types.
/// </summary>
public class HelperTests
{
    public HelperTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void ToColorReadsTheThreeHexFormsAndOtherLengthsGiveWhite()
    {
        // Each pair of hex digits is a byte over 255, so FF gives 1 and 80 gives 128/255. "#",
        // "0x" or no prefix, in either case, are all read, while the three-digit "#FFF" falls back
        // to white.
        Assert.Equal(new Color(1, 128 / 255f, 0, 1), "#FF8000".ToColor());
        Assert.Equal(new Color(0, 1, 0, 1), "0x00FF00".ToColor());
        Assert.Equal(new Color(0, 0, 1, 1), "0000ff".ToColor());
        Assert.Equal(Color.white, "#FFF".ToColor());
    }

    [Fact]
    public void RectsZoomByMarginsAndScaleAroundTheCentre()
    {
        var rect = new Rect(0, 0, 10, 10);
        // GetZoomed(2) moves each side out by 2, so x goes from 0 to -2 and width from 10 to 14;
        // in the four-value form the first two values widened the x-min and y-min sides.
        // GetScaled(2) doubles the size about the centre: x = 5 - 10 = -5.
        Assert.Equal(new Rect(-2, -2, 14, 14), rect.GetZoomed(2));
        Assert.Equal(new Rect(-1, -2, 11, 12), rect.GetZoomed(1, 2, 0, 0));
        Assert.Equal(new Rect(-5, -5, 20, 20), rect.GetScaled(2));
        for (int i = 0; i < 20; i++)
        {
            Vector2 inside = rect.RandomPosition(), edge = rect.RandomPositionOnEdge();
            Assert.True(inside.x >= 0 && inside.x <= 10 && inside.y >= 0 && inside.y <= 10);
            Assert.True(edge.x == 0 || edge.x == 10 || edge.y == 0 || edge.y == 10);
        }
    }

    [Fact]
    public void RectTransformsGiveTopLeftScreenRectsSizesAndWorldSizes()
    {
        var canvas = new GameObject("Canvas", typeof(Canvas));
        var item = new GameObject("Item", typeof(RectTransform));
        item.transform.SetParent(canvas.transform);
        var rectTransform = (RectTransform)item.transform;
        rectTransform.position = new Vector3(100, 100, 0);
        rectTransform.sizeDelta = new Vector2(40, 20);
        // Without a camera the rect is read with a top-left origin: x = 100 - 20 = 80 and y =
        // Screen.height - (100 + 10).
        Assert.Equal(new Rect(80, Screen.height - 110, 40, 20), rectTransform.GetScreenRect());

        var camera = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
        camera.transform.position = new Vector3(100, 100, -10);
        canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        canvas.GetComponent<Canvas>().worldCamera = camera;
        // With a camera-space canvas the item lies on the camera's axis, so the rect is centred on
        // the screen.
        Assert.Equal(new Rect(Screen.width / 2 - 20, Screen.height / 2 - 10, 40, 20), rectTransform.GetScreenRect());

        rectTransform.SetSize(new Vector2(60, 30));
        Assert.Equal((new Vector2(60, 30), new Vector3(100, 100, 0)), (rectTransform.sizeDelta, rectTransform.position));
        canvas.transform.localScale = new Vector3(2, 3, 1);
        // World size applies the canvas scale: 60 × 2 = 120 and 30 × 3 = 90; SetSize above kept
        // the position.
        Assert.Equal(new Vector2(120, 90), rectTransform.GetWorldSize());
    }

    [Fact]
    public void DestroyAllChildrenTakesEffectAtTheEndOfTheFrame()
    {
        var parent = new GameObject("Parent");
        for (int i = 0; i < 3; i++)
        {
            new GameObject("Child").transform.SetParent(parent.transform);
        }
        parent.transform.DestroyAllChildren();
        // Children remain until the frame ends, as with Object.Destroy.
        Assert.Equal(3, parent.transform.childCount);
        Engine.Step();
        Assert.Equal(0, parent.transform.childCount);
    }

    [Fact]
    public void RandomComparerIsConsistentSoSortingShufflesEvenly()
    {
        Random.InitState(1);
        int firstStaysFirst = 0;
        for (int i = 0; i < 1000; i++)
        {
            var list = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            list.Sort(new RandomComparer<int>());
            firstStaysFirst += list[0] == 0 ? 1 : 0;
        }
        // An even shuffle leaves 0 first about one sort in ten, so about 100 times in 1000; the
        // fixed seed keeps the count repeatable.
        Assert.InRange(firstStaysFirst, 50, 150);
    }

    [Fact]
    public void ListVerticalPlacesChildrenItemHeightApartUpwards()
    {
        var list = new GameObject("List", typeof(ListVertical));
        list.GetComponent<ListVertical>().itemHeight = 50;
        for (int i = 0; i < 3; i++)
        {
            new GameObject("Item").transform.SetParent(list.transform);
        }
        Engine.Step();
        // Layout is applied during a step: the third child goes to 2 × 50 = 100.
        Assert.Equal(new Vector3(0, 100, 0), list.transform.GetChild(2).localPosition);
    }

    [Fact]
    public void PrefabEvolutionSharesExpandedStateByIdAndSetsHideFlags()
    {
        // The dictionary is static and outlives a test, so it is emptied first; an Id with no
        // entry reads as collapsed.
        ExposedPropertyGroup.expandedDict.Clear();
        Assert.False(new ExposedPropertyGroup { Id = 7 }.Expanded);
        new ExposedPropertyGroup { Id = 7 }.Expanded = false;
        Assert.False(ExposedPropertyGroup.expandedDict[7]);
        var group = new ExposedPropertyGroup { Id = 8 };
        Assert.False(group.Expanded);
        group.Expanded = true;
        Assert.True(new ExposedPropertyGroup { Id = 8 }.Expanded);

        var parent = new GameObject("Parent");
        var child = new GameObject("Child");
        child.transform.SetParent(parent.transform);
        parent.SetActive(false);
        // m_IsActive reports the child's own flag even though its parent is inactive.
        Assert.True(new GameObjectWrapper(child).m_IsActive);

        child.HideFlagsSet(HideFlags.HideInHierarchy | HideFlags.NotEditable, true);
        child.HideFlagsSet(HideFlags.HideInHierarchy | HideFlags.HideInInspector, false);
        // true adds flags and false removes them; removing HideInInspector, which was never set,
        // leaves NotEditable.
        Assert.Equal(HideFlags.NotEditable, child.hideFlags);
    }
}
