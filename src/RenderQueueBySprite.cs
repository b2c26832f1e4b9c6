/*
 * Keeps every renderer under this object, inactive ones included, drawing at the render queue of
 * an NGUI sprite's draw call. It polls every frame and writes only when the queue value changes.
 */
using UnityEngine;

public class RenderQueueBySprite : MonoBehaviour {

    private int renderQueue;

    //need set in editor
    public UISprite centerSprite;
    //mesh render list
    private Renderer[] rendererList;
    private bool UpdateQueue;

    // Use this for initialization
    void Awake() {
        // Collected once, so renderers added later are not updated.
        rendererList = this.gameObject.GetComponentsInChildren<Renderer>(true);
    }

    void Start() {
        if (centerSprite == null) {
            Debug.LogError("centerSprite is null!");
            return;
        }
    }

    // Update is called once per frame
    void Update() {
        UpdateState();
    }

    private void UpdateState() {
        // Returns early when there is no sprite or draw call, or the queue is unchanged.
        // renderQueue starts at 0, so the first nonzero queue is applied.
        if (centerSprite != null && centerSprite.drawCall != null && renderQueue != centerSprite.drawCall.renderQueue) {
            renderQueue = centerSprite.drawCall.renderQueue;
        } else {
            return;
        }

        for (int i = 0; rendererList != null && i < rendererList.Length; i++) {
            if (rendererList[i] != null && rendererList[i].sharedMaterial != null) {
                // sharedMaterial is the shared asset, so other renderers using the same material
                // get this queue too.
                rendererList[i].sharedMaterial.renderQueue = renderQueue;
            }
        }
    }
}
