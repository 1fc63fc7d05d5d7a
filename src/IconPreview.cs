/*
 * Builds one child UI Image per sprite in icons when the object wakes, each named icon plus its
 * index and parented here; icon keeps only the last one built.
 */
using UnityEngine;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;

    private GameObject icon;

    void Awake()
    {
        for(int i = 0; i < icons.Length; i++)
        {
            icon = new GameObject("icon" + i);
            icon.transform.SetParent(this.gameObject.transform);
            icon.AddComponent(typeof(RectTransform));
            icon.AddComponent<UnityEngine.UI.Image>();
            icon.GetComponent<UnityEngine.UI.Image>().sprite = icons[i];
        }
    }

    void Update()
    {

    }
}
