using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class credits : MonoBehaviour
{
    // Start is called before the first frame update
    public TextAsset cred;
    public Text text;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        text.text = cred.text;
    }
    public void Close()
    {
        SceneManager.UnloadSceneAsync("credits");
        
    }
}
