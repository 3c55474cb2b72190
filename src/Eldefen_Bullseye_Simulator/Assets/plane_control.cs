/*
 * Flies the player's plane: each physics step reads touch or keyboard input, updates speed and
 * pitch, runs the autopilot, refreshes the cockpit display and lowers money for unsafe flying.
 * Pitch is kept as a whole-degree count in angulo that moves together with the transform's
 * rotation. Speed is kept in movementSpeed, and ten times its whole value is shown as knots. The
 * lever position speed_lev drives acceleration, and the autopilot works by calling the same pitch
 * and lever methods the player uses. Collisions and triggers end the flight by crash or landing,
 * save money to PlayerPrefs and load the end scene on top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class plane_control : MonoBehaviour
{

    /// <summary>
    /// Speed in world units per second; displayed knots are ten times its truncated value. Start
    /// also uses it as the starting x position.
    /// </summary>
    private float movementSpeed = 2;

    public Vector2 mov;
    /// <summary>
    /// Set to 1 after a pitch-up step and to 0 after a pitch-down step.
    /// </summary>
    int ac_state;
    Vector2 old;
    int old_ang;
    int old_speed;
    float spd_chng;
    public Color32 sel, clear;

    public Transform r_obj;
    /// <summary>
    /// Thrust lever from -4 (reverse, ground only) to 4; adding 6 gives its light in lev_name.
    /// </summary>
    int speed_lev = 1;
    // Start is called before the first frame update

    public Vector2 Start_pos;
    /// <summary>
    /// angulo is pitch in whole degrees and changes only together with a one-degree rotation;
    /// height is altitude in feet, the truncated y position times 100.
    /// </summary>
    int angulo, height;
    /// <summary>
    /// Autopilot on flag; its targets are au_height in feet and au_speed in knots.
    /// </summary>
    bool Autopilot_state;
    int au_height, au_speed;
    public Transform end;

    /// <summary>
    /// Grows only during the takeoff roll, where it is applied as a force; in flight rb.velocity is
    /// set directly instead.
    /// </summary>
    public Vector3 velocity = Vector3.right;
    public UnityEngine.UI.Image[] lev_name;
    public UnityEngine.UI.Image i1;
    public UnityEngine.UI.Image i2;
    public UnityEngine.UI.Image i3;
    public UnityEngine.UI.Image i4;
    public UnityEngine.UI.Image i5;
    public UnityEngine.UI.Image i6;
    public UnityEngine.UI.Image i7;
    public UnityEngine.UI.Image i8;
    public UnityEngine.UI.Image i9;
    public UnityEngine.UI.Image i10;


    /// <summary>
    /// True during the takeoff roll; cleared once speed passes 50 knots or by Clear_TO.
    /// </summary>
    bool empieza = true;
    public GameObject Speedlever, speedtxt;

    public UnityEngine.UI.Text au_alt;
    public UnityEngine.UI.Text au_spd;
    public UnityEngine.UI.Text alt_txt;
    public UnityEngine.UI.Text spd_txt;
    int dist;

    public GameObject bot__up, bot_do, more_speed, less_speed, ld_gear;
    public UnityEngine.UI.Text end_dist, Land_gear_txt;

    public Color32 green, white, red;
    public UnityEngine.UI.Text alert;

    public UnityEngine.UI.Text flaps_txt;

    public UnityEngine.UI.Text SpeedBrakes_txt;

    public Sprite[] plane = new Sprite[7];
    public Sprite[] ld_plane = new Sprite[7];

    public GameObject v_layout, pc_ui;
    public int sel_plane;
    float money;
    /// <summary>
    /// Landing gear is down when true; this also picks the gear-down sprite.
    /// </summary>
    bool tren = true;
    float t = 15;
    public Rigidbody2D rb;
    public AudioSource source;
    public AudioClip[] au = new AudioClip[3];
    int volume;
    int max_angulo = 5;
    public Text pc_flaps,pc_spdbk,pc_ldgear,pc_rev;
    bool stt_acc;
    bool SpeedBrake;
    float old_spd;
    /// <summary>
    /// Set by the first crash or landing so the end scene is loaded only once.
    /// </summary>
    bool choque;

    /// <summary>
    /// Starts false and is toggled to true by Start, so flights begin with flaps extended.
    /// </summary>
    bool flap_state;
    void Start()
    {
        volume = PlayerPrefs.GetInt("volume", 100);

        empieza = true;
        // Both the transform and the body are placed at (2, -1.5), using the initial movementSpeed
        // as x.
        transform.position = new Vector2(movementSpeed, -1.5f);
        rb.MovePosition(new Vector2(movementSpeed, -1.5f));
        rb.gravityScale = 1;
        speed_lev = 0;
        rb.drag = 20;
        sel_plane = PlayerPrefs.GetInt("pnum", 0);

        money = PlayerPrefs.GetInt("money");





        // Slot 0 stays empty so lever value v lights slot v + 6, giving slots 2 to 10; all lights
        // start cleared.
        lev_name = new UnityEngine.UI.Image[11];

        lev_name[1] = i1;
        lev_name[2] = i2;
        lev_name[3] = i3;
        lev_name[4] = i4;
        lev_name[5] = i5;
        lev_name[6] = i6;
        lev_name[7] = i7;
        lev_name[8] = i8;
        lev_name[9] = i9;
        lev_name[10] = i10;
        for (int i = 1; i < 11; i++)
        {
            lev_name[i].color = clear;

        }
        Flaps();

    }
    void FixedUpdate()
    {
        source.volume = volume;
        t -= Time.deltaTime;
        
        // Control also runs the display update, so the display shows height from the previous
        // step; height is refreshed only after the move.
        Control();
        Movimiento();

        height = (int)transform.position.y;
        height = height * 100;
        Autopilot();
        // The factor drawn here is used by Movimiento on the next step, so acceleration varies
        // between 0.5 and 2 times the lever value per second.
        spd_chng = Random.Range(0.5f, 2);
       
        if (tren)
        {
            GetComponent<SpriteRenderer>().sprite = ld_plane[sel_plane];
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = plane[sel_plane];
        }

        // Distance in whole world units, positive while the destination is ahead.
        dist = (int)end.position.x - (int)transform.position.x;



        if (SpeedBrake)
        {

            // Takes 1 unit (10 kn) per second on top of whatever the lever adds.
            movementSpeed -= 1 * Time.deltaTime;
        }


            // Lights the current lever slot and clears its neighbours: lever 2 clears slot 7,
            // lights 8 and clears 9. The upper clear is skipped at lever 4, where slot 11 would be
            // out of range.
            lev_name[speed_lev + 5].color = clear;
        lev_name[speed_lev + 6].color = sel;
        if (speed_lev <= 3)
        {
            lev_name[speed_lev + 7].color = clear;

        }

        // Beyond 60 degrees either way, 50 money is taken and the warning restarts on every
        // physics step the attitude lasts.
        if (angulo > 60)
        {
            money -= 50;
            source.clip = au[0];
            source.Play();
        }
        if(angulo < -60)
        {
            money -= 50;
            source.clip = au[0];
            source.Play();
        }



    }

    /// <summary>
    /// Keyboard path: hides the touch controls and shows the PC panel. Arrow keys pitch one degree
    /// per step while held, W and S move the lever one notch on release, G, F and B toggle gear,
    /// flaps and speed brake, and P ends the takeoff phase.
    /// </summary>
    void PC_cont()
    {
        bot__up.SetActive(false);
        bot_do.SetActive(false);
        v_layout.SetActive(false);
        pc_ui.SetActive(true);


        ld_gear.SetActive(false);
        if (Input.GetKey(KeyCode.DownArrow))
        {
            Baja_av();
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            Sube_av();

        }
        if (Input.GetKeyUp(KeyCode.W))
        {
            Increase_Speed();

        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            Decrease_Speed();

        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            Clear_TO();

        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            if (tren)
            {

                tren = false;
            }
            else
            {

                tren = true;
            }

        }
        if (Input.GetKeyDown(KeyCode.F))

        {
            Flaps();
        }
        if (Input.GetKeyDown(KeyCode.B))

        {
            SpeedBrakes();
        }
        Update_UI_PC();
    }



    void Movil_cont()
    {
        bot__up.SetActive(true);
        bot_do.SetActive(true);

        more_speed.SetActive(true);
        less_speed.SetActive(true);
        ld_gear.SetActive(true);

        v_layout.SetActive(true);
        pc_ui.SetActive(false);

        Update_UI_Mov();
    }

    void Update_UI_PC()
    {
        // Height is 0 or less while y is under 1, and dashes are shown then.
        if (height > 0)
        {
            alt_txt.text = height.ToString() + "ft";

        }
        else
        {
            alt_txt.text = "--- ft";
        }

        // Gear up below 500 ft warns and takes money each second; the sound restarts only if
        // another clip is set or nothing is playing, so it is not retriggered every step.
        if (!tren && height < 500)
        {
            alert.text = "landing gear";
            money -= Time.deltaTime;
            if (source.clip != au[2] || !source.isPlaying)
            {
                source.clip = au[2];
                source.Play();
            }

        }
        if (tren)
        {
            pc_ldgear.color = green;
        }
        else
        {
            pc_ldgear.color = white;
        }
         // The cast binds before the multiply: speed 23.7 shows as 230kn.
         spd_txt.text = ((int)movementSpeed * 10).ToString() + "kn";
        old_spd = movementSpeed;
        if (!flap_state)
        {
            pc_flaps.color = white;
            

        }
        else
        {
            pc_flaps.color = green;
        }
        end_dist.text = "dest. " + dist.ToString();



        // Flying low with flaps up sets the alert and its sound; otherwise the alert is cleared
        // and sound stopped only if the low-gear warning does not still apply.
        if (height < 500 && !flap_state)
        {
            spd_txt.color = red;
           
            alert.text = "flaps";

            money -= Time.deltaTime;
            if (source.clip != au[1] || !source.isPlaying)
            {
                source.clip = au[1];
                source.Play();
            }

        }
        else
        {
            spd_txt.color = white;
            if (tren || height >= 500)
            {
                alert.text = "";
           
                source.Stop();
            }

        }

        if (movementSpeed * 10 > 350)
        {
            alert.text = "Speed";
            alert.color = red;
            money -= Time.deltaTime;
            

        }
        if (movementSpeed * 10 < 0)
        {
            pc_rev.color = green;
        }
        else
        {
            pc_rev.color = white;
        }
        // These later checks overwrite earlier alert text and restart their clip every step, so
        // when several apply, the last one wins.
        if (flap_state && movementSpeed * 10 > 200&&height>10)
        {
            alert.text = "flaps";
            alert.color = red;
            money -= Time.deltaTime;
            source.clip = au[1];
            source.Play();

        }
        if (tren && movementSpeed * 10 > 200 && height > 10)
        {
            alert.text = "landing gear";
            alert.color = red;
            money -= Time.deltaTime;
            source.clip = au[2];
            source.Play();
        }

        if (SpeedBrake)
        {

            pc_spdbk.color = green;

        }
        else
        {

            pc_spdbk.color = white;

        }
        Debug.Log(source.clip);
    }

    public void Control()
    {
        // Touch controls on mobile platforms, keyboard everywhere else.
        if (Application.isMobilePlatform)
        {
            Movil_cont();
        }
        else
        {
            PC_cont();
        }
    }
    public void Land_gear()

    {
        if (tren)
        {
            
            tren =false;
        }
        else
        {
            
            tren= true;
        }
    }
    /// <summary>
    /// Keeps angulo and the rotation moving together, one degree per call.
    /// </summary>
    public void Baja_av()
    {
        angulo--;

        transform.Rotate(0, 0, -1);
        ac_state = 0;
    }
    public void Sube_av()
    {
        angulo++;

        transform.Rotate(0, 0, 1);
        ac_state = 1;
    }
    /// <summary>
    /// Raises the lever only while under 350 kn and below notch 4; the lever graphic is swapped for
    /// the numeric readout either way.
    /// </summary>
    public void Increase_Speed()
    {
        if (movementSpeed * 10 < 350)
        {
            if (speed_lev < 4)
            {
                speed_lev++;

            }
        }
        Speedlever.SetActive(false);
        speedtxt.SetActive(true);


        speedtxt.GetComponentInChildren<Text>().text = speed_lev.ToString();
    }
    /// <summary>
    /// Airborne (height above 0) the lever stops at 0; on the ground it can go down to -4, giving
    /// negative acceleration that can make speed negative, shown as reverse.
    /// </summary>
    public void Decrease_Speed()
    {
        
            if (height > 0)
            {
                if (speed_lev > 0)
                {

                    speed_lev--;


                }
            }
            else
            {if (speed_lev > -4)
                {
                    speed_lev--;
                    Debug.Log(speed_lev + 5);
                }
            }

        
        Speedlever.SetActive(false);
        speedtxt.SetActive(true);


        speedtxt.GetComponentInChildren<Text>().text = speed_lev.ToString();
    }

    public void SpeedBrakes()

    {
        if (SpeedBrake)
        {
            SpeedBrake = false;
            SpeedBrakes_txt.color = white;
        }
        else
        {
            SpeedBrake = true;
            SpeedBrakes_txt.color = green;
        }

    }
    void Movimiento()
    {
        // Acceleration is lever times the random factor per second: lever 2, factor 1 and a 0.02 s
        // step add 0.04.
        movementSpeed = movementSpeed + spd_chng * speed_lev * Time.deltaTime;

        if (!empieza)
        {
            // In flight, velocity comes straight from speed and pitch: speed 20 at 5 degrees gives
            // about (19.92, 1.74).
            float smx = movementSpeed * Mathf.Cos(angulo * Mathf.PI / 180);
            float smy = movementSpeed * Mathf.Sin(angulo * Mathf.PI / 180);
            velocity = velocity + new Vector3(smx, smy);
            rb.velocity = new Vector2(smx, smy);
        }

        else
        { 
            
            // During the roll, speed is added to velocity each step and pushed as a force, so the
            // push grows as the plane rolls.
            if (stt_acc)
            {
                movementSpeed = movementSpeed + 0.4f;
            }
            velocity = velocity + new Vector3(movementSpeed, 0);
            rb.AddForce(velocity*Time.deltaTime);
        }
        // Takeoff ends once speed passes 5 units (50 kn).
        if (movementSpeed * 10 > 50)
        {
            empieza = false;

        }
        // Above 360 kn, speed drops by a whole unit per step.
        if (movementSpeed * 10 > 360)
        {
            movementSpeed--;
        }
    }
    public void Autopilot_chg()
    {
        if (Autopilot_state)
        {
            au_apaga();
        }
        else
        {
            au_eniende();
        }
    }
    void au_eniende()
    {
        Autopilot_state = true;
        // Snapshots the current height and the truncated knots as targets.
        au_height = height;
        au_speed = (int)movementSpeed * 10;
    }
    void au_apaga()
    {
        Autopilot_state = false;
    }
    /// <summary>
    /// These three adjust the autopilot targets by the given amount, in feet or knots.
    /// </summary>
    public void inc_alt(int dif)
    {
        au_height += dif;
    }
    public void des_alt(int dif)
    {
        au_height -= dif;
    }
    public void au_chspeed(int dif)
    {
        au_speed += dif;
    }
    void Clear_TO()
    {
        // Ends the takeoff roll at once, so Movimiento sets velocity from speed and pitch from the
        // next step.
        empieza = false;
        rb.gravityScale = 1;
        
    }
    /// <summary>
    /// Aims pitch at +5 degrees below the target height, -5 above it and 0 at it, moving one degree
    /// per step. For example, height 1200, target 1500 and angulo 2 give a pitch-up step. Speed is
    /// held by moving the lever one notch per step toward the target, within the same bounds as
    /// manual input.
    /// </summary>
    void Autopilot()
    {
        if (!Autopilot_state)
        {
            au_alt.text = "--- ft";
            au_spd.text = "--- kn";
            return;
        }
        au_alt.text = au_height.ToString() + " ft";
        au_spd.text = au_speed.ToString() + " kn";

        int target = 0;
        if (height < au_height)
        {
            target = max_angulo;
        }
        else if (height > au_height)
        {
            target = -max_angulo;
        }
        if (angulo < target)
        {
            Sube_av();
        }
        else if (angulo > target)
        {
            Baja_av();
        }

        if ((int)movementSpeed * 10 < au_speed)
        {
            Increase_Speed();
        }
        else if ((int)movementSpeed * 10 > au_speed)
        {
            Decrease_Speed();
        }
    }

    /// <summary>
    /// Touch display with the same rules as the PC one, except that overspeed also plays a fourth
    /// clip and the flaps and gear overspeed alerts start at 150 kn instead of 200.
    /// </summary>
    void Update_UI_Mov()
    {
        
        if (height > 0 )
        {
            alt_txt.text = height.ToString() + "ft";
        }else
        {
            alt_txt.text = "--- ft";
        }

        if (!tren && height <500)
        {
            alert.text = "landing gear";
            money -= Time.deltaTime;
            if (source.clip != au[2] || !source.isPlaying)
            {
                source.clip = au[2];
                source.Play();
            }

        }
        if (tren)
        {
            Land_gear_txt.color = green;
        }
        else
        {
            Land_gear_txt.color = white;
        }
         spd_txt.text = ((int)movementSpeed * 10).ToString() + "kn";
        old_spd = movementSpeed;
        if (!flap_state)
        {
            flaps_txt.color = white;
            
        }
        else
        {
            flaps_txt.color = green;
        }
        end_dist.text = "dest. "+dist.ToString();



        if (height < 500 && !flap_state)
        {
            spd_txt.color = red;
            alert.text = "flaps";

            money -= Time.deltaTime;

            if (source.clip != au[1] || !source.isPlaying)
            {
                source.clip = au[1];
                source.Play();
            }


        }
        else
        {
            spd_txt.color = white;
            if (tren || height >= 500)
            {
                alert.text = "";
                source.Stop();
            }

        }

        if (movementSpeed * 10 > 350)
        {
            alert.text = "Speed";
            alert.color = red;
            money -= Time.deltaTime;
            source.clip = au[3];
            source.Play();

        }
        if ( flap_state && movementSpeed * 10 > 150 && height > 10)
        {
            alert.text = "flaps";
            alert.color = red;
            source.clip = au[1];
            source.Play();
            money -= Time.deltaTime;
        }
        if (tren && movementSpeed * 10 > 150 && height > 10)
        {
            alert.text = "landing gear";
            alert.color = red;
            source.clip = au[2];
            source.Play();
            money -= Time.deltaTime;
        }


    }
    public void Respawn()
    {
        Debug.Log(r_obj.position);
        // Moves the plane to the respawn marker; the velocity field is then assigned the marker
        // position.
        transform.position = r_obj.position;
        Debug.Log("cambiazo");
        Debug.Log(transform.position);
        Debug.Log(velocity);
        velocity = r_obj.position;
        Debug.Log("v2" + velocity);

    }

    void Crash()
    {
        // The choque guard makes this run once: money is zeroed, saved and the end scene is loaded
        // over this one.
        if (!choque)
        {
            choque = true;
            money = 0;
            Debug.Log("crash");
            PlayerPrefs.SetInt("money", (int)money);
            SceneManager.LoadScene("end", LoadSceneMode.Additive);
        }


    }

    private void OnCollisionEnter2D(Collision2D other)

    {

        // Ground always crashes; the runway crashes with the gear up and starts the landing end
        // with the gear down.
        if (other.collider.tag == "Ground")
        {
            Crash();
        }
        else if (other.collider.tag == "Pista")
        {
            if (!tren)
            {
                Crash();
                

            }
           
            else
            {
                StartCoroutine(End());
                Debug.Log("pista");
            }

        }
    }
    IEnumerator End()
    {
        Debug.Log("final"+choque.ToString());
        // choque is set before the one-second wait, so a crash during the wait is ignored;
        // afterwards 70 money is added and saved truncated to an int, and the end scene is loaded.
        if (!choque)
        {
            choque = true;
            Debug.Log("final");
            yield return new WaitForSeconds(1);

            money += 50;
            money += 20;
            PlayerPrefs.SetInt("money", (int)money);
            SceneManager.LoadScene("end", LoadSceneMode.Additive);
        }
        
        
    }
    void OnTriggerEnter2D(Collider2D colision)

    {
        // The Finish trigger puts the plane back at the respawn marker for 20 money; a runway
        // trigger ends the flight as a landing whatever the gear state.
        if (colision.tag == "Finish")
        {
            transform.position = r_obj.transform.position;
            money -= 20;
        }
        else if (colision.tag == "Pista")
        {

            StartCoroutine(End());
            Debug.Log("pista");
        }
    }

    public void Flaps()
    {
        if (flap_state)
        {
            flap_state = false;
        }
        else
        {
            flap_state = true;
        }
    }
}
