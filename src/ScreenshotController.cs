/*
 * Shows the latest gameplay screenshot as a preview that scales in and out, and shares it with a
 * localized score message. The state moves Hide, AnimationAppear, Idle, AnimationHide, then Hide
 * again. Appear and Hide only request a transition, while Update lerps m_preview until a threshold
 * snaps it to its end value. Enabling the object runs UpdateDisplay and Appear, and finishing the
 * hide animation deactivates it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Published once per controller, after its first share.
/// </summary>
public class ShareScoreEvent
{

}

public class ScreenshotController : MonoBehaviour
{
    #region Variables
    // Properties
    public Image m_image;      
    public bool m_scale;
    public GameObject m_share;
    public RectTransform m_preview;
    public Transform m_previewRoot;
    private PreviewState _state;
    /// <summary>
    /// Makes the share counter and ShareScoreEvent fire only on the first share from this instance.
    /// </summary>
    private bool _notificationSent;
    /// <summary>
    /// UpdateDisplay loads the sprite once, so later enables keep the first screenshot.
    /// </summary>
    private bool _init;
    private bool _disableHide;
    #endregion

    #region Unity Functions
    public void OnEnable()
    {
        UpdateDisplay();
        Appear();
    }
    #endregion

    #region Public Functions
    public void DisableHide(bool p_disableHide)
    {
        _disableHide = p_disableHide;
    }
    public void UpdateDisplay()
    {
        if (m_image != null && !_init)
        {
            _init = true;
            Sprite sprite = ScreenshotSystem.GetSprite();
            if (m_scale)
            {
                // Scales the image height by the sprite's height/width ratio; ScreenshotSystem
                // builds its sprites from a square rect, so for them the ratio is 1.
                m_image.transform.localScale = new Vector3(1.0f, sprite.rect.size.y / sprite.rect.size.x, 1.0f);
            }
            m_image.sprite = sprite;
        }
    }

    public void ShareScore()
    {
        // Shares are ignored mid-animation. With m_share set, the image comes from that camera
        // prefab via a coroutine; otherwise the main camera is captured now and its sprite is
        // written as PNG to the shared path. The "[X]" in "share.score" is replaced by the score.
        if (_state != PreviewState.AnimationAppear && _state != PreviewState.AnimationHide)
        {
            if (gameObject.activeInHierarchy)
            {
                Appear();
            }
            else
            {
                // Activating the object runs OnEnable, which calls Appear.
                gameObject.SetActive(true);
            }
            if (m_share != null)
            {
                ScreenshotSystem.CaptureScreenshot(m_share);
            }
            else
            {
                ScreenshotSystem.CaptureScreenshot();
                System.IO.File.WriteAllBytes(ScreenshotSystem.FilePath(), ScreenshotSystem.GetSprite().texture.EncodeToPNG());
            }
            string text = LanguageManager.GetStringForKey("share.score").Replace("[X]", GameController.Score.ToString());
            NativeShare.Share(text, ScreenshotSystem.FilePath(), 1.0f);
            if (!_notificationSent)
            {
                _notificationSent = true;
                Bloop.Game.User.m_shareCount++;
                NotificationSystem.Publish(new ShareScoreEvent());
            }
        }
    }

    private void Update()
    {
        if (_state == PreviewState.AnimationHide)
        {
            // Each frame covers 4 × deltaTime of the remaining distance, about 6.7% at 60 fps, so
            // motion eases out. The 0.2 and 0.99 cutoffs end the approach, which would otherwise
            // never finish.
            m_preview.position = Vector3.Lerp(m_preview.position, m_previewRoot.position, Time.deltaTime * 4.0f);
            m_preview.localScale = Vector3.Lerp(m_preview.localScale, Vector3.zero, Time.deltaTime * 4.0f);
            if (m_preview.localScale.x < 0.2f)
            {
                m_preview.localScale = Vector3.zero;
                _state = PreviewState.Hide;
                gameObject.SetActive(false);
            }
        }
        else if (_state == PreviewState.AnimationAppear)
        {
            m_preview.anchoredPosition = Vector2.Lerp(m_preview.anchoredPosition, Vector2.zero, Time.deltaTime * 4.0f);
            m_preview.localScale = Vector3.Lerp(m_preview.localScale, Vector3.one, Time.deltaTime * 4.0f);
            if (m_preview.localScale.x > 0.99f)
            {
                m_preview.localScale = Vector3.one;
                _state = PreviewState.Idle;
            }
        }
    }

    public void Hide()
    {
        if (m_preview != null)
        {
            if (_state == PreviewState.Idle && !_disableHide)
            {
                _state = PreviewState.AnimationHide;
            }
        }
    }

    public void Appear()
    {
        if (m_preview != null)
        {
            if (_state == PreviewState.Hide)
            {
                _state = PreviewState.AnimationAppear;
                m_preview.localScale = Vector3.zero;
                m_preview.position = m_previewRoot.position;
            }
        }
    }
    #endregion
}
