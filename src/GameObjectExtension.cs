/*
 * Finds a descendant GameObject with a given tag, or returns null if none matches. Direct children
 * are checked before any deeper search.
 */
using UnityEngine;

/*
	Get child with tag
*/
public static class GameObjectExtension
{
    public static GameObject FindChildWithTag(this GameObject gameObj, string tag, bool isRecursive = true)
    {
        foreach (Transform child in gameObj.transform)
        {

            if (child.CompareTag(tag))
            {
                return child.gameObject;
            }
        }

        if (isRecursive)
        {
            // Each child's subtree is searched fully, in child order, before the next child's.
            // With isRecursive false, only direct children count.
            foreach (Transform child in gameObj.transform)
            {
                GameObject found_object = child.gameObject.FindChildWithTag(tag, isRecursive);
                if (found_object != null)
                {
                    return found_object;
                }
            }
        }

        return null;
    }
}
