using UnityEngine;

public class start_enviroment : MonoBehaviour
{
    public Sprite[] terminal = new Sprite[7];
    public Sprite[] torre = new Sprite[7];
    public SpriteRenderer t1, t2, t3, tc;
    // Start is called before the first frame update
    public int Scene_num;
    void Start()
    {
        Scene_num = PlayerPrefs.GetInt("stg_num", 2);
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
