/*
 * Extension methods that set one or two coordinates of a Transform's world or local position by
 * building a new vector from the current one, and that switch an object's SpriteRenderer on or
 * off.
 */
using UnityEngine;

/// <summary>
/// Places objects by one or two of their coordinates, keeping the others.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// These first three work in world space; SetLocalPositionXY and SetLocalPositionX change the
    /// position relative to the parent.
    /// </summary>
    public static void SetPositionX(this Transform transform, float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    public static void SetPositionY(this Transform transform, float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }

    public static void SetPositionXY(this Transform transform, float x, float y)
    {
        transform.position = new Vector3(x, y, transform.position.z);
    }

    public static void SetLocalPositionXY(this Transform transform, float x, float y)
    {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }

    public static void SetLocalPositionX(this GameObject gameObject, float x)
    {
        Vector3 localPosition = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(x, localPosition.y, localPosition.z);
    }

    public static void HideSprite(this GameObject gameObject)
    {
        // An object without a SpriteRenderer makes this throw, as GetComponent finds nothing to
        // switch.
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }

    public static void ShowSprite(this GameObject gameObject)
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
    }
}
