using UnityEngine;

public class rotate : MonoBehaviour
{
    public Transform plane;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = plane.rotation;
    }
}
