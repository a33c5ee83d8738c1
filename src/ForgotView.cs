/*
 * Password-recovery form. send accepts input that matches either an email or a mobile-number
 * pattern, posts it to the forgot-password endpoint and shows the server's message. A successful
 * response also clears the field and hides the view. open and close act on the single static
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

using SimpleJSON;
public class ForgotView : MonoBehaviour
{
    public InputField email;
    public static ForgotView instance;



    /// <summary>
    /// instance is set when the component is constructed, so the last one constructed is the one
    /// open and close act on.
    /// </summary>
    public ForgotView()
    {
        instance = this;
    }
    void OnEnable()
    {
        email.text = "";

    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void send()
    {
        string mail = email.text;
        // An empty entry gets the same prompt as an invalid one, and no request is sent.
        if (mail == "")
        {
            MessageView.open("Please enter valid email id or mobile no");
            return;
        }
        if (IsValidEmail(mail) || isValidPhone(mail))
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            

            param.Add("email",mail);
            LoaderView.open("Processing...");

                ServerManager.Instance.wsPost(Constants.SiteUrl.FORGOT_PASSWORD, param, (string res) =>
                {
                    Debug.Log("" + res);
                    JSONObject jo = JSON.Parse(res).AsObject;
                    // The loader closes and the server message is shown in both cases. Only a
                    // response without an error clears the field and hides the view.
                    if (jo["error"].AsBool == false)
                    {
                        email.text = "";
                        close();
                    }
                    LoaderView.close();
                    MessageView.open(jo["message"].Value);
                });

           
        }
        else
        {
            MessageView.open("Please enter valid email id or mobile no");
        }


        // Logged on every path except the empty one, before any server reply arrives.
        Debug.Log("Email Send");
    }
    public bool IsValidEmail(string email)
    {
        Regex rg = new Regex(@"^[a-zA-Z][\w\.-]{2,28}[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$");
        if (rg.IsMatch(email))
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    public bool isValidPhone(string no)
    {
        // Accepts ten digits starting with 6 to 9, optionally prefixed by +91, with a space or dash
        // allowed after the prefix and the second digit.
        Regex rg = new Regex(@"^((\+){0,1}91(\s){0,1}(\-){0,1}(\s){0,1}){0,1}[6-9][0-9](\s){0,1}(\-){0,1}(\s){0,1}[1-9]{1}[0-9]{7}$");
        // The digit after the first two cannot be 0: "9810000000" passes, while "9801234567"
        // fails.
        if (rg.IsMatch(no))
        {
            return true;
        }
        else
        {
            return false;
        }



    }

    public static void open()
    {
        instance.gameObject.SetActive(true);
    }
    public static void close()
    {
        instance.gameObject.SetActive(false);

    }
}
