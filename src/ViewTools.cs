using System.Collections.Generic;
using UnityEngine;

public class ViewTools
{
    /// <summary>
    /// Every object of the tree by name, inactive ones too; the first of a repeated name is kept.
    /// </summary>
    public static Dictionary<string, GameObject> collectAllGameObjects(GameObject root)
    {
        Dictionary<string, GameObject> gameObjects = new Dictionary<string, GameObject>();
        foreach (Transform child in root.GetComponentsInChildren<Transform>(true))
        {
            if (!gameObjects.ContainsKey(child.name))
            {
                gameObjects.Add(child.name, child.gameObject);
            }
        }
        return gameObjects;
    }

    public static void subscribeButtonEvent(GameObject button, EventDelegate eventDelegate)
    {
        button.GetComponent<UIButton>().onClick.Add(eventDelegate);
    }
}
