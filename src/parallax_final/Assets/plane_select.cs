/*
 * Shows plane buttons by saved money, one per 150, and saves the chosen plane before flying;
 * Update recomputes num, which Unlock checks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class plane_select : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject[] but = new GameObject[7];
    float plane_dif = 150;
    public int max_val = 6;
    public int money;
    public GameObject next;
    public Color32 red,white;
    int num;
    int lite;
    void Start()
    {
        next.SetActive(false);
        lite = PlayerPrefs.GetInt("lite", 1);
    }

    // Update is called once per frame
    void Update()
    {
        money = PlayerPrefs.GetInt("money");

        if (money < 0)
        {
            money = 0;
        }
        // Integer division after clamping to zero: 320 money gives num 2, so buttons 0 to 2 show.
        num = money/(int)plane_dif;
        for (int i = 0; i <= num && i < but.Length; i++)
        {
            // When lite is not 1, this loop activates only button 0.
            if (lite == 1)
            {
                but[i].SetActive(true);

            }
            else
            {
                but[0].SetActive(true);
            }
        }
        // Hides buttons past num up to max_val, which must not exceed the array length.
        for (int i = num + 1; i < max_val; i++)
        {
            Debug.Log(i);
            but[i].SetActive(false);
        }
    }
    public void Unlock(int i)
    {
        // An unlocked index is saved as pnum and shown red, the other buttons below max_val turn
        // white, and next appears.
        if(num >= i)
        {
            PlayerPrefs.SetInt("pnum", i);
            but[i].GetComponentInChildren<Text>().color = red;
            next.SetActive(true);
            for (int j = i-1; j >= 0; j--)
            {
                but[j].GetComponentInChildren<Text>().color = white;
            }
            for (int j = i + 1; j < max_val; j++)
            {
                but[j].GetComponentInChildren<Text>().color = white;
            }

        }

    }

    public void next_scene()
    {
        SceneManager.LoadScene("fly");
    }
    public void previos_scene()
    {
        SceneManager.LoadScene("choose_fly");
    }
}
