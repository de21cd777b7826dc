/*
 * Size and screen-rectangle helpers for UI RectTransforms. GetScreenRect projects two opposite
 * world corners to screen pixels and flips y so the origin becomes top-left. SetSize edits offsets
 * so that the rect grows or shrinks around its pivot.
 */
using UnityEngine;

public static class RectTransformExtension
{
  public static Vector2 GetWorldSize(this RectTransform rectTransform) {
    return new Vector2(rectTransform.sizeDelta.x * rectTransform.lossyScale.x, 
                       rectTransform.sizeDelta.y * rectTransform.lossyScale.y);
  }
  
  public static Rect GetScreenRect(this RectTransform rectTransform, Canvas canvas = null) {
    if (canvas == null) {
      canvas = rectTransform.GetComponentInParent<Canvas>();
    }
    // get RectTransform world rect using the worldcorners
    var worldCorners = new Vector3[4];
    var screenCorners = new Vector3[2];
    // Corner order is bottom-left, top-left, top-right, bottom-right; worldCorners[1] and
    // worldCorners[3] are the opposite top-left and bottom-right corners.
    rectTransform.GetWorldCorners(worldCorners);
    // Screen Space Overlay canvases project with a null camera, and the other render modes use the
    // canvas camera.
    if (canvas.renderMode == RenderMode.ScreenSpaceCamera || canvas.renderMode == RenderMode.WorldSpace) {
      screenCorners[0] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, worldCorners[1]);
      screenCorners[1] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, worldCorners[3]);
    } else {
      screenCorners[0] = RectTransformUtility.WorldToScreenPoint(null, worldCorners[1]);
      screenCorners[1] = RectTransformUtility.WorldToScreenPoint(null, worldCorners[3]);
    }
    
    screenCorners[0].y = Screen.height - screenCorners[0].y;
    screenCorners[1].y = Screen.height - screenCorners[1].y;
   
    // The position is the flipped top-left corner and the size is the span to the flipped
    // bottom-right corner, which keeps the height positive after flipping.
    return new Rect(screenCorners[0], screenCorners[1] - screenCorners[0]);
  }

  public static void SetSize(this RectTransform trans, Vector2 newSize) {
    Vector2 oldSize = trans.rect.size;
    Vector2 deltaSize = newSize - oldSize;
    // The pivot splits the growth between the two sides; with pivot 0.5 and width going from 100
    // to 140, offsetMin.x drops by 20 and offsetMax.x rises by 20.
    trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
    trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
   }
}
