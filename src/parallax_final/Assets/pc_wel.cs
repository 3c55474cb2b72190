/*
 * Shows welcome text. On submit it saves the player name, sends the name and address by SMTP to a
 * fixed recipient, then loads the menu.
 */
using System.Net;
using System.Net.Mail;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class pc_wel : MonoBehaviour
{
    public TextAsset cont;
    public Text cont_txt;
    public InputField input_name, input_mail;
    string p_name, p_mail;
    string topic;
    MailMessage mail2 = new MailMessage();
    bool corr;
    public Color32 red;
    void Start()
    {
        
        cont_txt.text = cont.text;
    }

    public void SendEmails()
    {

        topic = " PC";

        p_mail = input_mail.text;
        p_name = input_name.text;
        // The address must contain an @ after its first character; otherwise only a log line is
        // written.
        if (p_mail.IndexOf('@') > 0)
        {
            SceneManager.LoadScene("loading", LoadSceneMode.Additive);
            PlayerPrefs.SetString("player_name", p_name);
            mail2.From = new MailAddress("postmaster@mailgun-sandbox.example");
            mail2.To.Add("owner@studio-mail.example");

            // Host and key come from PlayerPrefs, using port 587 with SSL. Send blocks, only SMTP
            // failures are caught and logged, and the menu loads either way.
            SmtpClient smtpServer = new SmtpClient(PlayerPrefs.GetString("smtp_host", "smtp.mailgun.org"));
            smtpServer.Port = 587;
            mail2.Subject = "New User Flight Simulator" + topic;
            mail2.Body = p_name + " " + p_mail;


            smtpServer.Credentials = new NetworkCredential("postmaster@mailgun-sandbox.example", PlayerPrefs.GetString("smtp_key"));
            smtpServer.EnableSsl = true;
            try
            {
                smtpServer.Send(mail2);
                Debug.Log(mail2);
                Debug.Log("success");
            }
            catch (SmtpException e)
            {
                Debug.Log(e);
            }
            SceneManager.LoadScene("Menú");
        }
        else
        {
            Debug.Log("nope");
        }

    }
/// <summary>
/// Opens the conditions page in the system browser.
/// </summary>
public void Privacy()
    {
        Application.OpenURL("http://studio-site.example/cond.html");
    }
}
