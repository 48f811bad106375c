/*
 * Swaps the hardware cursor between the hover and normal textures, both with the same hot spot and
 * cursor mode.
 */
using UnityEngine;

public class SwitchCursorSprite : MonoBehaviour
{
    public Texture2D hover;
    public Texture2D normal;
    public CursorMode cursorMode;
    public Vector2 hotSpot = Vector2.zero;
    public void Switch()
    {
        Cursor.SetCursor(hover, hotSpot, cursorMode);
    }
    public void SwitchBack()
    {
        Cursor.SetCursor(normal, hotSpot, cursorMode);
    }
}
