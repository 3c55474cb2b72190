/*
 * Stretches a background sprite each frame to exactly fill the main orthographic camera's view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gen_background : MonoBehaviour
{
    // Start is called before the first frame update
    public SpriteRenderer sprite;
    public Sprite back;
    void Start() { }

    // Update is called once per frame
    void Update()
    {
        sprite.sprite = back;
        // Size 5 on a 16:9 screen gives a 17.78 by 10 view; a 1920 by 1080 sprite at 100 pixels
        // per unit is 19.2 by 10.8, so both scales come out near 0.926.
        float screenheight_ = Camera.main.orthographicSize * 2f;
        float screenWidth_ = screenheight_ * Screen.width / Screen.height;
        var backgroundSprite_ = sprite.sprite;
        float spriteWidth = backgroundSprite_.textureRect.width / backgroundSprite_.pixelsPerUnit;
        float spriteHeight = backgroundSprite_.textureRect.height / backgroundSprite_.pixelsPerUnit;
        sprite.transform.localScale = new Vector3(screenWidth_ / spriteWidth, screenheight_ / spriteHeight);
    }
}
