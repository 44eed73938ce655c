/*
 * Fills an empty UITexture from image bytes stored as a TextAsset at Resources path Bytes/Texture/
 * plus name. It skips when there is no UITexture or name is empty.
 */
using UnityEngine;
    
public class UINodeTexture : MonoBehaviour {
    
    public string name;

    // Use this for initialization
    void Awake()
    {
        UITexture texture = gameObject.GetComponent<UITexture>();
        if (texture == null || name.Equals(string.Empty))
        {
            return;
        }
        if (texture.mainTexture == null)
        {
            string loadName = "Bytes/Texture/" + name;
            TextAsset tAsset = (TextAsset)Resources.Load(loadName, typeof(TextAsset));
            if (!tAsset)
            {
                Debug.LogError("Can't find path:" + loadName);
            }
            else
            {
                // LoadImage replaces the 1x1 placeholder with the decoded image's size and pixels.
                Texture2D obtainTexture = new Texture2D(1, 1);
                obtainTexture.LoadImage(tAsset.bytes);
                texture.mainTexture = obtainTexture;
            }

            //unload, otherwise will cause mobile explode, if you need this asset, reload it
            Resources.UnloadUnusedAssets();
        }
    }
}
