/*
 * Shows the player's currency as progress toward the minigame price and enables the minigame
 * button only when a skin is available and the currency covers the price. The availability flag is
 * computed in Start and again on every currency update, and UpdateDisplay redraws the text, bar
 * and button from it.
 */
using UnityEngine;
using UnityEngine.UI;

using Bloop;

public class MinigameController : MonoBehaviour
{
    public Text m_text;
    public Text m_progress;
    public Slider m_progressBar;
    public GameObject m_button;
    public ButtonDisplay m_buttonDisplay;
    public Text m_priceMinigame;
    public Transform m_nextSkin;
    bool _minigameAvailable;

    // Start is called before the first frame update
    void Start()
    {
        NotificationSystem.Subscribe(this);

        // !(currency < Price) means currency is at least Price.
        _minigameAvailable = MinigameSystem.SkinAvailable() && !(Game.User.m_currency < MinigameSystem.Price);

        if (m_nextSkin != null)
        {
            GameObject prefabNextSkin = Resources.Load<GameObject>("NextSkinDisplay");
            if (prefabNextSkin != null)
            {
                Instantiate(prefabNextSkin, m_nextSkin);
            }
        }

        UpdateDisplay();
    }

    private void OnEnable()
    {
        // In Unity, OnEnable runs before Start on the first activation, so this first redraw sees
        // _minigameAvailable still false.
        UpdateDisplay();
    }

    public void HandleEvent(CurrencyUpdateEvent p_event)
    {
        _minigameAvailable = MinigameSystem.SkinAvailable() && !(Game.User.m_currency < MinigameSystem.Price);
        UpdateDisplay();
    }


    public void OpenMinigame()
    {
        if (_minigameAvailable)
        {
            SceneSystem.Load("SceneMinigame");
        }
    }

    public void UpdateDisplay()
    {
        if (m_text != null)
        {
            // With Price 500 and currency 320, [X] becomes 180; once currency passes the price the
            // number becomes negative.
            m_text.text = LanguageManager.GetStringForKey("minigame.next").Replace("[X]", (MinigameSystem.Price - Game.User.m_currency).ToString());
        }

        if (m_progress != null)
        {
            // The shown amount is capped at the price: 620 of 500 reads "500 / 500".
            m_progress.text = Mathf.Min(Game.User.m_currency, MinigameSystem.Price).ToString() + " / " + MinigameSystem.Price.ToString();
        }

        if (m_progressBar != null)
        {
            // The bar never drops below 0.1, so with 0 currency it still shows a small fill.
            m_progressBar.value = Mathf.Max(0.1f, (float)Game.User.m_currency / (float)MinigameSystem.Price);
        }

        if (m_priceMinigame != null)
        {
            m_priceMinigame.text = MinigameSystem.Price.ToString();
        }

        if(m_button != null)
        {
            m_button.SetActive(_minigameAvailable);
        }

        if(m_buttonDisplay != null)
        {
            m_buttonDisplay.SetEnable(_minigameAvailable);
        }
    }
}
