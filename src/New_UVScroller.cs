/*
 * Each physics step adds time-scaled speedx and speedy to the renderer material's main texture
 * offset, so the texture scrolls continuously.
 */
using UnityEngine;

public class New_UVScroller : MonoBehaviour
{
    public float speedy = 0.5f;
    public float speedx;

    void FixedUpdate()
    {
        float offsetY = Time.deltaTime * speedy;
        float offsetX = Time.deltaTime * speedx;
        gameObject.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(offsetX, offsetY);
    }
}
