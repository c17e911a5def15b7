/*
 * Each frame adds time-scaled speedX and speedY to running totals and sets them as the _MainTex
 * offset of material slot targetMaterialSlot on the renderer cached in Start.
 */
using UnityEngine;

public class sylaro_UVScroller : MonoBehaviour
{
    public float speedY = 0.5f;
    public float speedX;
    public int targetMaterialSlot;

    Renderer myrender;
    float timeWentY;
    float timeWentX;

    void Start()
    {
        myrender = GetComponent<Renderer>();
    }

    void Update()
    {
        timeWentY += Time.deltaTime * speedY;
        timeWentX += Time.deltaTime * speedX;

        myrender.materials[targetMaterialSlot].SetTextureOffset("_MainTex", new Vector2(timeWentX, timeWentY));
    }
}
