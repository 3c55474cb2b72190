/*
 * Plays the game end to end: each test opens a scene through Player.Open, sends it console-style
 * commands through Player.Command, and checks the text Player.Show returns, a "scenes:" line
 * followed by "name: text colour" lines for active objects. The game keeps its state in statics
 * such as PlayerPrefs, SceneManager.scenes, Input and Time. For that reason the constructor clears
 * prefs and the phone flag, and the assembly attribute runs tests one at a time. Opening a scene
 * replaces what was loaded, while a null scene continues on the current screen.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the Player, as a player would, and reads what the screen shows.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new GameTests for each test, so this runs before every one. Time.time and
    /// handlers added to Application.quitting are not reset and carry over between tests.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Application.isMobilePlatform = false;
    }

    /// <summary>
    /// A null scene keeps the scenes already loaded, so a test can chain steps on one screen across
    /// calls.
    /// </summary>
    static string Play(string scene, params string[] commands)
    {
        if (scene != null) Player.Open(scene);
        foreach (var command in commands) Player.Command(command);
        return Player.Show();
    }

    /// <summary>
    /// This works only while fly is the first loaded scene. When end loads after it ("scenes: fly,
    /// end"), the plane is still found. First throws if no plane_control is active.
    /// </summary>
    static plane_control Plane() => SceneManager.scenes[0].objects.Select(o => o.GetComponent<plane_control>()).First(p => p != null);

    [Fact]
    public void Menu_opens_each_scene_and_quits()
    {
        // Each Play reopens Menú in Single mode, dropping the scenes left by the previous click.
        // Credits, by contrast, keeps Menú and money and adds credits over them.
        Assert.StartsWith("scenes: choose_fly\n", Play("Menú", "click Play"));
        Assert.StartsWith("scenes: Menú, money, credits\n", Play("Menú", "click Credits"));
        Assert.StartsWith("scenes: changelog\n", Play("Menú", "click Changelog"));
        Assert.StartsWith("scenes: settings\n", Play("Menú", "click Settings"));
        bool quit = false;
        // The handler stays on the static event after this test, but it only sets this local.
        Application.quitting += () => quit = true;
        Play("Menú", "click Quit");
        Assert.True(quit);
    }

    [Fact]
    public void Menu_shows_version_and_player_badge()
    {
        var menu = Play("Menú");
        // The trailing space is the one before the colour in "name: text colour", so the whole
        // version text must be 1.0, not just start with it.
        Assert.Contains("versionnum: 1.0 ", menu);
        Assert.Contains("playername_txt: pilot ", menu);
        Assert.Contains("money: 0 xp ", menu);
        PlayerPrefs.SetString("player_name", "Ana");
        PlayerPrefs.SetInt("money", 300);
        menu = Play("Menú");
        Assert.Contains("playername_txt: Ana ", menu);
        Assert.Contains("money: 300 xp ", menu);
    }

    [Fact]
    public void Credits_show_their_text_and_close()
    {
        // The credits text comes from credits.txt beside the test binary, which Wire loads into
        // the script's TextAsset field.
        Assert.Contains("text: Eldefen Bullseye Simulator\nMade with Unity ", Play("Menú", "click Credits"));
        Assert.StartsWith("scenes: Menú, money\n", Play(null, "click Close"));
    }

    [Fact]
    public void Changelog_shows_its_text_and_version_and_returns_to_menu()
    {
        var changelog = Play("Menú", "click Changelog");
        Assert.Contains("cont: - Routes between four airports.", changelog);
        Assert.Contains("Title: Changelog for V. 1.0 ", changelog);
        Assert.StartsWith("scenes: Menú, money\n", Play(null, "click Close"));
    }

    [Fact]
    public void Welcome_signs_up_with_a_valid_address_only()
    {
        // The constructor cleared PlayerPrefs, so Start is called again to set smtp_host to
        // localhost; it builds the server only on its first call. Console output is captured to
        // read the mails the server prints and the URLs OpenURL prints. Debug.Log writes to stderr
        // and is not captured.
        MailServer.Start();
        var printed = new StringWriter();
        var console = Console.Out;
        Console.SetOut(printed);
        try
        {
            Assert.Contains("cont_txt: Welcome, pilot!", Play("welcome"));
            foreach (var address in new[] { "ana.example.com", "@ana.example.com" })
                Assert.StartsWith("scenes: welcome\n", Play("welcome", "type input_name Ana", "type input_mail " + address, "click SendEmails"));
            // Neither bad address printed a mail or opened a page.
            Assert.Equal("", printed.ToString());
            Assert.Equal("pilot", PlayerPrefs.GetString("player_name", "pilot"));
            Assert.StartsWith("scenes: Menú, money\n", Play("welcome", "type input_name Ana", "type input_mail ana@example.com", "click SendEmails"));
            // A host under .invalid never resolves, yet sign-up must still move on to the menu.
            PlayerPrefs.SetString("smtp_host", "mail.invalid");
            Assert.StartsWith("scenes: Menú, money\n", Play("welcome", "type input_name Ana", "type input_mail ana@example.com", "click SendEmails"));
            Play("welcome", "click Privacy");
        }
        finally { Console.SetOut(console); }
        Assert.Equal("Ana", PlayerPrefs.GetString("player_name"));
        Assert.Contains("Subject: New User Flight Simulator PC", printed.ToString());
        Assert.Contains("Ana ana@example.com", printed.ToString());
        Assert.Contains("open http://studio-site.example/cond.html", printed.ToString());
    }

    [Fact]
    public void Route_choice_picks_departure_and_destination()
    {
        // empieza 1 and acaba 1 click the buttons whose arg is 1. Picking the same airport for
        // both hides ending1, shows no Advance button and stores no end_num.
        var route = Play("choose_fly", "click empieza 1", "click acaba 1");
        Assert.DoesNotContain("ending1:", route);
        Assert.DoesNotContain("cont:", route);
        Assert.Equal(-1, PlayerPrefs.GetInt("end_num", -1));
        // Clicking a choice twice keeps it chosen. Chosen buttons print red (#FF0000FF) and the
        // others black (#000000FF), and ending3, the departure's own airport, stays hidden.
        route = Play(null, "click empieza 3", "click empieza 3", "click acaba 2", "click acaba 2");
        Assert.DoesNotContain("ending3:", route);
        Assert.Contains("starting1: empieza 1 #000000FF", route);
        Assert.Contains("starting3: empieza 3 #FF0000FF", route);
        Assert.Contains("ending1: acaba 1 #000000FF", route);
        Assert.Contains("ending2: acaba 2 #FF0000FF", route);
        Assert.Contains("cont: Advance ", route);
        Assert.Equal((3, 2), (PlayerPrefs.GetInt("stg_num"), PlayerPrefs.GetInt("end_num")));
        Assert.StartsWith("scenes: Choose Plane\n", Play(null, "click Advance"));
        Assert.StartsWith("scenes: Menú, money\n", Play("choose_fly", "click Joel"));

        PlayerPrefs.SetInt("lite", 0);
        // With lite set to 0, only starting0 and ending1 remain active.
        var lite = Regex.Matches(Play("choose_fly"), "(starting|ending)\\d").Select(m => m.Value);
        Assert.Equal(new[] { "starting0", "ending1" }, lite);
    }

    [Fact]
    public void Airports_help_opens_over_route_choice_and_closes()
    {
        var help = Play("choose_fly", "click Question");
        Assert.StartsWith("scenes: choose_fly, question\n", help);
        Assert.Contains("component: Pick the airport you depart from", help);
        Assert.StartsWith("scenes: choose_fly\n", Play(null, "click Close"));
    }

    [Fact]
    public void Plane_choice_unlocks_a_plane_every_150_xp()
    {
        PlayerPrefs.SetInt("money", 300);
        // With 300 xp, only buttons but0 to but2 exist. No Unlock button has arg 3, so that click
        // prints unknown and pnum stays unset.
        var planes = Play("Choose Plane", "click Unlock 3");
        Assert.Equal(new[] { "but0", "but1", "but2" }, Regex.Matches(planes, "but\\d").Select(m => m.Value));
        Assert.DoesNotContain("next:", planes);
        Assert.Equal(-1, PlayerPrefs.GetInt("pnum", -1));
        Assert.Contains("but2: Unlock 2 #FF0000FF", Play(null, "click Unlock 2"));
        Assert.Equal(2, PlayerPrefs.GetInt("pnum"));
        Assert.StartsWith("scenes: fly\n", Play(null, "click next_scene"));
        Assert.StartsWith("scenes: choose_fly\n", Play("Choose Plane", "click previos_scene"));
    }

    [Fact]
    public void End_shows_xp_and_goes_on()
    {
        PlayerPrefs.SetInt("money", 70);
        Assert.Contains("mon: 70 xp ", Play("end"));
        Assert.StartsWith("scenes: Menú, money\n", Play(null, "click nextscene"));
        PlayerPrefs.SetInt("lite", 0);
        Assert.StartsWith("scenes: publi\n", Play("end", "click nextscene"));
    }

    [Fact]
    public void Flight_from_take_off_to_landing_gives_70_xp()
    {
        PlayerPrefs.SetInt("money", 100);
        // Commands count frames of 0.02 s. "key UpArrow 8" holds the key for 8 frames and then
        // adds a release frame, and "wait 200" runs 4 s.
        var flying = Play("fly", "key P", "key W", "key W", "key W", "key W", "key UpArrow 8", "wait 200", "key G", "key F", "wait 200", "key DownArrow 8");
        Assert.Matches("alt_txt: [1-9]\\d*ft", flying);
        Assert.Matches("spd_txt: [1-9]\\d*kn", flying);
        // The loop below steps 25 frames (0.5 s) at a time until the plane is past the destination
        // runway's x.
        var plane = Plane();
        while (plane.end.position.x > plane.transform.position.x) Player.Command("wait 25");
        // Waits 400 frames (8 s) for touchdown. With 100 xp at start and 70 for landing the top is
        // 170, so the bounds 71 to 169 allow 1 to 99 seconds of warnings.
        var end = Play(null, "key G", "key DownArrow 5", "wait 400");
        Assert.StartsWith("scenes: fly, end\n", end);
        // 100 xp, less 1 xp a second of warnings (speed over 350 kn, flaps up below 500 ft), and 70 xp for the landing
        Assert.InRange(int.Parse(Regex.Match(end, "mon: (-?\\d+) xp").Groups[1].Value), 71, 169);
    }

    [Fact]
    public void Ground_and_gear_up_landing_crash_and_Finish_respawns()
    {
        PlayerPrefs.SetInt("money", 100);
        // After 900 frames (18 s), the end scene shows 0 xp.
        Assert.Contains("mon: 0 xp ", Play("fly", "key W", "key W", "key W", "key W", "wait 900"));
        var plane = Plane();
        // The ground box is centred on y -51.6 and is 100 high, so its top is at -1.6. y 5 is
        // outside it and y -2 inside, and the frame that moves the plane from one to the other
        // sends OnCollisionEnter2D.
        plane.transform.position = new Vector3(1000, 5);
        Play(null, "wait 1");
        plane.transform.position = new Vector3(1000, -2);
        Assert.StartsWith("scenes: fly, end\n", Play(null, "wait 1"));

        PlayerPrefs.SetInt("money", 100);
        Play("fly", "key G");
        plane = Plane();
        // The runway box around end spans y -11.5 to -1.5, so y -1.5 lies on its edge and counts
        // as touching. After key G, this landing pays 0 xp.
        plane.transform.position = new Vector3(plane.end.position.x + 50, -1.5f);
        Assert.Contains("mon: 0 xp ", Play(null, "wait 1"));

        PlayerPrefs.SetInt("money", 100);
        Play("fly");
        plane = Plane();
        // The Finish trigger spans x 2200 to 2400 and y -1000 to 1000. Entering it puts the plane
        // back at x 987.
        plane.transform.position = new Vector3(2300, 5);
        Play(null, "wait 1");
        Assert.Equal(987, plane.transform.position.x);
        plane.transform.position = new Vector3(plane.end.position.x + 50, -1.5f);
        Assert.Contains("mon: 150 xp ", Play(null, "wait 60"));
    }

    [Fact]
    public void Speed_levels_and_HUD_alerts()
    {
        var gearUp = Play("fly", "key G", "wait 50");
        Assert.Contains("alert: landing gear ", gearUp);
        // 1.04 s is 52 frames of 0.02 s since au2 started playing.
        Assert.Contains("sound: au2 1.04s", gearUp);

        var ground = Play("fly", "key S", "key S");
        // Two S presses from the start give speed level -2. On the ground the altitude shows ---,
        // and bot__up is inactive off phone.
        Assert.Contains("speedtxt: -2 ", ground);
        Assert.Contains("alt_txt: --- ft ", ground);
        Assert.DoesNotContain("bot__up:", ground);

        Play("fly", "key W", "key W", "key W", "key W");
        Plane().transform.position = new Vector3(300, 20);
        var air = Play(null, "wait 200");
        Assert.Matches("alt_txt: 1\\d00ft", air);
        Assert.Matches("end_dist: dest. 1\\d{3} ", air);
        Assert.Contains("alert: landing gear ", air);
        Assert.Contains("sound: au2", air);
        air = Play(null, "key G");
        Assert.Contains("alert: flaps ", air);
        Assert.Contains("sound: au1", air);
        air = Play(null, "key F");
        // With no alert, the text is empty, leaving two spaces before the colour, and no sound
        // line appears.
        Assert.Contains("alert:  ", air);
        Assert.DoesNotContain("sound:", air);
        Assert.Contains("speedtxt: 0 ", Play(null, "key S", "key S", "key S", "key S", "key S"));
    }

    [Fact]
    public void Autopilot_holds_and_changes_altitude_and_speed()
    {
        Play("fly", "key W", "key W", "key W", "key W", "wait 250");
        var plane = Plane();
        // The plane is put at y 10.5 so that the autopilot, switched on a frame later, shows 1000
        // ft as its hold altitude and keeps y between 9 and 12.
        plane.transform.position = new Vector3(100, 10.5f);
        Assert.Contains("au_alt: 1000 ft ", Play(null, "wait 1", "click Autopilot_chg", "wait 250"));
        Assert.InRange(plane.transform.position.y, 9, 12);
        // Over the next 300 frames (6 s), the nose must stay within 5 degrees either way. That
        // check depends on eulerAngles not wrapping to 0–360 in the stub.
        Play(null, "click inc_alt 500");
        for (int i = 0; i < 30; i++)
        {
            Play(null, "wait 10");
            Assert.InRange(plane.transform.rotation.eulerAngles.z, -5, 5);
        }
        Assert.InRange(plane.transform.position.y, 14, 17);
        Assert.Matches("speedtxt: [1-4] ", Play(null, "click au_chspeed 100"));
        Assert.Contains("au_alt: --- ft ", Play(null, "click Autopilot_chg"));
    }

    [Fact]
    public void Phone_shows_touch_controls()
    {
        Application.isMobilePlatform = true;
        var phone = Play("fly", "click Sube_av");
        Assert.Contains("bot__up: Sube_av ", phone);
        Assert.Contains("flaps_txt: ", phone);
        Assert.DoesNotContain("pc_flaps:", phone);
        // One click of Sube_av turns the plane by 1 degree.
        Assert.Equal(1, Plane().transform.rotation.eulerAngles.z);
    }
}
