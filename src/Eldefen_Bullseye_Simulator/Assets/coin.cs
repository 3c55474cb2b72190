/*
 * Each frame copies the saved player name (default "pilot") and money, suffixed " xp", into two
 * texts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class coin : MonoBehaviour
{
    public Text playername_txt;
    public Text money;
    void Update()
    {
        playername_txt.text = PlayerPrefs.GetString("player_name", "pilot");
        money.text = (PlayerPrefs.GetInt("money", 0)).ToString()+" xp";
    }

}
