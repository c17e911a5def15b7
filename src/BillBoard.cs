using UnityEngine;

public class BillBoard : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Copying the camera's rotation keeps the sprite parallel to the view. This needs a camera
        // tagged MainCamera.
        transform.rotation = Camera.main.transform.rotation;
    }
}
