using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class versionnum : MonoBehaviour
{
    // Start is called before the first frame update
    public Text num;
    void Start()
    {
        num = this.gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        num.text = Application.version;
    }
}
