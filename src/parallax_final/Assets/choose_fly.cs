/*
 * Lets the player pick a departure and a destination from two parallel lists of buttons, and
 * stores the choices in PlayerPrefs as stg_num and end_num for later scenes. The chosen
 * departure's destination button is hidden so the two cannot match. The continue object appears
 * after the first destination pick. When the lite setting is 0, only the first departure and the
 * second destination stay available.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class choose_fly : MonoBehaviour
{
    // Start is called before the first frame update

    public GameObject[] starting = new GameObject[4];
    public GameObject[] ending = new GameObject[4];
    /// <summary>
    /// -1 means nothing is picked yet; otherwise it is the index whose highlight must be undone on
    /// the next pick.
    /// </summary>
    private int old_stg = -1, old_end = -1;
    public int max_num;
    public GameObject cont;
    public Color32 red, black;
    int lite;
    void Start()
    {
        cont.SetActive(false);
        lite = PlayerPrefs.GetInt("lite", 1);

    }

    /// <summary>
    /// Reapplied every frame; max_num must be less than both array lengths.
    /// </summary>
    void Update()
    {
        if (lite == 0)
        {

            starting[0].SetActive(true);
            ending[0].SetActive(false);
            ending[1].SetActive(true);
            for (int i = 1; i < max_num + 1; i++)
            {
                starting[i].SetActive(false);
            }
            for (int i = 2; i < max_num + 1; i++)
            {
                ending[i].SetActive(false);
            }
           

        }

    }
    public void empieza(int num)
    {
        if (old_stg == -1)
        {
            PlayerPrefs.SetInt("stg_num", num);
            ending[num].SetActive(false);
            starting[num].GetComponentInChildren<Text>().color = red;
            old_stg = num;
        }
        else
        {
            PlayerPrefs.SetInt("stg_num", num);
            // Re-shows the previous departure's destination before hiding the new one, so
            // switching departures never leaves an old destination hidden.
            ending[old_stg].SetActive(true);
            ending[num].SetActive(false);
            starting[old_stg].GetComponentInChildren<Text>().color = black;
            starting[num].GetComponentInChildren<Text>().color = red;
            old_stg = num;
        }
        Debug.Log(old_stg);
    }
    public void acaba(int num)
    {
        // The first pick shows the continue object; later picks only move the red highlight.
        if (old_end == -1)
        {
            PlayerPrefs.SetInt("end_num", num);
            ending[num].GetComponentInChildren<Text>().color = red;
            cont.SetActive(true);
            old_end = num;


        }
        else
        {
            PlayerPrefs.SetInt("end_num", num);
            ending[old_end].GetComponentInChildren<Text>().color = black;

            ending[num].GetComponentInChildren<Text>().color = red;
            old_end = num;

        }


        Debug.Log(old_end);

    }
    public void Question()
    {
        SceneManager.LoadScene("question", LoadSceneMode.Additive);
    }
    public void Advance()
    {
        SceneManager.LoadScene("Choose Plane");
    }
    public void Joel()
    {
        SceneManager.LoadScene("Menú");
    }
}
