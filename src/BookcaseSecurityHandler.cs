/*
 * Signs a user in and shows the apps their account can open. UI fields feed SetEmail and
 * SetPassword, and Login checks that both are filled. It then swaps the login panel for the
 * loading panel and starts GetAppsForLogin. That coroutine sends the encrypted credentials and the
 * device identifier to the authentication service, decrypts the reply and accepts it only if it
 * echoes all three back. Each entry of appMenuDisplay is then shown or hidden by whether its
 * GameObject name appears in the reply, and the count drives both the list height and the
 * apps-count text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class BookcaseSecurityHandler : MonoBehaviour {
    public GameObject loginPanel;
    public GameObject errorMessagePanel;
    public Text errorMessage;
    public GameObject loadingPanel;

    public GameObject appsMenuPanel;
    public List<GameObject> appMenuDisplay;
    public ScrollSizeAdjuster scrollAdjuster;
    public Text numberOfAppsText;

    public Text loginNameText;

    static string serviceURL = "http://auth.example/authenticator?";
	
    /// <summary>
    /// These hold what was typed into the login form and stay empty until SetEmail and SetPassword
    /// are called; Login refuses to go on while either is empty.
    /// </summary>
    string email = string.Empty;
    string password = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetEmail(string value)
    {
        email = value;
    }

    public void SetPassword(string value)
    {
        password = value;
    }

    public void Login()
    {
        print("Login requested for " + email);
        if (email == string.Empty || password == string.Empty)
        {
            loginPanel.SetActive(false);
            errorMessagePanel.SetActive(true);
            errorMessage.text = "Desculpe, ocorreu um erro na autenticação.\nSenha e email não podem ser vazios.";
            return;
        }
        loginPanel.SetActive(false);
        loadingPanel.SetActive(true);
        // The panels are swapped before the coroutine starts, so the loading panel is showing
        // during the request; the result arrives later, through GetAppsForLogin.
        StartCoroutine(GetAppsForLogin());
    }

    IEnumerator GetAppsForLogin()
    {
        yield return new WaitForSeconds(0.5f);

        string key = "YOUR_ENCRYPTION_KEY";
        string url = serviceURL + "action=check&";
        // Each value is tagged with "<email>" or "<password>" before encryption and then
        // URL-escaped, because the ciphertext goes into a query string.
        url += "login=" + WWW.EscapeURL(SecurityHelper.Encrypt("<email>" + email, key)) + "&";
        url += "password=" + WWW.EscapeURL(SecurityHelper.Encrypt("<password>" + password, key)) + "&";
        url += "comm=" + WWW.EscapeURL(SecurityHelper.Encrypt(SystemInfo.deviceUniqueIdentifier.ToString(), key));

        WWW page = new WWW(url);
        yield return page;

        // Any reply containing the ::ERROR:: marker stops the login. Code 4 narrows the message to
        // a credentials problem; any other code leaves the generic communication error.
        if (page.text.Trim().Contains("::ERROR::"))
        {
            errorMessagePanel.SetActive(true);
            loadingPanel.SetActive(false);
            errorMessage.text = "Desculpe, ocorreu um erro na comunicação com o servidor.";
            if(page.text.Trim().Contains("::ERROR::4::"))
                errorMessage.text = "Desculpe, ocorreu um erro na autenticação.\nVerifique seu e email e senha.";
            yield break;
        }

        // The reply is decrypted with the same key that encrypted the request.
        string actual = SecurityHelper.Decrypt(page.text.Trim(), key);

        // The decrypted reply must contain the device identifier, the email and the password as
        // substrings; otherwise it is treated as a communication failure.
        if (actual.Contains(SystemInfo.deviceUniqueIdentifier.ToString()) && actual.Contains(email) && actual.Contains(password))
        {
            loginNameText.text = loginNameText.text.Replace("[email]", email);
            //Start changing apps menu to reflect the avaiable apps for account
            int appsAvailable = 0;

            // Matching is a substring test on the GameObject name, so an entry is enabled whenever
            // its name occurs anywhere in the reply.
            foreach (GameObject go in appMenuDisplay)
            {
                if (actual.Contains(go.name))
                {
                    go.SetActive(true);
                    appsAvailable++;
                }
                else
                {
                    go.SetActive(false);
                }
            }
            // Tells ScrollSizeAdjuster how many rows to size the list for.
            scrollAdjuster.numberOfActiveChildren = appsAvailable;
            // The count text carries the placeholders [N], [s] and [;)]. For example, 3 apps gives
            // "3", "s" and ";)", 1 app drops the plural s, and 0 apps adds contact lines.
            if(appsAvailable == 0)
            {
                numberOfAppsText.text = numberOfAppsText.text.Replace("[N]", "0").Replace("[s]", "s").Replace("[;)]", ":(");
                numberOfAppsText.text += "\n\nEntre em contato com a <color=#9d336d>Editora Exemplo</color> se você acredita que houve um erro.";
                numberOfAppsText.text += "\n\nVocê pode usar o email <color=#9d336d>contato@publisher.example</color>.";

            	// With zero apps the text box is re-anchored and its offsets are zeroed, so it
            	// stretches from the new anchors to fit the extra lines.
            	numberOfAppsText.rectTransform.anchorMin = new Vector3(0.03f, 0.35f);
                numberOfAppsText.rectTransform.offsetMin = Vector3.zero;
            	numberOfAppsText.rectTransform.offsetMax = Vector3.zero;
            }
            else if(appsAvailable == 1)
            {
                numberOfAppsText.text = numberOfAppsText.text.Replace("[N]", "1").Replace("[s]", string.Empty).Replace("[;)]", ";)");
            }
            else
            {
                numberOfAppsText.text = numberOfAppsText.text.Replace("[N]", appsAvailable + string.Empty).Replace("[s]", "s").Replace("[;)]", ";)");
            }
            //End

            loadingPanel.SetActive(false);
            appsMenuPanel.SetActive(true);
        }
        else
        {
            errorMessagePanel.SetActive(true);
            loadingPanel.SetActive(false);
            errorMessage.text = "Desculpe, ocorreu um erro na comunicação com o servidor.";
            yield break;
        }
    }

    public void ReloadLogin()
    {
        // Reloading the current scene resets every panel and the texts whose tokens were replaced;
        // each replacement can happen only once per load.
        Application.LoadLevel(Application.loadedLevel);
    }
}
