using UnityEngine;

public class sylaro_rotate : MonoBehaviour
{
    public float rotate_x;
    public float rotate_y;
    public float rotate_z;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Each rate is in degrees per second around its axis, scaled by the frame time.
        transform.Rotate(rotate_x * Time.deltaTime, rotate_y * Time.deltaTime, rotate_z * Time.deltaTime);
    }
}
