using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class end_game : MonoBehaviour
{
    private int money;
    public Text mon;
    int lite;

    // Start is called before the first frame update
    void Start()
    {
        lite = PlayerPrefs.GetInt("lite", 1);
        money = PlayerPrefs.GetInt("money");
    }

    // Update is called once per frame
    void Update()
    {
        mon.text = money.ToString()+" xp";
    }

    public void nextscene()
    {
        if (lite == 1)
        {
            SceneManager.LoadScene("Menú");

        }
        else
        {
            SceneManager.LoadScene("publi");
        }
    }
}
