using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class question : MonoBehaviour
{
    // Start is called before the first frame update
    public TextAsset airports;
    public Text component;
    void Start()
    {
 
    }

    // Update is called once per frame
    void Update()
    {
        component.text = airports.text;
    }
    public void Close()
    {
        SceneManager.UnloadSceneAsync("question");
    }

}
