/*
 * On start, adds the money scene on top of the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class load_score : MonoBehaviour
{
    void Start()
    {

        SceneManager.LoadScene("money", LoadSceneMode.Additive);
    }

}
