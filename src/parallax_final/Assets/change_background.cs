/*
 * Picks a random airport sprite at start and stretches it to fill the main orthographic camera's
 * view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class change_background : MonoBehaviour
{

    public SpriteRenderer sprite;
    public Sprite[] airport = new Sprite[4];

    public int max_airports = 4;
    private int i;
    // Use this for initialization
    void Start()
    {
        // Integer Range excludes max_airports, giving 0 to max_airports-1.
        i = Random.Range(0, max_airports);
        Debug.Log(i);
        sprite.sprite = airport[i];
        // Orthographic size is half the view height; e.g. size 5 at 16:9 gives 10 by about 17.8
        // world units.
        float screenheight_ = Camera.main.orthographicSize * 2f;
        float screenWidth_ = screenheight_ * Screen.width / Screen.height;
        var backgroundSprite_ = sprite.sprite;
        float spriteWidth = backgroundSprite_.textureRect.width / backgroundSprite_.pixelsPerUnit;
        float spriteHeight = backgroundSprite_.textureRect.height / backgroundSprite_.pixelsPerUnit;
        sprite.transform.localScale = new Vector3(screenWidth_ / spriteWidth, screenheight_ / spriteHeight);
    }
    
}
