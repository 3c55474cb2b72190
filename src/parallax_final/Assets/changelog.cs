/*
 * Fills a text with a changelog asset and titles it with the app version; Close returns to the
 * menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class changelog : MonoBehaviour
{
    // Start is called before the first frame update
    public TextAsset change;
    public Text cont;
    public Text Title;
    void Start()
    {
        cont.text = change.text;
        Title.text = "Changelog for V. "+Application.version;
    }
    public void Close()
    {
        SceneManager.LoadScene("Menú");
    }
}
