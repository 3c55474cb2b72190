using UnityEngine;

public class end_map : MonoBehaviour
{
    public plane_control Plane_Control;
    public Sprite[] terminal = new Sprite[7];
    public Sprite[] torre = new Sprite[7];
    public SpriteRenderer t1, t2, t3, tc;
    // Start is called before the first frame update
    public int Scene_num;
    void Start()
    {
        transform.position = new Vector2(Random.Range(1500, 1745), 0);
        Scene_num = PlayerPrefs.GetInt("end_num", 1);
    }

    // Update is called once per frame
    void Update()
    {
        

            

            t1.sprite = terminal[Scene_num];
            t2.sprite = terminal[Scene_num];
            t3.sprite = terminal[Scene_num];
            tc.sprite = torre[Scene_num];


        
    }
}
